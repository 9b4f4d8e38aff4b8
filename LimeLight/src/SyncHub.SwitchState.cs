public sealed partial class SyncHub
{
	/// <summary>
	/// State of a switched attribute, and the run state of an effect controller; it is sent as its
	/// integer value (Off 0, On 1). Stopped and Running are Off and On; Paused holds the effect
	/// where it is.
	/// </summary>
	public enum SwitchState
	{
		Off = 0,
		On = 1,
		Stopped = Off,
		Running = On,
		Paused = 2
	}
}
