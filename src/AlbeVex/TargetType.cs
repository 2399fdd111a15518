namespace AlbeVex
{
    /// <summary>
    /// Star target of a level: finish under a time (seconds), or keep more than a life fraction.
    /// </summary>
    public enum TargetType
    {
        Time,
        Life,
    }
}
