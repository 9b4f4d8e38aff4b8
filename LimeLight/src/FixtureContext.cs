using LimeLight.LLDataStructure;

/// <summary>
/// The Data for the fixture
/// </summary>
public sealed class FixtureContext: LightingException
{
	/// <summary>
	/// Fixture with data
	/// </summary>
	public Fixture Fixture;

	public FixtureContext(Fixture value)
	{
		this.Fixture = value;
	}
}
