/*
 * A fixed-size dialog with a title, a block of text, an icon and one button that closes it. The
 * constructor builds the controls and sets a default image. ApplyState then swaps the title, text
 * and icon for one of two license states and can be called again to switch between them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

public sealed class ProgressForm : CustomFrameForm
{

	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.Label label2;
	private ImageToggleButton rDimmedMainButton1;
	private System.Windows.Forms.PictureBox pictureBox1;

	/// <summary>
	/// Creates a new instance of the ProgressForm class.
	/// </summary>
	public ProgressForm()
	{
		this.InitializeComponent();
		// The default image is set only after InitializeComponent has created the picture box;
		// ApplyState later replaces it.
		pictureBox1.Image = ButtonPainter.GetResourceImage("unknown.bmp");
	}

	protected override void Dispose(bool disposing)
	{
		// The container is disposed only when managed resources are being released and it exists.
		// The base Dispose runs in either case.
		if (disposing && components != null) components.Dispose();
		base.Dispose(disposing);
	}

	#region Component Designer generated code

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = 
			new System.ComponentModel.
			ComponentResourceManager(typeof(
			ProgressForm));
		this.label1 = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.rDimmedMainButton1 = new 
			ImageToggleButton();
		this.pictureBox1 = new 
			System.Windows.Forms.PictureBox();
		((System.ComponentModel.ISupportInitialize)this.pictureBox1).BeginInit();
		this.SuspendLayout();
		// 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
        this.label1.Location = new System.Drawing.Point(62, 9);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(210, 19);
        this.label1.TabIndex = 19;
        this.label1.Text = "LimViewe Forest Reserves";
        // 
        // label2
        // 
        this.label2.Location = new System.Drawing.Point(63, 34);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(308, 36);
        this.label2.TabIndex = 18;
        this.label2.Text = resources.GetString("label2.Text");

		// 
        // rDimmedMainButton1
        // 
        this.rDimmedMainButton1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.rDimmedMainButton1.BackColor = System.Drawing.Color.Transparent;
        this.rDimmedMainButton1.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
        this.rDimmedMainButton1.SetFocusOnClick(true);
        this.rDimmedMainButton1.ForeColor = System.Drawing.Color.Transparent;
        this.rDimmedMainButton1.SetDisplayStyle(ImageToggleButton.DisplayStyle.Centered);
        this.rDimmedMainButton1.SetSourceName(string.Empty);
        this.rDimmedMainButton1.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.rDimmedMainButton1.Location = new System.Drawing.Point(379, 14);
        this.rDimmedMainButton1.Name = "rDimmedMainButton1";
        this.rDimmedMainButton1.SetExternalToolTip(null);
        this.rDimmedMainButton1.Size = new System.Drawing.Size(98, 38);
        this.rDimmedMainButton1.TabIndex = 20;
        this.rDimmedMainButton1.Text = "Okay";
        this.rDimmedMainButton1.AddClickHandler(new System.EventHandler(this.OkButtonClick));
        // 
        // pictureBox1
        // 
        this.pictureBox1.Location = new System.Drawing.Point(16, 14);
        this.pictureBox1.Name = "pictureBox1";
        this.pictureBox1.Size = new System.Drawing.Size(34, 10);
        this.pictureBox1.TabIndex = 22;
        this.pictureBox1.TabStop = false;

		//
		// ProgressForm
		//
		this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.SetClientSize(new System.Drawing.Size(501, 79));
        this.Controls.Add(this.pictureBox1);
        this.Controls.Add(this.rDimmedMainButton1);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.label2);
        this.SetBorderStyle(System.Windows.Forms.FormBorderStyle.FixedSingle);
        this.SetResizable(false);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "licScreen";
        this.ShowIcon = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "License Manager";
        ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

	#endregion

	/// <summary>
	/// Closes the form.
	/// </summary>
	/// <param name="sender">
	/// Standard event handler arguments.
	/// </param>
	/// <param name="e">
	/// Standard event handler arguments.
	/// </param>
	private void OkButtonClick(
		object sender, EventArgs e)
	{
		Close();
	}

	#region DisplayText

	/// <summary>
	/// Displays the text used when the user does not have a formal license.
	/// </summary>
	/// <param name="licenseType">
	/// Determines whether the "Borrowed License" or "No Active License" version of the text is displayed.
	/// </param>
	public void ApplyState(bool licenseType)
	{
		// Every call resizes the picture box from the designer's 34 by 10 to 32 by 32 and moves
		// its top edge to 11.
		pictureBox1.Size = new System.Drawing.Size(32, 32);
		pictureBox1.Top = 11;
		rDimmedMainButton1.Text = "Okay";
		// A true value sets the borrowed-license title, text and info icon, then returns early. A
		// false value falls through to the unlicensed title, text and default image.
		if (licenseType)
		{
			label1.Text = "Borrowed License";
			label2.Text = "This version of LLPkgEditor has been borrowed on "
				+ "this machine. LLPkgEditor is shared software and can be accessed "
				+ "on any machine. When you borrow a license, your copy of "
				+ " LLPkgEditor has been temporarily granted a license, so certain features "
				+ "normally " +
					"reserved for licensed users are enabled.";
			pictureBox1.Image = ButtonPainter.GetResourceImage("info.png");
			return;
		}
		label1.Text = "No Active License";
		label2.Text = "This is an unlicensed copy "
			+ "of LLPkgEditor. TS2PackageEditor is shared software and can be accessed "
			+ "on any machine. When you borrow a license, your copy of "
			+ " TS2PackageEditor has been temporarily granted a license, so certain features "
			+ "normally " +
				"reserved for licensed users are enabled. To borrow "
			+ "a license, return to the main program and use the "
			+ "menu option \"License\" -> \"Borrow a License\".";
		pictureBox1.Image = ButtonPainter.GetResourceImage("unknown.bmp");
	}

	#endregion
}
