/*
 * Models lighting fixture groups that drive per-fixture effect controllers, along with colour
 * swatches and a small window that reports mouse clicks. A FixtureGroup2 keeps a list of
 * per-fixture shapes and a list of SyncHub timing groups. It saves and loads its settings as XML,
 * and OnLoaded must run after Load to rebuild the curve links and the pulse generator.
 * SyncShapeGroups matches the group's filter items to hubs and attaches shapes to them as clients.
 * ColorSwatch turns a format name and value string into a Color, then paints it into a cached
 * DataRow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using System.Globalization;
using System.Management;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using Sanford.Multimedia.Timers;

using LimeLight;
using LimeLight.LLDataStructure;
using LimeLight.Properties;

/// <summary>
/// Subclassed native window that raises a managed click event from its message loop.
/// </summary>
internal sealed class ClickNotifyWindow : NativeWindow
{
	/// <summary>
	/// Synchronized locks on the instance, so concurrent add and remove calls cannot lose a handler
	/// from the combined delegate.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddClickHandler(EventHandler b)
	{
		clicked = (EventHandler)Delegate.Combine(clicked, b);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveClickHandler(EventHandler b)
	{
		clicked = (EventHandler)Delegate.Remove(clicked, b);
	}

	protected override void WndProc(ref Message b)
	{
		// Message 513 is the Windows left-button-down message. The handler runs first, and the
		// message still goes to the base procedure so default processing is kept.
		if (b.Msg == 513 & clicked != null)
		{
			clicked(this, new EventArgs());
		}
		base.WndProc(ref b);
	}

	private EventHandler clicked;
}

public sealed partial class FixtureGroup2 : Fixture2
{
	/// <summary>
	/// The shorter constructors all chain to the six-argument one, passing Default mode and empty
	/// attribute names, so Initialize and CreateStaticState run for each of them.
	/// </summary>
	public FixtureGroup2(double b) : this(b, string.Empty)
	{
	}

	public FixtureGroup2(double b, string c) : this(b, c, EffectMode.Default)
	{
	}

	public FixtureGroup2(double b, string c, EffectMode e) : this(b, c, e, string.Empty, string.Empty, string.Empty)
	{
	}

	/// <summary>
	/// Attribute names are set before Initialize. CreateStaticState must come after them because
	/// the static state's name uses the display name set by the base constructor.
	/// </summary>
	public FixtureGroup2(double b, string c, EffectMode e, string f, string g, string h) : base(b, c)
	{
		Mode = e;
		PrimaryAttribute = f;
		SecondaryAttribute = g;
		TertiaryAttribute = h;
		Initialize();
		CreateStaticState();
	}

	/// <summary>
	/// Mode, attribute names and required flags come from the registry entry for the fixture. If
	/// there is no entry, they stay at their defaults (null names, Default mode, false flags).
	/// </summary>
	public FixtureGroup2(double b, string c, Fixture e) : base(b, c)
	{
		FixtureFilterEntry entry = FixtureMapRegistry.FindEntry(e);
		if (entry != null)
		{
			Mode = entry.GetCategory();
			PrimaryAttribute = entry.GetFirstValue();
			SecondaryAttribute = entry.GetSecondValue();
			TertiaryAttribute = entry.GetThirdValue();
			primaryFlag = entry.IsFirstRequired();
			secondaryFlag = entry.IsSecondRequired();
			tertiaryFlag = entry.IsThirdRequired();
		}
		Initialize();
		CreateStaticState();
	}

	/// <summary>
	/// This constructor does not call CreateStaticState, so cueBinding stays null and
	/// SetPulseActive and IsPulseActive become no-ops and false.
	/// </summary>
	public FixtureGroup2(FixtureGroup2.GroupKind b) : base(0.0)
	{
		groupKind = b;
		switch (b)
		{
		case FixtureGroup2.GroupKind.VsProjection:
			this.SetDisplayName("VS Projection Shape");
			Mode = EffectMode.VsProjection;
			break;
		case FixtureGroup2.GroupKind.PixelProjection:
			this.SetDisplayName("Pixel Projection Shape");
			Mode = EffectMode.PixelProjection;
			break;
		}
		Initialize();
	}

	/// <summary>
	/// Initialize must run before Load so the shape lists exist. Load also sets IsPersisted.
	/// </summary>
	public FixtureGroup2(XmlNode b, float c) : base(0.0)
	{
		Initialize();
		this.Load(b, c);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddChangedHandler(EventHandler b)
	{
		changed = (EventHandler)Delegate.Combine(changed, b);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveChangedHandler(EventHandler b)
	{
		changed = (EventHandler)Delegate.Remove(changed, b);
	}

	private void Initialize()
	{
		base.elementName = StringDecoder.DecryptString(-580240923);
		shapeGroups = new ArrayList();
		shapes = new ArrayList();
	}

	public int CountShapes()
	{
		return shapes.Count;
	}

	/// <summary>
	/// Builds a static state named from the level and display name and registers it in the active
	/// show's preset cue. With no show loaded, cueBinding stays null.
	/// </summary>
	public void CreateStaticState()
	{
		staticState = new StaticState(0.0, StringDecoder.DecryptString(-580240918) + this.GetLevel().ToString() + "_" + this.GetDisplayName());
		if (AppController.Show != null)
		{
			cueBinding = AppController.Show.GetPresetCue().AddItem((Fixture2)staticState);
		}
	}

	public int AddShape(FixtureEffectController b)
	{
		return this.AddShape(b, false);
	}

	/// <summary>
	/// Returns the index the shape was appended at. Unless c suppresses it, the shape generator is
	/// refreshed when the shape belongs to the project's most-selected fixture.
	/// </summary>
	public int AddShape(FixtureEffectController b, bool c)
	{
		int result = shapes.Add(b);
		if (!c)
		{
			Fixture mostSelFixture = AppController.ActiveProject().RootGroup.mostSelFixture;
			if (mostSelFixture != null && mostSelFixture.FixtureId == b.GetFixtureId())
			{
				FixtureRefreshWorker.RefreshShapeGenerator();
			}
		}
		return result;
	}

	/// <summary>
	/// Out-of-range indices (negative or at least Count) make the indexer throw, which turns into
	/// null. Slots cleared by RemoveShape also return null.
	/// </summary>
	public FixtureEffectController GetShapeAt(int b)
	{
		FixtureEffectController result;
		try
		{
			result = (FixtureEffectController)shapes[b];
		}
		catch (ArgumentOutOfRangeException)
		{
			result = null;
		}
		return result;
	}

	public FixtureEffectController FindShape(Fixture b)
	{
		return this.GetShape(b, false);
	}

	public FixtureEffectController GetShape(Fixture b, bool c)
	{
		bool flag;
		return this.FindOrCreateShape(b, c, out flag);
	}

	/// <summary>
	/// An existing shape gets the group's current pulse generator re-applied on each lookup. When
	/// none exists and c is true, the fixture creates one through AddShapeGen and e reports that it
	/// was created.
	/// </summary>
	public FixtureEffectController FindOrCreateShape(Fixture b, bool c, out bool e)
	{
		e = false;
		int num;
		FixtureEffectController result;
		if ((num = this.IndexOfShape(b)) < 0)
		{
			if (!c)
			{
				result = null;
			}
			else
			{
				FixtureEffectController created = this.CreateShape(b);
				e = true;
				result = created;
			}
		}
		else
		{
			FixtureEffectController existing = (FixtureEffectController)shapes[num];
			existing.SetPulseGenerator(pulseGenerator);
			result = existing;
		}
		return result;
	}

	/// <summary>
	/// Linear search by fixture id that skips null slots. It returns -1 for a null fixture or no
	/// match.
	/// </summary>
	public int IndexOfShape(Fixture b)
	{
		if (b == null)
		{
			return -1;
		}
		for (int i = 0; i < shapes.Count; i++)
		{
			if (shapes[i] != null && ((FixtureEffectController)shapes[i]).GetFixtureId() == b.FixtureId)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Nulls the slot instead of removing it, so indices returned earlier by AddShape keep pointing
	/// at the same shapes.
	/// </summary>
	public void RemoveShape(Fixture b)
	{
		int num;
		if ((num = this.IndexOfShape(b)) >= 0)
		{
			shapes[num] = null;
		}
	}

	public void ClearShapeAt(int b)
	{
		shapes[b] = null;
	}

	public void SetPulseActive(bool b)
	{
		if (cueBinding != null)
		{
			cueBinding.SetEnabled(b);
		}
	}

	public bool IsPulseActive()
	{
		return cueBinding != null && cueBinding.IsEnabled();
	}

	/// <summary>
	/// b selects the primary (0), secondary (1) or tertiary (2) attribute. The result is empty for
	/// a null fixture, an index outside 0..2, an empty attribute name, or a fixture lacking that
	/// channel.
	/// </summary>
	public string GetAttributeValue(int b, Fixture c)
	{
		if (c != null)
		{
			Channel channel;
			switch (b)
			{
			case 0:
				if (PrimaryAttribute == string.Empty)
				{
					return string.Empty;
				}
				if ((channel = c.GetAttrib(PrimaryAttribute)) == null)
				{
					return string.Empty;
				}
				return channel.GetDisplayName();
			case 1:
				if (SecondaryAttribute == string.Empty)
				{
					return string.Empty;
				}
				if ((channel = c.GetAttrib(SecondaryAttribute)) == null)
				{
					return string.Empty;
				}
				return channel.GetDisplayName();
			case 2:
				if (TertiaryAttribute == string.Empty)
				{
					return string.Empty;
				}
				if ((channel = c.GetAttrib(TertiaryAttribute)) == null)
				{
					return string.Empty;
				}
				return channel.GetDisplayName();
			}
		}
		return string.Empty;
	}

	public void SetMode(EffectMode b)
	{
		Mode = b;
		this.RefreshShapes();
	}

	/// <summary>
	/// Null slots and shapes without an effect are skipped.
	/// </summary>
	private void RefreshShapes()
	{
		foreach (FixtureEffectController shape in shapes)
		{
			if (shape != null && shape.effect != null)
			{
				shape.effect.RefreshEngine();
			}
		}
	}

	public PulseGen GetPulseGenerator()
	{
		return pulseGenerator;
	}

	/// <summary>
	/// Caches the generator's level so Save and OnLoaded can work with the level instead of the
	/// object. -1 means no generator.
	/// </summary>
	public void SetPulseGenerator(PulseGen b)
	{
		pulseGenerator = b;
		if (pulseGenerator != null)
		{
			pulseLevel = pulseGenerator.GetLevel();
		}
		else
		{
			pulseLevel = -1.0;
		}
	}

	/// <summary>
	/// Writes nothing unless IsPersisted is set, and always returns 0. Empty attribute names and a
	/// default CustomData are omitted, and a required flag is written only when true.
	/// </summary>
	public int Save(XmlTextWriter b)
	{
		if (IsPersisted)
		{
			this.WriteXmlElementStart(b);
			b.WriteElementString("ProjectionType", ((int)Mode).ToString());
			if (PrimaryAttribute != string.Empty)
			{
				b.WriteStartElement("ParamName1");
				if (primaryFlag)
				{
					b.WriteAttributeString(StringDecoder.DecryptString(-580240903), "true");
				}
				b.WriteString(PrimaryAttribute);
				b.WriteEndElement();
			}
			if (SecondaryAttribute != string.Empty)
			{
				b.WriteStartElement("ParamName2");
				if (secondaryFlag)
				{
					b.WriteAttributeString(StringDecoder.DecryptString(-580240903), "true");
				}
				b.WriteString(SecondaryAttribute);
				b.WriteEndElement();
			}
			if (TertiaryAttribute != string.Empty)
			{
				b.WriteStartElement("ParamName3");
				if (tertiaryFlag)
				{
					b.WriteAttributeString(StringDecoder.DecryptString(-580240903), "true");
				}
				b.WriteString(TertiaryAttribute);
				b.WriteEndElement();
			}
			if (!CustomData.IsDefault)
			{
				CustomData.WriteXml(b);
			}
			if (pulseGenerator != null)
			{
				b.WriteElementString("MapToPulse", pulseGenerator.GetLevel().ToString());
			}
			if (attributeMappings != null)
			{
				foreach (object obj in attributeMappings)
				{
					PresetItem item = (PresetItem)obj;
					item.WriteXml(b);
				}
			}
			if (ShapeLinks.Count > 0)
			{
				foreach (object obj2 in ShapeLinks)
				{
					BezierCurve curve = (BezierCurve)obj2;
					curve.WriteXml(b);
				}
			}
			// The active state is persisted under this element name and read back by Load case 8.
			b.WriteElementString("OriginalPointsValid", active.ToString());
			this.WriteXmlElementEnd(b);
		}
		return 0;
	}

	/// <summary>
	/// Returns false without touching fields if the base ReadXml fails. Otherwise the attributes
	/// and flags are reset first, so elements missing from the XML end up empty or false.
	/// </summary>
	public bool Load(XmlNode b, float c)
	{
		IsPersisted = true;
		if (this.ReadXml(b, c))
		{
			PrimaryAttribute = string.Empty;
			SecondaryAttribute = string.Empty;
			TertiaryAttribute = string.Empty;
			primaryFlag = false;
			secondaryFlag = false;
			tertiaryFlag = false;
			foreach (object obj in b.ChildNodes)
			{
				XmlNode xmlNode = (XmlNode)obj;
				string text;
				if ((text = xmlNode.Name) != null)
				{
					// The name-to-case table is built once on first use and shared through
					// LookupTables by all later loads.
					if (LookupTables.NameIdMapTwelve == null)
					{
						Dictionary<string, int> dictionary = new Dictionary<string, int>(9);
						dictionary.Add("ProjectionType", 0);
						dictionary.Add("ParamName1", 1);
						dictionary.Add("ParamName2", 2);
						dictionary.Add("ParamName3", 3);
						dictionary.Add(StringDecoder.DecryptString(-580240985), 4);
						dictionary.Add(StringDecoder.DecryptString(-580240972), 5);
						dictionary.Add("MapToPulse", 6);
						dictionary.Add(StringDecoder.DecryptString(-580241082), 7);
						dictionary.Add("OriginalPointsValid", 8);
						LookupTables.NameIdMapTwelve = dictionary;
					}
					int num;
					if (LookupTables.NameIdMapTwelve.TryGetValue(text, out num))
					{
						switch (num)
						{
						case 0:
						{
							Mode = EffectMode.Default;
							int num2 = 0;
							// An unparsable ProjectionType leaves Mode at Default.
							if (int.TryParse(xmlNode.InnerText, out num2))
							{
								Mode = (EffectMode)num2;
							}
							break;
						}
						case 1:
							foreach (object obj2 in xmlNode.Attributes)
							{
								XmlAttribute xmlAttribute = (XmlAttribute)obj2;
								// The attribute name is lower-cased before comparing, so its
								// letter case in the file does not matter.
								if (xmlAttribute.Name.ToLower() == StringDecoder.DecryptString(-580240903))
								{
									bool.TryParse(xmlAttribute.InnerText, out primaryFlag);
								}
							}
							PrimaryAttribute = xmlNode.InnerText;
							break;
						case 2:
							foreach (object obj3 in xmlNode.Attributes)
							{
								XmlAttribute xmlAttribute2 = (XmlAttribute)obj3;
								if (xmlAttribute2.Name.ToLower() == StringDecoder.DecryptString(-580240903))
								{
									bool.TryParse(xmlAttribute2.InnerText, out secondaryFlag);
								}
							}
							SecondaryAttribute = xmlNode.InnerText;
							break;
						case 3:
							foreach (object obj4 in xmlNode.Attributes)
							{
								XmlAttribute xmlAttribute3 = (XmlAttribute)obj4;
								if (xmlAttribute3.Name.ToLower() == StringDecoder.DecryptString(-580240903))
								{
									bool.TryParse(xmlAttribute3.InnerText, out tertiaryFlag);
								}
							}
							TertiaryAttribute = xmlNode.InnerText;
							break;
						case 4:
							CustomData = default(ShapeData);
							CustomData.ReadXml(xmlNode, c);
							break;
						case 5:
							// Mappings are appended in file order rather than inserted through
							// InsertAttributeMapping. FindAttributeMapping's binary search
							// therefore depends on the file listing them sorted, as Save writes
							// them.
							if (attributeMappings == null)
							{
								attributeMappings = new ArrayList();
							}
							attributeMappings.Add(new PresetItem(xmlNode));
							break;
						case 6:
							// Only the level is stored here. OnLoaded looks up the matching
							// generator. double.Parse throws on malformed text.
							pulseLevel = double.Parse(xmlNode.InnerText);
							break;
						case 7:
							ShapeLinks.Add(new BezierCurve(xmlNode));
							break;
						case 8:
							active = bool.Parse(xmlNode.InnerText);
							break;
						}
					}
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Must run after Load and after the project's pulse generators exist. -1 marks that no
	/// MapToPulse element was read.
	/// </summary>
	public void OnLoaded(ShowData b)
	{
		this.LinkShapeCurves();
		this.ApplyCustomData();
		if (pulseLevel != -1.0)
		{
			pulseGenerator = AppController.ActiveProject().GetPulseGen(pulseLevel);
		}
	}

	/// <summary>
	/// Links the curves into a circular, doubly linked ring and gives each its index as depth. Only
	/// the first curve gets the change listener.
	/// </summary>
	private void LinkShapeCurves()
	{
		if (ShapeLinks != null && ShapeLinks.Count > 0)
		{
			for (int i = 0; i < ShapeLinks.Count; i++)
			{
				// With three curves, curve 2's next wraps to 0 and curve 0's previous wraps to 2.
				int num = i + 1;
				if (num >= ShapeLinks.Count)
				{
					num = 0;
				}
				int num2 = i - 1;
				if (num2 < 0)
				{
					num2 = ShapeLinks.Count - 1;
				}
				((BezierCurve)ShapeLinks[i]).SetNextCurve((BezierCurve)ShapeLinks[num]);
				((BezierCurve)ShapeLinks[i]).SetPreviousCurve((BezierCurve)ShapeLinks[num2]);
				((BezierCurve)ShapeLinks[i]).SetDepth(i);
			}
			((BezierCurve)ShapeLinks[0]).AddChangedListener(new EventHandler(this.OnShapeLinkChanged));
		}
	}

	/// <summary>
	/// A non-default CustomData rebuilds the preview steps and sets all three required flags to its
	/// Visible value.
	/// </summary>
	private void ApplyCustomData()
	{
		if (!CustomData.IsDefault)
		{
			PreviewJobRunner.BuildSteps(CustomData, this);
			this.SetPrimaryFlag(CustomData.Visible);
			this.SetSecondaryFlag(CustomData.Visible);
			this.SetTertiaryFlag(CustomData.Visible);
		}
	}

	public StaticState GetStaticState()
	{
		return staticState;
	}

	/// <summary>
	/// True when the fixture already has a shape in this group, or has an attribute whose name is
	/// built around this group's level.
	/// </summary>
	public bool HasPulseAttribute(Fixture b)
	{
		return b != null && (this.FindShape(b) != null || b.GetAttrib(StringDecoder.DecryptString(-580177851) + this.GetLevel().ToString() + StringDecoder.DecryptString(-580224319)) != null);
	}

	public FixtureEffectController CreateShape(Fixture b)
	{
		return b.AddShapeGen(this);
	}

	public PresetItem AddAttributeMapping(int b, string c, string e, string f)
	{
		return this.CreateAttributeMapping(b, c, e, f, false);
	}

	public PresetItem CreateAttributeMapping(int b, string c, string e, string f, bool g)
	{
		PresetItem item = new PresetItem(b, c, e, f, g);
		this.InsertAttributeMapping(item);
		return item;
	}

	/// <summary>
	/// Keeps the list sorted with no duplicates. A negative search result r gives insertion index
	/// ~r (for example, -3 inserts at 2), and an equal item is replaced.
	/// </summary>
	public void InsertAttributeMapping(PresetItem b)
	{
		if (attributeMappings == null)
		{
			attributeMappings = new ArrayList();
		}
		int num = attributeMappings.BinarySearch(b);
		if (num < 0)
		{
			attributeMappings.Insert(~num, b);
		}
		else
		{
			attributeMappings[num] = b;
		}
	}

	/// <summary>
	/// Searches with the bare int key, so it relies on the stored items comparing against an int
	/// and on the list being sorted.
	/// </summary>
	public PresetItem FindAttributeMapping(int b)
	{
		if (attributeMappings != null)
		{
			int num = attributeMappings.BinarySearch(b);
			if (num >= 0)
			{
				return (PresetItem)attributeMappings[num];
			}
		}
		return null;
	}

	/// <summary>
	/// Falls back to the group's own three attribute names when no mapping exists for b.
	/// </summary>
	public void GetAttributeNames(int b, out string c, out string e, out string f)
	{
		PresetItem item = this.FindAttributeMapping(b);
		if (item != null)
		{
			c = item.Name;
			e = item.Description;
			f = item.Notes;
		}
		else
		{
			c = PrimaryAttribute;
			e = SecondaryAttribute;
			f = TertiaryAttribute;
		}
	}

	/// <summary>
	/// Matches by fixture reference, not by id.
	/// </summary>
	public FixtureStepPair FindShapeRecord(Fixture b)
	{
		if (ShapeRecords != null)
		{
			foreach (object obj in ShapeRecords)
			{
				FixtureStepPair record = (FixtureStepPair)obj;
				if (record.fixture == b)
				{
					return record;
				}
			}
		}
		return null;
	}

	public void RaiseChanged()
	{
		if (changed != null)
		{
			changed(this, new EventArgs());
		}
	}

	/// <summary>
	/// Reconciles hubs with the filter items in five passes: dedupe the filters, re-match existing
	/// hubs, assign hubs to unmatched filters, drop unused hubs, then reattach shapes as clients.
	/// </summary>
	public void SyncShapeGroups()
	{
		// Keeps the first matcher of each set that SameFilterAs considers equal.
		ArrayList arrayList = new ArrayList();
		if (this.GetExtraItems() != null)
		{
			foreach (object obj in this.GetExtraItems())
			{
				FixtureMatcher matcher = (FixtureMatcher)obj;
				bool flag = false;
				foreach (object obj2 in arrayList)
				{
					FixtureMatcher known = (FixtureMatcher)obj2;
					if (known.SameFilterAs(matcher))
					{
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					arrayList.Add(matcher);
				}
			}
		}
		// Each existing hub is disabled and re-enabled only if it connects to a unique matcher,
		// which then records that hub in its Context.
		foreach (object obj3 in shapeGroups)
		{
			SyncHub hub = (SyncHub)obj3;
			hub.Enabled = false;
			foreach (object obj4 in arrayList)
			{
				FixtureMatcher matcher2 = (FixtureMatcher)obj4;
				if (hub.ConnectSource(matcher2))
				{
					hub.Enabled = true;
					matcher2.Context = hub;
					break;
				}
			}
		}
		// Matchers still without a Context take the first disabled hub, reconfigured with
		// UpdateSettings. Failing that, they get a new hub built on their fixture's shape, which
		// is created if absent and registered with the show's timed items.
		foreach (object obj5 in arrayList)
		{
			FixtureMatcher matcher3 = (FixtureMatcher)obj5;
			if (matcher3.Context == null)
			{
				foreach (object obj6 in shapeGroups)
				{
					SyncHub freeHub = (SyncHub)obj6;
					if (!freeHub.Enabled)
					{
						freeHub.Enabled = true;
						freeHub.UpdateSettings(matcher3);
						matcher3.Context = freeHub;
						freeHub.SignalDataReady();
						break;
					}
				}
				if (matcher3.Context == null)
				{
					SyncHub newHub = new SyncHub(this.GetShape(matcher3.Fixture, true), matcher3);
					shapeGroups.Add(newHub);
					AppController.Show.TimedItems.AddItem(newHub);
					newHub.Enabled = true;
					matcher3.Context = newHub;
					newHub.SignalDataReady();
				}
			}
		}
		// Hubs left disabled have their worker stopped and leave the timed items. Kept hubs lose
		// their clients so the next pass can rebuild them.
		for (int i = 0; i < shapeGroups.Count; i++)
		{
			if (!((SyncHub)shapeGroups[i]).Enabled)
			{
				((SyncHub)shapeGroups[i]).StopWorker();
				AppController.Show.TimedItems.RemoveItem((SyncHub)shapeGroups[i]);
				shapeGroups.RemoveAt(i);
				// Stepping i back after RemoveAt keeps the element that shifted into slot i from
				// being skipped.
				i--;
			}
			else
			{
				((SyncHub)shapeGroups[i]).ClearClients();
			}
		}
		// Every filter item, including duplicates dropped earlier, gets its shape attached to each
		// hub that accepts it. If several hubs accept it, shape.effect ends as the last one.
		if (this.GetExtraItems() != null)
		{
			foreach (object obj7 in this.GetExtraItems())
			{
				FixtureMatcher matcher4 = (FixtureMatcher)obj7;
				FixtureEffectController shape = this.GetShape(matcher4.Fixture, true);
				foreach (object obj8 in shapeGroups)
				{
					SyncHub hub2 = (SyncHub)obj8;
					if (hub2.ConnectSource(matcher4))
					{
						shape.effect = hub2;
						hub2.AddClient(shape);
					}
				}
			}
		}
		this.AdjustGroupIntervals();
	}

	/// <summary>
	/// Only in Steps mode does this raise each hub's interval to a minimum. Intervals above the
	/// minimum are left alone.
	/// </summary>
	private void AdjustGroupIntervals()
	{
		if (this.Mode != EffectMode.Steps)
		{
			return;
		}
		// The minimum is 10 per step of the first shape record, for example 8 steps give 80.
		int num = 10 * ((FixtureStepPair)ShapeRecords[0]).steps.Length;
		foreach (object obj in shapeGroups)
		{
			SyncHub hub = (SyncHub)obj;
			if (hub.GetInterval() < num)
			{
				hub.SetInterval(num);
			}
		}
	}

	public SyncHub GetShapeGroup(int b)
	{
		return (SyncHub)shapeGroups[b];
	}

	public void SetShapeLinks(BezierCurve[] b)
	{
		if (ShapeLinks == null)
		{
			ShapeLinks = new ArrayList();
		}
		else
		{
			ShapeLinks.Clear();
		}
		ShapeLinks.AddRange(b);
		if (ShapeLinks.Count > 0)
		{
			((BezierCurve)ShapeLinks[0]).AddChangedListener(new EventHandler(this.OnShapeLinkChanged));
		}
	}

	private void OnShapeLinkChanged(object b, EventArgs c)
	{
		this.RefreshShapes();
	}

	public void SetPrimaryFlag(bool b)
	{
		primaryFlag = b;
	}

	public bool GetPrimaryFlag()
	{
		return primaryFlag;
	}

	public void SetSecondaryFlag(bool b)
	{
		secondaryFlag = b;
	}

	public bool GetSecondaryFlag()
	{
		return secondaryFlag;
	}

	public void SetTertiaryFlag(bool b)
	{
		tertiaryFlag = b;
	}

	public bool GetTertiaryFlag()
	{
		return tertiaryFlag;
	}

	/// <summary>
	/// Only the two projection kinds have names. Every other kind returns an empty string.
	/// </summary>
	public string GetKindName()
	{
		switch (groupKind)
		{
		case FixtureGroup2.GroupKind.VsProjection:
			return "VS Projection Shape";
		case FixtureGroup2.GroupKind.PixelProjection:
			return "Pixel Projection Shape";
		default:
			return string.Empty;
		}
	}

	public ArrayList GetExtraItems()
	{
		return extraItems;
	}

	public void SetExtraItems(ArrayList b)
	{
		extraItems = b;
	}

	public bool IsActive()
	{
		return active;
	}

	/// <summary>
	/// Raises stateChanged with the new value on every call, even when the value does not change.
	/// </summary>
	public void SetActive(bool b)
	{
		active = b;
		if (stateChanged != null)
		{
			stateChanged(this, b);
		}
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddStateChanged(FixtureGroup2.StateChangedHandler b)
	{
		stateChanged = (FixtureGroup2.StateChangedHandler)Delegate.Combine(stateChanged, b);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveStateChanged(FixtureGroup2.StateChangedHandler b)
	{
		stateChanged = (FixtureGroup2.StateChangedHandler)Delegate.Remove(stateChanged, b);
	}

	public delegate void StateChangedHandler(object sender, bool active);

	/// <summary>
	/// -1 means no pulse generator is mapped.
	/// </summary>
	private double pulseLevel = -1.0;

	public ArrayList ShapeLinks = new ArrayList();

	/// <summary>
	/// Gates Save. Load sets it, and the other constructors leave it false.
	/// </summary>
	public bool IsPersisted;

	public EffectMode Mode;

	public string PrimaryAttribute;

	public string SecondaryAttribute;

	public string TertiaryAttribute;

	public bool IsVisible = true;

	public ShapeData CustomData = ShapeData.CreateDefault();

	public ArrayList ShapeRecords;

	private ArrayList extraItems;

	/// <summary>
	/// Saved and loaded under OriginalPointsValid.
	/// </summary>
	private bool active;

	private ArrayList attributeMappings;

	/// <summary>
	/// Holds FixtureEffectController entries, with null slots left by RemoveShape and ClearShapeAt.
	/// </summary>
	private ArrayList shapes;

	/// <summary>
	/// Holds the SyncHub timing groups that SyncShapeGroups creates, reuses and removes.
	/// </summary>
	private ArrayList shapeGroups;

	private EventHandler changed;

	private PulseGen pulseGenerator;

	private StaticState staticState;

	private CueBinding cueBinding;

	private bool primaryFlag;

	private bool secondaryFlag;

	private bool tertiaryFlag;

	private FixtureGroup2.GroupKind groupKind;

	private FixtureGroup2.StateChangedHandler stateChanged;
}

/// <summary>
/// Colour entry of a palette track. It parses a value string according to its format into a Color
/// and can render itself into a DataRow.
/// </summary>
public class ColorSwatch : IComparable
{
	/// <summary>
	/// colorValue is assigned before SetColorFormat because that call already parses the value.
	/// ParseColor then runs once more.
	/// </summary>
	public ColorSwatch(LevelTrack b, string c, string e, int f, int g, int h)
	{
		ownerSheet = b;
		colorValue = e;
		firstChannel = f;
		secondChannel = g;
		thirdChannel = h;
		this.SetColorFormat(c);
		this.ParseColor();
	}

	/// <summary>
	/// Leaves the format and value null. SetColorFormat must be called before SetColorValue can
	/// parse.
	/// </summary>
	public ColorSwatch(LevelTrack b)
	{
		ownerSheet = b;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddChangedHandler(EventHandler b)
	{
		changed = (EventHandler)Delegate.Combine(changed, b);
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveChangedHandler(EventHandler b)
	{
		changed = (EventHandler)Delegate.Remove(changed, b);
	}

	public int GetRed()
	{
		return color.R;
	}

	public int GetGreen()
	{
		return color.G;
	}

	public int GetBlue()
	{
		return color.B;
	}

	/// <summary>
	/// The swatch view is built from the raw value and channels, not from the parsed colour.
	/// </summary>
	public ImageSwatch ToSwatchView()
	{
		return new ImageSwatch(ownerSheet, colorValue, firstChannel, secondChannel, thirdChannel, string.Empty, null);
	}

	/// <summary>
	/// The border is drawn at width and height minus one so the right and bottom edges stay inside
	/// the bitmap.
	/// </summary>
	public virtual void Paint(Graphics b, int c, int e)
	{
		b.Clear(color);
		b.DrawRectangle(Pens.Black, new Rectangle(0, 0, c - 1, e - 1));
	}

	public virtual Color GetDisplayColor()
	{
		return color;
	}

	/// <summary>
	/// A null or empty value returns early and keeps the previous colour. A parse failure throws
	/// LightingException and leaves the colour unchanged.
	/// </summary>
	public void ParseColor()
	{
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		if (colorValue == null || colorValue == string.Empty)
		{
			return;
		}
		switch (colorMode)
		{
		// Reads three two-digit hex pairs, so it needs at least six characters. For example,
		// "FF8000" gives 255, 128, 0.
		case ColorMode.Hex3:
			if (!int.TryParse(colorValue.Substring(0, 2), NumberStyles.AllowHexSpecifier, NumberFormatInfo.InvariantInfo, out num))
			{
				throw new LightingException("Cannot parse");
			}
			if (!int.TryParse(colorValue.Substring(2, 2), NumberStyles.AllowHexSpecifier, NumberFormatInfo.InvariantInfo, out num2))
			{
				throw new LightingException("Cannot parse");
			}
			if (!int.TryParse(colorValue.Substring(4, 2), NumberStyles.AllowHexSpecifier, NumberFormatInfo.InvariantInfo, out num3))
			{
				throw new LightingException("Cannot parse");
			}
			break;
		// Masks the bytes out of a single hex number, then inverts each one. For example, "FF8000"
		// gives 255, 128, 0, which becomes 0, 127, 255.
		case ColorMode.Hex6:
		{
			int num4;
			if (!int.TryParse(colorValue, NumberStyles.AllowHexSpecifier, NumberFormatInfo.InvariantInfo, out num4))
			{
				throw new LightingException("Cannot parse");
			}
			num = (num4 & 16711680) >> 16;
			num2 = (num4 & 65280) >> 8;
			num3 = (num4 & 255);
			num = 255 - num;
			num2 = 255 - num2;
			num3 = 255 - num3;
			break;
		}
		// Any format name that is not a built-in keyword is treated as a colour library name and
		// looked up in the device registry.
		case ColorMode.Library:
			if (!AppController.Devices.TryGetColor(colorFormat, colorValue, out num, out num2, out num3))
			{
				throw new LightingException(string.Concat(new string[]
				{
					"Color Library ",
					colorFormat,
					" does not contain color ",
					colorValue
				}));
			}
			break;
		}
		// Modes without a case above, such as Rgb6, leave all three components at zero, so the
		// colour becomes black.
		color = Color.FromArgb(num, num2, num3);
	}

	public string GetColorFormat()
	{
		return colorFormat;
	}

	/// <summary>
	/// The format name is matched case-insensitively, and a null name makes ToLower throw. The
	/// value is re-parsed under the new mode.
	/// </summary>
	public void SetColorFormat(string b)
	{
		colorFormat = b;
		string a = colorFormat.ToLower();
		if (a == "hex3")
		{
			colorMode = ColorMode.Hex3;
		}
		else if (a == "hex6")
		{
			colorMode = ColorMode.Hex6;
		}
		else if (a == "rgb6")
		{
			colorMode = ColorMode.Rgb6;
		}
		else
		{
			colorMode = ColorMode.Library;
		}
		this.ParseColor();
	}

	public ColorMode GetColorMode()
	{
		return colorMode;
	}

	public string GetColorValue()
	{
		return colorValue;
	}

	/// <summary>
	/// Parsing is skipped in Black mode. In every other mode the new value is parsed at once.
	/// </summary>
	public void SetColorValue(string b)
	{
		colorValue = b;
		if (colorMode != ColorMode.Black)
		{
			this.ParseColor();
		}
	}

	public int GetFirstChannel()
	{
		return firstChannel;
	}

	public void SetFirstChannel(int b)
	{
		firstChannel = b;
	}

	public int GetSecondChannel()
	{
		return secondChannel;
	}

	public void SetSecondChannel(int b)
	{
		secondChannel = b;
	}

	public int GetThirdChannel()
	{
		return thirdChannel;
	}

	public void SetThirdChannel(int b)
	{
		thirdChannel = b;
	}

	/// <summary>
	/// Hex modes return six uppercase hex digits from the parsed colour, and library colours return
	/// format_value.
	/// </summary>
	public override string ToString()
	{
		switch (colorMode)
		{
		case ColorMode.Black:
			return "Black";
		case ColorMode.Hex3:
		case ColorMode.Hex6:
		case ColorMode.Rgb6:
			return string.Concat(new string[]
			{
				"",
				color.R.ToString("X2"),
				color.G.ToString("X2"),
				color.B.ToString("X2")
			});
		case ColorMode.Library:
			return string.Concat(new string[]
			{
				colorFormat,
				"_",
				colorValue
			});
		default:
			return "Unknown Color";
		}
	}

	/// <summary>
	/// Orders by the difference of the packed ARGB values. It throws for any object that is not a
	/// ColorSwatch.
	/// </summary>
	public int CompareTo(object b)
	{
		if (!(b is ColorSwatch))
		{
			throw new LightingException("Argument is not a ColorHelper");
		}
		ColorSwatch other = b as ColorSwatch;
		return color.ToArgb() - other.color.ToArgb();
	}

	/// <summary>
	/// Equality compares only the parsed colour, so different formats that give the same colour are
	/// equal. Any other argument, null included, throws.
	/// </summary>
	public override bool Equals(object b)
	{
		if (!(b is ColorSwatch))
		{
			throw new LightingException("Argument is not a ColorHelper");
		}
		ColorSwatch other = b as ColorSwatch;
		return color.ToArgb() == other.color.ToArgb();
	}

	/// <summary>
	/// Caches one row per table. A row belonging to another table is replaced by a new row from b,
	/// filled without raising changed.
	/// </summary>
	public DataRow GetDataRow(DataTable b)
	{
		if (dataRow == null || dataRow.Table != b)
		{
			dataRow = b.NewRow();
			this.FillDataRow(false);
		}
		return dataRow;
	}

	public void ResetDataRow()
	{
		dataRow = null;
	}

	/// <summary>
	/// b says whether listeners get the changed event after the row is refilled. Nothing happens
	/// when no row is cached.
	/// </summary>
	protected virtual void FillDataRow(bool b)
	{
		if (dataRow != null)
		{
			// Each column write has its own try, so a missing column or a paint failure is only
			// logged and the remaining columns are still filled.
			try
			{
				Bitmap bitmap = new Bitmap(16, 16);
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					this.Paint(graphics, 16, 16);
				}
				dataRow[StringDecoder.DecryptString(-580167215)] = bitmap;
			}
			catch (Exception ex)
			{
				AppController.Log(LogDetail.Important, this, StringDecoder.DecryptString(-580247298), ex.Message);
			}
			try
			{
				dataRow[StringDecoder.DecryptString(-580167225)] = colorFormat;
			}
			catch (Exception ex2)
			{
				AppController.Log(LogDetail.Important, this, StringDecoder.DecryptString(-580247298), ex2.Message);
			}
			try
			{
				dataRow[StringDecoder.DecryptString(-580167220)] = colorValue;
			}
			catch (Exception ex3)
			{
				AppController.Log(LogDetail.Important, this, StringDecoder.DecryptString(-580247383), ex3.Message);
			}
			// Palette type 0 fills only the third channel's column. Other types fill the first and
			// second channels.
			if (ownerSheet.GetPaletteType() == 0)
			{
				try
				{
					dataRow[StringDecoder.DecryptString(-580167194)] = thirdChannel;
				}
				catch (Exception ex4)
				{
					AppController.Log(LogDetail.Important, this, StringDecoder.DecryptString(-580247452), ex4.Message);
				}
			}
			else
			{
				try
				{
					dataRow[StringDecoder.DecryptString(-580167188)] = firstChannel;
				}
				catch (Exception ex5)
				{
					AppController.Log(LogDetail.Important, this, StringDecoder.DecryptString(-580247536), ex5.Message);
				}
				try
				{
					dataRow[StringDecoder.DecryptString(-580167182)] = secondChannel;
				}
				catch (Exception ex6)
				{
					AppController.Log(LogDetail.Important, this, StringDecoder.DecryptString(-580245553), ex6.Message);
				}
			}
			if (changed != null && b)
			{
				changed(this, new EventArgs());
			}
		}
	}

	private EventHandler changed;

	public GridSize2 Palette;

	protected ColorMode colorMode;

	protected string colorFormat;

	protected string colorValue;

	protected int firstChannel;

	protected int secondChannel;

	protected int thirdChannel;

	/// <summary>
	/// The cached row from GetDataRow, which ResetDataRow clears.
	/// </summary>
	protected DataRow dataRow;

	protected LevelTrack ownerSheet;

	/// <summary>
	/// Parsed colour, which stays black until a value parses successfully.
	/// </summary>
	private Color color = default(Color);
}
