/// <summary>
/// Where a row dragged over a <see cref="ColumnTreeView"/> row goes: before it, after it, or
/// inside it as its last child.
/// </summary>
public enum DropPosition
{
    Before = 0,
    After = 1,
    Inside = 2
}
