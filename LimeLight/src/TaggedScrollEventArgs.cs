/// <summary>
/// A ScrollEventArgs that carries an extra caller-supplied Tag object, set by the constructor.
/// </summary>
public sealed class TaggedScrollEventArgs : System.Windows.Forms.ScrollEventArgs
{
    public object Tag;
    public TaggedScrollEventArgs(System.Windows.Forms.ScrollEventType type, int oldValue, int newValue, object tag) : base(type, oldValue, newValue)
    {
        Tag = tag;
    }
}
