public sealed partial class PageEventArgs
{
	/// <summary>
	/// Kind of graphics change a fixture display reports. GFX_CACHE is a change of its cached
	/// images only, which needs no repaint; any other value (0) needs one.
	/// </summary>
	public enum PageTarget
	{
		GFX_CACHE = 1
	}
}
