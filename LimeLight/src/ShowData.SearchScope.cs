using System;

public sealed partial class ShowData
{
    /// <summary>
    /// The kinds of show item a name lookup or a command searches, as flags. The cmd names are the
    /// command line's prefixes for the same kinds; cmdId (a #"label") searches every kind.
    /// </summary>
    [Flags]
    public enum SearchScope
    {
        None = 0,
        cmdNone = None,
        Fixtures = 1,
        cmdFixture = Fixtures,
        FixtureGroups = 2,
        cmdGroup = FixtureGroups,
        StaticStates = 4,
        cmdStaticState = StaticStates,
        Cues = 8,
        cmdCue = Cues,
        CueLists = 16,
        cmdCueList = CueLists,
        cmdFixtureOrGroup = Fixtures | FixtureGroups,
        cmdId = Fixtures | FixtureGroups | StaticStates | Cues | CueLists,
    }
}
