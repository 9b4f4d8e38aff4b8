// Written only so that StringDecoder (LimeLight.3.cs) compiles. ComputeLicenseKey makes no key: it
// returns 0. The key of the program's string table is not part of this source, and the table
// itself is not either, so this is never reached while there is no table.
using System;

internal static class LicenseGuard
{
	internal static long ComputeLicenseKey()
	{
		return 0L;
	}
}
