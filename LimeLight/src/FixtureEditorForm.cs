    /*
     * Edits one fixture in place. The constructor copies the fixture's manufacturer, model, image,
     * display name, universe, 1-based start address and type comments into the controls, and the
     * handlers write changes back. The invert and swap checkboxes write to the fixture as soon as
     * they change, while name, address and universe are written only by OnAccept, which then
     * closes the form. The address text box drives the DIP panel through OnManualInputChanged, and
     * the auto-set button fills that text box from the project's used-channel count. Every close
     * makes the project update its invalid channels. A small struct pairing a rectangle with a
     * list item sits alongside.
     */
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    public sealed class FixtureEditorForm : CustomFrameForm
    {
        // Fixture being edited.
        private LimeLight.LLDataStructure.Fixture fixture = null;
        private System.Collections.ArrayList primaryItems = new System.Collections.ArrayList();
        private System.Collections.ArrayList secondaryItems = new System.Collections.ArrayList();

        /// <summary>
        /// The fixture is edited in place. Accepting writes the display name, address and universe
        /// straight into it.
        /// </summary>
        public FixtureEditorForm(ref LimeLight.LLDataStructure.Fixture fixture)
        {
            // InitializeComponent must run first: every statement below reads or writes controls
            // it creates, and the event handlers it attaches are what fire when the values below
            // are set.
            InitializeComponent();

            tbManufacturerName.BackColor = ButtonPainter.GetSeparatorColor();
            tbModelName.BackColor = ButtonPainter.GetSeparatorColor();

            // The image's resource name is decoded at runtime and then loaded through
            // ButtonPainter.
            bAutoSet.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580182833)));

            this.fixture = fixture;
            // The DIP panel is given the fixture before its Value is set further down.
            llDipPanel1.ParentFixture = this.fixture;

            // Fixtures whose image source is Embed reload their type before its image, comments
            // and data blocks are read below.
            if (this.fixture.FixtImageSource == FixtureDefinition.__ImageSource.Embed)
            {
                this.fixture.FixtureType.Reload();
            }

            tbManufacturerName.Text = this.fixture.Manufacturer;
            tbModelName.Text = this.fixture.FixtureTypeName;
            pbFixtureType.Image = this.fixture.Image;
            tbChannelName.Text = this.fixture.DisplayName;

            // Populate the drop-down menus
            FixtureManagerForm.LoadUniverses(dmlDMXLimeLight1);
            // Universes must be loaded before the fixture's universe can be selected. Setting the
            // selection can raise SelectedIndexChanged, which calls OnDisplayMonitor while the
            // dialog is still being built.
            dmlDMXLimeLight1.SelectedItem = AppController.ActiveProject().GetFirstUniverse(this.fixture.FixtUniverse);

            // Handle invert checkboxes
            if (!this.fixture.InvertXAvailable)
            {
                // A hidden checkbox keeps its designer default of unchecked, so its handler never
                // runs from here and that fixture flag is left as it was.
                checkBoxInvertX.Visible = false;
            }
            else
            {
                // Setting Checked in the constructor fires the change handler, which writes the
                // same value back to the fixture.
                checkBoxInvertX.Checked = this.fixture.InvertX;
            }

            if (!this.fixture.InvertYAvailable)
            {
                checkBoxInvertY.Visible = false;
            }
            else
            {
                checkBoxInvertY.Checked = this.fixture.InvertY;
            }

            if (!this.fixture.SwapXYAvailable)
            {
                checkBoxInvertYX.Visible = false;
            }
            else
            {
                checkBoxInvertYX.Checked = this.fixture.SwapXY;
            }

            lbFixtureFileName.Text = this.fixture.FixtureFileName;

            // The DIP panel is shown only when the fixture type returns data blocks.
            // OnManualInputChanged checks this visibility before it updates the panel.
            bool dipAvailable = this.fixture.FixtureType.GetDataBlocks() != null;
            if (dipAvailable)
            {
                // The DIP panel shows the same 1-based address as the text box, so BaseAddress 0
                // is displayed as 1.
                llDipPanel1.Value = (uint)(this.fixture.BaseAddress + 1);
            }
            llDipPanel1.Visible = dipAvailable;

            // This runs after the DIP panel has been set. Changing the text raises TextChanged, so
            // OnManualInputChanged pushes the same number into the panel when it is visible. For
            // example, BaseAddress 24 is shown as "25".
            tbSelectDipAddress.Text = (this.fixture.BaseAddress + 1).ToString();
            rtbDescription.Text = this.fixture.FixtureType.GetComments();
        }

        private void OnAutoSet(object sender, EventArgs e)
        {
            // Asks the project how many channels are used in the selected universe and offers the
            // next one as the start address. For example, a result of 24 puts "25" in the text
            // box, which OnAccept stores as BaseAddress 24. Setting the text also updates the DIP
            // panel.
            LimeLight.LLDataStructure.Universe universe = dmlDMXLimeLight1.SelectedItem as LimeLight.LLDataStructure.Universe;
            // -1 stands for no selected universe when the next free address is queried.
            int universeId = (universe != null) ? universe.UniID : -1;

            int suggested = AppController.ActiveProject().GetUsedChannels(universeId);
            // Addresses shown to the user are 1-based and stored 0-based. A suggestion of 512 or
            // more would give a start address past the end of a 512-channel universe, so the
            // dialog warns and leaves the text box unchanged.
            if (suggested >= 512)
            {
                // The warning's text and caption are decoded at runtime. Only the message box is
                // shown, and no field changes.
                MessageBox.Show(StringDecoder.DecryptString(-580182817), StringDecoder.DecryptString(-580158364), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            tbSelectDipAddress.Text = (suggested + 1).ToString();
        }

        private void OnClearDisplayName(object sender, EventArgs e)
        {
            // Double-clicking the name box empties only the text box. The fixture's DisplayName
            // changes only if the edit is accepted.
            tbChannelName.Clear();
        }

        private void OnAccept(object sender, EventArgs e)
        {
            LimeLight.LLDataStructure.Universe uni = dmlDMXLimeLight1.SelectedItem as LimeLight.LLDataStructure.Universe;
            // With no universe selected, -1 is stored as the fixture's universe.
            int selectedUniID = (uni != null) ? uni.UniID : -1;

            int address;
            // Text that does not parse as an integer cancels the accept step: nothing is written
            // and the dialog stays open.
            if (!int.TryParse(tbSelectDipAddress.Text, out address) || address < 1)
            {
                return;
            }

            this.fixture.DisplayName = tbChannelName.Text;
            // The text box holds a 1-based address and BaseAddress is 0-based, so an entered 1 is
            // stored as 0 and 512 as 511. Values below 1 also cancel the accept step.
            this.fixture.BaseAddress = address - 1;
            this.fixture.FixtUniverse = selectedUniID;

            // Close raises FormClosed, so OnFormClosed runs after the new address and universe are
            // already stored on the fixture.
            Close();
        }

        private void OnCheckBoxInvertXCheckedChanged(object sender, EventArgs e)
        {
            // The invert and swap checkboxes write to the fixture as soon as they change, not in
            // OnAccept. Closing without accepting keeps these changes but drops the name, address
            // and universe edits.
            this.fixture.InvertX = checkBoxInvertX.Checked;
        }

        private void OnCheckBoxInvertYCheckedChanged(object sender, EventArgs e)
        {
            // Like InvertX, this is written immediately and is not undone if the dialog is closed
            // without accepting.
            this.fixture.InvertY = checkBoxInvertY.Checked;
        }

        private void OnCheckBoxInvertYXCheckedChanged(object sender, EventArgs e)
        {
            // The checkbox named InvertYX drives the fixture's SwapXY flag.
            this.fixture.SwapXY = checkBoxInvertYX.Checked;
        }

        private void OnDisplayMonitor(object sender, EventArgs e)
        {
            // Runs on every change of the universe selection, including the one made in the
            // constructor. It asks the project to locate the interface of the selected universe,
            // or passes -1 when nothing is selected.
            LimeLight.LLDataStructure.Universe uni = dmlDMXLimeLight1.SelectedItem as LimeLight.LLDataStructure.Universe;
            // This passes the universe's InterfaceId rather than its UniID.
            int selectedUniID = (uni != null) ? uni.InterfaceId : -1;
            AppController.ActiveProject().LocateInterface(selectedUniID);
        }

        private void OnManualInputChanged(object sender, EventArgs e)
        {
            uint newValue;
            // Only non-negative integers reach the DIP panel. Other text leaves the panel at its
            // previous value.
            if (llDipPanel1.Visible && uint.TryParse(tbSelectDipAddress.Text, out newValue))
            {
                // The panel receives the number exactly as typed, the same 1-based value the
                // constructor gives it. Refresh repaints the panel at once instead of waiting for
                // the next paint.
                llDipPanel1.Value = newValue;
                llDipPanel1.Refresh();
            }
        }

        /// <summary>
        /// InitializeComponent never assigns components, so it stays null and only base.Dispose
        /// does any work here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Creates, places and wires every control. It attaches TextChanged to
        /// OnManualInputChanged, SelectedIndexChanged to OnDisplayMonitor and CheckedChanged to the
        /// three flag handlers, and the two buttons get OnAutoSet and OnAccept. Layout is suspended
        /// while the controls are added.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FixtureEditorForm));
            this.lbBaseIndex = new System.Windows.Forms.Label();
            this.tbSelectDipAddress = new System.Windows.Forms.TextBox();
            this.checkBoxInvertX = new System.Windows.Forms.CheckBox();
            this.checkBoxInvertY = new System.Windows.Forms.CheckBox();
            this.dmlDMXLimeLight1 = new OwnerDrawComboBox();
            this.lbBaseUniverse = new System.Windows.Forms.Label();
            this.tbChannelName = new System.Windows.Forms.TextBox();
            this.lbDisplayName = new System.Windows.Forms.Label();
            this.bAccept = new ImageToggleButton();
            this.bAutoSet = new ImageToggleButton();
            this.pbFixtureType = new System.Windows.Forms.PictureBox();
            this.label7 = new System.Windows.Forms.Label();
            this.rtbDescription = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.lbFixtureFileName = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.tbManufacturerName = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbModelName = new System.Windows.Forms.TextBox();
            this.checkBoxInvertYX = new System.Windows.Forms.CheckBox();
            this.llDipPanel1 = new LimeLight.GUI.LLDipPanel();
            ((System.ComponentModel.ISupportInitialize)(this.pbFixtureType)).BeginInit();
            this.SuspendLayout();
            // 
            // lbBaseIndex
            // 
            this.lbBaseIndex.AutoSize = true;
            this.lbBaseIndex.Location = new System.Drawing.Point(38, 132);
            this.lbBaseIndex.Name = "lbBaseIndex";
            this.lbBaseIndex.Size = new System.Drawing.Size(82, 14);
            this.lbBaseIndex.TabIndex = 0;
            this.lbBaseIndex.Text = "Start Address:";
            // 
            // tbSelectDipAddress
            // 
            this.tbSelectDipAddress.Location = new System.Drawing.Point(137, 129);
            this.tbSelectDipAddress.Name = "tbSelectDipAddress";
            this.tbSelectDipAddress.Size = new System.Drawing.Size(60, 22);
            this.tbSelectDipAddress.TabIndex = 3;
            this.tbSelectDipAddress.TextChanged += new System.EventHandler(this.OnManualInputChanged);
            // 
            // checkBoxInvertX
            // 
            this.checkBoxInvertX.AutoSize = true;
            this.checkBoxInvertX.Location = new System.Drawing.Point(373, 177);
            this.checkBoxInvertX.Name = "checkBoxInvertX";
            this.checkBoxInvertX.Size = new System.Drawing.Size(70, 18);
            this.checkBoxInvertX.TabIndex = 4;
            this.checkBoxInvertX.Text = "Invert X";
            this.checkBoxInvertX.UseVisualStyleBackColor = true;
            this.checkBoxInvertX.CheckedChanged += new System.EventHandler(this.OnCheckBoxInvertXCheckedChanged);
            // 
            // checkBoxInvertY
            // 
            this.checkBoxInvertY.AutoSize = true;
            this.checkBoxInvertY.Location = new System.Drawing.Point(373, 201);
            this.checkBoxInvertY.Name = "checkBoxInvertY";
            this.checkBoxInvertY.Size = new System.Drawing.Size(71, 18);
            this.checkBoxInvertY.TabIndex = 5;
            this.checkBoxInvertY.Text = "Invert Y";
            this.checkBoxInvertY.UseVisualStyleBackColor = true;
            this.checkBoxInvertY.CheckedChanged += new System.EventHandler(this.OnCheckBoxInvertYCheckedChanged);
            // 
            // dmlDMXLimeLight1
            // 
            this.dmlDMXLimeLight1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.dmlDMXLimeLight1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dmlDMXLimeLight1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(127)))), ((int)(((byte)(127)))));
            this.dmlDMXLimeLight1.FormattingEnabled = true;
            this.dmlDMXLimeLight1.Location = new System.Drawing.Point(137, 96);
            this.dmlDMXLimeLight1.Name = "dmlDMXLimeLight1";
            this.dmlDMXLimeLight1.Size = new System.Drawing.Size(219, 23);
            this.dmlDMXLimeLight1.TabIndex = 2;
            this.dmlDMXLimeLight1.SelectedIndexChanged += new System.EventHandler(this.OnDisplayMonitor);
            // 
            // lbBaseUniverse
            // 
            this.lbBaseUniverse.AutoSize = true;
            this.lbBaseUniverse.Location = new System.Drawing.Point(38, 100);
            this.lbBaseUniverse.Name = "lbBaseUniverse";
            this.lbBaseUniverse.Size = new System.Drawing.Size(57, 14);
            this.lbBaseUniverse.TabIndex = 11;
            this.lbBaseUniverse.Text = "Universe:";
            // 
            // tbChannelName
            // 
            this.tbChannelName.Location = new System.Drawing.Point(137, 68);
            this.tbChannelName.Name = "tbChannelName";
            this.tbChannelName.Size = new System.Drawing.Size(219, 22);
            this.tbChannelName.TabIndex = 13;
            this.tbChannelName.DoubleClick += new System.EventHandler(this.OnClearDisplayName);
            // 
            // lbDisplayName
            // 
            this.lbDisplayName.AutoSize = true;
            this.lbDisplayName.Location = new System.Drawing.Point(38, 72);
            this.lbDisplayName.Name = "lbDisplayName";
            this.lbDisplayName.Size = new System.Drawing.Size(82, 14);
            this.lbDisplayName.TabIndex = 14;
            this.lbDisplayName.Text = "Display Name:";
            // 
            // bAccept
            // 
            this.bAccept.BackColor = System.Drawing.Color.Transparent;
            this.bAccept.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
            this.bAccept.SetFocusOnClick(true);
            this.bAccept.ForeColor = System.Drawing.Color.Transparent;
            this.bAccept.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
            this.bAccept.SetSourceName(string.Empty);
            this.bAccept.SetTransparencyKey(System.Drawing.Color.Transparent);
            this.bAccept.Location = new System.Drawing.Point(375, 277);
            this.bAccept.Name = "bAccept";
            this.bAccept.SetExternalToolTip(null);
            this.bAccept.Size = new System.Drawing.Size(98, 38);
            this.bAccept.TabIndex = 15;
            this.bAccept.Text = "คേܓ݇ˬҹۿୠ໸";
            this.bAccept.AddClickHandler(new System.EventHandler(this.OnAccept));
            // 
            // bAutoSet
            // 
            this.bAutoSet.BackColor = System.Drawing.Color.Transparent;
            this.bAutoSet.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
            this.bAutoSet.SetFocusOnClick(true);
            this.bAutoSet.ForeColor = System.Drawing.Color.Transparent;
            this.bAutoSet.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
            this.bAutoSet.SetSourceName(string.Empty);
            this.bAutoSet.SetTransparencyKey(System.Drawing.Color.Transparent);
            this.bAutoSet.Location = new System.Drawing.Point(203, 125);
            this.bAutoSet.Name = "bAutoSet";
            this.bAutoSet.SetExternalToolTip(null);
            this.bAutoSet.Size = new System.Drawing.Size(30, 30);
            this.bAutoSet.TabIndex = 16;
            this.bAutoSet.Text = "";
            this.bAutoSet.SetImageLayout(ImageLabel.ImageLayout2.Zoom);
            this.bAutoSet.AddClickHandler(new System.EventHandler(this.OnAutoSet));
            // 
            // pbFixtureType
            // 
            this.pbFixtureType.Location = new System.Drawing.Point(373, 12);
            this.pbFixtureType.Name = "pbFixtureType";
            this.pbFixtureType.Size = new System.Drawing.Size(100, 100);
            this.pbFixtureType.TabIndex = 17;
            this.pbFixtureType.TabStop = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(38, 160);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(69, 14);
            this.label7.TabIndex = 18;
            this.label7.Text = "Description:";
            // 
            // rtbDescription
            // 
            this.rtbDescription.Location = new System.Drawing.Point(41, 177);
            this.rtbDescription.Multiline = true;
            this.rtbDescription.Name = "rtbDescription";
            this.rtbDescription.Size = new System.Drawing.Size(315, 90);
            this.rtbDescription.TabIndex = 19;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(38, 277);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(69, 14);
            this.label8.TabIndex = 20;
            this.label8.Text = "Ident Code:";
            // 
            // lbFixtureFileName
            // 
            this.lbFixtureFileName.AutoSize = true;
            this.lbFixtureFileName.Location = new System.Drawing.Point(38, 298);
            this.lbFixtureFileName.Name = "lbFixtureFileName";
            this.lbFixtureFileName.Size = new System.Drawing.Size(42, 14);
            this.lbFixtureFileName.TabIndex = 21;
            this.lbFixtureFileName.Text = "Name: ";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(38, 16);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(83, 14);
            this.label10.TabIndex = 23;
            this.label10.Text = "Manufacturer:";
            // 
            // tbManufacturerName
            // 
            this.tbManufacturerName.Location = new System.Drawing.Point(137, 12);
            this.tbManufacturerName.Name = "tbManufacturerName";
            this.tbManufacturerName.Size = new System.Drawing.Size(219, 22);
            this.tbManufacturerName.TabIndex = 22;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(38, 44);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(83, 14);
            this.label12.TabIndex = 25;
            this.label12.Text = "Manufacturer:";
            // 
            // tbModelName
            // 
            this.tbModelName.Location = new System.Drawing.Point(137, 40);
            this.tbModelName.Name = "tbModelName";
            this.tbModelName.Size = new System.Drawing.Size(219, 22);
            this.tbModelName.TabIndex = 24;
            // 
            // checkBoxInvertYX
            // 
            this.checkBoxInvertYX.AutoSize = true;
            this.checkBoxInvertYX.Location = new System.Drawing.Point(373, 225);
            this.checkBoxInvertYX.Name = "checkBoxInvertYX";
            this.checkBoxInvertYX.Size = new System.Drawing.Size(91, 18);
            this.checkBoxInvertYX.TabIndex = 26;
            this.checkBoxInvertYX.Text = "Infer Address";
            this.checkBoxInvertYX.UseVisualStyleBackColor = true;
            this.checkBoxInvertYX.CheckedChanged += new System.EventHandler(this.OnCheckBoxInvertYXCheckedChanged);
            // 
            // llDipPanel1
            // 
            this.llDipPanel1.Location = new System.Drawing.Point(256, 132);
            this.llDipPanel1.Name = "llDipPanel1";
            this.llDipPanel1.ParentFixture = null;
            this.llDipPanel1.Size = new System.Drawing.Size(217, 16);
            this.llDipPanel1.TabIndex = 27;
            // 
            // FixtureEditorForm
            // 
            this.SetBorderFlags(CustomFrameForm.BorderFlags.None);
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.SetClientSize(new System.Drawing.Size(489, 332));
            this.Controls.Add(this.llDipPanel1);
            this.Controls.Add(this.checkBoxInvertYX);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.tbModelName);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.tbManufacturerName);
            this.Controls.Add(this.lbFixtureFileName);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.rtbDescription);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.pbFixtureType);
            this.Controls.Add(this.bAutoSet);
            this.Controls.Add(this.bAccept);
            this.Controls.Add(this.lbDisplayName);
            this.Controls.Add(this.tbChannelName);
            this.Controls.Add(this.lbBaseUniverse);
            this.Controls.Add(this.checkBoxInvertY);
            this.Controls.Add(this.checkBoxInvertX);
            this.Controls.Add(this.tbSelectDipAddress);
            this.Controls.Add(this.dmlDMXLimeLight1);
            this.Controls.Add(this.lbBaseIndex);
            this.SetBorderStyle(System.Windows.Forms.FormBorderStyle.FixedDialog);
            this.Name = "FixtureEditorForm";
            this.Text = "Device Parameters";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.pbFixtureType)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void OnFormClosed(object sender, FormClosedEventArgs e)
        {
            // The project is refreshed on every close, whether the edit was accepted or not.
            AppController.ActiveProject().UpdateInvalidChannels();
        }

        #endregion

        private IContainer components = null;

        private System.Windows.Forms.Label lbBaseIndex;
        private System.Windows.Forms.TextBox tbSelectDipAddress;
        private System.Windows.Forms.CheckBox checkBoxInvertX;
        private System.Windows.Forms.CheckBox checkBoxInvertY;
        /// <summary>
        /// Holds the project's universes, loaded by FixtureManagerForm.LoadUniverses. The handlers
        /// read SelectedItem with "as", so an empty selection or an item that is not a Universe is
        /// treated as -1.
        /// </summary>
        private OwnerDrawComboBox dmlDMXLimeLight1;
        private System.Windows.Forms.Label lbBaseUniverse;
        private System.Windows.Forms.TextBox tbChannelName;
        private System.Windows.Forms.Label lbDisplayName;
        private ImageToggleButton bAccept;
        private ImageToggleButton bAutoSet;
        private System.Windows.Forms.PictureBox pbFixtureType;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox rtbDescription;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lbFixtureFileName;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox tbManufacturerName;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox tbModelName;
        private System.Windows.Forms.CheckBox checkBoxInvertYX;
        /// <summary>
        /// The designer leaves ParentFixture null. The constructor sets it to the edited fixture
        /// before giving the panel a value.
        /// </summary>
        private LimeLight.GUI.LLDipPanel llDipPanel1;
    }

    /// <summary>
    /// Pairs a rectangle with a ListItem2. Because this is a struct with public fields, each
    /// assignment copies it, and changing a field of a copy leaves the stored value unchanged.
    /// </summary>
    public struct FixtureBounds
    {
        public System.Drawing.Rectangle Bounds;
        public ListItem2 Item;

        public FixtureBounds(System.Drawing.Rectangle bounds, ListItem2 item)
        {
            Bounds = bounds;
            Item = item;
        }
    }
