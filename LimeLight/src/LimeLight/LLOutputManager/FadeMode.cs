using LimeLight.LLOutputManager;
using LimeLight.GUI;

namespace LimeLight.LLOutputManager
{
	#region public classes

	/// <summary>
	/// State of levels after which the attribute of the fixture will display as fade or snap. Note: Linear mode is always treated like a fade mode
	/// </summary>
	public enum FadeMode
	{
		/// <summary> The fixture attribute will show as a fade</summary>
		Fade,
		/// <summary> The fixture attribute will show as a snap</summary>
		Snap
	}
	#endregion

}
