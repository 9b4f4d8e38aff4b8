/// <summary>
/// An ImageLabel styled as a centred toggle whose focus rectangle and content padding follow its
/// size on each resize.
/// </summary>
public class FocusablePanel : ImageLabel {
    public FocusablePanel()
        : base()
    {
        ThemeMode = ButtonPainter.StateKind.Toggle;
        Skin.Shape = FrameStyle.Center;
    }

    protected override void OnResize(System.EventArgs b)
    {
        base.OnResize(b);
        FocusRect = new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), this.Size);
        // Content is inset 3 pixels left and right and 2 pixels top and bottom, so a 60 by 20
        // panel gets (3, 2, 54, 16).
        ContentPadding = new System.Drawing.Rectangle(3, 2, this.Width - 6, this.Height - 4);
    }

    public void SetFocusHighlight(bool b)
    {
        // Repaints at once only when the flag changes while the panel has focus; otherwise it just
        // stores the flag.
        if (b != this.ShowFocusRect && this.Focused)
        {
            this.ShowFocusRect = b;
            this.Refresh();
            return;
        }
        this.ShowFocusRect = b;
    }

    public bool GetFocusHighlight()
    {
        return base.ShowFocusRect;
    }
}
