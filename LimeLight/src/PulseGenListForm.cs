using System;
using System.Drawing;
using System.Windows.Forms;
using LimeLight.LLDataStructure;

/// <summary>
/// Window listing the active show's pulse generators, one PulseGenControl each, top to bottom in
/// a scrolling panel. Opened for a fixture group, every control can apply its generator to that
/// group; opened without one, the apply buttons are hidden. New adds a generator to the show and
/// to the list. The controls let go of their generators when the window closes.
/// </summary>
public sealed class PulseGenListForm : CustomFrameForm
{
	private Panel listPanel;
	private Button newButton;
	private FixtureGroup2 group;

	public PulseGenListForm() : this(null)
	{
	}

	public PulseGenListForm(FixtureGroup2 group)
	{
		this.group = group;
		this.listPanel = new Panel();
		this.listPanel.AutoScroll = true;
		this.listPanel.Dock = DockStyle.Fill;
		base.Padding = new Padding(0, 28, 0, 4);
		base.Controls.Add(this.listPanel);
		this.newButton = new Button();
		this.newButton.Dock = DockStyle.Bottom;
		this.newButton.Text = "New";
		this.newButton.UseVisualStyleBackColor = true;
		this.newButton.Click += new EventHandler(this.OnNewClick);
		base.Controls.Add(this.newButton);
		base.FormClosing += new FormClosingEventHandler(this.OnFormClosing);
		this.Text = "Pulse Generators";
		this.SetClientSize(new Size(PulseGenControl.DefaultSize.Width + SystemInformation.VerticalScrollBarWidth, PulseGenControl.DefaultSize.Height * 4));
		this.FillList();
	}

	/// <summary>Builds one control per pulse generator of the active show.</summary>
	private void FillList()
	{
		this.listPanel.Controls.Clear();
		if (AppController.ActiveProject() == null)
		{
			return;
		}
		int top = 0;
		foreach (PulseGen generator in AppController.ActiveProject().GetPulseGenList())
		{
			PulseGenControl control = new PulseGenControl(generator, this.group);
			control.Location = new Point(0, top);
			top += control.Height;
			this.listPanel.Controls.Add(control);
		}
	}

	private void OnNewClick(object sender, EventArgs e)
	{
		// The new generator has the highest number, so it comes last in the show's list too.
		ShowData show = AppController.ActiveProject();
		PulseGen generator = show.CreatePulseGen(show.GetNextPulseGenNumber());
		foreach (PulseGenControl other in this.listPanel.Controls)
		{
			other.RefreshSourceItems();
		}
		PulseGenControl control = new PulseGenControl(generator, this.group);
		control.Location = new Point(0, this.listPanel.AutoScrollPosition.Y + this.listPanel.Controls.Count * control.Height);
		this.listPanel.Controls.Add(control);
	}

	/// <summary>
	/// Unhooks every control from its generator, so no tick or BPM change reaches a closed window.
	/// Done at FormClosing: by FormClosed the controls are gone.
	/// </summary>
	private void OnFormClosing(object sender, FormClosingEventArgs e)
	{
		foreach (PulseGenControl control in this.listPanel.Controls)
		{
			control.SetPulseGen(null);
		}
	}
}
