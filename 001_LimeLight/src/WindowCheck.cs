internal sealed class WindowCheck : ProcessorBase
{
    public WindowCheck()
    {
    }

    public override bool __nbe7d06bbce4eb75dc1ed4d83()
    {
        // Passes only when the owner's value is strictly below index.
        if (owner.GetValue() < index)
        {
            return true;
        }
        return false;
    }
}
