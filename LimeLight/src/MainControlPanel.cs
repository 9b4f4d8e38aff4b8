/*
 * Hosts a panel of buttons that InitializeComponent wires to click or mouse handlers. Each handler
 * either opens a tool window or acts directly on AppController.ActiveProject() and
 * AppController.Show. The handlers keep no state of their own and read the project and show only
 * when clicked, so most actions expect a project to be loaded. textBox4 supplies the level index
 * for the Add button, and listBox1 collects log entries. Flash uses a MouseDown/MouseUp pair
 * instead of Click so that it lasts only while the button is held.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LimeLight;
using LimeLight.LLDataStructure;

/// <summary>
/// Developer test panel. Each button opens a tool window or runs a one-off action against the
/// active project or show.
/// </summary>
public sealed class MainControlPanel : UserControl
{
    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.Button button13;
    private System.Windows.Forms.Label label1;
    /// <summary>
    /// Level index read by button13_Click; it starts at "0".
    /// </summary>
    private System.Windows.Forms.TextBox textBox4;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.Button button23;
    private System.Windows.Forms.Button button27;
    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.Button button17;
    private ImageToggleButton buttonKillHandles;
    private System.Windows.Forms.Button button2;
    private ImageToggleButton buttonAllToLevel;
    private ImageToggleButton btnFlash1;
    private ImageToggleButton buttonFlashAll;
    private System.Windows.Forms.Button button15;
    private System.Windows.Forms.Button button18;
    private System.Windows.Forms.Button button19;
    private System.Windows.Forms.Button button3;
    /// <summary>
    /// Only button27_Click writes to this list, and it never clears it.
    /// </summary>
    private System.Windows.Forms.ListBox listBox1;
    private System.Windows.Forms.Button button4;
    private System.Windows.Forms.Button button5;
    private System.Windows.Forms.Button button6;

    public MainControlPanel()
    {
        this.InitializeComponent();
    }

    /// <summary>
    /// Disposes the designer container only on an explicit Dispose, not from the finalizer path.
    /// </summary>
    protected override void Dispose(bool b)
    {
        if (b)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        base.Dispose(b);
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(MainControlPanel));
        this.button13 = new System.Windows.Forms.Button();
        this.label1 = new System.Windows.Forms.Label();
        this.textBox4 = new System.Windows.Forms.TextBox();
        this.label12 = new System.Windows.Forms.Label();
        this.button17 = new System.Windows.Forms.Button();
        this.button3 = new System.Windows.Forms.Button();
        this.groupBox3 = new System.Windows.Forms.GroupBox();
        this.button2 = new System.Windows.Forms.Button();
        this.button15 = new System.Windows.Forms.Button();
        this.button19 = new System.Windows.Forms.Button();
        this.button18 = new System.Windows.Forms.Button();
        this.buttonKillHandles = new ImageToggleButton();
        this.btnFlash1 = new ImageToggleButton();
        this.buttonFlashAll = new ImageToggleButton();
        this.buttonAllToLevel = new ImageToggleButton();
        this.button23 = new System.Windows.Forms.Button();
        this.button27 = new System.Windows.Forms.Button();
        this.listBox1 = new System.Windows.Forms.ListBox();
        this.button4 = new System.Windows.Forms.Button();
        this.button5 = new System.Windows.Forms.Button();
        this.button6 = new System.Windows.Forms.Button();
        this.groupBox3.SuspendLayout();
        this.SuspendLayout();
        this.button13.Location = new System.Drawing.Point(197, 10);
        this.button13.Name = "button13";
        this.button13.Size = new System.Drawing.Size(66, 32);
        this.button13.TabIndex = 7;
        this.button13.Text = "Add";
        this.button13.UseVisualStyleBackColor = true;
        this.button13.Click += new EventHandler(this.button13_Click);
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(121, 20);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(70, 13);
        this.label1.TabIndex = 6;
        this.label1.Text = "to level index";
        this.textBox4.Location = new System.Drawing.Point(80, 17);
        this.textBox4.Name = "textBox4";
        this.textBox4.Size = new System.Drawing.Size(35, 20);
        this.textBox4.TabIndex = 5;
        this.textBox4.Text = "0";
        this.label12.AutoSize = true;
        this.label12.Location = new System.Drawing.Point(10, 20);
        this.label12.Name = "label12";
        this.label12.Size = new System.Drawing.Size(64, 13);
        this.label12.TabIndex = 4;
        this.label12.Text = "Push Level";
        this.button17.Location = new System.Drawing.Point(3, 65);
        this.button17.Name = "button17";
        this.button17.Size = new System.Drawing.Size(122, 27);
        this.button17.TabIndex = 8;
        this.button17.Text = "data update";
        this.button17.UseVisualStyleBackColor = true;
        this.button17.Click += new EventHandler(this.button17_Click);
        this.button3.Location = new System.Drawing.Point(158, 73);
        this.button3.Name = StringDecoder.DecryptString(-580140311);
        this.button3.Size = new System.Drawing.Size(122, 38);
        this.button3.TabIndex = 9;
        this.button3.Text = StringDecoder.DecryptString(-580233739);
        this.button3.UseVisualStyleBackColor = true;
        this.button3.Click += new EventHandler(this.button3_Click);
        this.groupBox3.Controls.Add(this.button13);
        this.groupBox3.Controls.Add(this.label12);
        this.groupBox3.Controls.Add(this.textBox4);
        this.groupBox3.Controls.Add(this.label1);
        this.groupBox3.Location = new System.Drawing.Point(3, 3);
        this.groupBox3.Name = "groupBox3";
        this.groupBox3.Size = new System.Drawing.Size(277, 49);
        this.groupBox3.TabIndex = 10;
        this.groupBox3.TabStop = false;
        this.button2.Location = new System.Drawing.Point(3, 131);
        this.button2.Name = "button2";
        this.button2.Size = new System.Drawing.Size(122, 24);
        this.button2.TabIndex = 26;
        this.button2.Text = "Exercise Crash";
        this.button2.UseVisualStyleBackColor = true;
        this.button2.Click += new EventHandler(this.button12_Click);
        this.button15.Location = new System.Drawing.Point(3, 161);
        this.button15.Name = "button15";
        this.button15.Size = new System.Drawing.Size(122, 38);
        this.button15.TabIndex = 33;
        this.button15.Text = "Memory test";
        this.button15.UseVisualStyleBackColor = true;
        this.button15.Click += new EventHandler(this.button15_Click);
        this.button19.Location = new System.Drawing.Point(3, 254);
        this.button19.Name = "button19";
        this.button19.Size = new System.Drawing.Size(122, 26);
        this.button19.TabIndex = 37;
        this.button19.Text = "Unload Fixtures";
        this.button19.UseVisualStyleBackColor = true;
        this.button19.Click += new EventHandler(this.button19_Click);
        this.button18.Location = new System.Drawing.Point(158, 251);
        this.button18.Name = "button18";
        this.button18.Size = new System.Drawing.Size(122, 29);
        this.button18.TabIndex = 38;
        this.button18.Text = "Unload Levels";
        this.button18.UseVisualStyleBackColor = true;
        this.button18.Click += new EventHandler(this.button18_Click);
        this.buttonKillHandles.BackColor = System.Drawing.Color.Transparent;
        this.buttonKillHandles.SetContentBounds(new System.Drawing.Rectangle(3, 2, 116, 34));
        this.buttonKillHandles.SetRelativeTextArea((System.Drawing.RectangleF)componentResourceManager.GetObject(StringDecoder.DecryptString(-580125668)));
        this.buttonKillHandles.SetFocusOnClick(true);
        this.buttonKillHandles.ForeColor = System.Drawing.Color.Transparent;
        this.buttonKillHandles.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.buttonKillHandles.SetSourceName(string.Empty);
        this.buttonKillHandles.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.buttonKillHandles.Location = new System.Drawing.Point(158, 161);
        this.buttonKillHandles.Name = "buttonFlash__81";
        this.buttonKillHandles.SetExternalToolTip(null);
        this.buttonKillHandles.Size = new System.Drawing.Size(122, 38);
        this.buttonKillHandles.TabIndex = 36;
        this.buttonKillHandles.Text = "Kill Handles";
        this.buttonKillHandles.AddClickHandler(new EventHandler(this.button21_Click));
        this.btnFlash1.BackColor = System.Drawing.Color.Transparent;
        this.btnFlash1.SetContentBounds(new System.Drawing.Rectangle(3, 2, 116, 34));
        this.btnFlash1.SetRelativeTextArea((System.Drawing.RectangleF)componentResourceManager.GetObject(StringDecoder.DecryptString(-580233927)));
        this.btnFlash1.SetFocusOnClick(true);
        this.btnFlash1.ForeColor = System.Drawing.Color.Transparent;
        this.btnFlash1.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.btnFlash1.SetSourceName(string.Empty);
        this.btnFlash1.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.btnFlash1.Location = new System.Drawing.Point(3, 205);
        this.btnFlash1.Name = "btnFlash1";
        this.btnFlash1.SetExternalToolTip(null);
        this.btnFlash1.Size = new System.Drawing.Size(122, 38);
        this.btnFlash1.TabIndex = 35;
        this.btnFlash1.Text = "Test Plugin";
        this.btnFlash1.AddClickHandler(new EventHandler(this.button16_Click));
        this.buttonFlashAll.BackColor = System.Drawing.Color.Transparent;
        this.buttonFlashAll.SetContentBounds(new System.Drawing.Rectangle(3, 2, 136, 34));
        this.buttonFlashAll.SetRelativeTextArea((System.Drawing.RectangleF)componentResourceManager.GetObject(StringDecoder.DecryptString(-580125569)));
        this.buttonFlashAll.SetFocusOnClick(true);
        this.buttonFlashAll.ForeColor = System.Drawing.Color.Transparent;
        this.buttonFlashAll.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.buttonFlashAll.SetSourceName(string.Empty);
        this.buttonFlashAll.SetImage((System.Drawing.Image)componentResourceManager.GetObject(StringDecoder.DecryptString(-580234008)));
        this.buttonFlashAll.SetTransparencyKey(System.Drawing.Color.Silver);
        this.buttonFlashAll.Location = new System.Drawing.Point(158, 205);
        this.buttonFlashAll.Name = "buttonFlashAll";
        this.buttonFlashAll.SetExternalToolTip(null);
        this.buttonFlashAll.Size = new System.Drawing.Size(142, 38);
        this.buttonFlashAll.TabIndex = 34;
        this.buttonFlashAll.Text = "Flash";
        this.buttonFlashAll.MouseDown += new MouseEventHandler(this.buttonFlashAll_MouseDown);
        this.buttonFlashAll.MouseUp += new MouseEventHandler(this.buttonFlashAll_MouseUp);
        this.buttonAllToLevel.BackColor = System.Drawing.Color.Transparent;
        this.buttonAllToLevel.SetContentBounds(new System.Drawing.Rectangle(3, 2, 116, 34));
        this.buttonAllToLevel.SetRelativeTextArea((System.Drawing.RectangleF)componentResourceManager.GetObject(StringDecoder.DecryptString(-580234085)));
        this.buttonAllToLevel.SetFocusOnClick(true);
        this.buttonAllToLevel.ForeColor = System.Drawing.Color.Transparent;
        this.buttonAllToLevel.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        this.buttonAllToLevel.SetSourceName(string.Empty);
        this.buttonAllToLevel.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.buttonAllToLevel.Location = new System.Drawing.Point(158, 117);
        this.buttonAllToLevel.Name = "buttonAllToLevel";
        this.buttonAllToLevel.SetExternalToolTip(null);
        this.buttonAllToLevel.Size = new System.Drawing.Size(122, 38);
        this.buttonAllToLevel.TabIndex = 32;
        this.buttonAllToLevel.Text = "All To Level";
        this.buttonAllToLevel.AddClickHandler(new EventHandler(buttonAllToLevel_Click));
        this.button23.Location = new System.Drawing.Point(9, 286);
        this.button23.Name = "button23";
        this.button23.Size = new System.Drawing.Size(75, 23);
        this.button23.TabIndex = 39;
        this.button23.Text = "Dev Code";
        this.button23.UseVisualStyleBackColor = true;
        this.button23.Click += new EventHandler(this.button23_Click);
        this.button27.Location = new System.Drawing.Point(169, 293);
        this.button27.Name = "button27";
        this.button27.Size = new System.Drawing.Size(111, 34);
        this.button27.TabIndex = 40;
        this.button27.Text = "List log";
        this.button27.UseVisualStyleBackColor = true;
        this.button27.Click += new EventHandler(this.button27_Click);
        this.listBox1.FormattingEnabled = true;
        this.listBox1.Location = new System.Drawing.Point(335, 25);
        this.listBox1.Name = "listBox1";
        this.listBox1.Size = new System.Drawing.Size(246, 290);
        this.listBox1.TabIndex = 41;
        this.button4.Location = new System.Drawing.Point(3, 326);
        this.button4.Name = "button4";
        this.button4.Size = new System.Drawing.Size(109, 39);
        this.button4.TabIndex = 42;
        this.button4.Text = "ROYGBIV";
        this.button4.UseVisualStyleBackColor = true;
        this.button4.Click += new EventHandler(this.button4_Click);
        this.button5.Location = new System.Drawing.Point(158, 334);
        this.button5.Name = "button5";
        this.button5.Size = new System.Drawing.Size(122, 23);
        this.button5.TabIndex = 43;
        this.button5.Text = "Bulk Error Log";
        this.button5.UseVisualStyleBackColor = true;
        this.button5.Click += new EventHandler(this.button5_Click);
        this.button6.Location = new System.Drawing.Point(3, 98);
        this.button6.Name = "button6";
        this.button6.Size = new System.Drawing.Size(122, 27);
        this.button6.TabIndex = 44;
        this.button6.Text = "fixdb update";
        this.button6.UseVisualStyleBackColor = true;
        this.button6.Click += new EventHandler(this.button6_Click);
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.button6);
        this.Controls.Add(this.button5);
        this.Controls.Add(this.button4);
        this.Controls.Add(this.listBox1);
        this.Controls.Add(this.button27);
        this.Controls.Add(this.button23);
        this.Controls.Add(this.button18);
        this.Controls.Add(this.button19);
        this.Controls.Add(this.buttonKillHandles);
        this.Controls.Add(this.btnFlash1);
        this.Controls.Add(this.buttonFlashAll);
        this.Controls.Add(this.button15);
        this.Controls.Add(this.buttonAllToLevel);
        this.Controls.Add(this.button2);
        this.Controls.Add(this.groupBox3);
        this.Controls.Add(this.button3);
        this.Controls.Add(this.button17);
        this.Name = "LightingConsole";
        this.Size = new System.Drawing.Size(623, 370);
        this.groupBox3.ResumeLayout(false);
        this.groupBox3.PerformLayout();
        this.ResumeLayout(false);
    }

    private void button13_Click(object sender, EventArgs e)
    {
        // Example: "2" adds element 2 of the static state list to the master cue, while "x" fails
        // TryParse and nothing happens.
        int levelIndex;
        // Non-numeric text does nothing. A numeric index is used on the static state list with
        // no range check, so an out-of-range value throws.
        if (int.TryParse(textBox4.Text, out levelIndex))
        {
            // The cast to Fixture2 throws if the level at that index is not one.
            AppController.Show.GetMasterCue().AddItem((Fixture2)AppController.ActiveProject().GetStaticStateList()[levelIndex]);
        }
    }

    private void button17_Click(object sender, EventArgs e)
    {
        // Opens a modeless window with the main window as its parent form; each click creates a
        // new instance.
        FixturePageForm frmFixtureRead = new FixturePageForm();
        frmFixtureRead.SetParentForm(FormManager.GetMainWindow());
        frmFixtureRead.Show();
    }

    private void button3_Click(object sender, EventArgs e)
    {
        PaletteColumn paletteColumn = new PaletteColumn();
        paletteColumn.SetParentForm(FormManager.GetMainWindow());
        paletteColumn.Show();
    }

    private void button12_Click(object sender, EventArgs e)
    {
        // Deliberately throws, so the application's unhandled-exception path can be exercised from
        // the UI.
        throw new LightingException("This is a test of unexpected exceptions.");
    }

    private void button21_Click(object sender, EventArgs e)
    {
        // Only interface 0 is consulted. Any further interfaces are ignored.
        Interface c = AppController.ActiveProject().GetInterface(0);
        if (c == null)
        {
            MessageBox.Show("No interface");
        }
        else
        {
            // Interfaces that are not a DmxDevice are silently ignored, with no message.
            if (c is DmxDevice)
            {
                ((DmxDevice)c).StopIdentify();
                MessageBox.Show("Other side request sent..");
            }
        }
    }

    private void button16_Click(object sender, EventArgs e)
    {
        // Passes the scripts folder as the help URL argument together with a keyword string.
        Help.ShowHelp(this, AppController.Paths.GetScriptsFolder(), StringDecoder.DecryptString(-580188207));
    }

    private void button18_Click(object sender, EventArgs e)
    {
        // The level manager works on whichever state is active in the show at the moment of the
        // click.
        LevelManagerForm levelManager = new LevelManagerForm(AppController.Show.ActiveState);
        levelManager.Show();
    }

    private void button19_Click(object sender, EventArgs e)
    {
        ColorPickerDialog picker = new ColorPickerDialog();
        // Shown modally, and the dialog result is not used.
        picker.ShowDialog();
    }

    private void buttonFlashAll_MouseDown(object sender, MouseEventArgs e)
    {
        // Flash is held only while the mouse button is down. MouseUp clears it, so both handlers
        // must stay paired.
        AppController.ActiveProject().RootGroup.Flash = true;
    }

    private void buttonFlashAll_MouseUp(object sender, MouseEventArgs e)
    {
        AppController.ActiveProject().RootGroup.Flash = false;
    }

    private void button23_Click(object sender, EventArgs e)
    {
        // Builds one state holding every level. It is stored in the project and is also pushed
        // to the live cue.
        LimeLight.LLDataStructure.StaticState conState = new LimeLight.LLDataStructure.StaticState(AppController.ActiveProject().GetNextStaticStateNumber());
        conState.SetDisplayName("All fix's");

        // GetAllLevels(false) is enumerated as FixtureSetting, so any other element type throws an
        // invalid cast here.
        foreach (FixtureSetting st in AppController.Show.ActiveState.GetAllLevels(false))
        {
            conState.AddLevel(st);
        }

        AppController.ActiveProject().AddStaticState(conState);
        // The same StaticState object is both stored in the project and placed in the master cue.
        AppController.Show.GetMasterCue().AddItem((Fixture2)conState);
    }

    private void button27_Click(object sender, EventArgs e)
    {
        // Appends without clearing the list, so pressing twice lists every entry twice.
        for (int i = 0; i < AppController.ActiveProject().LogCount(); i++)
        {
            listBox1.Items.Add(AppController.ActiveProject().GetLog(i));
        }
    }

    private void button4_Click(object sender, EventArgs e)
    {
        // Opened modeless with no parent form.
        ScaleDialog l = new ScaleDialog();
        l.Show();
    }

    private void button5_Click(object sender, EventArgs e)
    {
        // Writes 10,000 entries, from 9999 down to 0, to stress the log.
        for (int i = 9999; i >= 0; i--)
        {
            // Every entry has the same text, Important detail, and this panel as its source; the
            // loop counter only sets the count.
            AppController.LogMessage(LogDetail.Important, this, "Press four ");
        }
    }

    private void button6_Click(object sender, EventArgs e)
    {
        PropertyViewForm frmFixtureRead = new PropertyViewForm();
        frmFixtureRead.SetParentForm(FormManager.GetMainWindow());
        frmFixtureRead.Show();
    }

    private void buttonAllToLevel_Click(object sender, EventArgs e)
    {
        // As in button21_Click, only interface 0 is consulted.
        Interface selected = AppController.ActiveProject().GetInterface(0);
        if (selected == null)
        {
            MessageBox.Show("No interface");
            return;
        }

        // An interface that is not a DmxDevice falls through without any message.
        if (selected is DmxDevice)
        {
            DmxDevice lpi = (DmxDevice)selected;

            // Load must run before GetPreset. A null preset is treated as no connection.
            lpi.Load();
            VersionInfo b = lpi.GetPreset();
            if (b == null)
            {
                MessageBox.Show("No connection");
                return;
            }

            // Revision equal to uint.MaxValue means the count is unknown. Otherwise it is grouped
            // with a thousands separator and padded to at least four digits, so 5 prints as
            // "0,005".
            MessageBox.Show("Total error count: " + b.ToVersionString() + "\nTotal skip count: " + (b.Revision == uint.MaxValue ? "Unknown" : b.Revision.ToString("0,000")));
        }
    }

    private void button15_Click(object sender, EventArgs e)
    {
        // Asks the main window to show its memory test, with true as the argument.
        FormManager.GetMainWindow().ShowMemoryTest(true);
    }
}
