using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using System.Timers;
using Sanford.Threading;

using LimeLight.GUI;
using LimeLight.LLDataStructure;
using LimeLight.LLOutputManager;


namespace LimeLight.LLShapeGen
{
	#region public classes

	/// <summary>
	/// Actions that can be performed on a shape genorator output
	/// </summary>
	public enum __Action
	{
		/// <summary> Nothing happens </summary>
		DoNothing,
		/// <summary> The attribute is snapped instantly at the interval selected by the frequency</summary>
		Snap,
		/// <summary> A ramp is created over each cycle. Effect is similar to saw tooth wave</summary>
		Ramp,
		/// <summary> A logarithmic curve is formed between the start and end point. Be aware that this curve has a shall rising edge</summary>
		Log,
		/// <summary> A sinusoidal curve is formed between the start and end point.</summary>
		Sinusoid,
		/// <summary> A exponential curve is formed between the start and end point. Be aware that this curve has a shall falling edge</summary>
		Exponential,
		/// <summary> The colour of the fixture rasterizes between the palletes</summary>
		ColourFade
	}
	#endregion
	/// <summary>
	/// Structure to store information about a single step of the shape genorator
	/// </summary>
	public struct ShapeStep
	{
		/// <summary> What to do when moving onto this step </summary>
		public __Action toDoOn;
		/// <summary> What to do when moving off this step </summary>
		public __Action toDoOff;
		/// <summary> The step number of this step</summary>
		public int StepNumber;
		/// <summary> 
		/// The sub step number, this lets the system know what frame of playback it is, when it is playing back between the steps
		/// </summary>
		///<remarks>
		/// If the action is sinusoidal, then a smaller number of frames is required on the shoulders of the curve.</remarks>
		public int subSn;
		/// <summary>
		/// Maximum number of frames required for any action of this step
		/// </summary>
		public int maxSubSn;
		/// <summary>
		/// First level to stored attribute value to
		/// </summary>
		public float levelX;
		/// <summary>
		/// Second level to stored attribute value to
		/// </summary>
		public float levelY;
		/// <summary>
		/// Third level to stored attribute value to
		/// </summary>
		public float levelZ;
		/// <summary>
		/// If this step is being displayed right now
		/// </summary>
		public bool IsOn;
		/// <summary>
		/// If this step is a colour pallette
		/// </summary>
		public bool isPal;
	}
}
