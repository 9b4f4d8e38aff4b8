internal sealed class TimeThresholdCondition : ProcessorBase
{
    public TimeThresholdCondition()
    {
    }

    /// <summary>
    /// Strictly greater: elapsed equal to the threshold is not yet satisfied.
    /// </summary>
    public override bool __nbe7d06bbce4eb75dc1ed4d83()
    {
        if (owner.GetValue() > index)
        {
            return true;
        }
        return false;
    }
}
