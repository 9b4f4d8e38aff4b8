/*
 * A borderless, topmost popup of stacked sliders. It reports every slider change through one
 * ChannelLevelEventHandler, identifying the slider by the index in its Tag: 0 for the main slider,
 * 1, 2 and so on for added bars. Create and CreateWithPayload build, position, subscribe and show
 * it in one call. A 50 ms timer closes the form once the cursor has entered and then stayed
 * outside for ten consecutive ticks, about half a second.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Parameters entry control.
/// </summary>
public sealed class TipForm : Form
{
	public TipForm()
	{
		InitializeComponent();
		// This timer is not added to components, so Dispose frees it separately.
		closeTimer = new Timer();
		closeTimer.Interval = 50;
		closeTimer.Tick += new EventHandler(this.OnCloseTimerTick);
		closeTimer.Enabled = true;

		mainSlider.Tag = 0;
		mainSlider.AddSecondaryScrollHandler(new ScrollEventHandler(this.OnSliderScroll));
	}

	public TipForm(string name, float minimum, float maximum, float value, int digits, string unit, float step) : this()
	{
		mainSlider.Text = name;
		mainSlider.SetMinimum(minimum);
		mainSlider.SetMaximum(maximum);
		mainSlider.SetDecimalPlaces(digits);
		mainSlider.SetUnitText(unit);
		mainSlider.SetStepSize(step);
		mainSlider.SetValue(value);
	}
	
	/// <summary> 
	/// 使用中のリソースをすべてクリーンアップします。
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (closeTimer != null))
		{
			closeTimer.Dispose();
		}
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	#region コンポーネント デザイナで生成されたコード

	/// <summary> 
	/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
	/// コード エディタで変更しないでください。
	/// </summary>
	private void InitializeComponent() 
	{
		mainSlider = new ValueSlider();
		this.SuspendLayout();
		// 
		// mainSlider
		// 
		mainSlider.SetOrientation(Orientation.Horizontal);
		mainSlider.Dock = DockStyle.Top;
		mainSlider.Location = new Point(0, 0);
		mainSlider.SetMaximum(1f);
		mainSlider.SetMinimum(0f);
		mainSlider.Name = StringDecoder.DecryptString(-580154169);
		mainSlider.SetSnapToStep(false);
		mainSlider.SetShowValueText(true);
		mainSlider.Size = new Size(200, 30);
		mainSlider.TabIndex = 0;
		mainSlider.SetValueLabel(null);
		mainSlider.SetValue(0f);
		// 
		// TipForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new Size(200, 30);
		this.Controls.Add(mainSlider);
		this.FormBorderStyle = FormBorderStyle.None;
		this.Name = StringDecoder.DecryptString(-580154163);
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.Manual;
		this.Text = StringDecoder.DecryptString(-580154163);
		this.TopMost = true;
		this.ResumeLayout(false);
	}
	#endregion

	public void AddScrollListener(ChannelLevelEventHandler value)
	{
		scrollHandler += value;
	}

	public void RemoveScrollListener(ChannelLevelEventHandler value)
	{
		scrollHandler -= value;
	}

	public void AddBar(string name, float minimum, float maximum, float value, int digits, string unit, float step)
	{
		if (extraBars == null)
		{
			extraBars = new System.Collections.Generic.List<ValueSlider>();
		}
		ValueSlider ctrl = new ValueSlider();
		ctrl.Dock = DockStyle.Top;
		this.Controls.Add(ctrl);
		// With top docking, bringing the new bar to the front docks it after the existing sliders,
		// so it stacks beneath them.
		ctrl.BringToFront();
		ctrl.SetShowValueText(true);
		ctrl.AddSecondaryScrollHandler(new ScrollEventHandler(this.OnSliderScroll));
		ctrl.Text = name;
		ctrl.SetMinimum(minimum);
		ctrl.SetMaximum(maximum);
		ctrl.SetDecimalPlaces(digits);
		ctrl.SetUnitText(unit);
		ctrl.SetStepSize(step);
		ctrl.SetValue(value);
		ctrl.Height = 30;
		extraBars.Add(ctrl);
		// The Tag is the count after adding, so the first extra bar gets 1, matching GetValue,
		// which subtracts one to index extraBars.
		ctrl.Tag = extraBars.Count;

		this.Height += 30;
	}
	private void OnSliderScroll(object sender, ScrollEventArgs args)
	{
		if (scrollHandler != null)
		{
			scrollHandler(this, new ChannelLevelEventArgs((int)((ValueSlider)sender).Tag, ((ValueSlider)sender).GetValue()));
		}
	}

	public float GetMainValue()
	{
		return mainSlider.GetValue();
	}

	public string GetMainText()
	{
		return mainSlider.Text;
	}

	/// <summary>
	/// Example: index 2 reads extraBars[1]; an index with no matching slider returns 0.
	/// </summary>
	public float GetValue(int index)
	{
		if (index == 0)
			return mainSlider.GetValue();

		int actualIndex = index - 1; // because primary controller occupies '0'
		index = actualIndex;

		if (index < 0 || extraBars == null || index >= extraBars.Count)
			return 0;

		return extraBars[index].GetValue();
	}
	
	protected override void OnDeactivate(EventArgs e)
	{
		base.OnDeactivate(e);

		// Deactivation closes the form only after the cursor has entered, so it survives losing
		// focus right after it appears.
		if (wasEntered)
		{
			Close();
		}
	}

	private void OnCloseTimerTick(object sender, EventArgs e)
	{
		if (Bounds.Contains(Cursor.Position))
		{
			outsideTicks = 0;
			wasEntered = true;
		}
		else
		{
			outsideTicks++;
			// The count resets only while the cursor is inside, so it may already be high when the
			// cursor first leaves; closing still needs wasEntered.
			if (outsideTicks >= 10)
			{
				if (wasEntered)
				{
					Close();
				}
			}
		}
	}

	public static TipForm Create(string name, float minimum, float maximum, float value, int digits, string unit, float step, Point location, ChannelLevelEventHandler ev)
	{
		return CreateWithPayload(name, minimum, maximum, value, digits, unit, step, location, ev, null);
	}

	public static TipForm CreateWithPayload(string name, float minimum, float maximum, float value, int digits, string unit, float step, Point location, ChannelLevelEventHandler ev, object tag)
	{
		TipForm result = new TipForm(name, minimum, maximum, value, digits, unit, step);
		result.Location = location;
		result.payload = tag;
		// The handler is attached before Show, so it is in place before the form is displayed.
		result.scrollHandler += ev;
		result.Show();
		return result;
	}

	#region Fields

	private IContainer components;

	private ValueSlider mainSlider;

	private ChannelLevelEventHandler scrollHandler;

	public System.Collections.Generic.List<ValueSlider> extraBars;

	private Timer closeTimer;
	private bool initialFlag = true;
	/// <summary>
	/// holds an object associated with the control
	/// </summary>
	public object payload;

	private bool wasEntered;
	#endregion

	#region Other fields

	private int outsideTicks;

	#endregion
}
