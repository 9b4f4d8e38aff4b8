using System.Windows.Forms;

/// <summary>
/// Page picker of the fixture and control-surface windows: a <see cref="ValueSlider"/> filling
/// the control, whose value is the page number between the minimum and the maximum. A step size
/// of 0 keeps its step buttons from changing the page.
/// </summary>
public sealed class PageNavigator : UserControl
{
    private ValueSlider slider;

    private ToolTip toolTip;

    private string sourceName = string.Empty;

    public PageNavigator()
    {
        slider = new ValueSlider();
        slider.Dock = DockStyle.Fill;
        Controls.Add(slider);
    }

    public void SetOrientation(Orientation orientation)
    {
        slider.SetOrientation(orientation);
    }

    public void SetMinimum(float minimum)
    {
        slider.SetMinimum(minimum);
    }

    public void SetMaximum(float maximum)
    {
        slider.SetMaximum(maximum);
    }

    public void SetStepSize(float stepSize)
    {
        slider.SetStepSize(stepSize);
    }

    public void SetValue(float value)
    {
        slider.SetValue(value);
    }

    public float GetValue()
    {
        return slider.GetValue();
    }

    /// <summary>
    /// The handler hears the user's page changes only (the slider's secondary handler), not a
    /// page set in code: where its owners call SetValue they set the page themselves.
    /// </summary>
    public void AddScrollHandler(ScrollEventHandler handler)
    {
        slider.AddSecondaryScrollHandler(handler);
    }

    /// <summary>
    /// Shows the navigator's text as the tooltip of the given tooltip component; null removes
    /// the tooltip set before.
    /// </summary>
    public void SetToolTip(ToolTip tip)
    {
        if (toolTip != null)
        {
            toolTip.SetToolTip(slider, null);
        }
        toolTip = tip;
        if (toolTip != null)
        {
            toolTip.SetToolTip(slider, Text);
        }
    }

    public void SetSourceName(string name)
    {
        sourceName = name;
    }
}
