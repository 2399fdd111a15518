namespace GameInput
{
    /// <summary>
    /// Where movement and shooting come from: on-screen touch joysticks (their press axes
    /// "PressMove"/"PressShoot" are set) or keys/gamepad axes.
    /// </summary>
    public enum GameInputType
    {
        Touch,
        KeyBoard,
    }
}
