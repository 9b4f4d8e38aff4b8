/*
 * An intensity palette form with the caption "S - Intensity".
 */
#pragma warning disable 1591
internal sealed class NumberedPanel : FixtureChannelsForm {
    public NumberedPanel() : base(AttributeGroup.PaletteFrameKind.Intensity, "S - Intensity") {}
}
#pragma warning restore 1591
