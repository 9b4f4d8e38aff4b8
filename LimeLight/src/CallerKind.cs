// Written only so that StringDecoder (LimeLight.3.cs) compiles: the kinds of caller its static
// constructor records. The string table StringDecoder reads is not part of this source, so the
// value is never used to decode anything.
using System;

[Flags]
internal enum CallerKind
{
	None = 0,
	RuntimeCaller = 1,
	NoCaller = 2,
	ForeignCaller = 4,
	OwnCaller = 8,
}
