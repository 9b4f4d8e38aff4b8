using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using LimeLight.LLDataStructure;

/// <summary>
/// Lets the user choose levels of a fixture to store as a static state.
/// </summary>
public sealed class LevelPickerForm : CustomFrameForm
{		
	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components;

	// The window controls.
	private System.Windows.Forms.ListView lstAvailableInterfaces;
	private System.Windows.Forms.Label lblInterfaces;

	private ImageToggleButton btnOk;
	private ImageToggleButton btnCancel;
	private System.Windows.Forms.ColumnHeader InterfaceName;
	private System.Windows.Forms.ColumnHeader UniverseCount;

	private System.Windows.Forms.ListView lvProtocols;
	private System.Windows.Forms.Label lblProtocols;
	private System.Windows.Forms.MaskedTextBox txbIGM;

	/// <summary>
	/// The fixture whose levels are offered.
	/// </summary>
	private Fixture2 fixture;

	private int displayId;

	private LevelSelectedHandler levelSelected;

	public delegate void LevelSelectedHandler(StaticStateEventArgs args);

	/// <summary>
	/// Constructor without a fixture.
	/// </summary>
	public LevelPickerForm()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Constructor for specifying the fixture.
	/// </summary>
	/// <param name="fixture">The fixture whose levels are listed.</param>
	/// <param name="displayId">The id passed on to the listeners.</param>
	public LevelPickerForm(Fixture2 fixture, int displayId) : this()
	{
		this.fixture = fixture;
		this.displayId = displayId;
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if (components != null) 
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}		

