/// <summary>
/// LevelTrack subtype that only forwards its definition and name.
/// </summary>
public sealed class NamedSource : LevelTrack
{
	public NamedSource(FixtureDefinition definition, string name) : base(definition, name)
	{
	}
}
