/*
 * Tree node tying an owner object and a data block to an index, with links to a parent and to a
 * reference node. The constructor rejects a null owner, a null source or a negative index. The
 * internal setters change the index and the links later without any checks.
 */
using System;

public sealed class HierarchyNode
{
	private object owner;
	private int index;
	private IDataBlock source;
	private HierarchyNode parent;
	private HierarchyNode reference;
	internal object GetOwner()
	{
		return this.owner;
	}
	public int GetIndex()
	{
		return this.index;
	}
	public int GetRelativeIndex()
	{
		HierarchyNode node = this.GetReference();
		if (node == null)
		{
			return this.GetIndex();
		}
		// Index counted from the reference node: with index 7 and a reference at index 3 this
		// returns 4. With no reference it returns the absolute index.
		return this.GetIndex() - node.GetIndex();
	}
	public IDataBlock GetSource()
	{
		return this.source;
	}
	internal HierarchyNode GetParent()
	{
		return this.parent;
	}
	internal HierarchyNode GetReference()
	{
		return this.reference;
	}
	internal void SetIndex(int value)
	{
		this.index = value;
	}
	internal void SetParent(HierarchyNode value)
	{
		this.parent = value;
	}
	internal void SetReference(HierarchyNode value)
	{
		this.reference = value;
	}
	internal HierarchyNode(object owner, int index, IDataBlock source)
	{
		if (owner == null)
		{
			throw new ArgumentNullException(StringDecoder.DecryptString(-580206422));
		}
		if (index < 0)
		{
			throw new ArgumentOutOfRangeException(StringDecoder.DecryptString(-580206402), index, StringDecoder.DecryptString(-580206518));
		}
		if (source == null)
		{
			throw new ArgumentNullException(StringDecoder.DecryptString(-580206473));
		}
		this.owner = owner;
		this.index = index;
		this.source = source;
	}
}
