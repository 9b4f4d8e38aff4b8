using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using LLPluginBase;
using LimeLight.LLDataStructure;

public sealed partial class MessageDialog : CustomFrameForm {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Timer timer;
    private ImageToggleButton button1;
    private ImageToggleButton button2;
    private ImageToggleButton button3;
    private CheckBox doNotAskCheckBox;

    private System.Drawing.Size buttonSize = new System.Drawing.Size(98, 38); //Size of each button.
    private System.Drawing.Size textSize = new Size(200, 20); //Size of the string. Necessary for proper layout.
    private PointF textLocation = new Point(6, 6); //Where to display the string.
    private Point iconLocation = new Point(6, 6); //Where to display the icon.

    /// <summary>
    /// What ShowMessage returns: the bit of the clicked button, with DoNotAskAgain OR-ed on when
    /// the box is ticked; None when the form is closed without a button.
    /// </summary>
    [Flags]
    public enum MessageResult {
        None = 0,
        UTKN = None,
        Button1 = 1,
        BTN1 = Button1,
        Yes = Button1,
        ok = Button1,
        Button2 = 2,
        No = Button2,
        Button3 = 4,
        JustCancel = Button3,
        Ignore = Button3,
        Cancel = Button3,
        DoNotAskAgain = 8,
        DontAskAgain = DoNotAskAgain,
        Remember = DoNotAskAgain,
        Checked = DoNotAskAgain
    }

    /// <summary>The icon drawn beside the message.</summary>
    public enum IconKind {
        None = 0,
        Information = 1,
        Warning = 2,
        Question = 3,
        ASK_EITHER = Question,
        btnOkCancel = Question,
        Stop = 4,
        RealWorld = 5,
        QuickMode = 6
    }

    private string message;
    private IconKind icon;
    private MessageResult result;

    /// <summary>
    /// Builds a fixed-size dialog sized to its message. An empty button2 text hides buttons 2 and
    /// 3, an empty button3 text hides only button 3, and an empty checkbox text hides the checkbox.
    /// </summary>
    public MessageDialog(string text, string title, string button1Text, string button2Text, string button3Text, string checkboxText, IconKind icon) {
        this.message = text;
        this.InitializeComponent();

        SetResizable(false);

        button1.Size = buttonSize;
        button2.Size = buttonSize;
        button3.Size = buttonSize;

        button1.Text = button1Text;
        button2.Text = button2Text;
        button3.Text = button3Text;
        Text = title;

        doNotAskCheckBox.Text = checkboxText;

        this.icon = icon;

        // The client size must be set before ArrangeControls, because the arrangement reads
        // GetClientSize to place the buttons from the bottom edge and to center everything
        // horizontally.
        SetClientSize(this.CalculateSize());

        ArrangeControls();

        TopMost = true;
    }

    public static MessageResult ShowMessage(string text, string title, string button1, string button2, string button3) {
        return ShowMessage(text, title, button1, button2, button3, string.Empty, IconKind.None);
    }
    public static MessageResult ShowMessage(string text, string title, string button1, string button2, string button3, IconKind icon) {
        return ShowMessage(text, title, button1, button2, button3, string.Empty, icon);
    }
    public static MessageResult ShowMessage(string text, string title, string button1, string button2, string button3, string checkboxText) {
        return ShowMessage(text, title, button1, button2, button3, checkboxText, IconKind.None);
    }
    /// <summary>
    /// Blocks until the dialog closes. The result is JustCancel when button 3 is clicked, and it
    /// keeps its default value if the form is closed another way; the DoNotAskAgain flag is OR-ed
    /// on whenever the box is ticked, so callers should test the button bits separately.
    /// </summary>
    public static MessageResult ShowMessage(string text, string title, string button1, string button2, string button3, string checkboxText, IconKind icon) {
        MessageDialog p = new MessageDialog(text, title, button1, button2, button3, checkboxText, icon);
        p.ShowDialog(FormManager.GetMainWindow());
        if (p.doNotAskCheckBox.Checked) {
            p.result |= MessageResult.DoNotAskAgain;
        }
        return p.result;
    }

    protected override void OnPaint(PaintEventArgs e) {
        Graphics g = e.Graphics; //Graphics surface that we'll use to draw things.

        //Draw the string.
        g.DrawString(message, this.Font, new SolidBrush(ButtonPainter.GetBlackColor()), textLocation);

        //Get the image to use and draw it if it's not null.
        Image i = GetIconImage();
        if (i != null) {
            g.DrawImageUnscaled(i, iconLocation);
        }


        // The message and icon are drawn before the base paint, so anything the base draws lands
        // on top of them.
        base.OnPaint(e); //Have the base paint any form stuff. Be very careful when trying to draw things after calling this.
    }

