using System;

/// <summary>
/// A collection of time functions.
/// </summary>
public sealed class TimeSourceClock {
	/// <summary>
	/// The timer tick handler. This can be changed by external classes.
	/// </summary>
	private EventHandler tick;

	private LLPluginBase.ILLTimeSourcePlugin timeSource;

	public TimeSourceClock() : this(null) { }

    /// <summary>
    /// This is a WinForms timer, so ticks arrive on the UI thread that owns the message loop and
    /// never run at the same time as other UI code.
    /// </summary>
    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

	/// <summary>
	/// Constructs a new TimeSourceClock.
	/// </summary>
	public TimeSourceClock(LLPluginBase.ILLTimeSourcePlugin timeSource) {
		this.timeSource = timeSource;
        timer.Tick += new EventHandler(timer_Tick);
        // The timer ticks every 50 ms, which is about 20 tick events a second. It starts as soon
        // as the object is built.
        timer.Interval = 50;
        timer.Enabled = true;
	}
	/// <summary>
	/// Adds a handler to get an call on a timer tick.
	/// </summary>
	/// <param name="h">The handler to add.</param>
	public void AddTickHandler(EventHandler h) {
		lock (this) {
			tick += h;
		}
	}
	/// <summary>
	/// Removes a handler to get an call on a timer tick.
	/// </summary>
	/// <param name="h">The handler to remove.</param>
	public void RemoveTickHandler(EventHandler h) {
		lock (this) {
			tick -= h;
		}
	}
	/// <summary>
	/// Gets the Time in milliseconds
	/// </summary>
	/// <returns></returns>
	public long GetCurrentTime() {
        if (timeSource == null)
            return 0;
        return timeSource.CurrentTime;
	}
	/// <summary>
	/// Gets the Time in TimeSpan
	/// </summary>
	/// <returns></returns>
	public TimeSpan GetElapsedTime() {
		// The cast to int limits the value to about 24.8 days of milliseconds. Larger values wrap
		// around.
		return new TimeSpan(0, 0, 0, 0, (int)GetCurrentTime());
	}
	/// <summary>
	/// Gets the Time in String
	/// </summary>
	/// <returns></returns>
	public string GetFormattedTime() {
		return FormatTime(GetCurrentTime());
	}
	/// <summary>
	/// The handler that forwards ticks to whatever has current registered per the tick variable.
	/// </summary>
	/// <param name="sender">The sender of the tick.</param>
	/// <param name="e">The arguments sent with the tick.</param>
	private void timer_Tick(object sender, EventArgs e) {
		if (tick != null) {
			tick(this, new EventArgs());
		}
	}

	/// <summary>
	/// Gets the name of the Time source.
	/// </summary>
	/// <returns>ToString</returns>
	public string GetPluginName() {
		if (this.timeSource == null)
			return "Log";
		else
			return timeSource.Name;
	}

	/// <summary>
	/// Returns the time source name.
	/// </summary>
	/// <returns>The time source name</returns>
	public override string ToString() {
		return GetPluginName();
	}


	/// <summary>
	/// A database wide function for converting a time value to String.
	/// </summary>
	/// <param name="ticks">The number of milliseconds to convert.</param>
	/// <returns>The string value of the ticks.</returns>
	public static string FormatTime(long ticks) {
		// A negative time is shown as "EOF" instead of being formatted.
		if (ticks < 0) {
			return "EOF";
		}
		// Only the Hours component is printed, so whole days drop out of the text. For example,
		// 90,061,001 ms shows the same hour field as 3,661,001 ms.
		TimeSpan ts = new TimeSpan(0, 0, 0, 0, (int)ticks);
		return ts.Hours.ToString(StringDecoder.DecryptString(-580241397)) + StringDecoder.DecryptString(-580161729)
			+ ts.Minutes.ToString(StringDecoder.DecryptString(-580241397)) + StringDecoder.DecryptString(-580161729)
			+ ts.Seconds.ToString(StringDecoder.DecryptString(-580241397)) + StringDecoder.DecryptString(-580162011)
			+ ts.Milliseconds.ToString(StringDecoder.DecryptString(-580241390));
	}
}
