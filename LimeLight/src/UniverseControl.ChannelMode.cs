public sealed partial class UniverseControl
{
	/// <summary>
	/// Who drives a universe channel: the program (Internal, 0) or an outside source (External, 1).
	/// The value travels as an integer in the channel-mode window messages.
	/// </summary>
	public enum ChannelMode
	{
		Internal = 0,
		External = 1
	}
}
