using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A toolbar item showing a button for a time source
/// </summary>
public sealed class TimeSourceToolItem : AttributeEditorBase
{
	/// <summary>
	/// The button shown for this item
	/// </summary>
	private ImageToggleButton button;

	public TimeSourceToolItem()
	{
		label = DefaultText;
		// The item is 25 by 25 pixels.
		SetSize(new Size(25, 25));
	}

	/// <summary>
	/// The label used for this item
	/// </summary>
	public static string DefaultText = "Time Source";

	public override void ResetView()
	{
		// A new button is made on each reset; RefreshView drops it, after which GetView returns
		// null.
		button = new ImageToggleButton();
		button.Text = base.GetCaption();
		button.AddClickHandler(new EventHandler(button_Click));
		RefreshIfNeeded();
	}

	private void button_Click(object sender, EventArgs e)
	{
		SetButtonState(true);
		// The button is shown as pressed right away, before the value change is raised.
		RaiseValueChanged(GetFirstSegment().StartFloat);
	}

	public override void RefreshView()
	{
		button = null;
	}

	public override Control GetView()
	{
		return button;
	}

	public override int GetChannelCount()
	{
		return GetFirstSegment().StartValue;
	}

	public override float GetValue()
	{
		return GetFirstSegment().StartFloat;
	}

	public override void OnRefreshRequired()
	{
		// Unsupported targets leave the button as it is.
		if (!ResolveTarget().IsSupported())
			return;

		float value = ResolveTarget().GetValue();
		SetButtonState(ContainsValue(value));
	}

	/// <summary>
	/// Show the button as pressed or released
	/// </summary>
	private void SetButtonState(bool active)
	{
		// Calls that come before ResetView or after RefreshView are ignored.
		if (button == null)
			return;

		if (active != button.GetActiveState())
			button.SetActiveState(active);
	}
}
