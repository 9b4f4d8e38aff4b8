/// <summary>
/// Satisfied only while the owner's value is strictly below index.
/// </summary>
internal sealed class WindowCheck : ProcessorBase
{
    public WindowCheck()
    {
    }

    public override bool IsSatisfied()
    {
        if (owner.GetValue() < index)
        {
            return true;
        }
        return false;
    }
}
