using System;

/// <summary>
/// Event arguments carrying an arbitrary object.
/// </summary>
public sealed class ObjectEventArgs : EventArgs
{
	#region Member Variables

	/// <summary>
	/// User supplied data to associate with the event.
	/// </summary>
	public object Payload;

	#endregion

	#region Constructor

	/// <summary>
	/// Initializes a new instance of the
	/// <see cref="ObjectEventArgs"/> class.
	/// </summary>
	public ObjectEventArgs()
	{
	}

	#endregion
}
