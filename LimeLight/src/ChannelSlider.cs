/// <summary>
/// Connects one channel of a ColorWheelPicker's color, chosen by axis, to a slider item with
/// numeric segments. Reading goes from the picker's current color, through GetAxisFraction to a
/// 0..1 fraction, and then onto the first segment's integer or float range. Writing goes the other
/// way: OnRefreshRequired turns the resolved target's value into a fraction and writes it into a
/// clone of the picker color, but only when the picker's color scale matches the axis family. Bind
/// must run before OnRefreshRequired, which uses picker without a null check.
/// </summary>
public sealed class ChannelSlider : SortableItem3 {
    private ColorWheelPicker picker;
    /// <summary>
    /// Selects the channel this slider reads and writes; its integer value also serves as the flag
    /// tested in OnColorChanged.
    /// </summary>
    public ChannelSlider.Axis axis;
    public ChannelSlider() : this(ChannelSlider.Axis.Red) {
    }
    public ChannelSlider(ChannelSlider.Axis b) : this(b, (ControlEntry2)null) {
    }
    /// <summary>
    /// Holds the last target value seen by OnRefreshRequired, so a refresh with an unchanged value
    /// does nothing.
    /// </summary>
    private float lastValue = -6.5655f;
    public ChannelSlider(ChannelSlider.Axis b, ControlEntry2 c) {
        label = Caption;
        SetSize(ColorWheelPicker.DefaultSize);
        selectedIndex = GetSize().Width;
        // The chained constructors pass null here, yet ResetView and RefreshView call through Key.
        Key = c;
        axis = b;
    }
    public static string Caption = StringDecoder.DecryptString(-580170546);
    public override void ResetView() {
        Key.EnsureControl(this);
    }
    public void Bind(ColorWheelPicker b) {
        picker = b;
        // From here on, picker changes reach OnColorChanged, which re-raises only those that touch
        // this axis.
        picker.AddValueChanged(new System.EventHandler(OnColorChanged));
    }
    public override void RefreshView() {
        Key.ResetControl();
    }
    public override System.Windows.Forms.Control GetView() {
        return picker;
    }
    public override int GetChannelCount() {
        float b = 0f;
        // With no picker bound the fraction stays 0, so the result is the segment's start.
        if (picker != null) {
            b = GetAxisFraction(picker.GetCurrentColor());
        }
        // Maps the 0..1 fraction onto the first segment's integer range, e.g. 0.5 over StartValue=0,
        // EndValue=255 gives (int)127.5 = 127, truncated rather than rounded.
        return (int)(b * (GetFirstSegment().EndValue - GetFirstSegment().StartValue)) + GetFirstSegment().StartValue;
    }
    public override float GetValue() {
        float b = 0f;
        if (picker != null) {
            b = GetAxisFraction(picker.GetCurrentColor());
        }
        // Unlike GetChannelCount this is not truncated; for example, 0.25 over StartFloat 0 and
        // EndFloat 2 gives 0.5.
        return b * (GetFirstSegment().EndFloat - GetFirstSegment().StartFloat) + GetFirstSegment().StartFloat;
    }
    public override void OnRefreshRequired() {
        if (!ResolveTarget().IsSupported()) {
            return;
        }
        float b = ResolveTarget().GetValue();
        // This is an exact float comparison, so any change at all, however small, counts as new.
        if (b != lastValue) {
            lastValue = b;
            float c = 0f;
            // A value outside the target's range leaves the fraction at 0, which drives the
            // channel to its minimum.
            if (ContainsValue(b)) {
                c = GetFractionAt(b);
            }
            // For example, a Hue slider while the scale is Rgb writes nothing, yet lastValue is
            // already updated, so the same value will not be applied later.
            bool e = false;
            HsvColor f;
            ChannelSlider.Axis g = axis;
            switch (g) {
            case ChannelSlider.Axis.Red:
            case ChannelSlider.Axis.Green:
            case ChannelSlider.Axis.Blue:
                if (picker.GetColorScale() == ColorMixerPanel.ColorMixMode.Rgb) {
                    e = true;
                }
                break;
            case ChannelSlider.Axis.Cyan:
            case ChannelSlider.Axis.Magenta:
            case ChannelSlider.Axis.Yellow:
                if (picker.GetColorScale() == ColorMixerPanel.ColorMixMode.Cmy) {
                    e = true;
                }
                break;
            case ChannelSlider.Axis.Hue:
            case ChannelSlider.Axis.Saturation:
            case ChannelSlider.Axis.Lightness:
                if (picker.GetColorScale() == ColorMixerPanel.ColorMixMode.Hsl) {
                    e = true;
                }
                break;
            }
            if (e) {
                // The chosen fraction is set on a clone, and the clone is then handed to
                // SetColorModel.
                f = picker.GetCurrentColor().Clone();
                switch (axis) {
                case ChannelSlider.Axis.Red:
                    f.SetRedFraction(c);
                    break;
                case ChannelSlider.Axis.Green:
                    f.SetGreenFraction(c);
                    break;
                case ChannelSlider.Axis.Blue:
                    f.SetBlueFraction(c);
                    break;
                case ChannelSlider.Axis.Cyan:
                    f.SetInverseRedFraction(c);
                    break;
                case ChannelSlider.Axis.Magenta:
                    f.SetInverseGreenFraction(c);
                    break;
                case ChannelSlider.Axis.Yellow:
                    f.SetInverseBlueFraction(c);
                    break;
                case ChannelSlider.Axis.Hue:
                    f.SetHueFraction(c);
                    break;
                case ChannelSlider.Axis.Saturation:
                    f.SetSaturationFraction(c);
                    break;
                case ChannelSlider.Axis.Lightness:
                    // Lightness writes the value fraction, matching GetAxisFraction, which reads
                    // GetValueFraction for this axis.
                    f.SetValueFraction(c);
                    break;
                }
                picker.SetColorModel(f);
            }
        }
    }
    /// <summary>
    /// Returns the axis's 0..1 component of the color; an undefined axis value yields 0.
    /// </summary>
    private float GetAxisFraction(HsvColor b) {
        switch (axis) {
        case ChannelSlider.Axis.Red:
            return b.GetRedFraction();
        case ChannelSlider.Axis.Green:
            return b.GetGreenFraction();
        case ChannelSlider.Axis.Blue:
            return b.GetBlueFraction();
        case ChannelSlider.Axis.Cyan:
            return b.GetInverseRedFraction();
        case ChannelSlider.Axis.Magenta:
            return b.GetInverseGreenFraction();
        case ChannelSlider.Axis.Yellow:
            return b.GetInverseBlueFraction();
        case ChannelSlider.Axis.Hue:
            return b.GetHueFraction();
        case ChannelSlider.Axis.Saturation:
            return b.GetSaturationFraction();
        case ChannelSlider.Axis.Lightness:
            return b.GetValueFraction();
        default:
            return 0f;
        }
    }
    private void OnColorChanged(object b, System.EventArgs c) {
        // The cast throws InvalidCastException if the picker raises any other EventArgs type.
        LevelChangedEventArgs e = (LevelChangedEventArgs)c;
        // The axis number is the flag index; for example, Blue tests flag 2.
        if (e.HasFlag((int)axis)) {
            // The raised value is the raw fraction of the event's source color, not scaled onto a
            // segment range.
            RaiseValueChanged(GetAxisFraction(e.Source));
        }
    }
    public void OnPickerChanged(object b, System.EventArgs c) {
        ResolveTarget();
    }
    private ColorWheelPicker.PickerMode GetPickerMode() {
        switch (axis) {
        case ChannelSlider.Axis.Red:
        case ChannelSlider.Axis.Green:
        case ChannelSlider.Axis.Blue:
            return ColorWheelPicker.PickerMode.Rgb;
        case ChannelSlider.Axis.Cyan:
        case ChannelSlider.Axis.Magenta:
        case ChannelSlider.Axis.Yellow:
            return ColorWheelPicker.PickerMode.Cmy;
        case ChannelSlider.Axis.Hue:
        case ChannelSlider.Axis.Saturation:
        case ChannelSlider.Axis.Lightness:
            return ColorWheelPicker.PickerMode.Hsl;
        default:
            return ColorWheelPicker.PickerMode.Rgb;
        }
    }
    [InternalMarker]
    public enum Axis : int {
        Red = 0,
        Green = 1,
        Blue = 2,
        Cyan = 3,
        Magenta = 4,
        Yellow = 5,
        Hue = 6,
        Saturation = 7,
        Lightness = 8,
    }
}
