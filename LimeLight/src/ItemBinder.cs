using System.Windows.Forms;
using LimeLight.LLDataStructure;
using LimeLight.GUIComponents;

/// <summary>
/// Binds channel controls to their faders and shows the binding on a state indicator.
/// </summary>
public sealed class ItemBinder
{
	/// <summary>
	/// Display state of a bound control.
	/// </summary>
	public enum CellState
	{
		Normal,
		Active,
		Learning,
		Highlighted
	}

	public ItemBinder()
	{
	}

	/// <summary>
	/// Shows the state of a control on an indicator, using the source's name as text.
	/// </summary>
	public static void Bind(IChannelControl control, StateIndicator indicator)
	{
		BindWithText(control, indicator, null);
	}

	/// <summary>
	/// Shows the state of a control on an indicator; a caption replaces the source's name.
	/// </summary>
	public static void BindWithText(IChannelControl control, StateIndicator indicator, string caption)
	{
		Fader fader = control.GetSource();
		// The state is read before the fader is bound, so the indicator reflects the control's
		// state at call time.
		CellState state = control.GetMode();
		if (fader != null)
			fader.label = control;

		if (control != null && fader != null)
		{
			control.SetEnabled(fader.HasColour());
			control.SetColour(fader.GetColour());
		}

		bool unassigned = fader == null || fader.GetSource() == null;
		// A caption, even an empty one, overrides the source name; null means use the name, or
		// empty text when unassigned.
		string text = caption == null ? (unassigned ? string.Empty : fader.GetSource().GetDisplayName()) : caption;

		if (state == CellState.Normal)
		{
			if (unassigned)
			{
				indicator.SetColorScheme(StateIndicator.ColorScheme.Plain);
				indicator.Text = StringDecoder.DecryptString(-580229232);
				return;
			}
			// A target of zero or above counts as live even when the current level is zero.
			if (fader.GetCurrentLevel() > 0f || fader.GetTargetLevel() >= 0f)
				indicator.SetNormalColor(ButtonPainter.StatePalette.LimeStateColor);
			else
				indicator.SetNormalColor(ButtonPainter.StatePalette.RedStateColor);
			indicator.SetColorScheme(StateIndicator.ColorScheme.Normal);
			indicator.Text = text;
			return;
		}
		if (state == CellState.Learning)
		{
			if (unassigned)
			{
				indicator.SetNormalColor(ButtonPainter.StatePalette.LimeStateColor);
				indicator.SetColorScheme(StateIndicator.ColorScheme.Highlighted);
				indicator.Text = StringDecoder.DecryptString(-580229214);
				return;
			}
			indicator.SetNormalColor(ButtonPainter.StatePalette.RedStateColor);
			indicator.SetColorScheme(StateIndicator.ColorScheme.Normal);
			indicator.Text = text;
			return;
		}
		if (state == CellState.Highlighted)
		{
			if (unassigned)
			{
				indicator.SetColorScheme(StateIndicator.ColorScheme.Plain);
				indicator.Text = StringDecoder.DecryptString(-580229232);
				return;
			}
			indicator.SetNormalColor(ButtonPainter.StatePalette.LimeStateColor);
			indicator.SetColorScheme(StateIndicator.ColorScheme.Highlighted);
			indicator.Text = text;
			return;
		}
		if (state == CellState.Active)
		{
			if (unassigned)
			{
				indicator.SetNormalColor(ButtonPainter.StatePalette.RedStateColor);
				indicator.SetColorScheme(StateIndicator.ColorScheme.Highlighted);
				indicator.Text = StringDecoder.DecryptString(-580229232);
				return;
			}
			indicator.SetNormalColor(ButtonPainter.StatePalette.LimeStateColor);
			indicator.SetColorScheme(StateIndicator.ColorScheme.Highlighted);
			indicator.Text = text;
		}
	}

	/// <summary>
	/// Assigns a dropped item to a control: a coloured item sets its colour,
	/// anything else replaces the fader on the control's channel.
	/// </summary>
	public static void AssignDropped(IChannelControl control, ref Fixture2 item)
	{
		if (item == null)
			return;

		if (item is ColoredItem)
		{
			control.SetColour(((ColoredItem)item).Tint);
			control.SetEnabled(true);
			return;
		}

		// The fader already on this control's value is deselected, its listeners cleared and its
		// id released before the new one is added.
		Fader existing = AppController.ActiveProject().GetTimedEvent(control.GetValueDouble());
		if (existing != null)
		{
			existing.SetSelected(false);
			CueTracker tracker = existing.GetSource() as CueTracker;
			if (tracker != null)
				tracker.ClearStateListeners();
			AppController.Show.GetMasterCue().RemoveItemId(existing.GetElementName(), existing.GetLevel());
		}

		Fader fader = new Fader(control.GetValueDouble());
		fader.SetSource(item);
		// Clears the caller's reference so the item is owned only by the new fader.
		item = null;
		AppController.ActiveProject().AddTimedEvent(fader);
		AppController.AutoSaveIfNeeded();
		control.Reset();
	}

	/// <summary>
	/// Returns the first state, cue or cue list carried by a drag, or null.
	/// </summary>
	public static Fixture2 ExtractDragObject(DragEventArgs e)
	{
		// Only the first state, cue or cue list is taken; other tags are ignored.
		DragObject dragObject = (DragObject)e.Data.GetData(typeof(DragObject));
		if (dragObject != null)
		{
			for (int i = 0; i < dragObject.Tags.Count; i++)
			{
				if (dragObject.Tags[i] is StaticState || dragObject.Tags[i] is Cue || dragObject.Tags[i] is CueList)
					return (Fixture2)dragObject.Tags[i];
			}
		}
		return null;
	}
}
