/*
 * Event arguments that carry one SlotInfo item, set at construction.
 */
using System;

public sealed class ItemEventArgs : EventArgs {
	public SlotInfo Item;

	public ItemEventArgs( SlotInfo item ) {
		this.Item = item;
	}
}
