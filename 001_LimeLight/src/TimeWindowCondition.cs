internal sealed class TimeWindowCondition : ProcessorBase
{
	public TimeWindowCondition()
	{
	}

	/// <summary>
	/// True while the owner's position has not passed the stored index.
	/// </summary>
	public override bool __nbe7d06bbce4eb75dc1ed4d83()
	{
		return owner.GetValue() <= index;
	}
}
