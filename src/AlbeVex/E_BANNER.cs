namespace AlbeVex
{
    /// <summary>
    /// Banner codes sent to the Android helper's onAdControlEvent.
    /// </summary>
    public enum E_BANNER
    {
        Banner_HideBanner,
    }
}
