using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

/// <summary>
/// Scroll box with zoom out, stop and zoom in buttons beside a slider.
/// </summary>
public sealed class ScrollControl : System.Windows.Forms.UserControl
{
	/// <summary>
	/// Scrollbar zoom levels
	/// </summary>
	public enum ScrollDirection
	{
		/// <summary>
		/// Zoom out level.
		/// </summary>
		Out = 0,

		/// <summary>
		/// Neutral level, no zooming, default level.
		/// </summary>
		Medium,

		/// <summary>
		/// Zoom in level.
		/// </summary>
		In
	}

	private System.ComponentModel.Container components = null;

	private ValueSlider zoomBox;
	private ImageToggleButton zoomOut;
	private ImageToggleButton zoomIn;
	private ImageToggleButton zoomStop;

	private ScrollEventHandler scrollEvent;
	private float factor = 0.0f;
	private ScrollDirection mode = 
		ScrollDirection.Medium;

	/// <summary>
	/// Initializes a new instance of the ScrollControl class.
	/// </summary>
	public ScrollControl()
	{
		InitializeComponent();
	}

	// Clean up any resources being used.
	protected override void Dispose( bool disposing )
	{
		if(disposing)
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}
	#region Component Designer generated code

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScrollControl));
		this.zoomBox = new ValueSlider();
		this.zoomOut = new ImageToggleButton();
		this.zoomStop = new ImageToggleButton();
		this.zoomIn = new ImageToggleButton();
		this.SuspendLayout();
		// 
		// zoomBox
		// 
		this.zoomBox.SetOrientation(System.Windows.Forms.Orientation.Horizontal);
		this.zoomBox.Location = new System.Drawing.Point(75, 0);
		this.zoomBox.SetMaximum(1.0F);
		this.zoomBox.SetMinimum(0.0F);
		this.zoomBox.Name = "zoomBox";
		this.zoomBox.SetSnapToStep(false);
		this.zoomBox.Size = new System.Drawing.Size(150, 25);
		this.zoomBox.TabIndex = 0;
		this.zoomBox.SetValueLabel(null);
		this.zoomBox.SetValue(0.0F);
		this.zoomBox.AddSecondaryScrollHandler(new System.Windows.Forms.ScrollEventHandler(
			(o, e) =>
			{
                switch (mode)
                {
                    case ScrollDirection.Out:
                        {
                            factor
                                = zoomBox.GetValue();
                            break;
                        }
                    case ScrollDirection.Medium:
                        {
                            SetPosition(zoomBox.GetValue());
                            break;
                        }
                    case ScrollDirection.In:
                        {
                            factor
                                = -zoomBox.GetValue();
                            break;
                        }
                }

                // dispatch the event.
                if (scrollEvent != null)
                    scrollEvent(this,
                        new PositionedScrollEventArgs(
                        e, factor)
                        );
            }
            )
			);
		// 
		// zoomOut
		// 
		this.zoomOut.BackColor = System.Drawing.Color.Transparent;
		this.zoomOut.SetContentBounds(new System.Drawing.Rectangle(3, 2, 19, 21));
		this.zoomOut.SetFocusOnClick(true);
		this.zoomOut.ForeColor = System.Drawing.Color.Transparent;
		this.zoomOut.SetDisplayStyle(ImageToggleButton.DisplayStyle.Center);
		this.zoomOut.SetAccentColor(System.Drawing.Color.Lime);
		this.zoomOut.SetImage((System.Drawing.Image)(resources.GetObject("zoomOut.Image")));
		this.zoomOut.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.zoomOut.Location = new System.Drawing.Point(50, 0);
		this.zoomOut.Name = "zoomOut";
		this.zoomOut.Size = new System.Drawing.Size(25, 25);
		this.zoomOut.TabIndex = 1;
		this.zoomOut.Text = "zOut";
		this.zoomOut.SetImageLayout(ImageLabel.ImageLayout2.Stretch);
		this.zoomOut.MouseDown += new System.Windows.Forms.MouseEventHandler(this.zoomOut_MouseDown);
		// 
		// zoomStop
		// 
		this.zoomStop.BackColor = System.Drawing.Color.Transparent;
		this.zoomStop.SetContentBounds(new System.Drawing.Rectangle(3, 2, 19, 21));
		this.zoomStop.SetFocusOnClick(true);
		this.zoomStop.ForeColor = System.Drawing.Color.Transparent;
		this.zoomStop.SetDisplayStyle(ImageToggleButton.DisplayStyle.Center);
		this.zoomStop.SetAccentColor(System.Drawing.Color.Lime);
		this.zoomStop.SetImage((System.Drawing.Image)(resources.GetObject("zoomIn.Image")));
		this.zoomStop.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.zoomStop.Location = new System.Drawing.Point(25, 0);
		this.zoomStop.Name = "zoomIn";
		this.zoomStop.Size = new System.Drawing.Size(25, 25);
		this.zoomStop.TabIndex = 2;
		this.zoomStop.Text = "zIn";
		this.zoomStop.SetImageLayout(ImageLabel.ImageLayout2.Stretch);
		this.zoomStop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.zoomStop_MouseDown);
		// 
		// zoomIn
		// 
		this.zoomIn.BackColor = System.Drawing.Color.Transparent;
		this.zoomIn.SetContentBounds(new System.Drawing.Rectangle(3, 2, 19, 21));
		this.zoomIn.SetFocusOnClick(true);
		this.zoomIn.ForeColor = System.Drawing.Color.Transparent;
		this.zoomIn.SetDisplayStyle(ImageToggleButton.DisplayStyle.Center);
		this.zoomIn.SetAccentColor(System.Drawing.Color.Lime);
		this.zoomIn.SetImage((System.Drawing.Image)(resources.GetObject("zoomStop.Image")));
		this.zoomIn.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.zoomIn.Location = new System.Drawing.Point(0, 0);
		this.zoomIn.Name = "zoomStop";
		this.zoomIn.Size = new System.Drawing.Size(25, 25);
		this.zoomIn.TabIndex = 3;
		this.zoomIn.Text = "z>>";
		this.zoomIn.SetImageLayout(ImageLabel.ImageLayout2.Stretch);
		this.zoomIn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.zoomIn_MouseDown);
		// 
		// zScrollBox
		// 
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.BackColor = System.Drawing.Color.Transparent;
		this.Controls.Add(this.zoomIn);
		this.Controls.Add(this.zoomStop);
		this.Controls.Add(this.zoomOut);
		this.Controls.Add(this.zoomBox);
		this.Name = "zScrollBox";
		this.Size = new System.Drawing.Size(247, 47);
		this.ResumeLayout(false);
	}
	#endregion

	/// <summary>
	/// Adds a scroll listener.
	/// <BR>NOTE: Two <see cref="ScrollEventArgs"/> may not be
	/// the same reference.</BR>
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddScrollListener(ScrollEventHandler value)
	{
		// Subscribing under the instance lock lets add and remove from other threads not lose a
		// handler; the dispatch sites read the delegate without this lock.
		scrollEvent += value;
	}

	/// <summary>
	/// Removes a scroll listener.
	/// <BR>NOTE: Two <see cref="ScrollEventArgs"/> may not be
	/// the same reference.</BR>
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveScrollListener(ScrollEventHandler value)
	{
		scrollEvent -= value;
	}

	/// <summary>
	/// resizes the box on a resize event
	/// </summary>
	/// <param name="e"></param>
	protected override void OnResize(EventArgs e)
	{
		// adjust width
		zoomBox.Width = this.Width - (zoomOut.Width * 3);

		// Keeps the control exactly three button widths wider than the slider; with 25 pixel
		// buttons a width of 247 gives a slider of 172.
		this.Width = zoomBox.Width + (zoomOut.Width * 3);

		base.OnResize(e);
	}

	public override string Text
	{
		set
		{
			zoomBox.Text = value;
		}
		get
		{
			return zoomBox.Text;
		}
	}

	/// <summary>
	/// Zoom out on the trackbar
	/// </summary>
	private void zoomOut_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		// Zoom out always carries a non-negative factor, so a previous zoom in value keeps its
		// size but flips sign before the slider is moved.
		factor = Math.Abs(factor);

		ManageZoom(ScrollDirection.Out);

		// dispatch the event.
		if (scrollEvent != null)
			scrollEvent(this,
				new PositionedScrollEventArgs(
				ScrollEventType.ThumbPosition, factor)
				);
	}

	/// <summary>
	/// Stop zooming on the trackbar
	/// </summary>
	private void zoomStop_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		factor = 0;

		ManageZoom(ScrollDirection.Medium);

		// dispatch the event.
		if (scrollEvent != null)
			scrollEvent(this,
				new PositionedScrollEventArgs(
				ScrollEventType.ThumbPosition, factor)
				);
	}

	/// <summary>
	/// Zoom in on the trackbar.
	/// </summary>
	private void zoomIn_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		// Zoom in always carries a non-positive factor; ManageZoom then shows its negation, so the
		// slider still sits in its 0 to 1 range.
		factor = -Math.Abs(factor);

		ManageZoom(ScrollDirection.In);

		// dispatch the event.
		if (scrollEvent != null)
			scrollEvent(this, 
				new PositionedScrollEventArgs(
				ScrollEventType.ThumbPosition, factor)
				);
	}

	// move the scrollbar according to the zoom mode
	private void ManageZoom(ScrollDirection value)
	{
		// move the trackbar
		switch(value)
		{
			// In every mode the slider shows the size of the factor; out stores it positive, in
			// stores it negative, and medium pins it to zero.
			case ScrollDirection.Out:
			{
				zoomBox.SetValue(factor);
				break;
			}

			case ScrollDirection.Medium:
			{
				zoomBox.SetValue(0.0f);
				break;
			}

			case ScrollDirection.In:
			{
				zoomBox.SetValue(-factor);
				break;
			}
		}

		// visually display the zoom buttons
		zoomOut.SetActiveState(value == ScrollDirection.Out);
		// Exactly one button shows as active after any mode change, matching the mode stored
		// below.
		zoomStop.SetActiveState(value == ScrollDirection.Medium);
		zoomIn.SetActiveState(value == ScrollDirection.In);

		// update the class variable
		mode = value;
	}

	/// <summary>
	/// Sets the zoom factor and updates the scrollbar
	/// </summary>
	public void SetPosition(float value)
	{
		// An equal value returns early, so setting the current factor again changes neither the
		// slider nor the button states.
		if (value != factor)
		{
			// update the factor
			factor = value;

			
			// The sign of the factor picks the mode: negative is in, positive is out, zero is
			// medium.
			if(factor < 0)
			{
				ManageZoom(ScrollDirection.In);
			}
			else if(factor > 0)
			{
				ManageZoom(ScrollDirection.Out);
			}
			else
			{
				ManageZoom(ScrollDirection.Medium);
			}
		}
	}

	/// <summary>
	/// Gets the scrollbar zoom factor.
	/// </summary>
	public float GetPosition()
	{
		// Positive means zoom out, negative zoom in, zero no zoom; the size is the slider value
		// from 0 to 1.
		return factor;
	}

	/// <summary>
	/// Sets the zoom factor back to 
	/// medium level.
	/// </summary>
	public void ResetIfPressed()
	{
		// only if one of the buttons is pressed
		if(zoomOut.GetActiveState() || 
			zoomStop.GetActiveState() ||
			zoomIn.GetActiveState())
		{
			// Unlike the stop button, this leaves all three buttons inactive and raises no scroll
			// event.
			factor = 0.0f;
			zoomBox.SetValue(0.0f);
			mode = ScrollDirection.Medium;

			// reset the paint state back to 
			// normal.
			zoomOut.SetActiveState(false);
			zoomStop.SetActiveState(false);
			zoomIn.SetActiveState(false);
		}
	}
}
