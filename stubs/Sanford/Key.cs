// Stand-in for the outside Sanford C# MIDI Toolkit (Sanford.Multimedia.Key), which no package
// registry here serves: only the members LimeLight names, written from its callers (KeyCommand).
namespace Sanford.Multimedia
{
	/// <summary>
	/// The major and minor keys a key-signature message can name, from seven flats to seven sharps.
	/// </summary>
	public enum Key
	{
		CFlatMajor,
		GFlatMajor,
		DFlatMajor,
		AFlatMajor,
		EFlatMajor,
		BFlatMajor,
		FMajor,
		CMajor,
		GMajor,
		DMajor,
		AMajor,
		EMajor,
		BMajor,
		FSharpMajor,
		CSharpMajor,
		AFlatMinor,
		EFlatMinor,
		BFlatMinor,
		FMinor,
		CMinor,
		GMinor,
		DMinor,
		AMinor,
		EMinor,
		BMinor,
		FSharpMinor,
		CSharpMinor,
		GSharpMinor,
		DSharpMinor,
		ASharpMinor
	}
}
