namespace AlbeVex
{
    /// <summary>
    /// What a cell of ActionMap's picture map holds.
    /// </summary>
    public enum GirdType
    {
        Empty,
        Floor,
        S_wall,
    }
}
