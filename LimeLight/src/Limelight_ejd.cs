/*
 * Supplies two UI pieces: CurveAxisItem, which ties one axis of a CurveEditor pad to a value
 * range, and StartupDialog, a borderless splash form where the user picks how the session starts.
 * CurveAxisItem carries values both ways: pad change events are forwarded through
 * RaiseValueChanged, GetValue and GetChannelCount scale the pad's X or Y fraction into the first
 * segment's range, and OnRefreshRequired writes the target's level back to the pad as a fraction.
 * StartupDialog paints its own image and close box, moves when dragged anywhere else, and records
 * the chosen action in Result, which ShowStartup returns once the modal loop ends. Every button or
 * menu path that sets Result calls PersistOptions before closing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LimeLight;


/// <summary>
/// The orientation field decides whether this item follows the pad's X or its Y in every read,
/// every write-back and every forwarded change event.
/// </summary>
public sealed class CurveAxisItem : SortableItem3
{
    public enum __Axis
    {
        Horizontal = 0,
        Vertical = 1
    }
    private CurveEditor _fader;
    public __Axis orientation;
    public CurveAxisItem() : this(__Axis.Horizontal) { }
    public CurveAxisItem(__Axis _axis) : this(_axis, null) { }
    public CurveAxisItem(__Axis _axis, ControlEntry2 _window)
    {
        label = DefaultLabel;
        // The size is fixed at 242 by 272, and selectedIndex then takes its width, 242.
        SetSize(new System.Drawing.Size(242, 272));
        selectedIndex = GetSize().Width;
        // The window stored in Key receives the ResetView and RefreshView calls. The one-argument
        // and parameterless constructors pass null here.
        Key = _window;
        orientation = _axis;
    }
    public static string DefaultLabel = "Fader";

    public override void ResetView()
    {
        Key.EnsureControl(this);
    }

    public void BindPanel(CurveEditor fader)
    {
        // GetView returns this pad, and every read and write path uses it. Until BindPanel runs,
        // GetView gives null and both value reads return the start of their range.
        this._fader = fader;
        _fader.AddChangeListener(new EventHandler((object sender, EventArgs e) =>
        {
            // The cast means this listener expects only RangeChangedEventArgs from the pad. Any
            // other EventArgs type would throw InvalidCastException here.
            RangeChangedEventArgs eea = (RangeChangedEventArgs)e;
            // Each axis reacts to only one side of the change event. Horizontal takes StartValue
            // on primary changes, vertical takes EndValue on secondary changes, and other events
            // are ignored.
            if (orientation == __Axis.Horizontal && eea.IsPrimary)
            {
                RaiseValueChanged(eea.StartValue);
            }
            else if (orientation == __Axis.Vertical && eea.IsSecondary)
            {
                RaiseValueChanged(eea.EndValue);
            }
        }));
    }

    public override void RefreshView()
    {
        Key.ResetControl();
    }

    public override Control GetView()
    {
        return _fader;
    }

    public override int GetChannelCount()
    {
        float value = 0f;
        if (_fader != null)
        {
            // A horizontal item reads the pad's X and a vertical one reads its Y. Without a bound
            // pad the value stays 0, which yields the lower bound of the range.
            value = (orientation == __Axis.Horizontal) ? (float)_fader.GetX() : (float)_fader.GetY();
        }
        // The fraction is scaled to the StartValue..EndValue span and truncated before StartValue
        // is added. For example, 0.5 with StartValue 0 and EndValue 255 gives (int)127.5 = 127.
        return ((int)((value * (GetFirstSegment().EndValue - GetFirstSegment().StartValue)))) + GetFirstSegment().StartValue;
    }

    /// <summary>
    /// This gives the float reading of the same axis position. Zero from an unbound pad gives
    /// StartFloat.
    /// </summary>
    public override float GetValue()
    {
        float value = 0f;
        if (_fader != null)
        {
            value = (orientation == __Axis.Horizontal) ? (float)_fader.GetX() : (float)_fader.GetY();
        }
        // This is the float version of the same mapping over StartFloat..EndFloat, without
        // truncation. For example, 0.25 with StartFloat 0 and EndFloat 100 gives 25.
        return (value * (GetFirstSegment().EndFloat - GetFirstSegment().StartFloat)) + GetFirstSegment().StartFloat;
    }

    /// <summary>
    /// This pulls the target's current level into the pad, the direction opposite to the change
    /// events forwarded in BindPanel.
    /// </summary>
    public override void OnRefreshRequired()
    {
        // Without a resolved target the pad is left untouched.
        if (!ResolveTarget().HasValue())
        {
            return;
        }
        // The level is read only after the target check passes. It is then turned into the
        // fraction written to this item's axis.
        float value = ResolveTarget().GetLevel();
        float fraction = 0f;
        // A value outside the range leaves the fraction at 0, so the pad moves to its starting
        // position.
        if (ContainsValue(value))
        {
            fraction = GetFractionAt(value);
        }
        if (orientation == __Axis.Horizontal)
        {
            _fader.SetX(fraction);
        }
        else
        {
            _fader.SetY(fraction);
        }
    }
}

public sealed class StartupDialog : Form
{
    /// <summary>
    /// This records which start action closed the dialog. None stays when the form closes any other
    /// way.
    /// </summary>
    public enum __Result
    {
        None = 0,
        New = 1,
        Recent = 2,
        Open = 3,
        FixtureEditor = 4
    }
    private System.ComponentModel.IContainer components;
    private ImageToggleButton newButton;
    private ImageToggleButton recentButton;
    private ImageToggleButton openButton;
    private Label versionLabel;
    private Label licenseLabel;
    private LinkLabel linkLabel;
    private ContextMenuStrip siteContextMenuStrip;
    private ToolStripMenuItem fixtureEditorToolStripMenuItem;
    private ToolStripSeparator secondToolStripSeparator;
    private ToolStripMenuItem newsToolStripMenuItem;
    private ContextMenuStrip versionContextMenuStrip;
    private ToolStripMenuItem copyToolStripMenuItem;
    private ToolStripSeparator firstToolStripSeparator;
    private ToolStripMenuItem newShowToolStripMenuItem;
    private ToolStripMenuItem showAlwaysToolStripMenuItem;
    private ToolStripMenuItem showBuskToolStripMenuItem;
    private ToolStripMenuItem showEventToolStripMenuItem;
    private ToolStripMenuItem showFullToolStripMenuItem;

    private Image splashImage;
    /// <summary>
    /// This is the client-area point where the last left-button drag began, kept so that point
    /// stays under the cursor.
    /// </summary>
    private Point dragOffset = new Point(0, 0);
    public __Result Result;
    /// <summary>
    /// This is true while the pointer is over the close box after a press there. It paints the icon
    /// lime and lets mouse-up close the form.
    /// </summary>
    private bool overClose;
    /// <summary>
    /// This is true when the current left press began on the close box. That turns mouse moves into
    /// hover tracking instead of dragging.
    /// </summary>
    private bool clickClose;
    public string Caption = string.Empty;
    /// <summary>
    /// These initial bounds, (100, 6, 8, 8), are replaced in OnResize by bounds measured from the
    /// actual width.
    /// </summary>
    private Rectangle closeBounds = new Rectangle(112 - 8 - 4, 6, 8, 8);
    public StartupDialog()
    {
        InitializeComponent();
        // With the opaque style no background is painted, so OnPaint has to cover the whole client
        // area with the splash image.
        this.SetStyle(ControlStyles.Opaque, true);
        splashImage = ButtonPainter.GetResourceImage("LimeLight.PNG.Posters.PNG");
        // The form takes the size of the splash image.
        Size = splashImage.Size;
        licenseLabel.Text = "Version " + AppController.GetVersionString();
        // This right-aligns the version text with the right edge of the lower label after its text
        // changes.
        licenseLabel.Left = versionLabel.Right - licenseLabel.Width;
        string per_mostRecent = AppController.GetProjectFileName();
        // The recent button is enabled only when the last project file exists.
        if (AppController.LastProjectExists())
        {
            recentButton.Text = "Open Recent (" + per_mostRecent;
            recentButton.Enabled = true;
        }
        else
        {
            recentButton.Text = "No recent shows";
            recentButton.Enabled = false;
        }
    }

    /// <summary>
    /// components holds the two context menus, which were created with it and are disposed along
    /// with it.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StartupDialog));
        versionLabel = new System.Windows.Forms.Label();
        licenseLabel = new System.Windows.Forms.Label();
        linkLabel = new System.Windows.Forms.LinkLabel();
        openButton = new ImageToggleButton();
        recentButton = new ImageToggleButton();
        newButton = new ImageToggleButton();
        siteContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(components);
        fixtureEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        firstToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
        newsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        secondToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
        newShowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        showAlwaysToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        showBuskToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        showEventToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        showFullToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        versionContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(components);
        copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        siteContextMenuStrip.SuspendLayout();
        versionContextMenuStrip.SuspendLayout();
        this.SuspendLayout();
        // 
        // versionLabel
        // 
        versionLabel.Anchor = ((AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        versionLabel.AutoSize = true;
        versionLabel.BackColor = System.Drawing.Color.Transparent;
        versionLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(164)))), ((int)(((byte)(20)))));
        versionLabel.Location = new System.Drawing.Point(87, 357);
        versionLabel.Name = "versionLabel";
        versionLabel.Size = new System.Drawing.Size(194, 13);
        versionLabel.TabIndex = 4;
        versionLabel.Text = "Version 1.0.0.0";
        // 
        // licenseLabel
        // 
        licenseLabel.Anchor = ((AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        licenseLabel.AutoSize = true;
        licenseLabel.BackColor = System.Drawing.Color.Transparent;
        licenseLabel.Cursor = System.Windows.Forms.Cursors.Hand;
        licenseLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(164)))), ((int)(((byte)(20)))));
        licenseLabel.Location = new System.Drawing.Point(239, 87);
        licenseLabel.Name = "licenseLabel";
        licenseLabel.Size = new System.Drawing.Size(42, 13);
        licenseLabel.TabIndex = 5;
        licenseLabel.Text = "License";
        licenseLabel.Click += new System.EventHandler((object sender, EventArgs e) =>
        {
            versionContextMenuStrip.Show(this, licenseLabel.Left, licenseLabel.Bottom);
        });
        // 
        // linkLabel
        // 
        linkLabel.ActiveLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
        linkLabel.AutoSize = true;
        linkLabel.BackColor = System.Drawing.Color.Transparent;
        linkLabel.DisabledLinkColor = System.Drawing.Color.DarkGray;
        linkLabel.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(164)))), ((int)(((byte)(20)))));
        linkLabel.Location = new System.Drawing.Point(208, 300);
        linkLabel.Name = "linkLabel";
        linkLabel.Size = new System.Drawing.Size(30, 13);
        linkLabel.TabIndex = 6;
        linkLabel.TabStop = true;
        linkLabel.Text = "site";
        linkLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
        linkLabel.VisitedLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(164)))), ((int)(((byte)(20)))));
        linkLabel.LinkClicked += (object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) =>
        {
            siteContextMenuStrip.Show(this, linkLabel.Left, linkLabel.Bottom);
        };
        // 
        // openButton
        // 
        openButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(169)))), ((int)(((byte)(107)))));
        openButton.SetContentBounds(new Rectangle(3, 2, 164, 47));
        openButton.SetRelativeTextArea((RectangleF)(resources.GetObject("engineeringButton.Colors")));
        openButton.SetFocusOnClick(true);
        openButton.ForeColor = System.Drawing.Color.Transparent;
        openButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        openButton.SetSourceName(System.String.Empty);
        openButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        openButton.Location = new System.Drawing.Point(64, 245);
        openButton.Name = "engineeringButton";
        openButton.SetExternalToolTip(null);
        openButton.Size = new System.Drawing.Size(170, 51);
        openButton.TabIndex = 3;
        openButton.Text = "Open Fixture Tester";
        openButton.AddClickHandler(new System.EventHandler(openButton_Click));
        // 
        // recentButton
        // 
        recentButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(169)))), ((int)(((byte)(107)))));
        recentButton.SetContentBounds(new Rectangle(3, 2, 164, 47));
        recentButton.SetRelativeTextArea((RectangleF)(resources.GetObject("recentButton.Colors")));
        recentButton.Enabled = false;
        recentButton.SetFocusOnClick(true);
        recentButton.ForeColor = System.Drawing.Color.Transparent;
        recentButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        recentButton.SetSourceName(System.String.Empty);
        recentButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        recentButton.Location = new System.Drawing.Point(64, 189);
        recentButton.Name = "recentButton";
        recentButton.SetExternalToolTip(null);
        recentButton.Size = new System.Drawing.Size(170, 51);
        recentButton.TabIndex = 2;
        recentButton.Text = "No recent shows";
        recentButton.AddClickHandler(new System.EventHandler((object sender, EventArgs e) =>
        {
            if (AppController.OpenLastProject())
            {
                Result = __Result.Recent;
                PersistOptions();
                Close();
            }
            else
            {
                // otherwise present an error if the file open failed
                System.Windows.Forms.MessageBox.Show(
                    "The Most Recent Show could not be opened.", 
                    "LimeLight",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
            }
        }));
        // 
        // newButton
        // 
        newButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(86)))), ((int)(((byte)(169)))), ((int)(((byte)(107)))));
        newButton.SetContentBounds(new Rectangle(3, 2, 164, 47));
        newButton.SetRelativeTextArea((RectangleF)(resources.GetObject("aboutButton.Colors")));
        newButton.SetFocusOnClick(true);
        newButton.ForeColor = System.Drawing.Color.Transparent;
        newButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        newButton.SetSourceName(System.String.Empty);
        newButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        newButton.Location = new System.Drawing.Point(64, 132);
        newButton.Name = "aboutButton";
        newButton.SetExternalToolTip(null);
        newButton.Size = new System.Drawing.Size(170, 51);
        newButton.TabIndex = 1;
        newButton.Text = "Create New Show";
        newButton.AddClickHandler(new System.EventHandler((object sender, EventArgs e) =>
        {
            if (MainForm4.saveShowDialog())
            {
                Result = __Result.New;
                PersistOptions();
                Close();
            }
        }));
        // 
        // siteContextMenuStrip
        // 
        siteContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            fixtureEditorToolStripMenuItem,
            firstToolStripSeparator,
            newsToolStripMenuItem,
            secondToolStripSeparator,
            newShowToolStripMenuItem});
        siteContextMenuStrip.Name = "siteContextMenuStrip";
        siteContextMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
        siteContextMenuStrip.ShowCheckMargin = true;
        siteContextMenuStrip.ShowImageMargin = false;
        siteContextMenuStrip.Size = new System.Drawing.Size(242, 82);
        // 
        // fixtureEditorToolStripMenuItem
        // 
        fixtureEditorToolStripMenuItem.Name = "eieZYGIA4YNRZS1FRZ0AEBEC";
        fixtureEditorToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
        fixtureEditorToolStripMenuItem.Text = "Open LimeLight Resolume Instructions";
        fixtureEditorToolStripMenuItem.Click += new System.EventHandler(fixtureEditorToolStripMenuItem_Click);
        // 
        // firstToolStripSeparator
        // 
        firstToolStripSeparator.Name = "eidToolStripSeparatorZW10X41";
        firstToolStripSeparator.Size = new System.Drawing.Size(238, 6);
        // 
        // newShowToolStripMenuItem
        // 
        newShowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            showAlwaysToolStripMenuItem,
            showBuskToolStripMenuItem,
            showEventToolStripMenuItem,
            showFullToolStripMenuItem});
        newShowToolStripMenuItem.Name = "newShowToolStripMenuItemZW12X43";
        newShowToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
        newShowToolStripMenuItem.Text = "On New Shows:";
        // 
        // showAlwaysToolStripMenuItem
        // 
        showAlwaysToolStripMenuItem.Name = "showAlwaysToolStripMenuItem";
        showAlwaysToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
        showAlwaysToolStripMenuItem.Text = "Ask";
        showAlwaysToolStripMenuItem.Click += new System.EventHandler(newShowModeToolStripMenuItem_Click);
        // 
        // showBuskToolStripMenuItem
        // 
        showBuskToolStripMenuItem.Name = "showBuskToolStripMenuItem";
        showBuskToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
        showBuskToolStripMenuItem.Text = "Busk";
        showBuskToolStripMenuItem.Click += new System.EventHandler(newShowModeToolStripMenuItem_Click);
        // 
        // showEventToolStripMenuItem
        // 
        showEventToolStripMenuItem.Name = "showEventToolStripMenuItem";
        showEventToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
        showEventToolStripMenuItem.Text = "Theatre";
        showEventToolStripMenuItem.Click += new System.EventHandler(newShowModeToolStripMenuItem_Click);
        // 
        // showFullToolStripMenuItem
        // 
        showFullToolStripMenuItem.Name = "showFullToolStripMenuItem";
        showFullToolStripMenuItem.Size = new System.Drawing.Size(112, 22);
        showFullToolStripMenuItem.Text = "Full";
        showFullToolStripMenuItem.Click += new System.EventHandler(newShowModeToolStripMenuItem_Click);
        // 
        // secondToolStripSeparator
        // 
        secondToolStripSeparator.Name = "eidToolStripSeparatorZW7X38";
        secondToolStripSeparator.Size = new System.Drawing.Size(238, 6);
        // 
        // newsToolStripMenuItem
        // 
        newsToolStripMenuItem.Name = "eieToolStripMenuItemZW8X39";
        newsToolStripMenuItem.Size = new System.Drawing.Size(241, 22);
        newsToolStripMenuItem.Text = "Show News and Updates on Start";
        newsToolStripMenuItem.Click += new System.EventHandler(newsToolStripMenuItem_Click);
        // 
        // versionContextMenuStrip
        // 
        versionContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            copyToolStripMenuItem});
        versionContextMenuStrip.Name = "versionContextMenuStrip";
        versionContextMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
        versionContextMenuStrip.Size = new System.Drawing.Size(178, 26);
        // 
        // copyToolStripMenuItem
        // 
        copyToolStripMenuItem.Name = "copyToolStripMenuItemZW9X40";
        copyToolStripMenuItem.Size = new System.Drawing.Size(177, 22);
        copyToolStripMenuItem.Text = "Copy Version Info";
        copyToolStripMenuItem.Click += new System.EventHandler((object sender, EventArgs e) =>
        {
            Clipboard.SetDataObject(licenseLabel.Text, true);
        });
        // 
        // Splash
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        ClientSize = new System.Drawing.Size(298, 379);
        Controls.Add(linkLabel);
        Controls.Add(licenseLabel);
        Controls.Add(openButton);
        Controls.Add(recentButton);
        Controls.Add(newButton);
        Controls.Add(versionLabel);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        Name = "Splash";
        SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        Text = "LimeLight";
        siteContextMenuStrip.ResumeLayout(false);
        versionContextMenuStrip.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // This reads the saved new-show mode from the same key that
        // newShowModeToolStripMenuItem_Click writes, defaulting to Ask, and checks the matching
        // submenu item. A value not listed below leaves no item checked.
        NewShowMode showMode = (NewShowMode)SettingsStore.GetEnum(StringDecoder.DecryptString(-580140198), typeof(NewShowMode), NewShowMode.Ask, StoreScope.CurrentUser);
        switch (showMode)
        {
            case NewShowMode.Ask:
                showAlwaysToolStripMenuItem.Checked = true;
                break;
            case NewShowMode.Busk:
                showBuskToolStripMenuItem.Checked = true;
                break;
            case NewShowMode.Theatre:
                showEventToolStripMenuItem.Checked = true;
                break;
            case NewShowMode.Full:
                showFullToolStripMenuItem.Checked = true;
                break;
            default:
                break;
        }
    }
    
    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        // The 8x8 close box sits 16 px in from the right edge and 6 px from the top. At width 298
        // its left edge is 282.
        closeBounds = new Rectangle((this.Width - 16), 6, 8, 8);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        // The image goes down first so the close icon drawn next sits on top of it. The icon is
        // lime while hovered and green otherwise.
        e.Graphics.DrawImageUnscaledAndClipped(this.splashImage, new Rectangle(new Point(0, 0), this.splashImage.Size));

        ButtonPainter.DrawCloseIcon(e.Graphics, this.closeBounds.Left, this.closeBounds.Top, (this.overClose == true) ? ButtonPainter.GetLimeColor() : ButtonPainter.GetGreenColor());
        // Base painting runs last, so any Paint handlers draw over the splash.
        base.OnPaint(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        // A left press on the close box arms closing. A left press anywhere else starts a window
        // drag from that grab point.
        if (e.Button == MouseButtons.Left && this.closeBounds.Contains(e.Location))
        {
            this.overClose = true;
            this.clickClose = true;
            // Refresh repaints at once so the close icon turns lime as the button goes down.
            this.Refresh();
        }
        else if (e.Button == MouseButtons.Left)
        {
            this.dragOffset = e.Location;
            this.clickClose = false;
        }

        base.OnMouseDown(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        // The form closes only if the pointer is still over the close box when the button is
        // released.
        if (this.overClose == true)
        {
            // Closing through the close box skips PersistOptions and leaves Result at None.
            this.overClose = false;
            this.Refresh();
            this.Close();
        }
        base.OnMouseUp(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left)
        {
            if (this.clickClose == false)
            {
                Point p = this.PointToScreen(e.Location);
                // This keeps the grabbed point under the cursor. A grab at (10,20) with the cursor
                // at screen (500,400) puts the form at (490,380).
                Location = new Point((p.X - this.dragOffset.X), (p.Y - this.dragOffset.Y));
            }
            else
            {
                // It repaints only when the hover state over the close box flips, which avoids a
                // redraw on every move.
                if (this.overClose != this.closeBounds.Contains(e.Location))
                {
                    this.overClose = this.closeBounds.Contains(e.Location);
                    this.Refresh();
                }
            }
        }
        base.OnMouseMove(e);
    }

    /// <summary>
    /// Result is set only when the open dialog reports success. Otherwise the splash stays up.
    /// </summary>
    private void openButton_Click(object sender, EventArgs e)
    {
        if (MainForm4.openShowDialog())
        {
            this.Result = __Result.Open;
            PersistOptions();
            this.Close();
        }
    }

    private void fixtureEditorToolStripMenuItem_Click(object sender, EventArgs e)
    {
        // This path needs no dialog and always closes with FixtureEditor.
        this.Result = __Result.FixtureEditor;
        PersistOptions();
        this.Close();
    }

    private void newsToolStripMenuItem_Click(object sender, EventArgs e)
    {
        // The item flips its own check here. PersistOptions reads that state later, when a start
        // action closes the form.
        newsToolStripMenuItem.Checked = !newsToolStripMenuItem.Checked;
    }
    
    /// <summary>
    /// Each start action calls this just before it closes the form.
    /// </summary>
    public void PersistOptions()
    {
        // Only a checked state is written. Leaving the item unchecked stores nothing.
        if (this.newsToolStripMenuItem.Checked == true)
        {
            SettingsStore.StoreSetting("ShowNewsOnStart", "true", StoreScope.CurrentUser, AccessLevel.User);
        }
    }

    /// <summary>
    /// This blocks until the dialog closes. Closing by the close box leaves Result at None.
    /// </summary>
    public static __Result ShowStartup()
    {
        StartupDialog splashScreen = new StartupDialog();
        splashScreen.ShowDialog();
        return splashScreen.Result;
    }
    #region Private Methods

    private void newShowModeToolStripMenuItem_Click(object sender, EventArgs e)
    {
        // All four mode items share this handler, and the clicked item arrives as sender.
        ToolStripMenuItem option = sender as ToolStripMenuItem;
        if (sender == null)
        {
            return;
        }
        // The menu text is parsed as a NewShowMode name, so item texts must match enum member
        // names.
        string modeString = option.Text;
        // Enum.Parse throws ArgumentException for text that is not a member name. That happens
        // before any check state changes below.
        SettingsStore.StoreSetting(StringDecoder.DecryptString(-580140198), Enum.Parse(typeof(NewShowMode), modeString), StoreScope.CurrentUser, AccessLevel.User);
        // Clearing every entry and then checking the clicked one keeps exactly one mode checked.
        foreach (ToolStripMenuItem item in this.newShowToolStripMenuItem.DropDownItems)
        {
            item.Checked = false;
        }
        option.Checked = true;
    }
    
    #endregion
}
