/// <summary>
/// The level type of a Channel (Channel.GetBlendMode). A channel is Normal unless its definition
/// marks it as the fixture's master level channel (Channel.LoadFromXml), which ShowDocument
/// writes back under the same mark. The other names are the same master channel as each caller
/// names it: the intensity (dimmer) channel that masters, blacks out and scales the fixture.
/// </summary>
public enum AttribLevelType
{
	Normal = 0,
	Master = 1,
	Intensity = Master,
	Harmonic = Master,
	dimmer = Master,
	Primary = Master,
	Generic = Master,
	Scroller = Master,
}
