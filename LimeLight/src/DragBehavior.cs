/// <summary>
/// How a <see cref="ColumnTreeView"/> treats a click on a row: Single always selects only that
/// row, Multiple adds it to the selection, Extended adds it while Control is held and otherwise
/// selects only it.
/// </summary>
public enum DragBehavior
{
    Single = 0,
    Multiple = 1,
    Extended = 2
}
