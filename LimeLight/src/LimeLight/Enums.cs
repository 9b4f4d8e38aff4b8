/*
 * Logging verbosity levels and choices for starting a new show.
 */
namespace LimeLight
{
	public enum LogDetail : int
	{
		None = 0,
		Important = 1,
		Normal = 2,
		Fine = 3,
		Debug = 4,
	}

	public enum NewShowMode : int
	{
		Ask = 0,
		Busk = 1,
		Theatre = 2,
		Full = 4,
	}
}
