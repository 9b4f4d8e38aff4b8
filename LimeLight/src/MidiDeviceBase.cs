/*
 * Base for MIDI devices that adds static wrappers for the Windows multimedia midiConnect and
 * midiDisconnect calls. Any non-zero result is raised as an exception that carries the code.
 * structSize caches the marshalled size of the native header once per process.
 */
using System.Runtime.InteropServices;
using Sanford.Multimedia;

public abstract class MidiDeviceBase : Device {
	protected static readonly int structSize;

	[DllImport("winmm.dll", EntryPoint = "midiConnect")]
	private static extern int midiConnect(int source, int destination, int reserved);

	[DllImport("winmm.dll", EntryPoint = "midiDisconnect")]
	private static extern int midiDisconnect(int source, int destination, int reserved);

	static MidiDeviceBase() {
		structSize = Marshal.SizeOf(typeof(NativeHeader));
	}

	public MidiDeviceBase(int deviceId) : base(deviceId) {
	}

	public static void Connect(int source, int destination) {
		// The third argument is reserved and must be 0.
		int result = midiConnect(source, destination, 0);
		if (result != 0) {
			throw new MidiDeviceErrorException(result);
		}
	}

	public static void Disconnect(int source, int destination) {
		int result = midiDisconnect(source, destination, 0);
		if (result != 0) {
			throw new MidiDeviceErrorException(result);
		}
	}
}
