/// <summary>
/// A FixtureChannelsForm fixed to the Other palette frame kind with a stored title string, adding
/// nothing else.
/// </summary>
internal sealed class PaletteFrameView : FixtureChannelsForm
{
    public PaletteFrameView ()
        : base(AttributeGroup.PaletteFrameKind.Other, StringDecoder.DecryptString(-580170578))
    {
    }
}
