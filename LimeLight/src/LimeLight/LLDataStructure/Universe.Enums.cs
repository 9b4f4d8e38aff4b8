namespace LimeLight.LLDataStructure
{
	public partial class Universe
	{
		/// <summary>
		/// Whether a universe allocates its own channel array. An interface that points the
		/// channels at its own buffer with SetLevelPointerBlock (Art-Net, DMX512) allocates none.
		/// </summary>
		public enum AllocMode
		{
			/// <summary> No array; every channel is pointed elsewhere with SetLevelPointerBlock. </summary>
			No = 0,
			/// <summary> One byte per channel. </summary>
			Yes = 1,
			/// <summary> One byte per channel after a shared zero byte (pZero). </summary>
			YesWithZero = 2,
			/// <summary> Art-Net universes, which read from the node's own buffer. </summary>
			DMX512 = No,
			/// <summary> The UDP DMX universe, which keeps its levels in its own array. </summary>
			subnet512 = Yes,
			/// <summary>
			/// The empty universe that stands in for an id no interface provides; the output still
			/// writes to it.
			/// </summary>
			settingUniNoStateChange = Yes,
			/// <summary> The placeholder universe of the fixture manager's universe list. </summary>
			Unassigned = Yes,
		}

		/// <summary>
		/// Who drives a channel. A write goes through only when its caller is the channel's
		/// controller; the desk writes as FreeChannel, which is also what Internal hands the
		/// channel back to.
		/// </summary>
		public enum ControlSource
		{
			FreeChannel = 0,
			Internal = FreeChannel,
			External = 1,
		}
	}
}
