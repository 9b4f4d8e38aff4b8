/*
 * A status strip that stores a ColorScheme and shows it. Each SetState repaints the strip in the
 * lime colour and shows Active for Custom, which has the same value as Full, and Normal otherwise.
 * It then raises every changed handler.
 */
using System;

public sealed class StateChangeNotifier : StatusColourBar
{
	private EventHandler settingsChangedHandler;
	private StateChangeNotifier.ColorScheme theSettings;

	public StateChangeNotifier()
	{
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddChangedHandler(EventHandler value)
	{
		this.settingsChangedHandler = 
			(System.EventHandler)System.Delegate.Combine(this.settingsChangedHandler, value);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveChangedHandler(EventHandler value)
	{
		this.settingsChangedHandler = 
			(System.EventHandler)System.Delegate.Remove(this.settingsChangedHandler, value);
	}

	/// <summary>
	/// The handlers run on every call, even when the value is the same as before.
	/// </summary>
	public void SetState(StateChangeNotifier.ColorScheme value)
	{
		this.theSettings = value;
		this.SetStripColour(ButtonPainter.ColorPalette.LimeColor);
		// Normal and Partial both show the Normal strip state; only Custom, and Full as well,
		// shows Active.
		base.SetState(this.theSettings == StateChangeNotifier.ColorScheme.Custom
			? StatusColourBar.StripState.Active
			: StatusColourBar.StripState.Normal);
		if (this.settingsChangedHandler != null)
		{
			this.settingsChangedHandler(this, new EventArgs());
		}
	}

	public StateChangeNotifier.ColorScheme GetState2()
	{
		return this.theSettings;
	}
	/// <summary>
	/// How far the strip's state is set: Normal (not at all), Partial, or Full, which is the
	/// Custom state shown as Active.
	/// </summary>
	public enum ColorScheme
	{
		Normal = 0,
		Partial = 1,
		Full = 2,
		/// <summary>
		/// Custom is a second name for Full's value 2, so the two cannot be told apart once stored.
		/// </summary>
		Custom = Full
	}
}
