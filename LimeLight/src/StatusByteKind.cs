/// <summary>
/// The first byte of a system exclusive message (TransferMessage): F0 starts a message, F7
/// continues one.
/// </summary>
public enum StatusByteKind
{
	Start = 0xF0,
	Continuation = 0xF7
}
