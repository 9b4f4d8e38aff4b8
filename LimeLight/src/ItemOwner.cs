/// <summary>
/// Which kind of shared panel a <see cref="ControlEntry2"/> groups its children for: a position
/// pad (the horizontal and vertical <see cref="CurveAxisItem"/>s of a pan/tilt pair, bound to a
/// <see cref="CurveEditor"/>) or a colour picker (the <see cref="ChannelSlider"/>s of a colour
/// mix, bound to a <see cref="ColorWheelPicker"/>).
/// </summary>
public enum ItemOwner
{
	Position = 0,
	Orientation = Position,
	Color = 1,
	Slider = Color
}
