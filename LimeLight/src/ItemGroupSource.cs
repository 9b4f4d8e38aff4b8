/// <summary>
/// The source an ItemGroup was built from (ItemGroup.Source). Nothing reads more of it than the
/// reference.
/// </summary>
public sealed class ItemGroupSource
{
}
