/*
 * A WinForms user control for editing a fixture's general properties: manufacturer, name, mode, a
 * numeric colour revision, an image path with a preview, and one of three image source choices.
 * The public properties read and write the child controls directly, so the panel keeps no separate
 * copy of the data. An image path reaches UpdateFixtImage from the text box's Validated event or
 * from the file dialog. A plain path is loaded from disk, while a path starting with file: is
 * passed to EmbeddedImageRequest subscribers, who supply the image.
 */
namespace LimeLight.FixtureWriter
{
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using System;
	
	#region FixtureInfoPanel

	/// <summary>
	/// Allows editing of the basic fixture properties.
	/// </summary>
	public class FixtureInfoPanel : UserControl
	{
		private IContainer components;
		private Label label_Manuf;
		private TextBox textBox_Manuf;
		private Label label_FixtName;
		private TextBox textBox_FixtName;
		private TextBox textBox_Mode;
		private Label label_Mode;
		private Label label_Revision;
		/// <summary>
		/// Set up to run from 1 to 1000 in steps of 0.1, showing one decimal place and starting at
		/// 1.
		/// </summary>
		private NumericUpDown numericUpDown_Revision;
		private Label label_ImgFile;
		private TextBox textBox_ImgFile;
		private PictureBox pictureBox_Img;
		private ImageToggleButton button_Browse;
		private Label label1;
		/// <summary>
		/// The three radio buttons share this panel as their parent, so checking one unchecks the
		/// others. Embed starts checked.
		/// </summary>
		private RadioButton radioButton_Long;
		private RadioButton radioButton_Short;
		private RadioButton radioButton_Embed;

