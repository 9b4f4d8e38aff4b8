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
}
