using System.Collections.Generic;

/// <summary>
/// A named group of device controls that can be mapped.
/// </summary>
public class ControlGroup
{
    private ControlChangedEventHandler inputReceived;
    /// <summary>
    /// This is the default name until a derived class sets it; Name has no setter.
    /// </summary>
    protected string name = StringDecoder.DecryptString(-580250249);
    protected System.Collections.Generic.List<DeviceControl> mappableControls = new System.Collections.Generic.List<DeviceControl>();

    public ControlGroup() { }

    public event ControlChangedEventHandler InputReceived
    {
        // Synchronized add and remove lock on the instance, so handlers added from several threads
        // are not lost.
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        add
        {
            inputReceived += value;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        remove
        {
            inputReceived -= value;
        }
    }

    /// <summary>
    /// Send a talkback message to the device.
    /// Not guaranteed to have any effect, may be re-implemented in some derived classes.
    /// </summary>
    /// <param name="controlName">The name of the input to receive the talkback.</param>
    /// <param name="value">The numerical value to be sent back.</param>
    public virtual void SendTalkBack(string controlName, float value)
    {
        // Do nothing, only meant to be overridden.
    }

	/// <summary>
	/// Name of the group.
	/// </summary>
    public string Name
    {
        get
        {
            return name;
        }
    }

    /// <summary>
    /// The controls of this group that can be mapped.
    /// </summary>
    public System.Collections.Generic.List<DeviceControl> MappableControls
    {
        get
        {
			// Returns the list itself, so changes made by callers change the group.
			return mappableControls;
        }
    }

    /// <summary>
    /// Clears the InputReceived delegate.
    /// </summary>
    public void ClearInputReceived()
    {
        // Removes all subscribers at once, including ones added by other code.
        inputReceived = null;
    }

    protected void notifyInputReceived(ControlChangedEventArgs i)
    {
        // With no subscribers, raising the event does nothing.
        if(inputReceived != null)
        {
            inputReceived(this, i);
        }
    }

    public override string ToString()
    {
        return name;
    }
}
