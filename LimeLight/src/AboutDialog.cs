/*
 * Shows a fixed-size about box whose captions, resource keys and control names are all looked up
 * through StringDecoder.DecryptString by integer key rather than written inline.
 * InitializeComponents builds every control inside one docked panel and wires the two handlers.
 * The constructor then replaces the version label's text with a looked-up prefix plus
 * AppController.GetVersionString(). The form has no control box and no minimize or maximize
 * buttons, so the OK button, whose handler calls Close, is the visible way to dismiss it. The link
 * label's handler passes a looked-up string to Process.Start.
 */
using System;
using System.Windows.Forms;

public sealed class AboutDialog : CustomFrameForm
{
    System.ComponentModel.IContainer components;
    PictureBox pictureBoxPhLogo;
    PictureBox pictureBoxPhIcon;
    Panel panel1;
    Label label2;
    Label labelVersion;
    Label label3;
    LinkLabel linkLabelWebsite;
    ImageToggleButton buttonOK;
    Label labelCopyright3;
    Label labelCopyright1;
    Label label5;

    public AboutDialog()
    {
        // Must run first, because labelVersion is null until InitializeComponents creates it, and
        // the assignment below must overwrite the placeholder caption that InitializeComponents
        // sets.
        this.InitializeComponents();

        // The version text is built once, when the dialog is constructed, by concatenating the
        // looked-up prefix with AppController.GetVersionString().
        this.labelVersion.Text = StringDecoder.DecryptString(-580172957) + AppController.GetVersionString();
    }

