using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml;

using LimeLight.LLDataStructure;

/// <summary>
/// The fixture definition describes the operation of a fixture type.  Definitions are loaded
/// from an XML file that lists the attributes, slots and images of the device.
/// </summary>
[System.ComponentModel.DefaultProperty("Name")]
public class FixtureDefinition
{
	#region ENUM

	/// <summary>
	/// Defines where the icon image of the fixture is taken from.
	/// </summary>
	public enum __ImageSource : int
	{
		/// <summary>
		/// The image name is used as it stands.
		/// </summary>
		Long = 0,

		/// <summary>
		/// The image is looked up in the images folder.
		/// </summary>
		Short = 1,

		/// <summary>
		/// The image is embedded in the XML file.
		/// </summary>
		Embed = 2,
	}

	/// <summary>
	/// Defines how much of the definition file is loaded.
	/// </summary>
	public enum LoadMode : int
	{
		HeaderOnly = 0,
		Images = 1,
		Full = 2,
		FullWithStreams = 3,
	}

	#endregion

	#region MEMBERS

	/// <summary>
	/// false when the definition could not be loaded
	/// </summary>
	public bool isValid = true;

	/// <summary>
	/// blocks the edit methods from running
	/// </summary>
	public bool isLocked = true;

	/// <summary>
	/// determines the scalar value of the fixture in the imaging environment.
	/// </summary>
	protected float scale = 1f;

	/// <summary>
	/// full path location of the definition file
	/// </summary>
	protected string filePath;

	/// <summary>
	/// base filename
	/// </summary>
	protected string fileName;

	/// <summary>
	/// path the definition was first requested from
	/// </summary>
	protected string originalPath;

	protected string title;
	protected string category;
	protected string notes;
	protected string defaultSetting = StringDecoder.DecryptString(-580250634);

	/// <summary>
	/// Defines the image name for the icon of the device
	/// </summary>
	protected string imageName;

	/// <summary>
	/// joined text of all comment elements
	/// </summary>
	protected string comments = string.Empty;

	/// <summary>
	/// Use to get the value of the image source.
	/// </summary>
	protected __ImageSource imageSource;

	protected bool hasFrames;

	public ArrayList channels = new ArrayList();
	protected ArrayList nodeEntries = new ArrayList();

	/// <summary>
	/// internal list of attributes
	/// </summary>
	protected Channel[] attributes;

	protected ColourCell[] colourStacks;
	protected ArrayList colourGroups;
	protected ItemCollection slots = new ItemCollection();

	/// <summary>
	/// internal database of embedded images
	/// </summary>
	protected ArrayList embeddedImages = new ArrayList();

	public List<Channel> primaryAttributes = new List<Channel>(4);

	private Fixture cachedFixture;
	private bool isLoaded;
	private bool documentFlag;
	private DipSwitch[] dataBlocks;

	#endregion

	#region EVENTS

	/// <summary>
	/// event raised when the fixtures folder cannot be found
	/// </summary>
	private event StatusCallback onConfigDirectoryMissing;

	/// <summary>
	/// event raised when the images folder cannot be found
	/// </summary>
	private event StatusCallback onImageDirectoryMissing;

	/// <summary>
	/// event raised when the definition file cannot be found
	/// </summary>
	private event StatusCallback onFileMissing;

	#endregion

	#region CONSTRUCTORS

	/// <summary>
	/// simple constructor
	/// </summary>
	public FixtureDefinition()
	{
	}

	/// <summary>
	/// Constructor accepting a full pathname and performing a full load.
	/// </summary>
	/// <param name="filePath">Full path needed to load the file</param>
	public FixtureDefinition(string filePath)
		: this(filePath, LoadMode.Full)
	{
	}

	/// <summary>
	/// Constructor accepting a full pathname and the load mode
	/// </summary>
	/// <param name="filePath">Full path needed to load the file</param>
	/// <param name="mode">Sets how much of the file is loaded.</param>
	public FixtureDefinition(string filePath, LoadMode mode)
	{
		this.filePath = filePath;
		FileInfo f = new FileInfo(this.filePath);
		this.fileName = f.Name;
		Load(mode);
	}

	/// <summary>
	/// Constructor accepting a full pathname and a file name
	/// </summary>
	public FixtureDefinition(string filePath, string fileName)
	{
		SetFilePaths(filePath, fileName);
	}

	#endregion

	#region EVENT METHODS

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddConfigDirectoryMissing(StatusCallback l) { onConfigDirectoryMissing += l; }

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveConfigDirectoryMissing(StatusCallback l) { onConfigDirectoryMissing -= l; }

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddImageDirectoryMissing(StatusCallback l) { onImageDirectoryMissing += l; }

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveImageDirectoryMissing(StatusCallback l) { onImageDirectoryMissing -= l; }

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddFileMissing(StatusCallback l) { onFileMissing += l; }

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveFileMissing(StatusCallback l) { onFileMissing -= l; }

	#endregion

