/// <summary>
/// A version number.
/// </summary>
public sealed class VersionInfo
{
	public byte Major;
	public byte Minor;
	public uint Revision;

	public VersionInfo()
	{
	}

	/// <summary>
	/// Builds the text from Major and Minor only, joined by a decoded separator; Revision is
	/// omitted.
	/// </summary>
	public string ToVersionString()
	{
		return Major.ToString() + StringDecoder.DecryptString(-580162011) + Minor.ToString();
	}
}
