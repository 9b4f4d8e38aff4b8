public sealed partial class SyncHub
{
	/// <summary>
	/// State of a switched attribute; it is sent as its integer value (Off 0, On 1).
	/// </summary>
	public enum SwitchState
	{
		Off = 0,
		On = 1
	}
}
