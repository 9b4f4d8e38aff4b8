/// <summary>
/// Condition satisfied only while the owner's current value strictly exceeds index.
/// </summary>
internal sealed class TimeThresholdCondition : ProcessorBase
{
    public TimeThresholdCondition()
    {
    }

    public override bool IsSatisfied()
    {
        if (owner.GetValue() > index)
        {
            return true;
        }
        return false;
    }
}
