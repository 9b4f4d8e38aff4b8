/// <summary>
/// Plain record of a channel's id, title, note and kind; the empty constructor sets id -1, which
/// the byte-taking constructor can never produce.
/// </summary>
public sealed class ChannelInfo
{
	public short Id;
	public string Title;
	public string Note;
	public ChannelType Kind;
	public ChannelInfo()
	{
		this.Id = -1;
		this.Title = string.Empty;
		this.Note = string.Empty;
		this.Kind = ChannelType.None;
	}
	public ChannelInfo(byte id, string title, string note, ChannelType kind)
	{
		this.Id = id;
		this.Title = title;
		this.Note = note;
		this.Kind = kind;
	}
}
