/// <summary>
/// Binds an input of a device to a control.
/// </summary>
public sealed class DeviceInputBinding
{
	public ControlGroup ParentDevice;
	public string InputIdentifier;
	/// <summary>
	/// The binding ties one named input of the device to the control that handles it.
	/// </summary>
	public DeviceControl Control;

	public DeviceInputBinding(ControlGroup parentDevice, string inputIdentifier, DeviceControl control)
	{
		ParentDevice = parentDevice;
		InputIdentifier = inputIdentifier;
		Control = control;
	}
}
