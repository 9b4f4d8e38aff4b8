using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Sanford.Threading;

public sealed partial class DimmerControl : System.Windows.Forms.UserControl, IFixtureSettings
{
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private StateButton tabBtn1;
    private ValueSlider SliderBar;
    private EventHandler valueHasChanged;
    private EventHandler channelModeChanged;
    private EventHandler valuefinalized;

    private String sliderName;

    #region Component Designer generated code

    private float modelrelativevalue;
    private float value;
    private DisplayMode valueDisplay = DisplayMode.Float;

    public DimmerControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(Boolean disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager __dummyScg0 = new System.ComponentModel.ComponentResourceManager(typeof(DimmerControl));
        this.SliderBar = new ValueSlider();
        this.tabBtn1 = new StateButton();
        this.SuspendLayout();
        // 
        // SliderBar
        // 
        this.SliderBar.SetOrientation(System.Windows.Forms.Orientation.Horizontal);
        this.SliderBar.Location = new System.Drawing.Point(48, 0);
        this.SliderBar.Name = StringDecoder.DecryptString(-580189742);
        this.SliderBar.Size = new System.Drawing.Size(349, 25);
        this.SliderBar.TabIndex = 4;
        this.SliderBar.SetValue(0f);
        this.SliderBar.AddSecondaryScrollHandler(new ScrollEventHandler(SliderBarScroll));
        // 
        // tabBtn1
        // 
        this.tabBtn1.BackColor = System.Drawing.Color.FromArgb(112, 112, 112);
        this.tabBtn1.SetNormalColor(System.Drawing.Color.Lime);
        this.tabBtn1.SetColorScheme(StateIndicator.ColorScheme.Default);
        this.tabBtn1.SetContentBounds(new System.Drawing.Rectangle(4, 4, 40, 17));
        this.tabBtn1.SetBorderWidth(1);
        this.tabBtn1.SetFocusOnClick(true);
        this.tabBtn1.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580160540), 6.5F);
        this.tabBtn1.ForeColor = System.Drawing.Color.Transparent;
        this.tabBtn1.SetDisplayStyle(ImageToggleButton.DisplayStyle.Vertical);
        this.tabBtn1.Location = new System.Drawing.Point(0, 0);
        this.tabBtn1.SetImageSize(new System.Drawing.Size(48, 38));
        this.tabBtn1.SetState(FixtureAttribApplier.BindingTarget.Off);
        this.tabBtn1.Name = StringDecoder.DecryptString(-580170107);
        this.tabBtn1.SetStateCount(1);
        this.tabBtn1.SetCycleStates(true);
        this.tabBtn1.Size = new System.Drawing.Size(48, 25);
        this.tabBtn1.TabIndex = 3;
        this.tabBtn1.Text = StringDecoder.DecryptString(-580170089);
        this.tabBtn1.AddStateChanged(new StateChangedEventHandler(tabBtn1_Click));
        // 
        // DimmerControl
        // 
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        this.Controls.Add(this.SliderBar);
        this.Controls.Add(this.tabBtn1);
        this.Name = StringDecoder.DecryptString(-580189725);
        this.Size = new System.Drawing.Size(400, 25);
        this.Resize += new System.EventHandler(delegate(Object sender, System.EventArgs e)
        {
            this.Height = 25;
            SliderBar.Height = this.Height;
            SliderBar.Width = this.Width - tabBtn1.Width;
            tabBtn1.Height = this.Height;
        }
);
        this.ResumeLayout(false);

    }

    #region Events
    public void AddSpecChangedListener(EventHandler handler)
    {
        this.valueHasChanged += handler;
    }

    public void RemoveSpecChangedListener(EventHandler handler)
    {
        this.valueHasChanged -= handler;
    }

    public void AddFixtureChangedListener(EventHandler handler)
    {
        this.channelModeChanged += handler;
    }

    public void RemoveFixtureChangedListener(EventHandler handler)
    {
        this.channelModeChanged -= handler;
    }



    public void AddModeChangedListener(EventHandler handler)
    {
        this.valuefinalized += handler;
    }

    public void RemoveModeChangedListener(EventHandler handler)
    {
        this.valuefinalized -= handler;
    }

    #endregion
    private void updateslider()
    {
        SliderBar.SetValue(modelrelativevalue);
        updatetextvalue();
    }

    private void updatetextvalue()
    {

        String str = StringDecoder.DecryptString(-580189703);
        switch (this.valueDisplay)
        {
            case DisplayMode.Float:
                str += value.ToString(StringDecoder.DecryptString(-580189824));
                break;
            case DisplayMode.Int:
                str += ((int)value).ToString();
                break;
            default:
                str = string.Empty;
                break;
        }
        SliderBar.Text = sliderName + str + ((sliderComment == string.Empty || !sliderCommentVisible) ? string.Empty : StringDecoder.DecryptString(-580159515) + sliderComment);
    }

    #region Public Properties
    public void SetLabel(String label)
    {
        sliderName = label;
        updatetextvalue();
    }

    public String GetLabel()
    {
        return sliderName;
    }

    private String sliderComment = string.Empty;
    public void SetCaption(String caption)
    {
        sliderComment = caption;
        updatetextvalue();
    }

    public String GetCaption()
    {
        return sliderComment;
    }

    private Boolean sliderCommentVisible = true;
    public void SetShowSuffix(Boolean open)
    {
        sliderCommentVisible = open;
        updatetextvalue();
    }

    public Boolean GetShowSuffix()
    {
        return sliderCommentVisible;
    }

    private float minimumvalue;
    public void SetWidth(float minimum)
    {
        minimumvalue = minimum;
    }

    public float GetWidth()
    {
        return minimumvalue;
    }

    private float maximumvalue = 1f;
    public void SetHeight(float maximum)
    {
        maximumvalue = maximum;
    }

    public float GetHeight()
    {
        return maximumvalue;
    }

    public void SetIntensity(float newValue)
    {
        if (this.value != newValue)
        {
            this.value = newValue;
            updatemodelrelativevalue();
            updateslider();
            if (valueHasChanged != null)
            {
                valueHasChanged(this, new EventArgs());
            }
        }
    }

    public float GetIntensity()
    {
        return value;
    }

    private void updatemodelrelativevalue()
    {
        modelrelativevalue = (value - minimumvalue) / (maximumvalue - minimumvalue);
    }

    private void updatevalue()
    {
        value = modelrelativevalue * (maximumvalue - minimumvalue) + minimumvalue;
    }
    #endregion

    public void SetMode(FixtureAttribApplier.BindingTarget mode)
    {
        this.tabBtn1.SetState(mode);
    }

    public FixtureAttribApplier.BindingTarget GetMode()
    {
        return this.tabBtn1.GetState();
    }

    private int connectedChannelMode;
    public void SetId(int id)
    {
        connectedChannelMode = id;
    }

    public int GetId()
    {
        return connectedChannelMode;
    }

    private String title;
    public void SetTitle(String newTitle)
    {
        title = newTitle;
    }

    public String GetTitle()
    {
        return title;
    }

    private LimeLight.LLDataStructure.Fixture connectedFixture;
    public void SetFixture(LimeLight.LLDataStructure.Fixture fixture)
    {
        connectedFixture = fixture;
    }

    public LimeLight.LLDataStructure.Fixture GetFixture()
    {
        return connectedFixture;
    }

    private void tabBtn1_Click(object sender, System.EventArgs e)
    {
        if (this.GetFixture() != null)
        {
            this.GetFixture().SetChannelMode(this.GetId(), this.tabBtn1.GetState());
        }
        if (channelModeChanged != null)
        {
            channelModeChanged(this, new EventArgs());
        }
    }
    private void updateSelectedValue()
    {
        modelrelativevalue = SliderBar.GetValue();
        updatevalue();

        updatetextvalue();

        if (valueHasChanged != null)
        {
            valueHasChanged(this, new EventArgs());
        }
    }

    private void SliderBarScroll(Object arg1, ScrollEventArgs arg2)
    {
        updateSelectedValue();

        if (valuefinalized != null)
        {
            valuefinalized(this, new EventArgs());
        }
    }

    public void SetSpec(DisplayMode type)
    {
        valueDisplay = type;
        updatetextvalue();
    }

    public DisplayMode GetSpec()
    {
        return valueDisplay;
    }

    public void Apply()
    {

    }

    private Boolean snaptowhite;
    public void Reset()
    {
        snaptowhite = true;
    }

    Size IFixtureSettings.GetSize()
    {
        return this.Size;
    }

    void IFixtureSettings.SetSize(Size newSize)
    {
        this.Size = newSize;
    }

    Point IFixtureSettings.GetLocation()
    {
        return this.Location;
    }

    void IFixtureSettings.SetLocation(Point newLocation)
    {
        this.Location = newLocation;
    }

    Boolean IFixtureSettings.IsVisible()
    {
        return this.Enabled;
    }

    void IFixtureSettings.SetVisible(Boolean enabled)
    {
        this.Enabled = enabled;
    }
    #endregion
}
