/// <summary>
/// The clickable parts of a SwitchBarControl row: the switch and its two buttons.
/// </summary>
public enum ListItem2
{
    Toggle,
    LeftBox,
    RightBox
}
