/// <summary>
/// Channel form for the Beam palette frame kind, captioned with a stored string.
/// </summary>
internal sealed class BeamControl : FixtureChannelsForm {
	public BeamControl() : base(AttributeGroup.PaletteFrameKind.Beam, StringDecoder.DecryptString(-580162600)) {
	}
}

public sealed class ConfigurableItem : ImageLabel {
	public LabelItem config;

	public ConfigurableItem() {
	}
}
