public sealed partial class VerticalScrollBar
{
	/// <summary>
	/// What caused a change of the scroll position. A move by the user (drag, wheel, key, fill)
	/// is a final change; Step is one tick of a fade; Toggle (Fade) carries a fade command; Set
	/// (Programmatic, Remote) is a value set from code.
	/// </summary>
	public enum ScrollChangeKind
	{
		Final = 0,
		Drag = Final,
		Wheel = Final,
		Key = Final,
		Fill = Final,
		Step = 1,
		Toggle = 2,
		Fade = Toggle,
		Set = 3,
		Programmatic = Set,
		Remote = Set
	}
}
