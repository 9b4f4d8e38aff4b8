public static partial class ButtonPainter
{
    /// <summary>
    /// The caption icons DrawButtonIcon draws, in the order CreateIconImages builds them.
    /// </summary>
    public enum ButtonIcon
    {
        Close,
        Maximize,
        Minimize,
        Restore,
        Shade,
        Undock,
        Dock
    }
}
