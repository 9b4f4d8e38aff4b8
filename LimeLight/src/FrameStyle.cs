/// <summary>
/// Shape of a <see cref="TileRenderer"/> skin: how <see cref="TileRenderer.Render"/> fills it and
/// which border <see cref="TileRenderer.PaintTo"/> draws. The other names are the ones the
/// controls use for the same shapes.
/// </summary>
public enum FrameStyle
{
    /// <summary>Unframed: the gradient fills the tile edge to edge.</summary>
    None = 0,
    Flat = None,
    Rectangle = None,
    /// <summary>Tapered side borders.</summary>
    Side = 1,
    /// <summary>Inactive window title.</summary>
    Inactive = Side,
    /// <summary>Tapered side borders in the active colours.</summary>
    SideHighlight = 2,
    /// <summary>Active window title.</summary>
    Active = SideHighlight,
    /// <summary>Raised button border.</summary>
    Raised = 3,
    Outline = Raised,
    /// <summary>Sunken border, filled with the fill colour or the hover brush.</summary>
    Sunken = 4,
    /// <summary>Sunken frame of the focusable panels.</summary>
    Center = Sunken,
    /// <summary>3-pixel band around the tile with a dark bevel outline.</summary>
    Filled = 5,
    Indicator = Filled,
    /// <summary>Filled band with a pressed gradient and inner shadow lines.</summary>
    Inset = 6,
    IndicatorIdle = Inset,
    /// <summary>Rounded raised button; rendered with the plain fill unless a skin image matches.</summary>
    RaisedRounded = 7,
    /// <summary>Rounded sunken button; rendered with the plain fill unless a skin image matches.</summary>
    SunkenRounded = 8
}
