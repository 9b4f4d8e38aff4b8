/// <summary>
/// Mutable pair of two public string fields, Key and Value, with no checks.
/// </summary>
public sealed class NamePair
{
	public string Key;

	public string Value;
}
