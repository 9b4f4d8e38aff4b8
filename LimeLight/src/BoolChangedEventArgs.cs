/// <summary>
/// Carries one flag, IsEnabled, set at construction.
/// </summary>
public sealed class BoolChangedEventArgs : System.EventArgs
{
    public bool IsEnabled;

    public BoolChangedEventArgs(bool b)
    {
        this.IsEnabled = b;
    }
}