	#region Windows Form Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.lstAvailableInterfaces = new System.Windows.Forms.ListView();
		this.InterfaceName = new System.Windows.Forms.ColumnHeader();
		this.UniverseCount = new System.Windows.Forms.ColumnHeader();
		this.lblInterfaces = new System.Windows.Forms.Label();
		this.btnOk = new ImageToggleButton();
		this.btnCancel = new ImageToggleButton();
		this.lvProtocols = new System.Windows.Forms.ListView();
		this.lblProtocols = new System.Windows.Forms.Label();
		this.txbIGM = new System.Windows.Forms.MaskedTextBox();
		this.SuspendLayout();
		// 
		// lstAvailableInterfaces
		// 
		this.lstAvailableInterfaces.CheckBoxes = true;
		this.lstAvailableInterfaces.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								  this.InterfaceName,
																								  this.UniverseCount});
		this.lstAvailableInterfaces.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.lstAvailableInterfaces.Location = new System.Drawing.Point(0, 178);
		this.lstAvailableInterfaces.Name = StringDecoder.DecryptString(-580130961);
		this.lstAvailableInterfaces.Size = new System.Drawing.Size(565, 418);
		this.lstAvailableInterfaces.TabIndex = 0;
		this.lstAvailableInterfaces.UseCompatibleStateImageBehavior = false;
		this.lstAvailableInterfaces.View = System.Windows.Forms.View.Details;
		// 
		// InterfaceName
		// 
		this.InterfaceName.Text = StringDecoder.DecryptString(-580167220);
		this.InterfaceName.Width = 343;
		// 
		// UniverseCount
		// 
		this.UniverseCount.Text = StringDecoder.DecryptString(-580165953);
		this.UniverseCount.Width = 177;
		// 
		// lblInterfaces
		// 
		this.lblInterfaces.AutoSize = true;
		this.lblInterfaces.Location = new System.Drawing.Point(12, 9);
		this.lblInterfaces.Name = StringDecoder.DecryptString(-580161032);
		this.lblInterfaces.Size = new System.Drawing.Size(266, 14);
		this.lblInterfaces.TabIndex = 1;
		this.lblInterfaces.Text = StringDecoder.DecryptString(-580130945);
		// 
		// btnOk
		// 
		this.btnOk.BackColor = System.Drawing.Color.Transparent;
		this.btnOk.SetContentBounds(new Rectangle(3, 2, 69, 29));
		this.btnOk.SetFocusOnClick(true);
		this.btnOk.ForeColor = System.Drawing.Color.Transparent;
		this.btnOk.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.btnOk.SetSourceName(string.Empty);
		this.btnOk.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.btnOk.Location = new System.Drawing.Point(373, 2);
		this.btnOk.Name = StringDecoder.DecryptString(-580131030);
		this.btnOk.SetExternalToolTip(null);
		this.btnOk.Size = new System.Drawing.Size(75, 33);
		this.btnOk.TabIndex = 2;
		this.btnOk.Text = StringDecoder.DecryptString(-580131014);
		this.btnOk.AddClickHandler(new EventHandler(this.btnOk_OnClicked));
		// 
		// btnCancel
		// 
		this.btnCancel.BackColor = System.Drawing.Color.Transparent;
		this.btnCancel.SetContentBounds(new Rectangle(3, 2, 69, 29));
		this.btnCancel.SetFocusOnClick(true);
		this.btnCancel.ForeColor = System.Drawing.Color.Transparent;
		this.btnCancel.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.btnCancel.SetSourceName(string.Empty);
		this.btnCancel.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.btnCancel.Location = new System.Drawing.Point(284, 2);
		this.btnCancel.Name = StringDecoder.DecryptString(-580161368);
		this.btnCancel.SetExternalToolTip(null);
		this.btnCancel.Size = new System.Drawing.Size(75, 33);
		this.btnCancel.TabIndex = 3;
		this.btnCancel.Text = StringDecoder.DecryptString(-580131124);
		this.btnCancel.AddClickHandler(new EventHandler(this.btnCancel_OnClicked));
		// 
		// lvProtocols
		// 
		this.lvProtocols.CheckBoxes = true;
		this.lvProtocols.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.lvProtocols.Location = new System.Drawing.Point(0, 69);
		this.lvProtocols.Name = StringDecoder.DecryptString(-580131106);
		this.lvProtocols.Size = new System.Drawing.Size(565, 109);
		this.lvProtocols.TabIndex = 4;
		this.lvProtocols.UseCompatibleStateImageBehavior = false;
		this.lvProtocols.View = System.Windows.Forms.View.List;
		this.lvProtocols.ItemChecked += delegate(object sender, ItemCheckedEventArgs evt) {
				string group_text = evt.Item.Text;
				foreach (ListViewItem item in lstAvailableInterfaces.Items)
				{
					if (item.Group.Header == group_text)
						item.Checked = evt.Item.Checked;
				}
		};
		// 
		// lblProtocols
		// 
		this.lblProtocols.AutoSize = true;
		this.lblProtocols.Location = new System.Drawing.Point(12, 29);
		this.lblProtocols.Name = StringDecoder.DecryptString(-580131094);
		this.lblProtocols.Size = new System.Drawing.Size(102, 14);
		this.lblProtocols.TabIndex = 6;
		this.lblProtocols.Text = StringDecoder.DecryptString(-580131077);
		this.lblProtocols.Visible = false;
		// 
		// txbIGM
		// 
		this.txbIGM.Location = new System.Drawing.Point(120, 26);
		this.txbIGM.Mask = StringDecoder.DecryptString(-580131181);
		this.txbIGM.Name = StringDecoder.DecryptString(-580131163);
		this.txbIGM.Size = new System.Drawing.Size(61, 22);
		this.txbIGM.TabIndex = 7;
		this.txbIGM.Visible = false;
		// 
		// LevelPickerForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

		SetClientSize(new Size(565, 596));
		this.Controls.Add(this.txbIGM);
		this.Controls.Add(this.lblProtocols);
		this.Controls.Add(this.lvProtocols);
		this.Controls.Add(this.btnCancel);
		this.Controls.Add(this.btnOk);
		this.Controls.Add(this.lblInterfaces);
		this.Controls.Add(this.lstAvailableInterfaces);
		this.Name = StringDecoder.DecryptString(-580131146);
		this.Text = StringDecoder.DecryptString(-580131256);
		this.Load += delegate(object sender, EventArgs evt)
		{
			if (fixture == null)
			{
				this.lstAvailableInterfaces.Items.Add(
					new ListViewItem(StringDecoder.DecryptString(-580131203)));
			}
			else
			{
				FixtureSetting[] levels = fixture.GetLevels();
				for (int i = 0; i < levels.Length; i++)
				{
					if (levels[i].AttribName != StringDecoder.DecryptString(-580182781))
						addFoundInterface(levels[i]);
				}

				foreach (ListViewGroup g in lstAvailableInterfaces.Groups)
				{
					ListViewItem lvi = new ListViewItem(g.Header);
					lvi.Checked = true;
					lvProtocols.Items.Add(lvi);
				}

				if (lstAvailableInterfaces.Items.Count == 0)
				{
					MessageDialog.ShowMessage(StringDecoder.DecryptString(-580131305), StringDecoder.DecryptString(-580131380), StringDecoder.DecryptString(-580161441), string.Empty, string.Empty);
					Close();
				}
			}
		};
		this.ResumeLayout(false);
		this.PerformLayout();

	}
	#endregion

	/// <summary>
	/// Event handler for when the user clicks cancel.
	/// </summary>
	/// <param name="sender">The sender of this event.</param>
	/// <param name="evnt">Unused arguments.</param>
	private void btnCancel_OnClicked(Object sender, EventArgs evnt)
	{
		Close();
	}

	/// <summary>
	/// Synchronized locks on this form, so concurrent adds and removes of listeners do not lose
	/// updates to the delegate chain.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddLevelSelected(LevelSelectedHandler handler)
	{
		levelSelected += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveLevelSelected(LevelSelectedHandler handler)
	{
		levelSelected -= handler;
	}
	
	/// <summary>
	/// Event handler for when the user clicks OK.
	/// </summary>
	/// <param name="sender">The sender of this event.</param>
	/// <param name="evnt">Unused arguments.</param>
	private void btnOk_OnClicked(Object sender, EventArgs evnt)
	{
		// The parameterless constructor leaves fixture null, so OK then closes nothing and saves
		// nothing.
		if (this.fixture == null)
			return;

		// Name the new static state after the fixture.
		string sStateName = StringDecoder.DecryptString(-580131231) + fixture.GetDisplayName();

		// Create a new static state.
		LimeLight.LLDataStructure.StaticState ss = new LimeLight.LLDataStructure.StaticState(AppController.ActiveProject().GetNextStaticStateNumber(), sStateName);
		// Add all the levels that were selected.
		foreach (ListViewItem item in lstAvailableInterfaces.Items)
		{
			// Each checked item carries its FixtureSetting in Tag, set by addFoundInterface. The
			// placeholder item shown when there is no fixture has no Tag, but it never gets here
			// because of the return above.
			if(item.Checked)
				ss.AddLevel((FixtureSetting)item.Tag);
		}

		// Add the static state to the show.
		AppController.ActiveProject().AddStaticState(ss);

		// Listeners are told only after the state is added to the show and auto-saved, so they
		// always see a stored state.
		AppController.AutoSaveIfNeeded();
		// Let the listeners know about the new static state.
		if(this.levelSelected != null)
		{
			StaticStateEventArgs args = new StaticStateEventArgs(ss, displayId);
			// The id given to the constructor is passed back so listeners can tell which display
			// asked for the level.
			this.levelSelected.Invoke(args);
		}
		this.Close();
	}
	
	/// <summary>
	/// Add a level to the list, grouped by its attribute type.
	/// </summary>
	/// <param name="setting">The level to add.</param>
	private void addFoundInterface(FixtureSetting setting)
	{
		// The group name is the type of the level's channel attribute.
		string sGroup = AppController.ActiveProject().GetChannelAttribute(setting.GetIndex()).GetKind().ToString();
		// Groups are matched by header text, so levels with the same attribute type share one
		// group, and one checkbox in lvProtocols toggles them all.
		ListViewGroup group = null;

		// Look for an existing group.
		bool found_group = false;
		foreach (ListViewGroup g in lstAvailableInterfaces.Groups)
		{
			if (g.Header == sGroup)
			{
				group = g;
				found_group = true;
			}
		}

		// A group is created the first time its attribute type appears; lvProtocols gets one entry
		// per group only after all levels are added.
		if (!found_group)
		{
			group = new ListViewGroup(sGroup);
			lstAvailableInterfaces.Groups.Add(group);
		}

		// Make a new item, and put it in this group.
		ListViewItem item = new ListViewItem(NameWrapper.GetDisplayName(setting), group);

		// Save the level as the tag.
		item.Tag = setting;

		// The fixture this level belongs to.
		item.SubItems.Add(setting.Fixture.ToString());

		// Check the box for this item.
		item.Checked = true;

		// Finally, add this level.
		lstAvailableInterfaces.Items.Add(item);
	}
}
