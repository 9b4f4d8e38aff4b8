/*
 * Lists items of a given type in a filterable tree and lets the user act on the selected one
 * through a toolbar and a right-click menu. A node click stores the node's Tag as selectedItem and
 * enables buttons by its type; on a right click it also rebuilds the context menu, and each action
 * handler then reads selectedItem. Editing, storing, previewing, hot keys, presentation and
 * insertion open or reach other forms through FormManager and AppController, and the dialogs that
 * change data rebuild the tree when they close. Bringing a state to front records it in lastState,
 * which IFixtureList.GetItems reads.
 */
using LimeLight.GUI;
using LimeLight.GUIComponents;
using LimeLight.LLDataStructure;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class StateBrowserForm : CustomFrameForm, IFixtureList
{
	private IContainer components;

	private FilterableTreeView treeView;

	private ContextMenuStrip contextMenu;

	private ImageToggleButton renameButton;

	private ImageToggleButton editButton;

	private ImageToggleButton storeButton;

	private ImageToggleButton levelsButton;

	private FlowLayoutPanel toolbarPanel;

	private TextBox filterTextBox;

	private ImageToggleButton clearFilterButton;

	private PictureBox iconPictureBox;

	private ImageToggleButton hotKeyButton;

	private ImageToggleButton groupButton;

	private ImageToggleButton presentButton;

	private ImageToggleButton insertButton;

	private ImageToggleButton expandButton;

	private ImageList imageList;

	/// <summary>
	/// Set only by the node click handler, from the node's Tag; RefreshTree and filtering leave it
	/// unchanged.
	/// </summary>
	private Fixture2 selectedItem;

	private readonly ToolTip toolTip = new ToolTip();

	/// <summary>
	/// Starts true to match the collapse image that InitializeImages gives the expand button.
	/// </summary>
	private bool expanded = true;

	/// <summary>
	/// Null until OnBringToFront runs; IFixtureList.GetItems calls GetLevel on it, so it must be
	/// set before GetItems is called.
	/// </summary>
	private StaticState lastState;

	/// <summary>
	/// Uses "Toolbox" as the title and hides the levels button.
	/// </summary>
	public StateBrowserForm(ArrayList items, Type itemType) : this(items, itemType, "Toolbox", false)
	{
	}

	public StateBrowserForm(ArrayList items, Type itemType, string title) : this(items, itemType, title, false)
	{
	}

	/// <summary>
	/// InitializeComponent sets a designer Text first and the title then replaces it;
	/// InitializeImages must come last because it picks the insert button's look from Text.
	/// </summary>
	public StateBrowserForm(ArrayList items, Type itemType, string title, bool showLevels)
	{
		this.InitializeComponent();
		this.Text = title;
		this.Icon = ButtonPainter.GetResourceIcon(StringDecoder.DecryptString(-580138526));
		this.iconPictureBox.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580190138));
		this.levelsButton.Visible = showLevels;
		this.treeView.SetItemType(itemType);
		this.treeView.SetItems(items);
		this.InitializeImages();
	}

	/// <summary>
	/// The container owns the context menu and image list, so disposing it frees them before the
	/// base form.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds every control. All buttons except clear filter, group and expand start disabled until
	/// a node is clicked. The toolbar is a FlowLayoutPanel, so the order of Controls.Add (icon,
	/// filter box, then buttons) sets both the layout and the sum in GetTrailingWidth. The group
	/// button flips its active state and passes the inverse to SetGroupByCategory. The expand
	/// button acts only while grouping is on and swaps its image and text. The node click handler
	/// narrows insert to a StaticState or Cue after UpdateButtons.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(StateBrowserForm));
		this.contextMenu = new ContextMenuStrip(this.components);
		this.renameButton = new ImageToggleButton();
		this.editButton = new ImageToggleButton();
		this.storeButton = new ImageToggleButton();
		this.levelsButton = new ImageToggleButton();
		this.toolbarPanel = new FlowLayoutPanel();
		this.iconPictureBox = new PictureBox();
		this.filterTextBox = new TextBox();
		this.clearFilterButton = new ImageToggleButton();
		this.groupButton = new ImageToggleButton();
		this.expandButton = new ImageToggleButton();
		this.presentButton = new ImageToggleButton();
		this.hotKeyButton = new ImageToggleButton();
		this.insertButton = new ImageToggleButton();
		this.imageList = new ImageList(this.components);
		this.treeView = new FilterableTreeView();
		this.toolbarPanel.SuspendLayout();
		((ISupportInitialize)this.iconPictureBox).BeginInit();
		this.SuspendLayout();

		this.contextMenu.Name = StringDecoder.DecryptString(-580151158);
		this.contextMenu.Size = new Size(61, 4);

		this.renameButton.BackColor = Color.Transparent;
		this.renameButton.SetContentBounds(new Rectangle(3, 2, 24, 26));
		this.renameButton.Enabled = false;
		this.renameButton.SetFocusOnClick(true);
		this.renameButton.ForeColor = Color.Transparent;
		this.renameButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.renameButton.SetSourceName(string.Empty);
		this.renameButton.SetTransparencyKey(Color.Silver);
		this.renameButton.Location = new Point(420, 1);
		this.renameButton.Margin = new Padding(0, 1, 6, 1);
		this.renameButton.Name = StringDecoder.DecryptString(-580163979);
		this.renameButton.SetExternalToolTip(null);
		this.renameButton.Size = new Size(30, 30);
		this.renameButton.TabIndex = 1;
		this.renameButton.Text = "Rename...";
		this.renameButton.AddClickHandler(new EventHandler(this.OnRename));

		this.editButton.BackColor = Color.Transparent;
		this.editButton.SetContentBounds(new Rectangle(3, 2, 24, 26));
		this.editButton.Enabled = false;
		this.editButton.SetFocusOnClick(true);
		this.editButton.ForeColor = Color.Transparent;
		this.editButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.editButton.SetSourceName(string.Empty);
		this.editButton.SetTransparencyKey(Color.Transparent);
		this.editButton.Location = new Point(327, 1);
		this.editButton.Margin = new Padding(0, 1, 1, 1);
		this.editButton.Name = StringDecoder.DecryptString(-580188349);
		this.editButton.SetExternalToolTip(null);
		this.editButton.Size = new Size(30, 30);
		this.editButton.TabIndex = 2;
		this.editButton.Text = StringDecoder.DecryptString(-580151144);
		this.editButton.AddClickHandler(new EventHandler(this.OnEdit));

		this.storeButton.BackColor = Color.Transparent;
		this.storeButton.SetContentBounds(new Rectangle(3, 2, 24, 26));
		this.storeButton.Enabled = false;
		this.storeButton.SetFocusOnClick(true);
		this.storeButton.ForeColor = Color.Transparent;
		this.storeButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.storeButton.SetSourceName(string.Empty);
		this.storeButton.SetTransparencyKey(Color.Silver);
		this.storeButton.Location = new Point(389, 1);
		this.storeButton.Margin = new Padding(0, 1, 1, 1);
		this.storeButton.Name = StringDecoder.DecryptString(-580151108);
		this.storeButton.SetExternalToolTip(null);
		this.storeButton.Size = new Size(30, 30);
		this.storeButton.TabIndex = 3;
		this.storeButton.Text = StringDecoder.DecryptString(-580151220);
		this.storeButton.AddClickHandler(new EventHandler(this.OnStoreInto));

		this.levelsButton.BackColor = Color.Transparent;
		this.levelsButton.SetContentBounds(new Rectangle(3, 2, 24, 26));
		this.levelsButton.Enabled = false;
		this.levelsButton.SetFocusOnClick(true);
		this.levelsButton.ForeColor = Color.Transparent;
		this.levelsButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.levelsButton.SetSourceName(string.Empty);
		this.levelsButton.SetTransparencyKey(Color.Transparent);
		this.levelsButton.Location = new Point(358, 1);
		this.levelsButton.Margin = new Padding(0, 1, 1, 1);
		this.levelsButton.Name = StringDecoder.DecryptString(-580151201);
		this.levelsButton.SetExternalToolTip(null);
		this.levelsButton.Size = new Size(30, 30);
		this.levelsButton.TabIndex = 4;
		this.levelsButton.Text = StringDecoder.DecryptString(-580151185);
		this.levelsButton.AddClickHandler(delegate(object sender, EventArgs e)
		{
			if (this.selectedItem != null && this.selectedItem is StaticState)
			{
				this.OnShowLevels(sender, e);
			}
		});

		this.toolbarPanel.AutoSize = true;
		this.toolbarPanel.Controls.Add(this.iconPictureBox);
		this.toolbarPanel.Controls.Add(this.filterTextBox);
		this.toolbarPanel.Controls.Add(this.clearFilterButton);
		this.toolbarPanel.Controls.Add(this.groupButton);
		this.toolbarPanel.Controls.Add(this.expandButton);
		this.toolbarPanel.Controls.Add(this.editButton);
		this.toolbarPanel.Controls.Add(this.levelsButton);
		this.toolbarPanel.Controls.Add(this.storeButton);
		this.toolbarPanel.Controls.Add(this.renameButton);
		this.toolbarPanel.Controls.Add(this.presentButton);
		this.toolbarPanel.Controls.Add(this.hotKeyButton);
		this.toolbarPanel.Controls.Add(this.insertButton);
		this.toolbarPanel.Dock = DockStyle.Top;
		this.toolbarPanel.Location = new Point(0, 0);
		this.toolbarPanel.Margin = new Padding(0, 0, 0, 1);
		this.toolbarPanel.Name = StringDecoder.DecryptString(-580128288);
		this.toolbarPanel.Size = new Size(690, 32);
		this.toolbarPanel.TabIndex = 5;

		this.iconPictureBox.Location = new Point(3, 8);
		this.iconPictureBox.Margin = new Padding(3, 8, 3, 3);
		this.iconPictureBox.Name = StringDecoder.DecryptString(-580151296);
		this.iconPictureBox.Size = new Size(16, 16);
		this.iconPictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
		this.iconPictureBox.TabIndex = 10;
		this.iconPictureBox.TabStop = false;

		this.filterTextBox.Location = new Point(22, 5);
		this.filterTextBox.Margin = new Padding(0, 5, 1, 1);
		this.filterTextBox.Name = StringDecoder.DecryptString(-580161207);
		this.filterTextBox.Size = new Size(201, 22);
		this.filterTextBox.TabIndex = 0;
		this.filterTextBox.TextChanged += new EventHandler(this.OnFilterTextChanged);

		this.clearFilterButton.BackColor = Color.Transparent;
		this.clearFilterButton.SetContentBounds(new Rectangle(3, 2, 24, 26));
		this.clearFilterButton.SetFocusOnClick(true);
		this.clearFilterButton.ForeColor = Color.Transparent;
		this.clearFilterButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.clearFilterButton.SetSourceName(string.Empty);
		this.clearFilterButton.SetTransparencyKey(Color.Silver);
		this.clearFilterButton.Location = new Point(224, 1);
		this.clearFilterButton.Margin = new Padding(0, 1, 6, 1);
		this.clearFilterButton.Name = StringDecoder.DecryptString(-580151265);
		this.clearFilterButton.SetExternalToolTip(null);
		this.clearFilterButton.Size = new Size(30, 30);
		this.clearFilterButton.TabIndex = 9;
		this.clearFilterButton.Text = StringDecoder.DecryptString(-580151252);
		this.clearFilterButton.AddClickHandler(delegate(object sender, EventArgs e)
		{
			this.filterTextBox.Text = string.Empty;
		});

		this.groupButton.BackColor = Color.Transparent;
		this.groupButton.SetContentBounds(new Rectangle(3, 2, 24, 26));
		this.groupButton.SetFocusOnClick(true);
		this.groupButton.ForeColor = Color.Transparent;
		this.groupButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.groupButton.SetSourceName(string.Empty);
		this.groupButton.SetTransparencyKey(Color.Transparent);
		this.groupButton.Location = new Point(260, 1);
		this.groupButton.Margin = new Padding(0, 1, 1, 1);
		this.groupButton.Name = StringDecoder.DecryptString(-580151239);
		this.groupButton.SetExternalToolTip(null);
		this.groupButton.Size = new Size(30, 30);
		this.groupButton.TabIndex = 12;
		this.groupButton.Text = StringDecoder.DecryptString(-580149301);
		this.groupButton.AddClickHandler(delegate(object sender, EventArgs e)
		{
			this.groupButton.SetActiveState(!this.groupButton.GetActiveState());
			this.treeView.SetGroupByCategory(!this.groupButton.GetActiveState());
			this.expandButton.Enabled = !this.groupButton.GetActiveState();
		});

		this.expandButton.BackColor = Color.Transparent;
		this.expandButton.SetContentBounds(new Rectangle(3, 2, 24, 26));
		this.expandButton.SetFocusOnClick(true);
		this.expandButton.ForeColor = Color.Transparent;
		this.expandButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.expandButton.SetSourceName(string.Empty);
		this.expandButton.SetTransparencyKey(Color.Silver);
		this.expandButton.Location = new Point(291, 1);
		this.expandButton.Margin = new Padding(0, 1, 6, 1);
		this.expandButton.Name = StringDecoder.DecryptString(-580149276);
		this.expandButton.SetExternalToolTip(null);
		this.expandButton.Size = new Size(30, 30);
		this.expandButton.TabIndex = 15;
		this.expandButton.Text = StringDecoder.DecryptString(-580140526);
		this.expandButton.AddClickHandler(delegate(object sender, EventArgs e)
		{
			if (!this.treeView.IsGroupByCategory())
			{
				return;
			}
			if (this.expanded)
			{
				this.expanded = false;
				this.treeView.CollapseAll();
				this.expandButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580140443)));
				this.expandButton.Text = StringDecoder.DecryptString(-580140427);
				return;
			}
			this.expanded = true;
			this.treeView.ExpandAll();
			this.expandButton.SetImage(ButtonPainter.GetResourceImage("toggle_collapse"));
			this.expandButton.Text = StringDecoder.DecryptString(-580140526);
		});

		this.presentButton.BackColor = Color.Transparent;
		this.presentButton.SetContentBounds(new Rectangle(3, 2, 24, 26));
		this.presentButton.Enabled = false;
		this.presentButton.SetFocusOnClick(true);
		this.presentButton.ForeColor = Color.Transparent;
		this.presentButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.presentButton.SetSourceName(string.Empty);
		this.presentButton.SetTransparencyKey(Color.Silver);
		this.presentButton.Location = new Point(456, 1);
		this.presentButton.Margin = new Padding(0, 1, 1, 1);
		this.presentButton.Name = StringDecoder.DecryptString(-580149260);
		this.presentButton.SetExternalToolTip(null);
		this.presentButton.Size = new Size(30, 30);
		this.presentButton.TabIndex = 13;
		this.presentButton.Text = StringDecoder.DecryptString(-580149373);
		this.presentButton.AddClickHandler(delegate(object sender, EventArgs e)
		{
			if (this.selectedItem != null)
			{
				AppController.ShowPresentation(this.selectedItem, true);
			}
		});

		this.hotKeyButton.BackColor = Color.Transparent;
		this.hotKeyButton.SetContentBounds(new Rectangle(3, 2, 24, 26));
		this.hotKeyButton.Enabled = false;
		this.hotKeyButton.SetFocusOnClick(true);
		this.hotKeyButton.ForeColor = Color.Transparent;
		this.hotKeyButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.hotKeyButton.SetSourceName(string.Empty);
		this.hotKeyButton.SetTransparencyKey(Color.Silver);
		this.hotKeyButton.Location = new Point(487, 1);
		this.hotKeyButton.Margin = new Padding(0, 1, 1, 1);
		this.hotKeyButton.Name = StringDecoder.DecryptString(-580149345);
		this.hotKeyButton.SetExternalToolTip(null);
		this.hotKeyButton.Size = new Size(30, 30);
		this.hotKeyButton.TabIndex = 11;
		this.hotKeyButton.Text = StringDecoder.DecryptString(-580149333);
		this.hotKeyButton.SetImageLayout(ImageLabel.ImageLayout2.None);
		this.hotKeyButton.AddClickHandler(delegate(object sender, EventArgs e)
		{
			if (this.selectedItem != null)
			{
				HotKeyEditorForm hotKeyEditorForm = new HotKeyEditorForm(this.selectedItem);
				hotKeyEditorForm.SetParentForm(FormManager.GetMainWindow());
				hotKeyEditorForm.Show();
			}
		});

		this.insertButton.BackColor = Color.Transparent;
		this.insertButton.SetContentBounds(new Rectangle(3, 2, 24, 26));
		this.insertButton.Enabled = false;
		this.insertButton.SetFocusOnClick(true);
		this.insertButton.ForeColor = Color.Transparent;
		this.insertButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.insertButton.SetSourceName(string.Empty);
		this.insertButton.SetTransparencyKey(Color.Silver);
		this.insertButton.Location = new Point(518, 1);
		this.insertButton.Margin = new Padding(0, 1, 1, 1);
		this.insertButton.Name = StringDecoder.DecryptString(-580149435);
		this.insertButton.SetExternalToolTip(null);
		this.insertButton.Size = new Size(30, 30);
		this.insertButton.TabIndex = 14;
		this.insertButton.Text = StringDecoder.DecryptString(-580149418);
		this.insertButton.AddClickHandler(new EventHandler(this.OnInsertIntoEditor));

		this.imageList.ImageStream = (ImageListStreamer)resources.GetObject(StringDecoder.DecryptString(-580149404));
		this.imageList.TransparentColor = Color.Transparent;
		this.imageList.Images.SetKeyName(0, StringDecoder.DecryptString(-580149491));
		this.imageList.Images.SetKeyName(1, StringDecoder.DecryptString(-580149474));

		this.treeView.BackColor = Color.White;
		this.treeView.SetItemType(null);
		this.treeView.ContextMenuStrip = this.contextMenu;
		this.treeView.Dock = DockStyle.Fill;
		this.treeView.ForeColor = Color.Black;
		this.treeView.FullRowSelect = true;
		this.treeView.SetItems(null);
		this.treeView.Location = new Point(0, 32);
		this.treeView.Name = StringDecoder.DecryptString(-580149458);
		this.treeView.SetSelectionColor(Color.FromArgb(40, 79, 63));
		this.treeView.Size = new Size(690, 451);
		this.treeView.SetSmallImageList(null);
		this.treeView.TabIndex = 6;
		this.treeView.NodeMouseClick += delegate(object sender, TreeNodeMouseClickEventArgs e)
		{
			// A right click does not select the node it is on: the clicked node is selected here.
			this.treeView.SelectedNode = e.Node;
			if (this.treeView.SelectedNode == null)
			{
				this.UpdateButtons(false, false);
				return;
			}
			this.selectedItem = (Fixture2)this.treeView.SelectedNode.Tag;
			bool isState = this.selectedItem is StaticState;
			bool hasItem = this.selectedItem != null;
			this.UpdateButtons(hasItem, isState);
			this.insertButton.Enabled = (hasItem && (isState || this.selectedItem is Cue));
			if (e.Button == MouseButtons.Right)
			{
				this.ShowContextMenu(e.Location);
			}
		};
		this.treeView.Click += new EventHandler(this.OnTreeClick);

		this.AutoScaleDimensions = new SizeF(7f, 14f);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.SetClientSize(new Size(690, 483));
		this.Controls.Add(this.treeView);
		this.Controls.Add(this.toolbarPanel);
		this.Name = StringDecoder.DecryptString(-580149441);
		this.Text = StringDecoder.DecryptString(-580149548);
		this.MouseClick += new MouseEventHandler(this.OnFormMouseClick);
		this.Activated += new EventHandler(this.OnActivated);
		this.toolbarPanel.ResumeLayout(false);
		this.toolbarPanel.PerformLayout();
		((ISupportInitialize)this.iconPictureBox).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	/// <summary>
	/// Shows the insert button only when the title contains CueList or a second, encoded word, and
	/// gives it different images in each case.
	/// </summary>
	private void InitializeImages()
	{
		this.SuspendLayout();
		this.clearFilterButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580149534)));
		this.clearFilterButton.SetImageLayout(ImageLabel.ImageLayout2.Center);
		this.clearFilterButton.SetExternalToolTip(this.toolTip);
		this.groupButton.SetImage(ButtonPainter.GetResourceImage("moveup"));
		this.groupButton.SetImageLayout(ImageLabel.ImageLayout2.Center);
		this.groupButton.SetExternalToolTip(this.toolTip);
		this.expandButton.SetImage(ButtonPainter.GetResourceImage("toggle_collapse"));
		this.expandButton.SetDisabledImage(ButtonPainter.GetResourceImage("toggle_expand"));
		this.expandButton.SetImageLayout(ImageLabel.ImageLayout2.Center);
		this.expandButton.SetExternalToolTip(this.toolTip);
		this.editButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580149610)));
		this.editButton.SetDisabledImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580149608)));
		this.editButton.SetImageLayout(ImageLabel.ImageLayout2.Center);
		this.editButton.SetExternalToolTip(this.toolTip);
		this.levelsButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580149592)));
		this.levelsButton.SetDisabledImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580149571)));
		this.levelsButton.SetImageLayout(ImageLabel.ImageLayout2.Center);
		this.levelsButton.SetExternalToolTip(this.toolTip);
		this.storeButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580140404)));
		this.storeButton.SetDisabledImage(ButtonPainter.GetResourceImage("maximize"));
		this.storeButton.SetImageLayout(ImageLabel.ImageLayout2.Center);
		this.storeButton.SetExternalToolTip(this.toolTip);
		this.renameButton.SetImage(ButtonPainter.GetResourceImage("question"));
		this.renameButton.SetDisabledImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580152529)));
		this.renameButton.SetImageLayout(ImageLabel.ImageLayout2.Center);
		this.renameButton.SetExternalToolTip(this.toolTip);
		this.presentButton.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580149679)));
		this.presentButton.SetDisabledImage(ButtonPainter.GetResourceImage("deflate"));
		this.presentButton.SetImageLayout(ImageLabel.ImageLayout2.Center);
		this.presentButton.SetExternalToolTip(this.toolTip);
		this.hotKeyButton.SetImage(ButtonPainter.GetResourceImage("timeformat"));
		this.hotKeyButton.SetDisabledImage(ButtonPainter.GetResourceImage("clock2"));
		this.hotKeyButton.SetImageLayout(ImageLabel.ImageLayout2.Center);
		this.hotKeyButton.SetExternalToolTip(this.toolTip);
		this.insertButton.SetExternalToolTip(this.toolTip);
		this.insertButton.SetImageLayout(ImageLabel.ImageLayout2.Center);
		// Checked first, so a title containing both words gets the sidebar look.
		if (this.Text.Contains("CueList"))
		{
			this.insertButton.SetImage(ButtonPainter.GetResourceImage("sidebar"));
			this.insertButton.SetDisabledImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580149728)));
			this.insertButton.Text = "Show in Sidebar";
			this.insertButton.Visible = true;
		}
		else if (this.Text.Contains(StringDecoder.DecryptString(-580173315)))
		{
			this.insertButton.SetImage(ButtonPainter.GetResourceImage("win3arrow"));
			this.insertButton.SetDisabledImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580149787)));
			this.insertButton.Visible = true;
		}
		else
		{
			// Hidden for any other title, which also drops its width from the sum in
			// GetTrailingWidth.
			this.insertButton.Visible = false;
		}
		this.ResumeLayout();
	}

	/// <summary>
	/// Levels needs a StaticState, and every other selection button needs only a non-null item.
	/// Callers that want the narrower insert rule set insertButton after calling this.
	/// </summary>
	private void UpdateButtons(bool hasItem, bool isState)
	{
		this.levelsButton.Enabled = (hasItem && isState);
		this.editButton.Enabled = hasItem;
		this.presentButton.Enabled = hasItem;
		this.hotKeyButton.Enabled = hasItem;
		this.renameButton.Enabled = hasItem;
		this.storeButton.Enabled = hasItem;
		this.insertButton.Enabled = hasItem;
	}

	/// <summary>
	/// Rebuilds the menu on each right click so the entries match the selection's type. The type
	/// tests run in CueList, Cue, StaticState order and the first match wins. With no selection the
	/// menu is not shown.
	/// </summary>
	private void ShowContextMenu(Point location)
	{
		if (this.selectedItem == null)
		{
			return;
		}
		this.contextMenu.Items.Clear();
		if (this.selectedItem is CueList)
		{
			FeatureMenuItem newItem = new FeatureMenuItem();
			newItem.Text = "Edit... (all)";
			newItem.AddClickHandler(new EventHandler(this.OnEditAll));
			// The entry needs the Advanced access level, and OnEditAll checks the license again
			// because OnEdit also reaches it.
			newItem.SetRequiredFeature(AccessLevel2.Advanced);
			this.contextMenu.Items.Add(newItem);
			this.contextMenu.Items.Add("Manual Chase...", null, new EventHandler(this.OnManualChase));
		}
		else if (this.selectedItem is Cue)
		{
			this.contextMenu.Items.Add("Edit...", null, new EventHandler(this.OnEditCue));
		}
		else if (this.selectedItem is StaticState)
		{
			// Both bring-to-front entries go to OnBringToFront, which chooses overwrite or merge
			// from the clicked entry's Text.
			this.contextMenu.Items.Add("Bring to front (overwrite)", null, new EventHandler(this.OnBringToFront));
			this.contextMenu.Items.Add("Bring to front (merge)", null, new EventHandler(this.OnBringToFront));
			// OnBlackout tells its two entries apart by their text in the same way.
			this.contextMenu.Items.Add("Blackout (overwrite)", null, new EventHandler(this.OnBlackout));
			this.contextMenu.Items.Add("Blackout (merge)", null, new EventHandler(this.OnBlackout));
		}
		// A "-" text makes a context menu strip add a separator.
		this.contextMenu.Items.Add("-");
		this.contextMenu.Items.Add("Store into...", null, new EventHandler(this.OnStoreInto));
		if (this.selectedItem is StaticState)
		{
			this.contextMenu.Items.Add("Preview...", null, new EventHandler(this.OnShowLevels));
		}
		this.contextMenu.Items.Add("Rename...", null, new EventHandler(this.OnRename));
		// The location comes from the node mouse event in tree coordinates, so the menu is shown
		// relative to the tree.
		this.contextMenu.Show(this.treeView, location);
	}

	public void RefreshTree()
	{
		this.treeView.RebuildTree();
	}

	/// <summary>
	/// Acts only when the element name equals the encoded name that OnBringToFront and OnBlackout
	/// test, then casts to StaticState. The level manager is not modal, and closing it rebuilds the
	/// tree so that changed levels show.
	/// </summary>
	private void OnShowLevels(object sender, EventArgs e)
	{
		if (this.selectedItem != null && this.selectedItem.GetElementName() == StringDecoder.DecryptString(-580130210))
		{
			LevelManagerForm levelManagerForm = new LevelManagerForm((StaticState)this.selectedItem);
			levelManagerForm.SetParentForm(this.GetParentForm());
			levelManagerForm.FormClosing += delegate(object closingSender, FormClosingEventArgs closingArgs)
			{
				this.RefreshTree();
			};
			levelManagerForm.Show();
		}
	}

	/// <summary>
	/// Accepts two encoded element names, then casts the selection to CueList and loads it into the
	/// cue list editor, but only when the Advanced mode is licensed.
	/// </summary>
	private void OnEditAll(object sender, EventArgs e)
	{
		if (this.selectedItem == null)
		{
			return;
		}
		if (this.selectedItem.GetElementName() != StringDecoder.DecryptString(-580173404) && this.selectedItem.GetElementName() != StringDecoder.DecryptString(-580150134))
		{
			return;
		}
		if (AppController.LicenseGate.HasMode(AccessLevel2.Advanced))
		{
			CueListForm cueListForm = (CueListForm)FormManager.ShowForm(__FormTypes.CueListEdit, this.GetParentForm());
			cueListForm.EditCueList((CueList)this.selectedItem);
		}
	}

	/// <summary>
	/// Uses the same two-name gate as OnEditAll but checks no access level, then loads the list
	/// into the manual chase player.
	/// </summary>
	private void OnManualChase(object sender, EventArgs e)
	{
		if (this.selectedItem == null)
		{
			return;
		}
		if (this.selectedItem.GetElementName() != StringDecoder.DecryptString(-580173404) && this.selectedItem.GetElementName() != StringDecoder.DecryptString(-580150134))
		{
			return;
		}
		CueListPlayerForm cueListPlayerForm = (CueListPlayerForm)FormManager.ShowForm(__FormTypes.ManualChase, this.GetParentForm());
		cueListPlayerForm.LoadCueList((CueList)this.selectedItem);
	}

	/// <summary>
	/// Takes the same path as the cue branch of OnEdit: it opens the cue editor and loads the
	/// selection into it.
	/// </summary>
	private void OnEditCue(object sender, EventArgs e)
	{
		if (this.selectedItem == null)
		{
			return;
		}
		if (this.selectedItem.GetElementName() != StringDecoder.DecryptString(-580173439))
		{
			return;
		}
		CuePanel cuePanel = (CuePanel)FormManager.ShowForm(__FormTypes.CueEdit, this.GetParentForm());
		cuePanel.LoadCue((Cue)this.selectedItem);
	}

	private void OnBringToFront(object sender, EventArgs e)
	{
		if (this.selectedItem == null)
		{
			return;
		}
		if (this.selectedItem.GetElementName() != StringDecoder.DecryptString(-580130210))
		{
			return;
		}
		// The mode comes from the clicked entry's text, so any sender that is not a menu item
		// returns without effect.
		ToolStripItem toolStripItem = sender as ToolStripItem;
		if (toolStripItem == null)
		{
			return;
		}
		// Only the "Bring to front (overwrite)" entry clears the foreground; the merge entry
		// skips it.
		if (toolStripItem.Text.StartsWith("Bring to front (overwrite)"))
		{
			AppController.Show.ClearAll();
		}
		// Both modes merge, and only overwrite clears everything first.
		AppController.Show.MergePendingState(this, (StaticState)this.selectedItem);
		// Recorded for IFixtureList.GetItems, whose first entry shows this state's level.
		this.lastState = (StaticState)this.selectedItem;
	}

	/// <summary>
	/// Unlike OnBringToFront, this clears only the primary state in overwrite mode, merges into
	/// PrimaryState, and leaves lastState unchanged.
	/// </summary>
	private void OnBlackout(object sender, EventArgs e)
	{
		if (this.selectedItem == null)
		{
			return;
		}
		if (this.selectedItem.GetElementName() != StringDecoder.DecryptString(-580130210))
		{
			return;
		}
		ToolStripItem toolStripItem = sender as ToolStripItem;
		if (toolStripItem == null)
		{
			return;
		}
		if (toolStripItem.Text.StartsWith("Blackout (overwrite)"))
		{
			AppController.Show.ClearPrimary();
		}
		AppController.Show.PrimaryState.MergeStaticState((StaticState)this.selectedItem);
	}

	private void OnStoreInto(object sender, EventArgs e)
	{
		if (this.selectedItem == null)
		{
			return;
		}
		// Reached from both the toolbar button and the menu. The dialog is parented to the main
		// window, and when it closes the tree is rebuilt to show any stored change.
		StaticStateEditDialog2 storeDialog = new StaticStateEditDialog2(AppController.ActiveProject(), true);
		storeDialog.FormClosing += new FormClosingEventHandler(this.OnStoreDialogClosing);
		storeDialog.SetParentForm(FormManager.GetMainWindow());
		storeDialog.ShowEditor(this.selectedItem);
	}

	private void OnStoreDialogClosing(object sender, FormClosingEventArgs e)
	{
		this.RefreshTree();
	}

	private void OnRename(object sender, EventArgs e)
	{
		if (this.selectedItem == null)
		{
			return;
		}
		// An unknown kind gives an empty name here, which leaves two spaces after "Rename". Only
		// the first button (Button1) leads to RenameItem, and any other result leaves the item as
		// it is.
		MessageDialog.MessageResult result = MessageDialog.ShowMessage("Rename " + this.GetItemKindName() + " '" + this.selectedItem.GetLevel().ToString() + StringDecoder.DecryptString(-580161491) + this.selectedItem.GetDisplayName() + "' to:", "Rename", StringDecoder.DecryptString(-580158109), "Cancel", string.Empty, MessageDialog.IconKind.Question);
		if (result == MessageDialog.MessageResult.Button1)
		{
			AppController.ActiveProject().RenameItem(this.selectedItem);
		}
	}

	/// <summary>
	/// Maps the selection's element name to a label for the rename prompt; no selection or an
	/// unmatched name gives an empty string.
	/// </summary>
	private string GetItemKindName()
	{
		if (this.selectedItem == null)
		{
			return string.Empty;
		}
		string elementName = this.selectedItem.GetElementName();
		if (elementName == StringDecoder.DecryptString(-580130210))
		{
			return StringDecoder.DecryptString(-580173315);
		}
		if (elementName == StringDecoder.DecryptString(-580173439))
		{
			return "Cue";
		}
		if (elementName == StringDecoder.DecryptString(-580173404))
		{
			return "Cue List";
		}
		return string.Empty;
	}

	/// <summary>
	/// Does nothing without a selected node. Otherwise it refreshes the buttons and starts a move
	/// drag that carries the selected node's Tag inside a DragObject bound to the tree.
	/// </summary>
	private void OnTreeClick(object sender, EventArgs e)
	{
		if (this.treeView.SelectedNode == null)
		{
			return;
		}
		this.UpdateButtons(this.selectedItem != null, this.selectedItem is StaticState);
		DragObject prototype = new DragObject(this.treeView);
		prototype.Tags.Add(this.treeView.SelectedNode.Tag);
		base.DoDragDrop(prototype, DragDropEffects.Move);
	}

	/// <summary>
	/// Has no null check: the edit button is enabled only after a node with a non-null item has
	/// been clicked.
	/// </summary>
	private void OnEdit(object sender, EventArgs e)
	{
		string elementName = this.selectedItem.GetElementName();
		if (elementName == StringDecoder.DecryptString(-580173404))
		{
			// Button1 (all cues) goes to OnEditAll; any other result goes to the manual chase
			// form.
			MessageDialog.MessageResult dialogResult = MessageDialog.ShowMessage("How would you like to edit this cue list? Edit all cues, or just this list?", "Edit CueList", "All Cues", "This List", string.Empty);
			if (dialogResult == MessageDialog.MessageResult.Button1)
			{
				this.OnEditAll(sender, e);
				return;
			}
			this.OnManualChase(sender, e);
		}
		else if (elementName == StringDecoder.DecryptString(-580173439))
		{
			CuePanel cuePanel = (CuePanel)FormManager.ShowForm(__FormTypes.CueEdit, this.GetParentForm());
			cuePanel.LoadCue((Cue)this.selectedItem);
		}
		else if (elementName == StringDecoder.DecryptString(-580130210))
		{
			// Button1 merges into ActiveState, Button2 clears everything and then merges into
			// ActiveState, and Button3 clears the primary state and merges into PrimaryState, as
			// OnBlackout's overwrite does; any other result does nothing.
			MessageDialog.MessageResult dialogResult2 = MessageDialog.ShowMessage("Merge into ??? or overwrite existing states???", "Merge or Overwrite", "Merge", "Overwrite", StringDecoder.DecryptString(-580156575));
			if (dialogResult2 == MessageDialog.MessageResult.Button1)
			{
				AppController.Show.ActiveState.MergeStaticState((StaticState)this.selectedItem);
				return;
			}
			if (dialogResult2 == MessageDialog.MessageResult.Button2)
			{
				AppController.Show.ClearAll();
				AppController.Show.ActiveState.MergeStaticState((StaticState)this.selectedItem);
				return;
			}
			if (dialogResult2 == MessageDialog.MessageResult.Button3)
			{
				AppController.Show.ClearPrimary();
				AppController.Show.PrimaryState.MergeStaticState((StaticState)this.selectedItem);
			}
		}
	}

	/// <summary>
	/// Stretches the filter box over the toolbar width left of the visible controls that follow it,
	/// never below 80. With a 690-wide panel, Left 22 and 400 trailing, the width is 268; with 650
	/// trailing, max(18, 80) gives 80. The null check skips calls made before InitializeComponent
	/// has created the controls.
	/// </summary>
	protected override void OnResize(EventArgs e)
	{
		base.OnResize(e);
		if (this.treeView != null)
		{
			int num = this.GetTrailingWidth(this.filterTextBox);
			this.filterTextBox.Width = Math.Max(this.toolbarPanel.Width - this.filterTextBox.Left - num, 80);
		}
	}

	/// <summary>
	/// Adds the control's right margin, the panel's right padding, and the width plus horizontal
	/// margin of each visible control after it in Controls order. A control not in the panel gives
	/// -1. Right margin 1 plus one 30-wide button with margins 0 and 6 gives 37.
	/// </summary>
	private int GetTrailingWidth(Control control)
	{
		int num = this.toolbarPanel.Controls.IndexOf(control);
		if (num < 0)
		{
			return -1;
		}
		Padding margin = control.Margin;
		int num2 = margin.Right + this.toolbarPanel.Padding.Right;
		num++;
		while (num < this.toolbarPanel.Controls.Count)
		{
			Control next = this.toolbarPanel.Controls[num];
			if (next.Visible)
			{
				num2 += next.Width + next.Margin.Horizontal;
			}
			num++;
		}
		return num2;
	}

	private void OnFormMouseClick(object sender, MouseEventArgs e)
	{
	}

	/// <summary>
	/// Each text change re-filters the tree; the clear button empties the text and so reaches here
	/// with an empty filter.
	/// </summary>
	private void OnFilterTextChanged(object sender, EventArgs e)
	{
		this.treeView.SetFilter(this.filterTextBox.Text);
	}

	/// <summary>
	/// Inserts a state at index 0 of an open cue editor, or adds a cue to an open cue list editor;
	/// if the matching editor is not open, nothing happens.
	/// </summary>
	private void OnInsertIntoEditor(object sender, EventArgs e)
	{
		if (this.selectedItem == null)
		{
			return;
		}
		if (this.selectedItem is StaticState)
		{
			FormHost formHost = FormManager.FindDynamicForm(__FormTypes.CueEdit);
			if (formHost != null)
			{
				((CuePanel)formHost.GetForm()).InsertDocument(this.selectedItem, 0);
			}
		}
		else if (this.selectedItem is Cue)
		{
			FormHost formHost2 = FormManager.FindDynamicForm(__FormTypes.CueListEdit);
			if (formHost2 != null)
			{
				((CueListForm)formHost2.GetForm()).AddCue(this.selectedItem);
			}
		}
	}

	private void OnActivated(object sender, EventArgs e)
	{
		// Expands every node each time the window is activated, whatever the expand button last
		// chose, and leaves expanded as it was.
		this.treeView.ExpandAll();
	}

	void IFixtureList.Attach(Fixture2 fixture, ChannelInfo info)
	{
	}

	/// <summary>
	/// Builds two new entries on each call: id 1 of type State, whose name ends with lastState's
	/// level, and id 2 of type Merge.
	/// </summary>
	ArrayList IFixtureList.GetItems()
	{
		ArrayList arrayList = new ArrayList();
		ChannelInfo asNew = new ChannelInfo(1, StringDecoder.DecryptString(-580156551) + this.lastState.GetLevel(), StringDecoder.DecryptString(-580156654), ChannelType.State);
		ChannelInfo merged = new ChannelInfo(2, "Current State (merge)", StringDecoder.DecryptString(-580156730), ChannelType.Merge);
		arrayList.Add(asNew);
		arrayList.Add(merged);
		return arrayList;
	}

	/// <summary>
	/// A form whose window handle has not yet been created reports itself inactive.
	/// </summary>
	bool IFixtureList.IsActive()
	{
		return base.IsHandleCreated;
	}
}
