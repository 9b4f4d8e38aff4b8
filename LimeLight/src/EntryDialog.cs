/*
 * Shows a modal form that collects a number, a label and a type, and turns them into a
 * ChannelGroup. The constructor fills the type list from the active project and preloads the
 * fields. ShowForResult shows the form and, on OK, resolves the type to an id: the selected item,
 * a case-insensitive match on typed text, or a new type added to the project. Save closes with OK
 * once the number parses; Cancel closes with Cancel.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

public sealed class EntryDialog : CustomFrameForm
{
	private System.ComponentModel.IContainer components;
	private ImageToggleButton controlStrip;
	private ImageToggleButton darkButton1;
	private TextBox txtNum;
	private TextBox txtLabel;
	private OwnerDrawComboBox comboBox;
	private Label label1;
	private Label label2;
	private Label label3;

	public EntryDialog(int number, string label, IdNamePair type)
	{
		InitializeComponent();
		// Without an active project, the list, fields and size stay as the designer left them.
		if(AppController.ActiveProject() == null)
		{
			return;
		}
		Icon = ButtonPainter.GetResourceIcon(LimeLight.Properties.Resources.MainWindow_cs_202_48);
		foreach(IdNamePair t in AppController.ActiveProject().GetLayoutValues())
		{
			comboBox.Items.Add(t);
		}

		txtNum.Text = number.ToString();
		txtLabel.Text = label;
		// A type that is not in the list leaves the box unselected.
		if(type != null && comboBox.Items.Contains(type))
		{
			comboBox.SelectedItem = type;
		}
		// Replaces the designer's 413 by 245 client size, but only when a project exists.
		SetClientSizeCore(367, 198);
	}

	private void darkButton_Click(object sender, EventArgs e)
	{
		// ShowDialog then returns Cancel, so ShowForResult returns null.
		DialogResult = DialogResult.Cancel;
		Close();
	}
	/// <summary>
	/// Returns null unless the dialog closed with OK.
	/// </summary>
	public ChannelGroup ShowForResult()
	{
		if(ShowDialog() == DialogResult.OK)
		{
			IdNamePair type = (IdNamePair)comboBox.SelectedItem;
			// Every branch below reassigns this, so -1 never reaches the ChannelGroup.
			long typeId = -1;
			if(type == null)
			{
				if(comboBox.GetTypedText() != string.Empty)
				{
					string lowText = comboBox.GetTypedText().ToLower();
					foreach(IdNamePair t in AppController.ActiveProject().GetLayoutValues())
					{
						// Names are compared case-insensitively, so typing a different-case form
						// of an existing type reuses it instead of adding a duplicate; when
						// several match, the last one wins.
						if(t.Name.ToLower() == lowText)
						{
							type = t;
						}
					}
					// Only text matching no existing type becomes a new type in the project.
					if(type == null)
					{
						type = new IdNamePair(comboBox.GetTypedText());
						typeId = AppController.ActiveProject().AddLayout(type);
					}

					typeId = type.Id;
				}
				else
				{
					// With nothing selected and nothing typed, the type id is 0.
					typeId = 0;
				}
			}
			else
			{
				typeId = type.Id;
			}

			// Save has already checked that the number box holds a whole number.
			ChannelGroup connect = new ChannelGroup(int.Parse(txtNum.Text), txtLabel.Text, null, typeId);
			return connect;
		}
		return null;
	}

	private void TypeValidated(object sender, EventArgs e)
	{
	}

	protected override void Dispose( bool disposing )
	{
		if( disposing && components != null ) components.Dispose();
		base.Dispose( disposing );
	}
	#region Windows Form Designer generated code
	/// <summary>
	/// Cancel runs darkButton_Click, while Save closes with OK only after the number check passes.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EntryDialog));
		this.controlStrip = new ImageToggleButton();
		this.darkButton1 = new ImageToggleButton();
		this.txtNum = new System.Windows.Forms.TextBox();
		this.txtLabel = new System.Windows.Forms.TextBox();
		this.comboBox = new OwnerDrawComboBox();
		this.label1 = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.label3 = new System.Windows.Forms.Label();
		this.SuspendLayout();
		// 
		// controlStrip
		// 
		this.controlStrip.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.controlStrip.BackColor = System.Drawing.Color.Transparent;
		this.controlStrip.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
		this.controlStrip.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject("controlStrip.ButtonSize"));
		this.controlStrip.SetFocusOnClick(true);
		this.controlStrip.ForeColor = System.Drawing.Color.Transparent;
		this.controlStrip.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.controlStrip.SetSourceName(string.Empty);
		this.controlStrip.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.controlStrip.Location = new System.Drawing.Point(146, 195);
		this.controlStrip.Name = "controlStrip";
		this.controlStrip.SetExternalToolTip(null);
		this.controlStrip.Size = new System.Drawing.Size(98, 38);
		this.controlStrip.TabIndex = 0;
		this.controlStrip.Text = "Cancel";
		this.controlStrip.AddClickHandler(new System.EventHandler(this.darkButton_Click));
		//
		// darkButton1
		//
		this.darkButton1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		this.darkButton1.BackColor = System.Drawing.Color.Transparent;
		this.darkButton1.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
		this.darkButton1.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject("controlStrip1.ButtonSize"));
		this.darkButton1.SetFocusOnClick(true);
		this.darkButton1.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold);
		this.darkButton1.ForeColor = System.Drawing.Color.Transparent;
		this.darkButton1.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.darkButton1.SetSourceName(string.Empty);
		this.darkButton1.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.darkButton1.Location = new System.Drawing.Point(254, 195);
		this.darkButton1.Name = "controlStrip1";
		this.darkButton1.SetExternalToolTip(null);
		this.darkButton1.Size = new System.Drawing.Size(98, 38);
		this.darkButton1.TabIndex = 1;
		this.darkButton1.Text = "Save";
		this.darkButton1.AddClickHandler(new System.EventHandler(
			delegate(object sender, EventArgs e)
			{
				// Save closes the dialog only once the number box holds a whole number.
				int number;
				if (!int.TryParse(this.txtNum.Text, out number))
				{
					this.txtNum.Focus();
					return;
				}
				this.DialogResult = DialogResult.OK;
				this.Close();
			}));

		// 
		// txtNum
		// 
		this.txtNum.Location = new System.Drawing.Point(17, 27);
		this.txtNum.Name = "txtNum";
		this.txtNum.Size = new System.Drawing.Size(74, 22);
		this.txtNum.TabIndex = 2;
		//
		// txtLabel
		//
		this.txtLabel.Location = new System.Drawing.Point(17, 69);
		this.txtLabel.Name = "txtLabel";
		this.txtLabel.Size = new System.Drawing.Size(335, 22);
		this.txtLabel.TabIndex = 3;
		// 
		// comboBox
		//
		this.comboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
		this.comboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
		this.comboBox.DrawMode = DrawMode.OwnerDrawFixed;
		this.comboBox.SetHint("Select or enter a type");
		this.comboBox.ForeColor = Color.FromArgb(127, 127, 127);
		this.comboBox.FormattingEnabled = true;
		this.comboBox.Location = new System.Drawing.Point(17, 111);
		this.comboBox.Name = "comboBox";
		this.comboBox.Size = new System.Drawing.Size(335, 23);
		this.comboBox.TabIndex = 4;
		this.comboBox.SetTypedText(string.Empty);
		this.comboBox.Validated += new System.EventHandler(TypeValidated);
		// 
		// label1
		// 
		this.label1.AutoSize = true;
		this.label1.Location = new System.Drawing.Point(14, 10);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(97, 14);
		this.label1.TabIndex = 5;
		this.label1.Text = "Connection Label";
		// 
		// label2
		//
		this.label2.AutoSize = true;
		this.label2.Location = new System.Drawing.Point(14, 52);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(85, 14);
		this.label2.TabIndex = 6;
		this.label2.Text = "Friendly Name";
		// 
		// label3
		// 
		this.label3.AutoSize = true;
		this.label3.Location = new System.Drawing.Point(14, 94);
		this.label3.Name = "label3";
		this.label3.Size = new System.Drawing.Size(60, 14);
		this.label3.TabIndex = 7;
		this.label3.Text = "Recorder";
		// 
		// RoutingBox
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
		this.SetClientSize(new System.Drawing.Size(413, 245));
		this.Controls.Add(this.label3);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.label1);
		this.Controls.Add(this.comboBox);
		this.Controls.Add(this.txtLabel);
		this.Controls.Add(this.txtNum);
		this.Controls.Add(this.darkButton1);
		this.Controls.Add(this.controlStrip);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "RoutingBox";
		this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
		this.SetRestoredSize(new System.Drawing.Size(417, 269));
		this.Text = "Video Connection";
		this.Load += new System.EventHandler(
			delegate
			{
				this.txtLabel.Focus();
				this.SelectNextControl(this.txtNum, true, true, false, true);
			});

		this.ResumeLayout(false);
		this.PerformLayout();
	}
	#endregion
	
}
