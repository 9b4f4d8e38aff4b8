using System;

/// <summary>
/// Event arguments carrying a set of bounds.
/// </summary>
public sealed class BoundsEventArgs : EventArgs
{
	/// <summary>
	/// Stored as given; nothing checks that the width or height is non-negative.
	/// </summary>
	public float X;
	public float Y;
	public float Width;
	public float Height;

	/// <summary>
	/// Initializes a new instance of the <see cref="BoundsEventArgs"/> class.
	/// </summary>
	public BoundsEventArgs(float x, float y, float width, float height)
	{
		X = x;
		Y = y;
		Width = width;
		Height = height;
	}
}
