using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;

public partial class ImageLabel : Control, INamed
{
    /// <summary>
    /// Skin used to draw the control background.
    /// </summary>
    protected TileRenderer Skin;

    /// <summary>
    /// If true, text is drawn inside <see cref="relativeTextArea"/> instead of the padded content area.
    /// </summary>
    private bool useRelativeTextArea;

    protected ButtonPainter.StateKind ThemeMode;

    /// <summary>
    /// This overrides Control class tooltip behavior.
    /// </summary>
    protected ToolTip ActiveToolTip;

    /// <summary>
    /// This overrides Control class tooltip behavior.
    /// Use SetExternalToolTip to set.
    /// </summary>
    protected ToolTip ExternalToolTip;

    /// <summary>
    /// Creates a tooltip even when the image layout does not ask for one.
    /// </summary>
    protected bool ForceToolTip;

    protected bool ExtraFlag;

    /// <summary>
    /// State keeping for hover tooltip.
    /// </summary>
    protected bool ToolTipShown;

    private VoidAction resizeAction;

    private Image image;

    private Image disabledImage;

    private TextAction setTextAction;

    private ImageAction setImageAction;

    private ImageAction setDisabledImageAction;

    private VoidAction refreshAction;

    /// <summary>
    /// Control will draw its skin unless this is false.
    /// </summary>
    protected bool DrawSkin = true;

    /// <summary>
    /// If true there will be drawn a focus rectangle around the control when it has input focus.
    /// </summary>
    protected bool ShowFocusRect = true;

    /// <summary>
    /// Control will render Text property unless this is false.
    /// </summary>
    protected bool ShowText = true;

    /// <summary>
    /// State keeping rectangle used for focused rectangle, inside control borders.
    /// </summary>
    protected Rectangle FocusRect = new Rectangle();

    /// <summary>
    /// Bounds for actual control content, area inside padding.
    /// </summary>
    protected Rectangle ContentPadding = new Rectangle(3, 2, 0, 0);

    private bool wordWrap = true;

    /// <summary>
    /// Text area used when <see cref="useRelativeTextArea"/> is true.
    /// </summary>
    private RectangleF relativeTextArea = new RectangleF(0, 0, 1, 1);

    /// <summary>
    /// Padding from the left edge to text and other elements.
    /// </summary>
    protected int PaddingLeft = 3;

    /// <summary>
    /// Padding from the right edge to text and other elements.
    /// </summary>
    protected int PaddingRight = 3;

    /// <summary>
    /// Padding from the upper edge to text and other elements.
    /// </summary>
    protected int PaddingTop = 2;

    /// <summary>
    /// Padding from the lower edge to text and other elements.
    /// </summary>
    protected int PaddingBottom = 2;

    /// <summary>
    /// Tooltip text is assigned to this.
    /// </summary>
    private string toolTipText = string.Empty;

    /// <summary>
    /// Placement of the image relative to the text.
    /// </summary>
    private ImageLayout2 imageLayout = ImageLayout2.ImageLeft;

    /// <summary>
    /// A color keyed image can show a foreign image as a non rectangularly
    /// rendered image by using a color of the source image as transparent
    /// and not rendering it.
    /// </summary>
    private Color transparencyKey = Color.Transparent;

    private string sourceName = string.Empty;

    public ImageLabel() : this(true)
    {
    }

    public ImageLabel(bool initializePainter)
    {
        // Delegates are created once so that the thread-marshalled setters do not allocate on
        // every call.
        setTextAction = new TextAction(ApplyText);
        setImageAction = new ImageAction(ApplyImage);
        setDisabledImageAction = new ImageAction(ApplyDisabledImage);
        resizeAction = new VoidAction(UpdateLayout);
        refreshAction = new VoidAction(base.Refresh);
        if (initializePainter)
        {
            // Passing false skips painter setup, which leaves it to the caller.
            ButtonPainter.EnsureInitialized(true);
        }
        ThemeMode = ButtonPainter.StateKind.Normal;
        // Skin must already be usable here, because its members are assigned without first
        // creating it.
        Skin.Shape = FrameStyle.Flat;
        Skin.FillColor = Color.Transparent;
        // Transparent ForeColor means "use the painter's default text colour" at draw time.
        base.ForeColor = Color.Transparent;
    }

    public Rectangle GetContentPadding()
    {
        return ContentPadding;
    }

