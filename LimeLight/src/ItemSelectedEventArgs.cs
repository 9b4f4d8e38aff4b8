/// <summary>
/// Event data carrying a Channel and a FixtureList, both set at construction.
/// </summary>
public sealed class ItemSelectedEventArgs : System.EventArgs {
    public Channel Fixture;
    public FixtureList Selection;

    public ItemSelectedEventArgs(Channel b, FixtureList c)
    {
        this.Fixture = b;
        this.Selection = c;
    }
}
