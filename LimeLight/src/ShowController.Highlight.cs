/// <summary>
/// The main window's Highlight and Reset Palettes commands.
/// </summary>
public sealed partial class ShowController
{
    private CueBinding _HighlightBinding;

    /// <summary>
    /// Turns the highlight on or off. While it is on, every selected fixture's intensity is held at
    /// full in the overlay cue, the same way AddGroupCue shows a group.
    /// </summary>
    public void ToggleHighlight()
    {
        if (_HighlightBinding != null)
        {
            _OverlayCue.RemoveItem(_HighlightBinding);
            _HighlightBinding = null;
            return;
        }

        LimeLight.LLDataStructure.StaticState highlightState = new LimeLight.LLDataStructure.StaticState(0.0, StringDecoder.DecryptString(-580138884));
        Channel attribute;
        for (int i = 0; i < GetProject().FixtureCount(); i++)
        {
            LimeLight.LLDataStructure.Fixture fixture = GetProject().GetFixtureByIndex(i);
            if (fixture.Selected)
            {
                attribute = fixture.GetAttrib(StringDecoder.DecryptString(-580252625));
                if (attribute != null)
                {
                    highlightState.AddLevel(fixture, attribute.GetTitle(), new Span(1.0F));
                }
            }
        }
        _HighlightBinding = _OverlayCue.AddItem((Fixture2)highlightState);
    }

    /// <summary>
    /// Sets every fixture of the group back to its default state in the active state (the
    /// programmer).
    /// </summary>
    public void ResetGroup(LimeLight.LLDataStructure.fixtureGroup grp)
    {
        foreach (FixtureItem item in grp)
        {
            ActiveState.MergeStaticState(item.Fixture.DefaultState);
        }
    }
}
