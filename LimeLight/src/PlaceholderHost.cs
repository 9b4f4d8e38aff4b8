/// <summary>
/// Host that adds nothing to HostBase.
/// </summary>
public sealed class PlaceholderHost : HostBase
{
	public PlaceholderHost()
	{
	}
}
