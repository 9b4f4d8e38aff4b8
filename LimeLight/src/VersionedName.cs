using System;
using LimeLight;

/// <summary>
/// Splits an underscore separated name into its name and numeric parts.
/// </summary>
public sealed class VersionedName 
{
    public MidiInputDevice Owner;
    private string deviceName;
    public string Name;
    public int Version;
    public int Build;
    public int Revision;

    public VersionedName()
    {
    }

    /// <summary>
    /// Decodes the name and stores the respective values.
    /// </summary>
    /// <param name="deviceName">Name to decode.</param>
    /// <exception cref="Exception">if the name cannot be decoded.</exception>
    public void Parse(string deviceName)
    {
        // The raw name is kept even when decoding fails.
        this.deviceName = deviceName;
        // An empty name resets every part to zero. A null name reaches Split and ends in the
        // exception below.
        if (this.deviceName == String.Empty)
        {
            this.Name = String.Empty;
            this.Version = 0;
            this.Build = 0;
            this.Revision = 0;
            return;
        }
        try
        {
            // At least three underscore-separated parts are needed. Any parts after the third are
            // ignored.
            string[] tokens = this.deviceName.Split('_');
            string deviceIndexString = tokens[1].Replace(StringDecoder.DecryptString(-580136248), String.Empty);
            string channelIndexString = tokens[2].Replace(StringDecoder.DecryptString(-580179854), String.Empty);

            // Name is set before parsing, so a failed parse can leave a new Name with old numbers.
            this.Name = tokens[0];
            this.Version = int.Parse(deviceIndexString);
            this.Build = int.Parse(channelIndexString);
        }
        catch
        {
            // Missing parts, non-numeric text and overflow all become one plain Exception.
            throw new Exception(StringDecoder.DecryptString(-580153328));
        }
    }

    /// <summary>
    /// Returns the name as it was passed in.
    /// </summary>
    /// <returns>The undecoded name.</returns>
    public string GetRawName()
    {
        return this.deviceName;
    }
}
