namespace AlbeVex
{
    /// <summary>
    /// AI state reported to AIbase.GotoNextState / StateTimeCheck by the Animator state scripts.
    /// </summary>
    public enum ActorState
    {
        Null,
        Stand,
        Follow,
        RoundMove,
    }
}
