/// <summary>
/// A ProcessorBase check that passes only when the owner's current value equals this processor's
/// index.
/// </summary>
internal sealed class MuaModeValidator : ProcessorBase {
    public MuaModeValidator() {
    }

    public override bool IsSatisfied()
    {
        if (owner.GetValue() == index)
        {
            return true;
        }
        return false;
    }

}
