using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;

/// <summary>
/// Lists the channel groups of the active project with their channels,
/// and applies a group's attributes to the selected channels.
/// </summary>
public sealed class GroupedItemsForm : CustomFrameForm
{
	/// <summary>
	/// Designer components.
	/// </summary>
	private System.ComponentModel.IContainer components;

	/// <summary>
	/// The button that reloads from disk.
	/// </summary>
	private ImageToggleButton mAddSignalFlowButton;

	/// <summary>
	/// The list of groups and their channels.
	/// </summary>
	private ListView mSignalFlowListView;

	/// <summary>
	/// The first column.
	/// </summary>
	private ColumnHeader mGroupColumn;

	/// <summary>
	/// The second column.
	/// </summary>
	private ColumnHeader mItemColumn;

	/// <summary>
	/// The button that opens the selection dialog.
	/// </summary>
	private ImageToggleButton mRemoveSignalFlowButton;

	/// <summary>
	/// Constructor.
	/// </summary>			
	public GroupedItemsForm()
	{			
		// Setup
		InitializeComponent();

		// The list is pinned to the left edge and the first button sits 2 px in, so LayoutControls
		// only has to set sizes and the other positions.
		this.mSignalFlowListView.Left = 0;
		this.mAddSignalFlowButton.Left = 2;
		
		// Layout runs before the first fill so the column widths already match the form width.
		LayoutControls();

		UpdateList();			
	}

	/// <summary>
	/// Refresh the list.
	/// </summary>
	private void RefreshList(Object sender, EventArgs args)
	{
		UpdateList();
	}

	/// <summary>
	/// Lay out the controls of the form.		
	/// </summary>
	private void LayoutControls()
	{
		SuspendLayout();
		// Each button takes half the client width less 10 px; for a 452 px wide client area that
		// gives 216 px.
		int buttonWidth = (this.DisplayRectangle.Width / 2) - 10;			
		
		// reorder
		this.mSignalFlowListView.Height = this.DisplayRectangle.Height - (this.mAddSignalFlowButton.Height + 4);
		// The button sits 2 px below the list, inside the 4 px gap kept at line 79.
		this.mAddSignalFlowButton.Top = this.mSignalFlowListView.Height + 2;
		this.mAddSignalFlowButton.Width = buttonWidth;
		
		// second button
		this.mRemoveSignalFlowButton.Left = (this.Width / 2) + 5;
		this.mRemoveSignalFlowButton.Width = buttonWidth;
		this.mRemoveSignalFlowButton.Top = this.mAddSignalFlowButton.Top;
		this.mRemoveSignalFlowButton.Height = this.mAddSignalFlowButton.Height;			
		// The list uses the outer form width, while the button widths come from DisplayRectangle.
		this.mSignalFlowListView.Width = this.Width;		
		
		// set the widths of the table (to allow for growth and shrink)
		this.mSignalFlowListView.Columns[0].Width = this.mSignalFlowListView.Width / 10;
		// The columns take 10% and 85% of the list width, leaving some slack; for a 452 px list
		// that is 45 px and 384 px.
		this.mSignalFlowListView.Columns[1].Width = (int)(this.mSignalFlowListView.Width * 0.85f);						
		ResumeLayout();
	}

	/// <summary>
	/// Handles reloading from the disk.
	/// </summary>
	private void AddSignalFlowFromDisk(Object sender, EventArgs args)
	{
		// Setup
		AppController.OpenLastProject();

		// And update
		UpdateList();
	}
	
	/// <summary>
	///Update the list of groups.
	/// </summary>
	private void UpdateList()
	{
		// Redrawing is held off until EndUpdate, so rebuilding every row does not flicker.
		mSignalFlowListView.BeginUpdate();
		// Both items and groups are cleared, so a reload does not add the same groups twice.
		mSignalFlowListView.Items.Clear();
		mSignalFlowListView.Groups.Clear();

		// Get all
		foreach (ChannelGroup iter in AppController.ActiveProject().GetSlotSettingsList())
		{
			// Type is a group
			ListViewGroup group = new ListViewGroup(iter.ToString());
			// DetachSignalFlow reads the group back from this Tag; rows without a group are
			// ignored there.
			group.Tag = iter;

			// Add the group to the collection
			ListViewItem groupItem = new ListViewItem();
			groupItem.Name = iter.channelId.ToString();
			groupItem.Text = groupItem.Name;
			// This exact text marks the row for the whole group; DetachSignalFlow checks it with
			// Contains.
			groupItem.SubItems.Add("All Templates");
			mSignalFlowListView.Groups.Add(group);
			group.Items.Add(groupItem);
			// A ListView only shows an item that is in its own Items, so each row is added to both
			// the group and the list.
			mSignalFlowListView.Items.Add(groupItem);

			// Add all channels, sorted by name
			ArrayList channelIds = iter.FindMatchingFixtures();
			ArrayList channels = new ArrayList();
			foreach (int id in channelIds)
			{
				Channel channel = AppController.ActiveProject().GetChannelAttribute(id);
				// A channel whose name the search finds is skipped, and new entries go in at the
				// complement of the search result to keep the order.
				int index = channels.BinarySearch(channel.GetTitle());
				if (index < 0)
					channels.Insert(~index, new SortableItem4(channel));
			}

			// Add the item
			foreach (SortableItem4 info in channels)
			{
				ListViewItem item = new ListViewItem();
				item.Name = iter.channelId.ToString();
				item.Text = item.Name;
				// The channel kept here is what a single-row apply uses.
				item.Tag = info.item;
				item.SubItems.Add(info.ToString());
				group.Items.Add(item);
				mSignalFlowListView.Items.Add(item);
			}
		}

		mSignalFlowListView.EndUpdate();
	}

