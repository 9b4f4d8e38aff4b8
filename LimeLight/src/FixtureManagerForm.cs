/*
 * Shows fixture definition files from the fixtures folder as a category tree, and the active
 * project's fixtures as a grouped list with address and universe columns. When the form loads,
 * PopFixtTree reads each file into a FixtureDefinition and puts it under its category node. A file
 * that fails to load goes under a fixed category, and its node's Tag holds the error text. To add
 * fixtures, NewFixt shows the addressing dialog and then calls CreateNewFixture once per fixture;
 * that method places each fixture by the chosen mode, checks that it fits in 512 channels, gives
 * it a free id, files it in a prefixed fixture group and adds a list row. The search box filters
 * the tree and reloads it from disk whenever the text gets shorter, and closing the form restarts
 * the fixture thread.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LimeLight;
using LimeLight.LLDataStructure;

public sealed partial class FixtureManagerForm : CustomFrameForm
{

    private IContainer components = null;
    private TreeView tv_Fixtures;
    private ImageToggleButton BTN_New;
    private ImageToggleButton BTN_Remove;
    private ImageToggleButton BTN_Change;
    private ImageToggleButton BTN_Close;
    private ListView lv_FixturesAddr;
    private ColumnHeader columnHeader1;
    private ColumnHeader columnHeader2;
    private ColumnHeader columnHeader3;
    private ImageToggleButton BTN_Universes;
    private Label lbl_Groups;
    private Label lbl_Fixtures;
    private TextBox _search;
    private OwnerDrawComboBox cmb_AddrMode;
    private PictureBox pictureBox1;
    private LinkLabel linkLbl_Info;
    private HelpButton BTN_Help;
    /// <summary>
    /// Progress window that exists only between TickerStart and TickerEnd; TickerIter checks it for
    /// null, but TickerEnd does not.
    /// </summary>
    private ProgressForm3 m_tick;
    /// <summary>
    /// Cache of group bindings (group plus a fixture file path). NewFixtMissingMaps builds it on
    /// its first call, keeps it for the life of the form and adds to it when it creates a group.
    /// </summary>
    private ArrayList m_fixtureGroupsPortableList;
    /// <summary>
    /// Search text length at the previous TextChanged. A shorter text means the tree must be
    /// reloaded, because filtering only ever removes nodes.
    /// </summary>
    private int lastSearchLength;
    /// <summary>
    /// One NodeEntry for each definition that loaded, keyed by its node text. NewFixt uses it to
    /// recover the definition when a node's Tag is null, and PopFixtTree clears it on every reload.
    /// </summary>
    private ArrayList m_fixtureTreeNodeList = new ArrayList();

    public FixtureManagerForm()
    {
        try
        {
            #region initialize
            // Must run first, because every line below sets properties on controls that
            // InitializeComponent creates.
            InitializeComponent();

            linkLbl_Info.LinkColor = ButtonPainter.GetGreenColor();
            linkLbl_Info.ActiveLinkColor = ButtonPainter.GetLimeColor();
            linkLbl_Info.VisitedLinkColor = ButtonPainter.GetGreenColor();

            ButtonPainter.ApplyInsetBevelRegion(lbl_Fixtures, 1);
            ButtonPainter.ApplyInsetBevelRegion(lbl_Groups, 1);

            this.Icon = ButtonPainter.GetResourceIcon(StringDecoder.DecryptString(-580190077));

            BTN_New.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580190057)));
            BTN_Remove.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580190056)));
            BTN_Change.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580190038)));
            BTN_Universes.SetImage(ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580190032)));

            pictureBox1.Image = ButtonPainter.GetResourceImage(StringDecoder.DecryptString(-580190138));

            // Index 0 selects the search mode that matches fixtures inside categories;
            // tb_Search_TextChanged treats any other index as matching top-level nodes only.
            cmb_AddrMode.SelectedIndex = 0;
            #endregion
        }
        catch (InvalidOperationException ex) { AppController.LogInfo(StringDecoder.DecryptString(-580190135), StringDecoder.DecryptString(-580190098), ex.Message, StringDecoder.DecryptString(-580190195)); }
    }

    #region dispose
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        // Managed components are released only on an explicit Dispose. On the finalizer path
        // (disposing false) other managed objects must not be touched.
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }
    #endregion

    #region fixture manager
    /// <summary>
    /// Creates and lays out the controls and wires their events. The Load handler fills the tree
    /// from the fixtures folder and fills the list only when a project is active; it catches only
    /// InvalidOperationException.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FixtureManagerForm));
        this.tv_Fixtures = new System.Windows.Forms.TreeView();
        this.BTN_New = new ImageToggleButton();
        this.BTN_Remove = new ImageToggleButton();
        this.BTN_Change = new ImageToggleButton();
        this.BTN_Close = new ImageToggleButton();
        this.lv_FixturesAddr = new System.Windows.Forms.ListView();
        this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
        this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
        this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
        this.BTN_Universes = new ImageToggleButton();
        this.lbl_Groups = new System.Windows.Forms.Label();
        this.lbl_Fixtures = new System.Windows.Forms.Label();
        this._search = new System.Windows.Forms.TextBox();
        this.cmb_AddrMode = new OwnerDrawComboBox();
        this.pictureBox1 = new System.Windows.Forms.PictureBox();
        this.linkLbl_Info = new System.Windows.Forms.LinkLabel();
        this.BTN_Help = new HelpButton();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
        this.SuspendLayout();
        // 
        // tv_Fixtures
        // 
        this.tv_Fixtures.Location = new System.Drawing.Point(2, 30);
        this.tv_Fixtures.Name = StringDecoder.DecryptString(-580190184);
        this.tv_Fixtures.Size = new System.Drawing.Size(218, 400);
        this.tv_Fixtures.TabIndex = 0;
        this.tv_Fixtures.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tv_Fixtures_DoubleMouseClick);
        this.tv_Fixtures.NodeMouseHover += new System.Windows.Forms.TreeNodeMouseHoverEventHandler(this.tv_Fixtures_NodeMouseHover);
        // 
        // btn_New
        // 
        this.BTN_New.BackColor = System.Drawing.Color.Transparent;
        this.BTN_New.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
        this.BTN_New.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject(StringDecoder.DecryptString(-580190159)));
        this.BTN_New.SetFocusOnClick(true);
        this.BTN_New.ForeColor = System.Drawing.Color.Transparent;
        this.BTN_New.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.BTN_New.SetSourceName(StringDecoder.DecryptString(-580188207));
        this.BTN_New.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.BTN_New.Location = new System.Drawing.Point(226, 30);
        this.BTN_New.Name = StringDecoder.DecryptString(-580188172);
        this.BTN_New.SetExternalToolTip(null);
        this.BTN_New.Size = new System.Drawing.Size(98, 38);
        this.BTN_New.TabIndex = 2;
        this.BTN_New.Text = StringDecoder.DecryptString(-580160409);
        this.BTN_New.AddClickHandler(new System.EventHandler(this.BTN_New_Click));
        // 
        // btn_Remove
        // 
        this.BTN_Remove.BackColor = System.Drawing.Color.Transparent;
        this.BTN_Remove.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
        this.BTN_Remove.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject(StringDecoder.DecryptString(-580188281)));
        this.BTN_Remove.SetFocusOnClick(true);
        this.BTN_Remove.ForeColor = System.Drawing.Color.Transparent;
        this.BTN_Remove.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.BTN_Remove.SetSourceName(string.Empty);
        this.BTN_Remove.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.BTN_Remove.Location = new System.Drawing.Point(226, 74);
        this.BTN_Remove.Name = StringDecoder.DecryptString(-580163979);
        this.BTN_Remove.SetExternalToolTip(null);
        this.BTN_Remove.Size = new System.Drawing.Size(98, 38);
        this.BTN_Remove.TabIndex = 3;
        this.BTN_Remove.Text = StringDecoder.DecryptString(-580160441);
        this.BTN_Remove.AddClickHandler(new System.EventHandler(this.btn_Remove_Click));
        // 
        // btn_Change
        // 
        this.BTN_Change.BackColor = System.Drawing.Color.Transparent;
        this.BTN_Change.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
        this.BTN_Change.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject(StringDecoder.DecryptString(-580188252)));
        this.BTN_Change.SetFocusOnClick(true);
        this.BTN_Change.ForeColor = System.Drawing.Color.Transparent;
        this.BTN_Change.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.BTN_Change.SetSourceName(string.Empty);
        this.BTN_Change.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.BTN_Change.Location = new System.Drawing.Point(226, 118);
        this.BTN_Change.Name = StringDecoder.DecryptString(-580188349);
        this.BTN_Change.SetExternalToolTip(null);
        this.BTN_Change.Size = new System.Drawing.Size(98, 38);
        this.BTN_Change.TabIndex = 4;
        this.BTN_Change.Text = StringDecoder.DecryptString(-580185115);
        this.BTN_Change.AddClickHandler(new System.EventHandler(this.btn_EditFixt_Click));
        // 
        // btn_Done
        // 
        this.BTN_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.BTN_Close.BackColor = System.Drawing.Color.Transparent;
        this.BTN_Close.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
        this.BTN_Close.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject(StringDecoder.DecryptString(-580188331)));
        this.BTN_Close.SetFocusOnClick(true);
        this.BTN_Close.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580160540), 9F, System.Drawing.FontStyle.Bold);
        this.BTN_Close.ForeColor = System.Drawing.Color.Transparent;
        this.BTN_Close.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.BTN_Close.SetSourceName(string.Empty);
        this.BTN_Close.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.BTN_Close.Location = new System.Drawing.Point(808, 661);
        this.BTN_Close.Name = StringDecoder.DecryptString(-580176613);
        this.BTN_Close.SetExternalToolTip(null);
        this.BTN_Close.Size = new System.Drawing.Size(98, 38);
        this.BTN_Close.TabIndex = 10;
        this.BTN_Close.Text = StringDecoder.DecryptString(-580161441);
        this.BTN_Close.AddClickHandler(new System.EventHandler(this.btn_Done_Click));
        // 
        // lv_Fixtures
        // 
        this.lv_FixturesAddr.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
        this.columnHeader1,
        this.columnHeader2,
        this.columnHeader3});
        this.lv_FixturesAddr.FullRowSelect = true;
        this.lv_FixturesAddr.Location = new System.Drawing.Point(330, 30);
        this.lv_FixturesAddr.Name = StringDecoder.DecryptString(-580188300);
        this.lv_FixturesAddr.Size = new System.Drawing.Size(253, 400);
        this.lv_FixturesAddr.TabIndex = 1;
        this.lv_FixturesAddr.UseCompatibleStateImageBehavior = false;
        this.lv_FixturesAddr.View = System.Windows.Forms.View.Details;
        this.lv_FixturesAddr.DoubleClick += new System.EventHandler(this.lv_Fixtures_DoubleClick);
        // 
        // columnHeader1
        // 
        this.columnHeader1.Text = StringDecoder.DecryptString(-580165953);
        this.columnHeader1.Width = 160;
        // 
        // columnHeader2
        // 
        this.columnHeader2.Text = StringDecoder.DecryptString(-580188413);
        // 
        // columnHeader3
        // 
        this.columnHeader3.Text = StringDecoder.DecryptString(-580188395);
        this.columnHeader3.Width = 100;
        // 
        // btn_Universes
        // 
        this.BTN_Universes.BackColor = System.Drawing.Color.Transparent;
        this.BTN_Universes.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
        this.BTN_Universes.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject(StringDecoder.DecryptString(-580188378)));
        this.BTN_Universes.SetFocusOnClick(true);
        this.BTN_Universes.ForeColor = System.Drawing.Color.Transparent;
        this.BTN_Universes.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.BTN_Universes.SetSourceName(string.Empty);
        this.BTN_Universes.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.BTN_Universes.Location = new System.Drawing.Point(226, 392);
        this.BTN_Universes.Name = StringDecoder.DecryptString(-580188475);
        this.BTN_Universes.SetExternalToolTip(null);
        this.BTN_Universes.Size = new System.Drawing.Size(98, 38);
        this.BTN_Universes.TabIndex = 5;
        this.BTN_Universes.Text = StringDecoder.DecryptString(-580188457);
        this.BTN_Universes.AddClickHandler(new System.EventHandler(this.BTN_Universes_Click));
        // 
        // lbl_Groups
        // 
        this.lbl_Groups.BackColor = System.Drawing.Color.Gray;
        this.lbl_Groups.Location = new System.Drawing.Point(327, 2);
        this.lbl_Groups.Name = StringDecoder.DecryptString(-580188447);
        this.lbl_Groups.Size = new System.Drawing.Size(256, 25);
        this.lbl_Groups.TabIndex = 22;
        this.lbl_Groups.Text = StringDecoder.DecryptString(-580188417);
        this.lbl_Groups.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // lbl_Fixtures
        // 
        this.lbl_Fixtures.BackColor = System.Drawing.Color.Gray;
        this.lbl_Fixtures.Location = new System.Drawing.Point(2, 2);
        this.lbl_Fixtures.Name = StringDecoder.DecryptString(-580188536);
        this.lbl_Fixtures.Size = new System.Drawing.Size(218, 25);
        this.lbl_Fixtures.TabIndex = 21;
        this.lbl_Fixtures.Text = StringDecoder.DecryptString(-580188505);
        this.lbl_Fixtures.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // _search
        // 
        this._search.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this._search.Location = new System.Drawing.Point(22, 662);
        this._search.Name = StringDecoder.DecryptString(-580161207);
        this._search.Size = new System.Drawing.Size(97, 22);
        this._search.TabIndex = 7;
        this._search.TextChanged += new System.EventHandler(this.tb_Search_TextChanged);
        // 
        // cmb_AddrMode
        // 
        this.cmb_AddrMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.cmb_AddrMode.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        this.cmb_AddrMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.cmb_AddrMode.ForeColor = System.Drawing.Color.FromArgb(127, 127, 127);
        this.cmb_AddrMode.FormattingEnabled = true;
        this.cmb_AddrMode.Items.AddRange(new object[] {
        StringDecoder.DecryptString(-580188495),
        StringDecoder.DecryptString(-580188594)});
        this.cmb_AddrMode.Location = new System.Drawing.Point(122, 662);
        this.cmb_AddrMode.Name = StringDecoder.DecryptString(-580188581);
        this.cmb_AddrMode.Size = new System.Drawing.Size(110, 23);
        this.cmb_AddrMode.TabIndex = 6;
        // 
        // pictureBox1
        // 
        this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.pictureBox1.Location = new System.Drawing.Point(3, 663);
        this.pictureBox1.Name = StringDecoder.DecryptString(-580188554);
        this.pictureBox1.Size = new System.Drawing.Size(16, 16);
        this.pictureBox1.TabIndex = 23;
        this.pictureBox1.TabStop = false;
        // 
        // linkLbl_Info
        // 
        this.linkLbl_Info.AutoSize = true;
        this.linkLbl_Info.Location = new System.Drawing.Point(235, 189);
        this.linkLbl_Info.Name = StringDecoder.DecryptString(-580188666);
        this.linkLbl_Info.Size = new System.Drawing.Size(81, 42);
        this.linkLbl_Info.TabIndex = 24;
        this.linkLbl_Info.TabStop = true;
        this.linkLbl_Info.Text = StringDecoder.DecryptString(-580188652);
        this.linkLbl_Info.TextAlign = System.Drawing.ContentAlignment.TopCenter;
        this.linkLbl_Info.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLbl_Info_LinkClicked);
        // 
        // BTN_Help
        // 
        this.BTN_Help.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.BTN_Help.BackColor = System.Drawing.Color.Transparent;
        this.BTN_Help.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
        this.BTN_Help.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject(StringDecoder.DecryptString(-580188612)));
        this.BTN_Help.SetFocusOnClick(true);
        this.BTN_Help.ForeColor = System.Drawing.Color.Transparent;
        this.BTN_Help.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.BTN_Help.SetSourceName(string.Empty);
        this.BTN_Help.SetImage((System.Drawing.Image)resources.GetObject(StringDecoder.DecryptString(-580188689)));
        this.BTN_Help.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.BTN_Help.Location = new System.Drawing.Point(728, 679);
        this.BTN_Help.Name = StringDecoder.DecryptString(-580188785);
        this.BTN_Help.SetExternalToolTip(null);
        this.BTN_Help.Size = new System.Drawing.Size(98, 38);
        this.BTN_Help.TabIndex = 25;
        this.BTN_Help.Text = StringDecoder.DecryptString(-580175558);
        this.BTN_Help.SetHelpTopic(6);
        this.BTN_Help.AddClickHandler(new System.EventHandler(this.BTN_Help_Click));
        // 
        // FixtureManagerForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.SetClientSize(new System.Drawing.Size(935, 723));
        this.Controls.Add(this.BTN_Help);
        this.Controls.Add(this.linkLbl_Info);
        this.Controls.Add(this.pictureBox1);
        this.Controls.Add(this.cmb_AddrMode);
        this.Controls.Add(this._search);
        this.Controls.Add(this.BTN_Universes);
        this.Controls.Add(this.lbl_Groups);
        this.Controls.Add(this.lbl_Fixtures);
        this.Controls.Add(this.BTN_New);
        this.Controls.Add(this.lv_FixturesAddr);
        this.Controls.Add(this.BTN_Remove);
        this.Controls.Add(this.tv_Fixtures);
        this.Controls.Add(this.BTN_Change);
        this.Controls.Add(this.BTN_Close);
        this.SetResizable(false);
        this.MaximizeBox = false;
        this.Name = StringDecoder.DecryptString(-580188763);
        this.SetRestoredSize(new System.Drawing.Size(939, 747));
        this.Text = StringDecoder.DecryptString(-580188739);
        this.Load += delegate(object sender, EventArgs e) 
        { 
            try 
            {
                PopFixtTree(AppController.Paths.GetFixturesFolder());
                if (AppController.ActiveProject() != null)
                    PopFixtLvLs(AppController.ActiveProject());
            }
            catch (InvalidOperationException ex) 
            {
                AppController.LogWithLevel(LogDetail.Normal, StringDecoder.DecryptString(-580190135), StringDecoder.DecryptString(-580190098), ex.Message, StringDecoder.DecryptString(-580188841)); 
            }
        };
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FpatchWindowCleanUp);
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    /// <summary>
    /// Populate combo box with the universes of the active show
    /// </summary>
    /// <param name="cmbUnivs"></param>
    public static void LoadUniverses(OwnerDrawComboBox cmbUnivs)
    {
        // Adds one item per universe index and uses an unassigned 512-channel placeholder where no
        // universe exists, so item positions match universe indices. For example, a count of 3
        // with index 1 missing gives [U0, placeholder, U2]. Requires an active project.
        cmbUnivs.Items.Clear();

        for (int i = 0; i < AppController.ActiveProject().GetUniverseCount(); i++)
        {
            Universe staticUniverse = AppController.ActiveProject().GetFirstUniverse(i);

            if (staticUniverse != null)
                cmbUnivs.Items.Add(staticUniverse);
            else
                cmbUnivs.Items.Add(new Universe(512, 0, null, Universe.AllocMode.Unassigned));
        }

        // Make one item selected by default to have slider value set.
        if (cmbUnivs.Items.Count > 0)
            cmbUnivs.SelectedIndex = 0;
    }

    /// <summary>
    /// populate list box fixture items
    /// </summary>
    /// <param name="fixturePatch"></param>
    private void PopFixtLvLs(ShowData fixturePatch)
    {
        // clear previous
        lv_FixturesAddr.Items.Clear();

        // Rebuilds every row from the project by fixture index. Groups are not cleared here; the
        // single-fixture overload reuses them by header.
        for (int i = 0; i < fixturePatch.FixtureCount(); i++)
        {
            Fixture fixt = fixturePatch.GetFixtureByIndex(i);
            PopFixtLvLs(fixt);
        }
    }
    /// <summary>
    /// populate list box fixture item
    /// </summary>
    /// <param name="fixt"></param>
    private void PopFixtLvLs(Fixture fixt)
    {
        // Looks for an existing group whose header equals the fixture type name, so fixtures of
        // the same type share one group; if several match, the last one wins.
        ListViewGroup currGrp = null;
        foreach (ListViewGroup preGrp in lv_FixturesAddr.Groups)
            if (preGrp.Header == fixt.FixtureTypeName)
                currGrp = preGrp;

        if (currGrp == null)
            currGrp = new ListViewGroup(fixt.FixtureTypeName);

        // Ids and addresses are stored 0-based and shown 1-based, so FixtureId 0 shows as "1" and
        // BaseAddress 0 shows as "1". The Tag keeps the Fixture for editing and removal.
        ListViewItem lvi = new ListViewItem(Convert.ToString(fixt.FixtureId + 1) + StringDecoder.DecryptString(-580159515) + fixt.DisplayName, currGrp);
        lvi.Tag = fixt;
        lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, Convert.ToString(fixt.BaseAddress + 1)));
        lvi.SubItems.Add(AppController.ActiveProject().GetUniverseLabel(fixt.FixtUniverse));
        lv_FixturesAddr.Groups.Add(currGrp);
        lv_FixturesAddr.Items.Add(lvi);
    }

    /// <summary>
    /// populate tree view with xml fixture info !
    /// </summary>
    /// <param name="fixturePath"></param>
    private void PopFixtTree(string fixturePath)
    {
        // Clears the tree and the lookup list, loads every matching file under a progress window,
        // and then sorts the nodes alphabetically by text.
        tv_Fixtures.Nodes.Clear();

        m_fixtureTreeNodeList.Clear();

        DirectoryInfo dirInfo = new DirectoryInfo(fixturePath);
        FileInfo[] dirFiles = dirInfo.GetFiles(StringDecoder.DecryptString(-580188825));

        // The progress maximum is the file count. The final TickerIter(dirFiles.Length) reports
        // completion before the window closes.
        TickerStart(dirFiles.Length, StringDecoder.DecryptString(-580188819));

        for (int i = 0; i < dirFiles.Length; i++)
        {
            TickerIter(i, dirFiles[i].Name);

            LoadFixtureFile(dirFiles[i]);
            Console.WriteLine(dirFiles[i].Name);
        }

        TickerIter(dirFiles.Length, string.Empty);

        TickerEnd();

        tv_Fixtures.Sort();
        tv_Fixtures.Update();
    }
    #endregion // FIXTURE MANAGER


    #region TICKR
    /// <summary>
    /// Creates a new progress window each time, replacing any reference held before.
    /// </summary>
    private void TickerStart(int max, String msg)
    {
        m_tick = new ProgressForm3(msg, StringDecoder.DecryptString(-580188913), max);
    }
    private void TickerIter(int cur, string str)
    {
        if (m_tick != null)
            m_tick.ReportProgress(cur, StringDecoder.DecryptString(-580188902) + str + StringDecoder.DecryptString(-580167771));
    }
    /// <summary>
    /// Must be preceded by TickerStart, since m_tick is closed without a null check.
    /// </summary>
    private void TickerEnd()
    {
        m_tick.Close();
        m_tick = null;
    }
    #endregion // TICKR

    /// <summary>
    /// Only PluginException is caught here. On that exception the file goes into a fixed error
    /// category, and href carries the exception message that later becomes the node's Tag. Other
    /// exceptions propagate to PopFixtTree.
    /// </summary>
    private void LoadFixtureFile(FileInfo file)
    {
        FixtureDefinition fType = null;

        string cat = string.Empty;
        string href = string.Empty;
        try { fType = new FixtureDefinition(file.FullName, FixtureDefinition.LoadMode.Full); cat = fType.GetCategory(); }
        catch (PluginException ex) { fType = null; cat = StringDecoder.DecryptString(-580188894); href = ex.Message; }

        TreeNode catNode = null;

        // Linear scan of the top-level nodes for the category text, so each category node is
        // created only once.
        bool found = false;
        for (int i = 0; i < tv_Fixtures.Nodes.Count; i++)
            if (tv_Fixtures.Nodes[i].Text == cat)
            {
                found = true;
                catNode = tv_Fixtures.Nodes[i];
                break;
            }

        if (!found)
        {
            catNode = new TreeNode(cat);
            tv_Fixtures.Nodes.Add(catNode);
        }

        // The child index is taken before Add so that the new node can be reached to set its Tag.
        int newChildNewIdx = catNode.Nodes.Count;

        if (fType != null)
        {
            string subnodeAdd = string.Empty;
            // Non-empty notes are appended to the title. The combined text is also the NodeEntry
            // key, so a lookup in NewFixt matches exactly what the node shows.
            if (fType.GetNotes() != null && fType.GetNotes() != string.Empty)
                subnodeAdd = StringDecoder.DecryptString(-580159724) + fType.GetNotes() + StringDecoder.DecryptString(-580167771);
            string childText = fType.GetTitle() + subnodeAdd;
            catNode.Nodes.Add(childText);
            // Store the fixture definition in the node's tag
            catNode.Nodes[newChildNewIdx].Tag = fType;
            m_fixtureTreeNodeList.Add(new NodeEntry(fType, childText));
        }
        else
        {
            // A failed file is shown by its file name, and its string Tag is how NewFixt
            // recognises a load error.
            catNode.Nodes.Add(file.Name);
            // Store the load error in the node's tag
            catNode.Nodes[newChildNewIdx].Tag = href;
        }
    }

    #region BUTTON_EVENTS
    /// <summary>
    /// procedure to create multiple new fixture entities
    /// </summary>
    /// <param name="showexception"></param>
    private void NewFixt(bool showexception)
    {
        // showexception decides whether an empty or unusable selection shows a message; the tree
        // double-click passes false so that it stays silent. Every exception is caught below, so
        // none escapes an event handler.
        try 
        {
            // make sure that there is somethin actually selected
            if (tv_Fixtures.SelectedNode == null)
            {
                if (showexception)
                    MessageDialog.ShowMessage(StringDecoder.DecryptString(-580188880), StringDecoder.DecryptString(-580188974), StringDecoder.DecryptString(-580161441), string.Empty, string.Empty);
                return;
            }
            else if (tv_Fixtures.SelectedNode.Tag == null)
            {
                // look the fixture definition up by the node text
                foreach (NodeEntry fixtTreeStructItem in m_fixtureTreeNodeList)
                {
                    // Recovers the definition by comparing the node's displayed text with each
                    // stored key.
                    if (fixtTreeStructItem.Key == tv_Fixtures.SelectedNode.Text)
                    {
                        tv_Fixtures.SelectedNode.Tag = fixtTreeStructItem.Fixture;
                        break;
                    }
                }
            }

            if (tv_Fixtures.SelectedNode.Tag == null)
            {
                if (showexception)
                    MessageDialog.ShowMessage(StringDecoder.DecryptString(-580188880), StringDecoder.DecryptString(-580188974), StringDecoder.DecryptString(-580161441), string.Empty, string.Empty);
                return;
            }
            
            #region create a new entity off fixture object
            // if fixture is a fixture definition then find out how many of them we wish to create
            if (tv_Fixtures.SelectedNode.Tag is FixtureDefinition)
            {
                // hasOvflw starts true so the dialog is shown at least once. It is shown again
                // only when a batch ends with Readdress. baseAddrCpy persists across batches
                // through the ref parameters.
                bool hasOvflw = true;
                AddressingDialog.AddressingMode addrModeCopy;
                int baseAddrCpy = 0;
                int baseUnivCpy, multiFixtCnt;

                // create a series of new fixtures
                #region add fixtures
                FixtureDefinition curFixture = (FixtureDefinition)tv_Fixtures.SelectedNode.Tag;

                while (hasOvflw && AddressingDialog.ShowAddressingDialog(curFixture, out multiFixtCnt, out addrModeCopy, out baseUnivCpy) == DialogResult.OK)
                {
                    ErrorReporter.ClearErrors();

                    // fixtCnt is the number of fixtures the space check must cover.
                    // CreateNewFixture sets it to 0 after the first check, so later fixtures in
                    // the batch skip the whole-batch test. totalFixtCnt is kept for progress
                    // reporting.
                    int fixtCnt = multiFixtCnt;
                    int totalFixtCnt = fixtCnt;
                    hasOvflw = false;

                    TickerStart(multiFixtCnt, StringDecoder.DecryptString(-580188952));

                    // iterate and load fixt files as many time as requested
                    while (multiFixtCnt-- > 0)
                    {
                        // check for overflow
                        PatchResult ofe = CreateNewFixture(curFixture, addrModeCopy, ref baseAddrCpy, ref baseUnivCpy, ref fixtCnt);

                        // Canceled leaves hasOvflw false, so the outer loop ends without showing
                        // the dialog again.
                        if (ofe == PatchResult.Canceled)
                            break;
                        if (ofe == PatchResult.Readdress)
                        {
                            hasOvflw = true;
                            break;
                        }
                    
                        // multiFixtCnt was already decremented by the loop test. With 3 fixtures,
                        // the first pass reports 3 - 2 = 1.
                        TickerIter(totalFixtCnt - multiFixtCnt, curFixture.GetTitle());
                    }

                    TickerEnd();
                    // Shows the errors collected by ReportException during this batch; they were
                    // cleared at the start of the batch.
                    ErrorReporter.ShowErrors();
                }
                #endregion // FIN:add fixtures
            }
            else if (tv_Fixtures.SelectedNode.Tag is string)// show error, possibly did not load file
            {
                // The string Tag is the PluginException message stored by LoadFixtureFile.
                string invLd = tv_Fixtures.SelectedNode.Tag as string;
                System.Windows.Forms.MessageBox.Show(StringDecoder.DecryptString(-580189054) + invLd, StringDecoder.DecryptString(-580189115), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                AppController.LogMessage(LogDetail.Normal, this, invLd);
            }
            #endregion
        }
        catch (Exception msgException)
        {
            // A FixtureContext exception is logged at Fine level; every other exception is logged
            // as Important.
            if (msgException is FixtureContext)
            {
                AppController.Log(LogDetail.Fine, this, msgException.Message, StringDecoder.DecryptString(-580189096));
                System.Windows.Forms.MessageBox.Show(StringDecoder.DecryptString(-580189163));
            }
            else
            {
                AppController.Log(LogDetail.Important, this, msgException.Message, StringDecoder.DecryptString(-580187152));
                System.Windows.Forms.MessageBox.Show(StringDecoder.DecryptString(-580187235));
            }
        }
    }

    /// <summary>
    /// Builds one fixture from the definition file in the current universe and places it by mode.
    /// If the Fixture constructor fails, the error is reported and NormalOperation is returned
    /// without adding anything. The ref parameters carry the running address, universe and
    /// pending-check count from one call to the next in a batch.
    /// </summary>
    PatchResult CreateNewFixture(FixtureDefinition curFixture, AddressingDialog.AddressingMode addrModeCopy, ref int baseAddrCpy, ref int baseUnivCpy, ref int fixtCnt)
    {
        Fixture newFixture = null;
        try
        {
            if (curFixture != null)
            {
                newFixture = null;

                try { newFixture = new Fixture(curFixture.GetFileName(), baseUnivCpy); }
                catch (PluginException ex) { ErrorReporter.ReportException(ex); }

                // refresh the values for newly created fixture
                if (newFixture != null)
                {
                    FixtureEditorForm fix;
                    PatchResult ofe;
                    switch (addrModeCopy)
                    {
                        #region add fixtures
                        // EveryFixt opens the editor for every fixture and keeps whatever address
                        // it sets. After the first check fixtCnt is 0, so later checks test only
                        // that fixture's own base address.
                        case AddressingDialog.AddressingMode.EveryFixt:

                            fix = new FixtureEditorForm(ref newFixture);
                            fix.ShowDialog(this);

                            // On the first call fixtCnt is the batch size. For example, 10
                            // fixtures of 20 channels at address 400 give 400 + 200 = 600 >= 512,
                            // which triggers the prompt.
                            ofe = CanUseFixture(newFixture, fixtCnt, newFixture.BaseAddress, baseUnivCpy);
                            if (ofe != PatchResult.NormalOperation) return ofe;

                            fixtCnt = 0;
                            break;
                        #endregion
                        #region add fixtures with increasing channel and universe counts
                        case AddressingDialog.AddressingMode.FirstFixt:
                            // FirstFixt opens the editor only for the first fixture. Its chosen
                            // address and universe become the base for the rest of the batch.
                            if (fixtCnt > 0)
                            {
                                fix = new FixtureEditorForm(ref newFixture);
                                fix.ShowDialog(this);

                                baseAddrCpy = newFixture.BaseAddress;
                                baseUnivCpy = newFixture.FixtUniverse;

                                ofe = CanUseFixture(newFixture, fixtCnt, baseAddrCpy, baseUnivCpy);
                                if (ofe != PatchResult.NormalOperation) return ofe;

                                fixtCnt = 0;
                            }

                            // Places this fixture at the running base, moving to the next universe
                            // if it does not fit, and advances the base by its channel count.
                            NewFixtSetAddr(newFixture, ref baseAddrCpy, ref baseUnivCpy);
                            break;
                        #endregion
                        #region add fixtures in automatic mode
                        case AddressingDialog.AddressingMode.Auto:
                            if (fixtCnt > 0)
                            {
                                // Auto starts the batch at the universe's used-channel count.
                                baseAddrCpy = AppController.ActiveProject().GetUsedChannels(baseUnivCpy);

                                // check for 512 ch fixture crossing to next universe
                                ofe = CanUseFixture(newFixture, fixtCnt, baseAddrCpy, baseUnivCpy);
                                if (ofe != PatchResult.NormalOperation) return ofe;

                                fixtCnt = 0;
                            }
                            NewFixtSetAddr(newFixture, ref baseAddrCpy, ref baseUnivCpy);

                            break;
                        #endregion
                        default: break;
                    }

                    // Finds the smallest unused id from 0 upward; for example, ids {0,1,3} give 2.
                    // With n fixtures holding unique ids, the candidates 0..n include at least one
                    // free id.
                    int i = 0;
                    for (; i <= AppController.ActiveProject().FixtureCount(); i++)
                        if (AppController.ActiveProject().FindFixtureById(i) == null) break;

                    try
                    {
                        newFixture.FixtureId = i;

                        // Attaches the fixture to a group before it is added to the project.
                        NewFixtMissingMaps(newFixture);

                        AppController.ActiveProject().AddFixture(newFixture);
                        // Appends one row only; the list is not rebuilt.
                        PopFixtLvLs(newFixture);

                        FormManager.GetMainWindow().SetStatus(StringDecoder.DecryptString(-580187295), StringDecoder.DecryptString(-580164314));
                    }
                    catch (Exception ex) 
                    {
                        // A failure here shows a message, but the method still returns
                        // NormalOperation, so the batch continues.
                        AppController.Log(LogDetail.Important, this, ex.Message, StringDecoder.DecryptString(-580187268) + curFixture.GetFilePath()); 
                        System.Windows.Forms.MessageBox.Show(StringDecoder.DecryptString(-580187357) + newFixture.ToString() + StringDecoder.DecryptString(-580187439));
                    }
                }
            }
        }
        catch (Exception ex)
        {
            AppController.Log(LogDetail.Important, this, ex.Message, StringDecoder.DecryptString(-580187497) + curFixture.GetFilePath());
            System.Windows.Forms.MessageBox.Show(StringDecoder.DecryptString(-580187467)); 
            // Canceled ends the current batch in NewFixt.
            return PatchResult.Canceled;
        }

        return PatchResult.NormalOperation;
    }

    private PatchResult CanUseFixture(Fixture fixt, int fixtCnt, int baseAddrCpy, int baseUnivCpy)
    {
        // Tests whether fixtCnt fixtures of this size, starting at the base address, stay below
        // 512. Because of >=, ending exactly at 512 also counts as overflow: 32 fixtures of 16
        // channels from 0 reach 512 and prompt. Button1 continues, Button2 readdresses, Button3
        // cancels, and any other result continues.
        if ((baseAddrCpy + fixt.ChanCount * fixtCnt) >= 512)
        {
            switch (MessageDialog.ShowMessage(StringDecoder.DecryptString(-580187527) + fixtCnt.ToString() + StringDecoder.DecryptString(-580187625),
                StringDecoder.DecryptString(-580187675),
                StringDecoder.DecryptString(-580187650),
                StringDecoder.DecryptString(-580187753),
                StringDecoder.DecryptString(-580161352),
                MessageDialog.IconKind.Warning))
            {
                case MessageDialog.MessageResult.Button1: return PatchResult.NormalOperation;
                case MessageDialog.MessageResult.Button2: return PatchResult.Readdress;
                case MessageDialog.MessageResult.Button3: return PatchResult.Canceled;
            }
        }
        return PatchResult.NormalOperation;
    }

    private void NewFixtMissingMaps(Fixture newFixture)
    {
        try
        {
            // Empty prefixed groups are collected only while the cache is being built, so later
            // calls remove nothing.
            ArrayList emptyGroups = new ArrayList();
            GroupBinding binding = default(GroupBinding);

            // Fetch all fixture groups whose names begin with the portable prefix
            if (m_fixtureGroupsPortableList == null)
            {
                m_fixtureGroupsPortableList = new ArrayList();
                for (int i = 0; i < AppController.ActiveProject().FixtureGroupCount(); i++)
                {
                    fixtureGroup group = AppController.ActiveProject().GetFixtureGroupAt(i);
                    // Only groups whose names start with the fixed prefix are considered. Each
                    // non-empty group is bound to the file path of its first fixture.
                    if (group.GetDisplayName().StartsWith(StringDecoder.DecryptString(-580187742)))
                    {
                        if (group.fixtureCount == 0)
                            emptyGroups.Add(group);
                        else
                        {
                            binding.Group = group;
                            binding.Name = group.getFixtureAt(0).FixtureFileFull;
                            m_fixtureGroupsPortableList.Add(binding);
                        }
                    }
                }
            }

            while (emptyGroups.Count > 0)
            {
                AppController.ActiveProject().RemoveFixtureGroup((fixtureGroup)emptyGroups[0]);
                emptyGroups.RemoveAt(0);
            }

            bool found = false;
            // Adds the fixture to every bound group with the same definition file, so it can join
            // more than one group.
            foreach (GroupBinding portFixt in m_fixtureGroupsPortableList)
            {
                if (portFixt.Name == newFixture.FixtureFileFull)
                {
                    FixtureItem fixtAddr = new FixtureItem();
                    fixtAddr.Fixture = newFixture;
                    fixtAddr.SetX(newFixture.X);
                    fixtAddr.SetY(newFixture.Y);
                    portFixt.Group.addWithPos(fixtAddr);
                    found = true;
                }
            }

            // When no group matches, creates a group named with the prefix plus the type name,
            // caches its binding and adds it to the project. Exceptions are only logged, and the
            // caller still adds the fixture.
            if (!found)// first fixture in new group
            {
                fixtureGroup fixtGroup = new fixtureGroup(AppController.ActiveProject().GetNextFixtureGroupNumber(), StringDecoder.DecryptString(-580187742) + newFixture.FixtureTypeName);

                FixtureItem fixtAddr = new FixtureItem();
                fixtAddr.Fixture = newFixture;
                fixtAddr.SetX(newFixture.X);
                fixtAddr.SetY(newFixture.Y);

                fixtGroup.addWithPos(fixtAddr);

                binding.Name = newFixture.FixtureFileFull;
                binding.Group = fixtGroup;
                m_fixtureGroupsPortableList.Add(binding);

                AppController.ActiveProject().AddFixtureGroup(fixtGroup);
            }
        }
        catch (Exception ex) { AppController.Log(LogDetail.Normal, this, ex.Message, StringDecoder.DecryptString(-580187726)); }
    }

    private void NewFixtSetAddr(Fixture newFixture, ref int baseAddrCpy, ref int baseUnivCpy)
    {
        // While the fixture would reach channel 512, moves to the next universe, creating one by
        // rebuilding with count + 1 if it is missing, and restarts at that universe's used-channel
        // count. For example, base 500 with 20 channels gives 520, so the fixture moves to the
        // next universe; if that universe is empty it lands at 0 and the next base becomes 20.
        while (baseAddrCpy + newFixture.ChanCount >= 512)
        {
            baseUnivCpy++;
            Universe univ = AppController.ActiveProject().GetFirstUniverse(baseUnivCpy);
            if (univ == null)
            {
                ShowData show = AppController.ActiveProject();
                show.SetUniverseCountAndRebuild(show.GetUniverseCount() + 1);
                univ = AppController.ActiveProject().GetFirstUniverse(baseUnivCpy);
            }
            baseAddrCpy = AppController.ActiveProject().GetUsedChannels(baseUnivCpy);
        }

        newFixture.FixtUniverse = baseUnivCpy;
        newFixture.BaseAddress = baseAddrCpy;
        baseAddrCpy = baseAddrCpy + newFixture.ChanCount;
    }

    /// <summary>
    /// cleanup upon window close procedure
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void FpatchWindowCleanUp(object sender, FormClosingEventArgs e)
    {
        // Closing this form restarts the application's fixture thread.
        AppController.StartFixtureThread();
    }

    /// <summary>
    /// Each pass takes the first selected row and removes the fixture from the project, the list
    /// and the show levels. Removing the row drops it from SelectedItems, which ends the loop.
    /// After the loop, auto-save runs and the status is updated.
    /// </summary>
    private void btn_Remove_Click(object sender, EventArgs e)
    {
        // yeah, go and delete them all
        while (lv_FixturesAddr.SelectedItems.Count > 0)
        {
            ListViewItem selItem = lv_FixturesAddr.SelectedItems[0];
            Fixture fixt = (Fixture)selItem.Tag;

            AppController.ActiveProject().RemoveFixture(fixt);
            lv_FixturesAddr.Items.Remove(selItem);

            // remove from show
            AppController.Show.RemoveFixtureLevels(fixt);
        }

        AppController.AutoSaveIfNeeded();

        FormManager.GetMainWindow().SetStatus(StringDecoder.DecryptString(-580187824), StringDecoder.DecryptString(-580164314));
    }

    /// <summary>
    /// show editor form for selected fixture
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btn_EditFixt_Click(object sender, EventArgs e)
    {
        // Does nothing when no row is selected.
        if (lv_FixturesAddr.SelectedItems == null || lv_FixturesAddr.SelectedItems.Count == 0)
            return;

        if (lv_FixturesAddr.SelectedItems[0].Tag is Fixture)
            EditFixt((Fixture)lv_FixturesAddr.SelectedItems[0].Tag);
    }

    /// <summary>
    /// The editor runs modally. Afterwards the whole list is rebuilt, because the edit may change
    /// the name, address or universe.
    /// </summary>
    private void EditFixt(Fixture fixt)
    {
        FixtureEditorForm fixtEdit = new FixtureEditorForm(ref fixt);
        fixtEdit.ShowDialog(this);
        PopFixtLvLs(AppController.ActiveProject());
    }

    /// <summary>
    /// close window
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void btn_Done_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    private void tb_Search_TextChanged(object sender, EventArgs e)
    {
        #region if text does not contain anything, reset tree
        // Empty text restores the full tree and stops there.
        if (_search.Text.Length <= 0)
        {
            lastSearchLength = 0;
            PopFixtTree(AppController.Paths.GetFixturesFolder());
            return;
        }
        // if text is shorter than before : reset tree : begin new search
        else if (lastSearchLength > _search.Text.Length)
            PopFixtTree(AppController.Paths.GetFixturesFolder());
        #endregion

        // Adding characters filters the tree that is already filtered; removing characters first
        // reloads from disk, so "par" followed by "pa" reloads and then filters again.
        lastSearchLength = _search.Text.Length;

        // The nodes are copied before Clear because the filters add matching nodes back to the
        // emptied tree.
        ArrayList allNodes = new ArrayList();
        allNodes.AddRange(tv_Fixtures.Nodes);

        tv_Fixtures.Nodes.Clear();

        // Mode 0 lifts matching fixtures out of their categories to the top level; the other mode
        // matches top-level node text only.
        if (cmb_AddrMode.SelectedIndex == 0)
        {
            SearchForMatchingNodesFromLastSecLvl(allNodes, _search.Text.ToLower());
        }
        else
            SearchForMatchingNodesOnLvLs(allNodes, _search.Text.ToLower());
    }
    #region filter search function algorithm
    void SearchForMatchingNodesOnLvLs(ArrayList treeNodes, string search)
    {
        foreach (TreeNode node in treeNodes)
            if (node.Text.ToLower().Contains(search))
                tv_Fixtures.Nodes.Add(node);
    }
    /// <summary>
    /// After one search in mode 0, matches are childless top-level nodes. The next, narrower search
    /// then goes through the else branch and matches their own text.
    /// </summary>
    void SearchForMatchingNodesFromLastSecLvl(ArrayList treeNodes, string search)
    {
        foreach (TreeNode node in treeNodes)
            if (node.Nodes.Count > 0) // then its a category and has sub nodes, search the sub nodes
                foreach (TreeNode subNode in node.Nodes)
                { if (subNode.Text.ToLower().Contains(search)) tv_Fixtures.Nodes.Add(subNode); }
            else if (node.Text.ToLower().Contains(search))
                tv_Fixtures.Nodes.Add(node);
    }
    #endregion

    private void lv_Fixtures_DoubleClick(object sender, EventArgs e)
    {
        // Assumes a row is selected, which the double-click on a row provides.
        EditFixt((Fixture)lv_FixturesAddr.SelectedItems[0].Tag);
    }

    private void BTN_New_Click(object sender, EventArgs e)
    {
        NewFixt(true);
    }

    private void tv_Fixtures_DoubleMouseClick(object sender, MouseEventArgs e)
    {
        // Passes false so that double-clicking a category or empty area shows no message.
        NewFixt(false);
    }

    private void tv_Fixtures_NodeMouseHover(object sender, TreeNodeMouseHoverEventArgs e)
    {
        // Hovering a loaded definition shows its file name in the status bar; error nodes with a
        // string Tag are ignored.
        if (e.Node.Tag != null && e.Node.Tag is FixtureDefinition)
            FormManager.GetMainWindow().SetStatus(((FixtureDefinition)e.Node.Tag).GetFileName(), StringDecoder.DecryptString(-580172388));
    }

    private void BTN_Universes_Click(object sender, EventArgs e)
    {
        FormManager.ShowForm(LimeLight.GUI.__FormTypes.UnivManager, FormManager.GetMainWindow());
    }
    #endregion

    public override string GetName()
    {
        return StringDecoder.DecryptString(-580187799);
    }

    /// <summary>
    /// Enforces a minimum size of 525×285, then lays out three columns. The tree gets 80% of gap
    /// and the list gets 120%, with the buttons between them. For example, client width 935 gives
    /// half 467, and gap = 467 - 2 - 49 - 6 = 410, so the tree is 328 wide and the list 492.
    /// </summary>
    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        if (this.Width < 525)
            this.Width = 525;
        if (this.Height < 285)
            this.Height = 285;

        // Skips layout while the control collection is empty, since SetClientSize in
        // InitializeComponent can resize the form before any control is added.
        if (this.Controls.Count > 0)
        {
            int WndHalfWd = GetClientSize().Width / 2;
            int gap = WndHalfWd - lbl_Fixtures.Left - BTN_New.Width / 2 - 6;

            lbl_Fixtures.Width = (int)(gap * 0.8);
            tv_Fixtures.Width = (int)(gap * 0.8);
            BTN_New.Left = tv_Fixtures.Right + 2 + 2 + 2;
            BTN_Remove.Left = BTN_New.Left;
            BTN_Change.Left = BTN_New.Left;
            BTN_Universes.Left = BTN_New.Left;
            linkLbl_Info.Left = BTN_New.Left + (BTN_New.Width - linkLbl_Info.Width) / 2;

            lbl_Groups.Left = BTN_New.Right + 2 + 2 + 2;
            lv_FixturesAddr.Left = lbl_Groups.Left;
            lbl_Groups.Width = (int)(gap * 1.2);
            lv_FixturesAddr.Width = (int)(gap * 1.2);
            // The tree height reaches down to 6 px above the close button. The bottom row is then
            // placed 5 px below the tree.
            tv_Fixtures.Height = BTN_Close.Top - 6 - tv_Fixtures.Top;
            lv_FixturesAddr.Height = tv_Fixtures.Height;
            BTN_Universes.Top = tv_Fixtures.Bottom - BTN_Universes.Height;

            // Right-aligns the mode combo with the tree and gives the search box the remaining
            // width, at least 20 px. When the space is too small, the combo moves to the right of
            // the search box.
            int wdMin = tv_Fixtures.Right - cmb_AddrMode.Width;

            int wdRem = wdMin - 3 - _search.Left;
            if (wdRem < 20)
            {
                _search.Width = 20;
                cmb_AddrMode.Left = _search.Right + 3;
            }
            else
            {
                cmb_AddrMode.Left = wdMin;
                _search.Width = wdRem;
            }

            int btnRow = tv_Fixtures.Bottom + 5;
            BTN_Help.Top = btnRow;
            pictureBox1.Top = btnRow;
            _search.Top = btnRow;
            cmb_AddrMode.Top = btnRow;
            BTN_Close.Top = btnRow;
            BTN_Help.Left = BTN_Close.Left - BTN_Help.Width - 20;

            // reapply dynamic paints
            ButtonPainter.ApplyInsetBevelRegion(lbl_Fixtures, 1);
            ButtonPainter.ApplyInsetBevelRegion(lbl_Groups, 1);
        }
    }

    private void linkLbl_Info_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        FeedbackForm.OpenAsDialog();
    }
    private void BTN_Help_Click(object sender, EventArgs e)
    {

    }

    //Used to store the fixture definition and the text displayed in the node.
    private struct NodeEntry
    {
        /// <summary>
        /// Key must match the node text built in LoadFixtureFile exactly, including any appended
        /// notes.
        /// </summary>
        public FixtureDefinition Fixture;
        public string Key;

        public NodeEntry(FixtureDefinition newFtype, string newText)
        {
            Fixture = newFtype;
            Key = newText;
        }
    }
}
