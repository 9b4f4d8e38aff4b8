using System.Collections;

/// <summary>
/// A plain list of objects.
/// </summary>
internal sealed class ObjectList : ArrayList
{
	/// <summary>Initializes a new instance of ObjectList.</summary>
	public ObjectList()
	{
	}
}
