using System.Collections;

/// <summary>
/// Defines a named group of items.
/// </summary>
public sealed class ItemGroup
{
	#region Fields
	/// <summary>The source of the group</summary>
	public ItemGroupSource Source;
	/// <summary>Name of the group</summary>
	public string name;
	/// <summary>Description of the group</summary>
	public string description;
	/// <summary>Path of the group</summary>
	public string path;
	/// <summary>States whether the group is enabled.</summary>
	public bool isEnabled;
	/// <summary>Scale of the group</summary>
	public float scale = 1f;
	/// <summary>Level of the group</summary>
	public int level;
	/// <summary>All items of the group</summary>
	public ArrayList allItems;
	/// <summary>The leaf items of the group</summary>
	private ArrayList leaves = new ArrayList();
	#endregion

	#region Initializer
	/// <summary>Initializes a new instance of ItemGroup.</summary>
	public ItemGroup()
	{
	}
	#endregion

	#region Methods
	/// <summary>Gets the number of leaf items.</summary>
	/// <returns></returns>
	public int GetLeafCount()
	{
		return leaves.Count;
	}
	/// <summary>Gets the leaf item at the given index.</summary>
	/// <param name="index">The index.</param>
	/// <returns></returns>
	public ItemGroup2 GetLeaf(int index)
	{
		return (ItemGroup2)leaves[index];
	}
	/// <summary>ToString override</summary>
	/// <returns></returns>
	public override string ToString()
	{
		return name;
	}
	/// <summary>Adds an item to the group.</summary>
	/// <param name="item">The item.</param>
	public void AddItem(ItemGroup2 item)
	{
		// allItems has no initializer, so it must be assigned before the first AddItem.
		allItems.Add(item);

		// Only items whose Owner is GroupOwner.Leaf are also kept in the leaf list that GetLeaf reads.
		if (item.Owner == GroupOwner.Leaf)
			leaves.Add(item);
	}
	#endregion
}
