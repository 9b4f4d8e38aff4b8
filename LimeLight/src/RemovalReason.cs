/// <summary>
/// Why a channel subscription was removed. Success means it ended normally, so the subscriber keeps
/// the last start; any other value (the default, 0) drops it without that.
/// </summary>
public enum RemovalReason
{
	Success = 1
}
