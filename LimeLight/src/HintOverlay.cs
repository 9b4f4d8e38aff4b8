using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

/// <summary>
/// A custom help icon control
/// </summary>
internal sealed class HintOverlay : ImageToggleButton
{
	/// <summary>
	/// Offset of the pop up from the location of the icon
	/// </summary>
	[Category("Behavior") ]
	public Size Offset = new Size(40, 0);

	/// <summary>
	/// The pop up control
	/// </summary>
	private PictureBox popUp;

	/// <summary>
	/// The timer runs from construction for the life of the control; each tick counts
	/// currentpopUpTimer down, and the pop up is hidden on the tick that takes it from 0 to -1.
	/// </summary>
	public HintOverlay()
	{

		mouseHoverTimer = new Timer();
		mouseHoverTimer.Interval = TimerInterval;
		mouseHoverTimer.Tick += new EventHandler(delegate(object sender, EventArgs args)
		{
			// Once the count has passed -1 the ticks do nothing until a mouse leave sets it to 10
			// again.
			if (currentpopUpTimer < 0)
				return;

			--currentpopUpTimer;
			
			if (currentpopUpTimer == -1 && popUp != null)
			{
				popUp.Visible = false;
				// Refreshing the parent repaints the area the pop up covered.
				if (Parent != null)
					Parent.Refresh();
			}
		});

		mouseHoverTimer.Start();
	}

	
	//When the mouse enters the window
	protected override void OnMouseEnter(EventArgs e)
	{
		base.OnMouseEnter (e);

		// The pop up is added to the parent's Controls, so it only appears when the icon sits
		// directly on a Form.
		if (!(Parent is Form))	//the parent to which this should be added is not known
			return;
		// Stop any countdown so the pop up stays while the cursor is over the icon.
		currentpopUpTimer = -1;
		// The pop up is created once and only shown or hidden after that.
		if (popUp != null)	//Unhide the thing
		{
			popUp.Visible = true;
			return;
		}

		popUp = new PictureBox();
		// The pop up sits Offset to the left of the icon, 40 pixels by default, and is a square
		// with the icon's height.
		popUp.Location = Location - Offset;
		popUp.Height = Height;
		popUp.Width = Height;
		popUp.Image = ImageResources.LoadBitmap9();
		popUp.SizeMode = PictureBoxSizeMode.StretchImage;
		popUp.Visible = true;
		popUp.BringToFront();
		popUp.Click += new EventHandler(popUp_Click);
		
		((Form)Parent).Controls.Add(popUp);
	}

	/// <summary>
	/// Open the help file at the topic of this icon
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void popUp_Click(object sender, EventArgs e)
	{
		System.Windows.Forms.Help.ShowHelp(FormManager.GetMainWindow(), AppController.Paths.GetScriptsFolder(), GetSourceName());
	}

	//When the mouse leaves the window
	protected override void OnMouseLeave(EventArgs e)
	{
		base.OnMouseLeave (e);

		if (!(Parent is Form))	//the parent to which this should be added is not known
			return;
		// With the default 500 ms interval, 10 ticks hide the pop up after about 5 to 5.5 seconds.
		currentpopUpTimer = 10;
	}

	/// <summary>
	/// Number of milliseconds elapsing between timer ticks
	/// </summary>
	/// <returns>The number of milliseconds</returns>
	public int GetDelay()
	{
		return TimerInterval;
	}

	/// <summary>
	/// Set the number of miliseconds between interval ticks
	/// </summary>
	/// <param name="value"></param>
	public void SetDelay(int value)
	{
		TimerInterval = value;
		mouseHoverTimer.Interval = TimerInterval;
	}

	#region Private member fields
	/// <summary>
	/// The interval between timer ticks
	/// </summary>
	private int TimerInterval = 500;

	/// <summary>
	/// To perform the count down for the popUp to disappear after 5 seconds
	/// </summary>
	private Timer mouseHoverTimer;

	/// <summary>
	/// The number of ticks to wait before everything is reset
	/// </summary>
	private int currentpopUpTimer = 10;
	#endregion
}
