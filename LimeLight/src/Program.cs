using System;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// The start: the program's services, then the startup dialog, which opens or creates a show (or
/// asks for the fixture editor alone), then the main window over the open show ("workspace" as
/// the first argument: the window of work panels, MainForm6, instead, whose closing closes the
/// show as the main window's does). Closed by its close box the startup dialog opens nothing; then,
/// and when the fixture editor closes, the threads the services started are stopped as the main
/// window's closing stops them.
/// </summary>
internal static class Program
{
    [STAThread]
    private static void Main(string[] args)
    {
        Application.ThreadException += new ThreadExceptionEventHandler(OnThreadException);
        AppController.Initialize(null);
        AppController.InitializeTaskQueue();
        StartupDialog.__Result result = StartupDialog.ShowStartup();
        if (result == StartupDialog.__Result.None || result == StartupDialog.__Result.FixtureEditor)
        {
            if (result == StartupDialog.__Result.FixtureEditor)
                Application.Run(new FixtureEditorForm2());
            AppController.StopThreads();
        }
        else if (args.Length > 0 && args[0] == "workspace")
        {
            Application.Run(new MainForm6());
            AppController.CloseProject();
        }
        else
            Application.Run(new MainForm4());
    }

    /// <summary>
    /// What the .NET Framework does with an exception on the UI thread when no handler is set
    /// (Mono ends the program instead): its dialog, where Continue (Mono: Ignore) goes on and Quit
    /// (Abort) ends.
    /// </summary>
    private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
    {
        using (ThreadExceptionDialog dialog = new ThreadExceptionDialog(e.Exception))
        {
            if (dialog.ShowDialog() == DialogResult.Abort)
            {
                Application.Exit();
                Environment.Exit(0);
            }
        }
    }
}
