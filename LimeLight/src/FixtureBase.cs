/*
 * Abstract base holding a fixture's title, position, sort order, source and target. Position
 * starts at -1 and Title starts empty, and the accessors are virtual so subclasses can override
 * them.
 */
using System;
using LimeLight;

public abstract class FixtureBase {
    protected string Title = String.Empty;
    public Int32 Position = -1;
    public FixtureDefinition Source;
    protected LimeLight.LLDataStructure.Fixture Target;
    public int SortOrder;
    protected FixtureBase() { }

    public virtual string GetTitle() { return this.Title; }
    public virtual void SetTitle(string val) { this.Title = val; }
    public virtual void SetTarget(LimeLight.LLDataStructure.Fixture fixture) { this.Target = fixture; }
    public virtual LimeLight.LLDataStructure.Fixture GetTarget() { return Target; }
}
