/*
 * A WinForms control for editing the channel list of a ShowDocument. The tree on the left shows
 * one node per slot, with a NEW node at the end. Selecting a node makes SelectChannel load that
 * slot's label, displayed number and identify setting into the side panel. The name box and the
 * identify controls then write edits back into the slot and the tree. SetEditFixture must run
 * before any interaction, because most members dereference _fixture. _selectedIndex is used both
 * as a tree position and as a slot index, and _updatingIdentify stops writes while the controls
 * are being loaded.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.Design;

namespace LimeLight.FixtureWriter
{
	/// <summary>
	/// Tree position equals slot index only while the NEW node stays last, which RebuildTree, the
	/// name handler and RemoveChannel all preserve.
	/// </summary>
	public class ChannelsPanel : UserControl
	{
		private ShowDocument _fixture;
		private bool _isNewChannel;
		/// <summary>
		/// True while the name box shows the gray "New Channel" text, so the name handler must not
		/// store it as a channel.
		/// </summary>
		private bool _showingPlaceholder;
		private string _lastName = string.Empty;
		private bool _updatingIdentify;
		/// <summary>
		/// Position of the selected tree node, -1 before any selection; it indexes both
		/// _channelTree.Nodes and the fixture's slots.
		/// </summary>
		private int _selectedIndex = -1;
		/// <summary>
		/// Offset added to zero-based indexes for display only; UpdateChannelNumberMode replaces
		/// it.
		/// </summary>
		private ChannelNumberBase _numberBase = ChannelNumberBase.OneBased;
		private System.ComponentModel.IContainer components;
		private CheckableTreeView _channelTree;
		private ImageList _imageList;
		private Label _lblTitleCHAN;
		private TextBox _txtChanName;
		private Label _lblNAME;
		private TextBox _txtChanNumb;
		private Label _lblNUMBER;
		private Panel _panelContainerCHAN;
		private Label _lblSelectedCHAN;
		private ImageToggleButton _btnDELETECHAN;
		private ImageToggleButton _btnCLEARCHAN;
		private ImageToggleButton _btnNEXTCHANIDENTIFY;
		private Label _lblCHANINDEX;
		private CheckBox _cbKEEP;
		private NumericUpDown _nudINDEXChan;
		private HelpButton2 _helpButton;
		private Label _lblIdenifyChannel;

		public ChannelsPanel()
		{
			InitializeComponent();
			_channelTree.SetSelectionColor(ButtonPainter.GetDarkSlateColor());
			_txtChanNumb.BackColor = ButtonPainter.GetSeparatorColor();
			_lblIdenifyChannel.BackColor = ButtonPainter.GetBorderMidColor();
			// The button images are set here at runtime, after InitializeComponent has built the
			// buttons.
			_btnNEXTCHANIDENTIFY.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580165178)));
			_btnCLEARCHAN.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580165172)));
			_btnDELETECHAN.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580165165)));
		}

		/// <summary>
		/// Replaces the edited document and rebuilds every node from it.
		/// </summary>
		public void SetEditFixture(ShowDocument fixt)
		{
			_fixture = fixt;
			RebuildTree();
		}

		/// <summary>
		/// Rebuilds every node from the fixture, so any hand-made node text or image is replaced.
		/// </summary>
		private void RebuildTree()
		{
			_channelTree.Nodes.Clear();
			// The NEW node is added first and every channel is inserted before it, so NEW always
			// ends up last. Each channel node's position then equals its zero-based slot index,
			// which is also its Name.
			_channelTree.Nodes.Add("NEW", "New Channel", "add", "add");
			// Without a fixture or slot list the tree holds only the NEW node.
			if (_fixture != null && _fixture.GetSlots() != null)
			{
				int num = 0;
				foreach (ChainEntry entry in _fixture.GetSlots())
				{
					// A channel is green when some slot refers to it as its identify channel.
					_channelTree.Nodes.Insert(num, CreateChannelNode(num, entry.label, _fixture.FindSlotIndex(num) >= 0));
					num++;
				}
			}
		}

		/// <summary>
		/// Name holds the index as text, which SelectChannel parses back to find the slot.
		/// </summary>
		private AttributeTreeNode CreateChannelNode(int index, string name, bool highlighted)
		{
			string text = FormatChannelText(index, name);
			AttributeTreeNode treeNode = new AttributeTreeNode(text);
			treeNode.SetImageKey(highlighted ? "green" : "gray");
			treeNode.SelectedImageKey = treeNode.ImageKey;
			treeNode.Name = index.ToString();
			return treeNode;
		}

		private string FormatChannelText(int index, string name)
		{
			// The shown number is the zero-based index plus the integer value of the chosen base,
			// so index 0 displays as base + 0.
			return (index + (int)_numberBase).ToString() + ": " + name;
		}

		private void SelectChannel(TreeNode node)
		{
			_selectedIndex = node.Index;
			if (node == null)
			{
				_lblSelectedCHAN.Text = "No Channel Selected";
				_panelContainerCHAN.Hide();
			}
			else
			{
				bool flag = false;
				_panelContainerCHAN.Show();
				if (node.Name == "NEW")
				{
					// NEW shows the next number after the existing channels; with 3 channels and a
					// base whose value is 1 it reads "4: New Channel".
					_txtChanNumb.Text = (GetChannelCount() + (int)_numberBase).ToString() + ": New Channel";
					// While the controls are loaded from the slot, this flag stops
					// SetIdentifyChannel from writing their intermediate values back into
					// parentIndex.
					_updatingIdentify = true;
					_cbKEEP.Checked = false;
					UpdateIdentifyControls();
					_nudINDEXChan.Value = 0;
					_lblIdenifyChannel.Visible = false;
					_updatingIdentify = false;
					_isNewChannel = true;
					SetPlaceholder(true);
					_lastName = string.Empty;
					flag = true;
				}
				else
				{
					int num;
					// The node Name must parse and fall inside the slot list; otherwise flag stays
					// false and the panel is hidden with a log entry.
					if (int.TryParse(node.Name, out num) && num >= 0 && num < _fixture.GetSlots().Count)
					{
						_isNewChannel = false;
						SetPlaceholder(false);
						_txtChanNumb.Text = (num + (int)_numberBase).ToString();
						_txtChanName.Text = _fixture.GetSlots().GetItem(num).label;
						_lastName = _txtChanName.Text;
						_updatingIdentify = true;
						_cbKEEP.Checked = _fixture.GetSlots().GetItem(num).parentIndex >= 0;
						UpdateIdentifyControls();
						// parentIndex is zero-based, with -1 meaning none, while the spinner is
						// one-based with 0 meaning none. A parentIndex of 2 shows 3, and -1 shows
						// 0.
						_nudINDEXChan.Value = ((_fixture.GetSlots().GetItem(num).parentIndex < 0) ? 0 : (_fixture.GetSlots().GetItem(num).parentIndex + 1));
						int num2 = _fixture.FindSlotIndex(num);
						_lblIdenifyChannel.Visible = (num2 >= 0);
						// num2 is zero-based, so one is added for display.
						_lblIdenifyChannel.Text = "Edit This Channel > " + (num2 + 1);
						_updatingIdentify = false;
						flag = true;
					}
				}
				if (!flag)
				{
					_lblSelectedCHAN.Text = "Invalid Channel Name";
					_panelContainerCHAN.Hide();
					AppController.TryLog(this, "Invalid Channel Name", _channelTree.SelectedNode.Name);
				}
			}
		}

		/// <summary>
		/// Turning the placeholder off only restores the text color and leaves the text as it is.
		/// </summary>
		private void SetPlaceholder(bool show)
		{
			if (show)
			{
				// The flag is raised before Text is set so that the TextChanged handler does not
				// add the placeholder text as a real channel.
				_showingPlaceholder = true;
				_txtChanName.Text = "New Channel";
				_txtChanName.ForeColor = Color.Gray;
			}
			else
			{
				_showingPlaceholder = false;
				_txtChanName.ForeColor = ButtonPainter.GetBlackColor();
			}
		}

		/// <summary>
		/// Returns 0 when the fixture has no slot list.
		/// </summary>
		private int GetChannelCount()
		{
			if (_fixture.GetSlots() == null)
			{
				return 0;
			}
			return _fixture.GetSlots().Count;
		}

		/// <summary>
		/// With combine true the slot is cleared and relabelled in place, so no indexes shift;
		/// otherwise the slot is removed and the tree is rebuilt. The guard checks _selectedIndex,
		/// and the delete handler passes that same value as index.
		/// </summary>
		private void RemoveChannel(int index, bool combine)
		{
			if (_selectedIndex < _fixture.GetSlots().Count)
			{
				if (combine)
				{
					_fixture.ApplyItemAction(index, ShowDocument.ChannelChange.clear);
					_channelTree.Nodes[_selectedIndex].Text = FormatChannelText(_selectedIndex, "New Channel");
					SelectChannel(_channelTree.SelectedNode);
				}
				else
				{
					_fixture.ApplyItemAction(index, ShowDocument.ChannelChange.remove);
					RebuildTree();
					if (_channelTree.Nodes.Count > 0)
					{
						// Example: with channels 0 to 2, removing 2 leaves NEW at position 2, so
						// channel 1 is selected.
						int num = index;
						// When the last channel is removed, the same position now holds the NEW
						// node, so the selection steps back to the channel before it.
						if (num > 0 && _channelTree.Nodes[num].Name == "NEW")
						{
							num--;
						}
						_channelTree.SelectedNode = _channelTree.Nodes[num];
					}
				}
			}
		}

		private void OnNameEnter(object sender, EventArgs e)
		{
			if (_isNewChannel)
			{
				// The placeholder flag is cleared first and the text emptied second; TextChanged
				// then sees empty text and adds nothing until the user types.
				SetPlaceholder(false);
				_txtChanName.Text = string.Empty;
			}
		}

		/// <summary>
		/// Once the name handler has created a channel, _isNewChannel is false and the typed name
		/// is kept rather than replaced by the placeholder.
		/// </summary>
		private void OnNameLeave(object sender, EventArgs e)
		{
			if (_isNewChannel)
			{
				SetPlaceholder(true);
			}
		}

		/// <summary>
		/// A rebuild is needed because each node's text embeds its displayed number.
		/// </summary>
		public void UpdateChannelNumberMode(object sender, SelectionEventArgs3 e)
		{
			_numberBase = e.Item;
			RebuildTree();
		}

		/// <summary>
		/// Selecting NEW runs SelectChannel, which shows the placeholder; OnNameEnter then clears
		/// it, so the next keystroke creates a channel.
		/// </summary>
		private void OnNameKeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				// Enter jumps to the NEW node so the next channel can be typed straight away.
				_channelTree.SelectedNode = _channelTree.Nodes["NEW"];
				_txtChanName.Focus();
				OnNameEnter(this, new EventArgs());
			}
		}

		private void OnIdentifyCheckedChanged(object sender, EventArgs e)
		{
			UpdateIdentifyControls();
		}

		/// <summary>
		/// When checked, the range 1..count keeps the spinner on a real channel number. When
		/// unchecked, minimum 0 allows the "none" value that SetIdentifyChannel stores as -1.
		/// </summary>
		private void UpdateIdentifyControls()
		{
			// Raising Minimum to 1 pulls a Value of 0 up to 1 and raises ValueChanged. The
			// explicit SetIdentifyChannel call also stores the value when it has not changed.
			if (_cbKEEP.Checked)
			{
				_nudINDEXChan.Enabled = true;
				_nudINDEXChan.BackColor = ButtonPainter.GetForeColor();
				_nudINDEXChan.Minimum = 1;
				_nudINDEXChan.Maximum = _fixture.GetSlots().Count;
				SetIdentifyChannel((int)_nudINDEXChan.Value);
			}
			else
			{
				_nudINDEXChan.Enabled = false;
				_nudINDEXChan.BackColor = ButtonPainter.GetSeparatorColor();
				_nudINDEXChan.Minimum = 0;
				SetIdentifyChannel(0);
			}
		}

		/// <summary>
		/// Fires for user edits and when a new Minimum clamps Value.
		/// </summary>
		private void OnIdentifyIndexChanged(object sender, EventArgs e)
		{
			SetIdentifyChannel((int)_nudINDEXChan.Value);
		}

		/// <summary>
		/// channelNumber is one-based and 0 means none. The stored parentIndex is channelNumber -
		/// 1, so 3 stores 2 and 0 stores -1.
		/// </summary>
		private void SetIdentifyChannel(int channelNumber)
		{
			// The count check excludes the NEW node, whose index equals the slot count, so no slot
			// is written for it.
			if (!_updatingIdentify && _fixture.GetSlots() != null && _selectedIndex < _fixture.GetSlots().Count)
			{
				int identifyChannelIndex;
				if ((identifyChannelIndex = _fixture.GetSlots().GetItem(_selectedIndex).parentIndex) >= 0)
				{
					// The old target is un-highlighted before parentIndex is overwritten, so at
					// most one node per selected channel is shown green.
					SetNodeHighlight(identifyChannelIndex, false);
				}
				int num = channelNumber - 1;
				_fixture.GetSlots().GetItem(_selectedIndex).parentIndex = num;
				if (num >= 0)
				{
					SetNodeHighlight(num, true);
				}
			}
		}

		/// <summary>
		/// The tree node index is used as the slot index, which holds because the NEW node is
		/// always last.
		/// </summary>
		private void SetNodeHighlight(int index, bool highlighted)
		{
			// Only the image changes; the node text is left as it is.
			_channelTree.Nodes[index].ImageKey = (highlighted ? "green" : "gray");
			_channelTree.Nodes[index].SelectedImageKey = _channelTree.Nodes[index].ImageKey;
		}

		/// <summary>
		/// The bevel region depends on the label's size, so it is recomputed on each resize.
		/// </summary>
		private void OnIdentifyLabelResize(object sender, EventArgs e)
		{
			ButtonPainter.ApplyBevelRegion(_lblIdenifyChannel);
		}

		/// <summary>
		/// components owns the image list, so disposing it releases those images.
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
		/// Builds the controls and names the image list keys "add", "gray" and "green" that the
		/// node code uses. The name box's TextChanged handler has two paths. On the NEW node with
		/// real text, it adds a slot at _selectedIndex (the slot count), inserts the node before
		/// NEW and selects it. Otherwise it writes the label and node text. The delete handler asks
		/// first for any channel but the last: BTN1 clears that channel in place, UTKN cancels, and
		/// any other answer removes it. The last channel is removed without asking.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(ChannelsPanel));
			_imageList = new ImageList(components);
			_lblTitleCHAN = new Label();
			_txtChanName = new TextBox();
			_lblNAME = new Label();
			_txtChanNumb = new TextBox();
			_lblNUMBER = new Label();
			_panelContainerCHAN = new Panel();
			_lblIdenifyChannel = new Label();
			_nudINDEXChan = new NumericUpDown();
			_lblCHANINDEX = new Label();
			_cbKEEP = new CheckBox();
			_lblSelectedCHAN = new Label();
			_helpButton = new HelpButton2();
			_btnDELETECHAN = new ImageToggleButton();
			_btnCLEARCHAN = new ImageToggleButton();
			_btnNEXTCHANIDENTIFY = new ImageToggleButton();
			_channelTree = new CheckableTreeView();
			_panelContainerCHAN.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)_nudINDEXChan).BeginInit();
			SuspendLayout();
			_imageList.ImageStream = (ImageListStreamer)componentResourceManager.GetObject("_channelTree.ImageStream");
			_imageList.TransparentColor = Color.Transparent;
			_imageList.Images.SetKeyName(0, "add");
			_imageList.Images.SetKeyName(1, "gray");
			_imageList.Images.SetKeyName(2, "green");
			_lblTitleCHAN.AutoSize = true;
			_lblTitleCHAN.Font = new Font("Microsoft Sans Serif", 10f, FontStyle.Bold, GraphicsUnit.Point, 0);
			_lblTitleCHAN.Location = new Point(228, 12);
			_lblTitleCHAN.Name = "_lblTitleCHAN";
			_lblTitleCHAN.Size = new Size(129, 17);
			_lblTitleCHAN.TabIndex = 20;
			_lblTitleCHAN.Text = "Channel Property";
			_txtChanName.Location = new Point(92, 26);
			_txtChanName.Name = "_txtChanName";
			_txtChanName.Size = new Size(214, 20);
			_txtChanName.TabIndex = 16;
			_txtChanName.TextChanged += delegate(object sender, EventArgs args)
			{
				if (_channelTree.Nodes[_selectedIndex].Name == "NEW")
				{
					if (!_showingPlaceholder && _txtChanName.Text != string.Empty)
					{
						_fixture.AddItem(_selectedIndex, _txtChanName.Text);
						TreeNode treeNode = CreateChannelNode(_selectedIndex, _txtChanName.Text, _cbKEEP.Checked);
						_channelTree.Nodes.Insert(_selectedIndex, treeNode);
						_channelTree.SelectedNode = treeNode;
						_txtChanNumb.Text = (_selectedIndex + (int)_numberBase).ToString();
						UpdateIdentifyControls();
						_isNewChannel = false;
					}
				}
				else
				{
					if (_selectedIndex < _fixture.GetSlots().Count)
					{
						_fixture.GetSlots().GetItem(_selectedIndex).label = _txtChanName.Text;
					}
					_channelTree.Nodes[_selectedIndex].Text = FormatChannelText(_selectedIndex, _txtChanName.Text);
				}
				_lastName = _txtChanName.Text;
			};
			_txtChanName.Leave += OnNameLeave;
			_txtChanName.KeyPress += OnNameKeyPress;
			_txtChanName.Enter += OnNameEnter;
			_lblNAME.AutoSize = true;
			_lblNAME.Location = new Point(-3, 29);
			_lblNAME.Name = "_lblNAME";
			_lblNAME.Size = new Size(80, 13);
			_lblNAME.TabIndex = 18;
			_lblNAME.Text = "Channel Name";
			_txtChanNumb.Location = new Point(92, 0);
			_txtChanNumb.Name = "_txtChanNumb";
			_txtChanNumb.ReadOnly = true;
			_txtChanNumb.Size = new Size(53, 20);
			_txtChanNumb.TabIndex = 14;
			_lblNUMBER.AutoSize = true;
			_lblNUMBER.Location = new Point(-3, 3);
			_lblNUMBER.Name = "_lblNUMBER";
			_lblNUMBER.Size = new Size(89, 13);
			_lblNUMBER.TabIndex = 15;
			_lblNUMBER.Text = "Channel Number";
			_panelContainerCHAN.Controls.Add(_lblIdenifyChannel);
			_panelContainerCHAN.Controls.Add(_helpButton);
			_panelContainerCHAN.Controls.Add(_nudINDEXChan);
			_panelContainerCHAN.Controls.Add(_lblCHANINDEX);
			_panelContainerCHAN.Controls.Add(_cbKEEP);
			_panelContainerCHAN.Controls.Add(_btnDELETECHAN);
			_panelContainerCHAN.Controls.Add(_btnCLEARCHAN);
			_panelContainerCHAN.Controls.Add(_btnNEXTCHANIDENTIFY);
			_panelContainerCHAN.Controls.Add(_txtChanNumb);
			_panelContainerCHAN.Controls.Add(_lblNUMBER);
			_panelContainerCHAN.Controls.Add(_txtChanName);
			_panelContainerCHAN.Controls.Add(_lblNAME);
			_panelContainerCHAN.Location = new Point(231, 50);
			_panelContainerCHAN.Name = "_panelContainerCHAN";
			_panelContainerCHAN.Size = new Size(306, 199);
			_panelContainerCHAN.TabIndex = 21;
			_panelContainerCHAN.Visible = false;
			_lblIdenifyChannel.AutoEllipsis = true;
			_lblIdenifyChannel.BackColor = Color.DarkGray;
			_lblIdenifyChannel.Location = new Point(0, 58);
			_lblIdenifyChannel.Name = "_lblIdenifyChannel";
			_lblIdenifyChannel.Size = new Size(306, 23);
			_lblIdenifyChannel.TabIndex = 26;
			_lblIdenifyChannel.Text = "Edit COLOR CHANNEL - R";
			_lblIdenifyChannel.TextAlign = ContentAlignment.MiddleCenter;
			_lblIdenifyChannel.Visible = false;
			_lblIdenifyChannel.Resize += OnIdentifyLabelResize;
			_nudINDEXChan.Location = new Point(92, 114);
			_nudINDEXChan.Minimum = 1;
			_nudINDEXChan.Name = "_nudINDEXChan";
			_nudINDEXChan.Size = new Size(53, 20);
			_nudINDEXChan.TabIndex = 22;
			_nudINDEXChan.Value = 1;
			_nudINDEXChan.ValueChanged += OnIdentifyIndexChanged;
			_lblCHANINDEX.AutoSize = true;
			_lblCHANINDEX.Location = new Point(-3, 116);
			_lblCHANINDEX.Name = "_lblCHANINDEX";
			_lblCHANINDEX.Size = new Size(72, 13);
			_lblCHANINDEX.TabIndex = 21;
			_lblCHANINDEX.Text = "Index Channel";
			_cbKEEP.AutoSize = true;
			_cbKEEP.Location = new Point(0, 91);
			_cbKEEP.Name = "_cbKEEP";
			_cbKEEP.Size = new Size(260, 17);
			_cbKEEP.TabIndex = 20;
			_cbKEEP.Text = "This Channel Use Json Identity Setting (Int Value)";
			_cbKEEP.UseVisualStyleBackColor = true;
			_cbKEEP.CheckedChanged += OnIdentifyCheckedChanged;
			_lblSelectedCHAN.AutoSize = true;
			_lblSelectedCHAN.Location = new Point(228, 53);
			_lblSelectedCHAN.Name = "_lblSelectedCHAN";
			_lblSelectedCHAN.Size = new Size(108, 13);
			_lblSelectedCHAN.TabIndex = 22;
			_lblSelectedCHAN.Text = "No Channel Selected";
			_helpButton.SetHelpTopic(StringDecoder.DecryptString(-580163951));
			_helpButton.Location = new Point(266, 88);
			_helpButton.Name = "light1";
			_helpButton.Size = new Size(24, 24);
			_helpButton.TabIndex = 23;
			_helpButton.Text = "light1";
			_btnDELETECHAN.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			_btnDELETECHAN.BackColor = Color.Transparent;
			_btnDELETECHAN.SetContentBounds(new Rectangle(3, 2, 92, 28));
			_btnDELETECHAN.SetFocusOnClick(true);
			_btnDELETECHAN.ForeColor = Color.Transparent;
			_btnDELETECHAN.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
			_btnDELETECHAN.SetSourceName(string.Empty);
			_btnDELETECHAN.SetTransparencyKey(Color.Transparent);
			_btnDELETECHAN.Location = new Point(208, 167);
			_btnDELETECHAN.Name = "_btnDELETECHAN";
			_btnDELETECHAN.SetExternalToolTip(null);
			_btnDELETECHAN.Size = new Size(98, 32);
			_btnDELETECHAN.TabIndex = 19;
			_btnDELETECHAN.Text = "Delete";
			_btnCLEARCHAN.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			_btnCLEARCHAN.BackColor = Color.Transparent;
			_btnCLEARCHAN.SetContentBounds(new Rectangle(3, 2, 92, 28));
			_btnCLEARCHAN.SetFocusOnClick(true);
			_btnCLEARCHAN.ForeColor = Color.Transparent;
			_btnCLEARCHAN.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
			_btnCLEARCHAN.SetSourceName(string.Empty);
			_btnCLEARCHAN.SetTransparencyKey(Color.Transparent);
			_btnCLEARCHAN.Location = new Point(104, 167);
			_btnCLEARCHAN.Name = "_btnCLEARCHAN";
			_btnCLEARCHAN.SetExternalToolTip(null);
			_btnCLEARCHAN.Size = new Size(98, 32);
			_btnCLEARCHAN.TabIndex = 19;
			_btnCLEARCHAN.Text = "Clear";
			_btnNEXTCHANIDENTIFY.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
			_btnNEXTCHANIDENTIFY.BackColor = Color.Transparent;
			_btnNEXTCHANIDENTIFY.SetContentBounds(new Rectangle(3, 2, 92, 28));
			_btnNEXTCHANIDENTIFY.SetFocusOnClick(true);
			_btnNEXTCHANIDENTIFY.ForeColor = Color.Transparent;
			_btnNEXTCHANIDENTIFY.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
			_btnNEXTCHANIDENTIFY.SetSourceName(string.Empty);
			_btnNEXTCHANIDENTIFY.SetTransparencyKey(Color.Transparent);
			_btnNEXTCHANIDENTIFY.Location = new Point(0, 167);
			_btnNEXTCHANIDENTIFY.Name = "_btnNEXTCHANIDENTIFY";
			_btnNEXTCHANIDENTIFY.SetExternalToolTip(null);
			_btnNEXTCHANIDENTIFY.Size = new Size(98, 32);
			_btnNEXTCHANIDENTIFY.TabIndex = 19;
			_btnNEXTCHANIDENTIFY.Text = "Next Channel";
			_btnDELETECHAN.AddClickHandler(delegate(object sender, EventArgs args)
			{
				if (_channelTree.Nodes[_selectedIndex].Name != "NEW")
				{
					if (_selectedIndex < GetChannelCount() - 1)
					{
						MessageDialog.MessageResult result = MessageDialog.ShowMessage(StringDecoder.DecryptString(-580165482) + (_selectedIndex + 1).ToString() + StringDecoder.DecryptString(-580165443), StringDecoder.DecryptString(-580163599) + (_selectedIndex + 1).ToString(), StringDecoder.DecryptString(-580163701), StringDecoder.DecryptString(-580163688), "Combine channel", MessageDialog.IconKind.ASK_EITHER);
						if (result != MessageDialog.MessageResult.UTKN)
						{
							RemoveChannel(_selectedIndex, result == MessageDialog.MessageResult.BTN1);
						}
					}
					else
					{
						RemoveChannel(_selectedIndex, false);
					}
				}
			});
			_channelTree.BackColor = Color.White;
			_channelTree.Dock = DockStyle.Left;
			_channelTree.ForeColor = Color.Black;
			_channelTree.ImageList = _imageList;
			_channelTree.ImageIndex = 1;
			_channelTree.Location = new Point(0, 0);
			_channelTree.Name = "_channelTree";
			_channelTree.SelectedImageIndex = 1;
			_channelTree.SetSelectionColor(Color.Empty);
			_channelTree.ShowLines = false;
			_channelTree.Size = new Size(222, 460);
			_channelTree.TabIndex = 0;
			_channelTree.AfterSelect += delegate(object sender, TreeViewEventArgs args)
			{
				SelectChannel(args.Node);
			};
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(_panelContainerCHAN);
			Controls.Add(_lblTitleCHAN);
			Controls.Add(_channelTree);
			Controls.Add(_lblSelectedCHAN);
			Name = "_channelsComponent";
			Size = new Size(540, 460);
			_panelContainerCHAN.ResumeLayout(false);
			_panelContainerCHAN.PerformLayout();
			((System.ComponentModel.ISupportInitialize)_nudINDEXChan).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
