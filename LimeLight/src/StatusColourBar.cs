/*
 * Toggle button that paints a thin coloured strip near the top of its content area. The strip
 * colour depends on the state: Off is grey, On uses the strip colour, and any other state uses it
 * only while active. Setters request a repaint only when a value actually changes. Locking the
 * size pins the control to the small button size through the SetBoundsCore override.
 */
using System.Drawing;
using System.Windows.Forms;

public partial class StatusColourBar : ImageToggleButton
{
    private StatusColourBar.StripState _state;
    private bool _active;
    private bool _lockSize;
    private Color _stripColour = ButtonPainter.ColorPalette.LimeColor;

    public StatusColourBar()
    {
        Size = ButtonPainter.GetSmallButtonSize();
    }

    public void SetStripColour(Color colour)
    {
        if (_stripColour != colour)
        {
            _stripColour = colour;
            Invalidate();
        }
    }

    public Color GetStripColour()
    {
        return _stripColour;
    }

    public void SetState(StatusColourBar.StripState state)
    {
        if (_state != state)
        {
            _state = state;
            Invalidate();
        }
    }

    public StatusColourBar.StripState GetState()
    {
        return _state;
    }

    public void SetActive(bool active)
    {
        if (_active != active)
        {
            _active = active;
            // The active flag affects painting only outside the Off and On states; here a repaint
            // is requested just for WhenActive.
            if (_state == StripState.WhenActive)
            {
                Invalidate();
            }
        }
    }

    public bool GetActive()
    {
        return _active;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        Color colour = _state == StripState.Off ? ButtonPainter.ColorPalette.GrayColor : (_state == StripState.On || _active ? _stripColour : ButtonPainter.ColorPalette.GrayColor);
        // The strip is 4 pixels tall, inset 2 pixels from the content padding's left and top, and
        // 4 pixels narrower than it.
        e.Graphics.FillRectangle(new SolidBrush(colour), GetContentPadding().Left + 2, GetContentPadding().Top + 2, GetContentPadding().Width - 4, 4);
    }

    public void SetLockSize(bool lockSize)
    {
        _lockSize = lockSize;
        if (_lockSize)
        {
            // The zero size passed here is replaced by the small button size in the override
            // below.
            SetBoundsCore(Left, Top, 0, 0, BoundsSpecified.Size);
        }
    }

    public bool GetLockSize()
    {
        return _lockSize;
    }

    protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
    {
        if (_lockSize)
        {
            base.SetBoundsCore(x, y, ButtonPainter.GetSmallButtonSize().Width, ButtonPainter.GetSmallButtonSize().Height, specified);
            return;
        }
        base.SetBoundsCore(x, y, width, height, specified);
    }
}
