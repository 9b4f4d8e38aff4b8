/*
 * Holds a filter choice, a filter text and an integer slider value, which a caller reads through
 * the getters once OK has hidden the dialog. Checking a radio button sets the choice. Typing in
 * the filter box checks the typed-fixture radio and stores the text. Scrolling the slider checks
 * the fixtures radio and stores its value truncated to an integer.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using LimeLight;
using LimeLight.LLDataStructure;

public sealed class OptionsDialog : CustomFrameForm {
    private bool secondaryShown = false;
    private string textValue;
    private int sliderValue;
    /// <summary>
    /// Starts as Fixtures to match fixturesRadio, which is checked in the designer.
    /// </summary>
    private KeyResult choice = KeyResult.Fixtures;

    private System.ComponentModel.IContainer components;
    private ValueSlider zoomLimitSlider;
    private System.Windows.Forms.RadioButton fixturesRadio;
    private System.Windows.Forms.RadioButton channelsRadio;
    private System.Windows.Forms.RadioButton typedFixtureRadio;
    private System.Windows.Forms.TextBox filterTextBox;
    private ImageToggleButton okButton;

    public OptionsDialog() {
        InitializeComponent();
    }

    public bool IsSecondaryShown() {
        return secondaryShown;
    }
    /// <summary>
    /// Shows the channels radio only while the secondary flag is set.
    /// </summary>
    public void SetSecondaryShown(bool value) {
        secondaryShown = value;
        channelsRadio.Visible = secondaryShown;
    }

    #region Event Handlers

    private void OnFilterTextChanged(object sender, EventArgs e) { //When they type a new trackFilter...
        //Select the relevant radio button.
        typedFixtureRadio.Checked = true;

        textValue = filterTextBox.Text; //Update the filter.
    }

    /// <summary>
    /// Hides rather than closes, so the instance and its stored values stay readable afterwards.
    /// </summary>
    private void OnOkClicked(object sender, EventArgs e) { //OK button.
        this.Hide();
    }

    private void OnFixturesChecked(object sender, EventArgs e) {
        choice = KeyResult.Fixtures;
    }

    private void OnChannelsChecked(object sender, EventArgs e) {
        choice = KeyResult.Channels;
    }
    #endregion

    #region Properties
    public string GetTextValue() {
        return textValue;
    }
    /// <summary>
    /// Stores the value only and does not update the text box.
    /// </summary>
    public void SetTextValue(string value) {
        textValue = value;
    }
    public int GetSliderValue() {
        return sliderValue;
    }
    public void SetSliderValue(int value) {
        sliderValue = value;
    }
    public KeyResult GetChoice() {
        return choice;
    }
    public void SetChoice(KeyResult value) {
        choice = value;
    }
    #endregion

    #region Form Stuff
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsDialog));
        this.zoomLimitSlider = new ValueSlider();
        this.fixturesRadio = new System.Windows.Forms.RadioButton();
        this.channelsRadio = new System.Windows.Forms.RadioButton();
        this.typedFixtureRadio = new System.Windows.Forms.RadioButton();
        this.filterTextBox = new System.Windows.Forms.TextBox();
        this.okButton = new ImageToggleButton();
        this.SuspendLayout();
        // zoomLimitSlider
        this.zoomLimitSlider.SetOrientation(System.Windows.Forms.Orientation.Horizontal);
        this.zoomLimitSlider.Location = new System.Drawing.Point(127, 22);
        this.zoomLimitSlider.SetMaximum(5000F);
        this.zoomLimitSlider.SetMinimum(1F);
        this.zoomLimitSlider.Name = "jfZoomLimit";
        this.zoomLimitSlider.SetSnapToStep(false);
        this.zoomLimitSlider.Size = new System.Drawing.Size(302, 29);
        this.zoomLimitSlider.TabIndex = 0;
        this.zoomLimitSlider.SetValueLabel(null);
        this.zoomLimitSlider.SetValue(100F);
        this.zoomLimitSlider.AddSecondaryScrollHandler(new System.Windows.Forms.ScrollEventHandler((object sender, ScrollEventArgs me) => {
            fixturesRadio.Checked = true;
            zoomLimitSlider.Text = string.Format(LimeLight.Properties.Resources.ResizerOptions_jrb_Text_Format, zoomLimitSlider.GetValue());
            sliderValue = (int)zoomLimitSlider.GetValue();
        }));
        // fixturesRadio
        this.fixturesRadio.AutoSize = true;
        this.fixturesRadio.Checked = true;
        this.fixturesRadio.Location = new System.Drawing.Point(12, 22);
        this.fixturesRadio.Name = "jfLimitToFixtures";
        this.fixturesRadio.Size = new System.Drawing.Size(104, 18);
        this.fixturesRadio.TabIndex = 1;
        this.fixturesRadio.TabStop = true;
        this.fixturesRadio.Text = "jfLimitToFixtures";
        this.fixturesRadio.UseVisualStyleBackColor = true;
        this.fixturesRadio.CheckedChanged += this.OnFixturesChecked;
        // channelsRadio
        this.channelsRadio.AutoSize = true;
        this.channelsRadio.Location = new System.Drawing.Point(12, 67);
        this.channelsRadio.Name = "jfLimitToTracks";
        this.channelsRadio.Size = new System.Drawing.Size(101, 18);
        this.channelsRadio.TabIndex = 2;
        this.channelsRadio.Text = "jfLimitToTracks";
        this.channelsRadio.UseVisualStyleBackColor = true;
        this.channelsRadio.CheckedChanged += this.OnChannelsChecked;
        // typedFixtureRadio
        this.typedFixtureRadio.AutoSize = true;
        this.typedFixtureRadio.Location = new System.Drawing.Point(12, 108);
        this.typedFixtureRadio.Name = "jfFixtureYouTypedInIs";
        this.typedFixtureRadio.Size = new System.Drawing.Size(188, 18);
        this.typedFixtureRadio.TabIndex = 3;
        this.typedFixtureRadio.Text = "jfFixtureYouTypedInIs";
        this.typedFixtureRadio.UseVisualStyleBackColor = true;
        this.typedFixtureRadio.CheckedChanged += new System.EventHandler((object sender, EventArgs me) => {
            choice = KeyResult.Fixture;
        });
        // filterTextBox
        this.filterTextBox.Location = new System.Drawing.Point(229, 104);
        this.filterTextBox.Name = "jfThatString";
        this.filterTextBox.Size = new System.Drawing.Size(200, 22);
        this.filterTextBox.TabIndex = 4;
        this.filterTextBox.TextChanged += this.OnFilterTextChanged;
        // okButton
        this.okButton.BackColor = System.Drawing.Color.Transparent;
        this.okButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 81, 30));
        this.okButton.SetFocusOnClick(true);
        this.okButton.ForeColor = System.Drawing.Color.Transparent;
        this.okButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.None);
        this.okButton.SetSourceName(string.Empty);
        this.okButton.SetTransparencyKey(System.Drawing.Color.Transparent);
        this.okButton.Location = new System.Drawing.Point(342, 132);
        this.okButton.Name = "jfOK";
        this.okButton.SetExternalToolTip(null);
        this.okButton.Size = new System.Drawing.Size(87, 34);
        this.okButton.TabIndex = 5;
        this.okButton.Text = "OK";
        this.okButton.AddClickHandler(new System.EventHandler(this.OnOkClicked));
        // OptionsDialog
        this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        SetClientSize(new System.Drawing.Size(451, 173));
        this.Controls.Add(this.okButton);
        this.Controls.Add(this.filterTextBox);
        this.Controls.Add(this.typedFixtureRadio);
        this.Controls.Add(this.channelsRadio);
        this.Controls.Add(this.fixturesRadio);
        this.Controls.Add(this.zoomLimitSlider);
        SetResizable(false);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "jfResizerOptions";
        this.Text = "jfResizerOptions";
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion
    #endregion
}
