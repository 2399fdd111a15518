namespace AlbeVex
{
    /// <summary>
    /// Kind of a map tile, one bit each, so AutoMapCreater can ask for several kinds with one mask
    /// (GetActionList(cross, mask)). Null and None are the same empty tile; All (4095) matches every
    /// kind.
    /// </summary>
    public enum ActionType
    {
        Null = 0,
        None = Null,
        Road = 1,
        Start = 2,
        Action = 4,
        End = 8,
        Lottery = 16,
        Chests = 32,
        Shop = 64,
        LightCube = 128,
        Roulette = 512,
        Boss = 1024,
        Tutorial = 2048,
        All = 4095,
    }
}
