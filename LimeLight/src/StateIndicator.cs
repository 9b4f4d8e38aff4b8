/*
 * An indicator button whose background and text colours follow a colour scheme. Highlight switches
 * between the normal colour and the default by the highlighted flag. Toggle chooses the normal
 * colour, the accent or a dimmed accent by the alternate flag, and any other scheme uses the
 * default. Setters store state and call UpdateColors, which applies the colours now on the UI
 * thread or posts them to the main window otherwise. The control can lock itself to the large
 * button size and can show its text as a tooltip on mouse move.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.Drawing;

#endregion

public partial class StateIndicator : ImageToggleButton
{

    #region Construction

    private bool _fixedSize;
    private ColorScheme _colorScheme;
    private bool _highlighted;
    private PopupTrigger _popupTrigger;
    private bool _alternate;
    /// <summary>
    /// _dimAccentColor, _accentForeColor and _dimForeColor are derived in SetAccentColor2 and hold
    /// the default Color until it is called.
    /// </summary>
    private Color _dimAccentColor;
    private Color _accentColor2;
    private Color _accentForeColor;
    private Color _dimForeColor;
    private Color _normalColor = ButtonPainter.StatePalette.LimeStateColor;

    public StateIndicator() : this(true)
    {
    }

    /// <summary>
    /// The pressed skin and the idle state both start with the default fill; colours are applied
    /// once before the size is set.
    /// </summary>
    public StateIndicator(bool autoScale) : base(autoScale)
    {
        Font = ButtonPainter.GetSmallFont();
        ThemeMode = ButtonPainter.StateKind.Indicator;
        Skin.Shape = FrameStyle.Indicator;
        idleState.Shape = FrameStyle.IndicatorIdle;
        Skin.FillColor = ButtonPainter.StatePalette.DefaultColor;
        idleState.FillColor = ButtonPainter.StatePalette.DefaultColor;
        UpdateColors();
        Size = ButtonPainter.GetLargeButtonSize();
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        // Insets content by 4 pixels on every side, so a 100 by 30 control gets (4, 4, 92, 22).
        ContentPadding = new Rectangle(4, 4, Width - 8, Height - 8);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
    }

    #endregion

    #region Methods

    private delegate void UpdateDelegate();

    /// <summary>
    /// Colour changes can arrive from other threads; these are posted through the main window's
    /// BeginInvoke, so they run later on the UI thread and the caller does not wait for it.
    /// </summary>
    private void UpdateColors()
    {
        if (InvokeRequired)
        {
            UpdateDelegate update = new UpdateDelegate(ApplyColors);
            FormManager.GetMainWindow().BeginInvoke(update);
        }
        else
        {
            ApplyColors();
        }
    }

    /// <summary>
    /// In Toggle mode the off state shows the normal colour with black text. The on state shows the
    /// accent with its derived text colour only when the normal colour equals Color.Lime, and the
    /// dimmed accent with white text otherwise.
    /// </summary>
    private void ApplyColors()
    {
        if (_colorScheme == ColorScheme.Highlight)
        {
            BackColor = _highlighted ? _normalColor : ButtonPainter.StatePalette.DefaultColor;
        }
        else if (_colorScheme == ColorScheme.Toggle)
        {
            ForeColor = Color.Black;
            if (!_alternate)
            {
                BackColor = _normalColor;
            }
            else if (_normalColor == Color.Lime)
            {
                BackColor = _accentColor2;
                ForeColor = _accentForeColor;
            }
            else
            {
                BackColor = _dimAccentColor;
                ForeColor = _dimForeColor;
            }
        }
        else
        {
            BackColor = ButtonPainter.StatePalette.DefaultColor;
        }
    }

    /// <summary>
    /// While fixed, every resize request is replaced by the large button size, while position still
    /// follows the request.
    /// </summary>
    protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
    {
        if (_fixedSize)
        {
            Size fixedSize = ButtonPainter.GetLargeButtonSize();
            base.SetBoundsCore(x, y, fixedSize.Width, fixedSize.Height, specified);
        }
        else
        {
            base.SetBoundsCore(x, y, width, height, specified);
        }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        // Always shows the tip, and OnDemand shows it only while ForceToolTip is set. ToolTipShown
        // stops it from being shown again on each move, and the tip appears just below the
        // control.
        bool showTip = _popupTrigger == PopupTrigger.Always || (_popupTrigger == PopupTrigger.OnDemand && ForceToolTip);
        if (showTip && ActiveToolTip != null && !ToolTipShown)
        {
            ToolTipShown = true;
            ActiveToolTip.Show(Text, this, 0, Height);
        }
    }

    #endregion

    #region Properties

    public bool IsAlternate()
    {
        return _alternate;
    }

    public void SetAlternate(bool value)
    {
        _alternate = value;
        UpdateColors();
    }

    /// <summary>
    /// Derives the other Toggle colours but does not repaint; they take effect at the next
    /// UpdateColors.
    /// </summary>
    public void SetAccentColor2(Color color)
    {
        _accentColor2 = color;

        HsvColor dimmed = new HsvColor(_accentColor2);
        // Dimmed accent: value halved and saturation cut to 70%, truncated to an integer.
        dimmed.SetValue(dimmed.GetValue() / 2);
        dimmed.SetSaturation((int)(dimmed.GetSaturation() * 0.7f));
        _dimAccentColor = dimmed.ToColor();

        HsvColor opposite = new HsvColor(_accentColor2);
        // Shifts the hue by 128 and wraps by subtracting 255, so hue 200 becomes 328 and then 73.
        int hue = opposite.GetHue() + 128;
        if (hue > 255)
        {
            hue -= 255;
        }
        opposite.SetHue(hue);
        // Accents with saturation below 127 are also darkened, and then saturation is halved in
        // every case.
        if (opposite.GetSaturation() < 127)
        {
            opposite.SetValue(opposite.GetValue() / 2);
        }
        opposite.SetSaturation(opposite.GetSaturation() / 2);
        _accentForeColor = opposite.ToColor();

        _dimForeColor = Color.White;
    }

    public Color GetAccentColor2()
    {
        return _accentColor2;
    }

    /// <summary>
    /// Skips the colour update when the colour is unchanged; SetColorScheme does the same for the
    /// scheme.
    /// </summary>
    public void SetNormalColor(Color color)
    {
        if (_normalColor != color)
        {
            _normalColor = color;
            UpdateColors();
        }
    }

    public Color GetNormalColor()
    {
        return _normalColor;
    }

    public void SetColorScheme(ColorScheme scheme)
    {
        if (_colorScheme != scheme)
        {
            _colorScheme = scheme;
            UpdateColors();
        }
    }

    public ColorScheme GetColorScheme()
    {
        return _colorScheme;
    }

    /// <summary>
    /// Only the Highlight scheme reads this flag, so other schemes skip the update.
    /// </summary>
    public void SetHighlighted(bool value)
    {
        if (_highlighted != value)
        {
            _highlighted = value;
            if (GetColorScheme() == ColorScheme.Highlight)
            {
                UpdateColors();
            }
        }
    }

    public bool IsHighlighted()
    {
        return _highlighted;
    }

    /// <summary>
    /// Passing 0 by 0 is fine because SetBoundsCore substitutes the fixed size; clearing the flag
    /// keeps the current size.
    /// </summary>
    public void SetFixedSize(bool value)
    {
        _fixedSize = value;
        if (_fixedSize)
        {
            SetBoundsCore(Left, Top, 0, 0, BoundsSpecified.Size);
        }
    }

    public bool IsFixedSize()
    {
        return _fixedSize;
    }

    public void SetPopupTrigger(PopupTrigger trigger)
    {
        _popupTrigger = trigger;
        // ExtraFlag is true only for OnDemand.
        ExtraFlag = _popupTrigger == PopupTrigger.OnDemand;
    }

    public PopupTrigger GetPopupTrigger()
    {
        return _popupTrigger;
    }

    #endregion
}
