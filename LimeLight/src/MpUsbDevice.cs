using System;
using System.Runtime.InteropServices;


using dunit = System.UInt32;
using HANDLE = System.IntPtr;

using pWrittenBytes = System.UInt32;

/// <summary>
/// Wraps mpusbapi.dll. Each control channel keeps a write and a read handle at the same array
/// index.
/// </summary>
public sealed class MpUsbDevice
{
    /// result of driver calls
    public enum DriverResult
    {
        Success,
        Failed,
        Error,
        NotOpen,
        ErrorInvalidPassword
    }

    #region dll imports
    [DllImport("mpusbapi.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    unsafe private static extern uint _MPUSBGetDLLVersion();
    [DllImport("mpusbapi.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    unsafe private static extern uint _MPUSBGetDeviceCount(string pVID_PID);
    [DllImport("mpusbapi.dll", SetLastError = true, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
    unsafe private static extern void* _MPUSBOpen(
        uint instance, string pVID_PID, 
        string pEP, uint dwDir, uint dwReserved);
    [DllImport("mpusbapi.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    unsafe private static extern uint _MPUSBRead(void* handle,
        void* pData, uint dwLen, uint* pLength, uint dwMilliseconds);
    [DllImport("mpusbapi.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    unsafe private static extern uint _MPUSBWrite(void* handle,
        void* pData, dunit dwLen, dunit* pLength, dunit dwMilliseconds);
    [DllImport("mpusbapi.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    unsafe private static extern uint _MPUSBReadInt(void* handle,
        uint dwLen, uint* pLength, uint dwMilliseconds);
    [DllImport("mpusbapi.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    unsafe private static extern bool _MPUSBClose(void* handle);
    [DllImport("kernel32", SetLastError = true)] unsafe private static extern bool ReadFile(HANDLE hFile, void* pBuffer, int NumberOfBytesToRead, int* pNumberOfBytesRead, int Overlapped_must_be_zero);
    #endregion
    /// <summary>
    /// The driver returns -1 for a failed open.
    /// </summary>
    unsafe private void* invalidHandle = (void*)(-1);
    string myVid_Pid = string.Empty;
    string mPEPout = @"\MCHP_EP1";
    string mPEPin = @"\MCHP_EP1";
    unsafe private void*[] writeHandles;
    unsafe private void*[] readHandles;
    bool handlesOpen;
    uint dwEndpBufSize;
    int ctlHndVal;
    int baudValue = 0;
    int pktSize = 0;
    public int successCount; /// A count of all successful MPUSB writes
    public int failureCount; /// A count of all failed writes. Data retry is not implemented here

    /// <summary>
    /// Vid and Pid are stored in baudValue and pktSize. CtlHdlVal sets how many channel handle
    /// pairs are kept.
    /// </summary>
    public unsafe MpUsbDevice(int Vid, int Pid, long EpBufSize, int CtlHdlVal)
    {
        baudValue = Vid;
        pktSize = Pid;
        useViewPID();
        dwEndpBufSize = (uint)EpBufSize;
        writeHandles = new void*[CtlHdlVal];
        readHandles = new void*[CtlHdlVal];
        ctlHndVal = CtlHdlVal;
    }
    /// make sure the Vid/Pid value for the driver is up to date
    private void useViewPID(){
        // Hex with four digits, for example Vid 0x4D8 and Pid 10 give "vid_04D8&pid_000A".
        myVid_Pid = @"vid_" + baudValue.ToString("X4") +
                        @"&pid_" + pktSize.ToString("X4");
    }
    /// get the current Vid/Pid string
    public string GetDeviceName() { return myVid_Pid; }
    /// set the vendor id to use
    public void SetVendorId(int vid) { baudValue = vid;  useViewPID(); } 
    /// get vendor id
    public int GetVendorId() { return baudValue; } 
    /// set the product id to use
    public void SetProductId(int pid) { pktSize = pid; useViewPID(); } 
    /// get product id
    public int GetProductId() { return pktSize; } 
    public uint GetDllVersion() { return _MPUSBGetDLLVersion(); }  /// get a version number for the driver 
    public uint GetDeviceCount() { return _MPUSBGetDeviceCount(myVid_Pid); } 
    ///Locate out pipe for windows driver api
    private string GetPeriferalString(int oPI) 
    { 
        // The channel number is appended, so channel 1 gives "\MCHP_EP11".
        return @"\MCHP_EP1" + oPI.ToString();
    }
    /// Setup drivers for IO
    public unsafe DriverResult Open()
    {
        void* writeHandle;
        void* readHandle;
        bool tStatus = true;
        // Channels are numbered from 1 for the endpoint name, but stored from index 0.
        for (int ctlLpr = 1; ctlLpr <= ctlHndVal; ctlLpr++)
        {
            string ctlTest = GetPeriferalString(ctlLpr);
            // dwEndpBufSize is passed as the instance argument. Direction 0 opens for writing and
            // 1 for reading.
            try { writeHandle = _MPUSBOpen(dwEndpBufSize, myVid_Pid, ctlTest, 0, 0); }
            catch (Exception e1) { AppController.TryLog(this, "Unable to start the WriteHandle, driver responded with", e1.Message); return DriverResult.Error; }
            try { readHandle = _MPUSBOpen(dwEndpBufSize, myVid_Pid, ctlTest, 1, 0); }
            catch (Exception e1) { AppController.TryLog(this, "Unable to start the ReadHandle, driver responded with", e1.Message); return DriverResult.Error; }
            writeHandles[ctlLpr - 1] = writeHandle;
            readHandles[ctlLpr - 1] = readHandle;
            // Keeps opening the other channels even after one fails; the result reports Failed,
            // and handlesOpen stays false.
            if (writeHandle == invalidHandle || readHandle == invalidHandle) { tStatus = false; }
        }
        if (tStatus == true) { handlesOpen = true; return DriverResult.Success; }
        else return DriverResult.Failed;
    }

    /// close out the driver properly, for use with the full program close or feature disable
    public unsafe void Close()
    {
        // Closes every slot, including failed or never-opened ones; errors are swallowed so that
        // one bad handle does not stop the rest.
        for (int c = 0; c < ctlHndVal; c++)
        {
        	try {_MPUSBClose(writeHandles[c]); }
        	catch {}
        	try {_MPUSBClose(readHandles[c]); }
        	catch {}
        }
        handlesOpen = false;
    }

    private unsafe DriverResult SendPacket(byte* cptr, uint len, int ctlChannel)
    {
        pWrittenBytes dwBytesWritten = 0;                /// Number of bytes actually written to the endpoint  
        // A write blocks for up to one second.
        uint dwMilliseconds = 1000;                      /// Max. wait time in ms

        // Only the upper bound is checked, so callers must pass a channel of zero or more.
        if (ctlChannel >= writeHandles.Length) { return DriverResult.Failed; }

        if (handlesOpen == true)
        {
            dunit tResult;  
            void* handle = writeHandles[ctlChannel];
            /// Send the request to the endpoint
            try { tResult = _MPUSBWrite(handle, cptr, len, &dwBytesWritten, dwMilliseconds); }
            catch (System.Exception e1)
            {
                AppController.TryLog(this, "Unable to start the SendPacket, driver responded with", e1.Message);
                return DriverResult.Error;
            }
            /* Check if write was successful */
            if (tResult == 1) { successCount++;  return DriverResult.Success;  }
            else { failureCount++; return DriverResult.Failed; }
        }
        return DriverResult.NotOpen;
    }

    /// send out a single packed record
    public unsafe DriverResult WriteStruct(PackedRecord* pkt)
    {
        // Always goes out on channel 0, as sizeof(PackedRecord) raw bytes.
        return SendPacket((byte*)pkt, (uint)sizeof(PackedRecord), 0);
    }

    /// build a single word command
    public unsafe DriverResult WriteCommand(ushort command)
    {
        // The packet lives on the stack and is only valid inside this call.
        byte* tempPacket = stackalloc byte[sizeof(PackedCell)];
        PackedCell* pkt = (PackedCell*)tempPacket;
        pkt->LowWord = 128;
        pkt->HighWord = command;
        return SendPacket(tempPacket, (uint)sizeof(PackedCell), 0);
    }

    /// send out a command with two parameter bytes
    public unsafe DriverResult WriteCommandPair(byte rate, byte size)
    {
        byte* tempPacket = stackalloc byte[sizeof(PackedSlot)];
        PackedSlot* pkt = (PackedSlot*)tempPacket;
        pkt->Word = 32768;
        pkt->LowByte = rate;
        pkt->HighByte = size;
        return SendPacket(tempPacket, (uint)sizeof(PackedSlot), 0);
    }

    /// <summary>
    /// Reads one reply of up to length bytes from channel 0, waiting up to 100 ms. On success
    /// length holds the bytes read; null when nothing was read or the device is not open.
    /// </summary>
    public unsafe byte[] ReadResponse(ref uint length)
    {
        if (handlesOpen == false) { return null; }
        byte[] data = new byte[length];
        uint dwBytesRead = 0;
        uint tResult;
        try
        {
            fixed (byte* pData = data)
            {
                tResult = _MPUSBRead(readHandles[0], pData, length, &dwBytesRead, 100);
            }
        }
        catch (System.Exception e1)
        {
            AppController.TryLog(this, "Unable to read a response, driver responded with", e1.Message);
            return null;
        }
        if (tResult != 1) { return null; }
        length = dwBytesRead;
        return data;
    }

    /// ask if the connection is open
    public bool IsOpen()
    {
        return handlesOpen;
    }

    /// <summary>
    /// Pack = 1 keeps the fields tightly laid out with no padding.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private struct StringDescriptor
    {
        public uint length;
        public unsafe char* text;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private struct DeviceInterface
    {
        public uint size;
        public Guid interfaceGuid;
        public uint flags;
        public IntPtr reserved;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private struct TransferBuffers
    {
        public unsafe ulong* firstBuffer;
        public unsafe ulong* secondBuffer;
        public unsafe void* firstHandle;
        public unsafe void* secondHandle;
    }

    private struct DeviceDescriptor
    {
        public uint length;
        public Guid classGuid;
        public uint options;
        public unsafe ulong* pointer;
    }
}
