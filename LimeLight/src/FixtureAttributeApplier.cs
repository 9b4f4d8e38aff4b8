/*
 * Binds a fixture's attributes to a colour cell by matching them against nine template channels
 * held in public fields, and it also owns an attribute group built from a fixture definition.
 * Callers fill the slot fields first, then call ApplyAttributes for each fixture and cell. Each
 * slot's kind and title serve as a lookup key into the fixture, and every match is attached to the
 * cell.
 */
using System.Windows.Forms;
using LimeLight.LLDataStructure;

/// <summary>
/// Holds the named attribute slots of a fixture panel and binds the matching
/// attributes of a fixture to a colour cell.
/// </summary>
//=========================FixtureAttributeApplier==========================
#region  FixtureAttributeApplier

public sealed class FixtureAttributeApplier
{
    #region references

    //---references---//
    public string label;
    /// <summary>
    /// Template channels whose kind and title are read only as lookup keys. All nine must be set
    /// before ApplyAttributes runs, because it calls GetKind on each one without a null check.
    /// </summary>
    public Channel NamedAttributeSlot1;
    public Channel NamedAttributeSlot2;
    public Channel NamedAttributeSlot3;
    public Channel NamedAttributeSlot4;
    public Channel NamedAttributeSlot5;
    public Channel NamedAttributeSlot6;
    public Channel NamedAttributeSlot7;
    public Channel NamedAttributeSlot8;
    public Channel NamedAttributeSlot9;

    public ControlEntry2 attributeBinder;
    public AttributeGroup pipeline;
    public ColourCell hostContext;
    #endregion

    //========constructor:parameters=======//

    #region  FixtureAttributeApplier

    public FixtureAttributeApplier(FixtureDefinition Definition, AttributeGroup.PaletteFrameKind FrameKind, int Position)
    {
        // The group is built once here from the definition, frame kind and position, and
        // auto-advance is switched off straight away.
        pipeline = new AttributeGroup(Definition, FrameKind, Position);
        pipeline.SetAutoAdvance(false);
    }

    #endregion

    #region ApplyAttributes
    /// <summary>
    /// Binds each attribute of the given fixture that matches one of the
    /// named attribute slots to the given cell.
    /// </summary>
    public void ApplyAttributes(Fixture Current_Fixture, ColourCell Cell)
    {
        // When a slot has no matching attribute in this fixture, the lookup returns null and that
        // slot is skipped, so a fixture that lacks some attributes still binds the rest.
        // Current_Fixture must not be null.
        Channel Attrib = Current_Fixture.GetNamedAttribByType(NamedAttributeSlot1.GetKind(), NamedAttributeSlot1.GetTitle());
        if (Attrib != null)
            Attrib.BindOwner(Cell);

        Attrib = Current_Fixture.GetNamedAttribByType(NamedAttributeSlot2.GetKind(), NamedAttributeSlot2.GetTitle());
        if (Attrib != null)
            Attrib.BindOwner(Cell);

        Attrib = Current_Fixture.GetNamedAttribByType(NamedAttributeSlot3.GetKind(), NamedAttributeSlot3.GetTitle());
        if (Attrib != null)
            Attrib.BindOwner(Cell);

        Attrib = Current_Fixture.GetNamedAttribByType(NamedAttributeSlot4.GetKind(), NamedAttributeSlot4.GetTitle());
        if (Attrib != null)
            Attrib.BindOwner(Cell);

        Attrib = Current_Fixture.GetNamedAttribByType(NamedAttributeSlot6.GetKind(), NamedAttributeSlot6.GetTitle());
        if (Attrib != null)
            Attrib.BindOwner(Cell);

        Attrib = Current_Fixture.GetNamedAttribByType(NamedAttributeSlot5.GetKind(), NamedAttributeSlot5.GetTitle());
        if (Attrib != null)
            Attrib.BindOwner(Cell);

        Attrib = Current_Fixture.GetNamedAttribByType(NamedAttributeSlot7.GetKind(), NamedAttributeSlot7.GetTitle());
        if (Attrib != null)
            Attrib.BindOwner(Cell);

        Attrib = Current_Fixture.GetNamedAttribByType(NamedAttributeSlot8.GetKind(), NamedAttributeSlot8.GetTitle());
        if (Attrib != null)
            Attrib.BindOwner(Cell);

        Attrib = Current_Fixture.GetNamedAttribByType(NamedAttributeSlot9.GetKind(), NamedAttributeSlot9.GetTitle());
        if (Attrib != null)
            Attrib.BindOwner(Cell);
    }

    #endregion
}

#endregion
