/*
 * Event data that carries a collection of items, returned unchanged by GetItems.
 */
using System;
using System.Collections;

public sealed class CollectionEventArgs2 : EventArgs
{
	private ICollection items;

	public CollectionEventArgs2(ICollection items)
	{
		this.items = items;
	}

	public ICollection GetItems()
	{
		return items;
	}
}
