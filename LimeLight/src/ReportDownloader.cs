using System;
using System.Net;
using System.Threading;

/// <summary>
/// Fetches a text report from an address on a thread of its own each time Regenerate is called,
/// and hands the outcome to its result handlers: whether it worked, and the text it got.
/// </summary>
public class ReportDownloader
{
    /// <summary>
    /// The report's title.
    /// </summary>
    protected string ltc = string.Empty;

    private readonly string address;
    private ResultHandler resultHandlers;

    public ReportDownloader()
        : this(null)
    {
    }

    public ReportDownloader(string address)
    {
        this.address = address;
    }

    public void AddResultHandler(ResultHandler handler)
    {
        lock (this)
        {
            resultHandlers += handler;
        }
    }

    /// <summary>
    /// Starts fetching the report again.
    /// </summary>
    public void Regenerate()
    {
        Thread thread = new Thread(new ThreadStart(Download));
        thread.IsBackground = true;
        thread.Name = GetType().Name;
        thread.Start();
    }

    private void Download()
    {
        bool success = false;
        string text = null;
        try
        {
            if (!string.IsNullOrEmpty(address))
            {
                using (WebClient client = new WebClient())
                {
                    text = client.DownloadString(address);
                }
                success = true;
            }
        }
        catch (WebException e)
        {
            AppController.LogMessage(LimeLight.LogDetail.Normal, this, e.Message);
        }
        catch (UriFormatException e)
        {
            AppController.LogMessage(LimeLight.LogDetail.Normal, this, e.Message);
        }
        catch (NotSupportedException e)
        {
            AppController.LogMessage(LimeLight.LogDetail.Normal, this, e.Message);
        }
        ResultHandler handlers;
        lock (this)
        {
            handlers = resultHandlers;
        }
        if (handlers != null)
        {
            handlers(this, new ResultEventArgs(success, text));
        }
    }

    public delegate void ResultHandler(object sender, ResultEventArgs e);

    public sealed class ResultEventArgs : EventArgs
    {
        public readonly bool Success;
        public readonly string Text;

        public ResultEventArgs(bool success, string text)
        {
            Success = success;
            Text = text;
        }
    }
}
