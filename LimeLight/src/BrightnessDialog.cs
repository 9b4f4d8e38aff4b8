using System;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using LimeLight.LLDataStructure;

/// <summary>
/// Pop-up panel with a slider used to set a dimmer value.
/// </summary>
public sealed class BrightnessDialog : CustomFrameForm
{
	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components = null;
	/// <summary>
	/// Slider range is 1 to 650. Any value set from code must fall inside it, or the TrackBar
	/// throws.
	/// </summary>
	private System.Windows.Forms.TrackBar DIM_Slider;
	private ImageToggleButton lime_Button7;
	private ImageToggleButton lime_Button8;
	
	/// <summary>
	/// Last value in the 0 to 1 scale. It is updated by scrolling, SetBrightness or GetBrightness,
	/// and is sent to the caller on OK.
	/// </summary>
	private double DIM_Value;

	//Events

	public delegate void BrightnessChangedHandler(double Value);
	/// <summary>
	/// Null until a handler is added. OnValueChanged checks for null before raising it.
	/// </summary>
	private BrightnessChangedHandler DIM_Invoker = null;  // this object will handle events send by this control

	#region Constructor_[BrightnessDialog]

	public BrightnessDialog()
	{
		//
		// Required for Windows Form Designer support
		//
		InitializeComponent();
	}

	#endregion Constructor_[BrightnessDialog]
	


