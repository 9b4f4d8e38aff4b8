using System.Windows.Forms;
using System.Xml.Serialization;

/// <summary>
/// Exception that carries an extra label next to its message.
/// </summary>
public sealed class MessageBase : ProcessingException
{
	public string Label;
	public MessageBase( string b, string c ) : base( b ) {
		Label = c;
	}
}
