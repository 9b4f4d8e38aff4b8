using System;

#region Enum

/// <summary>
/// Event arguments carrying a status code.
/// </summary>
public sealed class MessageKindArgs : System.EventArgs
{
	/// <summary>
	/// The code set by the constructor; the only instances are the seven static ones below.
	/// </summary>
	private StatusCode m_cMidiChMsg;
	/// <summary>
	/// Specifies a Reset message.
	/// </summary>
	public static readonly MessageKindArgs Reset = new MessageKindArgs(StatusCode.Alpha);
	/// <summary>
	/// Specifies a Start message.
	/// </summary>
	public static readonly MessageKindArgs Start = new MessageKindArgs(StatusCode.Beta);
	/// <summary>
	/// Specifies a Stop message.
	/// </summary>
	public static readonly MessageKindArgs Stop = new MessageKindArgs(StatusCode.Gamma);
	/// <summary>
	/// Specifies a Pause message.
	/// </summary>
	public static readonly MessageKindArgs Pause = new MessageKindArgs(StatusCode.Delta);
	/// <summary>
	/// Specifies a Resume message.
	/// </summary>
	public static readonly MessageKindArgs Resume = new MessageKindArgs(StatusCode.Epsilon);
	/// <summary>
	/// Specifies a Record message.
	/// </summary>
	public static readonly MessageKindArgs Record = new MessageKindArgs(StatusCode.Zeta);
	/// <summary>
	/// Specifies an Idle message.
	/// </summary>
	public static readonly MessageKindArgs Idle = new MessageKindArgs(StatusCode.Eta);

	/// <summary>
	/// Initializes a new instance of the MessageKindArgs class.
	/// </summary>
	/// <param name="sm">
	/// Specifies the status the MessageKindArgs class will describe.
	/// </param>
	private MessageKindArgs(StatusCode sm)
	{
		// The constructor is private, so callers compare against the shared static instances.
		m_cMidiChMsg = sm;
	} // MessageKindArgs ()

	/// <summary>
	/// Gets the status the MessageKindArgs class describes.
	/// </summary>
	public StatusCode GetKind()
	{
		return m_cMidiChMsg;
	} // GetKind ()


} // MessageKindArgs ()
#endregion Enum