	#region Dispose_[BrightnessDialog]
	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}
	#endregion Dispose_[BrightnessDialog]
	


	#region  InitializeComponent_[BrightnessDialog]
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrightnessDialog));
		this.DIM_Slider = new System.Windows.Forms.TrackBar();
		this.lime_Button8 = new ImageToggleButton();
		this.lime_Button7 = new ImageToggleButton();
		((System.ComponentModel.ISupportInitialize)(this.DIM_Slider)).BeginInit();
		this.SuspendLayout();
		// 
		// DIM_Slider
		// 
		this.DIM_Slider.Dock = System.Windows.Forms.DockStyle.Top;
		this.DIM_Slider.LargeChange = 10;
		this.DIM_Slider.Location = new System.Drawing.Point(0, 0);
		this.DIM_Slider.Maximum = 650;
		this.DIM_Slider.Minimum = 1;
		this.DIM_Slider.Name = "DIM_Slider";
		this.DIM_Slider.Size = new System.Drawing.Size(471, 42);
		this.DIM_Slider.TabIndex = 0;
		this.DIM_Slider.TickFrequency = 10;
		this.DIM_Slider.TickStyle = System.Windows.Forms.TickStyle.Both;
		this.DIM_Slider.Value = 3;
		this.DIM_Slider.Scroll += new System.EventHandler(this.DIM_Slider_Scroll);
		// 
		// lime_Button8
		// 
		this.lime_Button8.BackColor = System.Drawing.Color.Transparent;
		this.lime_Button8.SetContentBounds(new System.Drawing.Rectangle(3, 2, 62, 18));
		this.lime_Button8.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject("lime_Button8.Button_Rect"));
		this.lime_Button8.SetFocusOnClick(true);
		this.lime_Button8.ForeColor = System.Drawing.Color.Transparent;
		this.lime_Button8.SetDisplayStyle(ImageToggleButton.DisplayStyle.Center);
		this.lime_Button8.SetSourceName(string.Empty);
		this.lime_Button8.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.lime_Button8.Location = new System.Drawing.Point(14, 46);
		this.lime_Button8.Name = "lime_Button8";
		this.lime_Button8.SetExternalToolTip(null);
		this.lime_Button8.Size = new System.Drawing.Size(68, 22);
		this.lime_Button8.TabIndex = 3;
		this.lime_Button8.Text = "Default";
		this.lime_Button8.AddClickHandler(new System.EventHandler(this.lime_Button8_Click));
		// 
		// lime_Button7
		// 
		this.lime_Button7.BackColor = System.Drawing.Color.Transparent;
		this.lime_Button7.SetContentBounds(new System.Drawing.Rectangle(3, 2, 62, 18));
		this.lime_Button7.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject("lime_Button7.Button_Rect"));
		this.lime_Button7.SetFocusOnClick(true);
		this.lime_Button7.ForeColor = System.Drawing.Color.Transparent;
		this.lime_Button7.SetDisplayStyle(ImageToggleButton.DisplayStyle.Center);
		this.lime_Button7.SetSourceName(string.Empty);
		this.lime_Button7.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.lime_Button7.Location = new System.Drawing.Point(385, 46);
		this.lime_Button7.Name = "lime_Button7";
		this.lime_Button7.SetExternalToolTip(null);
		this.lime_Button7.Size = new System.Drawing.Size(68, 22);
		this.lime_Button7.TabIndex = 2;
		this.lime_Button7.Text = "OK";
		this.lime_Button7.AddClickHandler(new System.EventHandler(this.lime_Button7_Click));
		// 
		// BrightnessDialog
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(7f, 14f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.SetClientSize(new System.Drawing.Size(471, 80));
		this.ControlBox = false;
		this.Controls.Add(this.lime_Button8);
		this.Controls.Add(this.lime_Button7);
		this.Controls.Add(this.DIM_Slider);
		this.SetBorderStyle(System.Windows.Forms.FormBorderStyle.None);
		this.SetResizable(false);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "DIM_Slider_Panel";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.SetRestoredSize(new System.Drawing.Size(475, 104));
		this.Text = "Over-ride Attribute Value";
		((System.ComponentModel.ISupportInitialize)(this.DIM_Slider)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}
	#endregion  InitializeComponent_[BrightnessDialog]
	

	#region  DIM_Slider_Scroll_[BrightnessDialog]
	
	private void DIM_Slider_Scroll(object sender, System.EventArgs e)
	{
		// Converts the slider position to the caller's scale, for example 251 / 64000 ≈ 0.00392.
		DIM_Value = DIM_Slider.Value / 64000f;//return to user a number between 0 and 1
	}

	#endregion  DIM_Slider_Scroll_[BrightnessDialog]
	

	#region  lime_Button7_Click_[BrightnessDialog]

	private void lime_Button7_Click(object sender, System.EventArgs e)
	{
		// The handler runs before the form closes, so it still sees a live dialog.
		OnValueChanged(DIM_Value);//send value back to caller  
		Close();
	}

	#endregion lime_Button7_Click_[BrightnessDialog]
	

	#region  ShowForm_[BrightnessDialog]
	/// <summary>
	/// Use this method to show the DIM slider panel. 
	/// </summary>
	/// <param name="T_form">The form used to create the owner for this panel</param>
	/// <param name="Initial_DIM_Value">This value is used to set the slider to its current position</param>
	/// <param name="in_Event">This is an event that the panel sends as an "over-ride_DIM" parameter</param>
	public static void Show(FixtureChannelsForm T_form,double Initial_DIM_Value, BrightnessChangedHandler in_Event, Point Parent_Screen_Coordinates)
	{
		//This object will be used to handle events
		
		BrightnessDialog T_DSP = new BrightnessDialog();
		// Sets the slider before the form is shown. The scaled value is held to the slider range.
		T_DSP.SetBrightness(Initial_DIM_Value);
		T_DSP.Owner = T_form;
		T_DSP.SetParentForm(FormManager.GetMainWindow());
		Point ATemp = T_form.Location;
		// Placed relative to the owner form: 60 pixels right of it, plus the given screen offset.
		ATemp.X += 60 + Parent_Screen_Coordinates.X;
		ATemp.Y += Parent_Screen_Coordinates.Y;
		T_DSP.Location =  ATemp;
		// Only the given handler is attached here. Further handlers go through AddValueChanged.
		T_DSP.DIM_Invoker  += in_Event; //delegate to event passed to this function
		T_DSP.Show();
		
	}

	#endregion ShowForm_[BrightnessDialog]
		
	
	#region lime_Button8_Click_[BrightnessDialog]
	/// <summary>
	/// This sets the slider value to the default value of 1/255 or about 0.003921568627450980392156862745164
	/// </summary>
	private void lime_Button8_Click(object sender, System.EventArgs e)
	{	
		// 1/255 scales to round(64000 / 255) = round(250.98) = 251 slider steps.
		SetBrightness(0.00392156862745098);
	}

	#endregion lime_Button8_Click_[BrightnessDialog]


	#region  SetBrightness_[BrightnessDialog]
	/// <summary>
	/// This function gets the slider value, you use this function if the form was not opened by Show.
	/// </summary>
	/// <returns>The dim value between 0 and 1</returns>
	public double GetBrightness()
	{
		// Rereads the slider, so a position set without a Scroll event is still returned.
		DIM_Value = DIM_Slider.Value / 64000f;//return to user a number between 0 and 1
		return DIM_Value;
	}

	/// <summary>
	/// This function sets the slider position with the value, that is between 0 and 1. You use this function if the
	/// form was not  opened by Show.
	/// </summary>
	/// <param name="Value">Must be a number between 0 and 1</param>
	public void SetBrightness(double Value)
	{
		DIM_Value = Value;
		// Scaled and rounded to whole slider steps, for example 0.003921 gives 251. The result
		// is held to the 1 to 650 range.
		int Slider_Pos = (int)Math.Round((64000d * (double)DIM_Value),0);
		DIM_Slider.Value = Math.Max(DIM_Slider.Minimum, Math.Min(DIM_Slider.Maximum, Slider_Pos));
	}
	#endregion  SetBrightness_[BrightnessDialog]
	

	#region OnValueChanged_[BrightnessDialog]
	/// <summary>
	/// This routine is used in-house
	/// </summary>
	protected void OnValueChanged(double e) 
	{
		// With no handler attached, OK closes the dialog without reporting anything.
		if(DIM_Invoker != null) 
		{
			DIM_Invoker(e);
		}
	}
	#endregion OnValueChanged_[BrightnessDialog]
	
	
	//add and remove delegate functions

	#region Add_&_Remove_:_[BrightnessDialog]

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddValueChanged(BrightnessChangedHandler d)
	{
		DIM_Invoker += d;
	}

	/// <summary>
	/// Synchronized on this instance, so concurrent adds and removes do not lose handlers.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveValueChanged(BrightnessChangedHandler d)
	{
		DIM_Invoker -= d;
	}

	#endregion Add_&_Remove_:_[BrightnessDialog]

}
