public sealed partial class ShowController
{
	/// <summary>
	/// What happened to a palette reported by the palette-changed event.
	/// </summary>
	public enum PaletteAction
	{
		Added = 0,
		Updated = 1
	}
}