    /// <summary>
    /// Moves and resizes the control so that its content area matches the given bounds.
    /// </summary>
    public void SetContentBounds(Rectangle b)
    {
        // Keeps the padding around the content area unchanged: the new outer size is the requested
        // content size plus the current difference between the control size and the content size.
        // For example, a 100x40 control with 94x36 content asked for 200x50 content becomes
        // 206x54.
        int dx = Width - ContentPadding.Width;
        int dy = Height - ContentPadding.Height;
        Size = new Size(b.Width + dx, b.Height + dy);
        // Uses the same approach for position. Location is set after Size, so the offset is taken
        // from the current Left and Top, and the content origin lands on b.Left and b.Top.
        dx = Left - ContentPadding.Left;
        dy = Top - ContentPadding.Top;
        Location = new Point(b.Left + dx, b.Top + dy);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        DrawContent(g, new Point(0, 0));
        base.OnPaint(e);
    }

    /// <summary>
    /// Draws the label's text in the given bounds and colour with the given flags. textSize is
    /// the size measured for the text, for controls that place extra content beside it.
    /// </summary>
    protected virtual void DrawText(Graphics g, Rectangle bounds, Color color, TextFormatFlags flags, Size textSize)
    {
        TextRenderer.DrawText(g, Text, Font, bounds, color, flags);
    }

    public virtual void DrawToGraphics(Graphics g, Point offset)
    {
        DrawContent(g, offset);
    }

    protected virtual void DrawAtOrigin(Graphics g)
    {
        DrawContent(g, new Point(0, 0));
    }

