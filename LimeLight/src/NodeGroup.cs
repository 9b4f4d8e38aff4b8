/*
 * Named group of CueEntry2 items; counts and maxima cover each entry's own index plus its indices,
 * and FindMaxValue returns -1 when empty.
 */
using System.Collections;

public sealed class NodeGroup
{
	public string Name;
	public int Level;
	public ArrayList Entries = new ArrayList();

	public NodeGroup()
	{
	}

	public int CountEntries()
	{
		// E.g. entries with 3 and 0 indices count 5.
		int count = 0;
		foreach (CueEntry2 entry in Entries)
		{
			count++;
			count += entry.indices.Count;
		}
		return count;
	}

	public int FindMaxValue()
	{
		int max = -1;
		foreach (CueEntry2 entry in Entries)
		{
			if (entry.index > max)
				max = entry.index;
			foreach (int value in entry.indices)
			{
				if (value > max)
					max = value;
			}
		}
		return max;
	}

	public override string ToString()
	{
		return Name;
	}
}
