/// <summary>
/// Describes a single element.
/// </summary>
public struct ElementInfo
{
	public string Name;
	public ElementKind Type;
	public int Index;
	public int Depth;
	public float Weight;
	public float Scale;
	public string Label;
	public int Width;
	public int Height;

	/// <summary>
	/// Holds the default value: both strings null, and Type and every number zero.
	/// </summary>
	public static ElementInfo Empty = default(ElementInfo);
}
