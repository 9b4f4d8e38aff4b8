using System;

/// <summary>
/// Edges of the visible canvas area that a dragged or focused fixture touches; one flag per edge.
/// </summary>
[Flags]
public enum EdgeFlags
{
	NONE = 0,
	LEFT_ON = 1,
	RIGHT_ON = 2,
	TOP_ON = 4,
	BOTTOM_ON = 8
}
