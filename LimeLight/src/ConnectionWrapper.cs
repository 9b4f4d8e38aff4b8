/*
 * A sealed ImageSwatch subtype that forwards its LevelTrack to the base constructor.
 */
using System.Windows.Forms;

public sealed class ConnectionWrapper : ImageSwatch
{
    public ConnectionWrapper(LevelTrack b) : base(b)
    {
    }
}
