/*
 * Checks a remote text listing for a newer build on a background STA thread and, if the user
 * agrees, downloads it to a path the user picks. CheckForUpdate reads the response line by line
 * until a marker line, takes the next line as a version, and compares it with the running
 * assembly's version. askUser continues reading the same stream for a download name and a
 * multi-line details block before asking the user. DownloadUpdateFile buffers the whole response
 * in memory and writes it in one call.
 */
using System;
using System.Windows.Forms;
using LimeLight;
using System.Threading;
using System.Net;
using System.Reflection;
using System.IO;

public static class UpdateChecker
{
    public static void StartCheck()
    {
        // The thread is created before it starts because SetApartmentState works only on an
        // unstarted thread, and StartWith then reuses this Thread. STA is needed for the
        // OpenFileDialog shown later on this thread.
        ThreadWorker checkForV = new ThreadWorker(new ThreadStart(CheckForUpdate), "checkForVersion");

        checkForV.CreateThread();

        // set windows apartment state
        checkForV.Thread.SetApartmentState(ApartmentState.STA);
        checkForV.Start();
    }

    public static void CheckForUpdate()
    {
        try
        {
        WebRequest requestUpdates = WebRequest.Create(StringDecoder.DecryptString(-580200228));
        // A stalled server ends the check with a WebException after 30000 ms.
        requestUpdates.Timeout = 30000;
        WebResponse responceUpdates = requestUpdates.GetResponse();

        using (StreamReader respStreamReader = new StreamReader(responceUpdates.GetResponseStream()))
        {
        while (!respStreamReader.EndOfStream)
        {
            String key = respStreamReader.ReadLine();
            // Each line is upper-cased before it is compared with the marker. The line after a
            // match holds the version, with a decoded substring removed before parsing.
            if (key.ToUpper() == StringDecoder.DecryptString(-580200304))
            {
                String VersionString = respStreamReader.ReadLine();
                VersionString = VersionString.Replace(StringDecoder.DecryptString(-580200285), String.Empty);
                Version LatestVersion = null;

                try
                {
                    LatestVersion = new Version(VersionString);
                }
                catch (Exception ex)
                {
                    AppController.LogException(LogDetail.Normal, StringDecoder.DecryptString(-580200265),
                        StringDecoder.DecryptString(-580200369) + VersionString, ex);
                }

                // A version line that Version cannot parse is logged and ends the whole check, so
                // later entries are not examined.
                if (LatestVersion == null)
                {
                    return;
                }

                // Skip alpha builds for released version and vice versa.
                bool skipBuild = true;
                // Channels are told apart by major version 0. If 1.2 is running and 0.9 is listed,
                // the channels differ, skipBuild becomes false and the loop moves to the next
                // marker. If 1.3 is listed, the channel is the same and 1.3 > 1.2, so the user is
                // asked. If 1.1 is listed, the loop ends without asking.
                if (Assembly.GetExecutingAssembly().GetName().Version.Major == 0)
                {
                    if (LatestVersion.Major > 0)
                    {
                        skipBuild = false;
                    }
                }
                else
                {
                    if (LatestVersion.Major == 0)
                    {
                        skipBuild = false;
                    }
                }

                if (skipBuild)
                {
                    if (LatestVersion > Assembly.GetExecutingAssembly().GetName().Version)
                    {
                        // askUser reads on from the current stream position, so it sees only the
                        // lines after this version entry.
                        askUser(respStreamReader);
                    }
                    break;
                }
            }
        }
        }
        }
        // An address that is no URI fails the check as a network failure does.
        catch (Exception w) when (w is WebException || w is UriFormatException)
        {
            // Other exception types propagate out of the thread method. With no main window, the
            // failure is shown nowhere.
            if (FormManager.GetMainWindow() != null)
            {
                FormManager.GetMainWindow().ShowError(StringDecoder.DecryptString(-580200324) + w.Message);
            }
        }
    }