    private Size CalculateSize() { //Calculates the size needed in order to properly display the string, icon, and buttons.
        // The measured size is stored in the field because ArrangeControls uses it later to center
        // the text vertically.
        textSize = TextRenderer.MeasureText(message, Font); //Store the size of the string.

        //Width of the buttons, plus a gapping of 6 inbetween each.
        int buttonsWidth = GetButtonsWidth();

        //Calculate the width we need for the string and icon.
        int stringAndIconWidth = textSize.Width;
        if (icon != IconKind.None) { //If we've got an icon, factor that into our width.
            stringAndIconWidth += 32 + 9; //32 for the icon size, 9 for gapping to either side.
        }

        //We will take the larger of the widths we just calculated.
        int w = Math.Max(buttonsWidth, stringAndIconWidth);

        //Add padding on both side of the entire thing.
        w += 12 + 12; //12 for padding.

        //Minimum width of 250 so that the icons look more proper and to look more balanced in general.
        w = Math.Max(w, 250);

        //Calculate the height.
        int h = Math.Max(textSize.Height, icon != IconKind.None ? 32 : 0); //After we've got the size of the string and icon, take the larger of the heights.
        // For example, with 16 pixel text and an icon, the height is 32 + 38 + 12 + 12 + 18 = 112,
        // which the minimum then raises to 120.
        h += buttonSize.Height + 12 + 12 + 18; //Add the height of the buttons, vertical padding on top and bottom, and gaping between the string/icon and the buttons.

        // This test reads the checkbox text, so the constructor must assign that text before
        // CalculateSize runs.
        if (doNotAskCheckBox.Text != string.Empty) { //If we've got a checkbox,
            h += doNotAskCheckBox.Height + 9; //Factor that into our height.
        }

        // For example, one 98 pixel button with 150 pixel text and no icon gives 150 + 24 = 174,
        // which is raised to the 250 minimum width.
        h = Math.Max(h, 120);

        return new Size(w, h);
    }

    private void ArrangeControls() { //Arranges everything in the appropriate places.
        // InitializeComponent has created these controls by the time the constructor calls this,
        // so the guard only matters if it is called earlier.
        if (button1 != null && button2 != null && button3 != null && doNotAskCheckBox != null) {
            this.SuspendLayout();

            //Sizing
            button1.Top = GetClientSize().Height - buttonSize.Height - 12;
            button2.Top = button1.Top;
            button3.Top = button1.Top;

            //More sizing
            doNotAskCheckBox.Top = button1.Top - doNotAskCheckBox.Height - 9;

            //Calculate and position string and icon.
            int midY = doNotAskCheckBox.Text != string.Empty ? doNotAskCheckBox.Top : button1.Top;
            // The free band runs from the top padding of 12 down to the row above the buttons,
            // less the 18 pixel gap; halving it gives its midpoint.
            midY -= 12 + 18; //Gap from the top and a gap from the buttons.
            midY /= 2;
            textLocation.Y = 12 + midY - (int)(textSize.Height / 2f); //String positioned vertically to the very center.
            // Because of operator precedence the 0 only starts the expression of the false branch.
            // Tall text shares its Y with the icon, and shorter text leaves the 32 pixel icon
            // centered on midY.
            iconLocation.Y = textSize.Height >= 32 ? (int)textLocation.Y : 0 + 12 + midY - 16; //If the text is smaller than 32 pixels in height, then the icon will be positioned vertically to the center.

            //Calculate the (horizontal) middle for the entire string+icon.            
            int w = textSize.Width; //Start with the width of the string.
            if (icon != IconKind.None) { //If we've got an icon,
                w += 32 + 9; //Factor that in.
            }

            iconLocation.X = (GetClientSize().Width - w) / 2;
            // With an icon the text starts 41 pixels (32 + 9) to the right of it, so the text and
            // icon are centered together as one block.
            textLocation.X = icon == IconKind.None ? iconLocation.X : iconLocation.X + 32 + 9;

            int midX = GetClientSize().Width / 2;
            int bw = GetButtonsWidth();

            //Position the first button so that the buttons are centered.
            button1.Left = (midX - (bw / 2));

            //Position the rest accordingly.
            if (button2.Text == string.Empty) {
                button2.Visible = false;
                button3.Visible = false;
            } else {
                button2.Left = button1.Right + 6;
                button2.Visible = true;
                if (button3.Text == string.Empty) {
                    button3.Visible = false;
                } else {
                    button3.Left = button2.Right + 6;
                    button3.Visible = true;
                }
            }

            // Aligns the checkbox with the text's left edge rather than the icon's.
            doNotAskCheckBox.Left = (int)textLocation.X;

            doNotAskCheckBox.Visible = doNotAskCheckBox.Text != string.Empty;

            this.ResumeLayout();
        }
    }

    private int GetButtonsWidth() { //Calculates the combined width of the buttons.
        int b = buttonSize.Width; //Start with the width of the first button.

        if (button2.Text != string.Empty) { //If there's a second button,
            // For example, three buttons give 98 + 104 + 104 = 306 pixels.
            b += buttonSize.Width + 6; //Factor that in. The second one has a border of a width of 6, so tack that on too.
            if (button3.Text != string.Empty) { //If there's a third button,
                b += buttonSize.Width + 6; //Factor that as well.
            }
        }

        return b;
    }

