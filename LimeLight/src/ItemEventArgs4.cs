/*
 * Event data that carries one ByteMessage, returned unchanged by GetItem.
 */
using System;

public sealed class ItemEventArgs4 : EventArgs
{
	private ByteMessage item;

	public ItemEventArgs4(ByteMessage item)
	{
		this.item = item;
	}

	public ByteMessage GetItem()
	{
		return this.item;
	}
}
