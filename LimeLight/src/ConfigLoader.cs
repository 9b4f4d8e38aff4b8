using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;

public sealed class ConfigLoader
{
	private ArrayList categories = new ArrayList();

	public ConfigLoader()
	{
		// Test to see if color file exists.
		FileInfo fi = new FileInfo(AppController.Paths.GetBackupsFolder());
		// The default file is written only when absent, and the path is checked again after
		// writing.
		if (!fi.Exists)
		{
			// It doesn't.  Go back to the default user data folder, where the default file ships.
			AppController.Paths.ApplyPathFlags(AppController.Paths.PathFlags.UserData);
			fi = new FileInfo(AppController.Paths.GetBackupsFolder());

			// Make sure the default one exists.
			if (!fi.Exists)
				throw new LightingException("Unable to create default terms for objective highlighting/categorizing.");
		}
		fi = null;

		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.Load(AppController.Paths.GetBackupsFolder());

		// Parse the document and extract the values.
		foreach (XmlNode node in xmlDoc["Colors"].ChildNodes)
		{
			if (node.Name == "Category")
			{
				ConfigEntry pd = new ConfigEntry();
				pd.SetName(((XmlElement) node).GetAttribute("name"));

				foreach (XmlNode n in node.ChildNodes)
				{
					pd.AddValue(n.Name, n.InnerText);
				}
				categories.Add(pd);
			}
		}
	}

	public bool TryGetColor(string name, string term, out int R, out int G, out int B)
	{
		R = G = B = 0;

		foreach (ConfigEntry pd in categories)
		{
			StringPair c = pd.FindPair(name);

			// The first category with a matching pair wins; with no match all three channels stay
			// 0.
			if (!c.IsEmpty() && c.Second == term)
			{
				R = pd.Color.R;
				G = pd.Color.G;
				B = pd.Color.B;
				return true;
			}
		}

		return false;
	}

	public ArrayList GetDistinctNames()
	{
		ArrayList uniqueCategories = new ArrayList();

		// Run the parameters and grab the unique categories.  We need this list in a array list
		// so that we can obtain it as objects.
		for (int i = 0; i < categories.Count; i++)
		{
			ConfigEntry pd = (ConfigEntry) categories[i];

			for (int j = 0; j < pd.GetCount(); j++)
			{
				StringPair c = pd.GetPair(j);

				// IndexOf returns -1 when absent, so ~index is always 0 and each new name goes in
				// front.
				int index = uniqueCategories.IndexOf(c.First);
				if (index < 0)
				{
					uniqueCategories.Insert(~index, c.First);
				}
			}
		}
		return uniqueCategories;
	}

	public List<string> GetValuesFor(string category)
	{
		List<string> terms = new List<string>();
		foreach (ConfigEntry pd in categories)
		{
			for (int j = 0; j < pd.GetCount(); j++)
			{
				StringPair c = pd.GetPair(j);

				// Values are gathered over every category, so repeats are kept.
				if (c.First == category)
				{
					terms.Add(c.Second);
				}
			}
		}
		return terms;
	}
}