    private Image GetIconImage() { //Returns the image we want, based on the icon.
        switch (icon) {
            case IconKind.None:
                return null;
            case IconKind.RealWorld:
                return ButtonPainter.GetResourceImage("/LimeLight/UI;component/Resources/realWorldIcon24.png");
            case IconKind.QuickMode:
                return ButtonPainter.GetResourceImage("/LimeLight/UI;component/Resources/quickModeIcon24.png");
            case IconKind.Warning:
                return ButtonPainter.GetResourceImage("/LimeLight/UI;component/Resources/Symbol-Warning-32.png");
        }
        return null;
    }



    private void OnButton3Clicked(object sender, EventArgs e) {
        result = MessageResult.JustCancel;
        this.Close();
    }

    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageDialog));
        this.timer = new System.Windows.Forms.Timer(this.components);
        this.button1 = new ImageToggleButton();
        this.button2 = new ImageToggleButton();
        this.button3 = new ImageToggleButton();
        this.doNotAskCheckBox = new System.Windows.Forms.CheckBox();
        this.SuspendLayout();
        // button1
        this.button1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
        this.button1.BackColor = System.Drawing.Color.Transparent;
        this.button1.SetContentBounds(new System.Drawing.Rectangle(3, 2, 71, 34));
        this.button1.SetFocusOnClick(true);
        this.button1.ForeColor = System.Drawing.Color.Transparent;
        this.button1.SetDisplayStyle(ImageToggleButton.DisplayStyle.None);
        this.button1.SetSourceName(string.Empty);
        this.button1.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.button1.Location = new System.Drawing.Point(12, 163);
        this.button1.Name = "jfButton1";
        this.button1.SetExternalToolTip(null);
        this.button1.Size = new System.Drawing.Size(77, 38);
        this.button1.TabIndex = 1;
        this.button1.Text = "jfButton1";
        this.button1.AddClickHandler(new System.EventHandler((object s, EventArgs ee) => {
            result = MessageResult.Button1;
            this.Close();
        }));
        // button2
        this.button2.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
        this.button2.BackColor = System.Drawing.Color.Transparent;
        this.button2.SetContentBounds(new System.Drawing.Rectangle(3, 2, 71, 34));
        this.button2.SetFocusOnClick(true);
        this.button2.ForeColor = System.Drawing.Color.Transparent;
        this.button2.SetDisplayStyle(ImageToggleButton.DisplayStyle.None);
        this.button2.SetSourceName(string.Empty);
        this.button2.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.button2.Location = new System.Drawing.Point(95, 163);
        this.button2.Name = "jfButton2";
        this.button2.SetExternalToolTip(null);
        this.button2.Size = new System.Drawing.Size(77, 38);
        this.button2.TabIndex = 2;
        this.button2.Text = "jfButton2";
        this.button2.AddClickHandler(new System.EventHandler((object s, EventArgs ee) => {
            result = MessageResult.Button2;
            this.Close();
        }));
        // button3
        this.button3.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
        this.button3.BackColor = System.Drawing.Color.Transparent;
        this.button3.SetContentBounds(new System.Drawing.Rectangle(3, 2, 71, 34));
        this.button3.SetFocusOnClick(true);
        this.button3.ForeColor = System.Drawing.Color.Transparent;
        this.button3.SetDisplayStyle(ImageToggleButton.DisplayStyle.None);
        this.button3.SetSourceName(string.Empty);
        this.button3.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.button3.Location = new System.Drawing.Point(178, 163);
        this.button3.Name = "jfButton3";
        this.button3.SetExternalToolTip(null);
        this.button3.Size = new System.Drawing.Size(77, 38);
        this.button3.TabIndex = 3;
        this.button3.Text = "jfButton3";
        this.button3.AddClickHandler(new System.EventHandler(this.OnButton3Clicked));
        // doNotAskCheckBox
        this.doNotAskCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
        this.doNotAskCheckBox.AutoSize = true;
        this.doNotAskCheckBox.Location = new System.Drawing.Point(12, 139);
        this.doNotAskCheckBox.Name = "jfCheckBox";
        this.doNotAskCheckBox.Size = new System.Drawing.Size(83, 18);
        this.doNotAskCheckBox.TabIndex = 4;
        this.doNotAskCheckBox.Text = "jfCheckBox";
        this.doNotAskCheckBox.UseVisualStyleBackColor = true;
        this.doNotAskCheckBox.Visible = false;
        // MessageDialog
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        SetClientSize(new System.Drawing.Size(444, 215));
        this.Controls.Add(this.doNotAskCheckBox);
        this.Controls.Add(this.button3);
        this.Controls.Add(this.button2);
        this.Controls.Add(this.button1);
        SetBorderStyle(System.Windows.Forms.FormBorderStyle.FixedDialog);
        MaximizeBox = false;
        MinimizeBox = false;
        this.Name = "jfMessageBox";
        ShowIcon = false;
        ShowInTaskbar = false;
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        Text = "jfMessageBox";
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion
}
