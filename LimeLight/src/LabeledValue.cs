/// <summary>
/// Processing exception that also carries a label alongside its message.
/// </summary>
public sealed class LabeledValue : ProcessingException
{
	public string Label;

	public LabeledValue(string message, string label) : base(message)
	{
		this.Label = label;
	}
}
