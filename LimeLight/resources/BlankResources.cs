// Build tool, not part of LimeLight.exe: writes the resource sets listed in BlankResources.txt as
// .resources files that Mono's ResourceReader reads. No art came with the source, so every image
// is a blank placeholder; the sets hold only the entries whose absence would stop the code (an
// image it draws or copies, a RectangleF or PointF it unboxes, an image list it indexes).
// Resources.targets compiles it with mcs and runs it with mono at build time, so the values are
// serialized by Mono itself.
//
// BlankResources.txt: "[base name]" starts a set (written to <out dir>/<base name>.resources),
// then one entry a line: "<name> <kind> <numbers...>", where kind is
//   bitmap W H [colour]   a W x H bitmap, transparent or filled with a named colour
//   icon W H              a W x H 32-bit icon, transparent
//   imagelist N W H       an ImageListStreamer of N blank W x H images
//   rectf X Y W H         a RectangleF
//   pointf X Y            a PointF
// '#' starts a comment line.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

static class BlankResources
{
    const string StreamerType = "System.Windows.Forms.ImageListStreamer, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";

    static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.Error.WriteLine("usage: BlankResources <list> <out dir>");
            return 1;
        }
        Directory.CreateDirectory(args[1]);
        ResourceWriter writer = null;
        int lineNo = 0;
        foreach (string raw in File.ReadAllLines(args[0]))
        {
            lineNo++;
            string line = raw.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
                if (writer != null) writer.Close();
                writer = new ResourceWriter(Path.Combine(args[1], line.Substring(1, line.Length - 2) + ".resources"));
                continue;
            }
            string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (writer == null || f.Length < 2)
                throw new FormatException(args[0] + ":" + lineNo + ": entry outside a set or without a kind");
            switch (f[1])
            {
                case "bitmap":
                    Bitmap bitmap = new Bitmap(Int(f[2]), Int(f[3]));
                    if (f.Length > 4)
                        using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(Color.FromName(f[4]));
                    writer.AddResource(f[0], bitmap);
                    break;
                case "icon":
                    writer.AddResource(f[0], new Icon(new MemoryStream(IconFile(Int(f[2]), Int(f[3])))));
                    break;
                case "imagelist":
                    writer.AddResourceData(f[0], StreamerType, SerializedStreamer(Int(f[2]), Int(f[3]), Int(f[4])));
                    break;
                case "rectf":
                    writer.AddResource(f[0], new RectangleF(Float(f[2]), Float(f[3]), Float(f[4]), Float(f[5])));
                    break;
                case "pointf":
                    writer.AddResource(f[0], new PointF(Float(f[2]), Float(f[3])));
                    break;
                default:
                    throw new FormatException(args[0] + ":" + lineNo + ": unknown kind " + f[1]);
            }
        }
        if (writer != null) writer.Close();
        return 0;
    }

    static int Int(string s) { return int.Parse(s, CultureInfo.InvariantCulture); }

    static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // An .ico holding one 32-bit image with all pixels transparent (alpha 0, AND mask clear).
    static byte[] IconFile(int w, int h)
    {
        int xor = w * h * 4;
        int and = ((w + 31) / 32) * 4 * h;
        MemoryStream ms = new MemoryStream();
        BinaryWriter b = new BinaryWriter(ms);
        b.Write((ushort)0); b.Write((ushort)1); b.Write((ushort)1);            // ICONDIR
        b.Write((byte)(w & 0xff)); b.Write((byte)(h & 0xff)); b.Write((byte)0); b.Write((byte)0);
        b.Write((ushort)1); b.Write((ushort)32); b.Write(40 + xor + and); b.Write(22); // ICONDIRENTRY
        b.Write(40); b.Write(w); b.Write(h * 2); b.Write((ushort)1); b.Write((ushort)32);
        b.Write(0); b.Write(xor + and); b.Write(0); b.Write(0); b.Write(0); b.Write(0); // BITMAPINFOHEADER
        b.Write(new byte[xor + and]);
        b.Flush();
        return ms.ToArray();
    }

    // The image list's "Data" in the comctl32 stream layout that ImageListStreamer reads: "MSFt",
    // then run-length coded (count, byte) pairs of an ILHEAD and a bottom-up 32-bit BMP strip, four
    // images a row. The BMP's file-size field holds the header length, which with biSizeImage gives
    // the bitmap's length; no mask bitmap follows.
    static byte[] SerializedStreamer(int count, int cx, int cy)
    {
        int rows = Math.Max(1, (count + 3) / 4);
        int width = 4 * cx, height = rows * cy, bits = width * height * 4;
        MemoryStream plain = new MemoryStream();
        BinaryWriter b = new BinaryWriter(plain);
        b.Write((byte)'I'); b.Write((byte)'L'); b.Write((ushort)0x101);
        b.Write((ushort)count); b.Write((ushort)count); b.Write((ushort)4);
        b.Write((ushort)cx); b.Write((ushort)cy); b.Write(0xFFFFFFFFu); b.Write((ushort)0x20);
        for (int i = 0; i < 4; i++) b.Write((short)-1);
        b.Write((byte)'B'); b.Write((byte)'M'); b.Write(54); b.Write(0); b.Write(54);
        b.Write(40); b.Write(width); b.Write(height); b.Write((ushort)1); b.Write((ushort)32);
        b.Write(0); b.Write(bits); b.Write(0); b.Write(0); b.Write(0); b.Write(0);
        b.Write(new byte[bits]);
        b.Flush();
        byte[] data = plain.ToArray();

        MemoryStream coded = new MemoryStream();
        coded.Write(new byte[] { (byte)'M', (byte)'S', (byte)'F', (byte)'t' }, 0, 4);
        for (int i = 0; i < data.Length; )
        {
            int run = 1;
            while (run < 255 && i + run < data.Length && data[i + run] == data[i]) run++;
            coded.WriteByte((byte)run);
            coded.WriteByte(data[i]);
            i += run;
        }

        MemoryStream serialized = new MemoryStream();
        new BinaryFormatter().Serialize(serialized, new StreamerData(coded.ToArray()));
        return serialized.ToArray();
    }

    // Serializes as an ImageListStreamer carrying only "Data", which is all its deserializing
    // constructor reads.
    [Serializable]
    sealed class StreamerData : ISerializable
    {
        readonly byte[] data;

        public StreamerData(byte[] data) { this.data = data; }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.FullTypeName = "System.Windows.Forms.ImageListStreamer";
            info.AssemblyName = "System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";
            info.AddValue("Data", data);
        }
    }
}