	/// <summary>
	/// Apply the group to the selected items.
	/// </summary>
	private void DetachSignalFlow(Object sender, EventArgs args)
	{
		// Look through the items
		foreach (ListViewItem item in mSignalFlowListView.SelectedItems)
		{
			// Rows outside any group, or whose group Tag is not a ChannelGroup, are skipped.
			ChannelGroup group = item.Group.Tag as ChannelGroup;
			if (group != null)
			{
				// See if this is the item for all channels
				if (item.SubItems[1].Text.Contains("All Templates"))
				{
					DetachSignalFlows(group);
				}
				else
				{
					Channel channel = item.Tag as Channel;
					if (channel != null)
						DetachSignalFlow(group, channel);
				}
			}			
		}
	}		
	
	/// <summary>
	/// Apply the group to all of its matching channels.
	/// </summary>
	/// <param name="data">The group.</param>
	private void DetachSignalFlows(ChannelGroup data)
	{
		// Get all and apply
		ArrayList channelIds = data.FindMatchingFixtures();			
		// Each id is looked up again in the active project at apply time.
		foreach (int id in channelIds)
		{					
			DetachSignalFlow(data, id);
		}
	}

	/// <summary>
	/// Apply the group to the channel with the given id.
	/// </summary>
	private void DetachSignalFlow(ChannelGroup data, int id)
	{
		DetachSignalFlow(data, AppController.ActiveProject().GetChannelAttribute(id));	
	}

	/// <summary>
	/// Apply the group to the channel.
	/// </summary>
	private void DetachSignalFlow(ChannelGroup data, Channel channel)
	{
		// The group's attributes are applied by group id and channel name, using the project's
		// current attributes.
		FixtureAttribApplier.ApplyNamedAttribAtChannel(data.channelId, channel.GetTitle(), AppController.ActiveProject().GetOverrideState(), channel.GetKind());
			
		// Listeners of the channel's source are told only after the attributes are applied.
		channel.GetSource().StopAll();
	}

	/// <summary>
	/// Respond to mouse events within the list.
	/// </summary>
	private void HandleListClicked(Object sender, System.Windows.Forms.MouseEventArgs args)
	{
		// Select the items
		foreach (ListViewItem item in mSignalFlowListView.Items)
		{
			// Hit test the y coordinate
			int test = args.Y;
			// The comparisons are strict, so a click exactly on a row edge selects nothing.
			int minY = item.Bounds.Y;
			int maxY = item.Bounds.Bottom;
			if (minY < test && maxY > test)
			{
				item.Selected = true;
			}
			else
			{
				item.Selected = false;
			}
		}

		// This handler runs on both mouse down and mouse up, so one click applies the selected
		// rows twice.
		DetachSignalFlow(this, args);
	}
	
	/// <summary>
	/// Handle closing of the form
	/// </summary>
	private void HandleFormClosing(Object sender, System.Windows.Forms.FormClosingEventArgs args)
	{
	}

