public sealed partial class TreeViewScroller
{
	/// <summary>
	/// How the suggestion list presents its selection: no selection (TAB_NONE), matched by the
	/// shown text (TAB_PYTHON) or by the sortable items' sort keys (TAB_LLFILE).
	/// </summary>
	public enum ScrollArrowPainter
	{
		TAB_NONE = 0,
		TAB_PYTHON = 1,
		TAB_LLFILE = 2
	}
}
