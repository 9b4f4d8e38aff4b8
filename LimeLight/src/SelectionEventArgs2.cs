#region Using Directives

using System;

#endregion

public sealed partial class SelectionEventArgs2 : EventArgs
{
    /// <summary>
    /// Carries the action that ended a selection.
    /// </summary>
    public SelectionEventArgs2.SelectionAction Selection;

    public SelectionEventArgs2(SelectionEventArgs2.SelectionAction selection)
    {
        this.Selection = selection;
    } 

    /// <summary>
    /// What ended a selection: the item was set without a click, or the picker popup was closed.
    /// </summary>
    public enum SelectionAction
    {
        Closed,
        NoneClicked,
    }
}
