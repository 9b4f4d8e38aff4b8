/*
 * Form filled by a property grid that, on construction, shows for editing an unlocked fixture
 * definition loaded from a file in the default fixtures folder.
 */
using System.Windows.Forms;
using System.ComponentModel;

public sealed class PropertyViewForm : CustomFrameForm
{
	private System.ComponentModel.IContainer components;
	private PropertyGrid _prpConfigurations;

	public PropertyViewForm()
	{
		InitializeComponent();
		LoadSettingsObject();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		_prpConfigurations = new PropertyGrid();
		SuspendLayout();
		// 
		// _prpConfigurations
		// 
		_prpConfigurations.Dock = DockStyle.Fill;
		_prpConfigurations.Location = new System.Drawing.Point(0, 0);
		_prpConfigurations.Name = "_prpConfigurations";
		_prpConfigurations.Size = new System.Drawing.Size(673, 531);
		_prpConfigurations.TabIndex = 0;
		// 
		// fmConfigurations
		// 
		AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
		AutoScaleMode = AutoScaleMode.Font;
		SetClientSize(new System.Drawing.Size(673, 531));
		Controls.Add(_prpConfigurations);
		Name = "fmConfigurations";
		Text = "平台偏好";
		ResumeLayout(false);
	}

	public void LoadSettingsObject()
	{
		FixtureDefinition objConfig = new FixtureDefinition(AppController.Paths.DefaultFixturesFolder() + StringDecoder.DecryptString(-580166945));
		objConfig.isLocked = false;
		_prpConfigurations.SelectedObject = objConfig;
	}
}
