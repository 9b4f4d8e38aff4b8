/*
 * Edits a value through a scroll control whose signed position is mapped onto up to three ranges
 * from segments. Positive positions scale across the first range and negative ones across the
 * third; zero takes the start of the second. GetValue and the scroll handler use the float ends of
 * the ranges, and GetChannelCount uses the integer ends. OnRefreshRequired runs the mapping
 * backwards to place the control for the target's current value. ResetView creates the control;
 * after RefreshView, GetView returns null.
 */
#region Using Directives

using System.Drawing;
using System.Windows.Forms;

#endregion

public sealed class ScrollBarAdapter : AttributeEditorBase
{

	#region Construction

	private ScrollControl _scrollBar;

	/// <summary>
	/// Read when each adapter is constructed, so a change affects only adapters created afterwards.
	/// </summary>
	public static string DefaultName = "Master";
	public ScrollBarAdapter() : base()
	{
		label = DefaultName;
		SetSize(new System.Drawing.Size(150, 25));
	}
    /// <summary>
    /// Each call creates a new scroll control and wires its scroll event to raise value changes.
    /// </summary>
    public override void ResetView()
    {
        _scrollBar = new ScrollControl();
		_scrollBar.Text = GetCaption();
		_scrollBar.AddScrollListener(new ScrollEventHandler(_scrollBar_Scroll));
		RefreshIfNeeded();
    }
    public override void RefreshView()
    {
        _scrollBar = null;
    }

	#endregion

	#region Methods

	public override System.Windows.Forms.Control GetView() 
    {
		return _scrollBar;
	}

	/// <summary>
	/// Example: position 0.5 over a first range from 0 to 255 gives (int)(0.5 * 255) + 0 = 127,
	/// because the product is truncated before the start is added. Returns 0 with no control or
	/// when the needed range is absent.
	/// </summary>
	public override int GetChannelCount() 
	{
        float value = 0;
		if (_scrollBar != null)
		{
			value = _scrollBar.GetPosition();
		}

        ValueRange slot;
		if (value > 0) 
		{
		    if ((slot = GetStartMarker()) != null)
		    {
		        return (int) (value * (slot.EndValue - slot.StartValue)) + slot.StartValue;
		    }
		}
		if (value < 0) 
		{
            if ((slot = GetEndMarker()) != null)
            {
                // Negating the position makes a negative position move forward through the third
                // range.
                return (int)(-value * (slot.EndValue - slot.StartValue)) + slot.StartValue;
            }
		}
		if (value == 0) 
		{
            if ((slot = GetCenterMarker()) != null)
            {
                return slot.StartValue;
            }
		}
		return 0;
	}

	public override float GetValue() 
	{
		if (_scrollBar != null)
		{
            return CalculateFloatValue(_scrollBar.GetPosition());
		}
		return 0;
	}

    private float CalculateFloatValue(float scrollBarValue)
    {
		ValueRange slot;
        if (scrollBarValue > 0) 
		{
		    if ((slot = GetStartMarker()) != null)
		    {
				return (scrollBarValue * (slot.EndFloat - slot.StartFloat)) + slot.StartFloat;
		    }
		}
		if (scrollBarValue < 0) 
		{
            if ((slot = GetEndMarker()) != null)
            {
                return (-scrollBarValue * (slot.EndFloat - slot.StartFloat)) + slot.StartFloat;
            }
		}
		if (scrollBarValue == 0) 
		{
            if ((slot = GetCenterMarker()) != null)
            {
				return slot.StartFloat;
            }
		}
		return 0;
    }

	public override void OnRefreshRequired() 
	{
		if (!ResolveTarget().IsSupported())
        {
            return;
        }
		float value = ResolveTarget().GetValue();
		ValueRange slot = FindSegmentAt(value);
        if (slot != null)
		{
		    if (slot == GetStartMarker())
		    {
                // Inverse of the positive mapping: value 50 in a range from 0 to 100 gives
                // position 0.5.
                _scrollBar.SetPosition((value - slot.StartFloat) / (slot.EndFloat - slot.StartFloat));
		        return;
		    }
		    else if (slot == GetEndMarker())
		    {
                // Gives a negative position, which CalculateFloatValue negates back: value 25 in a
                // third range from 0 to 100 gives -0.25.
                _scrollBar.SetPosition((slot.StartFloat - value) / (slot.EndFloat - slot.StartFloat));
                return;
            }
            else if (slot == GetCenterMarker())
            {
                _scrollBar.SetPosition(0f);
                return;
            }
        }
    	// Reached when no range holds the value or the holding range is none of the three markers.
    	_scrollBar.ResetIfPressed();
	}
	
	/// <summary>
	/// The event must be a PositionedScrollEventArgs; its Position, not the base ScrollEventArgs
	/// value, drives the new value.
	/// </summary>
	private void _scrollBar_Scroll(object sender, ScrollEventArgs e) 
	{
        RaiseValueChanged(CalculateFloatValue(((PositionedScrollEventArgs)e).Position));
	}

	#endregion

	#region Properties

    /// <summary>
    /// Ranges are taken by position in segments (index 0 start, 1 center, 2 end), and each getter
    /// returns null when the list is too short.
    /// </summary>
    public ValueRange GetStartMarker()
    {
        if (segments.Count > 0)
		    return (ValueRange)segments[0];
	    return null;
    }

    public ValueRange GetCenterMarker()
    {
        if (segments.Count > 1)
            return (ValueRange)segments[1];
        return null;
    }
    
    public ValueRange GetEndMarker()
    {
        if (segments.Count > 2)
            return (ValueRange)segments[2];
        return null;
    }

	#endregion
	
}
