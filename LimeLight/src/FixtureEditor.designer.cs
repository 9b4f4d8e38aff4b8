using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

public sealed class FixtureEditor : System.Windows.Forms.UserControl
{
    private IContainer components;

    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.TextBox textBox17;

    private ListBox listBox2;
    private ListBox listBox1;
    private ImageToggleButton tabBtn3;
    private ImageToggleButton tabBtn1;
    private Label label1;
    private System.Windows.Forms.NumericUpDown numericUpDown1;

    private Label label2;
    private Label label4;
    private FixtureEffectController currentEditObj = null;
    private LevelMeterControl rgbColorPicker = new LevelMeterControl();

    public FixtureEditor()
    {
        InitializeComponent();
        rgbColorPicker.Top = label4.Bottom + 6;
        this.Controls.Add(rgbColorPicker);
    }

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources =
            new System.ComponentModel.ComponentResourceManager(typeof(FixtureEditor));
        this.label5 = new System.Windows.Forms.Label();
        this.textBox17 = new System.Windows.Forms.TextBox();
        this.listBox2 = new System.Windows.Forms.ListBox();
        this.listBox1 = new System.Windows.Forms.ListBox();
        this.label1 = new System.Windows.Forms.Label();
        this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
        this.label2 = new System.Windows.Forms.Label();
        this.tabBtn1 = new ImageToggleButton();
        this.tabBtn3 = new ImageToggleButton();
        this.label4 = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
        this.SuspendLayout();
        // 
        // label5
        // 
        this.label5.AutoSize = true;
        this.label5.Location = new System.Drawing.Point(418, 63);
        this.label5.Name = StringDecoder.DecryptString(-580161287);
        this.label5.Size = new System.Drawing.Size(190, 13);
        this.label5.TabIndex = 44;
        this.label5.Text = StringDecoder.DecryptString(-580235235);
        // 
        // textBox17
        // 
        this.textBox17.Location = new System.Drawing.Point(357, 40);
        this.textBox17.Name = StringDecoder.DecryptString(-580233266);
        this.textBox17.Size = new System.Drawing.Size(251, 20);
        this.textBox17.TabIndex = 43;
        this.textBox17.Text = StringDecoder.DecryptString(-580233264);
        // 
        // listBox2
        // 
        this.listBox2.FormattingEnabled = true;
        this.listBox2.Location = new System.Drawing.Point(179, 3);
        this.listBox2.Name = StringDecoder.DecryptString(-580233219);
        this.listBox2.Size = new System.Drawing.Size(172, 173);
        this.listBox2.TabIndex = 42;
        this.listBox2.Click += new System.EventHandler(this.listBox2_Click);
        // 
        // listBox1
        // 
        this.listBox1.FormattingEnabled = true;
        this.listBox1.Location = new System.Drawing.Point(3, 3);
        this.listBox1.Name = StringDecoder.DecryptString(-580233329);
        this.listBox1.Size = new System.Drawing.Size(170, 173);
        this.listBox1.TabIndex = 40;
        this.listBox1.Click += new System.EventHandler(this.listBox1_Click);
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(354, 14);
        this.label1.Name = StringDecoder.DecryptString(-580161032);
        this.label1.Size = new System.Drawing.Size(192, 13);
        this.label1.TabIndex = 46;
        this.label1.Text = StringDecoder.DecryptString(-580233326);
        // 
        // numericUpDown1
        // 
        this.numericUpDown1.Location = new System.Drawing.Point(352, 198);
        this.numericUpDown1.Maximum = new decimal(new int[] { 512, 0, 0, 0 });
        this.numericUpDown1.Name = StringDecoder.DecryptString(-580158587);
        this.numericUpDown1.Size = new System.Drawing.Size(75, 20);
        this.numericUpDown1.TabIndex = 47;
        this.numericUpDown1.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Location = new System.Drawing.Point(249, 200);
        this.label2.Name = StringDecoder.DecryptString(-580161118);
        this.label2.Size = new System.Drawing.Size(87, 13);
        this.label2.TabIndex = 48;
        this.label2.Text = StringDecoder.DecryptString(-580233402);
        // 
        // tabBtn1
        // 
        this.tabBtn1.BackColor = System.Drawing.Color.Transparent;
        this.tabBtn1.SetContentBounds(new System.Drawing.Rectangle(3, 2, 78, 32));
        this.tabBtn1.SetFocusOnClick(true);
        this.tabBtn1.ForeColor = System.Drawing.Color.Transparent;
        this.tabBtn1.SetDisplayStyle(ImageToggleButton.DisplayStyle.Vertical);
        this.tabBtn1.SetSourceName(string.Empty);
        this.tabBtn1.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.tabBtn1.Location = new System.Drawing.Point(524, 97);
        this.tabBtn1.Name = StringDecoder.DecryptString(-580233377);
        this.tabBtn1.SetExternalToolTip(null);
        this.tabBtn1.Size = new System.Drawing.Size(84, 36);
        this.tabBtn1.TabIndex = 45;
        this.tabBtn1.Text = StringDecoder.DecryptString(-580233375);
        this.tabBtn1.AddClickHandler(new System.EventHandler(this.tabBtn1_Click));
        // 
        // tabBtn3
        // 
        this.tabBtn3.BackColor = System.Drawing.Color.Transparent;
        this.tabBtn3.SetContentBounds(new System.Drawing.Rectangle(3, 2, 78, 32));
        this.tabBtn3.SetFocusOnClick(true);
        this.tabBtn3.ForeColor = System.Drawing.Color.Transparent;
        this.tabBtn3.SetDisplayStyle(ImageToggleButton.DisplayStyle.Vertical);
        this.tabBtn3.SetSourceName(string.Empty);
        this.tabBtn3.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.tabBtn3.Location = new System.Drawing.Point(3, 182);
        this.tabBtn3.Name = StringDecoder.DecryptString(-580233354);
        this.tabBtn3.SetExternalToolTip(null);
        this.tabBtn3.Size = new System.Drawing.Size(84, 36);
        this.tabBtn3.TabIndex = 41;
        this.tabBtn3.Text = StringDecoder.DecryptString(-580233467);
        this.tabBtn3.AddClickHandler(new System.EventHandler(this.tabBtn3_Click));
        // 
        // label4
        // 
        this.label4.AutoSize = true;
        this.label4.Location = new System.Drawing.Point(3, 231);
        this.label4.Name = StringDecoder.DecryptString(-580161161);
        this.label4.Size = new System.Drawing.Size(117, 13);
        this.label4.TabIndex = 49;
        this.label4.Text = StringDecoder.DecryptString(-580233450);
        // 
        // FixtureEditor
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.label4);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.numericUpDown1);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.tabBtn1);
        this.Controls.Add(this.label5);
        this.Controls.Add(this.textBox17);
        this.Controls.Add(this.listBox2);
        this.Controls.Add(this.tabBtn3);
        this.Controls.Add(this.listBox1);
        this.Name = StringDecoder.DecryptString(-580233432);
        this.Size = new System.Drawing.Size(625, 386);
        ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    private void tabBtn3_Click(object sender, System.EventArgs e)
    {
        listBox1.Items.Clear();
        int objectIndex = 0;
        foreach (SyncHub universe in AppController.Show.TimedItems)
        {
            listBox1.Items.Add(((objectIndex++)) + StringDecoder.DecryptString(-580159515) + universe);
        }
    }

    private void listBox1_Click(object sender, System.EventArgs e)
    {
        string selected = listBox1.SelectedItem as string;
        if (selected != null)
        {
            string[] split = selected.Split(' ');

            int udex = -1;
            int.TryParse(split[0], out udex);

            if (udex >= 0)
            {
                SyncHub universe = AppController.Show.TimedItems.GetItem(udex);
                listBox2.Items.Clear();
                foreach (FixtureEffectController fixture in universe.GetClients())
                {
                    listBox2.Items.Add(fixture.GetFixture().ToString());
                }

            }
        }
    }

    private void listBox2_Click(object sender, System.EventArgs e)
    {
        string selected2 = listBox2.SelectedItem as string;
        string selected1 = listBox1.SelectedItem as string;

        if (selected2 != null && selected1 != null)
        {
            string[] split = selected2.Split(' ');

            int fdex = -1;
            int.TryParse(split[0], out fdex);

            string[] split2 = selected1.Split(' ');
            int udex = -1;
            int.TryParse(split2[0], out udex);

            if (udex >= 0 && fdex > 0)
            {
                SyncHub universe = AppController.Show.TimedItems.GetItem(udex);
                foreach (FixtureEffectController fixture in universe.GetClients())
                {
                    if (fixture.GetFixture().FixtureId == fdex - 1)
                    {
                        currentEditObj = fixture;
                        rgbColorPicker.Source = fixture;
                        break;
                    }
                }
            }
        }
    }

    private void tabBtn1_Click(object sender, System.EventArgs e)
    {
        if (currentEditObj != null)
        {
            string computernow = textBox17.Text.Replace(StringDecoder.DecryptString(-580161670), System.DateTime.Now.ToString(StringDecoder.DecryptString(-580235055)));
            currentEditObj.ExportLevelsToFile(computernow);
            MessageBox.Show(StringDecoder.DecryptString(-580233523) + computernow, StringDecoder.DecryptString(-580233508), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    private void numericUpDown1_ValueChanged(object sender, System.EventArgs e)
    {
        rgbColorPicker.SetMonitorChannel((int)numericUpDown1.Value);
    }
}
