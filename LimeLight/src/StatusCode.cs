/*
 * Defines seven immutable instances, each packing one CommandCode into packed. The private
 * constructor means only these instances exist. Equality and hash use only the packed value,
 * ToCode casts it back, and every instance reports the SystemRealtime header.
 */
using System.ComponentModel;

using LimeLight;
using LimeLight.LLDataStructure;

#region Enums
[ImmutableObject(true)]
public sealed class StatusCode : ChannelValueBase {
	public static readonly StatusCode Alpha = new StatusCode(CommandCode.Start);
	public static readonly StatusCode Beta = new StatusCode(CommandCode.Continue);
	public static readonly StatusCode Gamma = new StatusCode(CommandCode.Stop);

	public static readonly StatusCode Delta = new StatusCode(CommandCode.Clock);
	public static readonly StatusCode Epsilon = new StatusCode(CommandCode.Tick);

	public static readonly StatusCode Zeta = new StatusCode(CommandCode.ActiveSense);
	public static readonly StatusCode Eta = new StatusCode(CommandCode.Reset);



    private StatusCode(CommandCode value) { packed = (int)value; }

    public override int GetHashCode() { return packed; }
    /// <summary>
    /// A non-StatusCode or null argument is unequal; otherwise two instances are equal when their
    /// packed codes match.
    /// </summary>
    public override bool Equals(object value) {
        if (!(value is StatusCode)) return false;
        else {
            StatusCode ei = (StatusCode)value;
            return packed == ei.packed;
        }
    }

    public CommandCode ToCode() { return (CommandCode)packed; }
    
    public override MessageKind GetHeader()
    { 
        return MessageKind.SystemRealtime;
    }
}
#endregion
