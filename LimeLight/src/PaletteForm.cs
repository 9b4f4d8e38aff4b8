internal sealed class PaletteForm : FixtureChannelsForm

{
	/// <summary>
	/// Fixed to the Gobo frame kind with a set title.
	/// </summary>
	public PaletteForm() : base(AttributeGroup.PaletteFrameKind.Gobo,"Xbox 360 Manager") { }
}
