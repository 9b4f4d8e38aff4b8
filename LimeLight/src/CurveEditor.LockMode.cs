public partial class CurveEditor
{
	/// <summary>
	/// How the pad's dot may move: freely (None, Cross), along one axis only (LockX keeps X,
	/// LockY keeps Y), by mouse button (PerButton: left moves X, right moves Y), or one of the three
	/// tool modes a view can hold (ModeOne to ModeThree), which move freely as well.
	/// </summary>
	public enum LockMode
	{
		None = 0,
		LockX = 1,
		LockY = 2,
		PerButton = 3,
		Cross = 4,
		ModeOne = 5,
		ModeTwo = 6,
		ModeThree = 7
	}
}
