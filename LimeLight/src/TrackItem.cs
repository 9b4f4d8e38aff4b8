/// <summary>
/// Which of the show's effect levels changed (ShowData.NotifyDataChanged): the pan level
/// (StateMaster), the tilt level (Colour) or the zoom level (ShapeIntensity).
/// </summary>
public enum TrackItem
{
	StateMaster = 0,
	Colour = 1,
	ShapeIntensity = 2,
}
