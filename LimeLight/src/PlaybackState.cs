/// <summary>
/// Whether the desk's controls are locked (MainForm4.setPlaybackText): Locked shows the unlock
/// command on the lock menu item, Unlocked and Restricted the lock command.
/// </summary>
public enum PlaybackState
{
	Locked = 0,
	Unlocked = 1,
	Restricted = 2
}
