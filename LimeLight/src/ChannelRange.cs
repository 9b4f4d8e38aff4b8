/// <summary>
/// Keeps a channel span and writes a scaled copy of it into a ValueRange. The constructor keeps
/// start and end as given, stores their ordered Min/Max, and sets Offset to zero. ApplyScale scales
/// Offset and Offset plus the span width, writes them as StartFloat and EndFloat, then calls
/// ComputeScale. Example: channels 10 to 4, Offset 2, scale 0.5 give 1 and 4. ToString wraps both
/// ends in decoded text.
/// </summary>
internal sealed class ChannelRange
{
	public int StartChannel;

	public int EndChannel;

	private ValueRange range;

	public int MinChannel;

	public int MaxChannel;

	public int Offset;

	public ChannelRange(int startChannel, int endChannel, ValueRange range)
	{
		StartChannel = startChannel;
		EndChannel = endChannel;
		this.range = range;
		MaxChannel = EndChannel > StartChannel ? EndChannel : StartChannel;
		MinChannel = StartChannel < EndChannel ? StartChannel : EndChannel;
		Offset = 0;
	}

	public void ApplyScale(float scale)
	{
		int end = Offset + (MaxChannel - MinChannel);
		float start = Offset * scale;
		float stop = end * scale;
		range.StartFloat = start;
		range.EndFloat = stop;
		range.ComputeScale();
	}

	public override string ToString()
	{
		return StringDecoder.DecryptString(-580188902) + StartChannel.ToString() + StringDecoder.DecryptString(-580159717) + EndChannel.ToString() + StringDecoder.DecryptString(-580167771);
	}
}
