/*
 * CurveEditorPanel is a user control that builds its child controls in InitializeComponent, then
 * fills the sets tree and the video list with sample columns and rows. It also creates two thumb
 * bars. The horizontal one is hosted as a normal child, and the preview one is painted by hand in
 * OnPaint and follows the horizontal scroll bar. The toggle button copies the selected tree row's
 * data item into the info label. Dispose releases the components container before base disposal.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class CurveEditorPanel : UserControl
{
	/// <summary>
	/// Created in InitializeComponent, and disposed only on the disposing path of Dispose.
	/// </summary>
	private IContainer components;
	private ColumnTreeView setsTree;
	private Button toggleButton;
	private Label infoLabel;
	private ImageToggleButton renderButton;
	private ContainerForm videoList;
	private Label previewLabel;
	private CaptionBar captionBar;
	private PercentScaleBar scaleBar;
	private HScrollBar hScrollBar;
	private SequenceStrip sequenceStrip;
	private FixtureGroupListPanel fixtureGroupPanel;
	private FilePathBox pathBox;
	private ColorPanelControl colorPanel;
	/// <summary>
	/// Both thumbs are created in the constructor after InitializeComponent, unlike the
	/// designer-built fields above them.
	/// </summary>
	private ThumbScrollBar previewThumb;
	private ThumbScrollBar horizontalThumb;

	public CurveEditorPanel()
	{
		// The designer builds the child controls first, so every field used below is already
		// assigned when the sample data is added.
		InitializeComponent();
		
		// Sample columns and rows for the sets tree. A row is added to the tree before children
		// are appended to it.
		setsTree.Columns.Add(new LabelItem(StringDecoder.DecryptString(-580167220), 100));
		// The second column is centred before it is added, so it joins the tree already aligned.
		LabelItem secondColumn = new LabelItem(StringDecoder.DecryptString(-580171856), 50);
		secondColumn.Alignment = HorizontalAlignment.Center;
		setsTree.Columns.Add(secondColumn);
		setsTree.Columns.Add(new LabelItem(StringDecoder.DecryptString(-580188413), 60));
		
		TreeGridRow firstRow = new TreeGridRow(StringDecoder.DecryptString(-580227720));
		firstRow.GetCells().Add(new ImageOrText(StringDecoder.DecryptString(-580227818)));
		
		TreeGridRow firstChild = new TreeGridRow(StringDecoder.DecryptString(-580227814));
		firstChild.GetCells().Add(new ImageOrText(StringDecoder.DecryptString(-580227786)));
		
		setsTree.Items.AddItem(firstRow);
		firstRow.GetChildren().AddRow(firstChild);
		
		TreeGridRow secondChild = new TreeGridRow(StringDecoder.DecryptString(-580227784));
		firstRow.GetChildren().AddRow(secondChild);
		
		// This row carries two extra cells, where the first row carries one.
		TreeGridRow secondRow = new TreeGridRow(StringDecoder.DecryptString(-580227896));
		secondRow.GetCells().Add(new ImageOrText(StringDecoder.DecryptString(-580227866)));
		secondRow.GetCells().Add(new ImageOrText(StringDecoder.DecryptString(-580227862)));
		
		setsTree.Items.AddItem(secondRow);
		
		// BeginUpdate and EndUpdate wrap the thirteen flat rows, so the tree relays out once
		// instead of after every row.
		setsTree.Items.BeginBulkUpdate();
		
		setsTree.Items.AddItem(new TreeGridRow(StringDecoder.DecryptString(-580227847)));
		setsTree.Items.AddItem(new TreeGridRow(StringDecoder.DecryptString(-580227945)));
		setsTree.Items.AddItem(new TreeGridRow(StringDecoder.DecryptString(-580227931)));
		setsTree.Items.AddItem(new TreeGridRow(StringDecoder.DecryptString(-580227917)));
		setsTree.Items.AddItem(new TreeGridRow(StringDecoder.DecryptString(-580228031)));
		setsTree.Items.AddItem(new TreeGridRow(StringDecoder.DecryptString(-580228001)));
		setsTree.Items.AddItem(new TreeGridRow(StringDecoder.DecryptString(-580227987)));
		setsTree.Items.AddItem(new TreeGridRow(StringDecoder.DecryptString(-580227973)));
		setsTree.Items.AddItem(new TreeGridRow(StringDecoder.DecryptString(-580228088)));
		setsTree.Items.AddItem(new TreeGridRow(StringDecoder.DecryptString(-580228059)));
		setsTree.Items.AddItem(new TreeGridRow(StringDecoder.DecryptString(-580228046)));
		setsTree.Items.AddItem(new TreeGridRow(StringDecoder.DecryptString(-580234289)));
		setsTree.Items.AddItem(new TreeGridRow(StringDecoder.DecryptString(-580234276)));
		
		setsTree.Items.EndBulkUpdate();
		
		// Rows can be reordered inside the tree, dragged out of it, and it accepts drops.
		setsTree.SetAllowReorder(true);
		setsTree.SetAllowDragOut(true);
		setsTree.AllowDrop = true;
		
		// Three columns, 100, 100 and 200 pixels wide, with the middle one centred like the sets
		// tree's second column.
		videoList.Columns.Add(new LabelItem(StringDecoder.DecryptString(-580230552), 100));
		LabelItem descriptionColumn = new LabelItem(StringDecoder.DecryptString(-580180310), 100);
		descriptionColumn.Alignment = HorizontalAlignment.Center;
		videoList.Columns.Add(descriptionColumn);
		videoList.Columns.Add(new LabelItem(StringDecoder.DecryptString(-580234263), 200));
		
		// Both switch bars get the same pair of cell texts, but only this first one receives a
		// child row.
		SwitchBarControl firstSwitch = new SwitchBarControl(StringDecoder.DecryptString(-580234243));
		firstSwitch.GetCells().Add(new ImageOrText(StringDecoder.DecryptString(-580234367)));
		firstSwitch.GetCells().Add(new ImageOrText(StringDecoder.DecryptString(-580227325)));
		videoList.Items.AddItem(firstSwitch);
		firstSwitch.GetChildren().AddRow(new SwitchBarControl(StringDecoder.DecryptString(-580234346)));
		
		SwitchBarControl secondSwitch = new SwitchBarControl(StringDecoder.DecryptString(-580234332));
		secondSwitch.GetCells().Add(new ImageOrText(StringDecoder.DecryptString(-580234367)));
		secondSwitch.GetCells().Add(new ImageOrText(StringDecoder.DecryptString(-580227325)));
		videoList.Items.AddItem(secondSwitch);
		// This thumb is never added to Controls. It is drawn only by OnPaint through PaintTo, and
		// its value is set from hScrollBar.
		previewThumb = new ThumbScrollBar(this);
		previewThumb.Location = new Point(470, 2);
		
		// This thumb is a real child control, horizontal with a range of 0 to 15.
		horizontalThumb = new ThumbScrollBar(this);
		horizontalThumb.Location = new Point(470, 100);
		horizontalThumb.SetOrientation(Orientation.Horizontal);
		// The value is set before the range. Zero lies inside 0 to 15, so the order does no harm
		// here.
		horizontalThumb.SetValue(0);
		horizontalThumb.SetMinimum(0);
		horizontalThumb.SetMaximum(15);
		this.Controls.Add(horizontalThumb);
		
		horizontalThumb.Show();
		
		// Lays out once more, now that the horizontal thumb has been added after the designer's
		// own layout pass.
		PerformLayout();
	}
	
	protected override void Dispose(bool disposing)
	{
		// When disposing is false, managed components are left alone and only base disposal runs.
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	
	/// <summary>
	/// Creates every designer control, sets its bounds and properties while layout is suspended,
	/// then adds them to Controls. The first control added, colorPanel, is at the front of the
	/// z-order, and setsTree is at the back. Handlers for the toggle button, the scroll bar and the
	/// path box are wired here.
	/// </summary>
	private void InitializeComponent()
	{

		components = new Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(CurveEditorPanel));
		toggleButton = new Button();
		infoLabel = new Label();
		previewLabel = new Label();
		hScrollBar = new HScrollBar();
		pathBox = new FilePathBox();
		fixtureGroupPanel = new FixtureGroupListPanel();
		sequenceStrip = new SequenceStrip();
		scaleBar = new PercentScaleBar();
		captionBar = new CaptionBar();
		videoList = new ContainerForm();
		renderButton = new ImageToggleButton();
		setsTree = new ColumnTreeView();
		colorPanel = new ColorPanelControl();
		SuspendLayout();

		toggleButton.Location = new Point(3, 152);
		toggleButton.Name = StringDecoder.DecryptString(-580234328);
		toggleButton.Size = new Size(241, 23);
		toggleButton.TabIndex = 27;
		toggleButton.Text = StringDecoder.DecryptString(-580234425);
		toggleButton.UseVisualStyleBackColor = true;
		toggleButton.Click += OnToggleClick;

		infoLabel.AutoSize = true;
		infoLabel.Location = new Point(3, 178);
		infoLabel.Name = StringDecoder.DecryptString(-580161032);
		infoLabel.Size = new Size(35, 13);
		infoLabel.TabIndex = 28;
		infoLabel.Text = StringDecoder.DecryptString(-580161032);

		previewLabel.AutoSize = true;
		previewLabel.Location = new Point(313, 16);
		previewLabel.Name = StringDecoder.DecryptString(-580161118);
		previewLabel.Size = new Size(67, 13);
		previewLabel.TabIndex = 32;
		previewLabel.Text = StringDecoder.DecryptString(-580234414);

		hScrollBar.Location = new Point(470, 32);
		hScrollBar.Maximum = 255;
		hScrollBar.Name = StringDecoder.DecryptString(-580234385);
		hScrollBar.Size = new Size(235, 21);
		hScrollBar.TabIndex = 35;
		hScrollBar.Scroll += OnHScrollBarScroll;

		pathBox.Location = new Point(386, 96);
		pathBox.SetFilter(string.Empty);
		pathBox.Name = StringDecoder.DecryptString(-580234371);
		pathBox.Size = new Size(319, 20);
		pathBox.TabIndex = 39;
		pathBox.Load += OnPathBoxLoad;

		fixtureGroupPanel.Location = new Point(626, 153);
		fixtureGroupPanel.Name = StringDecoder.DecryptString(-580234479);
		fixtureGroupPanel.Size = new Size(139, 244);
		fixtureGroupPanel.TabIndex = 37;

		sequenceStrip.BackColor = Color.Transparent;
		sequenceStrip.SetContentBounds(new Rectangle(3, 2, 40, 40));
		sequenceStrip.SetFocusHighlight(true);
		sequenceStrip.ForeColor = Color.Transparent;
		sequenceStrip.SetSourceName(string.Empty);
		sequenceStrip.SetTransparencyKey(Color.Transparent);
		sequenceStrip.SetSequence(null);
		sequenceStrip.Location = new Point(316, 140);
		sequenceStrip.Name = StringDecoder.DecryptString(-580234452);
		sequenceStrip.SetSkinEnabled(false);
		sequenceStrip.SetExternalToolTip(null);
		sequenceStrip.Size = new Size(46, 44);
		sequenceStrip.TabIndex = 36;

		scaleBar.BackColor = Color.Transparent;
		scaleBar.SetContentBounds(new Rectangle(3, 2, 166, 178));
		scaleBar.SetFocusHighlight(true);
		scaleBar.ForeColor = Color.Transparent;
		scaleBar.SetSourceName(string.Empty);
		scaleBar.SetTransparencyKey(Color.Transparent);
		scaleBar.Location = new Point(316, 215);
		scaleBar.Name = StringDecoder.DecryptString(-580234439);
		scaleBar.SetSkinEnabled(false);
		scaleBar.SetExternalToolTip(null);
		scaleBar.Size = new Size(172, 182);
		scaleBar.TabIndex = 34;
		scaleBar.Text = StringDecoder.DecryptString(-580234439);

		captionBar.BackColor = Color.Transparent;
		captionBar.SetContentBounds(new Rectangle(3, 2, 63, 36));
		captionBar.SetFocusOnClick(true);
		captionBar.ForeColor = Color.Transparent;
		captionBar.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		captionBar.SetSourceName(string.Empty);
		captionBar.SetTransparencyKey(Color.Transparent);
		captionBar.Location = new Point(316, 79);
		captionBar.Name = StringDecoder.DecryptString(-580234537);
		captionBar.SetExternalToolTip(null);
		captionBar.Size = new Size(69, 55);
		captionBar.TabIndex = 33;
		captionBar.SetCaption(StringDecoder.DecryptString(-580234524));
		captionBar.Text = StringDecoder.DecryptString(-580234537);

		videoList.AllowDrop = true;
		videoList.BackColor = Color.Transparent;
		videoList.SetContentBounds(new Rectangle(3, 2, 232, 178));
		videoList.SetFocusHighlight(true);
		videoList.ForeColor = Color.Transparent;
		videoList.SetSourceName(string.Empty);
		videoList.SetTransparencyKey(Color.Transparent);
		videoList.Location = new Point(6, 215);
		videoList.Name = StringDecoder.DecryptString(-580234520);
		videoList.SetSkinEnabled(false);
		videoList.SetExternalToolTip(null);
		videoList.SelectIndex(-1);
		videoList.SetSelectedItem(null);
		videoList.Size = new Size(238, 182);
		videoList.TabIndex = 30;

		renderButton.BackColor = Color.Transparent;
		renderButton.SetContentBounds(new Rectangle(3, 2, 142, 37));
		renderButton.SetFocusOnClick(true);
		renderButton.ForeColor = Color.Transparent;
		renderButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		renderButton.SetSourceName(string.Empty);
		renderButton.SetImage((Image)resources.GetObject(StringDecoder.DecryptString(-580234620)));
		renderButton.SetTransparencyKey(Color.Transparent);
		renderButton.Location = new Point(316, 32);
		renderButton.Name = StringDecoder.DecryptString(-580182519);
		renderButton.SetExternalToolTip(null);
		renderButton.Size = new Size(148, 41);
		renderButton.TabIndex = 29;
		renderButton.Text = StringDecoder.DecryptString(-580234594);
		renderButton.SetImageLayout(ImageLabel.ImageLayout2.Zoom);

		setsTree.AllowDrop = true;
		setsTree.BackColor = Color.Transparent;
		setsTree.SetContentBounds(new Rectangle(3, 2, 235, 139));
		setsTree.SetFocusHighlight(true);
		setsTree.SetPlaceholder(StringDecoder.DecryptString(-580234580));
		setsTree.ForeColor = Color.Transparent;
		setsTree.SetSourceName(string.Empty);
		setsTree.SetTransparencyKey(Color.Transparent);
		setsTree.Location = new Point(3, 3);
		setsTree.Name = StringDecoder.DecryptString(-580234680);
		setsTree.SetSkinEnabled(false);
		setsTree.SetExternalToolTip(null);
		setsTree.SelectIndex(-1);
		setsTree.SetSelectedItem(null);
		setsTree.Size = new Size(241, 143);
		setsTree.TabIndex = 7;
		setsTree.Text = StringDecoder.DecryptString(-580234580);

		colorPanel.BackColor = Color.White;
		colorPanel.ForeColor = Color.Black;
		colorPanel.Location = new Point(499, 215);
		colorPanel.Name = StringDecoder.DecryptString(-580234649);
		colorPanel.SetSelectionColor(Color.FromArgb(40, 79, 63));
		colorPanel.Size = new Size(248, 182);
		colorPanel.TabIndex = 40;

		AutoScaleDimensions = new SizeF(6F, 13F);
		AutoScaleMode = AutoScaleMode.Font;
		Controls.Add(colorPanel);
		Controls.Add(pathBox);
		Controls.Add(fixtureGroupPanel);
		Controls.Add(sequenceStrip);
		Controls.Add(hScrollBar);
		Controls.Add(scaleBar);
		Controls.Add(captionBar);
		Controls.Add(previewLabel);
		Controls.Add(videoList);
		Controls.Add(renderButton);
		Controls.Add(infoLabel);
		Controls.Add(toggleButton);
		Controls.Add(setsTree);
		Name = StringDecoder.DecryptString(-580234626);
		Size = new Size(800, 427);
		ResumeLayout(false);
		PerformLayout();
	}
	
	/// <summary>
	/// Shows the selected row's data item in the info label. If nothing is selected, the label is
	/// left unchanged.
	/// </summary>
	private void OnToggleClick(object sender, EventArgs e)
	{
		// GetSelectedItem is read twice, once for the null check and once for the text.
		if (setsTree.GetSelectedItem() != null)
		{
			infoLabel.Text = setsTree.GetSelectedItem().GetDataItem().ToString();
		}
	}

	/// <summary>
	/// Base painting is not called. The red square and the unhosted preview thumb are the only
	/// things this control paints itself.
	/// </summary>
	protected override void OnPaint(PaintEventArgs e)
	{
		Graphics graphics = e.Graphics;
		// A solid 50 by 50 pixel square in the top-left corner of the control.
		graphics.FillRectangle(Brushes.Red, 0, 0, 50, 50);
		previewThumb.PaintTo(graphics);
	}
	
	/// <summary>
	/// Copies the 0 to 255 scroll value into the preview thumb. Refresh forces an immediate
	/// repaint, because that thumb is only drawn in OnPaint.
	/// </summary>
	private void OnHScrollBarScroll(object sender, ScrollEventArgs e)
	{
		// hScrollBar's maximum is 255 from the designer, so values 0 to 255 reach the thumb.
		previewThumb.SetValue(hScrollBar.Value);
		this.Refresh();
	}

	/// <summary>
	/// Wired to pathBox.Load in InitializeComponent, but it has no body, so loading a path has no
	/// effect on this panel.
	/// </summary>
	private void OnPathBoxLoad(object sender, EventArgs e)
	{

	}
}
