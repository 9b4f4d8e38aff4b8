/*
 * Lists a StaticState's levels as switchable rows, where each row's two box buttons open
 * RatioEditForm or SizeInputForm. Rows that are switched on are removed from the state, either at
 * once by the right-hand button or on close after a confirmation dialog, and the state is then
 * auto-saved.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

public sealed class LevelManagerForm : CustomFrameForm
{
	private System.ComponentModel.IContainer components;
	private ContainerForm listView1;
	private ImageToggleButton btn_cancel;
	private ImageToggleButton btn_create_level_and_select;
	private FixtureSetting selected_setting;

	/// <summary>
	/// Null with the parameterless constructor, in which case Load returns early and the list stays
	/// empty.
	/// </summary>
	private LimeLight.LLDataStructure.StaticState update_state;
	/// <summary>
	/// True while removal still needs confirmation. The right-hand button clears it, so removal
	/// runs without the dialog and the close handler does not repeat it.
	/// </summary>
	private bool need_to_update = true;
	
	public LevelManagerForm()
	{
		InitializeComponent();
		update_state = null;
	}
	
	public LevelManagerForm(LimeLight.LLDataStructure.StaticState currentState)
	{
		InitializeComponent();
		update_state = currentState;
	}
	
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
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LevelManagerForm));
		this.listView1 = new ContainerForm();
		this.btn_cancel = new ImageToggleButton();
		this.btn_create_level_and_select = new ImageToggleButton();
		this.SuspendLayout();
		// 
		// listView1
		// 
		this.listView1.AllowDrop = true;
		this.listView1.BackColor = System.Drawing.Color.Transparent;
		this.listView1.SetContentBounds(new System.Drawing.Rectangle(3, 2, 567, 434));
		this.listView1.SetRelativeTextArea((System.Drawing.RectangleF)(resources.GetObject("listView1.BoundsF")));
		this.listView1.Dock = System.Windows.Forms.DockStyle.Top;
		this.listView1.SetFocusHighlight(true);
		this.listView1.ForeColor = System.Drawing.Color.Transparent;
		this.listView1.SetSourceName(string.Empty);
		this.listView1.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.listView1.Location = new System.Drawing.Point(0, 0);
		this.listView1.Name = "listView1";
		this.listView1.SetSkinEnabled(false);
		this.listView1.SetExternalToolTip(null);
		this.listView1.SelectIndex(-1);
		this.listView1.SetSelectedItem(null);
		this.listView1.Size = new System.Drawing.Size(573, 438);
		this.listView1.TabIndex = 0;
		// 
		// btn_cancel
		// 
		this.btn_cancel.BackColor = System.Drawing.Color.Transparent;
		this.btn_cancel.SetContentBounds(new System.Drawing.Rectangle(3, 2, 214, 78));
		this.btn_cancel.SetRelativeTextArea((System.Drawing.RectangleF)(resources.GetObject("btn_cancel.BoundsF")));
		this.btn_cancel.Dock = System.Windows.Forms.DockStyle.Left;
		this.btn_cancel.SetFocusOnClick(true);
		this.btn_cancel.ForeColor = System.Drawing.Color.Transparent;
		this.btn_cancel.SetDisplayStyle(ImageToggleButton.DisplayStyle.Plain);
		this.btn_cancel.SetSourceName(string.Empty);
		this.btn_cancel.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.btn_cancel.Location = new System.Drawing.Point(0, 438);
		this.btn_cancel.Name = "btn_cancel";
		this.btn_cancel.SetExternalToolTip(null);
		this.btn_cancel.Size = new System.Drawing.Size(220, 82);
		this.btn_cancel.TabIndex = 1;
		this.btn_cancel.Text = "Cancel";
		this.btn_cancel.AddClickHandler(new System.EventHandler(delegate(object sender, System.EventArgs e) {
			this.Close();
		}));
		// 
		// btn_create_level_and_select
		// 
		this.btn_create_level_and_select.BackColor = System.Drawing.Color.Transparent;
		this.btn_create_level_and_select.SetContentBounds(new System.Drawing.Rectangle(3, 2, 240, 78));
		this.btn_create_level_and_select.SetRelativeTextArea((System.Drawing.RectangleF)(resources.GetObject("btn_create_level_and_select.BoundsF")));
		this.btn_create_level_and_select.Dock = System.Windows.Forms.DockStyle.Right;
		this.btn_create_level_and_select.SetFocusOnClick(true);
		this.btn_create_level_and_select.ForeColor = System.Drawing.Color.Transparent;
		this.btn_create_level_and_select.SetDisplayStyle(ImageToggleButton.DisplayStyle.Plain);
		this.btn_create_level_and_select.SetSourceName(string.Empty);
		this.btn_create_level_and_select.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.btn_create_level_and_select.Location = new System.Drawing.Point(327, 438);
		this.btn_create_level_and_select.Name = "btn_create_level_and_select";
		this.btn_create_level_and_select.SetExternalToolTip(null);
		this.btn_create_level_and_select.Size = new System.Drawing.Size(246, 82);
		this.btn_create_level_and_select.TabIndex = 2;
		this.btn_create_level_and_select.Text = "Create New Level";
		this.btn_create_level_and_select.AddClickHandler(new System.EventHandler(this.Remove_Checked_Levels));
		// 
		// LevelManagerForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.SetClientSize(new System.Drawing.Size(573, 520));
		this.Controls.Add(btn_create_level_and_select);
		this.Controls.Add(btn_cancel);
		this.Controls.Add(listView1);
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("LimeLight_Icon.Icon")));
		this.Name = "BEForm";
		this.SetRestoredSize(new System.Drawing.Size(577, 544));
		this.Text = "Background Selector";
		this.Load += new System.EventHandler(Background_View_Form_Load);
		this.FormClosed += delegate(object sender, FormClosedEventArgs e)
		{
			bool cancel = false;
			foreach(SwitchBarControl button in listView1.Items)
			{
				if(button.IsOn())
				{
					cancel = true;
					break;
				}
			}
			if(cancel && need_to_update)
			{
				need_to_update = true;
				prompt_update();
			}
		};
		this.ResumeLayout(false);
	}
	
	private void Background_View_Form_Load(object sender, EventArgs e)
	{
		if(update_state == null)
			return;
		Setup_Lstview();
		populate_from_state();
	}
	
	private void populate_from_state()
	{
		// Bulk update wraps the row additions for the whole load.
		listView1.Items.BeginBulkUpdate();
		SwitchBarControl Row_To_Add;
		foreach(FixtureSetting u in update_state.GetAllLevels(false))
		{
			Row_To_Add = new SwitchBarControl(new NameWrapper(u));
			Row_To_Add.AddStateChanged(new StateCallback2(delegate(StateEventArgs2 s)
			{
				// Switching a row only marks its level; removal happens when the form closes.
			}));
			Row_To_Add.AddLeftBoxClicked(new StateCallback2(On_Double_Click_To_Edit));
			Row_To_Add.AddRightBoxClicked(new StateCallback2(delegate(StateEventArgs2 s)
			{
				// When the size form completes, update clears and rebuilds every row, which resets
				// their switch states.
				SizeInputForm sizeform = new SizeInputForm(s.State);
				sizeform.SetParentForm(FormManager.GetMainWindow());
				sizeform.AddCompleted(new SizeInputForm.CompletedHandler(update));
				sizeform.Show();
			}));
			Row_To_Add.GetCells().Add(new ImageOrText(u.Fixture.ToString()));
			Row_To_Add.GetCells().Add(new ImageOrText(u.GetFixture().ToString()));
			listView1.Items.AddItem(Row_To_Add);
			Row_To_Add.IsHighlighted = true;
		}
		listView1.Items.EndBulkUpdate();
	}
	
	private void update(System.EventArgs e)
	{
		listView1.Items.Clear();
		populate_from_state();
	}
	
	private void On_Double_Click_To_Edit(StateEventArgs2 e)
	{
		FixtureSetting state = e.State;
		// Shared field, so with several editors open the OK handler acts on the most recently
		// opened level.
		selected_setting = e.State;
		RatioEditForm editform = new RatioEditForm(ref state);
		editform.SetParentForm(FormManager.GetMainWindow());
		editform.AddApplyHandler(new RatioEditForm.ResultHandler(delegate(RegionChangedEventArgs args)
		{
			// Apply updates the edited fixture's setting whose attribute name matches the label, as OK does.
			foreach(FixtureSetting setting in update_state.GetAllLevels(true))
			{
				if(setting.Fixture == state.Fixture && setting.AttribName == args.Label)
				{
					setting.endLevel = args.Width;
					setting.SetHoldTime(args.X);
					setting.startLevel = args.Y;
					setting.level = args.Height;
					setting.speed = args.Rotation;
					setting.delay = args.Scale;
				}
			}
		}));
		editform.AddOkHandler(new RatioEditForm.ResultHandler(On_Edit_Ok));
		editform.Show();
	}
	
	private void On_Edit_Ok(RegionChangedEventArgs args)
	{
		// OK looks up only the one level named by selected_setting and changes it only if its
		// attribute matches the label.
		FixtureSetting setting = update_state.GetLevel(selected_setting.Fixture, selected_setting.AttribName);
		if(setting.AttribName == args.Label)
		{
			setting.endLevel = args.Width;
			setting.SetHoldTime(args.X);
			setting.startLevel = args.Y;
			setting.level = args.Height;
			setting.speed = args.Rotation;
			setting.delay = args.Scale;
		}
	}
	
	private void Setup_Lstview()
	{
		LabelItem ColumnNewest = new LabelItem("Index", 100);
		ColumnNewest.Alignment = HorizontalAlignment.Left;
		listView1.Columns.Add(ColumnNewest);
		LabelItem ColumnNewest2 = new LabelItem("Layer", 140);
		listView1.Columns.Add(ColumnNewest2);
		LabelItem ColumnNewest3 = new LabelItem(StringDecoder.DecryptString(-580230536), 260);
		ColumnNewest3.Alignment = HorizontalAlignment.Left;
		listView1.Columns.Add(ColumnNewest3);
	}
	
	private void Remove_Checked_Levels(object sender, EventArgs e)
	{
		// Clearing the flag makes prompt_update skip the dialog and remove the checked levels at
		// once.
		need_to_update = false;
		prompt_update();
		Close();
	}
	
	private void prompt_update()
	{
		// The dialog appears only when need_to_update is true. A No answer leaves the state
		// untouched, and any other answer removes every switched-on row's level.
		if(need_to_update && MessageDialog.ShowMessage(StringDecoder.DecryptString(-580230632), StringDecoder.DecryptString(-580230713),
		                                               StringDecoder.DecryptString(-580158109), StringDecoder.DecryptString(-580158103),
		                                               string.Empty) == MessageDialog.MessageResult.No)
			return;
		foreach(SwitchBarControl button in listView1.Items)
		{
			if(button.IsOn())
				update_state.RemoveLevel(((NameWrapper)button.GetDataItem()).GetItem());
		}
		AppController.AutoSaveIfNeeded();
	}
}
