/*
 * Pairs one fixture with an array of shape steps, storing both references as given.
 */
using LimeLight.LLShapeGen;
using LimeLight.LLDataStructure;

public sealed class FixtureStepPair
{
    public Fixture fixture;
    public ShapeStep[] steps;

    public FixtureStepPair(Fixture fc, ShapeStep[] co)
    {
        fixture = fc;
        steps = co;
    }
}
