namespace AlbeVex
{
    /// <summary>
    /// Event codes sent to the Android helper's onAdEvent.
    /// </summary>
    public enum E_PLATFORM_EVENT
    {
        event_AppStart,
        event_LevelSuccess,
        event_LevelFaile,
        event_LevelPause,
        event_Exit,
        event_Share,
        event_Rate,
        event_Native,
    }
}
