using System.Drawing;
using System.Windows.Forms;
using LimeLight.LLDataStructure;

/// <summary>
/// Window listing the active show's pulse generators, one PulseGenControl each, top to bottom in
/// a scrolling panel. Opened for a fixture group, every control can apply its generator to that
/// group; opened without one, the apply buttons are hidden.
/// </summary>
public sealed class PulseGenListForm : CustomFrameForm
{
	private Panel listPanel;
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
}
