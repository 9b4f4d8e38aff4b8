/*
 * Event data carrying two Fixture2 references, stored as given in public fields.
 */
using System;

public sealed class FixturePairEventArgs : EventArgs
{
    public Fixture2 first;
    public Fixture2 second;

    public FixturePairEventArgs(Fixture2 firstFixture, Fixture2 secondFixture)
    {
        first = firstFixture;
        second = secondFixture;
    }
}
