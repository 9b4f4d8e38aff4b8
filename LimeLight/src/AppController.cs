/*
 * AppController is a static hub that holds the application-wide state: the active ShowData
 * project, the lighting ShowController, plugin loaders, the logger, device lists and every
 * configured folder path. Initialize loads registry settings, then resolves paths, then starts the
 * logger, then reads the XML settings file, then builds plugins, the channel map and mapping-file
 * entries; later code depends on that order. Opening a project goes through CreateProject, which
 * clones a new ShowData and resets Show. FinishProjectLoad then scans interfaces, assigns universe
 * ids from the registry, attaches MIDI mappings and starts output. Saving writes a temporary copy
 * first and then copies it over the target. The nested LicenseGate collects mode flags from
 * discovered hardware during ScanDevices and checks recorded files by hashing; all this shared
 * static state is read and written without locks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Text;

using LimeLight;
using LimeLight.GUI;
using LimeLight.LLDataStructure;

// Declare the LimeLight Management Class
public static class AppController
{
    #region Constants and Fields

    // Main objects
    public static ConfigLoader Devices;
    /// <summary>
    /// The project everything else works on; it is null before the first load and after
    /// CloseProject, and HasProject, RefreshDevices and SaveProject test it before use.
    /// </summary>
    private static ShowData activeProject;
    /// <summary>
    /// Filled by ScanDevices with the serial numbers of connected NetworkDevice entries and read by
    /// LicenseGate.CheckProtectedFiles. It is only created at the end of Initialize, so a scan
    /// before that dereferences null.
    /// </summary>
    private static List<string> connectedDeviceIds;
    /// <summary>
    /// Created by the first CreateProject, reset by later ones and set back to null by
    /// CloseProject; RefreshProject calls into it without a null check.
    /// </summary>
    public static ShowController Show;                       // Lighting Subsystem
    /// <summary>
    /// Replaced with a new loader on every FinishProjectLoad, so any state held by the previous
    /// loader is dropped with each project load.
    /// </summary>
    public static TimeSourcePluginLoader Router;
    /// <summary>
    /// Stays null when the PluginLoader constructor throws ProcessingException in Initialize;
    /// startup continues after showing and logging the error.
    /// </summary>
    public static PluginLoader Bus;

    // State tracking variables
    private static bool autoSave = true;             // Whether we save the project automatically
    /// <summary>
    /// AutoSaveIfNeeded skips saving while this is true, but explicit SaveProject and
    /// SaveCurrentProject calls still write. The value lives only in memory and is not persisted.
    /// </summary>
    private static bool saveSuppressed = false;            // Whether saving is suppressed
    /// <summary>
    /// Decided only during the first OpenProjectFile of a session, from the lock file, the Alt key
    /// and the requested or cleared flags below.
    /// </summary>
    private static bool safeMode = false;            // Whether we are in safe mode
    /// <summary>
    /// Holds ThreadWorker objects added by RegisterThread; StopThreads walks it from the last entry
    /// to the first.
    /// </summary>
    private static ArrayList threads = new ArrayList();            // The collection of all the running threads
    /// <summary>
    /// Non-null only while LoadPathSettings runs, so the folder dialogs in CheckPath get an owner
    /// window during startup and none at other times.
    /// </summary>
    private static Form mainForm = null;             // Main form handle
    /// <summary>
    /// Consumed by the first OpenProjectFile, which then resets it together with safeModeCleared.
    /// </summary>
    private static bool safeModeRequested = false;            // Safe mode was requested for the next load
    /// <summary>
    /// Overrides every reason for safe mode on that first load, including a failed lock file and a
    /// held Alt key.
    /// </summary>
    private static bool safeModeCleared = false;            // Safe mode was cleared for the next load
    /// <summary>
    /// The fixture last passed to ShowPresentation; it is set to null again when the user cancels
    /// the surface-choice dialog or ClearPresentation is called.
    /// </summary>
    private static Fixture2 presentation = null;

    // Managers
    private static XmlLogger logger;
    /// <summary>
    /// Null until InitializeTaskQueue runs; QueueWork dereferences it without checking.
    /// </summary>
    public static HotKeyHandler Tasks;
    public static AttributeKeys Cache;
    /// <summary>
    /// Set by InitializeNotifier and cleared after a successful report or a dismissed failure, so a
    /// later InitializeNotifier builds a new one.
    /// </summary>
    public static XmlLogger.DiagnosticReport Notifier = null;
    /// <summary>
    /// When this form exists and is not disposed, OnReportResult hands the result to it instead of
    /// opening a NotificationForm.
    /// </summary>
    public static ProgressForm ProgressWindow = null;
    /// <summary>
    /// Null until LoadProjectFiles finds at least one file or GetProjectFiles creates an empty
    /// list; while it is null, LoadMappings and AttachSubPage return at once.
    /// </summary>
    private static List<PathListItem> mappingFiles = null;

    // Incremental Preference things
    public static List<ControlGroup> activeDevices;    // Keep track of newly discovered devices
    /// <summary>
    /// Filled by LoadChannelMap with the unit number as the key; it stays null when the channel map
    /// file does not exist.
    /// </summary>
    public static Dictionary<int, SequenceLabel> channelMap;
    /// <summary>
    /// Set together with the other folder fields in LoadPathSettings through the Paths setters.
    /// ApplyPathFlags can later reset them to their defaults.
    /// </summary>
    private static string configFilePath;  // Location for the Application Preference file
    private static string argumentsPath;
    private static string backupFolder;
    private static string scriptsFolder;
    private static string fixturesFolder;
    private static string imagesFolder;
    private static string templatesFolder;
    private static string userDataFolder;
    private static string logsFolder;
    private static string exportFolder;
    private static string documentsFolder;
    private static string projectFolder;

    // Shutdown retry count
    public static byte RetryCount = 0;

    #endregion

    #region Active Project

    /// <summary>
    /// Returns the current project without a null check, so callers get null when no project is
    /// loaded.
    /// </summary>
    public static ShowData ActiveProject()
    {
        return activeProject;
    }

    /// <summary>
    /// Only swaps the reference; the previous project gets no close or dispose call here, and no
    /// event is raised.
    /// </summary>
    public static void SetActiveProject(ShowData project)
    {
        activeProject = project;
    }

    #endregion

    #region File Management

    // Set and receive paths for required files and folders
    public static class Paths
    {
        /// <summary>
        /// Each bit picks one stored path for ApplyPathFlags; All is the OR of all ten bits
        /// (0x3FF). For example, ConfigFile | Logs equals 0x81 and resets only the settings file
        /// path and the logs folder.
        /// </summary>
        [Flags]
        public enum PathFlags
        {
            ConfigFile = 0x1,
            Arguments = 0x2,
            Scripts = 0x4,
            Fixtures = 0x8,
            Images = 0x10,
            Templates = 0x20,
            UserData = 0x40,
            Logs = 0x80,
            Export = 0x100,
            Projects = 0x200,
            All = ConfigFile | Arguments | Scripts | Fixtures | Images | Templates | UserData | Logs | Export | Projects,
        }

        /// <summary>
        /// Chooses whether CheckPath tests the candidate with Directory.Exists or File.Exists, and
        /// whether it prompts with a folder browser or a file dialog.
        /// </summary>
        public enum PathType
        {
            File = 0,
            Directory = 1,
        }

        /// <summary>
        /// For each bit that is set, the matching field is reset to its default and the same value
        /// is stored in the registry at user access level. Nothing is checked or created on disk
        /// here, so a reset folder may not exist until something else creates it.
        /// </summary>
        public static void ApplyPathFlags(PathFlags b)
        {
            if ((b & PathFlags.ConfigFile) == PathFlags.ConfigFile)
            {
                AppController.configFilePath = DefaultConfigFile();
                SettingsStore.StoreSetting(StringDecoder.DecryptString(-580155868), AppController.configFilePath, StoreScope.Registry, AccessLevel.User);
            }
            if ((b & PathFlags.Arguments) == PathFlags.Arguments)
            {
                AppController.argumentsPath = DefaultArgumentsFile();
                SettingsStore.StoreSetting(StringDecoder.DecryptString(-580155945), AppController.argumentsPath, StoreScope.Registry, AccessLevel.User);
            }
            if ((b & PathFlags.Scripts) == PathFlags.Scripts)
            {
                AppController.scriptsFolder = DefaultScriptsFolder();
                SettingsStore.StoreSetting(StringDecoder.DecryptString(-580196150), AppController.scriptsFolder, StoreScope.Registry, AccessLevel.User);
            }
            if ((b & PathFlags.Fixtures) == PathFlags.Fixtures)
            {
                AppController.fixturesFolder = DefaultFixturesFolder();
                SettingsStore.StoreSetting(StringDecoder.DecryptString(-580196133), AppController.fixturesFolder, StoreScope.Registry, AccessLevel.User);
            }
            if ((b & PathFlags.Images) == PathFlags.Images)
            {
                AppController.imagesFolder = DefaultImagesFolder();
                SettingsStore.StoreSetting(StringDecoder.DecryptString(-580196119), AppController.imagesFolder, StoreScope.Registry, AccessLevel.User);
            }
            if ((b & PathFlags.Templates) == PathFlags.Templates)
            {
                AppController.templatesFolder = DefaultTemplatesFolder();
                SettingsStore.StoreSetting(StringDecoder.DecryptString(-580196222), AppController.templatesFolder, StoreScope.Registry, AccessLevel.User);
            }
            if ((b & PathFlags.UserData) == PathFlags.UserData)
            {
                AppController.userDataFolder = DefaultUserDataFolder();
                SettingsStore.StoreSetting(StringDecoder.DecryptString(-580196194), AppController.userDataFolder, StoreScope.Registry, AccessLevel.User);
            }
            if ((b & PathFlags.Logs) == PathFlags.Logs)
            {
                AppController.logsFolder = DefaultLogsFolder();
                SettingsStore.StoreSetting(StringDecoder.DecryptString(-580196180), AppController.logsFolder, StoreScope.Registry, AccessLevel.User);
            }
            if ((b & PathFlags.Export) == PathFlags.Export)
            {
                AppController.exportFolder = DefaultExportFolder();
                SettingsStore.StoreSetting(StringDecoder.DecryptString(-580196165), AppController.exportFolder, StoreScope.Registry, AccessLevel.User);
            }
            if ((b & PathFlags.Projects) == PathFlags.Projects)
            {
                AppController.projectFolder = DefaultProjectFolder();
                SettingsStore.StoreSetting(StringDecoder.DecryptString(-580196277), AppController.projectFolder, StoreScope.Registry, AccessLevel.User);
            }
            // The registry store is flushed once, after all selected paths have been stored,
            // rather than once per bit.
            AppController.SaveRegistrySettings();
        }
        /// <summary>
        /// Returns the raw field, which is null until SetProjectFolder has run during
        /// LoadPathSettings.
        /// </summary>
        public static string ProjectFolder()
        {
            return AppController.projectFolder;
        }
        /// <summary>
        /// A path that does not exist is created on disk rather than rejected. An empty string is
        /// first replaced with DefaultProjectFolder, and an existing path is kept as given.
        /// </summary>
        public static void SetProjectFolder(string path)
        {
            if (!Directory.Exists(path))
            {
                if (path == String.Empty) path = DefaultProjectFolder();
                Directory.CreateDirectory(path);
            }
            AppController.projectFolder = path;
        }
        /// <summary>
        /// Calls CheckPath with prompting turned off, so no dialog appears here; when neither the
        /// stored file nor the default exists, the default is returned anyway and LoadPathSettings
        /// later creates its directory.
        /// </summary>
        public static void SetConfigFilePath(string path)
        {
            AppController.configFilePath = CheckPath(path, PathType.File, DefaultConfigFile(), StringDecoder.DecryptString(-580155868), StringDecoder.DecryptString(-580196259), false);
        }
        public static string GetConfigFilePath()
        {
            return AppController.configFilePath;
        }
        /// <summary>
        /// The arguments path is tested as a directory, not as a file. When it is missing, the
        /// default is stored at Default access level and a directory is created at that default
        /// location, so argumentsPath always names an existing directory afterwards.
        /// </summary>
        public static void SetArgumentsPath(string path)
        {
            if (Directory.Exists(path))
            {
                AppController.argumentsPath = path;
            }
            else
            {
                AppController.argumentsPath = DefaultArgumentsFile();
                SettingsStore.StoreSetting(StringDecoder.DecryptString(-580155945), AppController.argumentsPath, StoreScope.Registry, AccessLevel.Default);
                if (Directory.Exists(AppController.argumentsPath) == false)
                {
                    Directory.CreateDirectory(AppController.argumentsPath);
                }
            }
        }
        public static string GetArgumentsPath()
        {
            return AppController.argumentsPath;
        }
        /// <summary>
        /// Falls back to the AppData folder. This is also the folder TryCreateLockFile checks, so
        /// the lock check and the lock write use one folder only while this is left at its default.
        /// </summary>
        public static void SetBackupFolder(string path)
        {
            AppController.backupFolder = CheckPath(path, PathType.Directory, GetDefaultAppDataFolder(), StringDecoder.DecryptString(-580196236), StringDecoder.DecryptString(-580196346));
        }
        public static string GetBackupFolder()
        {
            return AppController.backupFolder;
        }
        /// <summary>
        /// This folder is checked with PathType.File, so CheckPath tests it with File.Exists and,
        /// if both the stored path and the default fail, prompts with an OpenFileDialog rather than
        /// a folder browser.
        /// </summary>
        public static void SetScriptsFolder(string path)
        {
            AppController.scriptsFolder = CheckPath(path, PathType.File, DefaultScriptsFolder(), StringDecoder.DecryptString(-580196150), StringDecoder.DecryptString(-580196308));
        }
        public static string GetScriptsFolder()
        {
            return AppController.scriptsFolder;
        }
        public static void SetFixturesFolder(string path)
        {
            // Like the other folder setters, this may show a folder browser if both the stored and
            // the default folder are missing; cancelling leaves the field as an empty string.
            AppController.fixturesFolder = CheckPath(path, PathType.Directory, DefaultFixturesFolder(), StringDecoder.DecryptString(-580196133), StringDecoder.DecryptString(-580196292));
        }
        public static string GetFixturesFolder()
        {
            return AppController.fixturesFolder;
        }
        public static void SetImagesFolder(string path)
        {
            // The registry key used here comes from a different StringDecoder value than the one
            // ApplyPathFlags and LoadPathSettings use for the images folder.
            AppController.imagesFolder = CheckPath(path, PathType.Directory, DefaultImagesFolder(), StringDecoder.DecryptString(-580194338), StringDecoder.DecryptString(-580194328));
        }
        public static string GetImagesFolder()
        {
            return AppController.imagesFolder;
        }
        public static void SetTemplatesFolder(string path)
        {
            AppController.templatesFolder = CheckPath(path, PathType.Directory, DefaultTemplatesFolder(), StringDecoder.DecryptString(-580194383), StringDecoder.DecryptString(-580194494));
        }
        public static string GetTemplatesFolder()
        {
            return AppController.templatesFolder;
        }
        public static void SetUserDataFolder(string path)
        {
            AppController.userDataFolder = CheckPath(path, PathType.Directory, DefaultUserDataFolder(), StringDecoder.DecryptString(-580196194), StringDecoder.DecryptString(-580194546));
        }
        public static string GetUserDataFolder()
        {
            return AppController.userDataFolder;
        }
        public static void SetLogsFolder(string path)
        {
            AppController.logsFolder = CheckPath(path, PathType.Directory, DefaultLogsFolder(), StringDecoder.DecryptString(-580196180), StringDecoder.DecryptString(-580194507));
        }
        public static string GetLogsFolder()
        {
            return AppController.logsFolder;
        }
        public static void SetExportFolder(string path)
        {
            // As with the images folder, the registry key passed to CheckPath comes from a
            // different StringDecoder value than the one LoadPathSettings reads.
            AppController.exportFolder = CheckPath(path, PathType.Directory, DefaultExportFolder(), StringDecoder.DecryptString(-580194593), StringDecoder.DecryptString(-580194584));
        }
        public static string GetExportFolder()
        {
            return AppController.exportFolder;
        }

        /// <summary>
        /// Set once in LoadPathSettings from the registry, with the user's Personal folder as the
        /// default; unlike the other folders it is never checked for existence.
        /// </summary>
        public static string GetDocumentsFolder()
        {
            return AppController.documentsFolder;
        }
        /// <summary>
        /// Starts from the executable's folder and makes sure it ends with the suffix that
        /// GetAppDataFolder also appends. Depending on which of four endings the path then has, one
        /// of two further suffixes is appended.
        /// </summary>
        public static string GetAppFolder()
        {
            string sPath = Application.StartupPath;
            if (!sPath.EndsWith(StringDecoder.DecryptString(-580163245))) sPath += (StringDecoder.DecryptString(-580163245));
            if ((sPath.EndsWith(StringDecoder.DecryptString(-580194671))) || (sPath.EndsWith(StringDecoder.DecryptString(-580194641))))
            {
                sPath += (StringDecoder.DecryptString(-580194629));
            }
            else if ((sPath.EndsWith(StringDecoder.DecryptString(-580194744))) || (sPath.EndsWith(StringDecoder.DecryptString(-580194726))))
            {

                sPath += (StringDecoder.DecryptString(-580194710));
            }
            // GetFullPath returns an absolute, normalized path and resolves any relative segments
            // that the appended text adds.
            return Path.GetFullPath(sPath);
        }
        /// <summary>
        /// Recomputed on every call from the roaming ApplicationData folder plus a fixed suffix;
        /// the folder is not created here.
        /// </summary>
        public static string GetAppDataFolder()
        {
            string sPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            if (!sPath.EndsWith(StringDecoder.DecryptString(-580163245))) sPath += (StringDecoder.DecryptString(-580163245));
            sPath += (StringDecoder.DecryptString(-580194694));
            return sPath;
        }
        /// <summary>
        /// Plain concatenation onto the user data folder; if that field is still null, C# treats it
        /// as empty and only the suffix is returned.
        /// </summary>
        public static string GetSettingsFilePath()
        {
            return GetUserDataFolder() + (StringDecoder.DecryptString(-580194790));
        }
        public static string GetCacheFolder()
        {
            return GetUserDataFolder() + (StringDecoder.DecryptString(-580194762));
        }
        public static string GetBackupsFolder()
        {
            return GetUserDataFolder() + (StringDecoder.DecryptString(-580194868));
        }
        /// <summary>
        /// Treats the argument as a directory to create; use EnsureDirectory with true when the
        /// argument is a file path.
        /// </summary>
        public static void EnsureFolder(string path)
        {
            EnsureDirectory(path, false);
        }
        /// <summary>
        /// For a file path only the parent directory is created; the file itself is never touched.
        /// DirectoryInfo.Create also creates any missing ancestor folders.
        /// </summary>
        public static void EnsureDirectory(string path, bool isFilePath)
        {
            if (isFilePath)
            {
                FileInfo fi = new FileInfo(path);
                if (!(fi.Directory.Exists))
                {
                    fi.Directory.Create();
                }
            }
            else
            {
                DirectoryInfo di = new DirectoryInfo(path);
                if (!(di.Exists))
                {
                    di.Create();
                }
            }
        }

        /// <summary>
        /// The settings file, arguments path and project folder default under the AppData folder,
        /// while scripts, fixtures, images, templates, user data, logs and export default under the
        /// program folder.
        /// </summary>
        public static string DefaultConfigFile()
        {
            return GetAppDataFolder() + (StringDecoder.DecryptString(-580194854));
        }
        public static string DefaultArgumentsFile()
        {
            return GetAppDataFolder() + (StringDecoder.DecryptString(-580194828));
        }
        public static string DefaultProjectFolder()
        {
            return GetAppDataFolder() + (StringDecoder.DecryptString(-580194824));
        }
        public static string GetDefaultAppDataFolder()
        {
            return GetAppDataFolder();
        }
        public static string DefaultScriptsFolder()
        {
            return GetAppFolder() + (StringDecoder.DecryptString(-580194924));
        }
        public static string DefaultFixturesFolder()
        {
            return GetAppFolder() + (StringDecoder.DecryptString(-580194889));
        }
        public static string DefaultImagesFolder()
        {
            return GetAppFolder() + (StringDecoder.DecryptString(-580195001));
        }
        public static string DefaultTemplatesFolder()
        {
            return GetAppFolder() + (StringDecoder.DecryptString(-580194992));
        }
        public static string DefaultUserDataFolder()
        {
            return GetAppFolder() + (StringDecoder.DecryptString(-580194966));
        }
        public static string DefaultLogsFolder()
        {
            return GetAppFolder() + (StringDecoder.DecryptString(-580194950));
        }
        public static string DefaultExportFolder()
        {
            return GetAppFolder() + (StringDecoder.DecryptString(-580195061));
        }
        /// <summary>
        /// The five-argument form always allows the interactive dialog when neither path exists.
        /// </summary>
        private static string CheckPath(string kpath, PathType ot, string defalt, string desc, string ftype)
        {
            return CheckPath(kpath, ot, defalt, desc, ftype, true);
        }
        /// <summary>
        /// Order of fallbacks: the stored path if it exists; otherwise the default if it exists or
        /// if prompting is off; otherwise a dialog loop. For example, with a missing stored folder
        /// and an existing default, the default is returned and the registry entry under desc now
        /// holds the default.
        /// </summary>
        private static string CheckPath(string kpath, PathType ot, string defalt, string desc, string ftype, bool prompt)
        {
            // Check if the stored Path works
            bool pathOk = (ot == PathType.Directory) ? Directory.Exists(kpath) : File.Exists(kpath);
            if (pathOk)
            {
                // We have all we need, return the path
                return kpath;
            }
            else
            {
                // The path is not there
                SettingsStore.StoreSetting(desc, defalt, StoreScope.Registry, AccessLevel.Default);
                AppController.LogMessage(LogDetail.Normal, StringDecoder.DecryptString(-580181571), StringDecoder.DecryptString(-580195043) + desc + StringDecoder.DecryptString(-580159717) + kpath + StringDecoder.DecryptString(-580195019));
                pathOk = (ot == PathType.Directory) ? Directory.Exists(defalt) : File.Exists(defalt);
                if (pathOk)
                {
                    // We have all we need, return the path
                    return defalt;
                }
                else if (!prompt)
                {
                    // Do not prompt to find another, return the default
                    return defalt;
                }
                // Gonna have to do it by hand
                if (ot == PathType.Directory)
                {
                    // We are looking for a directory
                    FolderBrowserDialog fl = new FolderBrowserDialog();
                    fl.Description = (StringDecoder.DecryptString(-580195110) + ftype);
                    fl.RootFolder = Environment.SpecialFolder.MyComputer;
                    fl.ShowNewFolderButton = true;
                    // Each Retry shows the browser again; Cancel on the follow-up message logs the
                    // failure and returns an empty string, which the caller keeps as the folder
                    // value.
                    while (true)
                    {
                        // The owner is mainForm, which is only non-null while LoadPathSettings
                        // runs.
                        DialogResult dr = fl.ShowDialog(AppController.mainForm);
                        if (dr != System.Windows.Forms.DialogResult.OK)
                        {
                            // User opted not to do this, give up. Return an empty string.
                            if (System.Windows.Forms.MessageBox.Show(StringDecoder.DecryptString(-580195186) + ftype, StringDecoder.DecryptString(-580195140), System.Windows.Forms.MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Hand) == System.Windows.Forms.DialogResult.Retry)
                            {
                                continue;
                            }
                            else
                            {
                                AppController.LogMessage(LogDetail.Normal, StringDecoder.DecryptString(-580181571), StringDecoder.DecryptString(-580195240) + desc + StringDecoder.DecryptString(-580195213));
                                return String.Empty;
                            }
                        }
                        else if (!Directory.Exists(fl.SelectedPath))
                        {
                            if (System.Windows.Forms.MessageBox.Show(StringDecoder.DecryptString(-580195313), StringDecoder.DecryptString(-580195279), System.Windows.Forms.MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Hand) == System.Windows.Forms.DialogResult.Retry)
                            {
                                continue;
                            }
                            else
                            {
                                AppController.LogMessage(LogDetail.Normal, StringDecoder.DecryptString(-580181571), StringDecoder.DecryptString(-580195240) + desc + StringDecoder.DecryptString(-580201527));
                                return String.Empty;
                            }
                        }
                        break;
                    }
                    // The chosen path goes into the detail field of the log entry, and desc
                    // identifies which setting was resolved.
                    AppController.Log(LogDetail.Normal, StringDecoder.DecryptString(-580181571), StringDecoder.DecryptString(-580201486) + desc, fl.SelectedPath);
                    return fl.SelectedPath;
                }
                else if (ot == PathType.File)
                {
                    // We are searching for a file
                    OpenFileDialog fl = new OpenFileDialog();
                    // CheckFileExists lets the dialog itself refuse names that do not exist; the
                    // File.Exists test below is a second check on the result.
                    fl.CheckFileExists = true;
                    fl.Title =  StringDecoder.DecryptString(-580201581) + ftype;
                    fl.Multiselect = false;
                    // The dialog opens in the folder of the default file. This dialog is shown
                    // without an owner window, unlike the folder browser.
                    fl.InitialDirectory = Path.GetDirectoryName(defalt);

                    while (true)
                    {
                        DialogResult dr = fl.ShowDialog();

                        if (dr != System.Windows.Forms.DialogResult.OK)
                        {
                            // Ask if the user wants to try again
                            if (System.Windows.Forms.MessageBox.Show(StringDecoder.DecryptString(-580195186) + ftype, StringDecoder.DecryptString(-580201555), System.Windows.Forms.MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Hand) == System.Windows.Forms.DialogResult.Retry)
                            {
                                continue;
                            }
                            else
                            {
                                AppController.LogMessage(LogDetail.Normal, StringDecoder.DecryptString(-580181571), StringDecoder.DecryptString(-580195240) + desc + StringDecoder.DecryptString(-580195213));
                                return String.Empty;
                            }
                        }
                        else if (!System.IO.File.Exists(fl.FileName))
                        {
                            if (System.Windows.Forms.MessageBox.Show(StringDecoder.DecryptString(-580201651), StringDecoder.DecryptString(-580195279), System.Windows.Forms.MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Hand) == System.Windows.Forms.DialogResult.Retry)
                            {
                                continue;
                            }
                            else
                            {
                                AppController.LogMessage(LogDetail.Normal, StringDecoder.DecryptString(-580181571), StringDecoder.DecryptString(-580195240) + desc + StringDecoder.DecryptString(-580201527));
                                return String.Empty;
                            }
                        }
                        break;
                    }
                    AppController.Log(LogDetail.Normal, StringDecoder.DecryptString(-580181571), StringDecoder.DecryptString(-580201486) + desc, fl.FileName);
                    return fl.FileName;
                }

                // Only reached for a PathType value other than File and Directory, for example an
                // integer cast to the enum.
                return String.Empty;
            }
        }
    }

    #endregion

    #region Start the Program

    // What we do when the Program starts
    public static void Initialize(Form fbfForm)
    {
        // Registry settings must be loaded first, because LoadPathSettings reads every stored path
        // from the registry scope.
        LoadRegistrySettings();
        // This can block on folder or file dialogs if stored and default paths are both missing.
        LoadPathSettings(fbfForm);

        // Instantiate the log file
        logger = new XmlLogger();
        // LogStartup writes straight to logger without a null check, so the logger has to exist
        // first.
        LogStartup();
        // Reads the settings file named by the config path, so it must come after
        // LoadPathSettings.
        LoadSettingsFile();

        // Read the preferences file
        OnSettingsChanged(new FilterEventArgs(true, AccessLevel.User));
        SettingsStore.AddSettingChanged(new FilterCallback(OnSettingsChanged));

        FrameRateMonitor.Start();

        // A plugin failure is shown and logged but does not stop startup; Bus then stays null.
        try
        {
            Bus = new PluginLoader();
        }
        catch (ProcessingException c)
        {
            MessageBox.Show(StringDecoder.DecryptString(-580201858) + c.Message, StringDecoder.DecryptString(-580202036), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            Log(LogDetail.Important, StringDecoder.DecryptString(-580145165), StringDecoder.DecryptString(-580202016), c.Message + StringDecoder.DecryptString(-580202097) + c.Source);
        }

        Devices = new ConfigLoader();
        FixtureMapRegistry.LoadEntries();
        // Reads from the user data folder, so it depends on the paths resolved above.
        LoadChannelMap();
        // Enumerates the project folder, which SetProjectFolder created if it was missing.
        LoadProjectFiles();
        FormManager.ResetForms();
        PaletteEntry.InitializeEntries();
        Cache = new AttributeKeys();
        // Created last; ScanDevices clears and fills this list, so no device scan may run before
        // Initialize finishes.
        connectedDeviceIds = new List<string>();
    }
    #endregion

    #region Subsystem Discovery

    // Load the channel map
    private static void LoadChannelMap()
    {
        // The file is read as comma-separated lines, and the first line is skipped as a header.
        string sp = Paths.GetUserDataFolder() + (StringDecoder.DecryptString(-580202093));
        if (!File.Exists(sp))
        {
            return;
        }
        string[] lines = File.ReadAllLines(sp);
        // GetUpperBound gives the last index; for an empty file it is -1, so the loop does not run
        // and channelMap becomes an empty dictionary.
        int n = lines.GetUpperBound(0);
        channelMap = new Dictionary<int, SequenceLabel>();
        SequenceLabel fj;
        for (int i = 1; i <= n; i++)
        {
            string txt = lines[i];
            int port;
            int unit;
            // Each row is port, unit, label. For example, "12,3,Front" maps unit 3 to a
            // SequenceLabel built from "Front" and port 12. A row that fails to parse is skipped;
            // a row with too few fields throws IndexOutOfRangeException.
            string[] sa = txt.Split(',');
            if ((int.TryParse(sa[0], out port)) && (int.TryParse(sa[1], out unit)))
            {
                fj = new SequenceLabel(sa[2], port);
                // Dictionary.Add throws ArgumentException when a unit number appears twice, which
                // stops Initialize.
                channelMap.Add(unit, fj);
            }
        }
    }

    // Scan the project folder for available mapping files and add them to the mapping collection
    public static void LoadProjectFiles()
    {
        // Every file in the project folder is parsed as a mapping file, whatever its extension; an
        // XML error in any one of them propagates to the caller.
        string[] files = Directory.GetFiles(Paths.ProjectFolder());
        int n = files.GetUpperBound(0) + 1;
        // With an empty folder the method returns before replacing mappingFiles, so an earlier
        // list or null stays in place.
        if (n <= 0)
        {
            return;
        }
        mappingFiles = new List<PathListItem>(n);

        PathListItem mf;
        foreach (string file in files)
        {
            mf = LoadMappingFile(file);
            mappingFiles.Add(mf);
        }

    }

    // Get the list of mapping files to be loaded.
    public static List<PathListItem> GetProjectFiles()
    {
        // Creating an empty list here also means that LoadMappings and AttachSubPage no longer
        // return early.
        if (mappingFiles == null)
        {
            mappingFiles = new List<PathListItem>();
        }
        return mappingFiles;
    }

    // Open Devices if required
    public static void RefreshDevices()
    {
        // Devices are only managed while a project exists; the project's presets are cleared
        // before the device list is rebuilt.
        if (ActiveProject() == null)
        {
            return;
        }
        ActiveProject().ClearPresets();
        List<int> currentStayers = new List<int>();
        // Is this not the first load?
        if (activeDevices != null)
        {
            // We have been through here before, rebuild the Renewal List...
            List<MidiInputDevice> killList = new List<MidiInputDevice>();
            MidiInputDevice d;
            foreach (ControlGroup f2 in activeDevices)
            {
                d = f2 as MidiInputDevice;
                if (d == null)
                {
                    continue;
                }
                if (!d.IsConnected)
                {
                    // This usb instance is no longer there, remove from collection
                    d.Shutdown();
                    killList.Add(d);
                    continue;
                }
                currentStayers.Add(d.DevID);
            }
            // Clean up usb that doesn't exist anymore
            foreach (MidiInputDevice k in killList)
            {
                activeDevices.Remove(k);
            }
            killList.Clear();
            GC.Collect();
        }
        else
        {
            activeDevices = new List<ControlGroup>();
        }

        // Now load the controls
        int maxUnitDetect = DeviceCounter.GetDeviceCount();
        // Loop until we run out of devices
        for (int iii = 0; iii < maxUnitDetect; iii++)
        {
            // Is this a vacant port number?
            if (currentStayers.Contains(iii))
            {
                // Yes, so skip
                continue;
            }
            MidiInputDevice tempUsb = null;
            // This loop casts every entry to MidiInputDevice, so the list must hold only that type
            // or an InvalidCastException is thrown.
            foreach (MidiInputDevice bn in activeDevices)
            {
                if (iii == bn.DevID)
                {
                    // Do not make a new device, it is already in your current collection
                    tempUsb = bn;
                    break;
                }
            }
            if (tempUsb == null)
            {
                // Make a new device
                tempUsb = new MidiInputDevice(iii);
            }
            // We've gotten past these two ways of getting out, therefore we have found our first unoccupied port to test
            if (tempUsb.IsConnected == false)
            {
                // We didn't find any? Nothing to do then
                break;
            }
            else if (!(activeDevices.Contains(tempUsb)))
            {
                //We found something that works!
                activeDevices.Add(tempUsb);
            }
        }
    }

    // Build a mapping entry from a stored mapping file
    private static PathListItem LoadMappingFile(string fullName)
    {
        // Create a blank variable
        PathListItem tempMapControl = new PathListItem();

        // Load and parse the xml using the builtin functions
        XmlDocument doc = new XmlDocument();
        // With a null resolver, external DTDs and entities in the mapping file are not fetched
        // while loading.
        doc.XmlResolver = null;
        doc.Load(fullName);
        XmlElement root = doc.DocumentElement;


        System.Xml.XmlNode node;
        IEnumerator ienum9 = root.ChildNodes.GetEnumerator();
        while (ienum9.MoveNext())
        {
            node = (System.Xml.XmlNode)(ienum9.Current);

            // Parse the control name and ID
            if (node.Name == StringDecoder.DecryptString(-580202065))
            {
                System.Xml.XmlNode node2;
                IEnumerator ienum8 = node.ChildNodes.GetEnumerator();
                while (ienum8.MoveNext())
                {
                    node2 = (System.Xml.XmlNode)(ienum8.Current);
                    tempMapControl.dir.Add(node2.InnerText);
                }
            }
        }

        // Fill in the filename
        tempMapControl.filePath = fullName;
        return tempMapControl;
    }

    // Build the fixture displays in the background
    public static void StartFixtureThread()
    {
        // The thread runs at below-normal priority and is not added to threads, so StopThreads
        // never signals it.
        ThreadStart job = new ThreadStart(CreateFixtureDisplays);
        Thread thread = new Thread(job);
        thread.Priority = ThreadPriority.BelowNormal;
        thread.Name = StringDecoder.DecryptString(-580202051);
        thread.Start();
    }
    private static void CreateFixtureDisplays()
    {
        // Each fixture without a display gets one, so running this again only fills in fixtures
        // added since the last run.
        if (ActiveProject() == null)
            return;
        FixturePageForm fixtureForm = (FixturePageForm)FormManager.GetFormInstance(__FormTypes.Fixtures);
        if (fixtureForm == null)
            return;
        FixtureDisplayState lock1 = fixtureForm.GetPageView();
        int maxItems = ActiveProject().FixtureCount();
        for (int i = 0; i < maxItems; i++)
        {
            LimeLight.LLDataStructure.Fixture Fix = ActiveProject().GetFixtureByIndex(i);
            if (Fix.disp == null)
                Fix.disp = new LimeLight.GUI.fixtureDisplay(Fix, lock1);
        }
    }
    #endregion

    #region Status Management

    /// <summary>
    /// Has effect only on the next OpenProjectFile that starts with no project loaded.
    /// </summary>
    public static void RequestSafeMode()
    {
        safeModeRequested = true;
    }

    /// <summary>
    /// Overrides a lock-file failure, the Alt key and RequestSafeMode on that next first load.
    /// </summary>
    public static void ClearSafeMode()
    {
        safeModeCleared = true;
    }

    public static bool IsSafeMode()
    {
        return safeMode;
    }

    /// <summary>
    /// The root element name is compared case-insensitively with two decoded names. A missing file
    /// gives NotFound and malformed XML gives Unknown; other exceptions such as access errors are
    /// not caught and reach the caller.
    /// </summary>
    public static FileKind GetFileKind(string sFile)
    {
        try
        {
            FileInfo fi = new FileInfo(sFile);
            if (!fi.Exists)
                return FileKind.NotFound;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(sFile);
            if (doc.DocumentElement.Name.ToLower() == StringDecoder.DecryptString(-580247820).ToLower())
                return FileKind.Project;
            if (doc.DocumentElement.Name.ToLower() == StringDecoder.DecryptString(-580180310).ToLower())
                return FileKind.Script;
        }
        catch (System.Xml.XmlException)
        {
            return FileKind.Unknown;
        }
        return FileKind.Unknown;
    }

    #endregion

    #region Logging

    public static void InitializeTaskQueue()
    {
        Tasks = new HotKeyHandler();
        // This limit applies to the whole process: at most 8 worker and 8 completion-port threads
        // serve every QueueUserWorkItem call, not just the ones queued here.
        ThreadPool.SetMaxThreads(8, 8);
    }

    /// <summary>
    /// Requires InitializeTaskQueue to have run. Work is dropped, not deferred, while Tasks is
    /// suspended, and Tasks.OnKeyEvent then runs on a pool thread with logLine as its state.
    /// </summary>
    public static void QueueWork(KeyBinding logLine)
    {
        if (Tasks.IsSuspended() == false)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(Tasks.OnKeyEvent), logLine);
        }
    }

    /// <summary>
    /// Only sets the logger level to LogDetail.None; nothing is written out, and later entries are
    /// subject to that level.
    /// </summary>
    public static void FlushLog()
    {
        if (logger != null)
        {
            logger.SetLevel(LogDetail.None);
        }
    }
    private static void LogStartup()
    {
        // Writes two Important entries: the program version from GetVersionString and the CLR
        // version from Environment.Version.
        string temp1 = (StringDecoder.DecryptString(-580202131));
        temp1 += (StringDecoder.DecryptString(-580159515)) + GetVersionString();
        LogEntry tempLogLine = new LogEntry(LogDetail.Important, StringDecoder.DecryptString(-580202119), StringDecoder.DecryptString(-580145165), string.Empty, StringDecoder.DecryptString(-580202218) + temp1);
        logger.Write(tempLogLine);

        tempLogLine = new LogEntry(LogDetail.Important, StringDecoder.DecryptString(-580202119), StringDecoder.DecryptString(-580145165), string.Empty, (StringDecoder.DecryptString(-580202188)) + System.Environment.Version.ToString());
        logger.Write(tempLogLine);
    }

    // Return the version of this program
    public static string GetVersionString()
    {
        return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
    }

    // Send an Exception to the log... use when you catch a Try
    public static void LogException(LogDetail vb, object objCall, string sDescription, System.Exception objE)
    {
        // Message and stack trace are joined by the same decoded separator at both ends, and the
        // caller's description goes into the detail field.
        Log(vb, objCall, (StringDecoder.DecryptString(-580159590)) + objE.Message + StringDecoder.DecryptString(-580159590) + objE.StackTrace + StringDecoder.DecryptString(-580159590), sDescription);
    }

    public static void LogNormal(object objCall, string sEvent)
    {
        Log(LogDetail.Normal, objCall, sEvent, String.Empty);
    }

    public static void LogMessage(LogDetail vb, object objCall, string sMessage)
    {
        Log(vb, objCall, sMessage, String.Empty);
    }

    public static bool TryLog(object objCall, string sEvent, string detail)
    {
        return AppController.Log(LogDetail.Normal, objCall, sEvent, detail);
    }

    /// <summary>
    /// Returns true when the entry was written and false when writing threw. A string objCall is
    /// used as the calling area directly, and other objects use ToString. The class field always
    /// comes from the runtime type, so a string caller is logged as System.String.
    /// </summary>
    public static bool Log(LogDetail vb, object objCall, string sMessage, string detail)
    {
        try
        {
            if (logger == null)
            {
                // A missing logger is created on demand, and a marker entry records that this
                // happened before the real entry is written.
                logger = new XmlLogger();
                logger.Write(new LogEntry(vb, StringDecoder.DecryptString(-580202285), StringDecoder.DecryptString(-580202119), StringDecoder.DecryptString(-580202272), StringDecoder.DecryptString(-580202364)));
            }
            if (logger != null)
            {
                // Assume we are OK
                string callingArea;
                if (objCall is string)
                {
                    callingArea = (((string)(objCall)));
                }
                else
                {
                    callingArea = objCall.ToString();
                }

                LogEntry logLine = new LogEntry(vb, callingArea, objCall.GetType().ToString(), detail, sMessage);
                logger.Write(logLine);
                return true;
            }
        }
        catch (Exception E)
        {
            logger = new XmlLogger();
            logger.Write(new LogEntry(vb, StringDecoder.DecryptString(-580202285), StringDecoder.DecryptString(-580202119), StringDecoder.DecryptString(-580202325), E.Message));
            return false;
        }
        return false;
    }

    /// <summary>
    /// Logs at Normal level; sTargetName fills the message slot of LogEntry and sDetails the detail
    /// slot.
    /// </summary>
    public static bool LogInfo(string sCallingArea, string sClassName, string sTargetName, string sDetails)
    {
        return AppController.LogWithLevel(LogDetail.Normal, sCallingArea, sClassName, sTargetName, sDetails);
    }

    /// <summary>
    /// Works like Log, but the caller gives the class name directly, and lazy creation logs its
    /// marker at Important level whatever vb is.
    /// </summary>
    public static bool LogWithLevel(LogDetail vb, string sCallingArea, string sClassName, string sTargetName, string sDetails)
    {
        try
        {
            if (logger == null)
            {
                logger = new XmlLogger();
                logger.Write(new LogEntry(LogDetail.Important, StringDecoder.DecryptString(-580202285), StringDecoder.DecryptString(-580202119), StringDecoder.DecryptString(-580202272), StringDecoder.DecryptString(-580202364)));
            }
            if (logger != null)
            {
                // Assume we are OK
                LogEntry logLine = new LogEntry(vb, sCallingArea, sClassName, sDetails, sTargetName);
                logger.Write(logLine);
                return true;
            }
        }
        catch (System.Exception E)
        {
            logger = new XmlLogger();
            logger.Write(new LogEntry(LogDetail.Important, StringDecoder.DecryptString(-580202285), StringDecoder.DecryptString(-580202119), StringDecoder.DecryptString(-580202397), E.Message));
            return false;
        }
        return false;
    }

    // Call into the log data from another Assembly
    public static string GetLogText()
    {
        if (logger == null)
        {
            return string.Empty;
        }
        return logger.GetFilePath();
    }

    #endregion

    #region Preferences Management

    // Private function to handle the pre Program-Start loading of Preference
    private static void LoadPathSettings(Form fbfForm)
    {
        // mainForm is set only for the length of this method so CheckPath dialogs get an owner,
        // and it is cleared at the end.
        mainForm = fbfForm;
        Paths.SetConfigFilePath(SettingsStore.GetString(StringDecoder.DecryptString(-580155868), Paths.DefaultConfigFile(), StoreScope.Registry)); // Application Preferences File
        Paths.SetArgumentsPath(SettingsStore.GetString(StringDecoder.DecryptString(-580155945), Paths.DefaultArgumentsFile(), StoreScope.Registry));
        Paths.SetBackupFolder(SettingsStore.GetString(StringDecoder.DecryptString(-580196236), Paths.GetDefaultAppDataFolder(), StoreScope.Registry));
        Paths.SetScriptsFolder(SettingsStore.GetString(StringDecoder.DecryptString(-580196150), Paths.DefaultScriptsFolder(), StoreScope.Registry));
        Paths.SetFixturesFolder(SettingsStore.GetString(StringDecoder.DecryptString(-580196133), Paths.DefaultFixturesFolder(), StoreScope.Registry));
        Paths.SetTemplatesFolder(SettingsStore.GetString(StringDecoder.DecryptString(-580196222), Paths.DefaultTemplatesFolder(), StoreScope.Registry));
        Paths.SetImagesFolder(SettingsStore.GetString(StringDecoder.DecryptString(-580196119), Paths.DefaultImagesFolder(), StoreScope.Registry));
        Paths.SetUserDataFolder(SettingsStore.GetString(StringDecoder.DecryptString(-580196194), Paths.DefaultUserDataFolder(), StoreScope.Registry));
        Paths.SetLogsFolder(SettingsStore.GetString(StringDecoder.DecryptString(-580196180), Paths.DefaultLogsFolder(), StoreScope.Registry));
        Paths.SetExportFolder(SettingsStore.GetString(StringDecoder.DecryptString(-580196165), Paths.DefaultExportFolder(), StoreScope.Registry));
        // The project folder's default is the current field value; SetProjectFolder then replaces
        // an empty result with DefaultProjectFolder and creates the folder if needed.
        Paths.SetProjectFolder(SettingsStore.GetString(StringDecoder.DecryptString(-580196277), Paths.ProjectFolder(), StoreScope.Registry));
        documentsFolder = SettingsStore.GetString(StringDecoder.DecryptString(-580202454), Environment.GetFolderPath(Environment.SpecialFolder.Personal), StoreScope.Registry); // Documents path

        // If any of the preferences turn up blank (bad configuration file) push out decent defaults
        if (configFilePath == String.Empty)
            configFilePath = Paths.DefaultConfigFile(); // Default to Appdata path
        // Only the directory of the settings file is created; SaveSettingsFile creates the file
        // itself later.
        Paths.EnsureDirectory(configFilePath, true); // Ensure that this directory exists


        if (argumentsPath == String.Empty)
            argumentsPath = Paths.DefaultArgumentsFile(); // Default to the Appdata
        // Arguments are kept as a directory, so the whole path is created as a folder.
        Paths.EnsureFolder(argumentsPath); // Ensure that this directory exists

        mainForm = null;
    }

    // Read from the Main Preference files
    private static void OnSettingsChanged(FilterEventArgs e)
    {
        // Each setting is reapplied only when the change event matches its key, so unrelated
        // setting changes leave these values alone.
        if (e.Matches(StringDecoder.DecryptString(-580200506)))
        {
            autoSave = SettingsStore.GetBool(StringDecoder.DecryptString(-580200506), true, StoreScope.File);
        }
        // Look for process preferences
        if (e.Matches(StringDecoder.DecryptString(-580155660)))
        {
            // We are OK
            Process.GetCurrentProcess().PriorityClass = (ProcessPriorityClass)SettingsStore.GetEnum(StringDecoder.DecryptString(-580155660), typeof(ProcessPriorityClass), ProcessPriorityClass.AboveNormal, StoreScope.Registry);
        }
    }

    // Save on exit
    private static void SaveSettingsFile()
    {
        // A null encoding makes XmlTextWriter write UTF-8, and an existing settings file is
        // overwritten. Only settings in File scope are written.
        XmlTextWriter xr = new XmlTextWriter(configFilePath, null);
        xr.Formatting = Formatting.Indented;
        xr.WriteStartDocument();
        xr.WriteComment(StringDecoder.DecryptString(-580200495));
        SettingsStore.SaveToXml(xr, StoreScope.File);
        xr.WriteEndDocument();
        xr.Close();
    }

    // Program closing save file Operations
    private static void SaveRegistrySettings()
    {
        SettingsStore.SaveToRegistry(StoreScope.Registry);
    }

    // Main Preference Load
    private static void LoadSettingsFile()
    {
        try
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(Paths.GetConfigFilePath());
            XmlElement root = doc.DocumentElement;
            // A file whose root element name does not match is logged and ignored, leaving the
            // in-memory settings as they were.
            if (root.Name.ToLower() != StringDecoder.DecryptString(-580156971).ToLower())
            {
                AppController.LogInfo(StringDecoder.DecryptString(-580202119), StringDecoder.DecryptString(-580181571), StringDecoder.DecryptString(-580200461), StringDecoder.DecryptString(-580200540));
                return;
            }
            SettingsStore.LoadFromXml(root, StoreScope.File);
            doc = null;
        }
        catch
        {
            AppController.LogWithLevel(LogDetail.Important, StringDecoder.DecryptString(-580202119), StringDecoder.DecryptString(-580181571), StringDecoder.DecryptString(-580200626), StringDecoder.DecryptString(-580200585));
        }
    }

    private static void LoadRegistrySettings()
    {
        SettingsStore.LoadFromRegistry(StoreScope.Registry);
    }

    #endregion

    #region Start/End Lock Tests

    // Create the lock file if it is not there yet and return true; return false when it already exists
    public static bool TryCreateLockFile()
    {
        // The check looks in the default AppData folder, while the write here and the delete in
        // ReleaseLockFile use the backup folder; the two are the same location while the backup
        // folder is at its default.
        if (File.Exists(Paths.GetDefaultAppDataFolder() + StringDecoder.DecryptString(-580200682)))
        {
            // Not the first time, we should stop
            return false;
        }
        else
        {
            File.WriteAllText(Paths.GetBackupFolder() + (StringDecoder.DecryptString(-580200682)), (StringDecoder.DecryptString(-580200666)));
            return true;
        }
    }

    /// <summary>
    /// File.Delete does not throw when the file is already gone, so calling this twice is harmless.
    /// </summary>
    public static void ReleaseLockFile()
    {
        File.Delete(Paths.GetBackupFolder() + (StringDecoder.DecryptString(-580200682)));
    }
    #endregion

    #region Show Splash

    public static void ShowSplash() // show the splash screen
    {
        SplashForm newSplash = new SplashForm();
        // Only the horizontal position is centered, using integer division: a 1920-pixel working
        // area and a 400-pixel splash give Left = 960 - 200 = 760.
        newSplash.Left = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width / 2 - newSplash.Width / 2;
        newSplash.Show();
    }

    #endregion

    #region Project Loading and Saving

    /// <summary>
    /// Autosaves any current project, clones a new one with the given structure, finishes loading
    /// and then writes it to fn so it becomes the recorded project file. Unlike OpenProjectFile it
    /// does no lock-file or safeMode handling.
    /// </summary>
    public static void OpenProject(string fn, AccessLevel2 base1)
    {
        bool currentLoad = HasProject();
        //Close the existing project if there is one
        if (currentLoad)
        {
            AutoSaveIfNeeded();
        }

        CreateProject(base1);

        ActiveProject().AddHelpHotkey();

        // Did it work?
        FinishProjectLoad(true, !currentLoad);

        // Save the file name
        SaveProject(fn);

    }
    public static bool OpenLastProject()
    {
        // The last path comes from the registry setting that SetProjectFileName writes; an empty
        // or missing file is logged and reported as false.
        string sfn = GetProjectFilePath();
        if (sfn != string.Empty)
        {
            FileInfo fi = new FileInfo(sfn);
            if (fi.Exists)
            {
                OpenProjectFile(sfn);
                LogInfo
                (StringDecoder.DecryptString(-580202119), StringDecoder.DecryptString(-580181571), StringDecoder.DecryptString(-580200727), string.Empty);
                return true;
            }
        }
        LogInfo(StringDecoder.DecryptString(-580202119), StringDecoder.DecryptString(-580181571), StringDecoder.DecryptString(-580200819), string.Empty);
        return false;
    }

    public static void OpenProjectFile(string fn)
    {
        // The Alt key is read when the method starts, so holding Alt while opening is one of the
        // triggers for safeMode on the first load.
        bool holdingAlt = false;
        if ((Form.ModifierKeys & Keys.Alt) != 0)
        {
            holdingAlt = true;
        }

        // Check for previously loaded project
        bool lastLoaded = HasProject();

        // Lets not close if we are just opening
        if (lastLoaded == true)
        {
            //Close the existing project if there is one
            AutoSaveIfNeeded();
        }

        // The new project is built from the previous one with no structure flags before its file
        // is loaded into it.
        CreateProject(AccessLevel2.None);
        bool ldOk = true;
        ldOk = ActiveProject().LoadFile(fn, true);
        // A failed load shows the collected errors but does not abort; the rest of the load
        // continues with whatever LoadFile produced.
        if (!ldOk)
        {
            ErrorReporter.ShowErrors();
        }
        bool asp = true;
        // safeMode is decided only when no project was loaded before. For example, on a first load
        // with Alt held but ClearSafeMode called, safeMode ends up false; both request flags are
        // then reset.
        if (lastLoaded == false)
        {
            asp = TryCreateLockFile();
            if (asp == false || holdingAlt == true || safeModeRequested == true)
                safeMode = true;
            if (safeModeCleared == true)
                safeMode = false;

            safeModeCleared = false;
            safeModeRequested = false;
        }

        // Did it work?
        FinishProjectLoad(asp, !lastLoaded);
        SetProjectFileName(fn);
        LogInfo(StringDecoder.DecryptString(-580202119), StringDecoder.DecryptString(-580181571), StringDecoder.DecryptString(-580197944), fn);
    }

    public static void SaveProject(string fn)
    {

        // Without a project nothing is written, and the recorded file name and settings are left
        // unchanged too.
        if (ActiveProject() == null)
        {
            return;
        }

        // Flag that we are writing
        if (FormManager.GetMainWindow() != null)
        {
            FormManager.GetMainWindow().SetSaving(true);
            FormManager.GetMainWindow().SetStatus(StringDecoder.DecryptString(-580200785), StringDecoder.DecryptString(-580169344));
        }

        // The project is first written to fn plus a suffix and then copied over fn, so a failure
        // in SaveToFile2 leaves the existing file untouched. The temporary copy stays until
        // DeleteBackup removes it.
        string tempName = fn + (StringDecoder.DecryptString(-580200769));
        ActiveProject().SaveToFile2(tempName);
        File.Copy(tempName, fn, true);
        SetProjectFileName(fn);
        // Every project save also writes the settings file and flushes the registry settings.
        SaveSettingsFile();
        SaveRegistrySettings();
        if (FormManager.GetMainWindow() != null)
        {
            FormManager.GetMainWindow().SetStatus(StringDecoder.DecryptString(-580200892), StringDecoder.DecryptString(-580164314));
            FormManager.GetMainWindow().UpdateTitle();
        }
        LogInfo
        (StringDecoder.DecryptString(-580202119), StringDecoder.DecryptString(-580181571), fn, StringDecoder.DecryptString(-580200892));

    }
    public static void DeleteBackup()
    {
        try
        {
            // This deletes the temporary copy that SaveProject leaves next to the recorded project
            // file; errors are logged, not thrown.
            string fl = GetProjectFilePath() + (StringDecoder.DecryptString(-580200769));
            File.Delete(fl);
        }
        catch (System.Exception e)
        {
            LogInfo
            (StringDecoder.DecryptString(-580202119), StringDecoder.DecryptString(-580145165), StringDecoder.DecryptString(-580200875) + e.Message, string.Empty);
        }
    }
    public static void SaveCurrentProject()
    {
        // Uses the path recorded in the registry, not a path held in memory.
        SaveProject(GetProjectFilePath());
    }
    public static void AutoSaveIfNeeded()
    {
        // Both conditions must hold: autosave on and saving not suppressed.
        if (autoSave == true && saveSuppressed == false)
        {
            SaveCurrentProject();
        }
    }

    public static void SetAutoSave(bool toAutoload)
    {
        autoSave = toAutoload;
        // Stored in File scope, so it survives only once SaveSettingsFile writes the settings
        // file.
        SettingsStore.StoreSetting(StringDecoder.DecryptString(-580200506), toAutoload, StoreScope.File, AccessLevel.User);
    }
    public static bool GetAutoSave()
    {
        return autoSave;
    }
    public static void SetSaveSuppressed(bool val)
    {
        saveSuppressed = val;
    }
    public static bool IsSaveSuppressed()
    {
        return saveSuppressed;
    }

    private static void RefreshProject()
    {
        Console.WriteLine((StringDecoder.DecryptString(-580200835)));
        // Universes are rebuilt before the show applies fixtures and reindexes states, since those
        // steps use the universe layout. Show must be non-null here.
        ActiveProject().RebuildUniverses();
        Show.ApplyAllFixtures();
        Show.ReIndexAllStates();
    }
    /// <summary>
    /// Registered by FinishProjectLoad for both fixture-added and fixture-removed events, so every
    /// change rebuilds the show and may autosave.
    /// </summary>
    private static void OnFixturesChanged(FixtureEventArgs u)
    {
        RefreshProject();
        AutoSaveIfNeeded();
    }

    public static void UpdateAllPanels()
    {
        for (int i = 0; i < ActiveProject().SceneCount(); i++)
        {
            ActiveProject().GetSceneAt(i).RaiseChanged();
        }
    }

    private static void FinishProjectLoad(bool startOutput, bool shouldAs)
    {
        // Time sources are refreshed against the new Router each time a project finishes loading.
        Router = new TimeSourcePluginLoader();
        ActiveProject().RefreshTimeSources();
        //Update the Interfaces
        if (shouldAs)
        {
            DiscoverDevices();
            LoadMappings(); // Assign the matching mapping files
        }
        else
        {
            ActiveProject().ResetUniverseAssignments();
        }

        RefreshProject();
        UpdateAllPanels();

        // Channels are zeroed before any output starts, so nothing left over from a previous state
        // is sent.
        ActiveProject().ZeroAllInterfaceChannels();
        // Output starts only when both conditions hold: the caller allowed it, and this is a first
        // load.
        if (startOutput == true)
        {
            if (shouldAs)
            {
                ActiveProject().StartAllOutput();
            }
        }
        // The handlers are attached to the project that is active at this point.
        ActiveProject().AddFixtureAdded(new FixtureCallback(OnFixturesChanged));
        ActiveProject().AddFixtureRemoved(new FixtureCallback(OnFixturesChanged));
        if (FormManager.GetMainWindow() != null)
        {
            FormManager.GetMainWindow().RefreshPanels();
            FormManager.GetMainWindow().RefreshMenus();
        }
    }

    private static void CreateProject(AccessLevel2 baseStruct)
    {
        // All forms are closed first. The current project, which may be null, is then the source
        // for the clone that becomes the new active project.
        FormManager.CloseAllForms();
        // Load the Project into the project variable
        SetActiveProject(ShowData.Clone(ActiveProject(), baseStruct));

        // Is this first load?
        if (Show == null)
        {
            Show = new ShowController();
        }
        else
        {
            Show.Reset();
        }
    }

    private static bool HasProject()
    {
        return !(ActiveProject() == null);
    }

    private static void SetProjectFileName(string fn)
    {
        SettingsStore.StoreSetting(StringDecoder.DecryptString(-580200933), fn, StoreScope.Registry, AccessLevel.User);
    }

    private static string GetProjectFilePath()
    {
        return SettingsStore.GetString(StringDecoder.DecryptString(-580200933), string.Empty, StoreScope.Registry);
    }

    /// <summary>
    /// Scans from the end for the last forward or backward slash. For example, a recorded path of
    /// D:\Shows\gala.lls gives gala.lls; a bare name with no separator gives an empty string.
    /// </summary>
    public static string GetProjectFileName()
    {
        string sFullFileName = GetProjectFilePath();
        for (int i = sFullFileName.Length - 1; i >= 0; i -= 1)
        {
            if (sFullFileName[i] == '\\' || sFullFileName[i] == '/')
            {
                return sFullFileName.Substring(i + 1);
            }
        }
        return string.Empty;
    }

    public static bool LastProjectExists()
    {
        string vsFileName = GetProjectFilePath();
        if (vsFileName != string.Empty)
        {
            // Seed a fileinfo and check if it exists
            FileInfo fi = new FileInfo(vsFileName);
            if (fi.Exists)
            {
                return true;
            }
        }
        return false;
    }
    // Hand the fixture to the open subkey or submaster windows, or ask which one to open
    public static void ShowPresentation(Fixture2 base1, bool ForceDialog)
    {
        if (FormManager.dynamicForms == null)
        {
            return;
        }
        // The fixture is remembered before delivery, so GetPresentation returns it even when no
        // surface receives it.
        presentation = base1;
        // Can we just send the preset if there is a subform open already
        bool PresetSent = false;
        int i = FormManager.dynamicForms.Count - 1;
        // Open forms are walked from last to first. Every Subkeys or Submasters host receives the
        // fixture, and DoEvents lets the UI process messages between deliveries. Each entry must
        // be a FormHost, because host is used without a null check.
        for (int iii = i; iii >= 0; iii += -1)
        {
            FormHost host = FormManager.dynamicForms[iii] as FormHost;
            if ((host.GetFormType() == __FormTypes.Subkeys) || (host.GetFormType() == __FormTypes.Submasters))
            {
                ((ControlSurfaceBase)(object)host.GetForm()).TryLoadProject(base1);
                PresetSent = true;
                Application.DoEvents();
            }
        }
        if (PresetSent == false)
        {
            // We have no display of SM or SK to send it to

            // Ask if we would want to load it anyway
            if (ForceDialog)
            {
                // Yes opens Submasters, No opens Subkeys, and any other answer clears presentation
                // without opening a form.
                MessageDialog.MessageResult j = MessageDialog.ShowMessage(StringDecoder.DecryptString(-580200919) + base1.PresentableClassName + (StringDecoder.DecryptString(-580201026)), (StringDecoder.DecryptString(-580201138)), (StringDecoder.DecryptString(-580170978)), (StringDecoder.DecryptString(-580170947)), (StringDecoder.DecryptString(-580158103)), MessageDialog.IconKind.Warning);
                ControlSurfaceBase surface = null;
                if (j == MessageDialog.MessageResult.Yes)
                {
                    surface = (ControlSurfaceBase)(object)FormManager.ShowForm(__FormTypes.Submasters, FormManager.GetMainWindow());
                }
                else if (j == MessageDialog.MessageResult.No)
                {
                    surface = (ControlSurfaceBase)(object)FormManager.ShowForm(__FormTypes.Subkeys, FormManager.GetMainWindow());
                }
                else
                {
                    presentation = null;
                }
                if (surface != null)
                {
                    surface.TryLoadProject(base1);
                }
            }
        }
    }
    public static void ClearPresentation()
    {
        presentation = null;
    }
    public static Fixture2 GetPresentation()
    {
        return presentation;
    }

    public static void CloseProject()
    {
        // Settings are written before devices and threads are torn down, and the lock file is
        // released last.
        SaveRegistrySettings();
        SaveSettingsFile();
        // Close the input devices
        ShutdownDevices();
        if ((Show != null))
        {
            Show.TimedItems.Clear();
        }
        // Resetting here gives the following StopThreads call its full number of retries.
        RetryCount = 0; // Reset the shutdown handler
        StopThreads();
        Show = null;
        SetActiveProject(null);
        // DeleteBackup reads the recorded project path from the registry, which the steps above
        // leave unchanged.
        DeleteBackup();
        ReleaseLockFile();
        LogInfo
        (StringDecoder.DecryptString(-580202119), StringDecoder.DecryptString(-580181571), StringDecoder.DecryptString(-580201124), StringDecoder.DecryptString(-580201092));
    }

    private static void ShutdownDevices()
    {
        if (activeDevices == null)
        {
            return;
        }
        List<ControlGroup> cw = new List<ControlGroup>();
        MidiInputDevice usb1;
        // Close the open client objects
        foreach (ControlGroup f2 in activeDevices)
        {
            // Only MIDI devices are shut down and have their input handler cleared; every removal
            // is collected first and applied after the loop.
            usb1 = f2 as MidiInputDevice;
            if (usb1 == null)
                continue;
            usb1.Shutdown();
            usb1.ClearInputReceived();
            cw.Add(usb1);
        }
        foreach (ControlGroup kh in cw)
        {
            activeDevices.Remove(kh);
        }
        activeDevices.Clear();
        // Setting the list to null makes the next RefreshDevices start from an empty list instead
        // of reusing old devices.
        activeDevices = null;

    }

    // Get the master registry key
    public static RegistryKey GetSettingsKey()
    {
        // Opens the settings key under HKEY_CURRENT_USER for writing, and creates it when it is
        // missing.
        RegistryKey rk = Registry.CurrentUser.OpenSubKey((StringDecoder.DecryptString(-580201198)), true);
        if (rk == null)
        {
            rk = Registry.CurrentUser.CreateSubKey((StringDecoder.DecryptString(-580201198)));
        }
        return rk;
    }

    /// <summary>
    /// Opens or creates a writable child of the settings key, so callers always get a key they can
    /// write to.
    /// </summary>
    private static RegistryKey GetSubKey(string unitName)
    {
        RegistryKey rk = GetSettingsKey();
        RegistryKey rk2 = rk.OpenSubKey(unitName, true);
        if (rk2 == null)
        {
            rk2 = rk.CreateSubKey(unitName);
        }
        return rk2;
    }
    private static RegistryKey GetUniverseKey()
    {
        return GetSubKey((StringDecoder.DecryptString(-580201158)));
    }
    private static RegistryKey GetInterfaceKey()
    {
        return GetSubKey((StringDecoder.DecryptString(-580201270)));
    }

    /// <summary>
    /// Every value is deleted first, then the universe count is written under a fixed name followed
    /// by one value per universe: name SysId, data UniID. A repeated SysId overwrites the earlier
    /// value, and interfaces with null Universes add nothing.
    /// </summary>
    public static void SaveUniverseMap()
    {
        // Save out the current list of Universe Ids and the current requested Universe Count
        RegistryKey univTable = GetUniverseKey();

        //Clear the table
        string[] vals = univTable.GetValueNames();
        foreach (string s in vals)
        {
            univTable.DeleteValue(s, false);
        }

        // Define the current active Universe Count
        univTable.SetValue((StringDecoder.DecryptString(-580201255)), ActiveProject().GetUniverseCount());

        for (int i = 0; i < ActiveProject().InterfaceCount(); i++)
        {
            Interface pi = ActiveProject().GetInterface(i);
            if (pi.Universes != null)
            {
                foreach (Universe u in pi.Universes)
                {
                    // Save the Systemwide id with the assigned Universe Id on this system
                    univTable.SetValue(u.SysId, u.UniID);
                }
            }
        }
    }
    /// <summary>
    /// Only the value names matter: each interface SysId is stored with empty data, and
    /// AssignUniverseIds checks which names are present to tell known devices from new ones.
    /// </summary>
    public static void SaveInterfaceMap()
    {
        // Save out the current list of Devices
        RegistryKey univEnables = GetInterfaceKey();

        //Clear the table
        string[] vals = univEnables.GetValueNames();
        foreach (string s in vals)
        {
            univEnables.DeleteValue(s, false);
        }

        // Now walk the Device list and dump out each device
        for (int i = 0; i < ActiveProject().InterfaceCount(); i++)
        {
            Interface dne = ActiveProject().GetInterface(i);
            univEnables.SetValue(dne.SysId, string.Empty);
        }
    }
    #endregion

    #region Device Management

    // Burn dead devices and get ones from the renewal list
    public static void RescanDevices()
    {
        // Passes false so no renumbering prompt appears, then rebuilds universes and restarts
        // output. Mapping files are not reloaded on this path.
        ScanDevices(false);
        ActiveProject().RebuildUniverses();
        ActiveProject().StartAllOutput();
    }

    // Figure out the current device lineup
    private static void DiscoverDevices()
    {
        ScanDevices(true);
    }

    private static void ScanDevices(bool IsFirstPass)
    {
        // Interfaces are disconnected and mode flags cleared first, so the flags after a scan
        // reflect only hardware found in this scan.
        ActiveProject().DisconnectAllInterfaces();
        AppController.LicenseGate.ResetModeFlags();
        List<NetworkDevice> addDevices = NetworkDevice.Discover();
        connectedDeviceIds.Clear();

        // Figure out Usb
        if (addDevices != null)
        {
            // Each connected NetworkDevice is added as an interface, contributes the Dmx and Usb
            // flags and records its serial number for the file checks.
            foreach (NetworkDevice bkVar in addDevices)
            {
                if (bkVar.IsConnected)
                {
                    ActiveProject().AddInterface(bkVar);
                    AppController.LicenseGate.AddModeFlag(AccessLevel2.Dmx | AccessLevel2.Usb);
                    connectedDeviceIds.Add(bkVar.GetSerialNumber());
                }
            }
        }
        // Recorded files are checked whenever discovery returned any device, connected or not, and
        // before the DmxDevice probes below add their flags.
        if (addDevices != null && addDevices.Count > 0)
        {
            string emsg = AppController.LicenseGate.CheckAllProtectedFiles();
            if (emsg != string.Empty)
            {
                MessageDialog.ShowMessage(emsg, (StringDecoder.DecryptString(-580201236)), (StringDecoder.DecryptString(-580161441)), string.Empty, string.Empty, MessageDialog.IconKind.Warning);
            }
        }
        // Indexes are probed from zero until the first one that does not connect; each device
        // found adds the Dmx, Usb and Outsourced flags. The second loop repeats this with device
        // type 2.
        long cnt = 0;
        while (true)
        {
            DmxDevice te = new DmxDevice(1, (StringDecoder.DecryptString(-580201334)), cnt); // Device persistent id, interface index
            if (te.IsConnected == false)
            {
                break;
            }
            ActiveProject().AddInterface(te);
            AppController.LicenseGate.AddModeFlag(AccessLevel2.Dmx | AccessLevel2.Usb | AccessLevel2.Outsourced);
            cnt += 1;
        }

        cnt = 0;
        while (true)
        {
            DmxDevice tf = new DmxDevice(2, (StringDecoder.DecryptString(-580201320)), cnt); // Device persistent id, interface index
            if (tf.IsConnected == false)
            {
                break;
            }
            ActiveProject().AddInterface(tf);
            AppController.LicenseGate.AddModeFlag(AccessLevel2.Dmx | AccessLevel2.Usb | AccessLevel2.Outsourced);
            cnt += 1;
        }
        // The Outsourced flag is only added by the DmxDevice probes above, so network interfaces
        // are created only when at least one DmxDevice was found.
        if (AppController.LicenseGate.HasNetworkEntitlement())
        {
            foreach (NetworkInterface objAdapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (objAdapter.OperationalStatus == OperationalStatus.Up)
                {
                    foreach (IPAddressInformation objAddress in objAdapter.GetIPProperties().UnicastAddresses)
                    {
                        var ia = objAddress.Address;
                        {
                            if (ia.AddressFamily == AddressFamily.InterNetwork)
                            {
                                if (!(ia.Equals(IPAddress.Loopback)))
                                {
                                    string desc = string.Format((StringDecoder.DecryptString(-580201292)), objAdapter.Name);
                                    //CreateSocket
                                    ArtNetInterface te = new ArtNetInterface(desc, ia);
                                    ActiveProject().AddInterface(te);
                                    // A configuration change on any of these interfaces renumbers
                                    // and restarts output through OnInterfaceConfigurationChanged.
                                    te.ConfigurationChanged += new System.EventHandler(OnInterfaceConfigurationChanged);
                                }
                            }
                        }
                    }
                }
            }
        }
        // The first pass may prompt the user about renumbering; rescans pass false and assign ids
        // silently.
        AssignUniverseIds(IsFirstPass); // Get the latest Universe Ids
    }

    // Handle a dynamic ip address update by restarting communications with everything
    private static void OnInterfaceConfigurationChanged(object sender, System.EventArgs e)
    {
        Console.WriteLine(StringDecoder.DecryptString(-580201407));
        // Ids are reassigned without a prompt, then universes are rebuilt and output restarted
        // with the new addresses.
        AssignUniverseIds(false);
        ActiveProject().RebuildUniverses();
        ActiveProject().StartAllOutput();
    }

    // Decide what the new Universe Id should be
    // (or if we should even enable them)
    private static void AssignUniverseIds(bool canNotify)
    {
        // Load up the Universe Library
        RegistryKey ukTable = GetUniverseKey();
        // Get the Universe Count from last time
        int i = 1;
        // The default is a long, so a missing count fails the int test and leaves i at 1. A stored
        // DWORD comes back as int, and values below 1 are raised to 1; for example, a stored 0
        // becomes 1 and a stored 3 stays 3.
        object obj = ukTable.GetValue(StringDecoder.DecryptString(-580201255), 1L);
        if (obj is int)
        {
            i = (int)(obj);
            if (i < 1)
                i = 1;
        }
        ActiveProject().SetUniverseCount(i);
        // Get a list of last known device Ids
        string[] vals = ukTable.GetValueNames();
        foreach (string s in vals)
        {
            // Names starting with the decoded prefix are skipped, and every other name is matched
            // against a universe SysId in the project.
            if ((s != null) && !(s.StartsWith(StringDecoder.DecryptString(-580159507))))
            {
                int idNum = -1;
                Universe sa = ActiveProject().FindUniverseBySysId(s);
                if (sa != null)
                {
                    // And assign the old id, if valid
                    obj = ukTable.GetValue(s, -1L);
                    if (obj is int)
                    {
                        idNum = (int)obj;
                    }
                    if (AppController.LicenseGate.IsUniverseUsable(sa))
                    {
                        sa.UniID = idNum;
                    }
                    else
                    {
                        // It's disabled, so don't stick to that Id
                        sa.UniID = -1;
                    }
                }
            }
        }

        // Force Fresh Indexes?
        RegistryKey suppress = GetInterfaceKey();
        string[] unused = suppress.GetValueNames();
        bool okay = false;
        for (i = 0; i < ActiveProject().InterfaceCount(); i++)
        {
            Interface dgd = ActiveProject().GetInterface(i);
            // Only DmxDevice and NetworkDevice interfaces count. The first one missing from the
            // stored interface map (a DmxDevice, or a NetworkDevice with entitlement) is enough to
            // offer renumbering.
            if ((dgd as DmxDevice != null) || (dgd as NetworkDevice != null))
            {
                bool found = false;
                // Is this device already known?
                foreach (string s in unused)
                {
                    if (s == dgd.SysId)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    // A new device of an expected type
                    if (dgd as DmxDevice != null || AppController.LicenseGate.HasEntitlement())
                    {
                        // lets see if we need to rethink our labels...
                        okay = true;
                        break;
                    }
                }
            }
        }
        if (okay == true)
        {
            // Yes renumbers all universes, No opens the universe manager, and any other answer
            // keeps the stored ids.
            if (canNotify == true)
            {
                MessageDialog.MessageResult answer = MessageDialog.ShowMessage((StringDecoder.DecryptString(-580201374)), (StringDecoder.DecryptString(-580140214)), StringDecoder.DecryptString(-580199550), StringDecoder.DecryptString(-580199536), StringDecoder.DecryptString(-580199510));
                if (answer == MessageDialog.MessageResult.Yes)
                {
                    RenumberUniverses();
                }
                else if (answer == MessageDialog.MessageResult.No)
                {
                    FormManager.ShowForm(__FormTypes.UnivManager, FormManager.GetMainWindow());
                }
            }
        }
        // The interface map is rewritten every time, so devices seen in this scan count as known
        // next time.
        SaveInterfaceMap();
    }

    // Number Available Devices based off the incoming Unit Number
    private static void RenumberUniverses()
    {
        // Ids are consecutive across allowed interfaces in interface order. Two allowed interfaces
        // with two and one universes get ids 0, 1 and 2. Allowed interfaces must have non-null
        // Universes, because only the other branch checks for null.
        int j = 0;
        for (int i = 0; i < ActiveProject().InterfaceCount(); i++)
        {
            Interface dwp = ActiveProject().GetInterface(i);
            if (AppController.LicenseGate.IsInterfaceAllowed(dwp))
            {
                foreach (Universe u in dwp.Universes)
                {
                    u.UniID = j;
                    j += 1;
                }
            }
            else
            {
                // Autoreset the device
                if (dwp.Universes != null)
                {
                    foreach (Universe u in dwp.Universes)
                    {
                        // Universes on interfaces that are not allowed are set to -1 so they are
                        // not addressed.
                        u.UniID = -1;
                    }
                }
            }
        }
    }
    #endregion

    #region MapOut File Management

    // Load in a mapping out file as the base mapping file
    public static void ReloadMappings()
    {
        LoadMappings();
    }

    // Load and match the Mapping out Files found, while keeping track of those that are new for next time
    private static void LoadMappings()
    {
        // Nothing happens before LoadProjectFiles or GetProjectFiles has created the list.
        if (mappingFiles == null)
        {
            return;
        }
        // Start from a fresh point
        RefreshDevices();

        // Go thru the devices we just discovered
        List<string> alreadyLoaded = new List<string>();
        MidiInputDevice gi;
        foreach (ControlGroup ep in activeDevices)
        {
            gi = ep as MidiInputDevice;
            if (gi == null)
            {
                continue;
            }

            foreach (PathListItem ao in mappingFiles)
            {
                if (MatchesAlias(ao.dir, gi.Name))
                {
                    // We're not handling errors for the moment
                    XmlTextReader xr = new XmlTextReader(ao.filePath);
                    xr.XmlResolver = null;
                    try
                    {
                        XmlSerializer xs = new XmlSerializer(typeof(SubPageControl));
                        SubPageControl spt = (SubPageControl)xs.Deserialize(xr);
                        spt.UpdateControlCount();
                        if (!(alreadyLoaded.Contains(spt.Name)))
                        {
                            spt.ParentDevice = gi;
                            gi.MappableControls.Add(spt);
                            alreadyLoaded.Add(spt.Name);
                        }
                    }
                    finally
                    {
                        xr.Close();
                    }
                }
            }
            // Only devices that received at least one mapping are added as presets and started.
            if (gi.MappableControls.Count > 0)
            {
                ActiveProject().AddPreset(gi);
                gi.StartDevice();
            }
        }
    }

    private static bool MatchesAlias(List<string> parentAliases, string givenAlias)
    {
        // The decoded text is removed from the device name, and the match is then a case-sensitive
        // substring test. For example, alias "Launch" matches the name "Launchpad X" when the
        // removed text does not occur in it. An empty alias matches every name.
        givenAlias = givenAlias.Replace((StringDecoder.DecryptString(-580157934)), string.Empty);
        foreach (string s in parentAliases)
        {
            if (givenAlias.Contains(s))
            {
                return true;
            }
        }
        return false;
    }

    public static void AttachSubPage(SubPageControl base1)
    {
        if (mappingFiles == null)
        {
            return;
        }

        // Refreshing first means the sub page is offered to the devices connected now.
        RefreshDevices();

        // Look for parents
        foreach (ControlGroup ep in activeDevices)
        {
            MidiInputDevice gi = ep as MidiInputDevice;
            if (gi != null)
            {
                // The sub page is added to every device whose name its ParentAlias contains, and
                // ParentDevice ends up pointing at the last of them.
                if (base1.ParentAlias.Contains(gi.Name))
                {
                    base1.ParentDevice = gi;
                    gi.MappableControls.Add(base1);
                    base1.UpdateControlCount();
                    base1.ZeroOutput();
                }
                if (gi.MappableControls.Count > 0)
                {
                    bool addToQueue = false;
                    // Is this Device already in the queue?
                    foreach (ControlGroup ep2 in activeDevices)
                    {
                        MidiInputDevice gi1 = ep2 as MidiInputDevice;
                        if (gi1 != null && gi1.Name == gi.Name)
                        {
                            addToQueue = true;
                            break;
                        }
                    }
                    if (!addToQueue)
                    {
                        ActiveProject().AddPreset(gi);
                        gi.StartDevice();
                    }
                }
            }
        }
    }
    #endregion

    #region Thread Management

    public static ArrayList GetThreads()
    {
        // Returns the live list, so changes made by the caller change what StopThreads will
        // signal.
        return threads;
    }
    // Add a thread to the shutdown queue
    public static void RegisterThread(ThreadWorker j)
    {
        threads.Add(j);
        // Registration is logged at Fine level with the worker itself as the caller.
        LogMessage(LogDetail.Fine, j, StringDecoder.DecryptString(-580199491));
    }
    // Remove a thread from the shutdown queue
    public static void UnregisterThread(ThreadWorker j)
    {
        threads.Remove(j);
    }
    // Shut down all running threads
    public static void StopThreads()
    {
        int i = 0;
        try
        {
            // Go through the ArrayList
            // Shut down the object
            i = threads.Count - 1;
            // Workers are signalled from the last to the first and stay in the list; the method
            // does not wait for them to end.
            for (; i >= 0; i += -1)
            {
                Console.WriteLine(((ThreadWorker)threads[i]).GetName() + (StringDecoder.DecryptString(-580199606)) + System.Enum.GetName(typeof(System.Threading.ThreadState), ((ThreadWorker)threads[i]).GetState()) + (StringDecoder.DecryptString(-580161484)));
                ((ThreadWorker)threads[i]).SignalStop();
            }
        }
        catch (System.NullReferenceException)
        {
            // A null entry is removed and the whole pass is retried.
            if (threads[i] == null)
            {
                threads.RemoveAt(i);
            }
            // The count is checked before it is incremented, so starting from 0 there are at most
            // six retries (counts 0 to 5); the count carries over between calls until CloseProject
            // resets it.
            byte tries = RetryCount;
            RetryCount += (byte)(1); // Only try so many times
            if (tries < 6)
            {
                StopThreads();
            }
        }
        catch (System.Exception e)
        {
            Console.WriteLine((StringDecoder.DecryptString(-580199582)) + e.Message);
            Console.WriteLine(e.StackTrace);
            // Try again in a little bit of time
            byte tries = RetryCount;
            RetryCount += (byte)(1); // Only try so many times
            if (tries < 6)
            {
                StopThreads();
            }
        }
    }
    #endregion

    #region Application Support

    // Spawn the External Display Program in another process space
    public static void LaunchExternalProcess()
    {
        // Determine the path to the Client
        string location = Environment.GetEnvironmentVariable((StringDecoder.DecryptString(-580199558)));
        // The environment variable must be set; a null value throws when EndsWith is called on it.
        if (!location.EndsWith((StringDecoder.DecryptString(-580163245))))
        {
            location += (StringDecoder.DecryptString(-580163245));
        }
        Process program = new Process();
        program.StartInfo.FileName = location + (StringDecoder.DecryptString(-580199667));
        // The arguments folder path is passed as the whole argument string of the started process.
        program.StartInfo.Arguments = AppController.Paths.GetArgumentsPath();
        program.Start();
    }

    #endregion

    #region New Version Check

    // Build the notifier
    public static void InitializeNotifier()
    {
        // The notifier and its result handler are created only once while Notifier is non-null.
        if (Notifier == null)
        {
            Notifier = new XmlLogger.DiagnosticReport();
            Notifier.AddResultHandler(new ReportDownloader.ResultHandler(OnReportResult));
        }
    }

    // Handle the result events generated by the notifier
    private static void OnReportResult(object sender, ReportDownloader.ResultEventArgs e)
    {
        // An open progress window takes the result. Otherwise a NotificationForm is shown: on
        // success it offers one item and clears Notifier, and on failure it offers a retry item
        // that calls Regenerate and a dismiss item that clears Notifier.
        if (ProgressWindow != null && ProgressWindow.Disposing == false && ProgressWindow.IsDisposed == false)
        {
            ProgressWindow.ApplyState(e.Success);
        }
        else
        {
            NotificationForm we = new NotificationForm();
            if (e.Success == true)
            {
                we.CloseOn = NotificationForm.NotificationKind.Cancel;
                we.Title = StringDecoder.DecryptString(-580192549);
                we.Message = StringDecoder.DecryptString(-580199654);
                we.SetIcon((StringDecoder.DecryptString(-580164314)));
                we.AddItem(StringDecoder.DecryptString(-580160744), null);
                Notifier = null;
            }
            else
            {
                we.CloseOn = NotificationForm.NotificationKind.OkayCancel;
                we.Title = StringDecoder.DecryptString(-580199803);
                we.Message = StringDecoder.DecryptString(-580199791);
                we.SetIcon(StringDecoder.DecryptString(-580129145));
                we.AddItem(StringDecoder.DecryptString(-580199832), new EventHandler(OnNotificationAccepted));
                we.AddItem(StringDecoder.DecryptString(-580161352), new EventHandler(OnNotificationDismissed));
            }
            we.Show(FormManager.GetMainWindow());
        }
        if (e.Success == true)
        {
            // Runs on success in both branches and needs a main window, because the result of
            // GetMainWindow is used without a null check.
            FormManager.GetMainWindow().ShowUpdateAvailable();
        }
    }

    private static void OnNotificationDismissed(object sender, EventArgs e)
    {
        Notifier = null;
    }

    private static void OnNotificationAccepted(object sender, EventArgs e)
    {
        // Needs Notifier to still be set; after OnNotificationDismissed it is null.
        Notifier.Regenerate();
    }
    #endregion



    internal static void CheckFirmwareUpdates()
    {
        // The whole check is skipped once the registry flag is false; it defaults to true.
        if (SettingsStore.GetBool((StringDecoder.DecryptString(-580199816)), true, StoreScope.Registry))
        {
            for (int i = 0; i < ActiveProject().InterfaceCount(); i++)
            {
                Interface dgH = ActiveProject().GetInterface(i);
                if (dgH.FirmwareUpdateCheck() == Interface.FirmwareStatus.UpdateAvailable)
                {
                    // Ask if we should update this interface now
                    MessageDialog.MessageResult x = MessageDialog.ShowMessage((StringDecoder.DecryptString(-580199907)) + dgH.Name + (StringDecoder.DecryptString(-580199878)), (StringDecoder.DecryptString(-580199949)), (StringDecoder.DecryptString(-580158109)), (StringDecoder.DecryptString(-580158103)), string.Empty, (StringDecoder.DecryptString(-580200051)), MessageDialog.IconKind.Warning);
                    // The answer is tested as bit flags. DontAskAgain stores false for future
                    // runs, but the remaining interfaces in this loop are still checked.
                    if ((x & MessageDialog.MessageResult.DontAskAgain) != 0)
                    {
                        SettingsStore.StoreSetting(StringDecoder.DecryptString(-580199816), false, StoreScope.Registry, AccessLevel.User);
                    }
                    if ((x & MessageDialog.MessageResult.Yes) != 0)
                    {
                        // An UpdateFirmware result of zero is reported as success, and any other
                        // value as a warning.
                        if ((int)dgH.UpdateFirmware() == (int)(0))
                        {
                            MessageDialog.ShowMessage((StringDecoder.DecryptString(-580200015)), (StringDecoder.DecryptString(-580199949)), (StringDecoder.DecryptString(-580161441)), string.Empty, string.Empty, MessageDialog.IconKind.Information);
                        }
                        else
                        {
                            MessageDialog.ShowMessage((StringDecoder.DecryptString(-580200092)), (StringDecoder.DecryptString(-580199949)), (StringDecoder.DecryptString(-580161441)), string.Empty, string.Empty, MessageDialog.IconKind.Warning);
                        }
                    }
                }
            }
        }
    }
    public static class LicenseGate
    {
        /// <summary>
        /// The values are compared with greater-than in CheckProtectedFiles, so their order
        /// matters: Unreadable 1, then Mismatch 2, then Verified 16. As flags they can also be
        /// combined, for example 1 | 16 = 17 in integrityState.
        /// </summary>
        [Flags]
        public enum IntegrityLevel
        {
            Unreadable = 1,
            Mismatch = 2,
            Verified = 16,
        }

        /// <summary>
        /// Filled by ScanDevices from discovered hardware and cleared at the start of each scan.
        /// </summary>
        private static AccessLevel2 modeFlags = AccessLevel2.None;
        /// <summary>
        /// Each CheckProtectedFiles call ORs its result into this value, so it only gains bits
        /// until SetIntegrityState replaces it.
        /// </summary>
        private static IntegrityLevel integrityState;
        // Placeholder: supply the real 32-byte table
        private static byte[] shuffleTable = new byte[32];

        internal static IntegrityLevel GetIntegrityState()
        {
            return integrityState;
        }

        internal static void SetIntegrityState(IntegrityLevel EchoFlag)
        {
            integrityState = EchoFlag;
        }

        internal static void ResetModeFlags()
        {
            modeFlags = AccessLevel2.None;
        }

        public static void AddModeFlag(AccessLevel2 atLoc)
        {
            // A bitwise OR, so adding the same flag twice changes nothing.
            modeFlags |= atLoc;
        }
        public static AccessLevel2 GetModeFlags()
        {
            return modeFlags;
        }
        internal static AccessLevel2 ParseMode(XmlAttribute xa)
        {
            // The attribute text is lowercased before it is compared with three decoded values;
            // any other text, like the third value, gives Outsourced.
            string mode = xa.InnerText.ToLower();
            if (mode == StringDecoder.DecryptString(-580242240))
            {
                return AccessLevel2.Dmx;
            }
            else if (mode == StringDecoder.DecryptString(-580201615))
            {
                return AccessLevel2.Usb;
            }
            else if (mode == StringDecoder.DecryptString(-580243370))
            {
                return AccessLevel2.Outsourced;
            }
            return AccessLevel2.Outsourced;
        }
        internal static void WriteMode(XmlTextWriter xr, AccessLevel2 EchoLoc)
        {
            string Value = string.Empty;
            // Only the three single values map to text; None or a combination writes the attribute
            // with an empty value.
            switch (EchoLoc)
            {
                case AccessLevel2.Dmx:
                    Value = StringDecoder.DecryptString(-580162317);
                    break;
                case AccessLevel2.Usb:
                    Value = StringDecoder.DecryptString(-580201607);
                    break;
                case AccessLevel2.Outsourced:
                    Value = StringDecoder.DecryptString(-580166536);
                    break;
            }
            xr.WriteAttributeString(StringDecoder.DecryptString(-580162531), Value);
        }

        public static bool HasMode(AccessLevel2 checkEchoLoc)
        {
            // True when the project's file format shares any bit with the argument, or when the
            // format is exactly Outsourced. For example, format Dmx checked against Usb gives
            // false, and format Outsourced gives true for any argument.
            return ((AppController.ActiveProject().GetFileFormat() & checkEchoLoc) != 0 || AppController.ActiveProject().GetFileFormat() == AccessLevel2.Outsourced);
        }

        public static bool HasEntitlement()
        {
            // True when hardware found in the last scan shares a bit with the project's file
            // format. A scan that found only NetworkDevice entries sets Dmx and Usb, so a project
            // whose format is Outsourced gets false. An active project is required.
            return (((modeFlags & AppController.ActiveProject().GetFileFormat()) == 0) == false);
        }
        public static bool HasNetworkEntitlement()
        {
            // True only when the Outsourced flag is set, which ScanDevices does only when a
            // DmxDevice was found.
            return (((modeFlags & AccessLevel2.Outsourced) == 0) == false);
        }

        public static bool IsUniverseAllowed(Universe u)
        {
            return IsInterfaceAllowed(u.Interface);
        }
        public static bool IsInterfaceAllowed(Interface iface)
        {
            // && binds tighter than ||, so a DmxDevice is always allowed, a NetworkDevice only
            // with entitlement, and any other interface type, such as ArtNetInterface, is never
            // allowed.
            return iface is DmxDevice || iface is NetworkDevice && HasEntitlement();
        }
        public static bool IsUniverseUsable(Universe u)
        {
            return IsInterfaceUsable(u.Interface);
        }
        public static bool IsInterfaceUsable(Interface iface)
        {
            // Every interface that is not a NetworkDevice counts as usable. An ArtNetInterface is
            // therefore usable but not allowed: AssignUniverseIds keeps its stored id, while
            // RenumberUniverses sets it to -1.
            if (!(iface is NetworkDevice))
            {
                return true;
            }
            else
            {
                return HasEntitlement();
            }
        }
        public static string GetModeName(AccessLevel2 checkEchoLoc)
        {
            // Only the three single values have names; anything else, including combined flags,
            // gives an empty string.
            switch (checkEchoLoc)
            {
                case AccessLevel2.Dmx:
                    return StringDecoder.DecryptString(-580151634);
                case AccessLevel2.Usb:
                    return (StringDecoder.DecryptString(-580137905));
                case AccessLevel2.Outsourced:
                    return (StringDecoder.DecryptString(-580151985));
            }
            return string.Empty;
        }
        public static string GetCurrentModeName()
        {
            return GetModeName(AppController.ActiveProject().GetFileFormat());
        }

        // Give us a list of devices that fail a State Test
        public static string CheckProtectedFiles(out bool showOnce, string sPath)
        {
            // Lets see the minimums needed
            IntegrityLevel maxCheck = IntegrityLevel.Unreadable;
            foreach (string fi in AppController.connectedDeviceIds)
            {
                IntegrityLevel u = CheckFile(sPath, fi);
                if (u > maxCheck)
                {
                    maxCheck = u;
                }
            }

            // The test result
            if (maxCheck > IntegrityLevel.Mismatch)
            {
                showOnce = true;
            }
            else
            {
                showOnce = false;
            }

            // Mark that we have run a test at the global level
            integrityState |= maxCheck;

            // Only verified files are added to the recorded list that CheckAllProtectedFiles later
            // walks.
            if (maxCheck > IntegrityLevel.Mismatch)
            {
                RecordPath(sPath);
            }

            switch (maxCheck)
            {
                case IntegrityLevel.Unreadable:
                    return (StringDecoder.DecryptString(-580201727)) + sPath;
                case IntegrityLevel.Mismatch:
                    return (StringDecoder.DecryptString(-580201687));
                case IntegrityLevel.Verified:
                    return (StringDecoder.DecryptString(-580201757));
                default:
                    return (StringDecoder.DecryptString(-580201844));
            }
        }
        private static void RecordPath(string sPath)
        {
            // Check for noted path
            string s = SettingsStore.GetString(StringDecoder.DecryptString(-580201805), string.Empty, StoreScope.Registry);
            // The recorded list is one registry string with each path followed by a carriage
            // return. Recording "a" and then "b" gives "a\rb\r", and a path already present is not
            // added again.
            string[] sa = s.Split('\r');
            foreach (string catalogedPath in sa)
            {
                if (catalogedPath == sPath)
                {
                    // Already noted, return
                    return;
                }
            }
            s += sPath + '\r';
            SettingsStore.StoreSetting(StringDecoder.DecryptString(-580201805), s, StoreScope.Registry, AccessLevel.User);
            // Done
        }
        private static IntegrityLevel CheckFile(string filePath, string sName)
        {
            try
            {
                // The file is read as a 256-byte header, a 32-byte block, and the remainder. A
                // 1000-byte file gives a remainder of 712 bytes; a file shorter than 288 bytes
                // gives a negative size, whose exception is caught below.
                Stream PC = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                byte[] hd = new byte[256];
                byte[] diff = new byte[32];
                int yval = (int)PC.Length - 32 - 256;
                byte[] sd = new byte[yval];
                try
                {
                    PC.Read(hd, 0, 256);
                    PC.Read(diff, 0, 32);
                    PC.Read(sd, 0, yval);
                }
                finally
                {
                    PC.Close();
                }
                // Thirty-two bytes are picked from the header according to the device name and
                // XORed with the 32-byte block. The result must equal the SHA-256 of the name for
                // the file to verify.
                byte[] xd = ExtractBytes(hd, sName, 32);
                int i;
                for (i = 0; i <= 31; i++)
                {
                    xd[i] = ((byte)(xd[i] ^ diff[i]));
                }
                bool result = HashMatches(sName, xd);
                if (result == true)
                {
                    return IntegrityLevel.Verified;
                }
                else
                {
                    return IntegrityLevel.Mismatch;
                }
            }
            catch
            {
                return IntegrityLevel.Unreadable;
            }
        }
        private static bool HashMatches(string strInput, byte[] input)
        {
            HashAlgorithm ha = SHA256.Create();
            // The string is hashed in UTF-32, four bytes per character, and the first 32 bytes of
            // input are compared with the digest one by one, stopping at the first difference.
            byte[] pfb = ha.ComputeHash(Encoding.UTF32.GetBytes(strInput));
            bool result = true;
            int i;
            for (i = 0; i < 32; i++)
            {
                if (pfb[i] != input[i])
                {
                    result = false;
                    break;
                }
            }
            return result;
        }
        // Pull out some bytes and jumble them a little
        private static byte[] ExtractBytes(byte[] data, string closingPass, int ReturnLength)
        {
            // Determine shift
            byte r = byte.Parse(closingPass.Substring(closingPass.Length - 2, 2));
            r %= 8;
            byte[] output = new byte[ReturnLength];
            for (int i = 0; i < ReturnLength; i++)
            {
                // Shift stuff around
                byte h = shuffleTable[i];
                // This rotates each table byte right by r bits. Taking 5 with r = 2: 5 >> 2 = 1, 5
                // << 6 = 320, 1 | 320 = 321, and the byte cast keeps 65. With r = 0 the byte is
                // unchanged. The result indexes the 256-byte header, so every byte value is in
                // range.
                byte k = (byte)(h >> r | h << (8 - r));
                // Each computed index is also written to the console.
                Console.WriteLine((int)k);
                output[i] = data[k];
            }
            return output;
        }

        internal static string CheckAllProtectedFiles()
        {
            bool askOnce = true;
            string s = SettingsStore.GetString(StringDecoder.DecryptString(-580201805), string.Empty, StoreScope.Registry);
            string[] sa = s.Split('\r');
            StringBuilder m = new StringBuilder(StringDecoder.DecryptString(-580201907));
            // The trailing carriage return leaves an empty last entry, which is skipped here.
            foreach (string sPath in sa)
            {
                if (sPath != string.Empty)
                {
                    // Test the file
                    bool asl;
                    string result = CheckProtectedFiles(out asl, sPath);
                    // Every path that is not verified adds its message. The combined text,
                    // starting with the decoded heading, is returned if any path failed;
                    // otherwise, or with no recorded paths, the result is an empty string.
                    if (asl == false)
                    {
                        askOnce = false;
                        m.Append(result);
                    }
                }
            }
            // Send a user modal error
            if (askOnce == false)
            {
                return m.ToString();
            }
            return string.Empty;
        }
    }
}
