/// <summary>
/// What an item of an ItemGroup is (ItemGroup2.Owner); ItemGroup keeps the leaves apart.
/// </summary>
public enum GroupOwner
{
	Leaf = 0,
}
