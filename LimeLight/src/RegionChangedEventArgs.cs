using System;

/// <summary>
/// Plain data with public mutable fields. The constructor assigns every field with no validation.
/// </summary>
public sealed class RegionChangedEventArgs : EventArgs
{
	public float X;
	public float Y;
	public float Width;
	public float Height;
	public float Scale;
	public float Rotation;
	public string Label;

	public RegionChangedEventArgs(float x, float y, float width, float height, float scale, float rotation, string label)
	{
		this.X = x;
		this.Y = y;
		this.Label = label;
		this.Width = width;
		this.Height = height;
		this.Scale = scale;
		this.Rotation = rotation;
	}
}
