namespace AlbeVex
{
    /// <summary>
    /// Resources paths of the shared UI sounds, for GameSound.PlaySound(string).
    /// </summary>
    public static class SoundDef
    {
        public const string Btn_click = "sound/btn_click";
        public const string Btn_startGame = "sound/btn_startgame";
    }
}
