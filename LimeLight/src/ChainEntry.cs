/*
 * Records the chain of ancestor slot indices for an entry by following parentIndex links through a
 * fixture definition's slots, and logs then throws when a link loops or points past the slot list.
 * Clone copies every field, but the copy gets its own ready flag and its own index array.
 */
using System;
using System.Collections;

using LimeLight.LLDataStructure;

public sealed class ChainEntry
{
	public FixtureAttribApplier.BindingTarget itemInfo;
	public ChannelPanelControl.DataSource2 source;
	public DimmerControl owner;
	public int depth;
	public byte flags;
	public int[] indexChain;
	public string label = StringDecoder.DecryptString(-580165379);
	public DataReadyFlag readyFlag = new DataReadyFlag();
	public int parentIndex = -1;

	public void BuildIndexChain(int ownIndex, FixtureDefinition definition)
	{
		ArrayList visited = new ArrayList();

		// Climbs from this entry's parent until an index below zero, collecting ancestors nearest
		// first. For example, parentIndex 3, slot 3's parent 1 and slot 1's parent -1 gives [3,
		// 1].
		for (int index = this.parentIndex; index >= 0; index = definition.GetSlots().GetItem(index).parentIndex)
		{
			string message = string.Empty;

			// Reaching ownIndex again or repeating an index would make the climb endless, so it is
			// treated as an error.
			if (index == ownIndex || visited.Contains(index))
			{
				message = StringDecoder.DecryptString(-580241134) + ownIndex
					+ StringDecoder.DecryptString(-580241214);
			}
			else if (index >= definition.GetSlots().Count)
			{
				message = StringDecoder.DecryptString(-580241189) + index
					+ StringDecoder.DecryptString(-580241161) + ownIndex
					+ StringDecoder.DecryptString(-580241214);
			}

			if (message != string.Empty)
			{
				AppController.LogNormal(this, message);
				throw new LightingException(message);
			}

			visited.Add(index);
		}

		// An entry with no parent gets a null indexChain, not an empty array.
		if (visited.Count == 0)
		{
			this.indexChain = null;
			return;
		}

		this.indexChain = (int[])visited.ToArray(typeof(int));
	}

	public void SetItemInfo(FixtureAttribApplier.BindingTarget info)
	{
		this.itemInfo = info;
	}

	public FixtureAttribApplier.BindingTarget GetItemInfo()
	{
		return this.itemInfo;
	}

	public ChainEntry Clone()
	{
		ChainEntry copy = new ChainEntry();
		copy.label = this.label;
		copy.SetItemInfo(this.GetItemInfo());
		copy.source = this.source;
		copy.owner = this.owner;
		copy.depth = this.depth;
		copy.flags = this.flags;
		// The copy is given a new ready flag instead of sharing this entry's flag.
		copy.readyFlag = new DataReadyFlag();
		copy.parentIndex = this.parentIndex;
		if (this.indexChain != null)
		{
			// The array is cloned so that changing the copy's chain leaves this entry's chain
			// unchanged.
			copy.indexChain = (int[])this.indexChain.Clone();
		}
		return copy;
	}

	public override string ToString()
	{
		return StringDecoder.DecryptString(-580241262) + this.label;
	}
}
