/*
 * Event data that carries a collection of changed cuesets, handed in at construction and returned
 * as the same reference by GetItems.
 */
using System;
using System.Collections.Generic;

public sealed class CollectionEventArgs : EventArgs
{
    public CollectionEventArgs(System.Collections.ICollection changedCuesets)
    {
        ChangedCuesetCollection = changedCuesets;
    }

    private System.Collections.ICollection ChangedCuesetCollection = null;
    public System.Collections.ICollection GetItems()
    {
        return ChangedCuesetCollection;
    }
}
