/*
 * Builds the main window as a tab control that holds one full-size tab per feature panel. The
 * constructor lists the panels as name and control pairs. It then removes the two pages made by
 * InitializeComponent and adds a page for each pair, in list order.
 */
using System.Windows.Forms;

public sealed class MainForm6 : Form
{
    private System.ComponentModel.IContainer components;

    private TabControl tabControl;
    private TabPage tabPage1;
    private TabPage tabPage2;

    private System.Collections.ArrayList tabEntries = new System.Collections.ArrayList();

    public MainForm6()
    {
        InitializeComponent();
        tabEntries.Add(new ControlEntry(StringDecoder.DecryptString(-580232528), new CurveEditorPanel()));
        tabEntries.Add(new ControlEntry(StringDecoder.DecryptString(-580232627), new MainControlPanel()));
        tabEntries.Add(new ControlEntry(StringDecoder.DecryptString(-580232616), new SortableGridForm()));
        tabEntries.Add(new ControlEntry(StringDecoder.DecryptString(-580232589), new ProgramListControl()));
        tabEntries.Add(new ControlEntry(StringDecoder.DecryptString(-580232703), new FixtureAttributeView()));
        tabEntries.Add(new ControlEntry(StringDecoder.DecryptString(-580232680), new ControlPanel()));
        tabEntries.Add(new ControlEntry(StringDecoder.DecryptString(-580232662), new FixtureEditor()));
        tabEntries.Add(new ControlEntry(StringDecoder.DecryptString(-580232765), new UniverseLogControl()));

        // This removes the placeholder tabPage1 and tabPage2, so only the pages listed in
        // tabEntries are shown.
        tabControl.TabPages.Clear();
        TabPage t;
        foreach(ControlEntry th in tabEntries)
        {
            t = new TabPage(th.Name);
            t.Controls.Add(th.Control);
            // Fill docking makes each panel resize with its tab page.
            th.Control.Dock = DockStyle.Fill;
            tabControl.TabPages.Add(t);
        }
    }

    protected override void Dispose(bool b)
    {
        if(b&&(components!=null))
        {
            components.Dispose();
        }
        base.Dispose(b);
    }

    /// <summary>
    /// Creates the tab control and two placeholder pages, which the constructor then replaces.
    /// </summary>
    private void InitializeComponent()
    {
        tabControl = new TabControl();
        tabPage1 = new TabPage();
        tabPage2 = new TabPage();
        tabControl.SuspendLayout();
        this.SuspendLayout();
        
        // tabControl1
        tabControl.Controls.Add(tabPage1);
        tabControl.Controls.Add(tabPage2);
        tabControl.Dock = DockStyle.Fill;
        tabControl.Location = new System.Drawing.Point(0, 0);
        tabControl.Name = StringDecoder.DecryptString(-580232751);
        tabControl.SelectedIndex = 0;
        tabControl.Size = new System.Drawing.Size(1037, 659);
        tabControl.TabIndex = 0;

        // tabPage1
        tabPage1.Location = new System.Drawing.Point(4, 22);
        tabPage1.Name = StringDecoder.DecryptString(-580232730);
        tabPage1.Padding = new Padding(3);
        tabPage1.Size = new System.Drawing.Size(1029, 633);
        tabPage1.TabIndex = 0;
        tabPage1.Text = StringDecoder.DecryptString(-580232730);
        tabPage1.UseVisualStyleBackColor = true;

        // tabPage2
        tabPage2.Location = new System.Drawing.Point(4, 22);
        tabPage2.Name = StringDecoder.DecryptString(-580232713);
        tabPage2.Padding = new Padding(3);
        tabPage2.Size = new System.Drawing.Size(1029, 633);
        tabPage2.TabIndex = 1;
        tabPage2.Text = StringDecoder.DecryptString(-580232713);
        tabPage2.UseVisualStyleBackColor = true;

        // MainForm6
        this.AutoScaleMode = AutoScaleMode.None;
        this.ClientSize = new System.Drawing.Size(1037, 659);
        this.Controls.Add(tabControl);
        this.Name = StringDecoder.DecryptString(-580232712);
        this.Text = StringDecoder.DecryptString(-580232712);
        tabControl.ResumeLayout(false);
        this.ResumeLayout(false);
    }
}
