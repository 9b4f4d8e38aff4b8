/// <summary>
/// Holds two strings; IsEmpty is true only when both equal string.Empty, so a pair of nulls is not
/// empty.
/// </summary>
public struct StringPair
{
	public string First;

	public string Second;

	public static StringPair Empty = new StringPair(string.Empty, string.Empty);

	public StringPair(string first, string second)
	{
		this.First = first;
		this.Second = second;
	}

	public bool IsEmpty()
	{
		return this.First == string.Empty && this.Second == string.Empty;
	}
}
