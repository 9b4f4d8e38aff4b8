public sealed partial class ColorWheelPicker
{
	/// <summary>
	/// What the picker's sliders show: RGB, CMY or the hue-based components (Hsv, also named Hsl),
	/// or the palette instead of the sliders.
	/// </summary>
	public enum PickerMode
	{
		Rgb = 0,
		Cmy = 1,
		Hsv = 2,
		Hsl = Hsv,
		Palette = 3
	}
}
