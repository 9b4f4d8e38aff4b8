/*
 * Event data pairing a tree item with a byte level.
 */
#region Using Directives

using System;

#endregion

public sealed class ItemEventArgs3 : EventArgs
{
    public TreeItem Item;
    public byte Level;

    public ItemEventArgs3(TreeItem item, byte level)
    {
        this.Item = item;
        this.Level = level;
    }
}