	#region LoadSave

	/// <summary>
	/// Sets the file paths and loads the whole definition.
	/// </summary>
	public void SetFilePaths(string filePath, string fileName)
	{
		this.filePath = filePath;
		this.fileName = fileName;
		this.originalPath = filePath;
		Load(LoadMode.Full);
	}

	/// <summary>
	/// Loads and parses the definition file.
	/// </summary>
	/// <param name="mode">how much of the file is parsed</param>
	public void Load(LoadMode mode)
	{
		try
		{
			// Each missing location gets one retry with the configured path flags, then the
			// callback; a handler may supply another path through args.notes.
			DirectoryInfo fixturesDir = new DirectoryInfo(AppController.Paths.GetFixturesFolder());
			if (!fixturesDir.Exists)
			{
				AppController.Paths.ApplyPathFlags(AppController.Paths.PathFlags.Fixtures);
				fixturesDir = new DirectoryInfo(AppController.Paths.GetFixturesFolder());
				if (!fixturesDir.Exists)
				{
					StatusEventArgs args = new StatusEventArgs(StringDecoder.DecryptString(-580250628), StringDecoder.DecryptString(-580250713), StringDecoder.DecryptString(-580250778));
					if (onConfigDirectoryMissing != null)
						onConfigDirectoryMissing(args);
					// An empty notes value means no replacement path was given, and the load
					// fails.
					if (args.notes != string.Empty)
						fixturesDir = new DirectoryInfo(args.notes);
					if (!fixturesDir.Exists)
						throw new ProcessingException(StringDecoder.DecryptString(-580250628));
				}
			}

			DirectoryInfo imagesDir = new DirectoryInfo(AppController.Paths.GetImagesFolder());
			if (!imagesDir.Exists)
			{
				AppController.Paths.ApplyPathFlags(AppController.Paths.PathFlags.Images);
				imagesDir = new DirectoryInfo(AppController.Paths.GetImagesFolder());
				if (!imagesDir.Exists)
				{
					StatusEventArgs args = new StatusEventArgs(StringDecoder.DecryptString(-580250774), StringDecoder.DecryptString(-580250850), StringDecoder.DecryptString(-580250778));
					if (onImageDirectoryMissing != null)
						onImageDirectoryMissing(args);
					if (args.notes != string.Empty)
						imagesDir = new DirectoryInfo(args.notes);
					if (!imagesDir.Exists)
						throw new ProcessingException(StringDecoder.DecryptString(-580250774));
				}
			}

			FileInfo file = new FileInfo(filePath);
			if (!file.Exists)
			{
				StatusEventArgs args = new StatusEventArgs(StringDecoder.DecryptString(-580250906) + file.Name, StringDecoder.DecryptString(-580250997) + file.Name, StringDecoder.DecryptString(-580250964));
				if (onFileMissing != null)
					onFileMissing(args);
				if (args.notes != string.Empty)
					file = new FileInfo(args.notes);
				if (!file.Exists)
					throw new ProcessingException(StringDecoder.DecryptString(-580251041));
				// The replacement file found through the callback becomes the path for this
				// definition, so later reloads read that file.
				filePath = file.FullName;
				fileName = file.Name;
			}

			XmlDocument doc = new XmlDocument();
			// No resolver is set, so external entities and DTDs referenced by the file are not
			// fetched.
			doc.XmlResolver = null;
			doc.Load(filePath);

			// Only two root attributes are read; a value that fails to parse leaves scale or
			// documentFlag as they were (TryParse sets the out value to 0 or false on failure).
			foreach (XmlAttribute attr in doc.DocumentElement.Attributes)
			{
				string attrName = attr.Name.ToLower();
				if (attrName == StringDecoder.DecryptString(-580166079))
					float.TryParse(attr.InnerText, out scale);
				else if (attrName == StringDecoder.DecryptString(-580166061))
					bool.TryParse(attr.InnerText, out documentFlag);
			}

			XmlNodeList list = doc.GetElementsByTagName(StringDecoder.DecryptString(-580166044));
			if (list.Count > 0)
				category = list.Item(0).InnerText;
			else
				category = StringDecoder.DecryptString(-580162579);

			list = doc.GetElementsByTagName(StringDecoder.DecryptString(-580167220));
			if (list.Count > 0)
				title = list.Item(0).InnerText;
			else
				title = StringDecoder.DecryptString(-580251131);

			list = doc.GetElementsByTagName(StringDecoder.DecryptString(-580166040));
			if (list.Count > 0)
				notes = list.Item(0).InnerText;
			else
				notes = string.Empty;

			list = doc.GetElementsByTagName(StringDecoder.DecryptString(-580251105));
			// Comment texts are joined with a separator between them, with none after the last.
			// Comments is not reset first, so a second Load on the same object appends to the
			// earlier text.
			for (int I = 0; I < list.Count; I++)
				comments = comments + list[I].InnerText + (I == list.Count - 1 ? string.Empty : StringDecoder.DecryptString(-580159590));

			// Short is the default when there is no image element or its source attribute cannot
			// be parsed.
			imageSource = __ImageSource.Short;
			list = doc.GetElementsByTagName(StringDecoder.DecryptString(-580166019));
			if (list.Count > 0)
			{
				imageName = list.Item(0).InnerText;
				foreach (XmlAttribute attr in list.Item(0).Attributes)
					if (attr.Name.ToLower() == StringDecoder.DecryptString(-580166143))
						TryParseImageSource(attr.InnerText, out imageSource);
			}
			else imageName = StringDecoder.DecryptString(-580251104);

			list = doc.GetElementsByTagName(StringDecoder.DecryptString(-580251074));
			if (list.Count > 0)
				hasFrames = true;

			list = doc.GetElementsByTagName(StringDecoder.DecryptString(-580251191));
			if (list.Count > 0)
			{
				dataBlocks = new DipSwitch[list.Count];
				int blockIndex = 0;
				foreach (XmlNode node in list)
					dataBlocks[blockIndex++] = new DipSwitch(node);
			}

			#region SLOTS

			list = doc.GetElementsByTagName(StringDecoder.DecryptString(-580166120));
			foreach (XmlNode slotNode in list)
			{
				int slotIndex = -1;
				int parentIndex = -1;
				foreach (XmlAttribute attr in slotNode.Attributes)
				{
					string attrName = attr.Name.ToLower();
					if (attrName == StringDecoder.DecryptString(-580161849))
					{
						if (int.TryParse(attr.InnerText, out slotIndex))
						{
							// Slot indices may arrive out of order or with gaps, so the list is
							// padded with empty entries until the index exists. A slot index of 5
							// on an empty list adds six entries, 0 to 5.
							while (slotIndex >= slots.Count)
								slots.AddItem(new ChainEntry());
							slots.GetItem(slotIndex).label = slotNode.InnerText;
						}
						else
							throw new PluginException(fileName, StringDecoder.DecryptString(-580251173));
					}
					else if (attrName == StringDecoder.DecryptString(-580166103) && !int.TryParse(attr.InnerText, out parentIndex))
						throw new PluginException(fileName, StringDecoder.DecryptString(-580251143));
				}

				// A slot element without an index attribute is rejected; the parent index stays -1
				// when no parent attribute is given.
				if (slotIndex >= 0)
					slots.GetItem(slotIndex).parentIndex = parentIndex;
				else
					throw new PluginException(fileName, StringDecoder.DecryptString(-580251227));
			}

			#endregion

			// Index chains are built once all slot elements have been read, so a slot may refer to
			// a parent that is defined later in the file.
			ApplySlots();

			if (mode != LoadMode.HeaderOnly)
				LoadEmbeddedImages(doc, mode == LoadMode.FullWithStreams);

			// Attributes and colour groups are only read for Full and FullWithStreams; HeaderOnly
			// and Images stop after the slots, and isLoaded stays false.
			if (mode >= LoadMode.Full)
			{
				#region ATTRIB

				XmlNodeList attributeNodes = doc.GetElementsByTagName(StringDecoder.DecryptString(-580166507));
				// The array is sized from every attribute element in the document, but only those
				// that load are stored, so it is trimmed further down.
				attributes = new Channel[attributeNodes.Count];
				int count = 0;
				int groupIndex = 0;
				list = doc.GetElementsByTagName(StringDecoder.DecryptString(-580166082));
				foreach (XmlNode n in list)
				{
					// Group indices run from 0 in document order; BuildColourGroups continues
					// numbering from the count of these entries.
					AttributeGroup entry = new AttributeGroup(n, this, groupIndex++);
					nodeEntries.Add(entry);
					XmlNodeList children = n.ChildNodes;
					try
					{
						foreach (XmlNode xx in children)
						{
							if (xx.Name == StringDecoder.DecryptString(-580166507))
							{
								Channel reg;
								// A ShowDocument gets TextMessage channels in place of plain
								// channels.
								if (this is ShowDocument)
									reg = new TextMessage();
								else
									reg = new Channel();

								reg.SetTarget(null);
								reg.SetSource(entry);
								if (reg.LoadFromXml(xx, this))
								{
									Console.WriteLine(reg.GetTitle());
									// An attribute must address an existing slot, so slots have to
									// be loaded before attributes.
									if (reg.Index >= slots.Count)
										throw new PluginException(GetFileName(), StringDecoder.DecryptString(-580180490) + reg.GetTitle() + StringDecoder.DecryptString(-580251290)
											+ reg.Index.ToString() + StringDecoder.DecryptString(-580251391) + slots.Count.ToString() + StringDecoder.DecryptString(-580251452));

									attributes[count++] = reg;
									entry.AddSource(reg);
									if (reg.GetBlendMode() == AttribLevelType.Primary)
										primaryAttributes.Add(reg);
								}
							}
							else if (xx.Name == StringDecoder.DecryptString(-580160007))
							{
								entry.ReadTextElement(xx);
							}
						}
					}
					catch (Exception e)
					{
						// Any failure inside a group, including the slot range check, is wrapped
						// with the file name so the caller can tell which definition failed.
						throw new PluginException(GetFileName(), StringDecoder.DecryptString(-580251429), e);
					}
				}

				#endregion

				// Attributes whose LoadFromXml returned false leave empty places at the end; they
				// are dropped so later loops never meet a null entry.
				if (count < attributes.Length)
				{
					Channel[] trimmed = new Channel[count];
					for (int I = 0; I < count; I++)
						trimmed[I] = attributes[I];
					attributes = new Channel[count];
					trimmed.CopyTo(attributes, 0);
				}

				// Colour groups must be built after trimming, because CreateColourChannel grows
				// the attributes array by copying its current length.
				BuildColourGroups();

				// Levels are validated last so the generated colour channels are covered as well.
				for (count = 0; count < attributes.Length; count++)
					attributes[count].ValidateLevels();

				isLoaded = true;
			}
		}
		catch (XmlException xe)
		{
			AppController.TryLog(this, xe.Message + StringDecoder.DecryptString(-580251511) + filePath, StringDecoder.DecryptString(-580251494));
			throw new PluginException(filePath, StringDecoder.DecryptString(-580251459) + xe.Message);
		}
		catch (ProcessingException pe)
		{
			isValid = false;
			AppController.TryLog(this, pe.Message + StringDecoder.DecryptString(-580251511) + filePath, StringDecoder.DecryptString(-580251637));
			throw new PluginException(filePath, StringDecoder.DecryptString(-580251602));
		}
	}

