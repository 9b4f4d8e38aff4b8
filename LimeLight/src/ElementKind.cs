/// <summary>
/// The value type of a device parameter (ElementInfo.Type, Interface.GetParameters).
/// </summary>
public enum ElementKind
{
	Integer = 0,
}
