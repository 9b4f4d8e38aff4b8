using System;

/// <summary>
/// Defines an exception type raised by plugins.
/// </summary>
public sealed class PluginException2 : LightingException
{
	#region Initializers
	/// <summary>Creates a new exception.</summary>
	public PluginException2()
	{
	}
	/// <summary>Creates a new exception with a specified message.</summary>
	/// <param name="message">Description of a special error message.</param>
	public PluginException2(string message)
	{
	}
	/// <summary>Creates a new exception with a specified message and inner exception.</summary>
	/// <param name="message">A message for the exception.</param>
	/// <param name="inner">An inner exception.</param>
	public PluginException2(string message, Exception inner)
	{
	}
	/// <summary>Creates a new exception from serialized data.</summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	private PluginException2(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
	}
	#endregion
}
