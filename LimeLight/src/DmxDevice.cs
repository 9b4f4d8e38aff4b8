internal sealed partial class DmxDevice : LimeLight.LLDataStructure.Interface, IObjectArrayProvider, IPresetSource {
    private DmxDevice.DeviceModel model;
    private System.Collections.ArrayList entries;
    private VersionInfo version;
    private bool versionRequested;
    /// <summary>
    /// Two counters, write successes and failures, refreshed by GetObjects.
    /// </summary>
    private NamedIndex[] counters;
    private MpUsbDevice device;
    private long deviceId;
    private ElementInfo[] parameters;
    private System.IntPtr bufferHandle;
    private unsafe PackedRecord* buffer;
    private int bufferCount;

    /// <summary>
    /// Passes 8532 as f.
    /// </summary>
    public DmxDevice(int b, string c, long e)
        : this(b, c, e, 8532)
    {
    }

    /// <summary>
    /// Opens USB device e of product b (the model) under vendor f. Each universe's levels live in
    /// 16 records of 32 channels in one unmanaged buffer, the records the hardware update writes.
    /// </summary>
    public unsafe DmxDevice(int b, string c, long e, int f)
        : base((DmxDevice.DeviceModel) b == DmxDevice.DeviceModel.Midecon4 ? 1 : 2, c, e, LimeLight.LLDataStructure.Universe.AllocMode.No)
    {
        model = (DmxDevice.DeviceModel) b;
        interfaceType = c;
        deviceId = e;
        entries = new System.Collections.ArrayList();
        counters = new NamedIndex[2];
        counters[0].Name = "Writes";
        counters[1].Name = "Failed writes";
        InitParameters();
        // The buffer holds 16 records per universe: one universe gives 16 records, two give 32.
        bufferCount = UniverseCount * 16;
        bufferHandle = System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(PackedRecord) * bufferCount);
        buffer = (PackedRecord*) bufferHandle;
        for (var g = 0; g < bufferCount; g++)
        {
            // Each record's header is set to its index in the buffer, and every channel in it
            // starts at 0.
            buffer[g].Header = (ushort) g;
            for (var h = 0; h < 32; h++)
            {
                buffer[g].BodyField[h] = 0;
            }
        }
        for (var u = 0; u < UniverseCount; u++)
        {
            for (var g = 0; g < 16; g++)
            {
                // Block g of universe u covers channels g * 32 to g * 32 + 31 and points straight
                // into record u * 16 + g, so level writes land in the buffer that OnHardwareUpdate
                // sends; 16 blocks of 32 make 512 channels.
                Universes[u].SetLevelPointerBlock(g * 32, buffer[u * 16 + g].BodyField, 32);
            }
            Universes[u].SetupBlockFlags(16);
        }
        device = new MpUsbDevice(f, b, e, 1);
        // The device is opened at once; on success RetryConnect also reads the version.
        RetryConnect();
    }

    /// <summary>
    /// The USB product: Midecon4 (product 1) has one universe, the other model two.
    /// </summary>
    public enum DeviceModel
    {
        Midecon4 = 1,
        DualUniverse = 2,
    }

    unsafe ~DmxDevice()
    {
        buffer = null;
        // After this frees the unmanaged buffer, the level pointers handed to Universes no longer
        // refer to valid memory.
        System.Runtime.InteropServices.Marshal.FreeHGlobal(bufferHandle);
    }

    public override void Disconnect()
    {
        device.Close();
    }

    public override unsafe void OnHardwareUpdate(int b)
    {
        // Universe b owns records b * 16 to b * 16 + 15, which is records 16 to 31 for universe 1.
        // Only blocks flagged as ready are written, one record per write.
        var c = b * 16;

        for (var e = 0; e < 16; e++)
        {
            if (Universes[b].DataReadyForBlock(e) == false)
            {
                continue;
            }
            device.WriteStruct(&buffer[e + c]);
        }
    }

    public override void RetryConnect()
    {
        var b = device.Open();

        // A successful open queries the version. An invalid-password result logs and shows a
        // warning box, and other results do nothing here.
        if (b == MpUsbDevice.DriverResult.Success)
        {
            Load();
        }

        if (b == MpUsbDevice.DriverResult.ErrorInvalidPassword)
        {
            AppController.LogMessage(LimeLight.LogDetail.Important, this, "Midecon 1.5 keys are no longer supported");
            System.Windows.Forms.MessageBox.Show("Midecon 1.5 keys are no longer supported, please contact api-support@device-vendor.example", "Midecon 1.5", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
        }
    }

    public override bool IsConnected
    {
        get
        {
            return device.IsOpen();
        }
    }

    public override void Locate(bool b)
    {
        // The command byte is 2 when b is true and 1 when it is false. The one-universe model
        // takes a single byte, and the other takes a pair padded with 0.
        var c = (byte) (b ? 2 : 1);

        if (model == DmxDevice.DeviceModel.Midecon4)
        {
            device.WriteCommand(c);
            return;
        }
        device.WriteCommandPair(c, 0);
    }

    public override void StopLocate()
    {
        // Sends byte 0 in the same shape as Locate.
        if (model == DmxDevice.DeviceModel.Midecon4)
        {
            device.WriteCommand(0);
            return;
        }
        device.WriteCommandPair(0, 0);
    }

    public VersionInfo GetPreset()
    {
        return version;
    }

    private void InitParameters()
    {
        // ElementInfo entries are written through the array without new, so they are values: each
        // copy below duplicates the whole entry before its fields are changed. Entries 0 and 1
        // differ only in name, and entries 2 and 3 are the same pair with Width 3.
        parameters = new ElementInfo[4];
        parameters[0].Name = "PWM Fan";
        parameters[0].Type = ElementKind.Integer;
        parameters[0].Index = 0;
        parameters[0].Depth = 255;
        parameters[0].Weight = 4f;
        parameters[0].Scale = 1024f;
        parameters[0].Label = "Fan speed in RPM";
        parameters[0].Width = 25;
        parameters[1] = parameters[0];
        parameters[1].Name = "Fan2";
        parameters[2] = parameters[0];
        parameters[2].Name = "PWM Fan";
        parameters[2].Width = 3;
        parameters[3] = parameters[2];
        parameters[3].Name = "Fan2";
    }

    public override ElementInfo[] GetParameters()
    {
        return parameters;
    }

    public override void SetParameter(int b, int c)
    {
        if (b >= parameters.Length)
        {
            return;
        }

        // Values are clamped to 0 to 255 and stored in the entry's Height before anything is sent.
        if (c < 0)
        {
            c = 0;
        }
        else if (c > 255)
        {
            c = 255;
        }
        parameters[b].Height = c;
        var e = b;

        // Entries 0 and 1 use command 16 and entries 2 and 3 use command 32. Odd entries send c +
        // 1, which the byte cast wraps to 0 for c = 255. An index past the array has already
        // returned above without sending.
        switch (e)
        {
            case 0:
                device.WriteCommandPair(16, (byte) c);
                return;

            case 1:
                device.WriteCommandPair(16, (byte) (c + 1));
                return;

            case 2:
                device.WriteCommandPair(32, (byte) c);
                return;

            case 3:
                device.WriteCommandPair(32, (byte) (c + 1));
                return;

            default:
                return;
        }
    }

    public override string GetUniverseName(int b)
    {
        // The one-universe model has one name. The other model adds the universe number, and an
        // index past 1 gets a generic label. The string concatenation calls ToString, which
        // returns Name.
        if (model == DmxDevice.DeviceModel.Midecon4)
        {
            return this + FormatVersionSuffix();
        }
        var c = b;

        switch (c)
        {
            case 0:
                return this + " Universe 1" + FormatVersionSuffix();

            case 1:
                return this + " Universe 2" + FormatVersionSuffix();

            default:
                return this + " Extra Universe" + FormatVersionSuffix();
        }
    }

    public override string GetUniverseSysId(int b)
    {
        if (model == DmxDevice.DeviceModel.Midecon4)
        {
            return this.SysId;
        }
        // Universe 1 of the two-universe model gets SysId followed by "UNI1".
        return this.SysId + "UNI" + b.ToString();
    }

    private string FormatVersionSuffix()
    {
        // The suffix is empty until Load has sent a request. After that it reads "(Error)" when no
        // version was stored or the revision is uint.MaxValue; otherwise it shows the revision as
        // at least four hex digits, so 26 gives " (001A)".
        if (versionRequested == false)
        {
            return string.Empty;
        }
        return " (" + (version == null || version.Revision == uint.MaxValue ? "Error" : version.Revision.ToString("X4")) + ")";
    }

    public override string ToString()
    {
        return this.Name;
    }

    public void StopIdentify()
    {
        device.WriteCommandPair(254, 0);
    }

    public void Load()
    {
        // Makes up to two attempts. Each sends command 8 and polls for about one second, 100 ms
        // apart, for a reply.
        for (var b = 0; b < 2; b++)
        {
            version = null;
            device.WriteCommandPair(8, 0);
            versionRequested = true;
            var c = System.DateTime.Now;
            var e = c + new System.TimeSpan(0, 0, 0, 1, 0);
            while (true)
            {
                var f = 7u;
                var g = device.ReadResponse(ref f);
                // A reply is accepted only when f is 7 after the read and byte 0 echoes command 8.
                if (g != null && f == 7u && g[0] == 8)
                {
                    try
                    {
                        version = new VersionInfo();
                        version.Major = g[1];
                        version.Minor = g[2];
                        // Bytes 1 and 2 are the major and minor numbers. Bytes 3 to 6 form the
                        // revision in the machine's byte order, and the revision in hex also
                        // becomes the identifier.
                        version.Revision = System.BitConverter.ToUInt32(g, 3);
                        this.identifier = version.Revision.ToString("X4");
                    }
                    catch
                    {
                        // A decoding failure ends this attempt and moves on to the next.
                        break;
                    }
                    return;
                }
                if (System.DateTime.Now > e)
                {
                    // If both attempts time out, version stays null while versionRequested is
                    // true, so names show "(Error)".
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
        }
    }

    public NamedIndex[] GetObjects()
    {
        // Each call returns the counts since the previous call and resets the device's counters to
        // zero.
        counters[0].Index = device.successCount;
        device.successCount = 0;
        counters[1].Index = device.failureCount;
        device.failureCount = 0;
        return counters;
    }
}
