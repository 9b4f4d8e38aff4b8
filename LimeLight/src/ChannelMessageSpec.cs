/// <summary>
/// Holds a channel command name, two data numbers and a velocity, either given directly or parsed
/// from an underscore-separated spec string plus a level. ParseCommand maps the stored name onto a
/// Sanford ChannelCommand, and ParseSpec fills all four fields from the spec.
/// </summary>
public sealed class ChannelMessageSpec
{
    public string CommandName;
    public int FirstData;
    public int SecondData;
    public int Velocity;
    public ChannelMessageSpec(string commandName, int firstData, int secondData, int velocity)
    {
        CommandName = commandName;
        FirstData = firstData;
        SecondData = secondData;
        Velocity = velocity;
    }
    public ChannelMessageSpec(string spec, float level)
    {
        ParseSpec(spec, level);
    }
    public Sanford.Multimedia.Midi.ChannelCommand ParseCommand()
    {
        try
        {
            return (Sanford.Multimedia.Midi.ChannelCommand)System.Enum.Parse(typeof(Sanford.Multimedia.Midi.ChannelCommand), CommandName);
        }
        catch (System.Exception)
        {
            // Any name that Enum.Parse rejects, including a null or unknown one, falls back to
            // Controller because every exception is caught here.
            return Sanford.Multimedia.Midi.ChannelCommand.Controller;
        }
    }
    public void ParseSpec(string spec, float level)
    {
        string source = spec;
        string[] parts;
        char[] separators = new char[1];
        separators[0] = '_';
        parts = source.Split(separators);
        // The spec must split on '_' into exactly three parts; for example "a_b" or "a_b_c_d"
        // throws before any field is set.
        if (parts.Length != 3)
        {
            throw new System.Exception(StringDecoder.DecryptString(-580237222));
        }
        CommandName = parts[0];
        // The second part loses its first two characters and the third part its first character
        // when each starts with its decoded prefix, so only the digits reach int.TryParse.
        if (parts[1].StartsWith(StringDecoder.DecryptString(-580136248)))
        {
            parts[1] = parts[1].Substring(2);
        }
        if (parts[2].StartsWith(StringDecoder.DecryptString(-580179854)))
        {
            parts[2] = parts[2].Substring(1);
        }
        if (!int.TryParse(parts[1], out FirstData) || !int.TryParse(parts[2], out SecondData))
        {
            throw new System.Exception(StringDecoder.DecryptString(-580237222));
        }
        // Level is scaled onto 0..127 and truncated, not rounded: 0.5 gives (int)63.5 = 63, and
        // 1.0 gives 127.
        Velocity = (int)(level * 127);
    }
}