    private static void askUser(StreamReader respStreamReader)
    {
        String DLURL = String.Empty;
        String details = String.Empty;

        // The details block runs until the marker line or the end of the stream, and scanning
        // stops after it. A download-name line is therefore seen only if it comes before the
        // details.
        while (!respStreamReader.EndOfStream)
        {
            String s = respStreamReader.ReadLine();
            if (s.StartsWith(StringDecoder.DecryptString(-580200424)))
            {
                DLURL = s.Replace(StringDecoder.DecryptString(-580200405), String.Empty);
            }

            if (s.StartsWith(StringDecoder.DecryptString(-580200387)))
            {
                details = s.Replace(StringDecoder.DecryptString(-580200387), String.Empty);
                while ((s = respStreamReader.ReadLine()) != null && s != StringDecoder.DecryptString(-580200304))
                {
                    details = details + Environment.NewLine + s;
                }
                break;
            }
        }
        String updateMessage = StringDecoder.DecryptString(-580198450) + Environment.NewLine + details + Environment.NewLine +
            StringDecoder.DecryptString(-580198526);

        if (MessageBox.Show(updateMessage, StringDecoder.DecryptString(-580198496)
            , MessageBoxButtons.YesNo, MessageBoxIcon.Question)
            == DialogResult.Yes)
        {
            DownloadUpdateFile(DLURL);
        }
    }

    private static void DownloadUpdateFile(string FileName)
    { 
        try {
            byte[] buf = null;
            byte[] temp = new byte[4 * 1024 + 1];
            String fileLocation = GetSavedFileInformation(FileName);
            // Cancelling the destination prompt returns before any request is made.
            if (fileLocation == String.Empty)
            {
                return;
            }

            // The base address depends on whether the running build has major version 0, and the
            // name from the listing is appended to it.
            String address = Assembly.GetExecutingAssembly().GetName().Version.Major == 0 ? 
                StringDecoder.DecryptString(-580198568) : StringDecoder.DecryptString(-580198569);

            WebRequest req = WebRequest.Create(StringDecoder.DecryptString(-580198548) + address + FileName);

            WebResponse resp = req.GetResponse();
            using (System.IO.Stream respStream = resp.GetResponseStream())
            {
                MemoryStream memStream = new MemoryStream();
                try
                {
                    int count = 0;
                    do
                    {
                        // Reads in chunks of 4097 bytes. A Read returning 0 ends the loop after
                        // writing zero bytes.
                        count = respStream.Read(temp, 0, temp.Length);
                        memStream.Write(temp, 0, count);
                    } while (count > 0);

                    buf = memStream.ToArray();
                    // Nothing is written until the whole response is in memory, so a failed
                    // download creates no file. WriteAllBytes replaces an existing file, and only
                    // WebException is reported to the user.
                    File.WriteAllBytes(fileLocation, buf);
                }
                finally
                {
                    memStream.Dispose();
                }
            }
        }
        catch (WebException ex)
        {
            MessageBox.Show(StringDecoder.DecryptString(-580198626) + ex.Message, StringDecoder.DecryptString(-580198777));
        }
    }

    /// <summary>
    /// Get saved file name from user.
    /// </summary>
    /// <param name="FileName">Default value for the file dialog box.</param>
    /// <returns>If user provides a valid file name, returns a String with full path to file,
    /// else returns String.Empty.</returns>
    private static string GetSavedFileInformation(string FileName)
    { 
        // An open dialog is used with CheckFileExists set to false so that a new name can be
        // entered. Choosing an existing file needs a second OK, and declining that reopens the
        // dialog. Cancelling returns String.Empty.
        OpenFileDialog SFD = new OpenFileDialog();
        SFD.Title = StringDecoder.DecryptString(-580198749);
        SFD.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        SFD.FileName = FileName;
        SFD.ValidateNames = true;
        SFD.CheckFileExists = false;
        SFD.CheckPathExists = true;

        while (SFD.ShowDialog() == DialogResult.OK)
        {
            String FilePath = SFD.FileName;
            if (!File.Exists(FilePath))
            {
                return FilePath;
            }
            else
            {
                if (MessageBox.Show(StringDecoder.DecryptString(-580196030) + FilePath + StringDecoder.DecryptString(-580198811)
                    , StringDecoder.DecryptString(-580198870), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    return FilePath;
                }
            }
        }
        return String.Empty;
    }
}
