/*
 * Shows a topmost splash dialog with a headline, text lines and a close button. The constructor
 * builds the layout and writes a log entry. Clicking the close button tells the active project to
 * hide, logs again and closes the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public sealed class SplashForm : CustomFrameForm
{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label lblHeadline;
    private ImageToggleButton bbClose;
    private System.Windows.Forms.Label lblRights1;
    private System.Windows.Forms.Label lblRights2;
    private System.Windows.Forms.Label lblRights3;
    private ImageToggleButton bbClose2;
    private System.Windows.Forms.Label lblRights6;
    private System.Windows.Forms.Label lblRights7;

    public SplashForm()
    {
        InitializeComponent();
        AppController.LogNormal(this,StringDecoder.DecryptString(-580130551));
    }

    protected override void Dispose(bool b)
    {
        if(b&&components!=null)
        {
            components.Dispose();
        }
        base.Dispose(b);
    }

    /// <summary>
    /// The labels lblRights6 and lblRights7 and the button bbClose2 are created and added to the
    /// form but set to invisible.
    /// </summary>
    private void InitializeComponent()
    {
        System.Type m_thisType = typeof(SplashForm);
        ComponentResourceManager resources = new ComponentResourceManager(m_thisType);
        lblHeadline = new System.Windows.Forms.Label();
        bbClose = new ImageToggleButton();
        lblRights1 = new System.Windows.Forms.Label();
        lblRights2 = new System.Windows.Forms.Label();
        lblRights3 = new System.Windows.Forms.Label();
        bbClose2 = new ImageToggleButton();
        lblRights6 = new System.Windows.Forms.Label();
        lblRights7 = new System.Windows.Forms.Label();
        this.SuspendLayout();
        //
        // lblHeadline
        //
        lblHeadline.AutoSize = true;
        lblHeadline.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580160540), 48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        lblHeadline.ForeColor = System.Drawing.Color.LimeGreen;
        lblHeadline.Location = new System.Drawing.Point(12, 6);
        lblHeadline.Name = StringDecoder.DecryptString(-580130512);
        lblHeadline.Size = new System.Drawing.Size(466, 77);
        lblHeadline.TabIndex = 0;
        lblHeadline.Text = StringDecoder.DecryptString(-580130623);
        //
        // bbClose
        //
        bbClose.BackColor = System.Drawing.Color.Transparent;
        bbClose.SetContentBounds(new System.Drawing.Rectangle(3, 2, 451, 37));
        bbClose.SetFocusOnClick(true);
        bbClose.ForeColor = System.Drawing.Color.Transparent;
        bbClose.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        bbClose.SetSourceName(string.Empty);
        bbClose.SetTransparencyKey(System.Drawing.Color.Transparent);
        bbClose.Location = new System.Drawing.Point(25, 186);
        bbClose.Name = StringDecoder.DecryptString(-580130595);
        bbClose.SetImage(null);
        bbClose.Size = new System.Drawing.Size(457, 41);
        bbClose.TabIndex = 1;
        bbClose.Text = StringDecoder.DecryptString(-580130579);
        bbClose.AddClickHandler(new System.EventHandler(bbClose_Click));
        //
        // lblRights1
        //
        lblRights1.AutoSize = true;
        lblRights1.ForeColor = System.Drawing.Color.LightYellow;
        lblRights1.Location = new System.Drawing.Point(22, 83);
        lblRights1.Name = StringDecoder.DecryptString(-580130566);
        lblRights1.Size = new System.Drawing.Size(428, 14);
        lblRights1.TabIndex = 3;
        lblRights1.Text = StringDecoder.DecryptString(-580130678);
        lblRights1.TextAlign = System.Drawing.ContentAlignment.TopRight;
        //
        // lblRights2
        //
        lblRights2.AutoSize = true;
        lblRights2.ForeColor = System.Drawing.Color.LightYellow;
        lblRights2.Location = new System.Drawing.Point(22, 97);
        lblRights2.Name = StringDecoder.DecryptString(-580161032);
        lblRights2.Size = new System.Drawing.Size(453, 14);
        lblRights2.TabIndex = 4;
        lblRights2.Text = StringDecoder.DecryptString(-580130728);
        lblRights2.TextAlign = System.Drawing.ContentAlignment.TopRight;
        //
        // lblRights3
        //
        lblRights3.AutoSize = true;
        lblRights3.ForeColor = System.Drawing.Color.LightYellow;
        lblRights3.Location = new System.Drawing.Point(22, 111);
        lblRights3.Name = StringDecoder.DecryptString(-580161118);
        lblRights3.Size = new System.Drawing.Size(264, 14);
        lblRights3.TabIndex = 5;
        lblRights3.Text = StringDecoder.DecryptString(-580130767);
        lblRights3.TextAlign = System.Drawing.ContentAlignment.TopRight;
        //
        // bbClose2
        //
        bbClose2.BackColor = System.Drawing.Color.Transparent;
        bbClose2.SetContentBounds(new System.Drawing.Rectangle(3, 2, 97, 37));
        bbClose2.SetFocusOnClick(true);
        bbClose2.ForeColor = System.Drawing.Color.Transparent;
        bbClose2.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
        bbClose2.SetSourceName(string.Empty);
        bbClose2.SetTransparencyKey(System.Drawing.Color.Transparent);
        bbClose2.Location = new System.Drawing.Point(25, 12);
        bbClose2.Name = StringDecoder.DecryptString(-580128788);
        bbClose2.SetImage(null);
        bbClose2.Size = new System.Drawing.Size(103, 41);
        bbClose2.TabIndex = 6;
        bbClose2.Text = StringDecoder.DecryptString(-580128775);
        bbClose2.Visible = false;
        bbClose2.AddClickHandler(new System.EventHandler(delegate(object sender, EventArgs e)
        {
            return;
        }));
        //
        // lblRights6
        //
        lblRights6.AutoSize = true;
        lblRights6.ForeColor = System.Drawing.Color.White;
        lblRights6.Location = new System.Drawing.Point(22, 142);
        lblRights6.Name = StringDecoder.DecryptString(-580128867);
        lblRights6.Size = new System.Drawing.Size(460, 14);
        lblRights6.TabIndex = 7;
        lblRights6.Text = StringDecoder.DecryptString(-580128842);
        lblRights6.Visible = false;
        //
        // lblRights7
        //
        lblRights7.AutoSize = true;
        lblRights7.ForeColor = System.Drawing.Color.White;
        lblRights7.Location = new System.Drawing.Point(22, 156);
        lblRights7.Name = StringDecoder.DecryptString(-580129010);
        lblRights7.Size = new System.Drawing.Size(170, 14);
        lblRights7.TabIndex = 8;
        lblRights7.Text = StringDecoder.DecryptString(-580128998);
        lblRights7.Visible = false;
        //
        // SplashForm
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
        this.BackColor = System.Drawing.Color.Black;
        SetClientSize(new System.Drawing.Size(524, 243));
        this.Controls.Add(lblRights7);
        this.Controls.Add(lblRights6);
        this.Controls.Add(bbClose2);
        this.Controls.Add(lblRights3);
        this.Controls.Add(lblRights2);
        this.Controls.Add(lblRights1);
        this.Controls.Add(bbClose);
        this.Controls.Add(lblHeadline);
        SetBorderStyle(System.Windows.Forms.FormBorderStyle.FixedDialog);
        MaximizeBox = false;
        MinimizeBox = false;
        this.Name = StringDecoder.DecryptString(-580129084);
        ShowIcon = false;
        Text = StringDecoder.DecryptString(-580129069);
        TopMost = true;
        Load += new System.EventHandler(SplashForm_Load);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private void bbClose_Click(object sender, EventArgs e)
    {
        // The project's OnHide runs before the form closes.
        AppController.ActiveProject().OnHide();
        AppController.LogNormal(this, StringDecoder.DecryptString(-580129056));
        this.Close();
    }

    private void SplashForm_Load(object sender, EventArgs e)
    {
    }
}
