namespace AlbeVex
{
    /// <summary>
    /// Ad video slot passed to SdkManager. Revive uses the rewarded slot 1; non-zero, so it also
    /// marks AutoMapConfig.PlayVideo as set.
    /// </summary>
    public enum VideoStyle
    {
        Revive = 1,
    }
}
