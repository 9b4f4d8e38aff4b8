/// <summary>
/// Satisfied once the owner's value reaches or passes index.
/// </summary>
internal sealed class ThresholdCondition : ProcessorBase
{
	public override bool IsSatisfied()
	{
		return owner.GetValue() >= index;
	}
}
