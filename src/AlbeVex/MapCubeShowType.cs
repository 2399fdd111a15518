namespace AlbeVex
{
    /// <summary>
    /// Bits of a map's cube show animation (SetCubeShowType): scale, move, or both (3).
    /// </summary>
    public enum MapCubeShowType
    {
        MCST_SCALE = 1,
        MCST_MOVE = 2,
    }
}
