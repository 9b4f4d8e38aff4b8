/*
 * Provides a Windows Forms control for editing the channels and attributes of a show document. A
 * tree on the left has one root node per palette frame kind. Channel nodes sit under the roots and
 * attribute nodes under the channels, and each level ends with a placeholder node that is selected
 * to add a new item. Selecting a node calls InitAttributePanel, which shows one of three panels by
 * tree depth and loads _editChannelLevel or _editAttribute; the handlers then write user edits
 * straight into those objects. Range edits update ValueRange segments and queue a PendingUpdate,
 * which a ThreadWorker turns into an UpdateResult and hands back to the UI thread to caption and
 * highlight the range row. SetEditFixture must supply the document before any channel nodes
 * appear.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

using LimeLight;
using LimeLight.GUIComponents;
using LimeLight.LLDataStructure;

namespace LimeLight.FixtureWriter
{
	/// <summary>
	/// All handlers run on the UI thread, except ProcessRangeUpdates, which runs on _rangeWorker
	/// and reaches the controls only through Invoke.
	/// </summary>
	public class AttributesPanel : UserControl
	{
		private System.ComponentModel.IContainer components;
		private CheckableTreeView fixture_model_treeview;
		private System.Windows.Forms.ImageList form_icons;
		private System.Windows.Forms.Panel panel3;
		private Label _dmxNumberLabel;
		private Label _channelHeaderLabel;
		private NumericUpDown _dmxNumericUpDown;
		private Label _titleLabel;
		private Panel attributePanel;
		private Label _tertiaryRangeLabel;
		private Label _secondaryRangeLabel;
		private Label _primaryRangeLabel;
		private RadioButton _dynamicNumberRadioButton;
		private RadioButton _staticNumberRadioButton;
		private ImageToggleButton _removeSlotButton;
		private ImageToggleButton _addSlotButton;
		private CheckableTreeView _dmxSlotTreeView;
		private Label _dynamicSlotsLabel;
		private Panel panel5;
		private ImageToggleButton _addAttributeButton;
		private ImageToggleButton _deleteChannelButton;
		private ImageToggleButton _addChannelButton;
		private OwnerDrawComboBox _typeComboBox;
		private Label _typeLabel;
		private Label _captionLabel;
		private TextBox _captionTextBox;
		private Label _frameNameLabel;
		private PictureBox _frameIconPictureBox;
		private ImageToggleButton _editChannelButton;
		private Label _channelNameLabel;
		private Label _linkLabel;
		private OwnerDrawComboBox _linkComboBox;
		private NumericPairControl _tertiaryRangeControl;
		private NumericPairControl _secondaryRangeControl;
		private NumericPairControl _primaryRangeControl;
		private OwnerDrawComboBox _paletteTypeComboBox;
		private Label _paletteTypeLabel;
		private Label _slotsValueLabel;
		private Label _slotsLabel;
		private Label _linksLabel;
		private Label _linksValueLabel;
		private Label _rangeChainLabel;
		private NumericPairControl _rangeChainControl;
		private Panel _attributeButtonsPanel;
		private ImageToggleButton _deleteAttributeButton;
		private ImageToggleButton _backToChannelButton;
		private Label _levelTrackLabel;
		private DataTableGrid _dmxRoboticArrayControl;
		/// <summary>
		/// The document being edited. It is null until SetEditFixture is called, and LoadDMXArray
		/// adds nothing while it is null.
		/// </summary>
		private ShowDocument m_Fixt;
		/// <summary>
		/// Holds the number of images in form_icons once the designer has loaded the image stream.
		/// </summary>
		private int _form_icons_index;
		/// <summary>
		/// The channel shown in the channel panel, or the channel that owns the shown attribute.
		/// InitializeChannelLevel, InitializeAttribute and the edit-channel dialog set it, and most
		/// handlers read it.
		/// </summary>
		private Channel _editChannelLevel;
		/// <summary>
		/// The attribute shown in the attribute panel. It is null while the add-attribute
		/// placeholder is selected, and the range, caption and link handlers then do nothing.
		/// </summary>
		private AttributeEditorBase _editAttribute;
		/// <summary>
		/// Runs ProcessRangeUpdates on its own thread from the end of the constructor onward.
		/// </summary>
		private ThreadWorker _rangeWorker;
		/// <summary>
		/// True only while the level-track layout is shown. In that layout OnResize sets the
		/// attribute panel height instead of ResizeAttributePanel.
		/// </summary>
		private bool _showingLevelTrack;
		/// <summary>
		/// The unmarked overlay image, kept so DragLeave can put it back after DragEnter has shown
		/// a framed copy.
		/// </summary>
		private Bitmap _dropOverlayImage;
		/// <summary>
		/// True while the drop overlay covers the slot list. While it is true, tree selection
		/// changes do not rebuild the panel.
		/// </summary>
		private bool _dropOverlayShown;
		private ApplyUpdateDelegate _applyUpdateDelegate;
		/// <summary>
		/// The numbering base whose integer value GetDMXNumber adds to the zero-based channel index
		/// for display.
		/// </summary>
		private ChannelNumberBase _channel_number = ChannelNumberBase.OneBased;
		/// <summary>
		/// Label and title of the edited channel, kept as strings so the edit dialog can work on
		/// copies and the name label can be drawn from them.
		/// </summary>
		private string _channelLabel = String.Empty;
		private string _channelTitle = String.Empty;
		private System.Windows.Forms.ToolTip _toolTip = new ToolTip();
		/// <summary>
		/// Queue of PendingUpdate items shared by the UI thread and the worker. Each access locks
		/// this list itself.
		/// </summary>
		private ArrayList _pendingUpdates = new ArrayList();
		/// <summary>
		/// An auto-reset event, so one Set releases one wait. A Set made while the worker is busy
		/// stays signalled until the worker's next wait.
		/// </summary>
		private EventWaitHandle _updateSignal = new AutoResetEvent(false);
		/// <summary>
		/// Created once and reused. The slot button adds it to panel3 or removes it, and it serves
		/// as the drop target for channel nodes.
		/// </summary>
		private PictureBox _dropOverlay = new PictureBox();

		/// <summary>
		/// The setup order matters. InitializeComponent fills form_icons, which the icon and combo
		/// setup read, and InitAttributePanel inspects the tree that LoadFixtureModel has just
		/// rebuilt.
		/// </summary>
		public AttributesPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// The worker thread applies results through this delegate with Invoke.
			_applyUpdateDelegate = new ApplyUpdateDelegate(ApplyRangeUpdate);

			// The value labels get fixed widths with AutoSize turned off, so the bevel region
			// applied afterwards matches the final size.
			_channelNameLabel.Text = StringDecoder.DecryptString(-580159787);
			_channelNameLabel.BackColor = ButtonPainter.GetBorderMidColor();
			_channelNameLabel.ForeColor = ButtonPainter.GetBlackColor();
			_channelNameLabel.AutoSize = false;
			// Made as wide as the slot list under it.
			_channelNameLabel.Width = _dmxSlotTreeView.Width;
			ButtonPainter.ApplyBevelRegion(_channelNameLabel);

			_slotsValueLabel.BackColor = ButtonPainter.GetBorderMidColor();
			_slotsValueLabel.ForeColor = ButtonPainter.GetBlackColor();
			_slotsValueLabel.AutoSize = false;
			// Made as wide as the caption box, so the slot summary lines up with the other value
			// fields.
			_slotsValueLabel.Width = _captionTextBox.Width;
			ButtonPainter.ApplyBevelRegion(_slotsValueLabel);

			_linksValueLabel.Text = StringDecoder.DecryptString(-580159745);
			_linksValueLabel.BackColor = ButtonPainter.GetBorderMidColor();
			_linksValueLabel.ForeColor = ButtonPainter.GetBlackColor();
			_linksValueLabel.AutoSize = false;
			ButtonPainter.ApplyBevelRegion(_linksValueLabel);

			// The three panels share one position. InitAttributePanel shows at most one of them at
			// a time.
			attributePanel.Top = panel3.Top;
			panel5.Top = panel3.Top;

			// Icons are looked up by key in form_icons, and both delete buttons use the same key.
			_addAttributeButton.SetImage(form_icons.Images[StringDecoder.DecryptString(-580159868)]);
			_deleteChannelButton.SetImage(form_icons.Images[StringDecoder.DecryptString(-580159850)]);
			_backToChannelButton.SetImage(form_icons.Images[StringDecoder.DecryptString(-580159847)]);
			_deleteAttributeButton.SetImage(form_icons.Images[StringDecoder.DecryptString(-580159850)]);
			_addChannelButton.SetImage(form_icons.Images[StringDecoder.DecryptString(-580159826)]);
			_rangeChainControl.SetToolTip(_toolTip);

			InitFormIconsIndex();
			LoadFixtureModel();
			LoadTypeComboBoxes();
			_paletteTypeComboBox.AddSelectionChanged(new EventHandler(_paletteTypeComboBox_SelectionChanged));
			// Called before any node is selected. With no selection it hides all three panels.
			InitAttributePanel();
			// Matches the designer's checked static radio button, so the enabled state of the
			// number and slot controls agrees with it from the start.
			SetStaticNumberMode(true);

			_dropOverlay.AllowDrop = true;

			#region DragDrop
			// Only Channel objects inside a DragObject add entries, one slot-list node per channel
			// with the channel's title. Any other drop adds nothing, but it still reselects the
			// channel and removes the overlay.
			this._dropOverlay.DragDrop += new DragEventHandler(delegate(object sender, DragEventArgs e)
			{
				DragObject obj = (DragObject)e.Data.GetData(typeof(DragObject));
				if (obj != null)
				{
					foreach (object tar in obj.Tags)
					{
						if (tar is Channel)
						{
							_dmxSlotTreeView.Nodes.Add(((Channel)tar).GetTitle());
						}
					}
				}
				// After a drop, the channel being edited is selected again, so the tree shows the
				// same channel as before.
				foreach (TreeNode node in fixture_model_treeview.Nodes)
				{
					foreach (TreeNode child_node in node.Nodes)
					{
						// Compares references, so only the exact Channel object being edited
						// matches. The break leaves only the inner loop, and the outer loop goes
						// on through the remaining root nodes.
						if (child_node.Tag == (object)_editChannelLevel)
						{
							fixture_model_treeview.SelectedNode = child_node;
							break;
						}
					}
				}
				// The overlay is removed on drop and also by a second click on the add button.
				panel3.Controls.Remove(_dropOverlay);
				_dropOverlayShown = false;
			});
			this._dropOverlay.DragEnter += new DragEventHandler(delegate(object sender, DragEventArgs e)
			{
				// Move is offered for any data, and the DragDrop handler does the filtering.
				e.Effect = DragDropEffects.Move;
				if (_dropOverlayImage != null)
				{
					// Draws on a copy, so the unmarked original can be restored on DragLeave.
					Bitmap newImage = new Bitmap(_dropOverlayImage);
					using (Graphics graph = Graphics.FromImage(newImage))
					{
						// Paint a surrounding rectangle
						graph.DrawRectangle(new Pen(ButtonPainter.GetBlackColor(), 3f), 1, 1, newImage.Width - 3, newImage.Height - 3);
					}
					this._dropOverlay.Image = newImage;
				}
			});
			this._dropOverlay.DragLeave += new EventHandler(delegate(object sender, EventArgs e)
			{
				if (_dropOverlayImage != null)
				{
					this._dropOverlay.Image = _dropOverlayImage;
				}
			});
			#endregion

			// The worker starts last, after every control it updates has been set up.
			_rangeWorker = new ThreadWorker(new ThreadStart(ProcessRangeUpdates), StringDecoder.DecryptString(-580159820));
			_rangeWorker.Start();
		}

		/// <summary>
		/// Disposes the designer container, which owns form_icons.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the designer layout: it creates the controls, sets positions and sizes, and wires
		/// the event handlers. The control names set here matter at runtime, because SetLabel pairs
		/// each label with its control by name ending and ClearAttributePanelControls tells chain
		/// rows apart by name prefix.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AttributesPanel));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			this.form_icons = new System.Windows.Forms.ImageList(this.components);
			this.panel3 = new System.Windows.Forms.Panel();
			this._linksLabel = new System.Windows.Forms.Label();
			this._linksValueLabel = new System.Windows.Forms.Label();
			this._channelNameLabel = new System.Windows.Forms.Label();
			this._editChannelButton = new ImageToggleButton();
			this._deleteChannelButton = new ImageToggleButton();
			this._addAttributeButton = new ImageToggleButton();
			this._dynamicSlotsLabel = new System.Windows.Forms.Label();
			this._removeSlotButton = new ImageToggleButton();
			this._addSlotButton = new ImageToggleButton();
			this._dmxSlotTreeView = new CheckableTreeView();
			this._dynamicNumberRadioButton = new System.Windows.Forms.RadioButton();
			this._staticNumberRadioButton = new System.Windows.Forms.RadioButton();
			this._dmxNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this._dmxNumberLabel = new System.Windows.Forms.Label();
			this._channelHeaderLabel = new System.Windows.Forms.Label();
			this._titleLabel = new System.Windows.Forms.Label();
			this.attributePanel = new System.Windows.Forms.Panel();
			this._levelTrackLabel = new System.Windows.Forms.Label();
			this._dmxRoboticArrayControl = new DataTableGrid();
			this._attributeButtonsPanel = new System.Windows.Forms.Panel();
			this._deleteAttributeButton = new ImageToggleButton();
			this._backToChannelButton = new ImageToggleButton();
			this._rangeChainControl = new NumericPairControl();
			this._rangeChainLabel = new System.Windows.Forms.Label();
			this._slotsValueLabel = new System.Windows.Forms.Label();
			this._slotsLabel = new System.Windows.Forms.Label();
			this._paletteTypeComboBox = new OwnerDrawComboBox();
			this._paletteTypeLabel = new System.Windows.Forms.Label();
			this._tertiaryRangeControl = new NumericPairControl();
			this._secondaryRangeControl = new NumericPairControl();
			this._primaryRangeControl = new NumericPairControl();
			this._tertiaryRangeLabel = new System.Windows.Forms.Label();
			this._secondaryRangeLabel = new System.Windows.Forms.Label();
			this._primaryRangeLabel = new System.Windows.Forms.Label();
			this._linkComboBox = new OwnerDrawComboBox();
			this._linkLabel = new System.Windows.Forms.Label();
			this._typeComboBox = new OwnerDrawComboBox();
			this._captionLabel = new System.Windows.Forms.Label();
			this._typeLabel = new System.Windows.Forms.Label();
			this._captionTextBox = new System.Windows.Forms.TextBox();
			this.panel5 = new System.Windows.Forms.Panel();
			this._frameIconPictureBox = new System.Windows.Forms.PictureBox();
			this._frameNameLabel = new System.Windows.Forms.Label();
			this._addChannelButton = new ImageToggleButton();
			this.fixture_model_treeview = new CheckableTreeView();
			this.panel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._dmxNumericUpDown)).BeginInit();
			this.attributePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._dmxRoboticArrayControl)).BeginInit();
			this._attributeButtonsPanel.SuspendLayout();
			this.panel5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._frameIconPictureBox)).BeginInit();
			this.SuspendLayout();
			//
			// form_icons
			//
			this.form_icons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringDecoder.DecryptString(-580159914))));
			this.form_icons.TransparentColor = System.Drawing.Color.Transparent;
			this.form_icons.Images.SetKeyName(0, StringDecoder.DecryptString(-580159826));
			this.form_icons.Images.SetKeyName(1, StringDecoder.DecryptString(-580159894));
			this.form_icons.Images.SetKeyName(2, StringDecoder.DecryptString(-580159868));
			this.form_icons.Images.SetKeyName(3, StringDecoder.DecryptString(-580159850));
			this.form_icons.Images.SetKeyName(4, StringDecoder.DecryptString(-580159847));
			this.form_icons.Images.SetKeyName(5, StringDecoder.DecryptString(-580159875));
			this.form_icons.Images.SetKeyName(6, StringDecoder.DecryptString(-580159997));
			this.form_icons.Images.SetKeyName(7, StringDecoder.DecryptString(-580159978));
			this.form_icons.Images.SetKeyName(8, StringDecoder.DecryptString(-580159963));
			this.form_icons.Images.SetKeyName(9, StringDecoder.DecryptString(-580159948));
			this.form_icons.Images.SetKeyName(10, StringDecoder.DecryptString(-580160058));
			this.form_icons.Images.SetKeyName(11, StringDecoder.DecryptString(-580160036));
			this.form_icons.Images.SetKeyName(12, StringDecoder.DecryptString(-580160023));
			this.form_icons.Images.SetKeyName(13, StringDecoder.DecryptString(-580160007));
			//
			// panel3
			//
			this.panel3.Controls.Add(this._linksLabel);
			this.panel3.Controls.Add(this._linksValueLabel);
			this.panel3.Controls.Add(this._channelNameLabel);
			this.panel3.Controls.Add(this._editChannelButton);
			this.panel3.Controls.Add(this._deleteChannelButton);
			this.panel3.Controls.Add(this._addAttributeButton);
			this.panel3.Controls.Add(this._dynamicSlotsLabel);
			this.panel3.Controls.Add(this._removeSlotButton);
			this.panel3.Controls.Add(this._addSlotButton);
			this.panel3.Controls.Add(this._dmxSlotTreeView);
			this.panel3.Controls.Add(this._dynamicNumberRadioButton);
			this.panel3.Controls.Add(this._staticNumberRadioButton);
			this.panel3.Controls.Add(this._dmxNumericUpDown);
			this.panel3.Controls.Add(this._dmxNumberLabel);
			this.panel3.Controls.Add(this._channelHeaderLabel);
			this.panel3.Location = new System.Drawing.Point(231, 50);
			this.panel3.Name = StringDecoder.DecryptString(-580160115);
			this.panel3.Size = new System.Drawing.Size(347, 363);
			this.panel3.TabIndex = 6;
			//
			// _linksLabel
			//
			this._linksLabel.AutoSize = true;
			this._linksLabel.Location = new System.Drawing.Point(29, 110);
			this._linksLabel.Name = StringDecoder.DecryptString(-580160099);
			this._linksLabel.Size = new System.Drawing.Size(77, 13);
			this._linksLabel.TabIndex = 27;
			this._linksLabel.Text = StringDecoder.DecryptString(-580160086);
			//
			// _linksValueLabel
			//
			this._linksValueLabel.BackColor = System.Drawing.Color.DarkGray;
			this._linksValueLabel.Location = new System.Drawing.Point(159, 105);
			this._linksValueLabel.Name = StringDecoder.DecryptString(-580160187);
			this._linksValueLabel.Size = new System.Drawing.Size(76, 23);
			this._linksValueLabel.TabIndex = 26;
			this._linksValueLabel.Text = StringDecoder.DecryptString(-580159745);
			this._linksValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._linksValueLabel.Resize += new System.EventHandler(this.HandleLabelResize);
			//
			// _channelNameLabel
			//
			this._channelNameLabel.AutoEllipsis = true;
			this._channelNameLabel.BackColor = System.Drawing.Color.DarkGray;
			this._channelNameLabel.Location = new System.Drawing.Point(29, 20);
			this._channelNameLabel.Name = StringDecoder.DecryptString(-580160169);
			this._channelNameLabel.Size = new System.Drawing.Size(206, 23);
			this._channelNameLabel.TabIndex = 25;
			this._channelNameLabel.Text = StringDecoder.DecryptString(-580159745);
			this._channelNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._channelNameLabel.Resize += new System.EventHandler(this.HandleLabelResize);
			//
			// _editChannelButton
			//
			this._editChannelButton.BackColor = System.Drawing.Color.Transparent;
			this._editChannelButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 73, 24));
			this._editChannelButton.SetFocusOnClick(true);
			this._editChannelButton.ForeColor = System.Drawing.Color.Transparent;
			this._editChannelButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
			this._editChannelButton.SetSourceName(String.Empty);
			this._editChannelButton.SetTransparencyKey(System.Drawing.Color.Transparent);
			this._editChannelButton.Location = new System.Drawing.Point(241, 17);
			this._editChannelButton.Name = StringDecoder.DecryptString(-580160167);
			this._editChannelButton.SetExternalToolTip(null);
			this._editChannelButton.Size = new System.Drawing.Size(79, 28);
			this._editChannelButton.TabIndex = 24;
			this._editChannelButton.Text = StringDecoder.DecryptString(-580160137);
			this._editChannelButton.AddClickHandler(new System.EventHandler(this._editChannelButton_Click));
			//
			// _deleteChannelButton
			//
			this._deleteChannelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._deleteChannelButton.BackColor = System.Drawing.Color.Transparent;
			this._deleteChannelButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 282, 34));
			this._deleteChannelButton.SetFocusOnClick(true);
			this._deleteChannelButton.ForeColor = System.Drawing.Color.Transparent;
			this._deleteChannelButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
			this._deleteChannelButton.SetSourceName(String.Empty);
			this._deleteChannelButton.SetTransparencyKey(System.Drawing.Color.Transparent);
			this._deleteChannelButton.Location = new System.Drawing.Point(32, 325);
			this._deleteChannelButton.Name = StringDecoder.DecryptString(-580160134);
			this._deleteChannelButton.SetExternalToolTip(null);
			this._deleteChannelButton.Size = new System.Drawing.Size(288, 38);
			this._deleteChannelButton.TabIndex = 23;
			this._deleteChannelButton.Text = StringDecoder.DecryptString(-580160236);
			//
			// _addAttributeButton
			//
			this._addAttributeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._addAttributeButton.BackColor = System.Drawing.Color.Transparent;
			this._addAttributeButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 282, 34));
			this._addAttributeButton.SetFocusOnClick(true);
			this._addAttributeButton.ForeColor = System.Drawing.Color.Transparent;
			this._addAttributeButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
			this._addAttributeButton.SetSourceName(String.Empty);
			this._addAttributeButton.SetTransparencyKey(System.Drawing.Color.Transparent);
			this._addAttributeButton.Location = new System.Drawing.Point(32, 281);
			this._addAttributeButton.Name = StringDecoder.DecryptString(-580160195);
			this._addAttributeButton.SetExternalToolTip(null);
			this._addAttributeButton.Size = new System.Drawing.Size(288, 38);
			this._addAttributeButton.TabIndex = 22;
			this._addAttributeButton.Text = StringDecoder.DecryptString(-580160297);
			this._addAttributeButton.AddClickHandler(new System.EventHandler(this._addAttributeButton_Click));
			//
			// _dynamicSlotsLabel
			//
			this._dynamicSlotsLabel.AutoSize = true;
			this._dynamicSlotsLabel.Location = new System.Drawing.Point(29, 166);
			this._dynamicSlotsLabel.Name = StringDecoder.DecryptString(-580160271);
			this._dynamicSlotsLabel.Size = new System.Drawing.Size(97, 13);
			this._dynamicSlotsLabel.TabIndex = 21;
			this._dynamicSlotsLabel.Text = StringDecoder.DecryptString(-580160376);
			//
			// _removeSlotButton
			//
			this._removeSlotButton.BackColor = System.Drawing.Color.Transparent;
			this._removeSlotButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 73, 24));
			this._removeSlotButton.SetFocusOnClick(true);
			this._removeSlotButton.ForeColor = System.Drawing.Color.Transparent;
			this._removeSlotButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
			this._removeSlotButton.SetSourceName(String.Empty);
			this._removeSlotButton.SetTransparencyKey(System.Drawing.Color.Transparent);
			this._removeSlotButton.Location = new System.Drawing.Point(241, 218);
			this._removeSlotButton.Name = StringDecoder.DecryptString(-580160339);
			this._removeSlotButton.SetExternalToolTip(null);
			this._removeSlotButton.Size = new System.Drawing.Size(79, 28);
			this._removeSlotButton.TabIndex = 20;
			this._removeSlotButton.Text = StringDecoder.DecryptString(-580160441);
			this._removeSlotButton.AddClickHandler(new System.EventHandler(this._removeSlotButton_Click));
			//
			// _addSlotButton
			//
			this._addSlotButton.BackColor = System.Drawing.Color.Transparent;
			this._addSlotButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 73, 24));
			this._addSlotButton.SetFocusOnClick(true);
			this._addSlotButton.ForeColor = System.Drawing.Color.Transparent;
			this._addSlotButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
			this._addSlotButton.SetSourceName(String.Empty);
			this._addSlotButton.SetTransparencyKey(System.Drawing.Color.Transparent);
			this._addSlotButton.Location = new System.Drawing.Point(241, 184);
			this._addSlotButton.Name = StringDecoder.DecryptString(-580160438);
			this._addSlotButton.SetExternalToolTip(null);
			this._addSlotButton.Size = new System.Drawing.Size(79, 28);
			this._addSlotButton.TabIndex = 19;
			this._addSlotButton.Text = StringDecoder.DecryptString(-580160409);
			this._addSlotButton.AddClickHandler(new System.EventHandler(this._addSlotButton_Click));
			//
			// _dmxSlotTreeView
			//
			this._dmxSlotTreeView.BackColor = System.Drawing.Color.White;
			this._dmxSlotTreeView.ForeColor = System.Drawing.Color.Black;
			this._dmxSlotTreeView.Location = new System.Drawing.Point(32, 184);
			this._dmxSlotTreeView.Name = StringDecoder.DecryptString(-580160403);
			this._dmxSlotTreeView.SetSelectionColor(System.Drawing.Color.FromArgb(40, 79, 63));
			this._dmxSlotTreeView.Size = new System.Drawing.Size(203, 62);
			this._dmxSlotTreeView.SetStateImageList(null);
			this._dmxSlotTreeView.TabIndex = 18;
			//
			// _dynamicNumberRadioButton
			//
			this._dynamicNumberRadioButton.AutoSize = true;
			this._dynamicNumberRadioButton.Location = new System.Drawing.Point(0, 140);
			this._dynamicNumberRadioButton.Name = StringDecoder.DecryptString(-580160507);
			this._dynamicNumberRadioButton.Size = new System.Drawing.Size(212, 17);
			this._dynamicNumberRadioButton.TabIndex = 17;
			this._dynamicNumberRadioButton.Text = StringDecoder.DecryptString(-580160491);
			this._dynamicNumberRadioButton.UseVisualStyleBackColor = true;
			this._dynamicNumberRadioButton.CheckedChanged += new System.EventHandler(this.OnNeedValue_RadioButtonCheckChanged);
			//
			// _staticNumberRadioButton
			//
			this._staticNumberRadioButton.AutoSize = true;
			this._staticNumberRadioButton.Checked = true;
			this._staticNumberRadioButton.Location = new System.Drawing.Point(1, 53);
			this._staticNumberRadioButton.Name = StringDecoder.DecryptString(-580158524);
			this._staticNumberRadioButton.Size = new System.Drawing.Size(212, 17);
			this._staticNumberRadioButton.TabIndex = 16;
			this._staticNumberRadioButton.TabStop = true;
			this._staticNumberRadioButton.Text = StringDecoder.DecryptString(-580158509);
			this._staticNumberRadioButton.UseVisualStyleBackColor = true;
			this._staticNumberRadioButton.CheckedChanged += new System.EventHandler(this.OnNeedValue_RadioButtonCheckChanged);
			//
			// _dmxNumericUpDown
			//
			this._dmxNumericUpDown.Location = new System.Drawing.Point(159, 79);
			this._dmxNumericUpDown.Maximum = new decimal(new int[] {
			1000,
			0,
			0,
			0});
			this._dmxNumericUpDown.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this._dmxNumericUpDown.Name = StringDecoder.DecryptString(-580158587);
			this._dmxNumericUpDown.Size = new System.Drawing.Size(76, 20);
			this._dmxNumericUpDown.TabIndex = 15;
			this._dmxNumericUpDown.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this._dmxNumericUpDown.ValueChanged += new System.EventHandler(this._dmxNumericUpDown_ValueChanged);
			//
			// _dmxNumberLabel
			//
			this._dmxNumberLabel.AutoSize = true;
			this._dmxNumberLabel.Location = new System.Drawing.Point(29, 81);
			this._dmxNumberLabel.Name = StringDecoder.DecryptString(-580158569);
			this._dmxNumberLabel.Size = new System.Drawing.Size(89, 13);
			this._dmxNumberLabel.TabIndex = 13;
			this._dmxNumberLabel.Text = StringDecoder.DecryptString(-580158553);
			//
			// _channelHeaderLabel
			//
			this._channelHeaderLabel.AutoSize = true;
			this._channelHeaderLabel.Location = new System.Drawing.Point(-3, 0);
			this._channelHeaderLabel.Name = StringDecoder.DecryptString(-580161032);
			this._channelHeaderLabel.Size = new System.Drawing.Size(80, 13);
			this._channelHeaderLabel.TabIndex = 8;
			this._channelHeaderLabel.Text = StringDecoder.DecryptString(-580158543);
			//
			// _titleLabel
			//
			this._titleLabel.AutoSize = true;
			this._titleLabel.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580158645), 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._titleLabel.Location = new System.Drawing.Point(228, 12);
			this._titleLabel.Name = StringDecoder.DecryptString(-580158624);
			this._titleLabel.Size = new System.Drawing.Size(132, 17);
			this._titleLabel.TabIndex = 21;
			this._titleLabel.Text = StringDecoder.DecryptString(-580158606);
			//
			// attributePanel
			//
			this.attributePanel.AutoScroll = true;
			this.attributePanel.Controls.Add(this._levelTrackLabel);
			this.attributePanel.Controls.Add(this._dmxRoboticArrayControl);
			this.attributePanel.Controls.Add(this._attributeButtonsPanel);
			this.attributePanel.Controls.Add(this._rangeChainControl);
			this.attributePanel.Controls.Add(this._rangeChainLabel);
			this.attributePanel.Controls.Add(this._slotsValueLabel);
			this.attributePanel.Controls.Add(this._slotsLabel);
			this.attributePanel.Controls.Add(this._paletteTypeComboBox);
			this.attributePanel.Controls.Add(this._paletteTypeLabel);
			this.attributePanel.Controls.Add(this._tertiaryRangeControl);
			this.attributePanel.Controls.Add(this._secondaryRangeControl);
			this.attributePanel.Controls.Add(this._primaryRangeControl);
			this.attributePanel.Controls.Add(this._tertiaryRangeLabel);
			this.attributePanel.Controls.Add(this._secondaryRangeLabel);
			this.attributePanel.Controls.Add(this._primaryRangeLabel);
			this.attributePanel.Controls.Add(this._linkComboBox);
			this.attributePanel.Controls.Add(this._linkLabel);
			this.attributePanel.Controls.Add(this._typeComboBox);
			this.attributePanel.Controls.Add(this._captionLabel);
			this.attributePanel.Controls.Add(this._typeLabel);
			this.attributePanel.Controls.Add(this._captionTextBox);
			this.attributePanel.Location = new System.Drawing.Point(231, 446);
			this.attributePanel.Name = StringDecoder.DecryptString(-580158711);
			this.attributePanel.Size = new System.Drawing.Size(347, 480);
			this.attributePanel.TabIndex = 22;
			//
			// _levelTrackLabel
			//
			this._levelTrackLabel.AutoSize = true;
			this._levelTrackLabel.Location = new System.Drawing.Point(-2, 234);
			this._levelTrackLabel.Name = StringDecoder.DecryptString(-580158695);
			this._levelTrackLabel.Size = new System.Drawing.Size(43, 13);
			this._levelTrackLabel.TabIndex = 59;
			this._levelTrackLabel.Text = StringDecoder.DecryptString(-580158676);
			//
			// _dmxRoboticArrayControl
			//
			this._dmxRoboticArrayControl.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(40, 79, 63);
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.White;
			this._dmxRoboticArrayControl.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this._dmxRoboticArrayControl.SetColorScheme(ImageGridView.ColorScheme.Green);
			this._dmxRoboticArrayControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this._dmxRoboticArrayControl.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
			dataGridViewCellStyle2.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580158645), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(40, 79, 63);
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this._dmxRoboticArrayControl.DefaultCellStyle = dataGridViewCellStyle2;
			this._dmxRoboticArrayControl.SetImageList(null);
			this._dmxRoboticArrayControl.Location = new System.Drawing.Point(0, 250);
			this._dmxRoboticArrayControl.Name = StringDecoder.DecryptString(-580158659);
			this._dmxRoboticArrayControl.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(255)))), ((int)(((byte)(196)))));
			dataGridViewCellStyle3.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580158645), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this._dmxRoboticArrayControl.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this._dmxRoboticArrayControl.RowHeadersVisible = false;
			dataGridViewCellStyle4.BackColor = System.Drawing.Color.White;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(40, 79, 63);
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.Color.White;
			this._dmxRoboticArrayControl.RowsDefaultCellStyle = dataGridViewCellStyle4;
			this._dmxRoboticArrayControl.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this._dmxRoboticArrayControl.Size = new System.Drawing.Size(320, 220);
			this._dmxRoboticArrayControl.TabIndex = 58;
			//
			// _attributeButtonsPanel
			//
			this._attributeButtonsPanel.Controls.Add(this._deleteAttributeButton);
			this._attributeButtonsPanel.Controls.Add(this._backToChannelButton);
			this._attributeButtonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._attributeButtonsPanel.Location = new System.Drawing.Point(0, 470);
			this._attributeButtonsPanel.Name = StringDecoder.DecryptString(-580158769);
			this._attributeButtonsPanel.Size = new System.Drawing.Size(331, 101);
			this._attributeButtonsPanel.TabIndex = 57;
			//
			// _deleteAttributeButton
			//
			this._deleteAttributeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._deleteAttributeButton.BackColor = System.Drawing.Color.Transparent;
			this._deleteAttributeButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 282, 34));
			this._deleteAttributeButton.SetFocusOnClick(true);
			this._deleteAttributeButton.ForeColor = System.Drawing.Color.Transparent;
			this._deleteAttributeButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
			this._deleteAttributeButton.SetSourceName(String.Empty);
			this._deleteAttributeButton.SetTransparencyKey(System.Drawing.Color.Transparent);
			this._deleteAttributeButton.Location = new System.Drawing.Point(32, 57);
			this._deleteAttributeButton.Name = StringDecoder.DecryptString(-580158756);
			this._deleteAttributeButton.SetExternalToolTip(null);
			this._deleteAttributeButton.Size = new System.Drawing.Size(288, 38);
			this._deleteAttributeButton.TabIndex = 41;
			this._deleteAttributeButton.Text = StringDecoder.DecryptString(-580160236);
			//
			// _backToChannelButton
			//
			this._backToChannelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._backToChannelButton.BackColor = System.Drawing.Color.Transparent;
			this._backToChannelButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 282, 34));
			this._backToChannelButton.SetFocusOnClick(true);
			this._backToChannelButton.ForeColor = System.Drawing.Color.Transparent;
			this._backToChannelButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
			this._backToChannelButton.SetSourceName(String.Empty);
			this._backToChannelButton.SetTransparencyKey(System.Drawing.Color.Transparent);
			this._backToChannelButton.Location = new System.Drawing.Point(32, 13);
			this._backToChannelButton.Name = StringDecoder.DecryptString(-580158730);
			this._backToChannelButton.SetExternalToolTip(null);
			this._backToChannelButton.Size = new System.Drawing.Size(288, 38);
			this._backToChannelButton.TabIndex = 40;
			this._backToChannelButton.Text = StringDecoder.DecryptString(-580158845);
			this._backToChannelButton.AddClickHandler(new System.EventHandler(this._backToChannelButton_Click));
			//
			// _rangeChainControl
			//
			this._rangeChainControl.SetMode(NumericPairControl.EditMode.ModeOne);
			this._rangeChainControl.Location = new System.Drawing.Point(132, 206);
			this._rangeChainControl.SetMaxHighlight(false);
			this._rangeChainControl.SetMinHighlight(false);
			this._rangeChainControl.Name = StringDecoder.DecryptString(-580158812);
			this._rangeChainControl.SetToolTip(null);
			this._rangeChainControl.Size = new System.Drawing.Size(188, 22);
			this._rangeChainControl.TabIndex = 56;
			this._rangeChainControl.AddModeOneClickHandler(new System.EventHandler(this.RangeControl_AddClick));
			this._rangeChainControl.AddModeTwoClickHandler(new System.EventHandler(this.RangeControl_RemoveClick));
			this._rangeChainControl.AddUserChangedHandler(new System.EventHandler(this.RangeControl_UserChanged));
			//
			// _rangeChainLabel
			//
			this._rangeChainLabel.AutoSize = true;
			this._rangeChainLabel.Location = new System.Drawing.Point(-3, 210);
			this._rangeChainLabel.Name = StringDecoder.DecryptString(-580158798);
			this._rangeChainLabel.Size = new System.Drawing.Size(123, 13);
			this._rangeChainLabel.TabIndex = 54;
			this._rangeChainLabel.Text = StringDecoder.DecryptString(-580158912);
			//
			// _slotsValueLabel
			//
			this._slotsValueLabel.AutoEllipsis = true;
			this._slotsValueLabel.BackColor = System.Drawing.Color.DarkGray;
			this._slotsValueLabel.Location = new System.Drawing.Point(159, 182);
			this._slotsValueLabel.Name = StringDecoder.DecryptString(-580158877);
			this._slotsValueLabel.Size = new System.Drawing.Size(161, 21);
			this._slotsValueLabel.TabIndex = 53;
			this._slotsValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._slotsValueLabel.Resize += new System.EventHandler(this.HandleLabelResize);
			//
			// _slotsLabel
			//
			this._slotsLabel.AutoSize = true;
			this._slotsLabel.Location = new System.Drawing.Point(-3, 186);
			this._slotsLabel.Name = StringDecoder.DecryptString(-580158850);
			this._slotsLabel.Size = new System.Drawing.Size(87, 13);
			this._slotsLabel.TabIndex = 52;
			this._slotsLabel.Text = StringDecoder.DecryptString(-580158963);
			//
			// _paletteTypeComboBox
			//
			this._paletteTypeComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this._paletteTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._paletteTypeComboBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
			this._paletteTypeComboBox.FormattingEnabled = true;
			this._paletteTypeComboBox.Location = new System.Drawing.Point(159, 158);
			this._paletteTypeComboBox.Name = StringDecoder.DecryptString(-580158937);
			this._paletteTypeComboBox.Size = new System.Drawing.Size(161, 21);
			this._paletteTypeComboBox.TabIndex = 50;
			//
			// _paletteTypeLabel
			//
			this._paletteTypeLabel.AutoSize = true;
			this._paletteTypeLabel.Location = new System.Drawing.Point(-3, 161);
			this._paletteTypeLabel.Name = StringDecoder.DecryptString(-580158923);
			this._paletteTypeLabel.Size = new System.Drawing.Size(70, 13);
			this._paletteTypeLabel.TabIndex = 51;
			this._paletteTypeLabel.Text = StringDecoder.DecryptString(-580159036);
			//
			// _tertiaryRangeControl
			//
			this._tertiaryRangeControl.Location = new System.Drawing.Point(159, 132);
			this._tertiaryRangeControl.SetMaxHighlight(false);
			this._tertiaryRangeControl.SetMinHighlight(false);
			this._tertiaryRangeControl.Name = StringDecoder.DecryptString(-580159024);
			this._tertiaryRangeControl.SetToolTip(null);
			this._tertiaryRangeControl.Size = new System.Drawing.Size(161, 20);
			this._tertiaryRangeControl.TabIndex = 49;
			this._tertiaryRangeControl.AddUserChangedHandler(new System.EventHandler(this.RangeControl_UserChanged));
			//
			// _secondaryRangeControl
			//
			this._secondaryRangeControl.Location = new System.Drawing.Point(159, 106);
			this._secondaryRangeControl.SetMaxHighlight(false);
			this._secondaryRangeControl.SetMinHighlight(false);
			this._secondaryRangeControl.Name = StringDecoder.DecryptString(-580159008);
			this._secondaryRangeControl.SetToolTip(null);
			this._secondaryRangeControl.Size = new System.Drawing.Size(161, 20);
			this._secondaryRangeControl.TabIndex = 48;
			this._secondaryRangeControl.AddUserChangedHandler(new System.EventHandler(this.RangeControl_UserChanged));
			//
			// _primaryRangeControl
			//
			this._primaryRangeControl.Location = new System.Drawing.Point(159, 80);
			this._primaryRangeControl.SetMaxHighlight(false);
			this._primaryRangeControl.SetMinHighlight(false);
			this._primaryRangeControl.Name = StringDecoder.DecryptString(-580158992);
			this._primaryRangeControl.SetToolTip(null);
			this._primaryRangeControl.Size = new System.Drawing.Size(161, 20);
			this._primaryRangeControl.TabIndex = 47;
			this._primaryRangeControl.AddUserChangedHandler(new System.EventHandler(this.RangeControl_UserChanged));
			//
			// _tertiaryRangeLabel
			//
			this._tertiaryRangeLabel.AutoSize = true;
			this._tertiaryRangeLabel.Location = new System.Drawing.Point(-3, 134);
			this._tertiaryRangeLabel.Name = StringDecoder.DecryptString(-580159104);
			this._tertiaryRangeLabel.Size = new System.Drawing.Size(100, 13);
			this._tertiaryRangeLabel.TabIndex = 35;
			this._tertiaryRangeLabel.Text = StringDecoder.DecryptString(-580159088);
			//
			// _secondaryRangeLabel
			//
			this._secondaryRangeLabel.AutoSize = true;
			this._secondaryRangeLabel.Location = new System.Drawing.Point(-3, 108);
			this._secondaryRangeLabel.Name = StringDecoder.DecryptString(-580159064);
			this._secondaryRangeLabel.Size = new System.Drawing.Size(118, 13);
			this._secondaryRangeLabel.TabIndex = 31;
			this._secondaryRangeLabel.Text = StringDecoder.DecryptString(-580159048);
			//
			// _primaryRangeLabel
			//
			this._primaryRangeLabel.AutoSize = true;
			this._primaryRangeLabel.Location = new System.Drawing.Point(-3, 82);
			this._primaryRangeLabel.Name = StringDecoder.DecryptString(-580159139);
			this._primaryRangeLabel.Size = new System.Drawing.Size(69, 13);
			this._primaryRangeLabel.TabIndex = 27;
			this._primaryRangeLabel.Text = StringDecoder.DecryptString(-580159123);
			//
			// _linkComboBox
			//
			this._linkComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this._linkComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._linkComboBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
			this._linkComboBox.FormattingEnabled = true;
			this._linkComboBox.Location = new System.Drawing.Point(159, 53);
			this._linkComboBox.Name = StringDecoder.DecryptString(-580159108);
			this._linkComboBox.Size = new System.Drawing.Size(161, 21);
			this._linkComboBox.TabIndex = 45;
			this._linkComboBox.AddSelectionChanged(new System.EventHandler(this._linkComboBox_SelectionChanged));
			//
			// _linkLabel
			//
			this._linkLabel.AutoSize = true;
			this._linkLabel.Location = new System.Drawing.Point(-3, 56);
			this._linkLabel.Name = StringDecoder.DecryptString(-580159219);
			this._linkLabel.Size = new System.Drawing.Size(29, 13);
			this._linkLabel.TabIndex = 46;
			this._linkLabel.Text = StringDecoder.DecryptString(-580159201);
			//
			// _typeComboBox
			//
			this._typeComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this._typeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._typeComboBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
			this._typeComboBox.FormattingEnabled = true;
			this._typeComboBox.Location = new System.Drawing.Point(159, 0);
			this._typeComboBox.Name = StringDecoder.DecryptString(-580159197);
			this._typeComboBox.Size = new System.Drawing.Size(161, 21);
			this._typeComboBox.TabIndex = 40;
			this._typeComboBox.AddSelectionChanged(new System.EventHandler(this._typeComboBox_SelectionChanged));
			//
			// _captionLabel
			//
			this._captionLabel.AutoSize = true;
			this._captionLabel.Location = new System.Drawing.Point(-3, 30);
			this._captionLabel.Name = StringDecoder.DecryptString(-580159180);
			this._captionLabel.Size = new System.Drawing.Size(67, 13);
			this._captionLabel.TabIndex = 43;
			this._captionLabel.Text = StringDecoder.DecryptString(-580159281);
			//
			// _typeLabel
			//
			this._typeLabel.AutoSize = true;
			this._typeLabel.Location = new System.Drawing.Point(-3, 3);
			this._typeLabel.Name = StringDecoder.DecryptString(-580159269);
			this._typeLabel.Size = new System.Drawing.Size(70, 13);
			this._typeLabel.TabIndex = 41;
			this._typeLabel.Text = StringDecoder.DecryptString(-580159251);
			//
			// _captionTextBox
			//
			this._captionTextBox.Location = new System.Drawing.Point(159, 27);
			this._captionTextBox.Name = StringDecoder.DecryptString(-580159239);
			this._captionTextBox.Size = new System.Drawing.Size(161, 20);
			this._captionTextBox.TabIndex = 42;
			this._captionTextBox.TextChanged += new System.EventHandler(this._captionTextBox_TextChanged);
			//
			// panel5
			//
			this.panel5.Controls.Add(this._frameIconPictureBox);
			this.panel5.Controls.Add(this._frameNameLabel);
			this.panel5.Controls.Add(this._addChannelButton);
			this.panel5.Location = new System.Drawing.Point(231, 932);
			this.panel5.Name = StringDecoder.DecryptString(-580159340);
			this.panel5.Size = new System.Drawing.Size(347, 67);
			this.panel5.TabIndex = 23;
			//
			// _frameIconPictureBox
			//
			this._frameIconPictureBox.Location = new System.Drawing.Point(32, 3);
			this._frameIconPictureBox.Name = StringDecoder.DecryptString(-580159326);
			this._frameIconPictureBox.Size = new System.Drawing.Size(16, 16);
			this._frameIconPictureBox.TabIndex = 25;
			this._frameIconPictureBox.TabStop = false;
			//
			// _frameNameLabel
			//
			this._frameNameLabel.AutoSize = true;
			this._frameNameLabel.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580158645), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._frameNameLabel.Location = new System.Drawing.Point(48, 5);
			this._frameNameLabel.Name = StringDecoder.DecryptString(-580159298);
			this._frameNameLabel.Size = new System.Drawing.Size(52, 13);
			this._frameNameLabel.TabIndex = 24;
			this._frameNameLabel.Text = StringDecoder.DecryptString(-580159415);
			//
			// _addChannelButton
			//
			this._addChannelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._addChannelButton.BackColor = System.Drawing.Color.Transparent;
			this._addChannelButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 282, 34));
			this._addChannelButton.SetFocusOnClick(true);
			this._addChannelButton.ForeColor = System.Drawing.Color.Transparent;
			this._addChannelButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
			this._addChannelButton.SetSourceName(String.Empty);
			this._addChannelButton.SetTransparencyKey(System.Drawing.Color.Transparent);
			this._addChannelButton.Location = new System.Drawing.Point(32, 29);
			this._addChannelButton.Name = StringDecoder.DecryptString(-580159396);
			this._addChannelButton.SetExternalToolTip(null);
			this._addChannelButton.Size = new System.Drawing.Size(288, 38);
			this._addChannelButton.TabIndex = 23;
			this._addChannelButton.Text = StringDecoder.DecryptString(-580159372);
			this._addChannelButton.AddClickHandler(new System.EventHandler(this._addChannelButton_Click));
			//
			// fixture_model_treeview
			//
			this.fixture_model_treeview.BackColor = System.Drawing.Color.White;
			this.fixture_model_treeview.Dock = System.Windows.Forms.DockStyle.Left;
			this.fixture_model_treeview.ForeColor = System.Drawing.Color.Black;
			this.fixture_model_treeview.HideSelection = false;
			this.fixture_model_treeview.ItemHeight = 18;
			this.fixture_model_treeview.Location = new System.Drawing.Point(0, 0);
			this.fixture_model_treeview.Margin = new System.Windows.Forms.Padding(0);
			this.fixture_model_treeview.Name = StringDecoder.DecryptString(-580161191);
			this.fixture_model_treeview.SetSelectionColor(System.Drawing.Color.FromArgb(40, 79, 63));
			this.fixture_model_treeview.Size = new System.Drawing.Size(222, 1013);
			this.fixture_model_treeview.SetStateImageList(null);
			this.fixture_model_treeview.TabIndex = 5;
			this.fixture_model_treeview.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.fixture_model_treeview_AfterSelect);
			this.fixture_model_treeview.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.fixture_model_treeview_ItemDrag);
			//
			// AttributesPanel
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.panel5);
			this.Controls.Add(this.attributePanel);
			this.Controls.Add(this._titleLabel);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.fixture_model_treeview);
			this.Name = StringDecoder.DecryptString(-580159458);
			this.Size = new System.Drawing.Size(578, 1013);
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._dmxNumericUpDown)).EndInit();
			this.attributePanel.ResumeLayout(false);
			this.attributePanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._dmxRoboticArrayControl)).EndInit();
			this._attributeButtonsPanel.ResumeLayout(false);
			this.panel5.ResumeLayout(false);
			this.panel5.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._frameIconPictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Edits the channel label and title through a dialog. When the add-channel placeholder is
		/// selected, it also creates the channel, gives it a frame, inserts its tree node and lets
		/// the user pick attributes for it. Otherwise it renames and renumbers the existing
		/// channel.
		/// </summary>
		private void _editChannelButton_Click(object sender, EventArgs e)
		{
			// Works on copies, so a cancelled dialog leaves the fields as they were.
			string label = _channelLabel;
			string title = _channelTitle;
			if (InputDialog.ShowInputDialog(ref label, ref title) == DialogResult.OK)
			{
				_channelLabel = label;
				_channelTitle = title;
				UpdateChannelNameLabel();

				bool isNewChannel = false;
				// The placeholder node stands for a channel that does not exist yet. In that case
				// a new channel object is created; otherwise the edited one is only renamed.
				if (fixture_model_treeview.SelectedNode.Name == StringDecoder.DecryptString(-580157672))
				{
					_editChannelLevel = new TextMessage(_channelTitle);
					isNewChannel = true;
				}
				else
				{
					_editChannelLevel.SetTitle(_channelTitle);
				}

				_editChannelLevel.SetLabel(_channelLabel);
				if (_staticNumberRadioButton.Checked)
				{
					// The up-down control counts from 1 while Index counts from 0. Index -1 marks
					// a dynamic slot.
					_editChannelLevel.Index = (int)_dmxNumericUpDown.Value - 1;
				}
				else
				{
					_editChannelLevel.Index = -1;
				}

				if (isNewChannel)
				{
					// The placeholder's parent is a root node whose Tag LoadFixtureModel set to
					// the frame kind.
					AttributeGroup.PaletteFrameKind palFrm = (AttributeGroup.PaletteFrameKind)fixture_model_treeview.SelectedNode.Parent.Tag;
					// The node just above the placeholder, if there is one, is the last channel of
					// this frame group.
					TreeNode prevNode = fixture_model_treeview.SelectedNode.PrevNode;
					AttributeGroup frame = null;
					if (prevNode != null)
					{
						Channel prevChannel = prevNode.Tag as Channel;
						// A new channel on the same slot as the channel just above it shares that
						// channel's frame, so only a change of slot creates a new frame.
						if (prevChannel.Index == _editChannelLevel.Index)
						{
							frame = prevChannel.GetSource();
						}
					}
					if (frame == null)
					{
						frame = new AttributeGroup(m_Fixt, palFrm.ToString());
					}
					// Register the frame, attach the channel to it and add it to the document
					// before any attributes from the dialog are attached. AttachAttribute reaches
					// the frame through the channel's source.
					m_Fixt.GetNodeEntries().Add(frame);
					_editChannelLevel.SetSource(frame);
					m_Fixt.AddElement(_editChannelLevel);
					frame.AddSource(_editChannelLevel);

					string dmxNumber;
					// Inserts the channel node before the placeholder, with its own add-attribute
					// placeholder. Selecting the new node rebuilds the panel for it through
					// AfterSelect.
					TreeNode newParentNode = CreateDMXNode(_editChannelLevel, palFrm, out dmxNumber);
					fixture_model_treeview.SelectedNode = newParentNode;

					ArrayList rows;
					// Each row chosen in the dialog becomes an attribute on the new channel node.
					// Cancelling leaves the channel without attributes.
					if (FixtureBrowserDialog.ShowFixtureDialog(_channelTitle, this, out rows) == DialogResult.OK)
					{
						// From each ClipInfo, category picks the attribute type, sortOrder becomes
						// the caption and weight becomes the default value.
						foreach (ClipInfo row in rows)
						{
							AttributeEditorBase attribute = ShowDocument.CreateShape(row.category);
							attribute.SetCaption(row.sortOrder);
							attribute.defaultValue = row.weight;

							AttachAttribute(attribute, newParentNode);
						}
					}
				}
				else
				{
					// For an existing channel, only the node text is refreshed to show the new
					// label and number.
					UpdateSelectedChannelText();
				}
			}
		}

		/// <summary>
		/// Changes only the slot list shown on screen. Nothing here writes the removal to the
		/// channel.
		/// </summary>
		private void _removeSlotButton_Click(object sender, EventArgs e)
		{
			if (_dmxSlotTreeView.SelectedNode != null)
			{
				_dmxSlotTreeView.Nodes.Remove(_dmxSlotTreeView.SelectedNode);
			}
		}

		/// <summary>
		/// Keeps the channel's zero-based index in step with the one-based up-down value; for
		/// example, 12 stores 11. The handler also fires when InitializeChannelLevel sets the
		/// value, which writes back the same index.
		/// </summary>
		private void _dmxNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			if (_editChannelLevel != null)
			{
				_editChannelLevel.Index = (int)_dmxNumericUpDown.Value - 1;
			}
			_linksValueLabel.Text = GetDMXDisplayInfo();
			UpdateSelectedChannelText();
		}

		/// <summary>
		/// From an attribute node, selects its channel node, which rebuilds the channel panel
		/// through AfterSelect.
		/// </summary>
		private void _backToChannelButton_Click(object sender, EventArgs e)
		{
			if (fixture_model_treeview.SelectedNode != null)
			{
				fixture_model_treeview.SelectedNode = fixture_model_treeview.SelectedNode.Parent;
			}
		}

		/// <summary>
		/// Handles a type choice in the attribute panel. With an attribute loaded, it replaces that
		/// attribute with one of the new type after confirmation. With the placeholder selected, it
		/// creates an attribute of the chosen type and attaches it to the channel.
		/// </summary>
		private void _typeComboBox_SelectionChanged(object sender, EventArgs e)
		{
			ListItem item = _typeComboBox.SelectedItem as ListItem;
			if (item == null)
			{
				return;
			}

			string type = item.Tag.ToString();
			AttributeGroup frame = null;
			// Only one type key looks up the channel's frame. For every other type, frame stays
			// null when the attribute is created.
			if (type == StringDecoder.DecryptString(-580159948))
			{
				TreeNode channelNode = fixture_model_treeview.SelectedNode;
				// Climb from the selected node to its channel node. The loop stops at a root
				// instead of running past it.
				for (; !(channelNode.Tag is Channel); channelNode = channelNode.Parent)
				{
					if (channelNode.Parent == null)
					{
						break;
					}
				}
				if (channelNode != null)
				{
					frame = ((Channel)channelNode.Tag).GetSource();
				}
			}

			if (_editAttribute != null)
			{
				// Any answer other than No goes on to the replacement.
				MessageDialog.MessageResult result = MessageDialog.ShowMessage(StringDecoder.DecryptString(-580157920), StringDecoder.DecryptString(-580158130), StringDecoder.DecryptString(-580158109), StringDecoder.DecryptString(-580158103), String.Empty, MessageDialog.IconKind.Question);
				if (result == MessageDialog.MessageResult.No)
				{
					// If the user declines the type change, the combo is set back to the current
					// attribute's type and nothing is replaced.
					int index = _typeComboBox.FindItemIndex(GetAttributeImageKey(_editAttribute));
					_typeComboBox.SelectedIndex = index;
					return;
				}

				// The replacement takes the old attribute's place in the document. The tree node
				// and the panel are then rebuilt from the replacement.
				AttributeEditorBase replacement = ShowDocument.CreateShapeOfTag(type, frame);
				_editAttribute.GetDocument().ReplaceElement(_editAttribute, replacement, true);
				RefreshSelectedAttributeNode();
				InitializeAttribute(replacement);
				return;
			}

			AttributeEditorBase attribute = ShowDocument.CreateShapeOfTag(type, frame);
			// With no attribute selected, the selection is the placeholder node, so the new
			// attribute is attached to its parent channel.
			TreeNode newTreeNode = AttachAttribute(attribute, fixture_model_treeview.SelectedNode.Parent);
			fixture_model_treeview.SelectedNode = newTreeNode;
		}

		/// <summary>
		/// Writes each keystroke to the attribute caption. An empty caption gives the box the error
		/// colour, and the tree node is rebuilt so its text follows the caption.
		/// </summary>
		private void _captionTextBox_TextChanged(object sender, EventArgs e)
		{
			if (_editAttribute != null)
			{
				_editAttribute.SetCaption(_captionTextBox.Text);
				SetColor(_captionTextBox, _editAttribute.GetCaption() == String.Empty);
				RefreshSelectedAttributeNode();
			}
		}

		private void _paletteTypeComboBox_SelectionChanged(object sender, EventArgs e)
		{
			// Acts only for a SequencePlayer attribute. For any other node tag it returns at once.
			SequencePlayer player = fixture_model_treeview.SelectedNode.Tag as SequencePlayer;
			if (player == null)
			{
				return;
			}

			LevelTrack track = (LevelTrack)player.GetDocument().GetItems()[player.GetFrameIndex()];
			// The item text is parsed as a __palType name, so the combo items must be names of
			// that enum or Enum.Parse throws. The grid is then reloaded from the updated track.
			track.SetPaletteType((__palType)Enum.Parse(typeof(__palType), _paletteTypeComboBox.SelectedItem.ToString()));
			_dmxRoboticArrayControl.LoadData(track);
		}

		/// <summary>
		/// Each type item has display text, an icon from form_icons and a Tag key. The Tag key is
		/// what CreateShapeOfTag receives and what ShowAttributeTypeControls matches against its
		/// layout table.
		/// </summary>
		private void LoadTypeComboBoxes()
		{
			_typeComboBox.Items.Clear();
			_typeComboBox.Items.Add(new ListItem(StringDecoder.DecryptString(-580159448), form_icons.Images[StringDecoder.DecryptString(-580159875)], StringDecoder.DecryptString(-580159875)));
			_typeComboBox.Items.Add(new ListItem(StringDecoder.DecryptString(-580159997), form_icons.Images[StringDecoder.DecryptString(-580159997)], StringDecoder.DecryptString(-580159997)));
			_typeComboBox.Items.Add(new ListItem(StringDecoder.DecryptString(-580159429), form_icons.Images[StringDecoder.DecryptString(-580159978)], StringDecoder.DecryptString(-580159978)));
			_typeComboBox.Items.Add(new ListItem(StringDecoder.DecryptString(-580157496), form_icons.Images[StringDecoder.DecryptString(-580159963)], StringDecoder.DecryptString(-580159963)));
			_typeComboBox.Items.Add(new ListItem(StringDecoder.DecryptString(-580159948), form_icons.Images[StringDecoder.DecryptString(-580159948)], StringDecoder.DecryptString(-580159948)));
			_typeComboBox.Items.Add(new ListItem(StringDecoder.DecryptString(-580157467), form_icons.Images[StringDecoder.DecryptString(-580160058)], StringDecoder.DecryptString(-580160058)));
			_typeComboBox.Items.Add(new ListItem(StringDecoder.DecryptString(-580157447), form_icons.Images[StringDecoder.DecryptString(-580160036)], StringDecoder.DecryptString(-580160036)));
			_typeComboBox.Items.Add(new ListItem(StringDecoder.DecryptString(-580157548), form_icons.Images[StringDecoder.DecryptString(-580160023)], StringDecoder.DecryptString(-580160023)));
			_typeComboBox.Items.Add(new ListItem(StringDecoder.DecryptString(-580160007), form_icons.Images[StringDecoder.DecryptString(-580160007)], StringDecoder.DecryptString(-580160007)));

			// Palette items are plain strings. InitializeAttribute selects one by the track's
			// __palType integer value, so the item order has to follow the enum order.
			_paletteTypeComboBox.Items.Clear();
			_paletteTypeComboBox.Items.Add(StringDecoder.DecryptString(-580157535));
			_paletteTypeComboBox.Items.Add(StringDecoder.DecryptString(-580157516));
		}

		/// <summary>
		/// Chooses the visible panel by tree depth: level 0 is a frame group, level 1 a channel or
		/// the add-channel placeholder, and level 2 an attribute or the add-attribute placeholder.
		/// Placeholders have no Tag, so the cast passes null, which the Initialize methods treat as
		/// a new item.
		/// </summary>
		private void InitAttributePanel()
		{
			if (this.fixture_model_treeview.SelectedNode == null)
			{
				this.panel3.Visible = false;
				this.attributePanel.Visible = false;
				this.panel5.Visible = false;
				return;
			}

			// Cleared before each layout. Only the level-track layout sets it again.
			_showingLevelTrack = false;

			switch (this.fixture_model_treeview.SelectedNode.Level)
			{
				case 0:
					this.panel5.Visible = true;
					this.panel3.Visible = false;
					this.attributePanel.Visible = false;
					UpdateCurrentFixtureTypeIcon();
					break;

				case 1:
					this.panel3.Visible = true;
					this.attributePanel.Visible = false;
					this.panel5.Visible = false;
					InitializeChannelLevel((Channel)fixture_model_treeview.SelectedNode.Tag);
					break;

				case 2:
					this.attributePanel.Visible = true;
					this.panel3.Visible = false;
					this.panel5.Visible = false;
					InitializeAttribute((AttributeEditorBase)fixture_model_treeview.SelectedNode.Tag);
					break;
			}
		}

		/// <summary>
		/// Rebuilds the selected attribute node's text, icon and tag in place. It takes the
		/// attribute from the channel's layer list at the node's position, so the node shows
		/// whatever that list now holds there.
		/// </summary>
		private void RefreshSelectedAttributeNode()
		{
			if (fixture_model_treeview.SelectedNode.Level == 2)
			{
				AttributeEditorBase attribute = (AttributeEditorBase)fixture_model_treeview.SelectedNode.Tag;
				int index = fixture_model_treeview.SelectedNode.Index;
				// The node index is used to look up the channel's layer. Nothing is refreshed when
				// the index is past the layer count.
				if (index >= attribute.GetBoundTarget().GetLayers().Count)
				{
					return;
				}

				if (fixture_model_treeview.SelectedNode is AttributeTreeNode)
				{
					CreateAttributeNode((AttributeTreeNode)fixture_model_treeview.SelectedNode, (AttributeEditorBase)attribute.GetBoundTarget().GetLayers()[index]);
				}
			}
		}

		/// <summary>
		/// Lays out the attribute panel for the selected type key. It removes added chain rows,
		/// puts the type row at row 0, then places or hides each label with its paired control and
		/// sizes the panel to the lowest control shown.
		/// </summary>
		private void ShowAttributeTypeControls()
		{
			ListItem item = _typeComboBox.SelectedItem as ListItem;
			string type = String.Empty;
			if (item != null)
			{
				type = item.Tag.ToString();
			}

			ClearAttributePanelControls();
			_showingLevelTrack = false;
			SetLabel(_typeLabel, 0);

			string[] types = new string[]
			{
				StringDecoder.DecryptString(-580159875),
				StringDecoder.DecryptString(-580159997),
				StringDecoder.DecryptString(-580159978),
				StringDecoder.DecryptString(-580159963),
				StringDecoder.DecryptString(-580159948),
				StringDecoder.DecryptString(-580160036),
				StringDecoder.DecryptString(-580160023),
				StringDecoder.DecryptString(-580160007)
			};

			// The position in this array picks the layout. It is not the combo index, because one
			// type in the combo has no entry here and so falls through to the layout that hides
			// every control.
			switch (Array.IndexOf(types, type))
			{
				case 0:
					SetLabel(_captionLabel, 1);
					SetLabel(_slotsLabel, 2);
					SetLabel(_primaryRangeLabel, 3);
					SetLabel(_rangeChainLabel, 4);
					ResizeAttributePanel(_rangeChainControl);
					SetLabel(_linkLabel, -1);
					SetLabel(_secondaryRangeLabel, -1);
					SetLabel(_tertiaryRangeLabel, -1);
					SetLabel(_paletteTypeLabel, -1);
					// The number passed to SetLabel and LoadAttributeTypeTable is a row in steps
					// of 27 pixels. Any negative value hides the control.
					LoadAttributeTypeTable(-1);
					_captionLabel.Text = StringDecoder.DecryptString(-580159281);
					_primaryRangeLabel.Text = StringDecoder.DecryptString(-580159123);
					_rangeChainLabel.Text = StringDecoder.DecryptString(-580158912);
					return;

				case 1:
					SetLabel(_captionLabel, 1);
					SetLabel(_slotsLabel, 2);
					SetLabel(_primaryRangeLabel, 3);
					ResizeAttributePanel(_primaryRangeControl);
					SetLabel(_linkLabel, -1);
					SetLabel(_secondaryRangeLabel, -1);
					SetLabel(_tertiaryRangeLabel, -1);
					SetLabel(_paletteTypeLabel, -1);
					SetLabel(_rangeChainLabel, -1);
					LoadAttributeTypeTable(-1);
					_captionLabel.Text = StringDecoder.DecryptString(-580159281);
					_primaryRangeLabel.Text = StringDecoder.DecryptString(-580159123);
					return;

				case 2:
					SetLabel(_captionLabel, 1);
					SetLabel(_slotsLabel, 2);
					SetLabel(_primaryRangeLabel, 3);
					SetLabel(_secondaryRangeLabel, 4);
					ResizeAttributePanel(_secondaryRangeControl);
					SetLabel(_linkLabel, -1);
					SetLabel(_tertiaryRangeLabel, -1);
					SetLabel(_paletteTypeLabel, -1);
					SetLabel(_rangeChainLabel, -1);
					LoadAttributeTypeTable(-1);
					_captionLabel.Text = StringDecoder.DecryptString(-580159281);
					_primaryRangeLabel.Text = StringDecoder.DecryptString(-580157511);
					return;

				// In this layout the tertiary pair (row 4) sits above the secondary pair (row 5),
				// and the chain starts at row 6.
				case 3:
					SetLabel(_captionLabel, 1);
					SetLabel(_slotsLabel, 2);
					SetLabel(_primaryRangeLabel, 3);
					SetLabel(_tertiaryRangeLabel, 4);
					SetLabel(_secondaryRangeLabel, 5);
					SetLabel(_rangeChainLabel, 6);
					ResizeAttributePanel(_rangeChainControl);
					SetLabel(_linkLabel, -1);
					SetLabel(_paletteTypeLabel, -1);
					LoadAttributeTypeTable(-1);
					_captionLabel.Text = StringDecoder.DecryptString(-580159281);
					_primaryRangeLabel.Text = StringDecoder.DecryptString(-580157511);
					_rangeChainLabel.Text = StringDecoder.DecryptString(-580157602);
					return;

				// Level-track layout: the palette type and slots sit above one range, and the grid
				// starts at row 5, which is 135 pixels. _showingLevelTrack hands the sizing to
				// OnResize.
				case 4:
					_showingLevelTrack = true;
					SetLabel(_captionLabel, 1);
					SetLabel(_paletteTypeLabel, 2);
					SetLabel(_slotsLabel, 3);
					SetLabel(_primaryRangeLabel, 4);
					LoadAttributeTypeTable(5);
					ResizeAttributePanel(_dmxRoboticArrayControl);
					SetLabel(_linkLabel, -1);
					SetLabel(_secondaryRangeLabel, -1);
					SetLabel(_tertiaryRangeLabel, -1);
					SetLabel(_rangeChainLabel, -1);
					_captionLabel.Text = StringDecoder.DecryptString(-580157574);
					_primaryRangeLabel.Text = StringDecoder.DecryptString(-580159123);
					return;

				// Both link types use the same arrangement, with the link combo in the row that
				// the caption uses elsewhere.
				case 5:
				case 6:
					SetLabel(_linkLabel, 1);
					SetLabel(_slotsLabel, 2);
					SetLabel(_primaryRangeLabel, 3);
					ResizeAttributePanel(_primaryRangeControl);
					SetLabel(_captionLabel, -1);
					SetLabel(_secondaryRangeLabel, -1);
					SetLabel(_tertiaryRangeLabel, -1);
					SetLabel(_paletteTypeLabel, -1);
					SetLabel(_rangeChainLabel, -1);
					LoadAttributeTypeTable(-1);
					_primaryRangeLabel.Text = StringDecoder.DecryptString(-580159123);
					return;

				// Caption only. With no bottom control, ResizeAttributePanel gives the panel the
				// 200-pixel default plus the button strip.
				case 7:
					SetLabel(_captionLabel, 1);
					ResizeAttributePanel(null);
					SetLabel(_linkLabel, -1);
					SetLabel(_primaryRangeLabel, -1);
					SetLabel(_secondaryRangeLabel, -1);
					SetLabel(_tertiaryRangeLabel, -1);
					SetLabel(_paletteTypeLabel, -1);
					SetLabel(_slotsLabel, -1);
					SetLabel(_rangeChainLabel, -1);
					LoadAttributeTypeTable(-1);
					_captionLabel.Text = StringDecoder.DecryptString(-580159281);
					return;
			}

			// Reached when the key matches no entry, including the empty key used when nothing is
			// selected. Everything except the type row is hidden.
			SetLabel(_captionLabel, -1);
			SetLabel(_linkLabel, -1);
			SetLabel(_primaryRangeLabel, -1);
			SetLabel(_secondaryRangeLabel, -1);
			SetLabel(_tertiaryRangeLabel, -1);
			SetLabel(_paletteTypeLabel, -1);
			SetLabel(_slotsLabel, -1);
			SetLabel(_rangeChainLabel, -1);
			LoadAttributeTypeTable(-1);
			ResizeAttributePanel(null);
		}

		/// <summary>
		/// Prepares the panel for a new layout. It removes the chain rows added at runtime, hides
		/// range captions left from earlier overlap results, and resets the fixed chain row.
		/// </summary>
		private void ClearAttributePanelControls()
		{
			// Removing at i shifts the later controls down, so i is stepped back so the next
			// control is not skipped.
			for (int i = 0; i < attributePanel.Controls.Count; i++)
			{
				Control ctrl = attributePanel.Controls[i];
				// Controls added by AddRangeControl carry this name prefix. That is how the extra
				// chain rows are told apart from designer controls.
				if (ctrl.Name.StartsWith(StringDecoder.DecryptString(-580157674)))
				{
					attributePanel.Controls.RemoveAt(i);
					i--;
				}
				else if (ctrl is NumericPairControl)
				{
					((NumericPairControl)ctrl).SetCaptionVisible(false);
				}
			}

			// AddRangeControl may have switched the fixed chain row to ModeTwo. ModeOne is its
			// state when no rows follow it.
			_rangeChainControl.SetMode(NumericPairControl.EditMode.ModeOne);
		}

		/// <summary>
		/// Shows the name and icon of the root node above the selection. The icon is looked up in
		/// form_icons by that node's image key.
		/// </summary>
		private void UpdateCurrentFixtureTypeIcon()
		{
			if (fixture_model_treeview.SelectedNode == null)
			{
				_frameNameLabel.Text = String.Empty;
				_frameIconPictureBox.Image = null;
				return;
			}

			TreeNode selectedNode = fixture_model_treeview.SelectedNode;
			while (selectedNode.Parent != null)
			{
				selectedNode = selectedNode.Parent;
			}

			_frameNameLabel.Text = selectedNode.Text;
			_frameIconPictureBox.Image = form_icons.Images[selectedNode.ImageKey];
		}

		/// <summary>
		/// Selects the add-channel placeholder of the selection's frame group, found by its node
		/// key. AfterSelect then shows an empty channel panel for a new channel.
		/// </summary>
		private void SelectNewChannelNode()
		{
			if (fixture_model_treeview.SelectedNode != null)
			{
				TreeNode rootNode = fixture_model_treeview.SelectedNode;
				while (rootNode.Parent != null)
				{
					rootNode = rootNode.Parent;
				}

				fixture_model_treeview.SelectedNode = rootNode.Nodes[StringDecoder.DecryptString(-580157672)];
			}
		}

		/// <summary>
		/// Walks up to the channel node and selects its add-attribute placeholder. Starting from
		/// the add-channel placeholder, the walk reaches a root node and returns without selecting
		/// anything.
		/// </summary>
		private void SelectNewAttributeNode()
		{
			if (fixture_model_treeview.SelectedNode != null)
			{
				TreeNode channelNode = fixture_model_treeview.SelectedNode;
				while (!(channelNode.Tag is Channel))
				{
					channelNode = channelNode.Parent;
					if (channelNode.Parent == null)
					{
						return;
					}
				}

				fixture_model_treeview.SelectedNode = channelNode.Nodes[StringDecoder.DecryptString(-580157652)];
			}
		}

		/// <summary>
		/// Stores the document, rebuilds the empty tree, and then adds a node for each of the
		/// document's channels.
		/// </summary>
		public void SetEditFixture(ShowDocument fixt)
		{
			m_Fixt = fixt;
			LoadFixtureModel();
			LoadDMXArray();
		}

		private void InitFormIconsIndex()
		{
			_form_icons_index = form_icons.Images.Count;
		}

		/// <summary>
		/// Rebuilds the root nodes, one per PaletteEntry in array order. Each is keyed by its frame
		/// kind name, tagged with the kind, and given an add-channel placeholder as its only child.
		/// CreateDMXNode relies on this order.
		/// </summary>
		private void LoadFixtureModel()
		{
			this.fixture_model_treeview.Nodes.Clear();

			for (int i = 0; i < PaletteEntry.Entries.Length; i++)
			{
				PaletteEntry entry = PaletteEntry.Entries[i];
				string name = Enum.GetName(typeof(AttributeGroup.PaletteFrameKind), entry.form);
				AttributeTreeNode node = new AttributeTreeNode(name, entry.label + StringDecoder.DecryptString(-580157636), entry.image);
				node.Tag = entry.form;

				this.fixture_model_treeview.Nodes.Add(node);

				node.Nodes.Add(new AttributeTreeNode(StringDecoder.DecryptString(-580157672), StringDecoder.DecryptString(-580157738), StringDecoder.DecryptString(-580159826)));
			}
		}

		/// <summary>
		/// Rewrites each root node's text so it includes the document's attribute count for that
		/// frame. It needs m_Fixt and root nodes keyed as in LoadFixtureModel.
		/// </summary>
		private void UpdateFixtureModelNumbers()
		{
			for (int i = 0; i < PaletteEntry.Entries.Length; i++)
			{
				PaletteEntry entry = PaletteEntry.Entries[i];
				this.fixture_model_treeview.Nodes[Enum.GetName(typeof(AttributeGroup.PaletteFrameKind), entry.form)].Text = entry.label + StringDecoder.DecryptString(-580159724) + m_Fixt.CountAttributesInFrame(entry.form).ToString() + StringDecoder.DecryptString(-580157716);
			}
		}

		/// <summary>
		/// Builds the channel node text: the display name plus the numbered slot, or plus a fixed
		/// marker for a dynamic channel. For example, if the base's value is 1, Index 4 shows as 5.
		/// </summary>
		private string GetDMXNumber(Channel channel)
		{
			string dmxNum = channel.GetDisplayName();
			if (channel.Index >= 0)
			{
				// Index is stored zero-based. The user-chosen numbering base is added only for
				// display.
				dmxNum += StringDecoder.DecryptString(-580157703) + (channel.Index + (int)_channel_number).ToString();
			}
			else
			{
				dmxNum += StringDecoder.DecryptString(-580157811);
			}

			return dmxNum;
		}

		/// <summary>
		/// Adds a channel node to its frame group, gives it an add-attribute placeholder, and
		/// returns the node. dmxNumber receives the node text.
		/// </summary>
		private TreeNode CreateDMXNode(Channel channel, AttributeGroup.PaletteFrameKind palFrm, out string dmxNumber)
		{
			dmxNumber = GetDMXNumber(channel);

			// Assumes the frame kinds are numbered from 1, and that root nodes are in the same
			// order as PaletteEntry.Entries, which LoadFixtureModel uses to build them.
			TreeNodeCollection nodes = fixture_model_treeview.Nodes[(int)palFrm - 1].Nodes;
			// Inserts before the last child, which stays the placeholder node for adding a new
			// channel.
			TreeNode tn = nodes.Insert(nodes.Count - 1, channel.GetTitle(), dmxNumber, StringDecoder.DecryptString(-580159894), StringDecoder.DecryptString(-580159894));

			tn.Tag = channel;
			// The placeholder is keyed, so CreateLevelAttribute and SelectNewAttributeNode can
			// find it by name.
			tn.Nodes.Add(StringDecoder.DecryptString(-580157652), StringDecoder.DecryptString(-580157797), StringDecoder.DecryptString(-580159826), StringDecoder.DecryptString(-580159826));

			return tn;
		}

		/// <summary>
		/// Returns null, and adds nothing, when the attribute has no icon key.
		/// </summary>
		private TreeNode CreateLevelAttribute(AttributeEditorBase attribute, TreeNode parentNode)
		{
			TreeNode newAttributeTreeNode = CreateAttributeNode(attribute);

			if (newAttributeTreeNode == null)
			{
				return null;
			}

			// Inserts before the placeholder node for adding a new attribute, so that placeholder
			// always stays last.
			parentNode.Nodes.Insert(parentNode.Nodes.IndexOfKey(StringDecoder.DecryptString(-580157652)), newAttributeTreeNode);

			return newAttributeTreeNode;
		}

		private AttributeTreeNode CreateAttributeNode(AttributeEditorBase attribute)
		{
			AttributeTreeNode tn = new AttributeTreeNode();

			CreateAttributeNode(tn, attribute);

			return tn;
		}

		/// <summary>
		/// Orientation and slider attributes are named by their axis, and others by caption, with a
		/// fixed fallback when the caption is empty. The name is used both as node text and as node
		/// key.
		/// </summary>
		private void CreateAttributeNode(AttributeTreeNode tn, AttributeEditorBase attribute)
		{
			string name = attribute.GetCaption();
			if (attribute is CurveAxisItem)
			{
				name = Enum.GetName(typeof(CurveAxisItem.__Axis), ((CurveAxisItem)attribute).orientation);
			}
			else if (attribute is ChannelSlider)
			{
				name = Enum.GetName(typeof(ChannelSlider.Axis), ((ChannelSlider)attribute).axis);
			}
			else if (name == String.Empty)
			{
				name = StringDecoder.DecryptString(-580157773);
			}

			string imgKey = GetAttributeImageKey(attribute);
			// Attributes without a matching icon key leave the node unset.
			if (imgKey == String.Empty)
			{
				return;
			}

			tn.Text = name;
			tn.SetImageKey(imgKey);
			tn.SelectedImageKey = imgKey;
			tn.Name = name;
			tn.Tag = attribute;
		}

		/// <summary>
		/// Uses the class name without its namespace. Classes whose name lacks the prefix get an
		/// empty key, which CreateAttributeNode treats as "no node".
		/// </summary>
		private string GetAttributeImageKey(AttributeEditorBase attribute)
		{
			string[] split = attribute.GetType().FullName.Split('.');
			string className = split[split.Length - 1];
			if (className.StartsWith(StringDecoder.DecryptString(-580159894)))
			{
				// Drops the first six characters of the class name. The rest is the icon key that
				// is also used to find the combo item.
				return className.Substring(6);
			}

			return String.Empty;
		}

		/// <summary>
		/// Adds a node for each channel under the root of its source frame's kind, with one child
		/// node per layer, and then refreshes the root counts. It clears no old channel nodes, so
		/// in this code it always follows LoadFixtureModel.
		/// </summary>
		private void LoadDMXArray()
		{
			if (m_Fixt != null && m_Fixt.GetAttributes() != null)
			{
				foreach (Channel channel in m_Fixt.GetAttributes())
				{
					if (channel.Index != -2)
					{
						string dmxNumber = String.Empty;
						// The frame kind comes from the channel's source frame, so every channel
						// listed here needs a source.
						TreeNode channelTree = CreateDMXNode(channel, channel.GetSource().GetFrameKind(), out dmxNumber);
						foreach (AttributeEditorBase level in channel.GetLayers())
						{
							CreateLevelAttribute(level, channelTree);
						}
					}
				}

				UpdateFixtureModelNumbers();
			}
		}

		private void fixture_model_treeview_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// While the drop overlay is shown, selection changes caused by the drop do not rebuild
			// the panel.
			if (!_dropOverlayShown)
			{
				InitAttributePanel();
			}
		}

		/// <summary>
		/// Changes the numbering base and rebuilds the whole tree so each channel node shows the
		/// new numbers. The current selection is lost with the old nodes.
		/// </summary>
		public void UpdateChannelNumberMode(object sender, SelectionEventArgs3 e)
		{
			_channel_number = e.Item;
			LoadFixtureModel();
			LoadDMXArray();
		}

		/// <summary>
		/// Selecting the placeholder is what opens the new-channel layout, through AfterSelect.
		/// </summary>
		private void _addChannelButton_Click(object sender, EventArgs e)
		{
			SelectNewChannelNode();
		}

		private void _addAttributeButton_Click(object sender, EventArgs e)
		{
			SelectNewAttributeNode();
		}

		/// <summary>
		/// Shows the label with the title appended between two fixed separators, or a default text
		/// when both are empty.
		/// </summary>
		private void UpdateChannelNameLabel()
		{
			if (_channelLabel == String.Empty && _channelTitle == String.Empty)
			{
				_channelNameLabel.Text = StringDecoder.DecryptString(-580159787);
				return;
			}

			_channelNameLabel.Text = _channelLabel + StringDecoder.DecryptString(-580161491) + _channelTitle + StringDecoder.DecryptString(-580161484);
		}

		/// <summary>
		/// Adds the attribute to the source frame of _editChannelLevel, bound to that channel, and
		/// then inserts its tree node under parentNode. The channel must already have a source
		/// frame.
		/// </summary>
		private TreeNode AttachAttribute(AttributeEditorBase attribute, TreeNode parentNode)
		{
			_editChannelLevel.GetSource().AttachElement(attribute, _editChannelLevel);
			return CreateLevelAttribute(attribute, parentNode);
		}

		/// <summary>
		/// A bevel region depends on the control's size, so it is applied again after each resize.
		/// </summary>
		private void HandleLabelResize(object sender, EventArgs e)
		{
			ButtonPainter.ApplyBevelRegion((Control)sender);
		}

		/// <summary>
		/// Fills the link combo with two fixed axis items. It then marks them from the orientation
		/// link entry whose name matches this channel's group key. Each linked CurveAxisItem fills
		/// the horizontal item or the other one, and the scan stops at the first child that is not
		/// a CurveAxisItem.
		/// </summary>
		private void LoadOrientationLinks(AttributeEditorBase attribute)
		{
			_linkComboBox.Items.Clear();
			AddLinkItem(StringDecoder.DecryptString(-580157877), null);
			AddLinkItem(StringDecoder.DecryptString(-580157869), null);

			// The key comes from the bound channel's title, so only entries named with the same
			// group key are read.
			string key = AttributeKeys.GetGroupKey(attribute.GetBoundTarget().GetTitle());
			foreach (ControlEntry2 entry in _editAttribute.GetBoundTarget().Source.channels)
			{
				string name = entry.Name;
				if (entry.Owner == ItemOwner.Orientation && name == key)
				{
					foreach (object child in entry.Children)
					{
						CurveAxisItem linked = child as CurveAxisItem;
						if (linked == null)
						{
							break;
						}

						string title = linked.GetBoundTarget().GetTitle();
						if (linked.orientation == CurveAxisItem.__Axis.Horizontal)
						{
							((ListItem)_linkComboBox.Items[0]).Caption = FormatLinkCaption(StringDecoder.DecryptString(-580157877), linked == attribute ? String.Empty : title);
							((ListItem)_linkComboBox.Items[0]).Tag = linked;
							((ListItem)_linkComboBox.Items[0]).IsChecked = !(linked == attribute);
						}
						else
						{
							((ListItem)_linkComboBox.Items[1]).Caption = FormatLinkCaption(StringDecoder.DecryptString(-580157869), linked == attribute ? String.Empty : title);
							((ListItem)_linkComboBox.Items[1]).Tag = linked;
							((ListItem)_linkComboBox.Items[1]).IsChecked = !(linked == attribute);
						}
					}
				}
			}
		}

		/// <summary>
		/// Adds an unchecked item whose value is the entry, which may be null, and returns its
		/// index.
		/// </summary>
		private int AddLinkItem(string caption, ControlEntry2 entry)
		{
			return AddLinkItem(caption, null, entry, false);
		}

		private int AddLinkItem(string caption, AttributeEditorBase attribute, ControlEntry2 entry, bool isChecked)
		{
			return AddLinkItem(caption, attribute, entry, isChecked, String.Empty);
		}

		/// <summary>
		/// The item value is the attribute when one is given, otherwise the entry. A checked item's
		/// caption carries the attribute's channel title, or linkedName when there is no attribute.
		/// </summary>
		private int AddLinkItem(string caption, AttributeEditorBase attribute, ControlEntry2 entry, bool isChecked, string linkedName)
		{
			object value;
			if (attribute != null)
			{
				value = attribute;
			}
			else
			{
				value = entry;
			}

			if (isChecked)
			{
				string name = linkedName;
				if (attribute != null)
				{
					name = attribute.GetBoundTarget().GetTitle();
				}
				return _linkComboBox.Items.Add(new ListItem(FormatLinkCaption(caption, name), value, true));
			}

			return _linkComboBox.Items.Add(new ListItem(FormatLinkCaption(caption, String.Empty), value));
		}

		/// <summary>
		/// Uses the same separators as the channel name label. An empty name leaves the caption
		/// unchanged.
		/// </summary>
		private string FormatLinkCaption(string caption, string linkedName)
		{
			if (linkedName == String.Empty)
			{
				return caption;
			}

			return caption + StringDecoder.DecryptString(-580161491) + linkedName + StringDecoder.DecryptString(-580161484);
		}

		/// <summary>
		/// Builds the slider link list. Three items cover the axis group of the first usable linked
		/// slider, filled from the slider link entry that matches this channel's group key. Each of
		/// those items is tagged with its linked slider or null.
		/// </summary>
		private void LoadSliderLinks(AttributeEditorBase attribute)
		{
			_linkComboBox.Items.Clear();

			string key = AttributeKeys.GetGroupKey(attribute.GetBoundTarget().GetTitle());
			int group = -1;

			foreach (ControlEntry2 entry in _editAttribute.GetBoundTarget().Source.channels)
			{
				string name = entry.Name;
				if (entry.Owner == ItemOwner.Slider && name == key)
				{
					foreach (object child in entry.Children)
					{
						ChannelSlider slider = child as ChannelSlider;
						if (slider == null)
						{
							break;
						}

						string title = slider.GetBoundTarget().GetTitle();
						// Sliders bound to a channel with index -2 are skipped. LoadDMXArray also
						// leaves such channels out of the tree.
						if (slider.GetBoundTarget().Index != -2)
						{
							// Axes come in groups of three. For example, axis value 7 gives group
							// 2, position 1, and first axis 6 of its group.
							int position = (int)slider.axis % 3;
							int sliderGroup = (int)slider.axis / 3;
							int firstAxis = sliderGroup * 3;

							// The group of the first usable slider found fixes the three leading
							// items. Later sliders fill those items only when they are in the same
							// group.
							if (group < 0)
							{
								group = sliderGroup;
								AddLinkItem(Enum.GetName(typeof(ChannelSlider.Axis), (ChannelSlider.Axis)firstAxis), null);
								AddLinkItem(Enum.GetName(typeof(ChannelSlider.Axis), (ChannelSlider.Axis)(firstAxis + 1)), null);
								AddLinkItem(Enum.GetName(typeof(ChannelSlider.Axis), (ChannelSlider.Axis)(firstAxis + 2)), null);
							}

							if (sliderGroup == group)
							{
								ListItem item = (ListItem)_linkComboBox.Items[position];
								string axisName = Enum.GetName(typeof(ChannelSlider.Axis), (ChannelSlider.Axis)(firstAxis + position));
								item.Caption = FormatLinkCaption(axisName, slider == attribute ? String.Empty : title);
								item.Tag = slider;
								item.IsChecked = !(slider == attribute);
							}
						}
					}
				}
			}

			// Joins the three axis names of the chosen group with no separator, for use in the
			// captions of the other axes.
			string groupNames = String.Empty;
			if (group >= 0)
			{
				int groupStart = group * 3;
				for (int i = 0; i < 3; i++)
				{
					groupNames += Enum.GetName(typeof(ChannelSlider.Axis), (ChannelSlider.Axis)(groupStart + i));
				}
			}

			// There are nine axes in all, in three groups of three. Axes outside the chosen group
			// are listed after it, checked, and marked with the group's axis names. If no group
			// was found, all nine are added unchecked.
			for (int i = 0; i < 9; i++)
			{
				if (i / 3 != group)
				{
					AddLinkItem(Enum.GetName(typeof(ChannelSlider.Axis), (ChannelSlider.Axis)i), null, null, group >= 0, group >= 0 ? StringDecoder.DecryptString(-580157861) + groupNames + StringDecoder.DecryptString(-580157842) : String.Empty);
				}
			}
		}

		/// <summary>
		/// Loads a channel into the channel panel, or resets the panel for a new channel when
		/// channel is null. Setting the radio button and the up-down value fires their handlers,
		/// which update the enabled controls and write the index back.
		/// </summary>
		private void InitializeChannelLevel(Channel channel)
		{
			_editChannelLevel = channel;
			if (channel != null)
			{
				_channelLabel = channel.GetDisplayName();
				_channelTitle = channel.GetTitle();
				UpdateChannelNameLabel();

				// A negative index is shown as dynamic, and the up-down keeps its previous value.
				if (channel.Index < 0)
				{
					_dynamicNumberRadioButton.Checked = true;
					return;
				}

				_staticNumberRadioButton.Checked = true;
				// The stored index is shown one-based.
				_dmxNumericUpDown.Value = channel.Index + 1;
				return;
			}

			_channelLabel = String.Empty;
			_channelTitle = String.Empty;
			UpdateChannelNameLabel();
			_staticNumberRadioButton.Checked = true;
			_dmxNumericUpDown.Value = 1;
		}

		/// <summary>
		/// Loads an attribute into the attribute panel. It selects the attribute's type, lays out
		/// the controls, shows the caption and slots, and bounds the ranges by slot count. It fills
		/// the link combo for axis types, then loads ranges from a level track or from segments,
		/// queuing an overlap check for each shown range.
		/// </summary>
		private void InitializeAttribute(AttributeEditorBase attribute)
		{
			_editAttribute = attribute;
			if (attribute != null)
			{
				_editChannelLevel = attribute.GetBoundTarget();
				int typeIndex = _typeComboBox.FindItemIndex(GetAttributeImageKey(attribute));
				_typeComboBox.SelectedIndex = typeIndex;
				ShowAttributeTypeControls();
				_captionTextBox.Text = attribute.GetCaption();
				// Slot numbers are shown one-based, so a channel at Index 0 starts the text with
				// 1.
				_slotsValueLabel.Text = (attribute.GetBoundTarget().Index + 1).ToString();

				int maximum = 256;
				if (attribute.GetBoundTarget().GetByteMap() != null)
				{
					for (int i = 0; i < attribute.GetBoundTarget().GetByteMap().Length; i++)
					{
						// Every extra slot is shown one-based. The last one takes a different
						// separator from the ones before it.
						_slotsValueLabel.Text += i == attribute.GetBoundTarget().GetByteMap().Length - 1
							? StringDecoder.DecryptString(-580157832) + (attribute.GetBoundTarget().GetByteMap()[i] + 1).ToString()
							: StringDecoder.DecryptString(-580157839) + (attribute.GetBoundTarget().GetByteMap()[i] + 1).ToString();
					}
					// The range is 256 to the power of (byte-map length + 1), since the channel's
					// own slot counts as one byte. One extra slot gives 65536, and the decrement
					// below makes the upper bound 65535. With no byte map it stays 256 and becomes
					// 255.
					maximum = (int)Math.Pow(256d, attribute.GetBoundTarget().GetByteMap().Length + 1);
				}
				maximum--;

				_primaryRangeControl.SetUpperBound(maximum);
				_secondaryRangeControl.SetUpperBound(maximum);
				_tertiaryRangeControl.SetUpperBound(maximum);
				// Pads the segment list before any range is read, so it holds at least the count
				// this type needs.
				EnsureSegments();

				if (attribute is CurveAxisItem)
				{
					LoadOrientationLinks(attribute);
					int linkIndex = _linkComboBox.FindItemIndex(attribute);
					_linkComboBox.SelectedIndex = linkIndex;
				}
				else if (attribute is ChannelSlider)
				{
					LoadSliderLinks(attribute);
					int linkIndex = _linkComboBox.FindItemIndex(attribute);
					_linkComboBox.SelectedIndex = linkIndex;
				}

				SequencePlayer player = attribute as SequencePlayer;
				if (player != null)
				{
					// A missing level track is created on first view, so the index cast below
					// always finds one.
					if (player.GetFrameIndex() >= player.GetDocument().GetItems().Count)
					{
						player.GetDocument().GetItems().Add(new LevelTrack(m_Fixt, _editChannelLevel.GetTitle()));
					}

					LevelTrack track = (LevelTrack)player.GetDocument().GetItems()[player.GetFrameIndex()];
					_primaryRangeControl.SetMinValue(track.LowerBound);
					_primaryRangeControl.SetMaxValue(track.UpperBound);
					_paletteTypeComboBox.SelectedIndex = (int)track.GetPaletteType();
					_dmxRoboticArrayControl.LoadData(track);
					// Returns early because a level track uses its own bounds and grid rather than
					// segments.
					return;
				}

				// A plain attribute shows one range. A SliderControl with more than one segment
				// adds a second range, and a ScrollBarAdapter with more than two adds the end and
				// centre ranges. Any other attribute with more segments gets one chain row per
				// extra segment.
				if (attribute.GetFirstSegment() != null)
				{
					_primaryRangeControl.SetMinValue(attribute.GetFirstSegment().StartValue);
					_primaryRangeControl.SetMaxValue(attribute.GetFirstSegment().EndValue);
					QueueRangeUpdate(attribute.GetFirstSegment(), _primaryRangeControl);

					SliderControl slider = attribute as SliderControl;
					if (slider != null && slider.segments.Count > 1)
					{
						_secondaryRangeControl.SetMinValue(slider.NegativeBound().StartValue);
						_secondaryRangeControl.SetMaxValue(slider.NegativeBound().EndValue);
						QueueRangeUpdate(slider.NegativeBound(), _secondaryRangeControl);
						return;
					}

					ScrollBarAdapter scrollBar = attribute as ScrollBarAdapter;
					if (scrollBar != null && scrollBar.segments.Count > 2)
					{
						_secondaryRangeControl.SetMinValue(scrollBar.GetEndMarker().StartValue);
						_secondaryRangeControl.SetMaxValue(scrollBar.GetEndMarker().EndValue);
						_tertiaryRangeControl.SetMinValue(scrollBar.GetCenterMarker().StartValue);
						_tertiaryRangeControl.SetMaxValue(scrollBar.GetCenterMarker().EndValue);
						QueueRangeUpdate(scrollBar.GetEndMarker(), _secondaryRangeControl);
						QueueRangeUpdate(scrollBar.GetCenterMarker(), _tertiaryRangeControl);
						return;
					}

					if (attribute.segments.Count > 1)
					{
						NumericPairControl control = _rangeChainControl;
						// Layout is suspended while the chain rows are added one after another,
						// and resumed after the last one.
						attributePanel.SuspendLayout();
						for (int i = 1; i < attribute.segments.Count; i++)
						{
							NumericPairControl previous = control;
							ValueRange range = (ValueRange)attribute.segments[i];
							// AddRangeControl writes the values into the row passed in and returns
							// the new empty row below it, which becomes control for the next
							// segment.
							control = AddRangeControl(control, range.StartValue, range.EndValue, false);
							// The overlap result for a segment is shown on the row above the newly
							// added row, which is the row now holding that segment's values.
							QueueRangeUpdate(range, previous);
						}
						ResizeAttributePanel(control);
						attributePanel.ResumeLayout();
					}
				}
			}
			else
			{
				// With no attribute, the placeholder node is selected, and its parent channel is
				// the one being edited.
				_editChannelLevel = fixture_model_treeview.SelectedNode.Parent.Tag as Channel;
				// Clearing the type selection makes ShowAttributeTypeControls use the layout with
				// only the type row.
				_typeComboBox.SelectedIndex = -1;
				ShowAttributeTypeControls();
				_captionTextBox.Text = String.Empty;
			}
		}

		/// <summary>
		/// Describes the slot chain of the edited channel. It starts at the channel's slot and
		/// lists the one-based numbers of the parent slots it reaches. For example, if slot 4 has
		/// parentIndex 7 and slot 7 has parentIndex -1, the result is the single entry 8.
		/// </summary>
		private string GetDMXDisplayInfo()
		{
			// Returns the default text when no channel is being edited or its index is past the
			// slot list. Note that a dynamic index of -1 passes this check and is looked up.
			if (_editChannelLevel == null || _editChannelLevel.Index >= _editChannelLevel.Source.GetSlots().Count)
			{
				return StringDecoder.DecryptString(-580159745);
			}

			ChainEntry attribute = _editChannelLevel.Source.GetSlots().GetItem(_editChannelLevel.Index);

			ArrayList links = new ArrayList();
			// link starts at the channel's own slot, but only parent slots reached from it are
			// added to the list.
			ChainEntry link = attribute;
			int position = _editChannelLevel.Index;
			bool too_many = false;
			int iteration = 0;
			// Follow the parentIndex chain from this slot for at most five steps. From the fourth
			// link on, a fixed marker replaces the slot number, which keeps the text short.
			while (iteration++ <= 4)
			{
				// The assignment inside the test moves the position to the parent. A negative
				// parent ends the chain.
				if ((position = link.parentIndex) < 0)
				{
					break;
				}

				if (iteration > 3)
				{
					links.Add(StringDecoder.DecryptString(-580157940));
				}
				else
				{
					links.Add((position + 1).ToString());
				}

				// A parent index past the slot list stops the walk and appends a marker rather
				// than reading out of range.
				if (position >= _editChannelLevel.Source.GetSlots().Count)
				{
					too_many = true;
					break;
				}
				link = _editChannelLevel.Source.GetSlots().GetItem(position);
			}

			if (too_many)
			{
				links.Add(StringDecoder.DecryptString(-580157934));
			}

			// With no links, the result is the default text.
			string result = StringDecoder.DecryptString(-580159745);
			if (links.Count > 0)
			{
				result = (string)links[0];
			}

			for (int i = 1; i < links.Count; i++)
			{
				// A marker entry always takes the middle separator, even when it is the last item
				// in the list.
				if (i < links.Count - 1 || (string)links[i] == StringDecoder.DecryptString(-580157940))
				{
					result += StringDecoder.DecryptString(-580157839);
				}
				else
				{
					result += StringDecoder.DecryptString(-580157832);
				}
				result += (string)links[i];
			}

			return result;
		}

		/// <summary>
		/// Rewrites the selected channel node's text from _editChannelLevel. Root nodes, attribute
		/// nodes and the add-channel placeholder are skipped.
		/// </summary>
		private void UpdateSelectedChannelText()
		{
			if (fixture_model_treeview.SelectedNode == null)
			{
				return;
			}

			if (fixture_model_treeview.SelectedNode.Level == 1 && fixture_model_treeview.SelectedNode.Name != StringDecoder.DecryptString(-580157672))
			{
				fixture_model_treeview.SelectedNode.Text = GetDMXNumber(_editChannelLevel);
			}
		}

		/// <summary>
		/// Exposes the designer image list, so other code can use the same icons by key.
		/// </summary>
		public System.Windows.Forms.ImageList FormIcons
		{
			get
			{
				return form_icons;
			}
		}

		/// <summary>
		/// Moves a label and its paired control to a row, or hides both when height is negative.
		/// Row 0 puts the pair at the top. A label 2 pixels below its control keeps that gap, so
		/// row 3 puts the control at 81 and the label at 83.
		/// </summary>
		private void SetLabel(Label lbl, int height)
		{
			if (height > 0)
			{
				// One row is 27 pixels, so row 3 is placed at y = 81. Row 0 stays at y = 0.
				height = height * 27;
			}

			string name = lbl.Name;

			// Only labels whose name has the expected three-character prefix are handled. The rest
			// of the name pairs the label with the control whose name ends the same way.
			if (!name.StartsWith(StringDecoder.DecryptString(-580157926))) return;

			name = name.Substring(3);

			int move = 0;
			Control constructControl = null;

			// The first other control whose name ends with the rest of the label's name is taken
			// as the pair. If none matches, only the label is moved or hidden.
			foreach (Control c in attributePanel.Controls)
			{
				if (c != lbl && c.Name.EndsWith(name))
				{
					constructControl = c;
					// Keeps the label's original vertical offset from its control when both are
					// moved to the new row.
					move = lbl.Top - c.Top;
					break;
				}
			}

			if (height >= 0)
			{
				lbl.Visible = true;
				lbl.Top = height + move;

				if (constructControl != null)
				{
					constructControl.Visible = true;
					constructControl.Top = height;
				}
			}
			else
			{
				lbl.Visible = false;

				if (constructControl != null)
				{
					constructControl.Visible = false;
				}
			}
		}

		/// <summary>
		/// Shows the level-track grid and its label from a row, where row 5 puts the label at y 135
		/// and the grid at 151. Unlike SetLabel, a row of 0 hides both, as does any negative row.
		/// </summary>
		private void LoadAttributeTypeTable(int height)
		{
			if (height > 0)
			{
				height = height * 27;
				_levelTrackLabel.Top = height;
				// The grid sits 16 pixels under its label.
				_dmxRoboticArrayControl.Top = height + 16;
				_levelTrackLabel.Visible = true;
				_dmxRoboticArrayControl.Visible = true;
				return;
			}

			_levelTrackLabel.Visible = false;
			_dmxRoboticArrayControl.Visible = false;
		}

		/// <summary>
		/// Switches a control between the error background colour and the normal one.
		/// </summary>
		private void SetColor(Control control, bool isError)
		{
			control.BackColor = isError ? ButtonPainter.GetErrorColor() : ButtonPainter.GetForeColor();
		}

		/// <summary>
		/// Stores a range at a fixed position in the edited attribute's segments. For example,
		/// index 2 on a list of one segment first adds two blank ValueRange entries.
		/// </summary>
		private void SetSegment(int index, int startValue, int endValue)
		{
			// Missing segments up to the index are added blank before the one at the index is set.
			while (_editAttribute.segments.Count <= index)
			{
				_editAttribute.segments.Add(new ValueRange());
			}

			ValueRange range = (ValueRange)_editAttribute.segments[index];
			range.StartValue = startValue;
			range.EndValue = endValue;
		}

		/// <summary>
		/// Segments are only added, never removed, so extra segments loaded from the document stay.
		/// </summary>
		private void EnsureSegments()
		{
			if (_editAttribute != null)
			{
				int count = 1;
				if (_editAttribute is SliderControl)
				{
					count = 2;
				}
				else if (_editAttribute is ScrollBarAdapter)
				{
					count = 3;
				}

				while (_editAttribute.segments.Count < count)
				{
					// New default segments cover 0..255, so each attribute type has its fixed
					// segments: one, two for SliderControl, three for ScrollBarAdapter.
					_editAttribute.segments.Add(new ValueRange(0, 255));
				}
			}
		}

		/// <summary>
		/// Writes a user range edit back to its segment. The primary row always writes segment 0,
		/// the secondary and tertiary rows write according to the attribute type, and any other
		/// sender is treated as a chain row. Only the chain-row path sets range, so only it queues
		/// an overlap check here.
		/// </summary>
		private void RangeControl_UserChanged(object sender, EventArgs e)
		{
			if (_editAttribute != null)
			{
				ValueRange range = null;
				NumericPairControl control = sender as NumericPairControl;

				if (sender == _primaryRangeControl)
				{
					SetSegment(0, _primaryRangeControl.GetMinValue(), _primaryRangeControl.GetMaxValue());
				}
				else if (sender == _secondaryRangeControl)
				{
					if (_editAttribute is SliderControl)
					{
						SetSegment(1, _secondaryRangeControl.GetMinValue(), _secondaryRangeControl.GetMaxValue());
					}
					else if (_editAttribute is ScrollBarAdapter)
					{
						// For ScrollBarAdapter, both the secondary and the tertiary control write
						// segment 2.
						SetSegment(2, _secondaryRangeControl.GetMinValue(), _secondaryRangeControl.GetMaxValue());
					}
				}
				else if (sender == _tertiaryRangeControl && _editAttribute is ScrollBarAdapter)
				{
					SetSegment(2, _tertiaryRangeControl.GetMinValue(), _tertiaryRangeControl.GetMaxValue());
				}
				else
				{
					if (control == null)
					{
						return;
					}
					range = UpdateChainedSegment(control);
				}

				if (range != null)
				{
					QueueRangeUpdate(range, control);
				}
			}
		}

		private void QueueRangeUpdate(ValueRange range, NumericPairControl control)
		{
			lock (_pendingUpdates)
			{
				// The update records the attribute being edited now, so the worker compares
				// against that attribute even if the selection moves before the update is
				// processed.
				_pendingUpdates.Add(new PendingUpdate(range, _editAttribute, control));
			}
			// Wakes the worker at once instead of leaving it to wait out its timeout.
			_updateSignal.Set();
		}

		/// <summary>
		/// Worker loop. It takes one update at a time, computes the overlaps off the UI thread, and
		/// passes the result to ApplyRangeUpdate.
		/// </summary>
		private void ProcessRangeUpdates()
		{
			// Each pass first lets the ThreadWorker hold the thread while paused. Any result other
			// than TerminationNotSignaled ends the loop.
			while (_rangeWorker.WaitWhilePaused() == ThreadWorker.WaitResult.TerminationNotSignaled)
			{
				PendingUpdate update = null;
				// The queue is shared with the UI thread, which adds to it in QueueRangeUpdate.
				// Only the dequeue runs under the lock, so the slow overlap scan never holds it.
				lock (_pendingUpdates)
				{
					if (_pendingUpdates.Count > 0)
					{
						update = (PendingUpdate)_pendingUpdates[0];
						_pendingUpdates.RemoveAt(0);
					}
				}

				if (update != null)
				{
					UpdateResult result = BuildRangeUpdate(update.range, update.attribute);
					// Invoke blocks this worker until the UI thread has applied the result, so
					// updates reach their controls one at a time and in queue order.
					this.Invoke(_applyUpdateDelegate, new object[] { update.box, result });
				}
				else
				{
					// With nothing queued, wait for QueueRangeUpdate to signal. The 300 ms timeout
					// brings the loop back regularly to recheck the worker state even when no
					// signal comes.
					_updateSignal.WaitOne(300, true);
				}
			}
		}

		/// <summary>
		/// Runs on the UI thread through Invoke. An empty summary hides the caption and clears both
		/// highlights. Otherwise the caption shows the label and the summary, and the highlights
		/// follow the three result lists.
		/// </summary>
		private void ApplyRangeUpdate(NumericPairControl control, UpdateResult result)
		{
			string summary = result.BuildSummary();
			bool highlightMin = false;
			bool highlightMax = false;

			if (summary != String.Empty)
			{
				control.SetCaptionKey(result.BuildLabel());
				control.SetCaption(summary);
				control.SetCaptionVisible(true);

				if (result.newRanges != null && result.newRanges.Count > 0)
				{
					// New overlaps highlight the minimum, removed overlaps highlight the maximum,
					// and ranges overlapping at both ends highlight both.
					highlightMin = true;
				}
				if (result.removedRanges != null && result.removedRanges.Count > 0)
				{
					highlightMax = true;
				}
				if (result.addedRanges != null && result.addedRanges.Count > 0)
				{
					highlightMin = true;
					highlightMax = true;
				}
			}
			else
			{
				control.SetCaptionVisible(false);
			}

			control.SetMinHighlight(highlightMin);
			control.SetMaxHighlight(highlightMax);
		}

		/// <summary>
		/// Maps a chain row to a segment by its depth and copies the row's values into it, growing
		/// the list with blank ranges as needed. For example, a ScrollBarAdapter row at depth 1
		/// writes segment 4, after padding a three-segment list to five entries.
		/// </summary>
		private ValueRange UpdateChainedSegment(NumericPairControl control)
		{
			ValueRange range = null;
			if (_editAttribute is TimeSourceToolItem)
			{
				// Chain rows start after the fixed segments: depth + 1 for TimeSourceToolItem,
				// depth + 3 for ScrollBarAdapter. For other types nothing is stored and null is
				// returned.
				while (control.GetDepth() + 1 >= _editAttribute.segments.Count)
				{
					_editAttribute.segments.Add(new ValueRange());
				}

				range = (ValueRange)_editAttribute.segments[control.GetDepth() + 1];
				range.StartValue = control.GetMinValue();
				range.EndValue = control.GetMaxValue();
			}
			else if (_editAttribute is ScrollBarAdapter)
			{
				while (control.GetDepth() + 3 >= _editAttribute.segments.Count)
				{
					_editAttribute.segments.Add(new ValueRange());
				}

				range = (ValueRange)_editAttribute.segments[control.GetDepth() + 3];
				range.StartValue = control.GetMinValue();
				range.EndValue = control.GetMaxValue();
			}

			return range;
		}

		/// <summary>
		/// Walks each value from the range's start toward its end and sorts the document's linked
		/// entries at those values, other than this attribute's own, into three lists. For 10..12:
		/// entries at both 10 and 12 go to addedRanges, entries only at 10 go to newRanges, entries
		/// at 12 not seen at 10 go to removedRanges, and entries first seen at 11 go to
		/// addedRanges.
		/// </summary>
		private UpdateResult BuildRangeUpdate(ValueRange range, AttributeEditorBase attribute)
		{
			// All three lists start empty rather than null, so BuildSummary and BuildLabel always
			// see lists.
			UpdateResult result = new UpdateResult();
			result.addedRanges = new ArrayList();
			result.newRanges = new ArrayList();
			result.removedRanges = new ArrayList();

			// The channel index both filters the document lookup and feeds the heading built by
			// BuildLabel.
			int channelIndex = attribute.GetBoundTarget().Index;
			result.channelIndex = channelIndex;

			// The step follows the direction of the range, so a reversed range such as 200..100 is
			// walked downward. The end value itself is never visited by the loop; its entries are
			// fetched once up front.
			int step = range.EndValue > range.StartValue ? 1 : -1;
			ArrayList endEntries = m_Fixt.GetLinkedEntriesExcept(channelIndex, range.EndValue, attribute);

			int value = range.StartValue;
			while (value != range.EndValue)
			{
				ArrayList entries = m_Fixt.GetLinkedEntriesExcept(channelIndex, value, attribute);
				foreach (FixtureDefinition.ChannelReference reference in entries)
				{
					// On the first value, an entry that also overlaps the end value goes to
					// addedRanges, and one that overlaps only the start goes to newRanges.
					if (value == range.StartValue)
					{
						if (endEntries.Contains(reference))
						{
							result.addedRanges.Add(reference);
						}
						else
						{
							result.newRanges.Add(reference);
						}
					}
					else if (!result.addedRanges.Contains(reference) && !result.newRanges.Contains(reference) && !result.removedRanges.Contains(reference))
					{
						result.addedRanges.Add(reference);
					}
				}

				if (value == range.StartValue)
				{
					// Entries found only at the end value go to removedRanges. This runs once, on
					// the first iteration. If start equals end the loop body never runs, so all
					// three lists stay empty.
					foreach (FixtureDefinition.ChannelReference reference in endEntries)
					{
						if (!result.newRanges.Contains(reference) && !result.addedRanges.Contains(reference))
						{
							result.removedRanges.Add(reference);
						}
					}
				}

				value += step;
			}

			return result;
		}

		/// <summary>
		/// Drops the segment behind a removed chain row. Other attribute types keep their segments
		/// unchanged.
		/// </summary>
		private void RemoveChainedSegment(int depth)
		{
			if (_editAttribute is TimeSourceToolItem)
			{
				// Uses the same offsets as UpdateChainedSegment, so the segment removed is the one
				// shown by the removed row.
				_editAttribute.segments.RemoveAt(depth + 1);
				return;
			}

			if (_editAttribute is ScrollBarAdapter)
			{
				_editAttribute.segments.RemoveAt(depth + 3);
			}
		}

		/// <summary>
		/// Applies a link choice to the edited attribute. A free axis starts a new link entry, an
		/// entry value adds the attribute to that entry, and an item naming an attribute is refused
		/// with a warning. After an accepted choice, the axis is set from the caption and the tree
		/// node is refreshed.
		/// </summary>
		private void _linkComboBox_SelectionChanged(object sender, EventArgs e)
		{
			if (_editAttribute != null)
			{
				bool rejected = false;
				ListItem selected = (ListItem)_linkComboBox.SelectedItem;
				object value = selected.Tag;

				// A null value is a free axis item. A checked one is already taken and is
				// rejected. An unchecked one creates a new link entry keyed by the channel title,
				// holding this attribute.
				if (value == null)
				{
					if (selected.IsChecked)
					{
						MessageDialog.ShowMessage(StringDecoder.DecryptString(-580158096), StringDecoder.DecryptString(-580158364), StringDecoder.DecryptString(-580161441), String.Empty, String.Empty, MessageDialog.IconKind.Warning);
						rejected = true;
					}
					else
					{
						// The entry owner follows the attribute type, matching the owners that
						// LoadOrientationLinks and LoadSliderLinks search for.
						ControlEntry2 entry = new ControlEntry2(_editAttribute is CurveAxisItem ? ItemOwner.Orientation : ItemOwner.Slider);
						entry.Name = AttributeKeys.GetGroupKey(_editAttribute.GetBoundTarget().GetTitle());
						_editAttribute.GetBoundTarget().Source.channels.Add(entry);
						SortableItem3 item = _editAttribute as SortableItem3;
						// Links both ways: Key records the entry, and the entry's Children list
						// holds the attribute.
						item.Key = entry;
						entry.Children.Add(_editAttribute);
					}
				}
				else if (value is ControlEntry2)
				{
					ControlEntry2 entry = (ControlEntry2)value;
					SortableItem3 item = _editAttribute as SortableItem3;
					item.Key = entry;
					if (!entry.Children.Contains(_editAttribute))
					{
						entry.Children.Add(_editAttribute);
					}
				}
				else
				{
					AttributeEditorBase linked = value as AttributeEditorBase;
					if (linked != null)
					{
						MessageDialog.ShowMessage(StringDecoder.DecryptString(-580158346) + linked.GetBoundTarget().GetDisplayName() + StringDecoder.DecryptString(-580158428), StringDecoder.DecryptString(-580158364), StringDecoder.DecryptString(-580161441), String.Empty, String.Empty, MessageDialog.IconKind.Warning);
					}
					else
					{
						MessageDialog.ShowMessage(StringDecoder.DecryptString(-580164714), StringDecoder.DecryptString(-580158364), StringDecoder.DecryptString(-580161441), String.Empty, String.Empty, MessageDialog.IconKind.Warning);
					}
					rejected = true;
				}

				// A rejected choice sets the combo back to the item of the current attribute.
				if (rejected)
				{
					int index = _linkComboBox.FindItemIndex(_editAttribute);
					_linkComboBox.SelectedIndex = index;
					return;
				}

				// The axis is parsed from the first character of the caption. If parsing fails,
				// the error is logged and the axis stays as it was.
				string axisName = selected.Caption.Substring(0, 1);
				CurveAxisItem orientation = _editAttribute as CurveAxisItem;
				if (orientation != null)
				{
					try
					{
						orientation.orientation = (CurveAxisItem.__Axis)Enum.Parse(typeof(CurveAxisItem.__Axis), axisName);
					}
					catch
					{
						AppController.TryLog(this, StringDecoder.DecryptString(-580164823), StringDecoder.DecryptString(-580164900));
					}
				}
				else
				{
					ChannelSlider slider = _editAttribute as ChannelSlider;
					if (slider != null)
					{
						try
						{
							slider.axis = (ChannelSlider.Axis)Enum.Parse(typeof(ChannelSlider.Axis), axisName);
						}
						catch
						{
							AppController.TryLog(this, StringDecoder.DecryptString(-580164874), StringDecoder.DecryptString(-580164900));
						}
					}
				}

				RefreshSelectedAttributeNode();
			}
		}

		/// <summary>
		/// Sizes the attribute panel so bottomControl and the button strip both fit, capped at the
		/// space left in this control. For example, a control ending at 228 with a 101-pixel button
		/// panel gives 329.
		/// </summary>
		private void ResizeAttributePanel(Control bottomControl)
		{
			this.SuspendLayout();
			if (!_showingLevelTrack)
			{
				int height;
				if (bottomControl == null)
				{
					height = _attributeButtonsPanel.Height + 200;
				}
				else
				{
					height = bottomControl.Bottom + _attributeButtonsPanel.Height;
				}
				// The panel never grows past the bottom of this control. With no bottom control it
				// is 200 pixels plus the buttons panel.
				attributePanel.Height = Math.Min(height, this.ClientSize.Height - attributePanel.Top);
			}
			else
			{
				// In level-track layout, sizing is left to OnResize, which fills the remaining
				// height.
				OnResize(new EventArgs());
			}
			this.ResumeLayout();
		}

		private NumericPairControl AddRangeControl(NumericPairControl previous, int minValue, int maxValue, bool resize)
		{
			// The row that was clicked becomes a linked row holding its values. The new row below
			// it takes the append role.
			previous.SetMode(NumericPairControl.EditMode.ModeTwo);
			previous.SetMinValue(minValue);
			previous.SetMaxValue(maxValue);

			// previous is passed to the constructor and previous.next is set here.
			// RangeControl_RemoveClick follows next to find the rows that come later.
			NumericPairControl control = new NumericPairControl(previous, null);
			previous.next = control;
			control.SetMode(NumericPairControl.EditMode.ModeOne);
			// Placed 6 pixels below the previous row, the same gap that RangeControl_RemoveClick
			// closes.
			control.Location = new Point(previous.Left, previous.Bottom + 6);
			control.AddModeOneClickHandler(new EventHandler(RangeControl_AddClick));
			control.AddModeTwoClickHandler(new EventHandler(RangeControl_RemoveClick));
			control.AddUserChangedHandler(new EventHandler(RangeControl_UserChanged));
			// The name prefix lets ClearAttributePanelControls remove this row when the panel is
			// rebuilt.
			control.Name = StringDecoder.DecryptString(-580157674) + control.GetDepth().ToString();
			// Each chain row takes its bounds from the fixed chain row.
			control.SetLowerBound(_rangeChainControl.GetLowerBound());
			control.SetUpperBound(_rangeChainControl.GetUpperBound());
			control.SetToolTip(_toolTip);
			attributePanel.Controls.Add(control);

			if (resize)
			{
				ResizeAttributePanel(control);
			}

			return control;
		}

		/// <summary>
		/// The clicked row keeps its values and becomes a linked row, and those values are then
		/// stored as the segment for its depth.
		/// </summary>
		private void RangeControl_AddClick(object sender, EventArgs e)
		{
			NumericPairControl control = (NumericPairControl)sender;
			AddRangeControl(control, control.GetMinValue(), control.GetMaxValue(), true);
			UpdateChainedSegment(control);
		}

		/// <summary>
		/// Removes a chain row. A row with depth above 0 is unlinked and removed. For the fixed row
		/// at depth 0, the row after it is removed instead and its values move up into the fixed
		/// row. Later rows then shift up, the panel is resized to the new bottom row, and the
		/// matching segment is removed last.
		/// </summary>
		private void RangeControl_RemoveClick(object sender, EventArgs e)
		{
			NumericPairControl control = (NumericPairControl)sender;
			int depth = 0;
			NumericPairControl following = null;

			if (control.GetDepth() != 0)
			{
				depth = control.GetDepth();
				following = control.next;
				if (control.next != null)
				{
					control.next.parent = control.parent;
				}
				if (control.parent != null)
				{
					control.parent.next = control.next;
				}
				attributePanel.Controls.Remove(control);
			}
			else if (control.next != null)
			{
				depth = 0;
				following = control.next.next;
				NumericPairControl removed = control.next;
				control.SetMinValue(removed.GetMinValue());
				control.SetMaxValue(removed.GetMaxValue());
				if (removed.next != null)
				{
					removed.next.parent = control;
				}
				control.next = removed.next;
				attributePanel.Controls.Remove(removed);
			}

			NumericPairControl last = null;
			for (NumericPairControl current = following; current != null; current = current.next)
			{
				last = current;
				// Every row after the removed one moves up by one row height plus the 6 pixel gap
				// used in AddRangeControl.
				current.Top -= current.Height + 6;
			}

			// When no rows follow, the fixed first row becomes the bottom of the chain and goes
			// back to append mode.
			if (last == null)
			{
				last = _rangeChainControl;
				_rangeChainControl.SetMode(NumericPairControl.EditMode.ModeOne);
			}

			if (last != null)
			{
				ResizeAttributePanel(last);
			}

			RemoveChainedSegment(depth);
		}

		/// <summary>
		/// Acts only in level-track layout. There the attribute panel fills the height below its
		/// top, and the grid takes what is left above the button strip.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (_showingLevelTrack && attributePanel.Visible)
			{
				attributePanel.Height = this.ClientSize.Height - attributePanel.Top;
				if (_dmxRoboticArrayControl.Visible)
				{
					// The grid is at least 100 pixels tall, even when little room is left.
					_dmxRoboticArrayControl.Height = Math.Max(100, attributePanel.Height - _dmxRoboticArrayControl.Top - _attributeButtonsPanel.Height);
				}
			}
		}

		private void OnNeedValue_RadioButtonCheckChanged(object sender, EventArgs e)
		{
			SetStaticNumberMode(_staticNumberRadioButton.Checked);
		}

		/// <summary>
		/// Static mode enables the slot number input and greys out the dynamic slot list, and
		/// dynamic mode does the reverse. Only colours and enabled states change here.
		/// </summary>
		private void SetStaticNumberMode(bool isStatic)
		{
			Color staticColor = isStatic ? ButtonPainter.GetBlackColor() : ButtonPainter.GetGrayColor();
			Color dynamicColor = !isStatic ? ButtonPainter.GetBlackColor() : ButtonPainter.GetGrayColor();

			_dmxNumberLabel.ForeColor = staticColor;
			_linksLabel.ForeColor = staticColor;
			_linksValueLabel.ForeColor = staticColor;
			_dmxNumericUpDown.Enabled = isStatic;

			_dynamicSlotsLabel.ForeColor = dynamicColor;
			_dmxSlotTreeView.Enabled = !isStatic;
			_addSlotButton.Enabled = !isStatic;
			_removeSlotButton.Enabled = !isStatic;
		}

		/// <summary>
		/// Toggles the drop overlay over the slot list. A second click removes it. Otherwise it
		/// shows a faded snapshot of the list with a centred message, as a drop target for channel
		/// nodes dragged from the tree.
		/// </summary>
		private void _addSlotButton_Click(object sender, EventArgs e)
		{
			if (_dropOverlayShown)
			{
				panel3.Controls.Remove(_dropOverlay);
				_dropOverlayShown = false;
				return;
			}

			_dropOverlayShown = true;

			Rectangle bounds = new Rectangle(new Point(0, 0), _dmxSlotTreeView.Size);
			Bitmap overlay = new Bitmap(bounds.Width, bounds.Height);
			// The slot list is captured as an image and washed with translucent white, so the
			// overlay looks like a faded copy of the list under it.
			_dmxSlotTreeView.DrawToBitmap(overlay, new Rectangle(-bounds.X, -bounds.Y, bounds.Width, bounds.Height));

			using (Graphics graph = Graphics.FromImage(overlay))
			{
				// An alpha of 191 out of 255 covers the list at about three quarters opacity.
				graph.FillRectangle(new SolidBrush(Color.FromArgb(191, Color.White)), 0, 0, overlay.Width, overlay.Height);

				StringFormat format = new StringFormat();
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				graph.DrawString(StringDecoder.DecryptString(-580164964), this.Font, new SolidBrush(ButtonPainter.GetBlackColor()), new RectangleF(0f, 0f, overlay.Width, overlay.Height), format);
			}

			_dropOverlayImage = overlay;
			_dropOverlay.Image = overlay;
			_dropOverlay.Size = overlay.Size;
			_dropOverlay.Location = _dmxSlotTreeView.Location;
			panel3.Controls.Add(_dropOverlay);
			_dropOverlay.BringToFront();
		}

		/// <summary>
		/// Only channel nodes start a drag. The DragObject carries the channel in Tags, which the
		/// overlay's DragDrop handler reads.
		/// </summary>
		private void fixture_model_treeview_ItemDrag(object sender, ItemDragEventArgs e)
		{
			if (((TreeNode)e.Item).Tag is Channel)
			{
				DragObject drag = new DragObject(fixture_model_treeview);
				drag.Tags.Add(((TreeNode)e.Item).Tag);
				this.DoDragDrop(drag, DragDropEffects.Move);
			}
		}

		/// <summary>
		/// One queued overlap check: the segment, the attribute it belongs to, and the control that
		/// shows the result.
		/// </summary>
		private sealed class PendingUpdate
		{
			public ValueRange range;
			public AttributeEditorBase attribute;
			public NumericPairControl box;

			public PendingUpdate(ValueRange range, AttributeEditorBase attribute, NumericPairControl box)
			{
				this.range = range;
				this.attribute = attribute;
				this.box = box;
			}
		}

		/// <summary>
		/// Overlap result from BuildRangeUpdate. It holds no controls, so it can be built on the
		/// worker thread.
		/// </summary>
		private sealed class UpdateResult
		{
			public ArrayList addedRanges;
			public ArrayList newRanges;
			public ArrayList removedRanges;
			public int channelIndex = -1;

			/// <summary>
			/// Joins up to three sections in the order added, new, removed, each with its own
			/// heading and with a separator between sections. Empty or null lists add nothing, so a
			/// result with no overlaps gives an empty string.
			/// </summary>
			public string BuildSummary()
			{
				string text = String.Empty;
				if (addedRanges != null && addedRanges.Count > 0)
				{
					text = StringDecoder.DecryptString(-580159499);
					AppendReferences(ref text, addedRanges);
				}
				if (newRanges != null && newRanges.Count > 0)
				{
					if (text != String.Empty)
					{
						text += StringDecoder.DecryptString(-580159590);
					}
					text += StringDecoder.DecryptString(-580159582);
					AppendReferences(ref text, newRanges);
				}
				if (removedRanges != null && removedRanges.Count > 0)
				{
					if (text != String.Empty)
					{
						text += StringDecoder.DecryptString(-580159590);
					}
					text += StringDecoder.DecryptString(-580159664);
					AppendReferences(ref text, removedRanges);
				}
				return text;
			}

			/// <summary>
			/// Adds one piece per reference: the channel name, the attribute caption, and the
			/// referenced segment's range written low to high, so a 200..100 segment is written as
			/// 100 then 200.
			/// </summary>
			private void AppendReferences(ref string text, ArrayList references)
			{
				foreach (FixtureDefinition.ChannelReference reference in references)
				{
					ValueRange range = (ValueRange)reference.Element.segments[reference.Position];
					text = text + reference.Element.GetBoundTarget().GetDisplayName() + StringDecoder.DecryptString(-580159730) + reference.Element.GetCaption() + StringDecoder.DecryptString(-580159724);
					text = text + (range.StartValue < range.EndValue
						? range.StartValue + StringDecoder.DecryptString(-580159717) + range.EndValue
						: range.EndValue + StringDecoder.DecryptString(-580159717) + range.StartValue);
					text = text + StringDecoder.DecryptString(-580159712);
				}
			}

			/// <summary>
			/// Gives a heading with the channel slot shown one-based when any list has entries, so
			/// Index 3 shows 4. Otherwise it returns an empty string.
			/// </summary>
			public string BuildLabel()
			{
				if (addedRanges != null && addedRanges.Count > 0 || (newRanges != null && newRanges.Count > 0 || removedRanges != null && removedRanges.Count > 0))
				{
					return StringDecoder.DecryptString(-580159689) + (channelIndex + 1);
				}
				return String.Empty;
			}
		}

		/// <summary>
		/// The signature that ProcessRangeUpdates passes to Invoke. It has to match
		/// ApplyRangeUpdate.
		/// </summary>
		private delegate void ApplyUpdateDelegate(NumericPairControl box, UpdateResult result);
	}
}
