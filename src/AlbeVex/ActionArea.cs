namespace AlbeVex
{
    /// <summary>
    /// Side of a room that cells are sorted from (AutoMapCreater.GetGirdListInAction).
    /// </summary>
    public enum ActionArea
    {
        UpArea,
        DownArea,
        LeftArea,
        RightArea,
        Center,
    }
}
