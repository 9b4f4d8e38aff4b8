/// <summary>
/// Reset restores level 1 and offset 0; silent means level exactly zero.
/// </summary>
public sealed class FaderState
{
	public float Offset;
	public float Level = 1f;

	public FaderState()
	{
	}

	public void Reset()
	{
		Level = 1f;
		Offset = 0f;
	}

	public bool IsSilent()
	{
		return Level == 0f;
	}
}