	/// <summary>
	/// Converts an image source string into a valid enum value.
	/// </summary>
	/// <param name="source">the string to convert</param>
	/// <param name="im">the parsed image source, Short when the string could not be parsed</param>
	/// <returns>if the enum could be succesfully parsed</returns>
	public static bool TryParseImageSource(string source, out __ImageSource im)
	{
		// Parsing ignores case; on any failure the out value stays Short and false is returned.
		im = __ImageSource.Short;

		try
		{
			im = (__ImageSource)Enum.Parse(typeof(__ImageSource), source, true);
			return true;
		}
		catch
		{
		}
		return false;
	}

	// reads the base64 encoded images embedded in the document
	private void LoadEmbeddedImages(XmlDocument doc, bool keepStreams)
	{
		// The list is cleared first so that a reload replaces the images instead of adding
		// duplicates.
		embeddedImages.Clear();
		XmlNodeList list = doc.GetElementsByTagName(StringDecoder.DecryptString(-580166522));
		foreach (XmlNode node in list)
		{
			foreach (XmlAttribute attr in node.Attributes)
			{
				// Only the first matching attribute of each image element is used; the break stops
				// the attribute loop once it is handled.
				if (attr.Name.ToLower() == StringDecoder.DecryptString(-580161849))
				{
					ImageHolder js = new ImageHolder();
					js.SetFileName(attr.InnerText);
					try
					{
						byte[] bytes = Convert.FromBase64String(node.InnerText);
						js.SetImageStream(new MemoryStream(bytes));
						js.LoadImageFromStream();
						embeddedImages.Add(js);

						// remove the MemoryStream after the image is created
						if (!keepStreams)
							js.CloseStream();
					}
					catch (Exception)
					{
						AppController.LogMessage(LimeLight.LogDetail.Normal, this, StringDecoder.DecryptString(-580249663) + js.GetFileName());
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Reloads the embedded images from the file.
	/// </summary>
	public void Reload()
	{
		ReloadFile(false);
	}

	/// <summary>
	/// Reloads the embedded images from the file.
	/// </summary>
	/// <param name="keepStreams">keeps the image streams open</param>
	public void ReloadFile(bool keepStreams)
	{
		// Only XmlException is caught here; other errors, such as a missing file, reach the caller
		// unwrapped.
		try
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(filePath);
			LoadEmbeddedImages(doc, keepStreams);
		}
		catch (XmlException e)
		{
			AppController.TryLog(this, e.Message + StringDecoder.DecryptString(-580251511) + filePath, StringDecoder.DecryptString(-580251494));
			throw new PluginException(filePath, StringDecoder.DecryptString(-580249623));
		}
	}

	public bool IsLoaded()
	{
		return isLoaded;
	}

	#endregion

	#region ColourGroups

	// groups the colour sliders and fills in the missing colour spaces
	private void BuildColourGroups()
	{
		colourGroups = new ArrayList();
		// Group indices continue after the node entries read from the file, so they do not clash
		// with them.
		int nextIndex = GetNodeEntries().Count;

		foreach (Channel channel in attributes)
		{
			if (!object.ReferenceEquals(channel.GetKind(), AttributeKeys.GetColourKind()))
				continue;

			foreach (AttributeEditorBase layer in channel.GetLayers())
			{
				ChannelSlider slider = layer as ChannelSlider;
				if (slider == null)
					continue;

				FixtureAttributeApplier group = null;
				string label = AttributeKeys.GetGroupKey(channel.GetTitle());
				foreach (FixtureAttributeApplier existing in colourGroups)
				{
					if (existing.label == label)
					{
						group = existing;
						break;
					}
				}

				if (group == null)
				{
					// The first slider that creates a group sets its frame kind and its binder;
					// later sliders with the same label only fill axes.
					group = new FixtureAttributeApplier(this, channel.GetSource().GetFrameKind(), nextIndex++);
					group.label = label;
					group.attributeBinder = slider.Key;
					colourGroups.Add(group);
				}

				switch (slider.axis)
				{
					case ChannelSlider.Axis.Red: group.NamedAttributeSlot1 = channel; break;
					case ChannelSlider.Axis.Green: group.NamedAttributeSlot2 = channel; break;
					case ChannelSlider.Axis.Blue: group.NamedAttributeSlot3 = channel; break;
					case ChannelSlider.Axis.Cyan: group.NamedAttributeSlot4 = channel; break;
					case ChannelSlider.Axis.Magenta: group.NamedAttributeSlot6 = channel; break;
					case ChannelSlider.Axis.Yellow: group.NamedAttributeSlot5 = channel; break;
					case ChannelSlider.Axis.Hue: group.NamedAttributeSlot7 = channel; break;
					case ChannelSlider.Axis.Saturation: group.NamedAttributeSlot8 = channel; break;
					case ChannelSlider.Axis.Lightness: group.NamedAttributeSlot9 = channel; break;
				}
			}
		}

		ArrayList cells = new ArrayList();
		foreach (FixtureAttributeApplier group in colourGroups)
		{
			ColourCell cell = new ColourCell(group.label);
			cells.Add(cell);

			if (group.NamedAttributeSlot1 != null && group.NamedAttributeSlot2 != null && group.NamedAttributeSlot3 != null)
			{
				cell.SetColourSpace(ColourStack.__ColSpace.rgb);
				group.hostContext = cell;
				// A triple is only generated when all three of its axes are missing; a partial
				// triple is left as it is.
				if (group.NamedAttributeSlot4 == null && group.NamedAttributeSlot6 == null && group.NamedAttributeSlot5 == null)
				{
					// Magenta goes to NamedAttributeSlot6 and yellow to NamedAttributeSlot5, as in
					// the axis switch above; the cell slots below follow the same mapping.
					group.NamedAttributeSlot4 = CreateColourChannel('c', group, cell);
					group.NamedAttributeSlot6 = CreateColourChannel('m', group, cell);
					group.NamedAttributeSlot5 = CreateColourChannel('y', group, cell);
				}
				if (group.NamedAttributeSlot7 == null && group.NamedAttributeSlot8 == null && group.NamedAttributeSlot9 == null)
				{
					group.NamedAttributeSlot7 = CreateColourChannel('h', group, cell);
					group.NamedAttributeSlot8 = CreateColourChannel('s', group, cell);
					group.NamedAttributeSlot9 = CreateColourChannel('l', group, cell);
				}
			}
			else if (group.NamedAttributeSlot4 != null && group.NamedAttributeSlot5 != null && group.NamedAttributeSlot6 != null)
			{
				cell.SetColourSpace(ColourStack.__ColSpace.Cmy);
				group.hostContext = cell;
				if (group.NamedAttributeSlot1 == null && group.NamedAttributeSlot2 == null && group.NamedAttributeSlot3 == null)
				{
					group.NamedAttributeSlot1 = CreateColourChannel('r', group, cell);
					group.NamedAttributeSlot2 = CreateColourChannel('g', group, cell);
					group.NamedAttributeSlot3 = CreateColourChannel('b', group, cell);
				}
				if (group.NamedAttributeSlot7 == null && group.NamedAttributeSlot8 == null && group.NamedAttributeSlot9 == null)
				{
					group.NamedAttributeSlot7 = CreateColourChannel('h', group, cell);
					group.NamedAttributeSlot8 = CreateColourChannel('s', group, cell);
					group.NamedAttributeSlot9 = CreateColourChannel('l', group, cell);
				}
			}
			else if (group.NamedAttributeSlot7 != null && group.NamedAttributeSlot8 != null && group.NamedAttributeSlot9 != null)
			{
				cell.SetColourSpace(ColourStack.__ColSpace.Hsl);
				group.hostContext = cell;
				if (group.NamedAttributeSlot1 == null && group.NamedAttributeSlot2 == null && group.NamedAttributeSlot3 == null)
				{
					group.NamedAttributeSlot1 = CreateColourChannel('r', group, cell);
					group.NamedAttributeSlot2 = CreateColourChannel('g', group, cell);
					group.NamedAttributeSlot3 = CreateColourChannel('b', group, cell);
				}
				if (group.NamedAttributeSlot4 == null && group.NamedAttributeSlot6 == null && group.NamedAttributeSlot5 == null)
				{
					group.NamedAttributeSlot4 = CreateColourChannel('c', group, cell);
					group.NamedAttributeSlot6 = CreateColourChannel('m', group, cell);
					group.NamedAttributeSlot5 = CreateColourChannel('y', group, cell);
				}
			}

			// Each cell slot records the Position of its channel; axes with no channel leave the
			// cell slot unset.
			if (group.NamedAttributeSlot1 != null)
				cell.Slot1 = group.NamedAttributeSlot1.Position;
			if (group.NamedAttributeSlot2 != null)
				cell.Slot2 = group.NamedAttributeSlot2.Position;
			if (group.NamedAttributeSlot3 != null)
				cell.Slot3 = group.NamedAttributeSlot3.Position;
			if (group.NamedAttributeSlot4 != null)
				cell.Slot4 = group.NamedAttributeSlot4.Position;
			if (group.NamedAttributeSlot6 != null)
				cell.Slot5 = group.NamedAttributeSlot6.Position;
			if (group.NamedAttributeSlot5 != null)
				cell.Slot6 = group.NamedAttributeSlot5.Position;
			if (group.NamedAttributeSlot7 != null)
				cell.Slot7 = group.NamedAttributeSlot7.Position;
			if (group.NamedAttributeSlot8 != null)
				cell.Slot8 = group.NamedAttributeSlot8.Position;
			if (group.NamedAttributeSlot9 != null)
				cell.Slot9 = group.NamedAttributeSlot9.Position;

			// The group pipeline is added to the node entries after its cell has been set up.
			GetNodeEntries().Add(group.pipeline);
		}

		// colourStacks stays null when the fixture has no colour channels.
		if (cells.Count > 0)
		{
			colourStacks = new ColourCell[cells.Count];
			int cellIndex = 0;
			foreach (ColourCell cell in cells)
				colourStacks[cellIndex++] = cell;
		}
	}

	// creates a generated channel for a missing colour axis and appends it to the attributes
	private Channel CreateColourChannel(char axis, FixtureAttributeApplier group, ColourCell cell)
	{
		Channel channel = new Channel();
		channel.SetTarget(null);
		channel.SetSource(group.pipeline);
		// Index -2 marks the channel as generated, not tied to a slot from the file.
		channel.Index = -2;
		channel.SetTitle(StringDecoder.DecryptString(-580249672) + group.label + StringDecoder.DecryptString(-580159507) + axis);
		channel.SetKind(AttributeKeys.GetColourKind());
		channel.SetFlagOne(true);
		// The second flag is set only for the hue axis.
		channel.SetFlagTwo(axis == 'h');
		ConfigureAttribute(channel, group.attributeBinder, group.pipeline, axis);

		// The array grows by one for each generated channel, so six channels cause six copies;
		// this only happens at load time.
		Channel[] grown = new Channel[attributes.Length + 1];
		for (int I = 0; I < attributes.Length; I++)
			grown[I] = attributes[I];
		attributes = grown;
		attributes[attributes.Length - 1] = channel;
		return channel;
	}

	/// <summary>
	/// Finds the slot whose parent index matches the value.
	/// </summary>
	public int FindSlotIndex(int parentIndex)
	{
		if (slots == null)
			return -1;

		for (int I = 0; I < slots.Count; I++)
		{
			if (slots.GetItem(I).parentIndex == parentIndex)
				return I;
		}
		return -1;
	}

	/// <summary>
	/// Adds a colour slider for the given axis to the channel.
	/// </summary>
	public void ConfigureAttribute(Channel channel, ControlEntry2 entry, AttributeGroup node, char axis)
	{
		ChannelSlider slider = new ChannelSlider();
		// Generated sliders map the range 0 to 255 onto 0 to 1, so a value of 128 gives about 0.5.
		slider.segments.Add(new ValueRange(0, 255, 0f, 1f));
		slider.SetBoundTarget(channel);
		slider.SetDocument(node);
		node.AddElement(slider);
		channel.GetLayers().Add(slider);
		slider.Key = entry;
		// The slider is registered with the node, the channel and the binder; all three must hold
		// it for it to be reached from each of them.
		entry.Children.Add(slider);

		switch (axis)
		{
			case 'r': slider.axis = ChannelSlider.Axis.Red; break;
			case 'g': slider.axis = ChannelSlider.Axis.Green; break;
			case 'b': slider.axis = ChannelSlider.Axis.Blue; break;
			case 'c': slider.axis = ChannelSlider.Axis.Cyan; break;
			case 'm': slider.axis = ChannelSlider.Axis.Magenta; break;
			case 'y': slider.axis = ChannelSlider.Axis.Yellow; break;
			case 'h': slider.axis = ChannelSlider.Axis.Hue; break;
			case 's': slider.axis = ChannelSlider.Axis.Saturation; break;
			case 'l': slider.axis = ChannelSlider.Axis.Lightness; break;
		}
	}

	/// <summary>
	/// Builds the colour stacks of a fixture from the colour groups.
	/// </summary>
	public ColourCell[] BuildFixtureStacks(Fixture fixture)
	{
		// Needs a completed Full load: colourGroups is null before it. A group with no complete
		// triple has no hostContext and makes no stack.
		ColourCell[] cells = new ColourCell[colourGroups.Count];
		int I = 0;
		foreach (FixtureAttributeApplier group in colourGroups)
		{
			if (group.hostContext == null)
				continue;
			// Each fixture gets its own copy of the template cell, so the shared cell in
			// colourGroups is not altered.
			cells[I] = group.hostContext.Clone();
			group.ApplyAttributes(fixture, cells[I++]);
		}
		Array.Resize(ref cells, I);
		return cells;
	}

	#endregion

	#region GET METHODS

	public string GetImageName()
	{
		return imageName;
	}

	/// <summary>
	/// Gets the storage format of the icon image
	/// </summary>
	public __ImageSource GetImageSource()
	{
		return imageSource;
	}

	/// <summary>
	/// Gets the icon path of the fixture based on the image source.
	/// </summary>
	public string GetImagePath()
	{
		// Embedded images get a prefix in place of a folder; Long names are used as they stand,
		// and Short names are put after the images folder.
		if (imageSource == __ImageSource.Embed)
			return StringDecoder.DecryptString(-580166891) + imageName;

		string ret = string.Empty;
		if (imageSource == __ImageSource.Short)
			ret = AppController.Paths.GetImagesFolder();
		ret += imageName;

		return ret;
	}

	/// <summary>
	/// Gets an embedded image by its file name.
	/// </summary>
	public Image GetEmbeddedImage(string fileName)
	{
		foreach (ImageHolder i in embeddedImages)
			if (i.GetFileName() == fileName)
				return i.GetImage();

		return null;
	}

	/// <summary>
	/// Gets the stream of an embedded image by its file name.
	/// </summary>
	public MemoryStream GetEmbeddedStream(string fileName)
	{
		foreach (ImageHolder js in embeddedImages)
			if (js.GetFileName() == fileName)
				return js.GetImageStream();

		return null;
	}

	/// <summary>
	/// Gets the icon image of the fixture.
	/// </summary>
	public Image GetImage()
	{
		Image im = null;
		if (imageSource == __ImageSource.Embed)
			im = GetEmbeddedImage(imageName);
		else
		{
			string pth = string.Empty;
			if (imageSource == __ImageSource.Short)
				pth = AppController.Paths.GetImagesFolder();

			pth += imageName;
			try
			{
				im = Image.FromFile(pth);
			}
			catch
			{
				// the image file either doesn't exist or is corrupted
			}
		}

		// A missing or unreadable icon falls back to the default image in the images folder; null
		// is returned only if that also fails.
		if (im == null)
		{
			// last resort: using the default icon from the images folder
			try
			{
				im = Image.FromFile(AppController.Paths.GetImagesFolder() + StringDecoder.DecryptString(-580249779));
			}
			catch { }
		}

		return im;
	}

	public float GetScale()
	{
		return scale;
	}

	public void SetScale(float s)
	{
		if (isLocked)
			throw new ReadOnlyException();

		scale = s;
	}

	public virtual string GetTitle()
	{
		return title;
	}

	public virtual void SetTitle(string value)
	{
		if (isLocked)
			throw new ReadOnlyException();

		title = value;
	}

	public virtual string GetCategory()
	{
		return category;
	}

	public virtual void SetCategory(string value)
	{
		if (isLocked)
			throw new ReadOnlyException();

		category = value;
	}

	public virtual string GetNotes()
	{
		return notes;
	}

	public virtual void SetNotes(string value)
	{
		if (isLocked)
			throw new ReadOnlyException();

		notes = value;
	}

	public string GetComments()
	{
		return comments;
	}

	public void SetComments(string value)
	{
		if (isLocked)
			throw new ReadOnlyException();

		comments = value;
	}

	public string GetFilePath()
	{
		return filePath;
	}

	public string GetFileName()
	{
		return fileName;
	}

	public string GetOriginalPath()
	{
		return originalPath;
	}

	public bool HasFrames()
	{
		return hasFrames;
	}

	/// <summary>
	/// Counts the attributes whose source has the given frame kind.
	/// </summary>
	public int CountAttributesInFrame(AttributeGroup.PaletteFrameKind kind)
	{
		int count = 0;
		foreach (Channel channel in GetAttributes())
		{
			if (channel.GetSource().GetFrameKind() == kind)
				count++;
		}
		return count;
	}

	public ControlEntry2 FindChannel(string name, ItemOwner owner)
	{
		foreach (ControlEntry2 entry in channels)
			if (entry.Name == name && entry.Owner == owner)
				return entry;

		return null;
	}

	public ArrayList GetNodeEntries()
	{
		return nodeEntries;
	}

	public AttributeGroup FindNodeEntry(int groupId)
	{
		foreach (AttributeGroup entry in nodeEntries)
			if (entry.HasGroupId(groupId))
				return entry;

		return null;
	}

	public void ClearOtherSelections(Channel channel)
	{
		foreach (Channel other in attributes)
		{
			if (!other.IsSameAs(channel))
				other.GetSource().StopAll();
		}
	}

	public void DeselectMatchingEntries(AttributeGroup entry)
	{
		foreach (AttributeGroup other in nodeEntries)
		{
			if (other.GetChannelCount() == entry.GetChannelCount() && !other.IsSameAs(entry))
				other.StopAllExcept(false);
		}
	}

	/// <summary>
	/// Gets the selected fixture or the first fixture of the project using this definition.
	/// </summary>
	public Fixture GetFixture()
	{
		if (AppController.ActiveProject() == null)
			return null;

		// The selected fixture always wins and replaces the cache. Without a selection, the cached
		// fixture is returned even if it belongs to another project.
		if (AppController.ActiveProject().RootGroup.mostSelFixture != null)
			return cachedFixture = AppController.ActiveProject().RootGroup.mostSelFixture;

		if (cachedFixture == null)
		{
			for (int I = 0; I < AppController.ActiveProject().FixtureCount(); I++)
			{
				Fixture f = AppController.ActiveProject().GetFixtureByIndex(I);
				// Reference comparison, so only fixtures built from this very instance match.
				if ((object)f.FixtureType == (object)this)
					return cachedFixture = f;
			}
		}
		return cachedFixture;
	}

	public Channel[] GetAttributes()
	{
		return attributes;
	}

	public ColourCell[] GetColourStacks()
	{
		return colourStacks;
	}

	public DipSwitch[] GetDataBlocks()
	{
		return dataBlocks;
	}

	public ItemCollection GetSlots()
	{
		return slots;
	}

	public void ApplySlots()
	{
		for (int I = 0; I < slots.Count; I++)
			slots.GetItem(I).BuildIndexChain(I, this);
	}

	public Channel FindAttribute(Channel channel)
	{
		return FindAttributeIn(channel, GetFixture());
	}

	public Channel FindAttribute(string name)
	{
		return FindFixtureAttributeByName(name, GetFixture());
	}

	public Channel FindAttributeIn(Channel channel, Fixture fixture)
	{
		if (fixture == null)
			return null;

		for (int I = 0; I < fixture.AttribCount; I++)
		{
			Channel attrib = fixture.GetAttrib(I);
			if (attrib.IsSameAs(channel))
				return attrib;
		}
		return null;
	}

	public Channel FindFixtureAttributeByName(string name, Fixture fixture)
	{
		if (fixture == null)
			return null;

		for (int I = 0; I < fixture.AttribCount; I++)
		{
			Channel attrib = fixture.GetAttrib(I);
			if (attrib.GetTitle() == name)
				return attrib;
		}
		return null;
	}

	public Channel FindAttributeByName(string name)
	{
		for (int I = 0; I < attributes.Length; I++)
		{
			if (attributes[I].GetTitle() == name)
				return attributes[I];
		}
		return null;
	}

	public ArrayList GetLinkedEntries(int index, int value)
	{
		return GetLinkedEntriesExcept(index, value, null);
	}

	public ArrayList GetLinkedEntriesExcept(int index, int value, AttributeEditorBase except)
	{
		ArrayList result = new ArrayList();
		foreach (Channel channel in attributes)
		{
			if (channel.Index != index)
				continue;

			foreach (AttributeEditorBase editor in channel.GetLayers())
			{
				// Reference comparison lets one editor be left out of the result; a null except
				// leaves none out.
				if (!object.ReferenceEquals(editor, except))
				{
					int position = editor.IndexOfSegment(value);
					if (position >= 0)
						result.Add(new ChannelReference(editor, position));
				}
			}
		}
		return result;
	}

	#endregion

	private sealed class ParseState
	{
		public string Label = StringDecoder.DecryptString(-580165379);
		public int Index = -1;

		public ParseState()
		{
		}
	}

	/// <summary>
	/// Refers to a segment of an attribute editor
	/// </summary>
	public sealed class ChannelReference
	{
		/// <summary>
		/// Reference to the attribute editor
		/// </summary>
		public AttributeEditorBase Element;

		/// <summary>
		/// Segment position in the editor
		/// </summary>
		public int Position;

		public ChannelReference(AttributeEditorBase element, int position)
		{
			Element = element;
			Position = position;
		}

		/// <summary>
		/// Determine whether this object and the object passed in refer to the same editor
		/// </summary>
		/// <param name="y">Inbound object</param>
		/// <returns>True if both refer to the same editor, false otherwise</returns>
		public override bool Equals(object y)
		{
			// Comparing with anything that is not a ChannelReference, including null, throws and
			// does not return false.
			if (!(y is ChannelReference))
				throw new LightingException(StringDecoder.DecryptString(-580244423));

			return object.ReferenceEquals(Element, ((ChannelReference)y).Element);
		}
	}
}
