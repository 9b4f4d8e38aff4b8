/*
 * Talks to a USB device through mpusbapi.dll. The constructor opens a write pipe and a read pipe
 * for one device instance, then starts a ThreadWorker that polls the read pipe. Each complete
 * two-byte read is raised to dataReceived handlers as an ItemEventArgs3 built from the two bytes.
 * Handlers are added and removed under the instance lock. The finalizer signals the worker to stop
 * and closes both pipes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

public sealed class UsbDevice
{
    [DllImport ( "mpusbapi.dll", EntryPoint = "_MPUSBGetDLLVersion")]
    private static extern  uint MPUSBGetDLLVersion();

    [DllImport ( "mpusbapi.dll", EntryPoint = "_MPUSBGetDeviceCount")]
    private static extern  uint MPUSBGetDeviceCount(  string _Vid_Pid);

    [DllImport ( "mpusbapi.dll", EntryPoint = "_MPUSBOpen")]
    private static extern unsafe void* MPUSBOpen(  uint _DevNum,   string _Vid_Pid,   string _Pipe,   uint _Dir,   uint _Flags);

    [DllImport ( "mpusbapi.dll", EntryPoint = "_MPUSBRead")]
    private static extern unsafe uint MPUSBRead(  void* _Handle,  void* _pData,   uint _dwLen, uint* _pLength,   uint _dwMilliseconds);

    [DllImport ( "mpusbapi.dll", EntryPoint = "_MPUSBWrite")]
    private static extern unsafe uint MPUSBWrite(  void* _Handle,  void*   _pData,   uint _dwLen, uint* _pLength,   uint _dwMilliseconds);

    [DllImport ( "mpusbapi.dll", EntryPoint = "_MPUSBReadInt")]
    private static extern unsafe uint MPUSBReadInt(  void* _Handle,   uint _dwLen, uint* _pLength,   uint _dwMilliseconds);

    [DllImport ( "mpusbapi.dll", EntryPoint = "_MPUSBClose")]
    private static extern unsafe  bool MPUSBClose(  void* _Handle);
    /// <summary>
    /// Native handles returned by MPUSBOpen; a failed open is recognised by comparing against
    /// invalidHandle.
    /// </summary>
    private unsafe void* writeHandle;
    private unsafe void* readHandle;
    private bool isOpen;
    private int vendorId;
    private int productId;
    private string vidPid;
    private string outPipe;
    private string inPipe;
    /// <summary>
    /// Sentinel equal to a pointer value of -1, with all bits set.
    /// </summary>
    private unsafe void* invalidHandle;
    /// <summary>
    /// Device number passed to MPUSBOpen, cast down from the constructor's long.
    /// </summary>
    private uint instance;

    private ThreadWorker worker;
    private EventHandler dataReceived;

    /// <summary>
    /// The ids are set directly, so vidPid starts from a stored string and is rebuilt only by the
    /// setters. Both pipes use the same stored name, with direction 0 for writing and 1 for
    /// reading. Pipes are opened before the worker starts, so the loop reads handles already
    /// assigned.
    /// </summary>
    public unsafe UsbDevice(long _instance)
    {
        this.vendorId = 1240;
        this.productId = 257;
        this.vidPid = StringDecoder.DecryptString(-580242721);
        this.outPipe = StringDecoder.DecryptString(-580236233);
        this.inPipe = StringDecoder.DecryptString(-580236233);
        this.invalidHandle = (void*) (-1);
        this.instance = (uint) _instance;
        this.worker = new ThreadWorker ( new ThreadStart ( this.ReadLoop), this.ToString() + StringDecoder.DecryptString(-580236588));
        this.OpenPipes ();
        this.worker.Start ();
    }

    /// <summary>
    /// Synchronized locks on this instance, so adding and removing handlers never interleave.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddDataReceived(EventHandler _handler)
    {
        this.dataReceived += _handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveDataReceived(EventHandler _handler)
    {
        this.dataReceived -= _handler;
    }

    /// <summary>
    /// Runs only when the garbage collector finalizes the object; closing earlier needs an explicit
    /// ClosePipes call.
    /// </summary>
    ~UsbDevice()
    {
        this.worker.SignalStop ();
        this.ClosePipes ();
    }

    private void BuildDeviceKey()
    {
        // Joins a stored prefix, vendorId in a stored number format, a stored separator, then
        // productId in the same format. Changing an id does not reopen the pipes; that needs
        // ClosePipes and then OpenPipes.
        this.vidPid = StringDecoder.DecryptString(-580242489) + this.vendorId.ToString(StringDecoder.DecryptString(-580242697)) + StringDecoder.DecryptString(-580242477) + this.productId.ToString(StringDecoder.DecryptString(-580242697));
    }

    public string GetDeviceKey()
    {
        return this.vidPid;
    }

    public void SetVendorId(int _vid)
    {
        this.vendorId = _vid;
        this.BuildDeviceKey ();
    }

    public int GetVendorId()
    {
        return this.vendorId;
    }

    public void SetProductId(int _pid)
    {
        this.productId = _pid;
        this.BuildDeviceKey ();
    }

    public int GetProductId()
    {
        return this.productId;
    }

    public unsafe void OpenPipes()
    {
        this.writeHandle = MPUSBOpen(this.instance, this.vidPid, this.outPipe, 0u, 0u);
        this.readHandle = MPUSBOpen(this.instance, this.vidPid, this.inPipe, 1u, 0u);
        // If only one handle is invalid, isOpen stays false, but the valid handle is still stored.
        if (this.writeHandle != this.invalidHandle && this.readHandle != this.invalidHandle)
            this.isOpen = true;
    }

    public unsafe void ClosePipes()
    {
        // Closes both handles without checking them and always clears isOpen.
        MPUSBClose(this.writeHandle);
        MPUSBClose(this.readHandle);
        this.isOpen = false;
    }

    private unsafe void ReadLoop()
    {
        uint pLength;
        // A two-byte stack buffer reused for every read.
        byte* buffer = stackalloc byte[2];
        this.worker.RecordThreadId ();
        // WaitWhilePaused blocks while the worker is paused, and the loop ends once termination is
        // signalled.
        while (this.worker.WaitWhilePaused () != ThreadWorker.WaitResult.TerminationSignaled) {
            uint dwMilliseconds = 1000u;
            // The event fires only when the read returns 1 with exactly 2 bytes within the 1000 ms
            // timeout. Handlers run on the worker thread, not the UI thread.
            if ( MPUSBRead ( this.readHandle, buffer, 2u, &pLength, dwMilliseconds) == 1u && pLength == 2u && this.dataReceived != null)
                this.dataReceived ( ( object) this, ( EventArgs) new ItemEventArgs3 ( (TreeItem) buffer[0], buffer[1]));
            // The 100 ms pause limits polling to about ten reads per second when reads return
            // immediately.
            Thread.Sleep (100);
        }
        // Tells the worker the loop has exited.
        this.worker.MarkFinished ();
    }

    /// <summary>
    /// Returns false without touching the device when the pipes are not open, and otherwise true
    /// only when MPUSBWrite returns 1. The written byte count is not checked.
    /// </summary>
    private unsafe bool WriteData(byte* _data,  uint _length)
    {
        uint dwMilliseconds = 1000u;
        if (!this.isOpen)
            return false;
        uint pLength;
        return MPUSBWrite(this.writeHandle, _data, _length, &pLength, dwMilliseconds) == 1u;
    }

    public uint GetLibraryVersion()
    {
        return MPUSBGetDLLVersion();
    }

    public uint GetDeviceCount()
    {
        // Counts attached devices that match the current device key.
        return MPUSBGetDeviceCount(this.vidPid);
    }

    public bool IsOpen()
    {
        return this.isOpen;
    }
}
