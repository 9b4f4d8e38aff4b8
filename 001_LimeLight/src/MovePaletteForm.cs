/// <summary>
/// Palette channel form fixed to the Movement frame kind.
/// </summary>
internal sealed class MovePaletteForm : FixtureChannelsForm
{
    public MovePaletteForm() : base(PaletteFrameKind.Movement, StringDecoder.DecryptString(-580170620))
    {
    }
}
