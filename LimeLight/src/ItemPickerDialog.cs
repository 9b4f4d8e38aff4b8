/*
 * Modal dialog that asks the user to pick one NodeGroup from a list. ChooseIndex fills the list in
 * input order, shows the form, and maps the outcome to an index. BtnOk_Click records the selection
 * and closes with OK.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class ItemPickerDialog : CustomFrameForm
{
    public int SelectedIndex;
    private System.ComponentModel.IContainer components;
    private Label labelMessage;
    private Label _Label;
    private ListBox listBoxConnectionChoices;
    private ImageToggleButton btnOk;

    public ItemPickerDialog()
    {
        InitializeComponent();
        // Closing the window any way other than OK keeps Cancel, so ChooseIndex returns -1.
        this.DialogResult = DialogResult.Cancel;
    }

    public void InsertItem(int index, NodeGroup item)
    {
        listBoxConnectionChoices.Items.Insert(index, item);
    }

    private void BtnOk_Click(object sender, EventArgs e)
    {
        // ListBox reports -1 with nothing selected, so pressing OK without a selection also yields
        // -1.
        SelectedIndex = listBoxConnectionChoices.SelectedIndex;
        this.DialogResult = DialogResult.OK;
        this.Close();
    }

    // Shows the selection form and returns the chosen index, or -1 when cancelled
    public static int ChooseIndex(ArrayList itemsInput)
    {
        ItemPickerDialog form = new ItemPickerDialog();
        int i = 0;
        // Each element is cast to NodeGroup, so another type throws InvalidCastException;
        // positions 0, 1, 2… keep input order, making the returned index valid for itemsInput.
        foreach (NodeGroup item in itemsInput)
        {
            form.InsertItem(i++, item);
        }

        DialogResult ret = form.ShowDialog();
        if (ret == DialogResult.OK)
        {
            return form.SelectedIndex;
        }
        else
        {
            return -1;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    // This method is required for Windows Forms designer support.
    // Do not change the method contents inside the source code editor. The Forms designer might
    // not be able to load this method if it was changed manually.
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ItemPickerDialog));
        this.labelMessage = new System.Windows.Forms.Label();
        this._Label = new System.Windows.Forms.Label();
        this.listBoxConnectionChoices = new System.Windows.Forms.ListBox();
        this.btnOk = new ImageToggleButton();
        this.SuspendLayout();
        // 
        // labelMessage
        // 
        this.labelMessage.AutoSize = true;
        this.labelMessage.Location = new System.Drawing.Point(12, 9);
        this.labelMessage.Name = "labelMessage";
        this.labelMessage.Size = new System.Drawing.Size(300, 14);
        this.labelMessage.TabIndex = 0;
        this.labelMessage.Text = "Multiple video connections detected. You must select one.";
        // 
        // _Label
        // 
        this._Label.AutoSize = true;
        this._Label.Location = new System.Drawing.Point(12, 33);
        this._Label.Name = "_Label";
        this._Label.Size = new System.Drawing.Size(280, 14);
        this._Label.TabIndex = 1;
        this._Label.Text = "The LimeLight-compatible device should be highlighted.";
        // 
        // listBoxConnectionChoices
        // 
        this.listBoxConnectionChoices.FormattingEnabled = true;
        this.listBoxConnectionChoices.ItemHeight = 14;
        this.listBoxConnectionChoices.Location = new System.Drawing.Point(15, 60);
        this.listBoxConnectionChoices.Name = "listBoxConnectionChoices";
        this.listBoxConnectionChoices.Size = new System.Drawing.Size(365, 116);
        this.listBoxConnectionChoices.TabIndex = 2;
        // 
        // btnOk
        // 
        this.btnOk.BackColor = System.Drawing.Color.Transparent;
        this.btnOk.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
        this.btnOk.SetFocusOnClick(true);
        this.btnOk.ForeColor = System.Drawing.Color.Transparent;
        this.btnOk.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
        this.btnOk.SetAccentColor(System.Drawing.Color.Lime);
        this.btnOk.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.btnOk.Location = new System.Drawing.Point(282, 188);
        this.btnOk.Name = "btnOk";
        this.btnOk.Size = new System.Drawing.Size(98, 38);
        this.btnOk.TabIndex = 3;
        this.btnOk.Text = "OK";
        this.btnOk.AddClickHandler(new System.EventHandler(this.BtnOk_Click));
        // 
        // ItemPickerDialog
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.SetClientSize(new System.Drawing.Size(396, 241));
        this.Controls.Add(this.btnOk);
        this.Controls.Add(this.listBoxConnectionChoices);
        this.Controls.Add(this._Label);
        this.Controls.Add(this.labelMessage);
        this.Name = "FormSelectVideoConnection";
        this.Text = "Multiple Display Connections Detected";
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
}