    protected override void Dispose(bool disposing)
    {
        // Only a true disposing flag releases the container; the finalizer path passes false,
        // skips managed objects and defers straight to the base form.
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponents()
    {
        // The resource manager is keyed to the AboutDialog type and supplies the images for the
        // two picture boxes below by resource name.
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutDialog));
        this.pictureBoxPhLogo = new System.Windows.Forms.PictureBox();
        this.pictureBoxPhIcon = new System.Windows.Forms.PictureBox();
        this.panel1 = new System.Windows.Forms.Panel();
        this.buttonOK = new ImageToggleButton();
        this.labelCopyright3 = new System.Windows.Forms.Label();
        this.labelCopyright1 = new System.Windows.Forms.Label();
        this.label5 = new System.Windows.Forms.Label();
        this.label3 = new System.Windows.Forms.Label();
        this.linkLabelWebsite = new System.Windows.Forms.LinkLabel();
        this.label2 = new System.Windows.Forms.Label();
        this.labelVersion = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPhLogo)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPhIcon)).BeginInit();
        // Layout is suspended on both the panel and the form, so the many property changes below
        // cause one layout pass at the ResumeLayout calls at the end rather than one per change.
        this.panel1.SuspendLayout();
        this.SuspendLayout();
        // 
        // pictureBoxPhLogo
        // 
        this.pictureBoxPhLogo.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.DecryptString(-580172940))));
        this.pictureBoxPhLogo.Location = new System.Drawing.Point(12, 53);
        this.pictureBoxPhLogo.Name = StringDecoder.DecryptString(-580173044);
        this.pictureBoxPhLogo.Size = new System.Drawing.Size(250, 42);
        // AutoSize mode sizes the picture box to its image, so the 250 by 42 size set above is
        // only the size before the image is measured.
        this.pictureBoxPhLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.pictureBoxPhLogo.TabIndex = 0;
        this.pictureBoxPhLogo.TabStop = false;
        // 
        // pictureBoxPhIcon
        // 
        this.pictureBoxPhIcon.Image = ((System.Drawing.Image)(resources.GetObject(StringDecoder.DecryptString(-580173030))));
        this.pictureBoxPhIcon.Location = new System.Drawing.Point(142, 12);
        this.pictureBoxPhIcon.Name = StringDecoder.DecryptString(-580173006);
        this.pictureBoxPhIcon.Size = new System.Drawing.Size(120, 35);
        this.pictureBoxPhIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
        this.pictureBoxPhIcon.TabIndex = 1;
        this.pictureBoxPhIcon.TabStop = false;
        // 
        // panel1
        // 
        this.panel1.Controls.Add(this.buttonOK);
        this.panel1.Controls.Add(this.labelCopyright3);
        this.panel1.Controls.Add(this.labelCopyright1);
        this.panel1.Controls.Add(this.label5);
        this.panel1.Controls.Add(this.label3);
        this.panel1.Controls.Add(this.linkLabelWebsite);
        this.panel1.Controls.Add(this.label2);
        this.panel1.Controls.Add(this.labelVersion);
        this.panel1.Controls.Add(this.pictureBoxPhLogo);
        this.panel1.Controls.Add(this.pictureBoxPhIcon);
        // Fill docking makes the panel track the form's client area, and its 12 pixel padding
        // keeps docked children off the edge; the explicit location and size matter only until
        // docking applies.
        this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panel1.Location = new System.Drawing.Point(0, 0);
        this.panel1.Name = StringDecoder.DecryptString(-580161371);
        this.panel1.Padding = new System.Windows.Forms.Padding(12);
        this.panel1.Size = new System.Drawing.Size(275, 388);
        this.panel1.TabIndex = 2;
        // 
        // buttonOK
        // 
        this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
        this.buttonOK.BackColor = System.Drawing.Color.Transparent;
        this.buttonOK.SetContentBounds(new System.Drawing.Rectangle(3, 2, 94, 34));
        this.buttonOK.SetFocusOnClick(true);
        this.buttonOK.ForeColor = System.Drawing.Color.Transparent;
        this.buttonOK.SetDisplayStyle(default(ImageToggleButton.DisplayStyle));
        this.buttonOK.SetSourceName(string.Empty);
        this.buttonOK.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.buttonOK.Location = new System.Drawing.Point(87, 335);
        this.buttonOK.Name = StringDecoder.DecryptString(-580167639);
        this.buttonOK.SetExternalToolTip(null);
        this.buttonOK.Size = new System.Drawing.Size(100, 38);
        this.buttonOK.TabIndex = 9;
        this.buttonOK.Text = StringDecoder.DecryptString(-580160744);
        // buttonOK_Click is attached through the custom button's AddClickHandler method rather
        // than with += on a Click event.
        this.buttonOK.AddClickHandler(new System.EventHandler(this.buttonOK_Click));
        // 
        // labelCopyright3
        // 
        this.labelCopyright3.AutoSize = true;
        this.labelCopyright3.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580160540), 9F, System.Drawing.FontStyle.Bold);
        this.labelCopyright3.Location = new System.Drawing.Point(75, 175);
        this.labelCopyright3.Name = StringDecoder.DecryptString(-580161287);
        this.labelCopyright3.Size = new System.Drawing.Size(123, 14);
        this.labelCopyright3.TabIndex = 8;
        this.labelCopyright3.Text = StringDecoder.DecryptString(-580173120);
        // 
        // labelCopyright1
        // 
        this.labelCopyright1.AutoSize = true;
        this.labelCopyright1.Location = new System.Drawing.Point(95, 161);
        this.labelCopyright1.Name = StringDecoder.DecryptString(-580161318);
        this.labelCopyright1.Size = new System.Drawing.Size(82, 14);
        this.labelCopyright1.TabIndex = 7;
        this.labelCopyright1.Text = StringDecoder.DecryptString(-580173082);
        // 
        // label5
        // 
        this.label5.AutoSize = true;
        this.label5.Location = new System.Drawing.Point(85, 229);
        this.label5.Name = StringDecoder.DecryptString(-580161251);
        this.label5.Size = new System.Drawing.Size(102, 14);
        this.label5.TabIndex = 6;
        this.label5.Text = StringDecoder.DecryptString(-580173069);
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(63, 215);
        this.label3.Name = StringDecoder.DecryptString(-580161161);
        this.label3.Size = new System.Drawing.Size(147, 14);
        this.label3.TabIndex = 5;
        this.label3.Text = StringDecoder.DecryptString(-580173174);
        // 
        // linkLabelWebsite
        // 
        this.linkLabelWebsite.AutoSize = true;
        this.linkLabelWebsite.Location = new System.Drawing.Point(69, 243);
        this.linkLabelWebsite.Name = StringDecoder.DecryptString(-580173142);
        this.linkLabelWebsite.Size = new System.Drawing.Size(135, 14);
        this.linkLabelWebsite.TabIndex = 4;
        this.linkLabelWebsite.TabStop = true;
        this.linkLabelWebsite.Text = StringDecoder.DecryptString(-580173127);
        this.linkLabelWebsite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelWebsite_LinkClicked);
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Location = new System.Drawing.Point(37, 281);
        this.label2.Name = StringDecoder.DecryptString(-580161118);
        this.label2.Size = new System.Drawing.Size(199, 14);
        this.label2.TabIndex = 3;
        this.label2.Text = StringDecoder.DecryptString(-580173219);
        // 
        // labelVersion
        // 
        this.labelVersion.AutoSize = true;
        this.labelVersion.Location = new System.Drawing.Point(15, 98);
        this.labelVersion.Name = StringDecoder.DecryptString(-580161032);
        this.labelVersion.Size = new System.Drawing.Size(69, 14);
        this.labelVersion.TabIndex = 2;
        // This is a placeholder caption; the constructor replaces it with the prefix plus the
        // version string once this method returns.
        this.labelVersion.Text = StringDecoder.DecryptString(-580173308);
        // 
        // AboutDialog
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        // The client size equals the panel's design size of 275 by 388, so the docked panel fills
        // it without moving its children at startup.
        this.SetClientSize(new System.Drawing.Size(275, 388));
        this.ControlBox = false;
        this.Controls.Add(this.panel1);
        this.SetBorderStyle(System.Windows.Forms.FormBorderStyle.FixedDialog);
        this.SetResizable(false);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringDecoder.DecryptString(-580173294);
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = StringDecoder.DecryptString(-580173277);
        ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPhLogo)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPhIcon)).EndInit();
        // The panel resumes without an immediate pass, and PerformLayout then forces one, so its
        // children are placed before the form's own layout resumes.
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        this.ResumeLayout(false);

    }

    /// <summary>
    /// On a form shown modelessly, Close also disposes it; under ShowDialog it is only hidden, and
    /// the caller must dispose it.
    /// </summary>
    private void buttonOK_Click(object sender, EventArgs e)
    {
        this.Close();
    }

    private void linkLabelWebsite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // The looked-up string is handed to Process.Start, which starts whatever that string
        // names.
        System.Diagnostics.Process.Start(StringDecoder.DecryptString(-580173261));
    }
}
