using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LimeLight.Tests
{
    /// <summary>
    /// Starts the program once for the tests, as Program.Main does, with its application data
    /// folder and its Art-Net polls kept on this machine, as the README's start command does.
    /// Under the test host the program's start-up path is the host's own folder, so the folders
    /// are first stored in the program's settings as a user answering its folder prompts would:
    /// the ones StartFiles.targets lays out beside the test output.
    /// </summary>
    internal static class TestProgram
    {
        private static bool started;
        public static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');

        public static void Start()
        {
            if (started)
                return;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Folder, "appdata"));
            Environment.SetEnvironmentVariable("LIMELIGHT_ARTNET_TARGET", "127.0.0.1");
            string app = Folder + StringDecoder.DecryptString(-580163245);
            StoreFolder(-580196150, app + StringDecoder.DecryptString(-580194924)); // help file
            StoreFolder(-580196133, app + StringDecoder.DecryptString(-580194889)); // fixture library
            StoreFolder(-580196222, app + StringDecoder.DecryptString(-580194992)); // templates
            StoreFolder(-580196119, app + StringDecoder.DecryptString(-580195001)); // images
            StoreFolder(-580196194, app + StringDecoder.DecryptString(-580194966)); // user data
            StoreFolder(-580196180, app + StringDecoder.DecryptString(-580194950)); // time sources
            StoreFolder(-580196165, app + StringDecoder.DecryptString(-580195061)); // chases
            SettingsStore.SaveToRegistry(StoreScope.Registry);
            AppController.Initialize(null);
            AppController.InitializeTaskQueue();
            // The tests end as the program does when its main window closes: the show closed, its
            // devices shut down and its threads stopped, before the test domain goes.
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => AppController.CloseProject();
            started = true;
        }

        private static void StoreFolder(int key, string path)
        {
            SettingsStore.StoreSetting(StringDecoder.DecryptString(key), path, StoreScope.Registry, AccessLevel.Default);
        }

        /// <summary>A new show in the given mode, as File › New makes it after the file dialog.</summary>
        public static string NewShow(AccessLevel2 mode)
        {
            Start();
            string file = Path.Combine(Path.GetTempPath(), "limelight-test-" + Guid.NewGuid().ToString("N") + ".xml");
            AppController.OpenProject(file, mode);
            return file;
        }

        /// <summary>Clicks one of the program's buttons as a user's click does (they act on OnClick).</summary>
        public static void Click(Control button)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        /// <summary>A private field of one of the program's windows or controls.</summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Acts in the modal dialog that the next call opens, as its user would: ShowDialog blocks
        /// the caller, so a timer waits for the dialog. Disposing it stops the waiting.
        /// </summary>
        public static IDisposable InDialog(Action<Form> act)
        {
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog != null)
                {
                    timer.Stop();
                    act(dialog);
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>The main window, as the start builds it over the open show: the windows it opens report to it.</summary>
        public static MainForm4 MainWindow()
        {
            MainForm4 main = FormManager.GetMainWindow() ?? new MainForm4();
            main.Show();
            return main;
        }

        /// <summary>A new show, as NewShow makes it, for a test that works in the show itself.</summary>
        public static ShowData OpenShow(AccessLevel2 mode)
        {
            NewShow(mode);
            return AppController.ActiveProject();
        }
    }
}
