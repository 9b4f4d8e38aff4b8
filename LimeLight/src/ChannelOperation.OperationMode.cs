public sealed partial class ChannelOperation
{
	/// <summary>
	/// What Compute does with the operands. Or, And and Xor are the link modes a channel reads
	/// from its actions (Channel.CreateOperation); Compute leaves the value unchanged for them and
	/// for None.
	/// </summary>
	public enum OperationMode
	{
		None = 0,
		Or,
		And,
		Xor,
		Multiply,
		Contrast,
		Set,
		CmyToRed,
		CmyToGreen,
		CmyToBlue,
		CmyToHue,
		CmyToSaturation,
		CmyToValue,
		HsvToRed,
		HsvToGreen,
		HsvToBlue,
		HsvToCyan,
		HsvToMagenta,
		HsvToYellow,
		RgbToCyan,
		RgbToMagenta,
		RgbToYellow,
		RgbToHue,
		RgbToSaturation,
		RgbToValue,
	}
}
