/*
 * Dialog for choosing an attenuation value from 0 to 1, kept in step between a slider and an
 * inline text box. The slider shows the value raised to 1/e, and a slider move raises the position
 * to e, so the low end of the range gets more slider travel. UpdateUI is the only place the stored
 * value changes. GetScale returns the last stored value, whichever button closed the dialog.
 * Validation accepts any number above 0, but a commit applies only values from 0 to 1.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using LimeLight;
using System.ComponentModel;

/// <summary>
/// Controller slider form
/// </summary>
public sealed class ScaleDialog : CustomFrameForm
{
    private System.ComponentModel.IContainer components;

    private ValueSlider verticalSlider1;

    private InlineEditPanel controllerAttenuationTextBox;

    private System.Windows.Forms.Label controllerTextBoxLabel;

    private System.Windows.Forms.Label label3;

    private ImageToggleButton cancelButton;

    private ImageToggleButton okButton;

    private System.Windows.Forms.Label label1;

    /// <summary>
    /// When true, the next text-box commit is ignored and the flag is cleared, so exactly one
    /// commit is skipped.
    /// </summary>
    private volatile bool suppressEvent;

    /// <summary>
    /// Holds -1 until the constructor stores 0.025 through UpdateUI.
    /// </summary>
    float controllerAttenuation = -1.0f;

    public ScaleDialog()
    {
        this.InitializeComponent();
        this.Icon = ButtonPainter.GetResourceIcon("arr.ico");

        this.controllerAttenuationTextBox.AddValueChanged(new InlineEditPanel.TextCommittedHandler(delegate(object o, FileEventArgs e) {
            // Suppress event.
            if (suppressEvent) {
                suppressEvent = false;
                return;
            }

            // ignore.
            if (controllerAttenuationTextBox.Text.Length == 0) {
                return;
            }

            // Text that does not parse as a float is ignored, and so is any value outside 0 to 1.
            // An accepted value is stored and moves the slider, but the text being edited is not
            // rewritten.
            float tempControllerAttenuation = -1.0f;
            if (float.TryParse(controllerAttenuationTextBox.Text, out tempControllerAttenuation)) {
                // value too high or low.
                if (tempControllerAttenuation < 0 || tempControllerAttenuation > 1) {
                    return;
                }

                this.UpdateUI(tempControllerAttenuation, false, true);
            }
        }));

        // The starting value 0.025 puts the slider at 0.025^(1/e), about 0.257.
        this.UpdateUI(0.025f, true, true);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScaleDialog));
        this.verticalSlider1 = new ValueSlider();
        this.controllerAttenuationTextBox = new InlineEditPanel();
        this.controllerTextBoxLabel = new System.Windows.Forms.Label();
        this.label3 = new System.Windows.Forms.Label();
        this.cancelButton = new ImageToggleButton();
        this.okButton = new ImageToggleButton();
        this.label1 = new System.Windows.Forms.Label();
        this.SuspendLayout();
        // verticalSlider1
        verticalSlider1.SetOrientation(System.Windows.Forms.Orientation.Horizontal);
        verticalSlider1.Dock = System.Windows.Forms.DockStyle.Top;
        verticalSlider1.Location = new System.Drawing.Point(0, 0);
        verticalSlider1.SetMaximum(1F);
        verticalSlider1.SetMinimum(0F);
        verticalSlider1.Name = "verticalSlider1";
        verticalSlider1.SetSnapToStep(false);
        verticalSlider1.Size = new System.Drawing.Size(413, 37);
        verticalSlider1.TabIndex = 0;
        verticalSlider1.SetValueLabel(null);
        verticalSlider1.SetValue(0.5F);
        this.verticalSlider1.AddSecondaryScrollHandler(new System.Windows.Forms.ScrollEventHandler(this.verticalSlider1_Scroll));
        // controllerAttenuationTextBox
        this.controllerAttenuationTextBox.BackColor = System.Drawing.Color.Transparent;
        this.controllerAttenuationTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.controllerAttenuationTextBox.Location = new System.Drawing.Point(223, 60);
        this.controllerAttenuationTextBox.Name = "controllerAttenuationTextBox";
        this.controllerAttenuationTextBox.Size = new System.Drawing.Size(85, 28);
        this.controllerAttenuationTextBox.TabIndex = 1;
        this.controllerAttenuationTextBox.Validating +=new CancelEventHandler(controllerAttenuationTextBox_Validating);
        // controllerTextBoxLabel
        this.controllerTextBoxLabel.AutoSize = true;
        this.controllerTextBoxLabel.Location = new System.Drawing.Point(113, 67);
        this.controllerTextBoxLabel.Name = "controllerTextBoxLabel";
        this.controllerTextBoxLabel.Size = new System.Drawing.Size(79, 14);
        this.controllerTextBoxLabel.TabIndex = 2;
        this.controllerTextBoxLabel.Text = "Attenuation :";
        // label3
        this.label3.AutoSize = true;
        this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
        this.label3.Location = new System.Drawing.Point(217, 40);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(91, 14);
        this.label3.TabIndex = 3;
        this.label3.Text = "Current Value : ";
        // cancelButton
        this.cancelButton.BackColor = System.Drawing.Color.Transparent;
        this.cancelButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 86, 33));
        this.cancelButton.SetFocusOnClick(true);
        this.cancelButton.ForeColor = System.Drawing.Color.Transparent;
        this.cancelButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.None);
        this.cancelButton.SetSourceName(String.Empty);
        this.cancelButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.cancelButton.Location = new System.Drawing.Point(296, 113);
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.SetExternalToolTip(null);
        this.cancelButton.Size = new System.Drawing.Size(92, 37);
        this.cancelButton.TabIndex = 4;
        this.cancelButton.Text = "Cancel";
        this.cancelButton.AddClickHandler(delegate(object o, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;

            this.Close();
        });
        // okButton
        this.okButton.BackColor = System.Drawing.Color.Transparent;
        this.okButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 86, 33));
        this.okButton.SetFocusOnClick(true);
        this.okButton.ForeColor = System.Drawing.Color.Transparent;
        this.okButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.None);
        this.okButton.SetSourceName(String.Empty);
        this.okButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.okButton.Location = new System.Drawing.Point(10, 113);
        this.okButton.Name = "okButton";
        this.okButton.SetExternalToolTip(null);
        this.okButton.Size = new System.Drawing.Size(92, 37);
        this.okButton.TabIndex = 5;
        this.okButton.Text = "Okay";
        okButton.AddClickHandler(delegate(object o, EventArgs e) {
            this.DialogResult = DialogResult.OK;

            this.Close();
        });
        // label1
        this.label1.AutoSize = true;
        this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
        this.label1.Location = new System.Drawing.Point(7, 88);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(394, 13);
        this.label1.TabIndex = 6;
        this.label1.Text = "NOTE: Maximum attenuation determines range of differences in a source that can be" +
            " viewed";
        // ControllerAttenutationForm
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
        this.SetClientSize(new System.Drawing.Size(413, 168));
        this.Controls.Add(this.label1);
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.controllerTextBoxLabel);
        this.Controls.Add(this.controllerAttenuationTextBox);
        this.Controls.Add(this.verticalSlider1);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "ControllerAttenutationForm";
        this.Text = "SpeedBat Attenuation Chart";
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion

    public float GetScale()
    {
        return this.controllerAttenuation;
    }

    /// <summary>
    /// Stores the value and, depending on the bool values passed, updates the text box
    /// and moves the slider.
    /// </summary>
    private void UpdateUI(float value, bool updateTextBoxContent, bool changeSliderPosition)
    {
        this.controllerAttenuation = value;

        // The format string from StringDecoder is shared by the text box and the slider label.
        string attenuation = value.ToString(StringDecoder.DecryptString(-580136538));
        // text box
        if (updateTextBoxContent)
        {
            this.controllerAttenuationTextBox.Text = attenuation;
        }

        // slider
        if (changeSliderPosition)
        {
            // Slider position is value^(1/e). For example, 0.5 maps to about 0.775, while 0 and 1
            // map to themselves.
            this.verticalSlider1.SetValue((float)Math.Pow(value, 1 / Math.E));
            this.verticalSlider1.Text = attenuation;
        }
    }

    private void verticalSlider1_Scroll(object sender, ScrollEventArgs e)
    {
        // This is the inverse of the UpdateUI mapping, so a slider position of 0.5 gives 0.5^e,
        // about 0.152. UpdateUI writes the formatted text, and the next two lines then overwrite
        // the text box and slider label with default float formatting.
        this.UpdateUI((float)System.Math.Pow(
           this.verticalSlider1.GetValue(), Math.E), true, false);

        this.controllerAttenuationTextBox.Text = this.GetScale().ToString();
        this.verticalSlider1.Text = this.controllerAttenuationTextBox.Text;
    }

    private void controllerAttenuationTextBox_Validating(object sender, CancelEventArgs e)
    {
        this.controllerAttenuationTextBox.BackColor = Color.Transparent;
        this.controllerAttenuationTextBox.ForeColor = Color.Black;

        // ignore.
        if (this.controllerAttenuationTextBox.Text.Length == 0) {
            return;
        }

        double doubleVal = -1.0;
        if (double.TryParse(this.controllerAttenuationTextBox.Text, out doubleVal)) {
            if (doubleVal > 0) {
                return;
            }
        }
        // Empty text and numbers above 0 pass. Anything else cancels validation, which keeps focus
        // in the box, and colours it red and yellow until the next validation resets the colours.
        e.Cancel = true;
        this.controllerAttenuationTextBox.BackColor = Color.Red;
        this.controllerAttenuationTextBox.ForeColor = Color.Yellow;
    }
}
