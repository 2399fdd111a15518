namespace AlbeVex
{
    /// <summary>
    /// A colour flash sent to map cubes: range scales the base colour, flashTime is how long it
    /// fades back.
    /// </summary>
    public class ColorEffectData
    {
        public float flashTime;
        public float range;

        public ColorEffectData(float flashtime, float range)
        {
            this.flashTime = flashtime;
            this.range = range;
        }
    }
}
