/*
 * Three-way answer choice: Ask, Yes or No, numbered zero to two.
 */
namespace LimeLight.GUI
{
	public enum DaigAction : int
	{
		Ask = 0,
		Yes = 1,
		No = 2,
	}
}
