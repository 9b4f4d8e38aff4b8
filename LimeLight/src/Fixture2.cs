/*
 * Base entry holding a numeric level, a display name and a tag, with a changed event that fires
 * only when a setter actually alters a value. Subclasses save it by calling WriteXmlElementStart,
 * writing their own content, then WriteXmlElementEnd. They load it with ReadXml, which passes
 * unknown attributes to ReadXmlAttribute and then calls OnXmlLoaded. Static helpers search or
 * summarize ArrayLists of these objects by level, element name or tag. MarkDataReady sets a
 * private flag and also signals the shared DataReadyFlag object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Xml;
using LimeLight;
using LimeLight.LLDataStructure;

public class Fixture2
{
	public Fixture2(double num)
	{
		this.SetLevel(num);
		this.SetDisplayName(string.Empty);
		this.SetTag(string.Empty);
	}

	public Fixture2(double num, string label)
	{
		this.SetLevel(num);
		this.SetDisplayName(label);
		this.SetTag(string.Empty);
	}

	public Fixture2(double num, string label, string tag)
	{
		this.SetLevel(num);
		this.SetDisplayName(label);
		this.SetTag(tag);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public virtual void AddDataChangedHandler(EventHandler handler)
	{
		this.dataChanged += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public virtual void RemoveDataChangedHandler(EventHandler handler)
	{
		this.dataChanged -= handler;
	}

	public virtual event EventHandler DataReady;

	[MethodImpl(MethodImplOptions.Synchronized)]
	public virtual void AddValueChangedHandler(EventHandler handler)
	{
		this.valueChanged += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public virtual void RemoveValueChangedHandler(EventHandler handler)
	{
		this.valueChanged -= handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddChangeHandler(EventHandler handler)
	{
		this.changed += handler;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveChangeHandler(EventHandler handler)
	{
		this.changed -= handler;
	}

	/// <summary>
	/// Leaves the element open, so the caller writes any child content and must then close it with
	/// WriteXmlElementEnd. The three attribute keys are the same ones ReadXml looks for.
	/// </summary>
	protected void WriteXmlElementStart(XmlTextWriter output)
	{
		output.WriteStartElement(elementName);
		output.WriteAttributeString(StringDecoder.DecryptString(-580161849), GetLevel().ToString());
		output.WriteAttributeString(StringDecoder.DecryptString(-580163286), GetDisplayName());
		output.WriteAttributeString(StringDecoder.DecryptString(-580250547), GetTag());
	}

	protected void WriteXmlElementEnd(XmlTextWriter output)
	{
		output.WriteEndElement();
	}

	/// <summary>
	/// Returns false when any of the three values is missing. elementName is taken from the node
	/// name before anything else is read.
	/// </summary>
	protected bool ReadXml(XmlNode input, float version)
	{
		bool flag = false;
		bool flag2 = false;
		bool flag3 = false;
		this.elementName = input.Name;
		// From version 1.1, all three values are attributes, and each attribute name is lowercased
		// before it is compared. Fields are assigned directly here, so no changed event fires
		// while loading.
		if (version >= 1.1f)
		{
			foreach (XmlAttribute xmlAttribute in input.Attributes)
			{
				string text;
				if ((text = xmlAttribute.Name.ToLower()) != null)
				{
					if (!(text == StringDecoder.DecryptString(-580161849)))
					{
						if (!(text == StringDecoder.DecryptString(-580163286)))
						{
							if (text == StringDecoder.DecryptString(-580250547))
							{
								this.tag = xmlAttribute.InnerText;
								flag3 = true;
								continue;
							}
						}
						else
						{
							this.displayName = xmlAttribute.InnerText;
							flag2 = true;
							continue;
						}
					}
					else
					{
						// If parsing fails, TryParse writes 0 into level, the level counts as
						// missing, and the attribute is not passed on to ReadXmlAttribute.
						if (!double.TryParse(xmlAttribute.InnerText, out this.level))
						{
							continue;
						}
						flag = true;
						continue;
					}
				}
				// Any attribute not matched above is handed to the subclass hook.
				this.ReadXmlAttribute(xmlAttribute, version);
			}
			// OnXmlLoaded runs before the completeness check, so it is called even when ReadXml
			// goes on to return false.
			this.OnXmlLoaded();
			if (!flag || !flag2 || !flag3)
			{
				AppController.Log(LogDetail.Important, this, StringDecoder.DecryptString(-580250541), StringDecoder.DecryptString(-580250602) + version.ToString() + StringDecoder.DecryptString(-580161484));
				return false;
			}
		}
		else
		{
			// Older files keep the level as an attribute but the display name and tag as child
			// elements. A missing node gives a null, which the catch turns into a logged false.
			// These values go through the setters, so changed events do fire here.
			try
			{
				this.SetLevel(double.Parse(input.Attributes[StringDecoder.DecryptString(-580161849)].InnerText));
				this.SetDisplayName(input[StringDecoder.DecryptString(-580163286)].InnerText);
				this.SetTag(input[StringDecoder.DecryptString(-580250547)].InnerText);
			}
			catch (NullReferenceException ex)
			{
				AppController.Log(LogDetail.Important, this, ex.Message, StringDecoder.DecryptString(-580250602) + version.ToString() + StringDecoder.DecryptString(-580161484));
				return false;
			}
		}
		return true;
	}

	protected virtual bool ReadXmlAttribute(XmlAttribute attr, float version)
	{
		return false;
	}

	protected virtual void OnXmlLoaded()
	{
	}

	public FixtureSetting[] GetLevels()
	{
		return this.GetAllLevels(true);
	}

	public virtual FixtureSetting[] GetAllLevels(bool includeItems)
	{
		return null;
	}

	/// <summary>
	/// Requires pbObjList sorted ascending by level. On a hit, i is the index of one matching entry
	/// (not necessarily the first of equal levels). On a miss, i is the insertion point. Example
	/// with levels 10, 20, 30 and num 25: mid 1 (20) moves low to 2, mid 2 (30) moves high to 1,
	/// and the loop ends with i = 2 and false. An empty list leaves i unchanged.
	/// </summary>
	public static bool BinarySearchByValue(ref ArrayList pbObjList, double num, ref int i)
	{
		int num2 = 0;
		int num3 = pbObjList.Count - 1;
		while (num2 <= num3)
		{
			int num4 = num3 - num2;
			num4 /= 2;
			int num5 = num2 + num4;
			if (((Fixture2)pbObjList[num5]).GetLevel() == num)
			{
				i = num5;
				return true;
			}
			if (((Fixture2)pbObjList[num5]).GetLevel() > num)
			{
				num3 = num5 - 1;
				i = num3 + 1;
			}
			else
			{
				num2 = num5 + 1;
				i = num2;
			}
		}
		return false;
	}

	/// <summary>
	/// Scans forward from the caller's i for an exact level match. On failure, i is reset to 0
	/// rather than left at the end.
	/// </summary>
	public static bool FindFirstByValue(ref ArrayList pbObjList, double num, ref int i)
	{
		int i2;
		for (i2 = i; i2 < pbObjList.Count; i2++)
		{
			if (((Fixture2)pbObjList[i2]).GetLevel() == num)
			{
				break;
			}
		}
		if (i2 < pbObjList.Count)
		{
			i = i2;
			return true;
		}
		i = 0;
		return false;
	}

	/// <summary>
	/// Matches on element name, not display name, plus an exact level. A miss resets i to 0.
	/// </summary>
	public static bool FindByNameAndValue(ref ArrayList pbObjList, string label, double num, ref int i)
	{
		int i2;
		for (i2 = i; i2 < pbObjList.Count; i2++)
		{
			if (!(((Fixture2)pbObjList[i2]).GetElementName() != label) && ((Fixture2)pbObjList[i2]).GetLevel() == num)
			{
				break;
			}
		}
		if (i2 < pbObjList.Count)
		{
			i = i2;
			return true;
		}
		i = 0;
		return false;
	}

	/// <summary>
	/// Collects distinct tags in first-seen order, and sorts them only when sort is true.
	/// </summary>
	public static object[] GetDistinctNames(ArrayList pbObjList, bool sort)
	{
		ArrayList arrayList = new ArrayList();
		for (int i = 0; i < pbObjList.Count; i++)
		{
			string item = ((Fixture2)pbObjList[i]).GetTag();
			if (!arrayList.Contains(item))
			{
				arrayList.Add(item);
			}
		}
		if (sort)
		{
			arrayList.Sort();
		}
		return arrayList.ToArray();
	}

	/// <summary>
	/// Compares element names. The running maximum starts at 0, so an empty list, no match, or only
	/// negative levels all return 0.
	/// </summary>
	public static double GetMaxValueByName(ref ArrayList pbObjList, string type)
	{
		double num = 0.0;
		for (int i = 0; i < pbObjList.Count; i++)
		{
			Fixture2 fixture = (Fixture2)pbObjList[i];
			if (fixture.GetElementName() == type && fixture.GetLevel() > num)
			{
				num = fixture.GetLevel();
			}
		}
		return num;
	}

	public string GetElementName()
	{
		return this.elementName;
	}

	public DataReadyFlag GetDataReadyFlag()
	{
		return this.dataReadyFlag;
	}

	public virtual void notifyNewData()
	{
		this.dataReadyFlag.Set();
	}

	public virtual void UpdateOutput()
	{
	}

	/// <summary>
	/// Joins the element name (or a fixed label for StaticState), the level and the display name
	/// with two fixed separators.
	/// </summary>
	public override string ToString()
	{
		string str = (this is StaticState) ? StringDecoder.DecryptString(-580173315) : this.elementName;
		string[] array = new string[5];
		array[0] = str;
		array[1] = StringDecoder.DecryptString(-580159515);
		array[2] = this.level.ToString();
		array[3] = StringDecoder.DecryptString(-580189703);
		array[4] = this.GetDisplayName();
		return string.Concat(array);
	}

	/// <summary>
	/// Copies through the target's setters, so the target raises its changed event once for each
	/// field that differs.
	/// </summary>
	protected virtual void CopyTo(Fixture2 target)
	{
		target.SetLevel(this.GetLevel());
		target.SetDisplayName(this.GetDisplayName());
		target.SetTag(this.GetTag());
	}

	/// <summary>
	/// Sets the private flag that IsDataReady reads, which nothing in this class clears, then
	/// signals the DataReadyFlag.
	/// </summary>
	public void MarkDataReady()
	{
		this.forceCueToRead = true;
		this.notifyNewData();
	}

	public bool IsDataReady()
	{
		return this.forceCueToRead;
	}

	/// <summary>
	/// A NaN level never equals the stored value, so setting NaN always raises changed.
	/// </summary>
	public virtual void SetLevel(double num)
	{
		if (num != this.level)
		{
			this.level = num;
			this.OnChanged();
		}
	}

	public virtual double GetLevel()
	{
		return this.level;
	}

	public virtual void SetDisplayName(string label)
	{
		if (label != this.displayName)
		{
			this.displayName = label;
			this.OnChanged();
		}
	}

	public virtual string GetDisplayName()
	{
		return this.displayName;
	}

	public virtual string DisplayName
	{
		get
		{
			return this.displayName;
		}
	}

	public virtual void SetTag(string tag)
	{
		if (tag != this.tag)
		{
			this.tag = tag;
			this.OnChanged();
		}
	}

	public virtual string GetTag()
	{
		return this.tag;
	}

	public bool IsOff()
	{
		return this.GetLevel() <= 0.0;
	}

	/// <summary>
	/// The off state needs both a non-positive level and one of three fixed display names.
	/// </summary>
	public bool IsOffState()
	{
		return this.GetLevel() <= 0.0 && (this.GetDisplayName() == StringDecoder.DecryptString(-580250564) || this.GetDisplayName() == StringDecoder.DecryptString(-580248627) || this.GetDisplayName() == StringDecoder.DecryptString(-580248611));
	}

	protected virtual void OnChanged()
	{
		if (this.changed != null)
		{
			this.changed(this, new EventArgs());
		}
	}

	/// <summary>
	/// StaticState gets a fixed label, and one particular element name is shown under another
	/// label. Any other element name is shown as it is.
	/// </summary>
	public virtual string PresentableClassName
	{
		get
		{
			if (this is StaticState)
			{
				return StringDecoder.DecryptString(-580173315);
			}
			if (this.GetElementName() == StringDecoder.DecryptString(-580150134))
			{
				return StringDecoder.DecryptString(-580173404);
			}
			return this.GetElementName();
		}
	}

	private EventHandler dataChanged;

	private EventHandler valueChanged;

	private EventHandler changed;

	private double level;

	private string displayName;

	private string tag;

	protected string elementName;

	private bool forceCueToRead;

	protected DataReadyFlag dataReadyFlag = new DataReadyFlag();
}
