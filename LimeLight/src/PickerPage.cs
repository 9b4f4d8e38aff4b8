/*
 * Shows a bold caption and a GrayBoxControl above a PickerControl on a fixed 540 by 460 page,
 * starting the picker with empty name and code values.
 */
using System;
using System.Windows.Forms;


// Hosts the picker control below a caption.
public sealed class PickerPage : UserControl
{
	#region Components
	private System.ComponentModel.IContainer components = null;
	private GrayBoxControl staticLinkLabelMore;
	private System.Windows.Forms.Label label1;
	private PickerControl modSelector;
	#endregion


	public PickerPage()
	{
		InitializeComponent();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		this.staticLinkLabelMore = new GrayBoxControl();
		this.label1 = new System.Windows.Forms.Label();
		this.modSelector = new PickerControl();
		this.SuspendLayout();
		// 
		// staticLinkLabelMore
		// 
		staticLinkLabelMore.SetCaption(StringDecoder.DecryptString(-580165035));
		staticLinkLabelMore.SetNumericValue(0);
		staticLinkLabelMore.Location = new System.Drawing.Point(3, 32);
		staticLinkLabelMore.Name = "staticLinkLabelMore";
		staticLinkLabelMore.Size = new System.Drawing.Size(534, 37);
		staticLinkLabelMore.TabIndex = 0;
		staticLinkLabelMore.Text = "staticLinkLabelMore";
		// 
		// label1
		// 
		this.label1.AutoSize = true;
		this.label1.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
		this.label1.Location = new System.Drawing.Point(3, 12);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(170, 17);
		this.label1.TabIndex = 1;
		this.label1.Text = "Custom module information";
		// 
		// modSelector
		// 
		this.modSelector.Location = new System.Drawing.Point(6, 75);
		this.modSelector.Name = "modSelector";
		this.modSelector.SetNameText(string.Empty);
		this.modSelector.SetCodeText(string.Empty);
		this.modSelector.Size = new System.Drawing.Size(534, 335);
		this.modSelector.TabIndex = 2;
		this.modSelector.Text = "modSelector";
		// 
		// PickerPage
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.modSelector);
		this.Controls.Add(this.label1);
		this.Controls.Add(staticLinkLabelMore);
		this.Name = "CategoryList";
		this.Size = new System.Drawing.Size(540, 460);
		this.ResumeLayout(false);
		this.PerformLayout();

	}
}
