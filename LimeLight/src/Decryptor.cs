// Written only so that StringDecoder (LimeLight.3.cs) compiles. Decrypt decodes nothing: it throws
// NotSupportedException, because the cipher of the program's string table is not part of this
// source. It is never reached while there is no table.
using System;

internal static class Decryptor
{
	internal static byte[] Decrypt(byte[] key, byte[] data)
	{
		throw new NotSupportedException("The cipher of the string table is not part of this source.");
	}
}
