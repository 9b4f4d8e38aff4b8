/// <summary>
/// Number added to a zero-based channel index when the fixture writer shows channel numbers:
/// ZeroBased shows the first channel as 0, OneBased as 1.
/// </summary>
public enum ChannelNumberBase
{
    ZeroBased = 0,
    OneBased = 1
}
