/// <summary>
/// Satisfied while owner.GetValue() is at most the inherited index.
/// </summary>
internal sealed class TimeWindowCondition : ProcessorBase
{
	public TimeWindowCondition()
	{
	}

	public override bool IsSatisfied()
	{
		return owner.GetValue() <= index;
	}
}
