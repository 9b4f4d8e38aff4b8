/// <summary>
/// A FaderControl whose header passes a mouse press to HandleDownButtonClick and a release to
/// RequestFadeOut.
/// </summary>
public sealed class MouseEventRouter : FaderControl {
    public MouseEventRouter()
        : base()
    {
        this.Header.MouseDown += new System.Windows.Forms.MouseEventHandler(OnPanelMouseDown);
        this.Header.MouseUp += new System.Windows.Forms.MouseEventHandler(OnPanelMouseUp);
    }

    protected void OnPanelMouseUp(object b, System.Windows.Forms.MouseEventArgs c)
    {
        this.RequestFadeOut();
    }

    protected void OnPanelMouseDown(object b, System.Windows.Forms.MouseEventArgs c)
    {
        this.HandleDownButtonClick(c);
    }

}
