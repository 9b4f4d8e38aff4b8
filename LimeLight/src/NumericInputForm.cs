/*
 * A small fixed-border dialog that collects two integers from two text boxes. Callers seed it with
 * SetFirstValue and SetSecondValue, show it, check DialogResult, then read GetFirstValue and
 * GetSecondValue, which parse the text again. While the user types, each box is checked against
 * int.TryParse and a message appears for unparsable text longer than one character. Pressing Enter
 * runs the same check again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class NumericInputForm : Form
{
    /// <summary>
    /// These hold the last parse result; TryParse writes 0 on failure, so after an invalid edit
    /// they read 0 until a later parse succeeds.
    /// </summary>
    private int firstValue;
    private int secondValue;
    private System.ComponentModel.IContainer components;
    private InlineTextBox firstTextBox;
    private InlineTextBox secondTextBox;
    private Label labelFirst;
    private Label labelSecond;
    private ImageToggleButton btnOk;
    private ImageToggleButton btnCancel;

    public NumericInputForm()
    {
        InitializeComponent();
    }

    private void BtnOk_Click(object sender, EventArgs e)
    {
        // Hide keeps the form alive so callers can read the values after ShowDialog returns.
        this.DialogResult = DialogResult.OK;
        this.Hide();
    }

    private void BtnCancel_Click(object sender, EventArgs e)
    {
        // Cancel also hides rather than closes, so callers must tell the two outcomes apart by
        // DialogResult.
        this.DialogResult = DialogResult.Cancel;
        this.Hide();
    }

    private void FirstTextBox_TextChanged(object sender, EventArgs e)
    {
        // Single characters such as a lone minus sign are allowed without a warning; longer
        // unparsable text warns.
        if (!int.TryParse(firstTextBox.Text, out firstValue) && firstTextBox.Text.Length > 1)
        {
            // Text "12a" has length 3 and fails to parse, so this message appears on every such
            // keystroke until the text is valid again.
            MessageBox.Show(StringDecoder.DecryptString(-580182441));
        }
    }

    /// <summary>
    /// Parses again on read, so an unparsable entry returns 0.
    /// </summary>
    public int GetFirstValue()
    {
        int.TryParse(firstTextBox.Text, out firstValue);
        return firstValue;
    }

    public void SetFirstValue(int value)
    {
        // The string from value.ToString() parses back to the same int, so the validation handler
        // has nothing to warn about.
        firstTextBox.Text = value.ToString();
        firstValue = value;
    }

    public int GetSecondValue()
    {
        // Same re-parse as GetFirstValue: unparsable text returns 0.
        int.TryParse(secondTextBox.Text, out secondValue);
        return secondValue;
    }

    public void SetSecondValue(int value)
    {
        secondTextBox.Text = value.ToString();
        secondValue = value;
    }

    private void SecondTextBox_TextChanged(object sender, EventArgs e)
    {
        if (!int.TryParse(secondTextBox.Text, out secondValue) && secondTextBox.Text.Length > 1)
        {
            MessageBox.Show(StringDecoder.DecryptString(-580182431));
        }
    }

    /// <summary>
    /// KeyDown fires before the text changes, so this validates the previous text.
    /// </summary>
    private void FirstTextBox_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Enter)
            FirstTextBox_TextChanged(sender, new EventArgs());
    }

    private void SecondTextBox_KeyDown(object sender, KeyEventArgs e)
    {
        // Enter on the second box runs its validation with its own message.
        if (e.KeyCode == Keys.Enter)
            SecondTextBox_TextChanged(sender, new EventArgs());
    }

    protected override void Dispose(bool disposing)
    {
        // components is released only on an explicit dispose, not from the finalizer path.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NumericInputForm));
        this.labelFirst = new System.Windows.Forms.Label();
        this.labelSecond = new System.Windows.Forms.Label();
        this.btnCancel = new ImageToggleButton();
        this.btnOk = new ImageToggleButton();
        this.secondTextBox = new InlineTextBox();
        this.firstTextBox = new InlineTextBox();
        this.SuspendLayout();
        // 
        // labelFirst
        // 
        this.labelFirst.AutoSize = true;
        this.labelFirst.Location = new System.Drawing.Point(3, 9);
        this.labelFirst.Name = StringDecoder.DecryptString(-580161032);
        this.labelFirst.Size = new System.Drawing.Size(17, 13);
        this.labelFirst.TabIndex = 2;
        this.labelFirst.Text = StringDecoder.DecryptString(-580182405);
        // 
        // labelSecond
        // 
        this.labelSecond.AutoSize = true;
        this.labelSecond.Location = new System.Drawing.Point(3, 38);
        this.labelSecond.Name = StringDecoder.DecryptString(-580161118);
        this.labelSecond.Size = new System.Drawing.Size(17, 13);
        this.labelSecond.TabIndex = 3;
        this.labelSecond.Text = StringDecoder.DecryptString(-580182526);
        // 
        // btnCancel
        // 
        this.btnCancel.BackColor = System.Drawing.Color.Transparent;
        this.btnCancel.SetContentBounds(new System.Drawing.Rectangle(3, 2, 101, 45));
        this.btnCancel.SetFocusOnClick(true);
        this.btnCancel.ForeColor = System.Drawing.Color.Transparent;
        this.btnCancel.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
        this.btnCancel.SetAccentColor(System.Drawing.Color.Lime);
        this.btnCancel.Location = new System.Drawing.Point(6, 123);
        this.btnCancel.Name = StringDecoder.DecryptString(-580182519);
        this.btnCancel.Size = new System.Drawing.Size(107, 49);
        this.btnCancel.TabIndex = 5;
        this.btnCancel.Text = StringDecoder.DecryptString(-580161352);
        this.btnCancel.AddClickHandler(new System.EventHandler(this.BtnCancel_Click));
        // 
        // btnOk
        // 
        this.btnOk.BackColor = System.Drawing.Color.Transparent;
        this.btnOk.SetContentBounds(new System.Drawing.Rectangle(3, 2, 101, 46));
        this.btnOk.SetFocusOnClick(true);
        this.btnOk.ForeColor = System.Drawing.Color.Transparent;
        this.btnOk.SetDisplayStyle(ImageToggleButton.DisplayStyle.Default);
        this.btnOk.SetAccentColor(System.Drawing.Color.Lime);
        this.btnOk.Location = new System.Drawing.Point(6, 67);
        this.btnOk.Name = StringDecoder.DecryptString(-580167639);
        this.btnOk.Size = new System.Drawing.Size(107, 50);
        this.btnOk.TabIndex = 4;
        this.btnOk.Text = StringDecoder.DecryptString(-580185686);
        this.btnOk.AddClickHandler(new System.EventHandler(this.BtnOk_Click));
        // 
        // secondTextBox
        // 
        this.secondTextBox.BackColor = System.Drawing.Color.Transparent;
        this.secondTextBox.SetContentBounds(new System.Drawing.Rectangle(3, 2, 69, 19));
        this.secondTextBox.SetFocusHighlight(true);
        this.secondTextBox.ForeColor = System.Drawing.Color.Transparent;
        this.secondTextBox.Location = new System.Drawing.Point(38, 38);
        this.secondTextBox.Name = StringDecoder.DecryptString(-580182503);
        this.secondTextBox.Size = new System.Drawing.Size(75, 23);
        this.secondTextBox.TabIndex = 1;
        this.secondTextBox.TextChanged += new System.EventHandler(this.SecondTextBox_TextChanged);
        this.secondTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SecondTextBox_KeyDown);
        // 
        // firstTextBox
        // 
        this.firstTextBox.BackColor = System.Drawing.Color.Transparent;
        this.firstTextBox.SetContentBounds(new System.Drawing.Rectangle(3, 2, 69, 19));
        this.firstTextBox.SetFocusHighlight(true);
        this.firstTextBox.ForeColor = System.Drawing.Color.Transparent;
        this.firstTextBox.Location = new System.Drawing.Point(38, 9);
        this.firstTextBox.Name = StringDecoder.DecryptString(-580182482);
        this.firstTextBox.Size = new System.Drawing.Size(75, 23);
        this.firstTextBox.TabIndex = 0;
        this.firstTextBox.TextChanged += new System.EventHandler(this.FirstTextBox_TextChanged);
        this.firstTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FirstTextBox_KeyDown);
        // 
        // NumericInputForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(135, 193);
        this.Controls.Add(this.btnCancel);
        this.Controls.Add(this.btnOk);
        this.Controls.Add(this.labelSecond);
        this.Controls.Add(this.labelFirst);
        this.Controls.Add(this.secondTextBox);
        this.Controls.Add(this.firstTextBox);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.Name = StringDecoder.DecryptString(-580182477);
        this.Text = StringDecoder.DecryptString(-580170620);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
}
