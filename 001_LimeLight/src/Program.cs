using System;
using System.Windows.Forms;

/// <summary>
/// The start: the program's services, then the startup dialog, which opens or creates a show (or
/// asks for the fixture editor alone), then the main window over the open show.
/// </summary>
internal static class Program
{
    [STAThread]
    private static void Main()
    {
        AppController.Initialize(null);
        AppController.InitializeTaskQueue();
        StartupDialog.__Result result = StartupDialog.ShowStartup();
        if (result == StartupDialog.__Result.FixtureEditor)
            Application.Run(new FixtureEditorForm2());
        else if (result != StartupDialog.__Result.None)
            Application.Run(new MainForm4());
    }
}
