/// <summary>
/// A channel that carries a text title.
/// </summary>
public sealed class TextMessage : Channel
{
	public TextMessage()
	{
	}

	/// <summary>
	/// Same as the default constructor, except that the title is set.
	/// </summary>
	public TextMessage(string title)
	{
		SetTitle(title);
	}
}