    protected virtual void DrawContent(Graphics g, Point offset)
    {
        // Falls back to the normal image when disabled and no disabled image has been set.
        Image shownImage = Enabled ? image : (disabledImage == null ? image : disabledImage);
        if (DrawSkin)
        {
            Skin.DrawAt(g, offset);
        }
        if (ShowFocusRect && base.Focused)
        {
            Rectangle focus = FocusRect;
            focus.Offset(offset);
            ControlPaint.DrawFocusRectangle(g, focus);
        }
        Rectangle content = ContentPadding;
        content.Offset(offset);
        int imageX = offset.X;
        if (ShowText && Text != string.Empty && imageLayout != ImageLayout2.ImageOnly && imageLayout != ImageLayout2.ToolTipText)
        {
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.PreserveGraphicsTranslateTransform;
            if (!wordWrap)
            {
                flags |= TextFormatFlags.SingleLine;
            }
            else
            {
                flags |= TextFormatFlags.WordBreak;
            }
            // Only a left-placed image that actually exists keeps text left-aligned. Every other
            // case centres the text horizontally.
            bool imageBeside = (imageLayout == ImageLayout2.ImageLeft || imageLayout == ImageLayout2.ImageLeftToolTip) && GetImage() != null;
            if (!imageBeside)
            {
                flags |= TextFormatFlags.HorizontalCenter;
            }
            Rectangle textBounds;
            Size textSize = new Size(0, 0);
            if (!useRelativeTextArea)
            {
                textBounds = Rectangle.Empty;
                if (GetImage() != null)
                {
                    if (imageLayout == ImageLayout2.ImageAbove)
                    {
                        // The text starts 2 px below the image and fills the rest of the content
                        // height.
                        textBounds = new Rectangle(content.X, content.Y + GetImage().Height + 2, ContentPadding.Width + 1, content.Height - GetImage().Height - 1);
                    }
                    else if (imageLayout == ImageLayout2.ImageLeft || imageLayout == ImageLayout2.ImageLeftToolTip)
                    {
                        textBounds = new Rectangle(content.X + GetImage().Width + 2, content.Y, content.Width - GetImage().Width - 1, content.Height + 1);
                        textSize = TextRenderer.MeasureText(Text, Font, textBounds.Size, flags);
                        int totalWidth = textSize.Width + GetImage().Width + 2;
                        // Centres the combined image-plus-text block in the content width. The
                        // text is measured first because the image position depends on it. For
                        // example, with 200 px of content, 16 px of image and 80 px of text, the
                        // total is 98 and imageX = 100 - 49 = 51.
                        imageX = content.Width / 2 - totalWidth / 2;
                        textBounds.X = imageX + GetImage().Width + 2;
                    }
                }
                // No layout-specific bounds were produced, either because there is no image or
                // because the layout places no image beside or above the text. The text then uses
                // the whole content area.
                if (textBounds == Rectangle.Empty)
                {
                    textBounds = new Rectangle(content.X, content.Y, content.Width + 1, content.Height + 1);
                }
            }
            else
            {
                RectangleF area = relativeTextArea;
                area.Offset(offset.X, offset.Y);
                // The relative area is truncated to whole pixels. It is used as absolute
                // coordinates, and the content padding is ignored.
                textBounds = new Rectangle((int)area.X, (int)area.Y, (int)area.Width, (int)area.Height);
            }
            Color textColor;
            if (Enabled)
            {
                // Transparent is the "unset" default for ForeColor (set in the constructor), so it
                // falls back to the painter's black.
                textColor = ForeColor != Color.Transparent ? ForeColor : ButtonPainter.GetBlackColor();
            }
            else
            {
                textColor = ButtonPainter.GetGrayColor();
            }
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Text measured in the ImageLeft branch above is reused. Every other layout measures
            // the unconstrained single-line size here.
            if (useRelativeTextArea || GetImage() == null || imageLayout != ImageLayout2.ImageLeft && imageLayout != ImageLayout2.ImageLeftToolTip)
            {
                textSize = TextRenderer.MeasureText(Text, Font);
            }
            DrawText(g, textBounds, textColor, flags, textSize);
        }
        if (GetImage() != null && imageLayout != ImageLayout2.None)
        {
            // The image is centred on the full control size but clamped so it never starts before
            // the content area's top-left. These values do not include the draw offset.
            int top = Math.Max(content.Top, Height / 2 - shownImage.Height / 2);
            int left = Math.Max(content.Left, Width / 2 - shownImage.Width / 2);
            // Clipping is done by taking a source rectangle of the same size from the image's
            // top-left, so an oversized image is cropped on its right and bottom and is not
            // scaled.
            int width = Math.Min(content.Width, shownImage.Width);
            int height = Math.Min(content.Height, shownImage.Height);
            Rectangle imageBounds = Rectangle.Empty;
            if (ShowText && Text != null && Text != string.Empty)
            {
                if (imageLayout == ImageLayout2.ImageAbove)
                {
                    imageBounds = new Rectangle(left, content.Top + 3, width, height);
                }
                else if (imageLayout == ImageLayout2.ImageLeft || imageLayout == ImageLayout2.ImageLeftToolTip)
                {
                    imageBounds = new Rectangle(imageX, top, width, height);
                }
            }
            if (imageBounds == Rectangle.Empty)
            {
                imageBounds = new Rectangle(left, top, width, height);
            }
            // Setting the same colour as both the low and high key makes only pixels exactly equal
            // to transparencyKey transparent.
            ImageAttributes attributes = new ImageAttributes();
            attributes.SetColorKey(transparencyKey, transparencyKey);
            g.DrawImage(shownImage, imageBounds, 0, 0, imageBounds.Width, imageBounds.Height, GraphicsUnit.Pixel, attributes);
        }
        // The tooltip is created lazily during paint. An external tooltip, when one is set, takes
        // priority over a private instance.
        if (imageLayout == ImageLayout2.ToolTipText || imageLayout == ImageLayout2.ImageLeftToolTip || ForceToolTip)
        {
            if (ActiveToolTip == null)
            {
                if (ExternalToolTip == null)
                {
                    ActiveToolTip = new ToolTip();
                    ActiveToolTip.InitialDelay = 0;
                    ActiveToolTip.UseAnimation = false;
                    ActiveToolTip.UseFading = false;
                }
                else
                {
                    ActiveToolTip = ExternalToolTip;
                }
            }
        }
        else if (ActiveToolTip != null && ExternalToolTip == null)
        {
            ActiveToolTip.RemoveAll();
            ActiveToolTip = null;
        }
    }

    public void SetExternalToolTip(ToolTip b)
    {
        ExternalToolTip = b;
        if (ExternalToolTip != null)
        {
            ActiveToolTip = ExternalToolTip;
        }
    }