		/// <summary>
		/// Initializes a new instance of the FixtureInfoPanel class.
		/// </summary>
		public FixtureInfoPanel()
		{
			// Every property below uses these controls, so this must run before any of them is
			// called.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Releases the components container only on an explicit Dispose, not during
			// finalization.
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FixtureInfoPanel));
			this.label_Manuf = new System.Windows.Forms.Label();
			this.textBox_Manuf = new System.Windows.Forms.TextBox();
			this.label_FixtName = new System.Windows.Forms.Label();
			this.textBox_FixtName = new System.Windows.Forms.TextBox();
			this.textBox_Mode = new System.Windows.Forms.TextBox();
			this.label_Mode = new System.Windows.Forms.Label();
			this.label_Revision = new System.Windows.Forms.Label();
			this.numericUpDown_Revision = new System.Windows.Forms.NumericUpDown();
			this.label_ImgFile = new System.Windows.Forms.Label();
			this.textBox_ImgFile = new System.Windows.Forms.TextBox();
			this.pictureBox_Img = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.radioButton_Long = new System.Windows.Forms.RadioButton();
			this.radioButton_Short = new System.Windows.Forms.RadioButton();
			this.radioButton_Embed = new System.Windows.Forms.RadioButton();
			this.button_Browse = new ImageToggleButton();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Revision)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_Img)).BeginInit();
			this.SuspendLayout();
			// 
			// label_Manuf
			// 
			this.label_Manuf.AutoSize = true;
			this.label_Manuf.Location = new System.Drawing.Point(3, 53);
			this.label_Manuf.Name = "label_Manuf";
			this.label_Manuf.Size = new System.Drawing.Size(107, 13);
			this.label_Manuf.TabIndex = 0;
			this.label_Manuf.Text = "Manufacturer name:";
			// 
			// textBox_Manuf
			// 
			this.textBox_Manuf.Location = new System.Drawing.Point(160, 50);
			this.textBox_Manuf.Name = "textBox_Manuf";
			this.textBox_Manuf.Size = new System.Drawing.Size(254, 20);
			this.textBox_Manuf.TabIndex = 0;
			// 
			// label_FixtName
			// 
			this.label_FixtName.AutoSize = true;
			this.label_FixtName.Location = new System.Drawing.Point(3, 79);
			this.label_FixtName.Name = "label_FixtName";
			this.label_FixtName.Size = new System.Drawing.Size(72, 13);
			this.label_FixtName.TabIndex = 2;
			this.label_FixtName.Text = "Fixture name:";
			// 
			// textBox_FixtName
			// 
			this.textBox_FixtName.Location = new System.Drawing.Point(160, 76);
			this.textBox_FixtName.Name = "textBox_FixtName";
			this.textBox_FixtName.Size = new System.Drawing.Size(254, 20);
			this.textBox_FixtName.TabIndex = 1;
			// 
			// textBox_Mode
			// 
			this.textBox_Mode.Location = new System.Drawing.Point(160, 102);
			this.textBox_Mode.Name = "textBox_Mode";
			this.textBox_Mode.Size = new System.Drawing.Size(254, 20);
			this.textBox_Mode.TabIndex = 2;
			// 
			// label_Mode
			// 
			this.label_Mode.AutoSize = true;
			this.label_Mode.Location = new System.Drawing.Point(3, 105);
			this.label_Mode.Name = "label_Mode";
			this.label_Mode.Size = new System.Drawing.Size(71, 13);
			this.label_Mode.TabIndex = 4;
			this.label_Mode.Text = "Fixture mode:";
			// 
			// label_Revision
			// 
			this.label_Revision.AutoSize = true;
			this.label_Revision.Location = new System.Drawing.Point(3, 131);
			this.label_Revision.Name = "label_Revision";
			this.label_Revision.Size = new System.Drawing.Size(104, 13);
			this.label_Revision.TabIndex = 6;
			this.label_Revision.Text = "Colour revision #:";
			// 
			// numericUpDown_Revision
			// 
			this.numericUpDown_Revision.DecimalPlaces = 1;
			this.numericUpDown_Revision.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			this.numericUpDown_Revision.Location = new System.Drawing.Point(160, 128);
			this.numericUpDown_Revision.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.numericUpDown_Revision.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDown_Revision.Name = "numericUpDown_Revision";
			this.numericUpDown_Revision.Size = new System.Drawing.Size(75, 20);
			this.numericUpDown_Revision.TabIndex = 3;
			this.numericUpDown_Revision.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label_ImgFile
			// 
			this.label_ImgFile.AutoSize = true;
			this.label_ImgFile.Location = new System.Drawing.Point(3, 157);
			this.label_ImgFile.Name = "label_ImgFile";
			this.label_ImgFile.Size = new System.Drawing.Size(73, 13);
			this.label_ImgFile.TabIndex = 9;
			this.label_ImgFile.Text = "Image/icon file:";
			// 
			// textBox_ImgFile
			// 
			this.textBox_ImgFile.Location = new System.Drawing.Point(160, 154);
			this.textBox_ImgFile.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.textBox_ImgFile.Name = "textBox_ImgFile";
			this.textBox_ImgFile.Size = new System.Drawing.Size(194, 20);
			this.textBox_ImgFile.TabIndex = 4;
			this.textBox_ImgFile.Validated += new System.EventHandler((object sender, System.EventArgs e) =>
	  	{
	  		this.UpdateFixtImage();
	  	});
			// 
			// pictureBox_Img
			// 
			this.pictureBox_Img.Location = new System.Drawing.Point(29, 188);
			this.pictureBox_Img.Name = "pictureBox_Img";
			this.pictureBox_Img.Size = new System.Drawing.Size(100, 100);
			this.pictureBox_Img.TabIndex = 11;
			this.pictureBox_Img.TabStop = false;
			this.pictureBox_Img.DoubleClick += new System.EventHandler(this.pictureBox_D2C);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(3, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(206, 17);
			this.label1.TabIndex = 13;
			this.label1.Text = "General Properties";
			// 
			// radioButton_Long
			// 
			this.radioButton_Long.AutoSize = true;
			this.radioButton_Long.Location = new System.Drawing.Point(160, 188);
			this.radioButton_Long.Name = "radioButton_Long";
			this.radioButton_Long.Size = new System.Drawing.Size(252, 17);
			this.radioButton_Long.TabIndex = 6;
			this.radioButton_Long.Text = "Use one long colour cube for the light (fastest for light)";
			this.radioButton_Long.UseVisualStyleBackColor = true;
			// 
			// radioButton_Short
			// 
			this.radioButton_Short.AutoSize = true;
			this.radioButton_Short.Location = new System.Drawing.Point(160, 211);
			this.radioButton_Short.Name = "radioButton_Short";
			this.radioButton_Short.Size = new System.Drawing.Size(338, 17);
			this.radioButton_Short.TabIndex = 7;
			this.radioButton_Short.Text = "Use a single pixel cube for the light";
			this.radioButton_Short.UseVisualStyleBackColor = true;
			// 
			// radioButton_Embed
			// 
			this.radioButton_Embed.AutoSize = true;
			this.radioButton_Embed.Checked = true;
			this.radioButton_Embed.Location = new System.Drawing.Point(160, 234);
			this.radioButton_Embed.Name = "radioButton_Embed";
			this.radioButton_Embed.Size = new System.Drawing.Size(228, 17);
			this.radioButton_Embed.TabIndex = 8;
			this.radioButton_Embed.TabStop = true;
			this.radioButton_Embed.Text = "Use a light pattern file from within a LimeLight Fixture";
			this.radioButton_Embed.UseVisualStyleBackColor = true;
			// 
			// button_Browse
			// 
			this.button_Browse.BackColor = System.Drawing.Color.Transparent;
			this.button_Browse.SetContentBounds(new System.Drawing.Rectangle(3, 2, 54, 16));
			this.button_Browse.SetFocusOnClick(true);
			this.button_Browse.ForeColor = System.Drawing.Color.Transparent;
			this.button_Browse.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
			this.button_Browse.SetSourceName(string.Empty);
			this.button_Browse.SetAccentColor(System.Drawing.Color.Lime);
			this.button_Browse.SetTransparencyKey(System.Drawing.Color.Transparent);
			this.button_Browse.Location = new System.Drawing.Point(354, 154);
			this.button_Browse.Margin = new System.Windows.Forms.Padding(0);
			this.button_Browse.Name = "button_Browse";
			this.button_Browse.SetExternalToolTip(null);
			this.button_Browse.Size = new System.Drawing.Size(60, 20);
			this.button_Browse.TabIndex = 5;
			this.button_Browse.Text = "Browse...";
			this.button_Browse.AddClickHandler(new System.EventHandler(this.pictureBox_D2C));
			// 
			// FixtureInfoPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.radioButton_Embed);
			this.Controls.Add(this.radioButton_Short);
			this.Controls.Add(this.radioButton_Long);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.button_Browse);
			this.Controls.Add(this.pictureBox_Img);
			this.Controls.Add(this.textBox_ImgFile);
			this.Controls.Add(this.label_ImgFile);
			this.Controls.Add(this.numericUpDown_Revision);
			this.Controls.Add(this.label_Revision);
			this.Controls.Add(this.textBox_Mode);
			this.Controls.Add(this.label_Mode);
			this.Controls.Add(this.textBox_FixtName);
			this.Controls.Add(this.label_FixtName);
			this.Controls.Add(this.textBox_Manuf);
			this.Controls.Add(this.label_Manuf);
			this.Name = "FixtureInfoPanel";
			this.Size = new System.Drawing.Size(540, 460);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Revision)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_Img)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region Public Methods/Properties/Events
		/// <summary>
		/// Raised to resolve an image referenced through a file: path.
		/// </summary>
		public event ImageEventHandler2 EmbeddedImageRequest;
		
		/// <summary>
		/// Event handler opening a file browser so the user can select
		/// their fixture image.
		/// </summary>
		/// <param name="sender">Ignored in this event handler.</param>
		/// <param name="e">Event parameters.</param>
		private void pictureBox_D2C(object sender, EventArgs e)
		{
			// Shared by the preview's double-click and the Browse button. Cancelling leaves the
			// current path and preview untouched.
			System.Windows.Forms.OpenFileDialog OFD = new OpenFileDialog();
			OFD.Title = "Open fixture image file";
			OFD.Filter = "Image files|*.bmp;*.jpg;*.jpeg;*.png;*.gif;*.tiff;*.xaml;*.wmf;*.svg";
			OFD.FilterIndex = 0;
			// ShowDialog is modal, so the path and preview change only after the user closes the
			// dialog.
			System.Windows.Forms.DialogResult result = OFD.ShowDialog();
			if(result == System.Windows.Forms.DialogResult.OK)
			{
				this.textBox_ImgFile.Text = OFD.FileName;
				// Setting Text in code does not raise Validated, so the preview has to be
				// refreshed here.
				this.UpdateFixtImage();
			}
		}

		/// <summary>
		/// Updates the FixtureImage image.
		/// </summary>
		public void UpdateFixtImage()
		{
            try
            {
            	// ToLower makes the prefix test ignore case, so FILE: also counts. Any other text,
            	// including an empty box, goes to Image.FromFile.
            	if(this.textBox_ImgFile.Text.ToLower().StartsWith("file:"))
            	{
            		// With no subscriber, the preview keeps whatever image it showed before.
            		if(EmbeddedImageRequest != null)
            		{
            			ImageEventArgs2 OGP = new ImageEventArgs2(this.textBox_ImgFile.Text.Substring(7));
            			EmbeddedImageRequest(this, OGP);
            			// The preview takes whatever image the handler left in the arguments.
            			this.pictureBox_Img.Image = OGP.image;
            		}
            	}
            	else
            		this.pictureBox_Img.Image = Image.FromFile(this.textBox_ImgFile.Text);
            }
            catch
            {
            	// A missing, empty or unreadable path, or a handler that throws, clears the
            	// preview instead of leaving the last image on screen.
            	this.pictureBox_Img.Image = null;
            }
		}
		
		/// <summary>
		/// Gets/sets the fixture manufacturer.
		/// </summary>
		public string FixtManuf
		{
			// The manufacturer, name and mode properties pass text through as typed, with no
			// trimming or validation.
			get {return this.textBox_Manuf.Text;}
			set {this.textBox_Manuf.Text = value;}
		}
		
		/// <summary>
		/// Gets/sets the fixture name.
		/// </summary>
		public string FixtName
		{
			get {return this.textBox_FixtName.Text;}
			set {this.textBox_FixtName.Text = value;}
		}
		
		/// <summary>
		/// Gets/sets the fixture mode.
		/// </summary>
		public string FixtMode
		{
			get {return this.textBox_Mode.Text;}
			set {this.textBox_Mode.Text = value;}
		}
		
		/// <summary>
		/// Gets/sets the fixture colour revision string.
		/// </summary>
		public string FixtRevision
		{
			// Returns the decimal's own text rather than the one-decimal display. For example, the
			// starting value 1 reads back as "1" while the box shows "1.0". ToString and the
			// setter's TryParse both use the current culture, so values round-trip under the same
			// culture.
			get {return this.numericUpDown_Revision.Value.ToString();}
			set
			{
				decimal result;
				// Text that does not parse is ignored and the old revision stays. A parsed value
				// outside 1 to 1000 makes NumericUpDown throw ArgumentOutOfRangeException.
				if(Decimal.TryParse(value, out result))
					this.numericUpDown_Revision.Value = result;
			}
		}
		
		/// <summary>
		/// Gets/sets the filename of the fixture image.
		/// </summary>
		public string FixtImageFile
		{
			get {return this.textBox_ImgFile.Text;}
			// Setting the path does not refresh the preview, so call UpdateFixtImage afterwards.
			set {this.textBox_ImgFile.Text = value;}
		}
		
		/// <summary>
		/// Gets/sets the source used for the fixture image.
		/// </summary>
		public FixtureDefinition.__ImageSource FixtImageCopyMode
		{
			// Embed is the fallback whenever neither Long nor Short is checked.
			get {if(this.radioButton_Long.Checked)return FixtureDefinition.__ImageSource.Long;
				else if(this.radioButton_Short.Checked)return FixtureDefinition.__ImageSource.Short;
				return FixtureDefinition.__ImageSource.Embed;}
			set
			{
				// A value that matches none of the three cases changes nothing, so the previous
				// selection stays.
				switch(value)
				{
					// Checking a button through code unchecks its siblings in the same way a click
					// does, so only the chosen source stays selected.
					case FixtureDefinition.__ImageSource.Long:
						this.radioButton_Long.Checked = true;
						break;
					case FixtureDefinition.__ImageSource.Short:
						this.radioButton_Short.Checked = true;
						break;
					case FixtureDefinition.__ImageSource.Embed:
						this.radioButton_Embed.Checked = true;
						break;
				}
			}
		}
		#endregion
	}
	#endregion
}
