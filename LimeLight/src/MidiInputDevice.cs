/*
 * Wraps one Windows MIDI input device, chosen by index, together with the output device that has
 * the same label, which it uses for talk-back. Incoming channel messages become a text key plus a
 * value scaled to 0 to 1, which is passed to every mappable control and then raised as an
 * input-received event. Talk-back sends are parsed from a key and a value and queued to the thread
 * pool. The output is disabled for good after a send fails with error code 6. Shutdown releases
 * both devices and also runs from the finalizer.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Sanford.Multimedia.Midi;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using LimeLight.LLDataStructure;
using ErrorEventArgs = Sanford.Multimedia.ErrorEventArgs;

#pragma warning disable 1591

[InternalMarker]
public sealed class MidiInputDevice : ControlGroup
{
    //The input device itself

    [XmlIgnore]
    [InternalMarker]
    DeviceCounter inDevice;

    /// <summary>
    /// Excluded from XML serialization like inDevice; it stays null when no output device carries
    /// the input's label.
    /// </summary>
    [XmlIgnore]
    [InternalMarker]
    MidiOutput talkBackDevice;

    //Whether it is connected or not
    [InternalMarker]
    bool connected;

    /// <summary>
    /// Stays -1 when the parameterless constructor is used, which XmlSerializer requires.
    /// </summary>
    [InternalMarker]
    int deviceID = -1;

    [DllImport("winmm.dll")]
    private static extern int midiInClose(int p0);

    bool sendDisable = false;

    public MidiInputDevice()
    {
    }

    /// <summary>
    /// An index at or beyond the device count is stored but not opened, and connected stays false,
    /// as it also does when loading fails.
    /// </summary>
    public MidiInputDevice(int id)
    {
        deviceID = id;
        if (id >= DeviceCounter.GetDeviceCount())
        {
            return;
        }

        if (loadDevice(id))
        {
            connected = true;
        }
    }


    ~MidiInputDevice()
    {
        Shutdown();
    }

    /// <summary>
    /// Input and output are closed in separate try blocks, so a failure on one does not skip the
    /// other, and all errors are dropped; this makes repeat calls from the finalizer harmless.
    /// </summary>
    public void Shutdown()
    {
        //Kill input

        try
        {
            if (inDevice != null)
            {
                inDevice.StopRecording();
                inDevice.Dispose();
            }
        }
        catch (Exception) { }
        //Kill output

        try
        {
            if (talkBackDevice != null)
            {
                talkBackDevice.Close();

                talkBackDevice.Dispose();
            }
        }
        catch (Exception) { }
        return;
    }

    private bool loadDevice(int devID)
    {
        if (devID < DeviceCounter.GetDeviceCount())
        {
            try
            {
                name = DeviceCounter.GetDeviceCaps(devID).Label;
                //Retrieve input

                try
                {
                    // If the first open throws MidiInException, midiInClose is called on handle 0
                    // and the open is tried once more; a second failure reaches the outer catch,
                    // shows a message and returns false.
                    inDevice = new DeviceCounter(devID);
                }
                catch (MidiInException)
                {
                    midiInClose(0);
                    inDevice = new DeviceCounter(devID);
                }
                inDevice.AddChannelMessageHandler(inDevice_ChannelMessageReceived);

                inDevice.Error +=
                    new EventHandler<ErrorEventArgs>(inDevice_Error);
                //Retrieve output

                for (int x = 0; x < OutputDeviceList.GetDeviceCount(); x++)
                {
                    // Talk-back uses the first output device whose label equals the input's label;
                    // without one, loading still returns true.
                    if (OutputDeviceList.GetDeviceCaps(x).Label == name)
                    {
                        talkBackDevice = new MidiOutput(x);
                        talkBackDevice.Error += new EventHandler<ErrorEventArgs>(talkBackDevice_Error);
                        break;
                    }
                }

                if (talkBackDevice != null)
                {
                    sendDisable = false;
                }

                return true;
            }

            catch (Exception er)
            {
                MessageBox.Show(er.Message, StringDecoder.DecryptString(-580237029),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        return false;
    }

    private void talkBackDevice_Error(object sender, ErrorEventArgs e)
    {
        Console.WriteLine(StringDecoder.DecryptString(-580237010), e.Error.ToString());
    }

    private void inDevice_Error(object sender, ErrorEventArgs e)
    {
        Console.WriteLine(StringDecoder.DecryptString(-580237108), e.Error.ToString());
    }

    public void StartDevice()
    {
        try
        {
            inDevice.StartRecording();
        }
        catch (Exception en)
        {
            MessageBox.Show(en.Message, StringDecoder.DecryptString(-580237029),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// The key is the command's enum name, a separator, the channel data and a second separator,
    /// then the first data byte. The second data byte is divided by 127, so 127 gives 1.0 and 64
    /// gives about 0.504, while the event carries the raw byte.
    /// </summary>
    private void inDevice_ChannelMessageReceived(object sender, PayloadEventArgs2 e)
    {
        string name = System.Enum.GetName(typeof(ChannelCommand),
                e.GetPayload().GetChannelCommand()) + StringDecoder.DecryptString(-580237086) + e.GetPayload().GetData() +
                StringDecoder.DecryptString(-580237080) + e.GetPayload().GetData1();

        foreach (DeviceControl mc in MappableControls)
        {
            mc.ProcessMessage(name, e.GetPayload().GetData2()/127.0f);
        }
        notifyInputReceived(new ControlChangedEventArgs(name, e.GetPayload().GetData2(), new ChannelMessageSpec(
            System.Enum.GetName(typeof(ChannelCommand), e.GetPayload().GetChannelCommand()),
            e.GetPayload().GetData(),
            e.GetPayload().GetData1(),
            e.GetPayload().GetData2())));
    }

    /// <summary>
    /// Returns silently when sending is disabled, there is no output device, or the key and value
    /// cannot be parsed. The send runs on the thread pool so that the caller is not blocked by the
    /// device.
    /// </summary>
    public override void SendTalkBack(string x, float obj)
    {
        if (sendDisable) return;

        if (talkBackDevice != null)
        {
            ChannelMessageSpec talkBackTobj;
            try
            {
                talkBackTobj = new ChannelMessageSpec(x, obj);
            }
            catch (Exception) { return; }
        
            try
            {
                if (talkBackDevice != null)
                {
                    ThreadPool.QueueUserWorkItem(
                        DoSend, talkBackTobj);
                }
            }
            catch (ControlException c)
            {
                Shutdown();
                throw c;
            }
            catch (ObjectDisposedException)
            {
                talkBackDevice = null;
            }
        }
    }

    private void DoSend(object b)
    {
        // Checked again because sending may have been disabled between queueing and running.
        if (sendDisable) return;

        try
        {
            ChannelMessageSpec talkBackTobj = b as ChannelMessageSpec;

            talkBackDevice.Send(
                    new ChannelMessageValue(talkBackTobj.ParseCommand(),
                        talkBackTobj.FirstData, talkBackTobj.SecondData,
                        talkBackTobj.Velocity));
        }
        catch (ControlException sx)
        {
            // Only error code 6 disables sending, shows a warning and shuts the device down; other
            // ControlException codes are caught and ignored.
            if (sx.ErrorCode == 6)
            {
                sendDisable = true;
                MessageBox.Show(
                    StringDecoder.DecryptString(-580237057), StringDecoder.DecryptString(-580237138), 
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Shutdown();
            }
        }
        catch (ObjectDisposedException)
        {
        }
    }

    
    public bool IsConnected
    {
        get { return this.connected; }
    }

    public override string ToString()
    {
        return StringDecoder.DecryptString(-580237234) + this.name;
    }

    /// <summary>
    /// The index passed to the constructor, even when it could not be opened, or -1.
    /// </summary>
    public int DevID
    {
        get { return deviceID; }
    }
}