    public ToolTip GetExternalToolTip()
    {
        return ExternalToolTip;
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        if (ActiveToolTip != null)
        {
            ActiveToolTip.Hide(this);
        }
        ToolTipShown = false;
        base.OnMouseLeave(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        // ToolTipShown makes Show run once per hover. OnMouseLeave resets it.
        if (ActiveToolTip != null && !ToolTipShown)
        {
            if (imageLayout == ImageLayout2.ToolTipText)
            {
                ToolTipShown = true;
                ActiveToolTip.Show(Text, this, 0, Height);
            }
            // In ImageLeftToolTip layout, nothing is shown when toolTipText is empty.
            if (imageLayout == ImageLayout2.ImageLeftToolTip && toolTipText != string.Empty)
            {
                ToolTipShown = true;
                ActiveToolTip.Show(toolTipText, this, 0, Height);
            }
        }
        base.OnMouseMove(e);
    }

    /// <inheritdoc />
    protected override void OnResize (EventArgs e)
    {
        // Resize can arrive from another thread, so the layout work is marshalled to the UI
        // thread. The layout runs asynchronously in that case.
        if (InvokeRequired)
        {
            BeginInvoke(resizeAction);
        }
        else
        {
            UpdateLayout();
        }
        base.OnResize(e);
    }

    /// <summary>
    /// Recalculates focus and content rectangles and the skin for the current size.
    /// </summary>
    private void UpdateLayout()
    {
        Size canvas = GetContentSize();
        ButtonPainter.ApplyBevelRegion(this);
        // The focus frame is inset by 4 px on each side, so a 100x30 control gets a 92x22 frame at
        // (4,4).
        this.FocusRect = new Rectangle(4, 4, canvas.Width - 8, canvas.Height - 8);
        // Content is the canvas minus the padding. With the default padding of 3/3/2/2 on a 100x30
        // control this gives (3,2,94,26). The width or height goes negative if the canvas is
        // smaller than the padding.
        this.ContentPadding = new Rectangle(this.PaddingLeft, this.PaddingTop, canvas.Width - this.PaddingLeft - this.PaddingRight, canvas.Height - this.PaddingTop - this.PaddingBottom);
        this.Skin.TileSize = GetContentSize();

        // Skin is passed by ref so a cached state image can replace it. The skin is rendered only
        // when no cached image exists for ThemeMode.
        if (!ButtonPainter.TryGetStateImage(ref this.Skin, this.ThemeMode))
        {
            this.Skin.Render();
        }
        this.Invalidate(this.Bounds);
    }

    public void RaiseResize()
    {
        OnResize(new EventArgs());
    }

    protected override void OnGotFocus (EventArgs e)
    {
        this.Refresh();
        base.OnGotFocus(e);
    }

    protected override void OnLostFocus (EventArgs e)
    {
        this.Refresh();
        base.OnLostFocus(e);
    }

    /// <inheritdoc />
    public override Font Font
    {
        get => base.Font;
        set
        {
            base.Font = value;
            try
            {
                // The InvalidOperationException that can be raised by Refresh while the handle is
                // not usable is swallowed.
                this.Refresh();
            }
            catch (InvalidOperationException)
            {
            }
        }
    }

    /// <inheritdoc />
    public override string Text
    {
        get => base.Text;
        set
        {
            if (this.InvokeRequired)
            {
                // Cross-thread text updates are queued with BeginInvoke, so Text may still return
                // the old value right after the setter returns.
                BeginInvoke(setTextAction, value);
                return;
            }
            ApplyText(value);
        }
    }

    /// <summary>
    /// Tooltip text can be obtained from this method.
    /// </summary>
    /// <returns>Tooltip.</returns>
    public string GetToolTipText() => this.toolTipText;

    /// <summary>
    /// Tooltip text is assigned to this.
    /// </summary>
    /// <param name="b">Tooltip.</param>
    public void SetToolTipText(string b) => toolTipText = b;

    public Image GetImage() => image;

    public void SetImage(Image b)
    {
        if (this.InvokeRequired)
        {
            BeginInvoke(setImageAction, b);
            return;
        }
        ApplyImage(b);
    }

    /// <summary>
    /// Image shown while the control is disabled.
    /// </summary>
    /// <returns>Image.</returns>
    public Image GetDisabledImage() => this.disabledImage;

    /// <summary>
    /// Image shown while the control is disabled.
    /// </summary>
    /// <param name="b">Image.</param>
    public void SetDisabledImage(Image b)
    {
        if (this.InvokeRequired)
        {
            BeginInvoke(setDisabledImageAction, b);
            return;
        }
        ApplyDisabledImage(b);
    }

    public void SetImageLayout(ImageLayout2 b)
    {
        this.imageLayout = b;
        this.Refresh();
    }

    public ImageLayout2 GetImageLayout() => imageLayout;

    /// <summary>
    /// Handles setting the text, calling repainting method.
    /// </summary>
    /// <param name="value">New text.</param>
    private void ApplyText(string value)
    {
        base.Text = value;
        this.Refresh();
    }

    protected virtual Size GetContentSize() => Size;

    /// <summary>
    /// Assigns the image and triggers repainting.
    /// </summary>
    /// <param name="value">Image.</param>
    private void ApplyImage(Image value)
    {
        this.image = value;
        this.Refresh();
    }

    /// <summary>
    /// Assigns the disabled image and triggers repainting.
    /// </summary>
    /// <param name="value">Image.</param>
    private void ApplyDisabledImage(Image value)
    {
        this.disabledImage = value;
        this.Refresh();
    }

    public TileRenderer GetSkin() => Skin;

    /// <inheritdoc />
    [DefaultValue(typeof(Color), "Color.Transparent")]
    public override Color ForeColor
    {
        get => base.ForeColor;
        set
        {
            base.ForeColor = value;
            Refresh();
        }
    }

    public virtual void SetWordWrap (bool b)
    {
        // No repaint is triggered. The change shows at the next paint.
        wordWrap = b;
    }

    public virtual bool GetWordWrap ()
    {
        return wordWrap;
    }

    /// <inheritdoc />
    [DefaultValue(typeof(Color), "Color.Transparent")]
    public override Color BackColor
    {
        // BackColor is stored in the skin's fill colour, not in the Control base. A change
        // re-renders the skin through UpdateLayout.
        get => this.Skin.FillColor;
        set
        {
            this.Skin.FillColor = value;
            UpdateLayout();
            this.Refresh();
        }
    }

    public Color GetTransparencyKey() => this.transparencyKey;

    public void SetTransparencyKey(Color b)
    {
        this.transparencyKey = b;
        this.Refresh();
    }

    public bool GetUseRelativeTextArea() => this.useRelativeTextArea;

    public void SetUseRelativeTextArea(bool b)
    {
        this.useRelativeTextArea = b;
        this.Refresh();
    }

    /// <summary>
    /// Text area used in rendering if <see cref="useRelativeTextArea"/> is true.
    /// </summary>
    public RectangleF GetRelativeTextArea() => this.relativeTextArea;

    public void SetRelativeTextArea(RectangleF b)
    {
        // Unlike the other setters, this does not repaint. The new area takes effect on the next
        // paint.
        this.relativeTextArea = b;
    }

    public bool GetShowFocusRect() => this.ShowFocusRect;

    public void SetShowFocusRect(bool b) => this.ShowFocusRect = b;

    public bool GetSkinEnabled() => !Skin.SkipFill;

    public void SetSkinEnabled (bool b)
    {
        // Changes only the skin's fill flag. No repaint is triggered here.
        Skin.SkipFill = !b;
    }

    /// <inheritdoc />
    protected override void OnEnabledChanged (EventArgs e)
    {
        base.OnEnabledChanged(e);
        try
        {
            this.Refresh();
        }
        catch
        {
            // A failed repaint after an Enabled change is logged instead of being propagated.
            AppController.LogNormal(this, StringDecoder.DecryptString(-580237461));
        }
    }

    /// <summary>
    /// This hides Control.Refresh rather than overriding it, so a call through a Control reference
    /// bypasses the thread marshalling.
    /// </summary>
    public new virtual void Refresh ()
    {
        try
        {
            if (InvokeRequired)
            {
                // refreshAction is bound to base.Refresh, so the queued call does not recurse into
                // this method.
                this.BeginInvoke(refreshAction);
            }
            else
            {
                base.Refresh();
            }
        }
        catch (InvalidOperationException)
        {
        }
    }

    public string GetSourceName() => this.sourceName;

    public void SetSourceName(string b) => this.sourceName = b;

    string INamed.GetName() => sourceName;

    private delegate void ImageAction(Image value);

    private delegate void VoidAction();

    private delegate void TextAction(string value);

    /// <summary>
    /// Placement of the image relative to the text. The other names are the ones the forms use
    /// for the same placements.
    /// </summary>
    public enum ImageLayout2
    {
        /// <summary>No image is drawn; the text fills the content area.</summary>
        None = 0,
        /// <summary>Image left of the text, the pair centred.</summary>
        ImageLeft = 1,
        Left = ImageLeft,
        /// <summary>Image above the text.</summary>
        ImageAbove = 2,
        ImageTop = ImageAbove,
        Top = ImageAbove,
        /// <summary>Image only, the text is not drawn.</summary>
        ImageOnly = 3,
        /// <summary>Image only, the text is shown as a tooltip.</summary>
        ToolTipText = 4,
        Center = ToolTipText,
        Zoom = ToolTipText,
        Stretch = ToolTipText,
        standard = ToolTipText,
        /// <summary>Image left of the text, the tooltip text shown on hover.</summary>
        ImageLeftToolTip = 5,
        Locked = ImageLeftToolTip
    }
}