	/// <summary>
	/// Event handler for the second button.
	/// </summary>
	private void HelpClicked(Object obj, System.EventArgs args)
	{			
		// Setup
		SelectionDialog frm = new SelectionDialog();
		// The dialog is modeless and centred on the screen, not on this form.
		frm.SetParentForm(FormManager.GetMainWindow());
		frm.StartPosition = FormStartPosition.CenterScreen;
		frm.Show();
		frm.Focus();
	}	

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		// Designer components exist only when the designer created them.
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Create the controls of the form.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupedItemsForm));
		this.mAddSignalFlowButton = new ImageToggleButton();
		this.mSignalFlowListView = new ListView();
		this.mGroupColumn = new ColumnHeader();
		this.mItemColumn = new ColumnHeader();
		this.mRemoveSignalFlowButton = new ImageToggleButton();
		this.SuspendLayout();
		// 
		// mAddSignalFlowButton
		// 
		this.mAddSignalFlowButton.BackColor = Color.Transparent;
		this.mAddSignalFlowButton.SetContentBounds(new Rectangle(3, 2, 211, 39));
		this.mAddSignalFlowButton.SetFocusOnClick(true);
		this.mAddSignalFlowButton.ForeColor = Color.Transparent;
		this.mAddSignalFlowButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
		this.mAddSignalFlowButton.SetSourceName(string.Empty);
		this.mAddSignalFlowButton.SetTransparencyKey(Color.Transparent);
		this.mAddSignalFlowButton.Location = new Point(2, 387);
		this.mAddSignalFlowButton.Name = StringDecoder.DecryptString(-580184620);
		this.mAddSignalFlowButton.SetExternalToolTip(null);
		this.mAddSignalFlowButton.Size = new Size(217, 43);
		this.mAddSignalFlowButton.TabIndex = 1;
		this.mAddSignalFlowButton.Text = StringDecoder.DecryptString(-580184603);
		this.mAddSignalFlowButton.AddClickHandler(new EventHandler(AddSignalFlowFromDisk));
		// 
		// mSignalFlowListView
		// 
		this.mSignalFlowListView.AllowColumnReorder = true;
		this.mSignalFlowListView.Columns.AddRange(new ColumnHeader[] {
			this.mGroupColumn,
			this.mItemColumn});
		this.mSignalFlowListView.Location = new Point(2, 0);
		this.mSignalFlowListView.Name = StringDecoder.DecryptString(-580184689);
		this.mSignalFlowListView.Size = new Size(440, 381);
		this.mSignalFlowListView.TabIndex = 2;
		this.mSignalFlowListView.UseCompatibleStateImageBehavior = false;
		this.mSignalFlowListView.View = View.Details;
		this.mSignalFlowListView.DoubleClick += new EventHandler(DetachSignalFlow);
		this.mSignalFlowListView.MouseUp += new MouseEventHandler(HandleListClicked);
		this.mSignalFlowListView.MouseDown += new MouseEventHandler(HandleListClicked);
		// 
		// mGroupColumn
		// 
		this.mGroupColumn.Text = StringDecoder.DecryptString(-580160573);
		this.mGroupColumn.Width = 40;
		// 
		// mItemColumn
		// 
		this.mItemColumn.Text = StringDecoder.DecryptString(-580167220);
		this.mItemColumn.Width = 346;
		// 
		// mRemoveSignalFlowButton
		// 
		this.mRemoveSignalFlowButton.BackColor = Color.Transparent;
		this.mRemoveSignalFlowButton.SetContentBounds(new Rectangle(3, 2, 192, 41));
		this.mRemoveSignalFlowButton.SetFocusOnClick(true);
		this.mRemoveSignalFlowButton.ForeColor = Color.Transparent;
		this.mRemoveSignalFlowButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
		this.mRemoveSignalFlowButton.SetSourceName(string.Empty);
		this.mRemoveSignalFlowButton.SetTransparencyKey(Color.Transparent);
		this.mRemoveSignalFlowButton.Location = new Point(242, 387);
		this.mRemoveSignalFlowButton.Name = StringDecoder.DecryptString(-580184684);
		this.mRemoveSignalFlowButton.SetExternalToolTip(null);
		this.mRemoveSignalFlowButton.Size = new Size(198, 45);
		this.mRemoveSignalFlowButton.TabIndex = 3;
		this.mRemoveSignalFlowButton.Text = StringDecoder.DecryptString(-580184671);
		this.mRemoveSignalFlowButton.AddClickHandler(new EventHandler(HelpClicked));
		// 
		// GroupedItemsForm
		// 
		this.AutoScaleDimensions = new SizeF(7f, 14f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.SetClientSize(new Size(452, 444));
		this.Controls.Add(this.mRemoveSignalFlowButton);
		this.Controls.Add(this.mSignalFlowListView);
		this.Controls.Add(this.mAddSignalFlowButton);
		this.Icon = (Icon)resources.GetObject(StringDecoder.DecryptString(-580169666));
		this.Name = StringDecoder.DecryptString(-580184648);
		this.Text = StringDecoder.DecryptString(-580184737);
		this.FormClosing += new FormClosingEventHandler(HandleFormClosing);
		this.Resize += (sender, args) => LayoutControls();
		this.ResumeLayout(false);
	}
}
