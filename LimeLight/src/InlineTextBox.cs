/*
 * Panel hosting a borderless text box tinted with the hover colour. The box's text changes, key
 * presses and clicks are raised again as the panel's own events, so listeners attach to the panel
 * rather than the inner box.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

public sealed class InlineTextBox : FocusablePanel
{
    protected TextBox inputBox;

    public InlineTextBox()
    {
        inputBox = new System.Windows.Forms.TextBox();
        inputBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
        inputBox.BackColor = ButtonPainter.GetHoverTint();
        Controls.Add(inputBox);
        inputBox.TextChanged += Update;
        inputBox.KeyPress += delegate(Object obj, KeyPressEventArgs args) { OnKeyPress(args); };
        inputBox.Click += delegate(object o, EventArgs args) { OnClick(args); };
    }

    private void Update(object sender, System.EventArgs e)
    {
        // Copies the text into the panel's Text before raising TextChanged, so a handler reading
        // either value sees the new text.
        base.Text = inputBox.Text;
        OnTextChanged(e);
    }

    protected override void OnResize(System.EventArgs e)
    {
        inputBox.SuspendLayout();
        // Insets the box 6 px on the left and right and 3 px at the top: a 100 by 25 panel gives
        // an 88 by 20 box.
        inputBox.Left = 6;
        inputBox.Top = 3;
        inputBox.Width = Width - 12;
        inputBox.Height = Height - 5;
        inputBox.ResumeLayout();
        base.OnResize(e);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
    }

    public override string Text
    {
        get
        {
            return inputBox.Text;
        }

        set
        {
            // When the value differs, setting the inner box raises its TextChanged, which runs
            // Update and raises the panel's TextChanged.
            base.Text = value;
            inputBox.Text = value;
        }
    }

    public override Font Font
    {
        set
        {
            base.Font = value;
            this.Refresh();
        }
        get
        {
            return base.Font;
        }
    }
}
