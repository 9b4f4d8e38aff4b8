using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using LLPluginBase;

/// <summary>
/// Collection of all TCTimeSources
/// </summary>
public sealed class TimeSourcePluginLoader
{
	/// <summary>
	/// Used to show available time sources
	/// </summary>
	public System.Collections.ArrayList TimeSourcePlugins = new System.Collections.ArrayList();

	public System.Collections.ArrayList PluginInstances = new System.Collections.ArrayList();

	/// <summary>
	/// For clean initialization
	/// </summary>
	public TimeSourcePluginLoader()
	{
		// The constructor throws if the plugin folder still cannot be found after the path flags
		// are applied.
		Reload();	//call the code to find time sources
	}

	#region Public member methods
	/// <summary>
	/// Get plugins
	/// </summary>
	public void Reload()
	{
		// Both lists are cleared first, so a reload replaces the plugins instead of adding
		// duplicates.
		TimeSourcePlugins.Clear();
		PluginInstances.Clear();

		DirectoryInfo di = new DirectoryInfo(AppController.Paths.GetLogsFolder());

		if (!di.Exists)
		{
			AppController.Paths.ApplyPathFlags(AppController.Paths.PathFlags.Logs);
			di = new DirectoryInfo(AppController.Paths.GetLogsFolder());
			if (!di.Exists)
				throw new ProcessingException("Can't find timecode source path");
		}

		// Each DLL is loaded with LoadFrom; a file that fails to load or whose types cannot be
		// read stops the whole reload.
		foreach(FileInfo fi in di.GetFiles("*.dll"))
		{
			LoadDLL(fi.FullName);
		}
	}
	#endregion
	#region Private member methods
	/// <summary>
	/// Load the DLL at the given file path, and get any valid
	/// TimeSource objects, which are usually ILLTimeSources
	/// </summary>
	/// <param name="filePath"></param>
	private void LoadDLL(string filePath)
	{
		// Load the assembly from its path:
		Assembly testAssembly = System.Reflection.Assembly.LoadFrom(filePath);

		// Get the types of objects contained in it:
		foreach (Type type in testAssembly.GetTypes())
		{
			// If it's public and not abstract, it may be useful:
			if (type.IsPublic && !type.IsAbstract)
			{
				// Check to see if it implements our interface:
				Type t = type.GetInterface("ILLTimeSourcePlugin", true);

				// The interface is matched by name, ignoring case, and the instance is cast to it.
				if (t != null)
				{
					// Make an instance of the type:
					LLPluginBase.ILLTimeSourcePlugin plug =
						(ILLTimeSourcePlugin)Activator.CreateInstance(testAssembly.GetType(type.ToString()));
				
					// The same initialized instance is stored in both lists.
					plug.Initialize();

					TimeSourcePlugins.Add(plug);
					PluginInstances.Add(plug);
				}
			}
		}
	}
	#endregion
}
