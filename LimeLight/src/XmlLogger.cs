using System;
using System.IO;
using System.Text;
using System.Xml;
using LimeLight;

/// <summary>
/// The program's log: one XML file per logger in the logs folder, holding one element per
/// LogEntry with the attributes LogEntry(XmlNode) reads back (timestamp, detail, source, error,
/// more) and the details as text. The file stays a whole XML document after every write, since
/// each entry goes in before the closing tag. Entries finer than the level are not written, and
/// the level None stops the log.
/// </summary>
public sealed class XmlLogger
{
    private const string FilePrefix = "LimeLight_";
    private const string FileExtension = ".xml";
    private const string RootName = "log";
    private const string EntryName = "entry";
    private static readonly byte[] RootEnd = Encoding.UTF8.GetBytes("</" + RootName + ">");

    private readonly object sync = new object();
    private readonly string filePath;
    private FileStream stream;
    private long endPosition;
    private LogDetail level = LogDetail.Normal;

    public XmlLogger()
    {
        string folder = GetLogFolder();
        Directory.CreateDirectory(folder);
        string name = FilePrefix + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff");
        string path = Path.Combine(folder, name + FileExtension);
        for (int i = 1; File.Exists(path); i++)
        {
            path = Path.Combine(folder, name + "_" + i + FileExtension);
        }
        filePath = path;
        stream = new FileStream(filePath, FileMode.CreateNew, FileAccess.Write, FileShare.Read);
        byte[] head = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + Environment.NewLine + "<" + RootName + ">" + Environment.NewLine);
        stream.Write(head, 0, head.Length);
        endPosition = stream.Position;
        stream.Write(RootEnd, 0, RootEnd.Length);
        stream.Flush();
    }

    /// <summary>
    /// The folder the logs go to: the logs folder, or its default while the paths are not read yet.
    /// </summary>
    private static string GetLogFolder()
    {
        string folder = AppController.Paths.GetLogsFolder();
        if (string.IsNullOrEmpty(folder))
        {
            folder = AppController.Paths.DefaultLogsFolder();
        }
        return folder;
    }

    public void SetLevel(LogDetail detail)
    {
        lock (sync)
        {
            level = detail;
            if (level == LogDetail.None)
            {
                stream.Flush();
            }
        }
    }

    public string GetFilePath()
    {
        return filePath;
    }

    public void Write(LogEntry entry)
    {
        lock (sync)
        {
            if (level == LogDetail.None || entry.detail > level)
            {
                return;
            }
            StringBuilder text = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.ConformanceLevel = ConformanceLevel.Fragment;
            settings.OmitXmlDeclaration = true;
            using (XmlWriter writer = XmlWriter.Create(text, settings))
            {
                writer.WriteStartElement(EntryName);
                writer.WriteAttributeString("timestamp", entry.timestamp.ToString());
                writer.WriteAttributeString("detail", ((byte)entry.detail).ToString());
                writer.WriteAttributeString("source", entry.category ?? string.Empty);
                writer.WriteAttributeString("error", entry.message ?? string.Empty);
                writer.WriteAttributeString("more", entry.more ?? string.Empty);
                writer.WriteString(entry.details ?? string.Empty);
                writer.WriteEndElement();
            }
            text.Append(Environment.NewLine);
            byte[] bytes = Encoding.UTF8.GetBytes(text.ToString());
            stream.Position = endPosition;
            stream.Write(bytes, 0, bytes.Length);
            endPosition = stream.Position;
            stream.Write(RootEnd, 0, RootEnd.Length);
            stream.Flush();
        }
    }

    /// <summary>
    /// The program's check for a newer version: fetches the version report from the update
    /// address on its own thread when asked, and tells its listeners whether that worked.
    /// </summary>
    public sealed class DiagnosticReport : ReportDownloader
    {
        public DiagnosticReport()
            : base(StringDecoder.DecryptString(-580200228))
        {
        }

        /// <summary>
        /// The newest log file in the logs folder, or null when there is none.
        /// </summary>
        public static string FindLatestLogPath()
        {
            DirectoryInfo folder = new DirectoryInfo(GetLogFolder());
            if (!folder.Exists)
            {
                return null;
            }
            FileInfo latest = null;
            foreach (FileInfo file in folder.GetFiles(FilePrefix + "*" + FileExtension))
            {
                if (latest == null || file.LastWriteTimeUtc > latest.LastWriteTimeUtc)
                {
                    latest = file;
                }
            }
            return latest == null ? null : latest.FullName;
        }
    }
}
