/// <summary>
/// Fixture channel window preset to the generic palette frame kind.
/// </summary>
internal sealed class PaletteFrameView : FixtureChannelsForm
{
    public PaletteFrameView ()
        : base(dje_qQLFX6SUNTPJC8Y9U47UTPC9RMG5VM8UEXH7XF6UTR323A9TJBR24DK2ANY7ME6M35A8WTUR7HM9FX_ejd.PaletteFrameKind.Other, StringDecoder.DecryptString(-580170578))
    {
    }
}
