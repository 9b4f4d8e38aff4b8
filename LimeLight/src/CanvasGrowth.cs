using System;

/// <summary>
/// Which axes of the fixture canvas grew when its bounds were recomputed (X, Y or both), or Error
/// when the recomputation failed.
/// </summary>
[Flags]
public enum CanvasGrowth
{
	None = 0,
	X = 1,
	Y = 2,
	Error = 4
}
