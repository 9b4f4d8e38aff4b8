internal sealed class ThresholdCondition : ProcessorBase
{
	public override bool __nbe7d06bbce4eb75dc1ed4d83()
	{
		// The condition is satisfied once the owner's current index reaches index or passes it.
		return owner.GetValue() >= index;
	}
}
