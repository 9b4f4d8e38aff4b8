/*
 * Event data carrying an item, a TreeGridRow change kind and an index, each set once by the
 * constructor and exposed through getters.
 */
using System;

public sealed class ItemChangedEventArgs2 : EventArgs
{
	private object item;
	private TreeGridRow changeKind;
	private int index;

	public ItemChangedEventArgs2(object item, TreeGridRow changeKind, int index)
	{
		this.item = item;
		this.changeKind = changeKind;
		this.index = index;
	}

	public object GetItem()
	{
		return item;
	}

	public TreeGridRow GetChangeKind()
	{
		return changeKind;
	}

	public int GetIndex()
	{
		return index;
	}
}
