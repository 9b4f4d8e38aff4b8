/*
 * Keeps a list of Entry objects read from XML, lets callers find, add, replace and extract them by
 * group, and writes them back as XML. Both constructors parse through ReadDocument, which sorts
 * the list once it has read the entries. AddOrReplace, LookupCore, GetRange and RemoveDuplicates
 * rely on that order, through binary search or by comparing neighbours. Code that changes the list
 * from outside must re-sort it before using them.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Collections;

public sealed partial class EntryStore
{
	/// <summary>
	/// Live list; GetEntries returns this same instance, so changes made through it affect every
	/// later search.
	/// </summary>
	private ArrayList entries = new ArrayList();

	/// <summary>
	/// Loads a fixed file under the startup folder and tries a second fixed name if the first load
	/// fails for any reason.
	/// </summary>
	public EntryStore()
	{
		try
		{
			string text = Application.StartupPath;
			// The suffix is appended only when it is absent, so it never appears twice.
			if (!text.EndsWith(StringDecoder.DecryptString(-580163245)))
			{
				text += StringDecoder.DecryptString(-580163245);
			}
			XmlDocument xmlDocument = new XmlDocument();
			try
			{
				xmlDocument.Load(text + StringDecoder.DecryptString(-580163237));
			}
			catch
			{
				try
				{
					xmlDocument.Load(text + StringDecoder.DecryptString(-580163215));
				}
				catch (Exception ex)
				{
					// If the second load also fails, its exception is rethrown, and the outer
					// handler catches only XmlException, so an error such as a missing file leaves
					// the constructor.
					throw ex;
				}
			}
			ReadDocument(xmlDocument);
		}
		catch (XmlException)
		{
		}
	}

	/// <summary>
	/// Failures of Load are swallowed, and reading is skipped when no root element was parsed,
	/// which leaves the list empty.
	/// </summary>
	public EntryStore(string path)
	{
		try
		{
			XmlDocument xmlDocument = new XmlDocument();
			try
			{
				xmlDocument.Load(path);
			}
			catch
			{
			}
			if (xmlDocument.DocumentElement != null)
			{
				ReadDocument(xmlDocument);
			}
		}
		catch (XmlException)
		{
		}
	}

	/// <summary>
	/// Each root child whose lowercased name matches the group element yields entries from its
	/// children, each built with the group's attribute value. One kind of child fills Name,
	/// Template, Category, Group, Description, Flagged, Value and Alias. The other kind fills Name,
	/// Template, Category, Group, RangeLow and RangeHigh. Other names are ignored.
	/// </summary>
	private void ReadDocument(XmlDocument document)
	{
		try
		{
			XmlNode documentElement = document.DocumentElement;
			IEnumerator enumerator = documentElement.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					XmlNode xmlNode = (XmlNode)enumerator.Current;
					if (xmlNode.Name.ToLower() == StringDecoder.DecryptString(-580163303))
					{
						string innerText = xmlNode.Attributes[StringDecoder.DecryptString(-580163286)].InnerText;
						IEnumerator enumerator2 = xmlNode.GetEnumerator();
						try
						{
							while (enumerator2.MoveNext())
							{
								XmlNode xmlNode2 = (XmlNode)enumerator2.Current;
								if (xmlNode2.Name.ToLower() == StringDecoder.DecryptString(-580163265))
								{
									Entry entry = new Entry(innerText);
									IEnumerator enumerator3 = xmlNode2.Attributes.GetEnumerator();
									try
									{
										while (enumerator3.MoveNext())
										{
											XmlAttribute xmlAttribute = (XmlAttribute)enumerator3.Current;
											string attrName;
											if ((attrName = xmlAttribute.Name.ToLower()) != null)
											{
												if (attrName == StringDecoder.DecryptString(-580163387))
												{
													entry.Name = xmlAttribute.InnerText;
												}
												else if (attrName == StringDecoder.DecryptString(-580163384))
												{
													entry.Template = xmlAttribute.InnerText;
												}
												else if (attrName == StringDecoder.DecryptString(-580163367))
												{
													entry.Category = xmlAttribute.InnerText;
												}
												else if (attrName == StringDecoder.DecryptString(-580163350))
												{
													entry.Group = xmlAttribute.InnerText;
												}
												else if (attrName == StringDecoder.DecryptString(-580163331))
												{
													entry.Description = xmlAttribute.InnerText;
												}
												else if (attrName == StringDecoder.DecryptString(-580163454))
												{
													bool.TryParse(xmlAttribute.InnerText, out entry.Flagged);
												}
												else if (attrName == StringDecoder.DecryptString(-580163437))
												{
													float.TryParse(xmlAttribute.InnerText, out entry.Value);
												}
												else if (attrName == StringDecoder.DecryptString(-580163418))
												{
													entry.Alias = xmlAttribute.InnerText;
												}
											}
										}
									}
									finally
									{
										IDisposable disposable = enumerator3 as IDisposable;
										if (disposable != null)
										{
											disposable.Dispose();
										}
									}
									entries.Add(entry);
								}
								else if (xmlNode2.Name.ToLower() == StringDecoder.DecryptString(-580163401))
								{
									Entry entry2 = new Entry(innerText);
									IEnumerator enumerator4 = xmlNode2.Attributes.GetEnumerator();
									try
									{
										while (enumerator4.MoveNext())
										{
											XmlAttribute xmlAttribute2 = (XmlAttribute)enumerator4.Current;
											string attrName2;
											if ((attrName2 = xmlAttribute2.Name.ToLower()) != null)
											{
												if (!(attrName2 == StringDecoder.DecryptString(-580163398)))
												{
													if (!(attrName2 == StringDecoder.DecryptString(-580163384)))
													{
														if (!(attrName2 == StringDecoder.DecryptString(-580163367)))
														{
															if (!(attrName2 == StringDecoder.DecryptString(-580163350)))
															{
																if (!(attrName2 == StringDecoder.DecryptString(-580163512)))
																{
																	if (attrName2 == StringDecoder.DecryptString(-580163493))
																	{
																		entry2.RangeHigh = xmlAttribute2.InnerText;
																	}
																}
																else
																{
																	entry2.RangeLow = xmlAttribute2.InnerText;
																}
															}
															else
															{
																entry2.Group = xmlAttribute2.InnerText;
															}
														}
														else
														{
															entry2.Category = xmlAttribute2.InnerText;
														}
													}
													else
													{
														entry2.Template = xmlAttribute2.InnerText;
													}
												}
												else
												{
													entry2.Name = xmlAttribute2.InnerText;
												}
											}
										}
									}
									finally
									{
										IDisposable disposable2 = enumerator4 as IDisposable;
										if (disposable2 != null)
										{
											disposable2.Dispose();
										}
									}
									entries.Add(entry2);
								}
							}
						}
						finally
						{
							IDisposable disposable3 = enumerator2 as IDisposable;
							if (disposable3 != null)
							{
								disposable3.Dispose();
							}
						}
					}
				}
			}
			finally
			{
				IDisposable disposable4 = enumerator as IDisposable;
				if (disposable4 != null)
				{
					disposable4.Dispose();
				}
			}
		}
		catch (XmlException)
		{
		}
		// This sort also runs after an XmlException part way through, so entries read before the
		// error are kept and ordered.
		entries.Sort();
	}

	public ArrayList GetEntries()
	{
		return entries;
	}

	public void Add(string group, string name)
	{
		AddOrReplace(new Entry(group, name));
	}

	/// <summary>
	/// A negative BinarySearch result is the complement of the insertion point. For example, -3
	/// gives ~(-3) = 2, so the entry is inserted at index 2. A match is overwritten instead, so the
	/// list stays sorted with no second copy.
	/// </summary>
	public void AddOrReplace(Entry entry)
	{
		int num = entries.BinarySearch(entry);
		if (num < 0)
		{
			entries.Insert(~num, entry);
		}
		else
		{
			entries[num] = entry;
		}
	}

	public Entry Lookup(string group, string name, EntryFilter filter)
	{
		string text;
		return LookupCore(group, name, filter, out text, true);
	}

	public Entry LookupWithName(string group, string name, EntryFilter filter, out string resolvedName)
	{
		return LookupCore(group, name, filter, out resolvedName, true);
	}

	/// <summary>
	/// resolvedName always receives the probe's Number, found or not. When no entry matches and
	/// addMissing is true, a new entry is inserted but null is still returned, so the first lookup
	/// of an unknown key gives null and the next one finds the inserted entry.
	/// </summary>
	public Entry LookupCore(string group, string name, EntryFilter filter, out string resolvedName, bool addMissing)
	{
		Entry entry = new Entry(group, name);
		resolvedName = entry.Number;
		int num = entries.BinarySearch(entry);
		if (num < 0)
		{
			if (addMissing)
			{
				Add(group, name);
			}
			return null;
		}
		return (Entry)entries[num];
	}

	public ArrayList TakeRange(string group)
	{
		return GetRange(group, true);
	}

	public ArrayList PeekRange(string group)
	{
		return GetRange(group, false);
	}

	/// <summary>
	/// BinarySearch can land anywhere inside the run of entries whose Pattern equals group, so the
	/// code walks back to the run's start and then forward to its end. For example, with patterns
	/// A,B,B,B,C and a hit at 2, the walk back stops at 0 (A) and steps to 1, so indices 1 to 3 are
	/// collected and, when removing, RemoveRange(1, 3) runs.
	/// </summary>
	private ArrayList GetRange(string group, bool remove)
	{
		ArrayList arrayList = new ArrayList();
		int num = entries.BinarySearch(group);
		if (num < 0)
		{
			return arrayList;
		}
		int num2 = num - 1;
		for (; num2 >= 0; num2--)
		{
			if (((Entry)entries[num2]).Pattern != group)
			{
				num2++;
				break;
			}
		}
		// If the run reaches the head of the list, the backward loop ends at -1 without the break,
		// so the index is clamped to 0.
		if (num2 < 0)
		{
			num2 = 0;
		}
		int first = num2;
		while (num2 < entries.Count && ((Entry)entries[num2]).Pattern == group)
		{
			arrayList.Add((Entry)entries[num2]);
			num2++;
		}
		if (remove)
		{
			entries.RemoveRange(first, num2 - first);
		}
		return arrayList;
	}

	public void Sort()
	{
		entries.Sort();
	}

	/// <summary>
	/// Only adjacent equal entries are removed, so the list must be sorted first. After each
	/// removal the index steps back so the same position is compared again; for a,a,a both later
	/// copies go.
	/// </summary>
	public void RemoveDuplicates()
	{
		for (int num = 1; num < entries.Count; num++)
		{
			if (((Entry)entries[num]).Equals(entries[num - 1]))
			{
				entries.RemoveAt(num);
				num--;
			}
		}
	}

	public void Save()
	{
		string text = Application.StartupPath;
		if (!text.EndsWith(StringDecoder.DecryptString(-580163245)))
		{
			text += StringDecoder.DecryptString(-580163245);
		}
		SaveTo(text + StringDecoder.DecryptString(-580163477));
	}

	/// <summary>
	/// The loop walks a shallow copy, so changes to the store during writing cannot break its
	/// enumerator. A group element starts whenever Pattern differs from the previous entry's, so an
	/// unsorted list can write one group more than once.
	/// </summary>
	public void SaveTo(string path)
	{
		ArrayList arrayList = (ArrayList)entries.Clone();
		XmlTextWriter xmlTextWriter = new XmlTextWriter(path, null);
		xmlTextWriter.Formatting = Formatting.Indented;
		xmlTextWriter.WriteStartElement(StringDecoder.DecryptString(-580163570));
		string text = string.Empty;
		IEnumerator enumerator = arrayList.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				Entry entry = (Entry)enumerator.Current;
				if (entry.Pattern != text)
				{
					// An empty text means no group is open yet; an entry whose Pattern is empty
					// therefore opens no group element.
					if (text != string.Empty)
					{
						xmlTextWriter.WriteEndElement();
					}
					text = entry.Pattern;
					xmlTextWriter.WriteStartElement(StringDecoder.DecryptString(-580163546));
					xmlTextWriter.WriteAttributeString(StringDecoder.DecryptString(-580163286), text);
				}
				// An entry with an empty or null Template gets a fixed comment written just before
				// it.
				if (entry.Template == null || entry.Template == string.Empty)
				{
					xmlTextWriter.WriteComment(StringDecoder.DecryptString(-580163529));
				}
				entry.WriteTo(xmlTextWriter);
			}
		}
		finally
		{
			IDisposable disposable = enumerator as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
		xmlTextWriter.WriteEndElement();
		xmlTextWriter.Close();
	}

	/// <summary>
	/// How a lookup matches an entry.
	/// </summary>
	public enum EntryFilter
	{
		Exact = 0,
	}
}
