namespace AlbeVex
{
    /// <summary>
    /// How an ActorBuff changes a stat: Add is summed first, then Mul multiplies.
    /// </summary>
    public enum AddType
    {
        Add,
        Mul,
    }
}
