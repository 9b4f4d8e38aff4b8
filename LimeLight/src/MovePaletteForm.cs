/// <summary>
/// Presets FixtureChannelsForm to the Movement palette frame kind, adding no members of its own.
/// </summary>
internal sealed class MovePaletteForm : FixtureChannelsForm
{
    public MovePaletteForm() : base(AttributeGroup.PaletteFrameKind.Movement, StringDecoder.DecryptString(-580170620))
    {
    }
}
