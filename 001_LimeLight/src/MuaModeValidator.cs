internal sealed class MuaModeValidator : ProcessorBase {
    public MuaModeValidator() {
    }

    /// <summary>
    /// Valid only while the owner's current index equals this processor's index.
    /// </summary>
    public override bool __nbe7d06bbce4eb75dc1ed4d83()
    {
        if (owner.GetValue() == index)
        {
            return true;
        }
        return false;
    }

}
