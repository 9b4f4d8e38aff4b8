public partial class AttributeGroup : System.Collections.IEnumerable {
    /// <summary>
    /// Binding target last passed to SetBinding or Apply; it is only stored here and returned by
    /// GetBinding.
    /// </summary>
    private FixtureAttribApplier.BindingTarget binding;
    /// <summary>
    /// The single checkbox editor created by ReadMaster; a change on it cycles the active frame
    /// instead of setting a channel level.
    /// </summary>
    private CheckboxItem master;
    /// <summary>
    /// Position of activeFrame within frames; HandleElementChange advances it and wraps it to 0
    /// after the last frame.
    /// </summary>
    private int activeFrameIndex;
    /// <summary>
    /// Looping state given to the first frame read, taken from that frame's preview flag.
    /// </summary>
    private bool startLooping;
    /// <summary>
    /// Frame currently selected for the master; it is set to the first frame ReadFrame adds and
    /// stays null while frames is empty.
    /// </summary>
    private SequencePlayer activeFrame;
    private FixtureDefinition fixtureDefinition;
    /// <summary>
    /// Chains to the main constructor with group id -1 and kind Other, then replaces the kind with
    /// the one parsed from kindName, which falls back to Other when the name matches no member.
    /// </summary>
    public AttributeGroup(FixtureDefinition definition, string kindName) : this(definition, PaletteFrameKind.Other, -1) {
        frameKind = ParseFrameKind(kindName);
    }
    /// <summary>
    /// When true, a value change stops every other element, and a refresh or a master press stops
    /// elements as well (see HandleElementChange).
    /// </summary>
    private bool autoAdvance = true;
    /// <summary>
    /// LevelTrack objects, one per frame read by ReadFrame; a track's index here is the frame index
    /// that its player and grid cells carry.
    /// </summary>
    private System.Collections.ArrayList items = new System.Collections.ArrayList();
    /// <summary>
    /// TimeSourceToolItem editors from ReadBlendFrame; each one is also held in elements.
    /// </summary>
    private System.Collections.ArrayList blendFrames = new System.Collections.ArrayList();
    /// <summary>
    /// Scroll bar, slider, scroll adapter, pan/tilt and color-effect editors; each one is also held
    /// in elements.
    /// </summary>
    private System.Collections.ArrayList auxiliaryItems = new System.Collections.ArrayList();
    /// <summary>
    /// SequencePlayer editors in reading order, parallel to items; the master cycles through them
    /// by activeFrameIndex.
    /// </summary>
    private System.Collections.ArrayList frames = new System.Collections.ArrayList();
    /// <summary>
    /// Every editor whose events this group handles; enumeration, GetElement and the stop methods
    /// all walk this list.
    /// </summary>
    private System.Collections.ArrayList elements = new System.Collections.ArrayList();
    /// <summary>
    /// ScalarLevel captions from ReadTextElement; they are in elements as well but have no bound
    /// channel.
    /// </summary>
    private System.Collections.ArrayList textElements = new System.Collections.ArrayList();
    /// <summary>
    /// Mixed list in arrival order: Channel objects passed to AddSource and ScalarLevel text
    /// elements from ReadTextElement.
    /// </summary>
    private System.Collections.ArrayList pendingSources = new System.Collections.ArrayList();
    /// <summary>
    /// -1 unless a constructor receives an id; IsSameAs and HasGroupId compare it.
    /// </summary>
    private int groupId = -1;
    /// <summary>
    /// Index shared by every channel added through AddSource; it is -1 until the first one arrives,
    /// and Apply passes it to ApplyChannelAttrib.
    /// </summary>
    private int channelIndex = -1;
    private PaletteFrameKind frameKind = PaletteFrameKind.Other;
    /// <summary>
    /// Stays -1 unless the XML node carries a priority attribute with an integer value.
    /// </summary>
    private int priority = -1;
    /// <summary>
    /// Main constructor; the kind-name constructor chains here and the XML constructor sets the
    /// same fields itself. channelIndex and priority keep their -1 defaults.
    /// </summary>
    public AttributeGroup(FixtureDefinition definition, PaletteFrameKind kind, int id) {
        fixtureDefinition = definition;
        frameKind = kind;
        groupId = id;
    }
    /// <summary>
    /// Builds the group from an XML node. The kind attribute is required: without it a
    /// PluginException names the definition's file, or a fixed fallback name when definition is
    /// null. fixtureDefinition is assigned on the success path before the priority attribute is
    /// read, so the priority error below can name the file through GetParentShow.
    /// </summary>
    public AttributeGroup(System.Xml.XmlNode node, FixtureDefinition definition, int id) {
        groupId = id;
        System.Xml.XmlNode kindAttribute = node.Attributes.GetNamedItem(StringDecoder.DecryptString(-580166196));
        string fileName;
        if (kindAttribute != null) {
            frameKind = ParseFrameKind(kindAttribute.InnerText);
            fixtureDefinition = definition;
        } else {
            fileName = StringDecoder.DecryptString(-580242885);
            if (definition != null) {
                fileName = definition.GetFileName();
            }
            throw new PluginException(fileName, StringDecoder.DecryptString(-580242987));
        }
        // The priority attribute is optional; when it is present but not an integer loading fails,
        // and when it is absent priority stays -1.
        System.Xml.XmlNode priorityAttribute = node.Attributes.GetNamedItem(StringDecoder.DecryptString(-580166648));
        if (priorityAttribute != null) {
            int value;
            if (!int.TryParse(priorityAttribute.InnerText, out value)) {
                throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580243061));
            }
            priority = value;
        }
    }
    /// <summary>
    /// The first channel sets channelIndex; every later channel must have the same Index, or a
    /// PluginException quoting both indexes is thrown and the channel is not kept. Example: sources
    /// with indexes 3, 3 and 5 add the first two and throw on the third.
    /// </summary>
    public void AddSource(Channel channel) {
        if (channelIndex < 0) {
            channelIndex = channel.Index;
        }
        if (channel.Index != channelIndex) {
            string fileName = GetParentShow().GetFileName();
            string[] parts = new string[5];
            parts[0] = StringDecoder.DecryptString(-580243020);
            parts[1] = channel.Index.ToString();
            parts[2] = StringDecoder.DecryptString(-580243101);
            parts[3] = channelIndex.ToString();
            parts[4] = StringDecoder.DecryptString(-580159590);
            throw new PluginException(fileName, string.Concat(parts));
        }
        pendingSources.Add(channel);
    }
    public int GetItemCount() {
        if (items != null) {
            return items.Count;
        }
        return 0;
    }
    /// <summary>
    /// Returns the new track's position from ArrayList.Add; ReadFrame uses it as the frame index.
    /// </summary>
    public int AddItem(LevelTrack track) {
        return items.Add(track);
    }
    /// <summary>
    /// An out-of-range index gives null instead of throwing, unlike GetElement.
    /// </summary>
    public LevelTrack GetItem(int index) {
        if (index < 0 || index >= items.Count) {
            return null;
        }
        return (LevelTrack)items[index];
    }
    /// <summary>
    /// Returns the live list, so changes made by callers alter this group.
    /// </summary>
    public System.Collections.ArrayList GetItems() {
        return items;
    }
    /// <summary>
    /// Reads the layout attributes that every editor kind shares. Names are matched after
    /// lower-casing, and a value that fails to parse is skipped silently, leaving the field as it
    /// was.
    /// </summary>
    private void ApplyCommonAttributes(AttributeEditorBase element, System.Xml.XmlNode node) {
        foreach (System.Xml.XmlAttribute attribute in node.Attributes) {
            string name = attribute.Name.ToLower();
            // One keyword value turns on autoSize; any other value is tried as a Fraction and, if
            // it parses, is stored in parentNode with autoSize left untouched.
            if (name == StringDecoder.DecryptString(-580166648)) {
                if (attribute.InnerText.ToLower() == StringDecoder.DecryptString(-580166628)) {
                    element.autoSize = true;
                } else {
                    Fraction fraction;
                    if (Fraction.TryParseFraction(attribute.InnerText, out fraction)) {
                        element.parentNode = fraction;
                    }
                }
            } else if (name == StringDecoder.DecryptString(-580166623)) {
                int order;
                if (int.TryParse(attribute.InnerText, out order)) {
                    element.sortOrder = order;
                }
            } else if (name == StringDecoder.DecryptString(-580166605)) {
                bool locked;
                if (bool.TryParse(attribute.InnerText, out locked)) {
                    element.isLocked = locked;
                }
            }
        }
    }
    /// <summary>
    /// Binds an editor to this group and channel, reads its ranges from the node's children and
    /// validates them for the editor type. It then subscribes to the editor's events and registers
    /// it both in elements and in the channel's layers. Every bound editor reader goes through
    /// here, and each range value passes through channel.ShiftForWide before it is stored.
    /// </summary>
    private void ReadElement(System.Xml.XmlNode node, AttributeEditorBase element, Channel channel) {
        element.SetDocument(this);
        element.SetBoundTarget(channel);
        ApplyCommonAttributes(element, node);
        ValueRange range;
        // Frame players get a grid cell whose XOffset is items.Count - 1. ReadFrame calls this
        // before AddItem, so the value is -1 for the first frame and otherwise the index of the
        // track read before.
        if (!(element is SequencePlayer)) {
            range = new ValueRange();
        } else {
            GridSize2 gridRange = new GridSize2();
            gridRange.XOffset = items.Count - 1;
            range = gridRange;
        }
        ScrollBarAdapter scrollBar = element as ScrollBarAdapter;
        SliderControl slider = element as SliderControl;
        // Named slots used by scroll bars and sliders: a slider needs the first two and a scroll
        // bar all three; only those two editor types consume them below.
        ValueRange firstRange = new ValueRange();
        ValueRange secondRange = new ValueRange();
        ValueRange thirdRange = new ValueRange();
        foreach (System.Xml.XmlNode child in node) {
            string childName = child.Name.ToLower();
            // The child-name table is built on the first call and kept in LookupTables for later
            // calls; a child whose name is not in it is skipped.
            if (LookupTables.NameIdMapFour == null) {
                System.Collections.Generic.Dictionary<string, int> map = new System.Collections.Generic.Dictionary<string, int>(11);
                map.Add(StringDecoder.DecryptString(-580163286), 0);
                map.Add(StringDecoder.DecryptString(-580242795), 1);
                map.Add(StringDecoder.DecryptString(-580243190), 2);
                map.Add(StringDecoder.DecryptString(-580243169), 3);
                map.Add(StringDecoder.DecryptString(-580243164), 4);
                map.Add(StringDecoder.DecryptString(-580243159), 5);
                map.Add(StringDecoder.DecryptString(-580243139), 6);
                map.Add(StringDecoder.DecryptString(-580243263), 7);
                map.Add(StringDecoder.DecryptString(-580243243), 8);
                map.Add(StringDecoder.DecryptString(-580243239), 9);
                map.Add(StringDecoder.DecryptString(-580243219), 10);
                LookupTables.NameIdMapFour = map;
            }
            int index;
            if (!LookupTables.NameIdMapFour.TryGetValue(childName, out index)) {
                continue;
            }
            int start;
            int end;
            int value;
            string rangeName;
            float defaultValue;
            switch (index) {
            case 0:
                element.SetCaption(child.InnerText);
                break;
            case 1:
                // A default value is accepted only when the node itself has one particular element
                // name; anywhere else loading fails, and it also fails on non-numeric text.
                if (node.Name.ToLower() != StringDecoder.DecryptString(-580162137)) {
                    throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580243215));
                }
                if (!float.TryParse(child.InnerText, out defaultValue)) {
                    throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580243292));
                }
                element.defaultValue = defaultValue;
                break;
            case 2:
                // For plain editors the first range child fills range and later ones become extra
                // segments in document order. Scroll bars, sliders and players instead route each
                // range by its name into the first, second or third slot. The third name is
                // rejected unless the editor is a scroll bar, and an unrecognised name is ignored.
                Channel.ParseRangeDetailed(child, out start, out end, out rangeName);
                start = channel.ShiftForWide(start);
                end = channel.ShiftForWide(end);
                if (scrollBar == null && slider == null && !(element is SequencePlayer)) {
                    if (range.IsUnset()) {
                        range.StartValue = start;
                        range.EndValue = end;
                        element.segments.Add(range);
                    } else {
                        element.segments.Add(new ValueRange(start, end));
                    }
                } else {
                    string lowerName = rangeName.ToLower();
                    if (lowerName == StringDecoder.DecryptString(-580243370)) {
                        firstRange.StartValue = start;
                        firstRange.EndValue = end;
                    } else if (lowerName == StringDecoder.DecryptString(-580243362)) {
                        secondRange.StartValue = start;
                        secondRange.EndValue = end;
                    } else if (lowerName == StringDecoder.DecryptString(-580228098)) {
                        if (scrollBar == null) {
                            throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580243354));
                        }
                        thirdRange.StartValue = start;
                        thirdRange.EndValue = end;
                    }
                }
                break;
            // Start and end children set the plain range's bounds one at a time; non-integer text
            // makes loading fail.
            case 3:
                if (!int.TryParse(child.InnerText, out value)) {
                    throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580243417));
                }
                range.StartValue = channel.ShiftForWide(value);
                break;
            case 4:
                if (!int.TryParse(child.InnerText, out value)) {
                    throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580241459));
                }
                range.EndValue = channel.ShiftForWide(value);
                break;
            // Cases 5 through 8 fill the first and second named slots from separate children and
            // are rejected on editors that are neither a scroll bar nor a slider.
            case 5:
                if (scrollBar == null && slider == null) {
                    throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580241421));
                }
                if (!int.TryParse(child.InnerText, out value)) {
                    throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580241487));
                }
                firstRange.StartValue = channel.ShiftForWide(value);
                break;
            case 6:
                if (scrollBar == null && slider == null) {
                    throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580241421));
                }
                if (!int.TryParse(child.InnerText, out value)) {
                    throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580241553));
                }
                firstRange.EndValue = channel.ShiftForWide(value);
                break;
            case 7:
                if (scrollBar == null && slider == null) {
                    throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580241421));
                }
                if (!int.TryParse(child.InnerText, out value)) {
                    throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580241635));
                }
                secondRange.StartValue = channel.ShiftForWide(value);
                break;
            case 8:
                if (scrollBar == null && slider == null) {
                    throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580241421));
                }
                if (!int.TryParse(child.InnerText, out value)) {
                    throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580241717));
                }
                secondRange.EndValue = channel.ShiftForWide(value);
                break;
            // Cases 9 and 10 fill the third slot and are allowed only on scroll bars.
            case 9:
                if (scrollBar == null) {
                    throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580241671));
                }
                if (!int.TryParse(child.InnerText, out value)) {
                    throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580241744));
                }
                thirdRange.StartValue = channel.ShiftForWide(value);
                break;
            case 10:
                if (scrollBar == null) {
                    throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580241671));
                }
                if (!int.TryParse(child.InnerText, out value)) {
                    throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580241823));
                }
                thirdRange.EndValue = channel.ShiftForWide(value);
                break;
            }
        }
        // A range built from start and end children joins segments at the front, ahead of any
        // range children, once both bounds are non-negative. The Contains test keeps the same
        // range from being added twice when a range child already placed it.
        if (range.StartValue >= 0 && range.EndValue >= 0 && !(element is SequencePlayer) && slider == null && scrollBar == null && !element.segments.Contains(range)) {
            element.segments.Insert(0, range);
        }
        // A scroll bar needs all three slots and a slider the first two, or loading fails. A
        // scroll bar stores its slots in the order first, third, second, so the third slot sits at
        // segments index 1.
        if (scrollBar != null) {
            if (firstRange.StartValue < 0 || firstRange.EndValue < 0 || secondRange.StartValue < 0 || secondRange.EndValue < 0 || thirdRange.StartValue < 0 || thirdRange.EndValue < 0) {
                throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580241902));
            }
            scrollBar.segments.Add(firstRange);
            scrollBar.segments.Add(thirdRange);
            scrollBar.segments.Add(secondRange);
        } else if (slider != null) {
            if (firstRange.StartValue < 0 || firstRange.EndValue < 0 || secondRange.StartValue < 0 || secondRange.EndValue < 0) {
                throw new PluginException(GetParentShow().GetFileName(), string.Concat(StringDecoder.DecryptString(-580241977), channel.GetTitle()));
            }
            slider.segments.Add(firstRange);
            slider.segments.Add(secondRange);
        }
        // From here on the editor is tied into the group in the same way AttachElement ties one
        // in.
        element.AddValueChanged(new ValueChangedEventHandler(OnValueChanged));
        element.AddRefreshRequested(new System.EventHandler(OnRefreshRequested));
        elements.Add(element);
        channel.GetLayers().Add(element);
    }
    /// <summary>
    /// Binds an editor built elsewhere in the same way ReadElement does, but reads no ranges and no
    /// common attributes.
    /// </summary>
    public void AttachElement(AttributeEditorBase element, Channel channel) {
        element.SetDocument(this);
        element.SetBoundTarget(channel);
        element.AddValueChanged(new ValueChangedEventHandler(OnValueChanged));
        element.AddRefreshRequested(new System.EventHandler(OnRefreshRequested));
        elements.Add(element);
        channel.GetLayers().Add(element);
    }
    /// <summary>
    /// Undoes AttachElement. A fresh delegate over the same method and instance compares equal to
    /// the one added earlier, which lets the removal find it. The bound target must be non-null,
    /// because the element is also removed from that target's layers.
    /// </summary>
    public void DetachElement(AttributeEditorBase element) {
        element.RemoveValueChanged(new ValueChangedEventHandler(OnValueChanged));
        element.RemoveRefreshRequested(new System.EventHandler(OnRefreshRequested));
        elements.Remove(element);
        element.GetBoundTarget().GetLayers().Remove(element);
    }
    /// <summary>
    /// Puts newElement in oldElement's place in both elements and the channel's layers. Both
    /// positions are read before DetachElement removes oldElement, so the inserts restore the same
    /// order. oldElement must be in both lists, because an index of -1 makes Insert throw. With
    /// copySettings the caption and a copy of the first segment carry over, replacing newElement's
    /// first segment or becoming it when newElement has none.
    /// </summary>
    public void ReplaceElement(AttributeEditorBase oldElement, AttributeEditorBase newElement, bool copySettings) {
        newElement.SetDocument(oldElement.GetDocument());
        newElement.SetBoundTarget(oldElement.GetBoundTarget());
        int listIndex = elements.IndexOf(oldElement);
        int layerIndex = oldElement.GetBoundTarget().GetLayers().IndexOf(oldElement);
        DetachElement(oldElement);
        newElement.AddValueChanged(new ValueChangedEventHandler(OnValueChanged));
        newElement.AddRefreshRequested(new System.EventHandler(OnRefreshRequested));
        elements.Insert(listIndex, newElement);
        newElement.GetBoundTarget().GetLayers().Insert(layerIndex, newElement);
        if (copySettings) {
            newElement.SetCaption(oldElement.GetCaption());
            if (oldElement.segments.Count > 0) {
                ValueRange range = ((ValueRange)oldElement.segments[0]).Copy();
                if (newElement.segments.Count == 0) {
                    newElement.segments.Add(range);
                    return;
                }
                newElement.segments[0] = range;
            }
        }
    }
    /// <summary>
    /// Reads a blend editor through ReadElement and also records it in blendFrames.
    /// </summary>
    public void ReadBlendFrame(System.Xml.XmlNode node, Channel channel) {
        TimeSourceToolItem item = new TimeSourceToolItem();
        ApplyCommonAttributes(item, node);
        ReadElement(node, item, channel);
        blendFrames.Add(item);
    }
    /// <summary>
    /// A text element gets only the common attributes and the node text as its caption. It has no
    /// channel, no event handlers and no layer entry, and it is queued in pendingSources alongside
    /// channels.
    /// </summary>
    public void ReadTextElement(System.Xml.XmlNode node) {
        ScalarLevel level = new ScalarLevel();
        ApplyCommonAttributes(level, node);
        level.SetDocument(this);
        level.SetCaption(node.InnerText);
        elements.Add(level);
        textElements.Add(level);
        pendingSources.Add(level);
    }
    /// <summary>
    /// Only the three named kinds create an editor; with any other value element stays null and the
    /// reading calls fail on it.
    /// </summary>
    public void ReadElementOfKind(System.Xml.XmlNode node, Channel channel, ElementKind kind) {
        AttributeEditorBase element = null;
        switch (kind) {
        case ElementKind.ScrollBar:
            element = new ScrollBarItem();
            break;
        case ElementKind.Slider:
            element = new SliderControl();
            break;
        case ElementKind.ScrollAdapter:
            element = new ScrollBarAdapter();
            break;
        }
        ApplyCommonAttributes(element, node);
        ReadElement(node, element, channel);
        auxiliaryItems.Add(element);
    }
    /// <summary>
    /// Only the first master node is read; later ones are ignored and leave the existing master as
    /// it was.
    /// </summary>
    public void ReadMaster(System.Xml.XmlNode node, Channel channel) {
        if (master == null) {
            master = new CheckboxItem();
            ApplyCommonAttributes(master, node);
            ReadElement(node, master, channel);
        }
    }
    public void ReadSnapFrame(System.Xml.XmlNode node, Channel channel) {
        ReadFrame(node, channel, LimeLight.LLDataStructure.__palType.snap, false);
    }
    public void ReadTypedFrame(System.Xml.XmlNode node, Channel channel, LimeLight.LLDataStructure.__palType paletteType) {
        ReadFrame(node, channel, paletteType, true);
    }
    /// <summary>
    /// Reads one palette frame: a track that holds its swatches and a player editor that shows it.
    /// The track is added to items, the player gets one grid cell per value span, and the first
    /// frame read becomes the active one.
    /// </summary>
    private void ReadFrame(System.Xml.XmlNode node, Channel channel, LimeLight.LLDataStructure.__palType paletteType, bool typeGiven) {
        LevelTrack track;
        // Text-message channels get a NamedSource track, which makes ReadImageSwatch create
        // ConnectionWrapper swatches for it.
        if (channel is TextMessage) {
            track = new NamedSource(GetParentShow(), channel.GetTitle());
        } else {
            track = new LevelTrack(fixtureDefinition, channel.GetTitle());
        }
        SequencePlayer player = new SequencePlayer(this);
        ApplyCommonAttributes(player, node);
        ReadElement(node, player, channel);
        if (typeGiven) {
            track.SetPaletteType(paletteType);
        } else {
            // Without a given type the track defaults to snap, and a type attribute may override
            // it. The attribute text is lower-cased and then matched case-sensitively by
            // Enum.Parse, so only lower-case member names succeed; a failure is logged and snap
            // stays. The loop stops at the first type attribute either way.
            track.SetPaletteType(LimeLight.LLDataStructure.__palType.snap);
            foreach (System.Xml.XmlAttribute attribute in node.Attributes) {
                if (attribute.Name.ToLower() == StringDecoder.DecryptString(-580167176)) {
                    try {
                        track.SetPaletteType((LimeLight.LLDataStructure.__palType)System.Enum.Parse(typeof(LimeLight.LLDataStructure.__palType), attribute.InnerText.ToLower()));
                        break;
                    } catch {
                        AppController.LogMessage(LimeLight.LogDetail.Normal, this, string.Concat(StringDecoder.DecryptString(-580241929), track.Label, StringDecoder.DecryptString(-580242032)));
                        break;
                    }
                }
            }
        }
        // The bounds stay -1 unless a range, start or end child sets them; non-snap frames need
        // both.
        int lower = -1;
        int upper = -1;
        foreach (System.Xml.XmlNode child in node) {
            string childName = child.Name.ToLower();
            if (LookupTables.NameIdMapFive == null) {
                System.Collections.Generic.Dictionary<string, int> map = new System.Collections.Generic.Dictionary<string, int>(9);
                map.Add(StringDecoder.DecryptString(-580163286), 0);
                map.Add(StringDecoder.DecryptString(-580242015), 1);
                map.Add(StringDecoder.DecryptString(-580241998), 2);
                map.Add(StringDecoder.DecryptString(-580242108), 3);
                map.Add(StringDecoder.DecryptString(-580243190), 4);
                map.Add(StringDecoder.DecryptString(-580243169), 5);
                map.Add(StringDecoder.DecryptString(-580243164), 6);
                map.Add(StringDecoder.DecryptString(-580167249), 7);
                map.Add(StringDecoder.DecryptString(-580162407), 8);
                LookupTables.NameIdMapFive = map;
            }
            int index;
            if (!LookupTables.NameIdMapFive.TryGetValue(childName, out index)) {
                continue;
            }
            switch (index) {
            case 0:
                track.Label = child.InnerText;
                break;
            // This child hides the track and marks the player reversed, using the child text as
            // both the description and the source name; GetNextName reads that source name when a
            // single reversed frame exists.
            case 1:
                track.IsHidden = true;
                track.Description = child.InnerText;
                player.SetReversed(true);
                player.SetSourceName(child.InnerText);
                break;
            case 2:
                player.SetPreview(true);
                break;
            case 4:
                Channel.ParseRange(child, out lower, out upper);
                lower = channel.ShiftForWide(lower);
                upper = channel.ShiftForWide(upper);
                track.LowerBound = lower;
                track.UpperBound = upper;
                break;
            case 5:
                // int.TryParse writes 0 when it fails, so bad text yields bound 0 rather than -1
                // and passes the check below.
                int.TryParse(child.InnerText, out lower);
                track.LowerBound = channel.ShiftForWide(lower);
                break;
            case 6:
                int.TryParse(child.InnerText, out upper);
                track.UpperBound = channel.ShiftForWide(upper);
                break;
            case 7:
                // Swatches are added to the track in document order, and the cell building below
                // depends on that order.
                ReadImageSwatch(ref track, child, channel);
                break;
            case 8:
                ReadColorSwatch(ref track, child, channel);
                break;
            }
        }
        int frameIndex = AddItem(track);
        player.SetFrameIndex(frameIndex);
        // Snap frames get one cell per swatch, spanning its first to second channel, with rows
        // numbered from 0; each swatch keeps its own cell in Palette.
        if (track.GetPaletteType() == LimeLight.LLDataStructure.__palType.snap) {
            int row = 0;
            foreach (ColorSwatch swatch in track) {
                GridSize2 cell = new GridSize2();
                cell.StartValue = swatch.GetFirstChannel();
                cell.EndValue = swatch.GetSecondChannel();
                cell.XOffset = frameIndex;
                cell.YOffset = row++;
                swatch.Palette = cell;
                player.segments.Add(cell);
            }
        } else {
            // Other frames split the span from lower to upper at each swatch's third channel, and
            // each piece goes to the swatch where it begins. Both bounds must be set.
            if (lower < 0 || upper < 0) {
                throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580242103));
            }
            ColorSwatch previous = null;
            int row = 0;
            // Ascending case. Example: lower 0, upper 255 and swatch thirds 0, 100, 200. The first
            // swatch opens no cell, since 0 is not above 0. The second makes cell 0..99 for the
            // first swatch, the third makes 100..199 for the second, and the closing cell 200..255
            // goes to the third. A first third above lower yields a leading cell that no swatch
            // owns.
            if (lower < upper) {
                int position = lower;
                foreach (ColorSwatch swatch in track) {
                    GridSize2 cell = new GridSize2();
                    // Swatches must come in ascending third-channel order; one that is not above
                    // the running position opens no cell but still becomes previous, so the next
                    // cell is given to it.
                    if (position < swatch.GetThirdChannel()) {
                        cell.StartValue = position;
                        cell.EndValue = swatch.GetThirdChannel() - 1;
                        cell.XOffset = frameIndex;
                        cell.YOffset = row++;
                        player.segments.Add(cell);
                        if (previous != null) {
                            previous.Palette = cell;
                        }
                    }
                    previous = swatch;
                    position = swatch.GetThirdChannel();
                }
                // The closing cell runs from the last third channel to upper; when that channel
                // exceeds upper no closing cell is made and the last swatch gets no cell.
                if (position <= upper) {
                    GridSize2 lastCell = new GridSize2();
                    lastCell.StartValue = position;
                    lastCell.EndValue = upper;
                    lastCell.XOffset = frameIndex;
                    lastCell.YOffset = row;
                    player.segments.Add(lastCell);
                    if (previous != null) {
                        previous.Palette = lastCell;
                    }
                }
            } else {
                // Descending case, also taken when lower equals upper. Example: lower 255, upper 0
                // and thirds 255, 128. The second swatch makes cell 255..129 for the first, and
                // the closing cell 128..0 goes to the second.
                int position = lower;
                foreach (ColorSwatch swatch in track) {
                    GridSize2 cell = new GridSize2();
                    if (position > swatch.GetThirdChannel()) {
                        cell.StartValue = position;
                        cell.EndValue = swatch.GetThirdChannel() + 1;
                        cell.XOffset = frameIndex;
                        cell.YOffset = row++;
                        player.segments.Add(cell);
                        if (previous != null) {
                            previous.Palette = cell;
                        }
                    }
                    previous = swatch;
                    position = swatch.GetThirdChannel();
                }
                // The closing cell covers whatever is left down to the upper bound, including the
                // single value when position equals upper.
                if (position >= upper) {
                    GridSize2 lastCell = new GridSize2();
                    lastCell.StartValue = position;
                    lastCell.EndValue = upper;
                    lastCell.XOffset = frameIndex;
                    lastCell.YOffset = row;
                    player.segments.Add(lastCell);
                    if (previous != null) {
                        previous.Palette = lastCell;
                    }
                }
            }
        }
        // Only the first frame read becomes active; its looping state follows its preview flag.
        frames.Add(player);
        if (activeFrame == null) {
            activeFrameIndex = frames.Count - 1;
            startLooping = player.IsPreview();
            player.SetLooping(startLooping);
            activeFrame = player;
        }
    }
    /// <summary>
    /// Reads a pan/tilt editor and files it under a Position entry of the fixture definition, keyed
    /// by the channel's group key. The entry is created and added to the definition's channels when
    /// none exists, so channels sharing a group key share one entry.
    /// </summary>
    public void ReadPanTilt(System.Xml.XmlNode node, Channel channel) {
        CurveAxisItem slider = new CurveAxisItem();
        ApplyCommonAttributes(slider, node);
        ReadElement(node, slider, channel);
        string axisName = string.Empty;
        foreach (System.Xml.XmlAttribute attribute in node.Attributes) {
            if (attribute.Name.ToLower() == StringDecoder.DecryptString(-580163331)) {
                axisName = attribute.InnerText.ToLower();
            }
        }
        // An axis attribute is required. Two names set horizontal or vertical; any other name
        // keeps the editor's default orientation.
        if (axisName == string.Empty) {
            throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580242156));
        }
        string key = AttributeKeys.GetGroupKey(channel.GetTitle());
        ControlEntry2 entry = fixtureDefinition.FindChannel(key, ItemOwner.Position);
        if (entry == null) {
            entry = new ControlEntry2(ItemOwner.Position);
            fixtureDefinition.channels.Add(entry);
            entry.Name = key;
        }
        slider.Key = entry;
        entry.Children.Add(slider);
        if (axisName == StringDecoder.DecryptString(-580179046)) {
            slider.orientation = CurveAxisItem.__Axis.Horizontal;
        } else if (axisName == StringDecoder.DecryptString(-580147063)) {
            slider.orientation = CurveAxisItem.__Axis.Vertical;
        }
        auxiliaryItems.Add(slider);
    }
    /// <summary>
    /// Follows the same pattern as ReadPanTilt but files the editor under a Color entry. The axis
    /// name picks one of nine color axes through a table built on first use; an unknown name leaves
    /// the axis at its default and the editor is still added.
    /// </summary>
    public void ReadColorEffect(System.Xml.XmlNode node, Channel channel) {
        ChannelSlider slider = new ChannelSlider();
        ApplyCommonAttributes(slider, node);
        ReadElement(node, slider, channel);
        string axisName = string.Empty;
        foreach (System.Xml.XmlAttribute attribute in node.Attributes) {
            if (attribute.Name.ToLower() == StringDecoder.DecryptString(-580163331)) {
                axisName = attribute.InnerText.ToLower();
            }
        }
        if (axisName == string.Empty) {
            throw new PluginException(GetParentShow().GetFileName(), StringDecoder.DecryptString(-580242208));
        }
        string key = AttributeKeys.GetGroupKey(channel.GetTitle());
        ControlEntry2 entry = fixtureDefinition.FindChannel(key, ItemOwner.Color);
        if (entry == null) {
            entry = new ControlEntry2(ItemOwner.Color);
            fixtureDefinition.channels.Add(entry);
            entry.Name = key;
        }
        slider.Key = entry;
        entry.Children.Add(slider);
        if (LookupTables.NameIdMapSix == null) {
            System.Collections.Generic.Dictionary<string, int> map = new System.Collections.Generic.Dictionary<string, int>(9);
            map.Add(StringDecoder.DecryptString(-580243362), 0);
            map.Add(StringDecoder.DecryptString(-580242120), 1);
            map.Add(StringDecoder.DecryptString(-580242240), 2);
            map.Add(StringDecoder.DecryptString(-580242232), 3);
            map.Add(StringDecoder.DecryptString(-580242224), 4);
            map.Add(StringDecoder.DecryptString(-580147063), 5);
            map.Add(StringDecoder.DecryptString(-580179257), 6);
            map.Add(StringDecoder.DecryptString(-580228098), 7);
            map.Add(StringDecoder.DecryptString(-580242216), 8);
            LookupTables.NameIdMapSix = map;
        }
        int index;
        if (LookupTables.NameIdMapSix.TryGetValue(axisName, out index)) {
            switch (index) {
            case 0:
                slider.axis = ChannelSlider.Axis.Red;
                break;
            case 1:
                slider.axis = ChannelSlider.Axis.Green;
                break;
            case 2:
                slider.axis = ChannelSlider.Axis.Blue;
                break;
            case 3:
                slider.axis = ChannelSlider.Axis.Cyan;
                break;
            case 4:
                slider.axis = ChannelSlider.Axis.Magenta;
                break;
            case 5:
                slider.axis = ChannelSlider.Axis.Yellow;
                break;
            case 6:
                slider.axis = ChannelSlider.Axis.Hue;
                break;
            case 7:
                slider.axis = ChannelSlider.Axis.Saturation;
                break;
            case 8:
                slider.axis = ChannelSlider.Axis.Lightness;
                break;
            }
        }
        auxiliaryItems.Add(slider);
    }
    /// <summary>
    /// Reads one color swatch into the track. Definitions at scale 1.1 or above use attributes, and
    /// each bound is checked against 0 through channel.GetMaxValue before it is shifted. Older
    /// definitions use child elements with no range check and take the color value and format from
    /// the first child. A swatch must end with both a first and a second channel, or with a third
    /// channel, or loading fails.
    /// </summary>
    private void ReadColorSwatch(ref LevelTrack track, System.Xml.XmlNode node, Channel channel) {
        ColorSwatch swatch = new ColorSwatch(track);
        int first = -1;
        int second = -1;
        int third = -1;
        // Writes the raw node XML to standard output each time a color swatch is read.
        System.Console.WriteLine(node.OuterXml);
        if (fixtureDefinition.GetScale() >= 1.1f) {
            foreach (System.Xml.XmlAttribute attribute in node.Attributes) {
                string name = attribute.Name.ToLower();
                if (name == StringDecoder.DecryptString(-580167176)) {
                    swatch.SetColorFormat(attribute.InnerText);
                } else if (name == StringDecoder.DecryptString(-580163286)) {
                    swatch.SetColorValue(attribute.InnerText);
                } else if (name == StringDecoder.DecryptString(-580167277)) {
                    if (!int.TryParse(attribute.InnerText, out first)) {
                        throw new LightingException(StringDecoder.DecryptString(-580242288));
                    }
                    if (first < 0 || first > channel.GetMaxValue()) {
                        throw new LightingException(StringDecoder.DecryptString(-580242242));
                    }
                    swatch.SetFirstChannel(channel.ShiftForWide(first));
                } else if (name == StringDecoder.DecryptString(-580167271)) {
                    if (!int.TryParse(attribute.InnerText, out second)) {
                        throw new LightingException(StringDecoder.DecryptString(-580242288));
                    }
                    if (second < 0 || second > channel.GetMaxValue()) {
                        throw new LightingException(StringDecoder.DecryptString(-580242342));
                    }
                    swatch.SetSecondChannel(channel.ShiftForWide(second));
                } else if (name == StringDecoder.DecryptString(-580167283)) {
                    if (!int.TryParse(attribute.InnerText, out third)) {
                        throw new LightingException(StringDecoder.DecryptString(-580242288));
                    }
                    if (third < 0 || third > channel.GetMaxValue()) {
                        throw new LightingException(StringDecoder.DecryptString(-580242426));
                    }
                    swatch.SetThirdChannel(channel.ShiftForWide(third));
                }
            }
        } else {
            // The first child must exist: its text is the color value and its element name is the
            // color format.
            swatch.SetColorValue(node.FirstChild.InnerText);
            swatch.SetColorFormat(node.FirstChild.Name);
            foreach (System.Xml.XmlNode child in node.ChildNodes) {
                string name = child.Name.ToLower();
                if (name == StringDecoder.DecryptString(-580242395)) {
                    if (!int.TryParse(child.InnerText, out third)) {
                        throw new LightingException(StringDecoder.DecryptString(-580242390));
                    }
                    swatch.SetThirdChannel(channel.ShiftForWide(third));
                } else if (name == StringDecoder.DecryptString(-580243190)) {
                    Channel.ParseRange(child, out first, out second);
                    swatch.SetFirstChannel(channel.ShiftForWide(first));
                    swatch.SetSecondChannel(channel.ShiftForWide(second));
                } else if (name == StringDecoder.DecryptString(-580243169)) {
                    if (!int.TryParse(child.InnerText, out first)) {
                        throw new LightingException(StringDecoder.DecryptString(-580242390));
                    }
                    swatch.SetFirstChannel(channel.ShiftForWide(first));
                } else if (name == StringDecoder.DecryptString(-580243164)) {
                    if (!int.TryParse(child.InnerText, out second)) {
                        throw new LightingException(StringDecoder.DecryptString(-580242390));
                    }
                    swatch.SetSecondChannel(channel.ShiftForWide(second));
                }
            }
        }
        // Example: first 0 and second 10 with no third passes; a lone first with no second and no
        // third throws.
        if ((first < 0 || second < 0) && third < 0) {
            throw new LightingException(StringDecoder.DecryptString(-580240406));
        }
        track.AddItem(swatch);
    }
    /// <summary>
    /// Image counterpart of ReadColorSwatch. A NamedSource track gets a ConnectionWrapper, which
    /// also stores the parsed source kind as its default. The color format is fixed. In the
    /// attribute form the third channel is not range-checked and the file name is set after the
    /// loop, empty when absent; neither form demands any particular channel.
    /// </summary>
    private void ReadImageSwatch(ref LevelTrack track, System.Xml.XmlNode node, Channel channel) {
        ImageSwatch swatch = track is NamedSource ? new ConnectionWrapper(track) : new ImageSwatch(track);
        swatch.SetColorFormat(StringDecoder.DecryptString(-580167249));
        int first = -1;
        int second = -1;
        int third = -1;
        if (fixtureDefinition.GetScale() >= 1.1f) {
            string fileName = string.Empty;
            foreach (System.Xml.XmlAttribute attribute in node.Attributes) {
                string name = attribute.Name.ToLower();
                if (name == StringDecoder.DecryptString(-580166143)) {
                    FixtureDefinition.TryParseImageSource(attribute.InnerText, out swatch.SourceKind);
                    if (swatch is ConnectionWrapper) {
                        ((ConnectionWrapper)swatch).DefaultSourceKind = swatch.SourceKind;
                    }
                } else if (name == StringDecoder.DecryptString(-580172828)) {
                    fileName = attribute.InnerText;
                } else if (name == StringDecoder.DecryptString(-580163286)) {
                    swatch.SetColorValue(attribute.InnerText);
                } else if (name == StringDecoder.DecryptString(-580167277)) {
                    if (!int.TryParse(attribute.InnerText, out first)) {
                        throw new LightingException(StringDecoder.DecryptString(-580242288));
                    }
                    if (first < 0 || first > channel.GetMaxValue()) {
                        throw new LightingException(StringDecoder.DecryptString(-580242242));
                    }
                    swatch.SetFirstChannel(channel.ShiftForWide(first));
                } else if (name == StringDecoder.DecryptString(-580167271)) {
                    if (!int.TryParse(attribute.InnerText, out second)) {
                        throw new LightingException(StringDecoder.DecryptString(-580242288));
                    }
                    if (second < 0 || second > channel.GetMaxValue()) {
                        throw new LightingException(StringDecoder.DecryptString(-580242342));
                    }
                    swatch.SetSecondChannel(channel.ShiftForWide(second));
                } else if (name == StringDecoder.DecryptString(-580167283)) {
                    if (!int.TryParse(attribute.InnerText, out third)) {
                        throw new LightingException(StringDecoder.DecryptString(-580242288));
                    }
                    swatch.SetThirdChannel(channel.ShiftForWide(third));
                }
            }
            swatch.SetFileName(fileName);
        } else {
            foreach (System.Xml.XmlNode child in node.ChildNodes) {
                string name = child.Name.ToLower();
                if (name == StringDecoder.DecryptString(-580163286)) {
                    swatch.SetColorValue(child.InnerText);
                } else if (name == StringDecoder.DecryptString(-580172828)) {
                    swatch.SetFileName(child.InnerText);
                } else if (name == StringDecoder.DecryptString(-580242395)) {
                    if (!int.TryParse(child.InnerText, out third)) {
                        throw new LightingException(StringDecoder.DecryptString(-580242390));
                    }
                    swatch.SetThirdChannel(channel.ShiftForWide(third));
                } else if (name == StringDecoder.DecryptString(-580243169)) {
                    if (!int.TryParse(child.InnerText, out first)) {
                        throw new LightingException(StringDecoder.DecryptString(-580242390));
                    }
                    swatch.SetFirstChannel(channel.ShiftForWide(first));
                } else if (name == StringDecoder.DecryptString(-580243164)) {
                    if (!int.TryParse(child.InnerText, out second)) {
                        throw new LightingException(StringDecoder.DecryptString(-580242390));
                    }
                    swatch.SetSecondChannel(channel.ShiftForWide(second));
                }
            }
        }
        track.AddItem(swatch);
    }
    public void SetBinding(FixtureAttribApplier.BindingTarget target) {
        binding = target;
    }
    public FixtureAttribApplier.BindingTarget GetBinding() {
        return binding;
    }
    /// <summary>
    /// Refresh requests travel the same path as value changes, with refreshOnly set and a
    /// placeholder value of 0.
    /// </summary>
    private void OnRefreshRequested(object sender, System.EventArgs args) {
        AttributeEditorBase element = (AttributeEditorBase)sender;
        HandleElementChange(element, true, 0f);
    }
    private void OnValueChanged(object sender, ValueChangedEventArgs args) {
        AttributeEditorBase element = (AttributeEditorBase)sender;
        HandleElementChange(element, false, args.Value);
    }
    /// <summary>
    /// Central handler for every subscribed editor. A non-master editor pushes a value, or a
    /// randomized refresh, to its resolved channel through FixtureAttribApplier; the master cycles
    /// frames instead. With autoAdvance on, a value change or master press stops the other
    /// elements, and a refresh stops all of them.
    /// </summary>
    private void HandleElementChange(AttributeEditorBase element, bool refreshOnly, float value) {
        if (element != master) {
            Channel channel = element.ResolveTarget();
            if (channel == null) {
                return;
            }
            // A channel in Off mode is switched to the project's override state before the apply
            // calls below read its mode.
            if (channel.GetChannelMode2() == FixtureAttribApplier.BindingTarget.Off) {
                channel.SetChannelMode2(AppController.ActiveProject().GetOverrideState());
            }
            if (!refreshOnly) {
                channel.SetLevel(value);
                FixtureAttribApplier.ApplyNamedAttribWithValue(value, channel.GetTitle(), channel.GetChannelMode2(), channel.GetKind());
                if (autoAdvance) {
                    StopOthers(element);
                }
            } else {
                FixtureAttribApplier.ApplyNamedAttribRandomized(channel.GetTitle(), channel.GetChannelMode2(), channel.GetKind());
                if (autoAdvance) {
                    StopAll();
                }
            }
        } else {
            // The master needs at least one frame; ReadFrame sets activeFrame as soon as frames
            // becomes non-empty.
            if (frames.Count == 0) {
                AppController.LogMessage(LimeLight.LogDetail.Important, this, StringDecoder.DecryptString(-580240509));
                return;
            }
            // The caption is taken before advancing and names the frame that the advance then
            // selects. Example: with three frames at index 2, GetNextName gives frames[0]'s
            // caption and the index wraps to 0.
            element.SetCaption(GetNextName());
            // A lone reversed frame is toggled between looping and not looping rather than
            // advanced, and a message is shown for each direction.
            if (activeFrame.IsReversed() && frames.Count == 1) {
                if (activeFrame.IsLooping()) {
                    activeFrame.SetLooping(false);
                    FormManager.GetMainWindow().ShowMessage(StringDecoder.DecryptString(-580240570), StringDecoder.DecryptString(-580172388));
                } else {
                    activeFrame.SetLooping(true);
                    FormManager.GetMainWindow().ShowMessage(StringDecoder.DecryptString(-580240556), StringDecoder.DecryptString(-580172388));
                }
            } else {
                activeFrameIndex++;
                if (activeFrameIndex >= frames.Count) {
                    activeFrameIndex = 0;
                }
                SequencePlayer previous = activeFrame;
                activeFrame = (SequencePlayer)frames[activeFrameIndex];
                // The frame losing active status is told to raise its change after activeFrame
                // already points to the new one.
                previous.RaiseChanged();
            }
            if (autoAdvance) {
                StopOthers(element);
            }
        }
    }
    /// <summary>
    /// Returns a fixed text when no frame has been read yet.
    /// </summary>
    public string GetActiveName() {
        if (activeFrame == null) {
            return StringDecoder.DecryptString(-580164248);
        }
        return activeFrame.GetCaption();
    }
    /// <summary>
    /// Returns the same frame as GetCurrentFrame; it is null until ReadFrame has run.
    /// </summary>
    public SequencePlayer GetActiveFrame() {
        return activeFrame;
    }
    public CheckboxItem GetMaster() {
        return master;
    }
    public System.Collections.ArrayList GetBlendFrames() {
        return blendFrames;
    }
    public System.Collections.ArrayList GetAuxiliaryItems() {
        return auxiliaryItems;
    }
    /// <summary>
    /// Unlike GetItem, an out-of-range index throws from the ArrayList indexer.
    /// </summary>
    public AttributeEditorBase GetElement(int index) {
        return (AttributeEditorBase)elements[index];
    }
    public System.Collections.IEnumerator GetEnumerator() {
        return elements.GetEnumerator();
    }
    public void StopAll() {
        StopAllExcept(true);
    }
    /// <summary>
    /// Marks every element, including any sender; deselect chooses whether matching entries in the
    /// fixture definition are deselected too.
    /// </summary>
    public void StopAllExcept(bool deselect) {
        foreach (AttributeEditorBase element in elements) {
            element.MarkDataReady();
        }
        if (deselect) {
            fixtureDefinition.DeselectMatchingEntries(this);
        }
    }
    /// <summary>
    /// Like StopAllExcept(true) but leaves the source element untouched; deselection always runs.
    /// </summary>
    public void StopOthers(AttributeEditorBase source) {
        foreach (AttributeEditorBase element in elements) {
            if (element != source) {
                element.MarkDataReady();
            }
        }
        fixtureDefinition.DeselectMatchingEntries(this);
    }
    /// <summary>
    /// Records the target, applies it to the channel index set by AddSource (or -1 when none was
    /// added), then stops all elements.
    /// </summary>
    public void Apply(FixtureAttribApplier.BindingTarget target) {
        SetBinding(target);
        FixtureAttribApplier.ApplyChannelAttrib(channelIndex, target);
        StopAll();
    }
    /// <summary>
    /// Name that the next master press will display; activeFrame must be set. A single reversed
    /// frame gives its caption while it loops and is about to stop, and its source name otherwise.
    /// In all other cases the result is the caption of the following frame, wrapping to frames[0]
    /// from the last.
    /// </summary>
    public string GetNextName() {
        if (activeFrame.IsReversed() && frames.Count == 1) {
            if (activeFrame.IsLooping()) {
                return activeFrame.GetCaption();
            }
            return activeFrame.GetSourceName();
        }
        if (activeFrameIndex == frames.Count - 1) {
            return ((SequencePlayer)frames[0]).GetCaption();
        }
        return ((SequencePlayer)frames[activeFrameIndex + 1]).GetCaption();
    }
    public PaletteFrameKind GetFrameKind() {
        return frameKind;
    }
    /// <summary>
    /// Returns channelIndex: the index fixed by AddSource, or -1.
    /// </summary>
    public int GetChannelCount() {
        return channelIndex;
    }
    /// <summary>
    /// Only subscribes to the element and lists it; unlike AttachElement it sets no document or
    /// target and adds nothing to a channel's layers.
    /// </summary>
    public void AddElement(AttributeEditorBase element) {
        element.AddValueChanged(new ValueChangedEventHandler(OnValueChanged));
        element.AddRefreshRequested(new System.EventHandler(OnRefreshRequested));
        elements.Add(element);
    }
    /// <summary>
    /// True when both groups hold the same fixture definition object and the same group id; other
    /// must be non-null.
    /// </summary>
    public bool IsSameAs(AttributeGroup other) {
        return other.fixtureDefinition == fixtureDefinition && other.groupId == groupId;
    }
    public bool HasGroupId(int id) {
        return id == groupId;
    }
    public FixtureDefinition GetParentShow() {
        return fixtureDefinition;
    }
    public int GetPriority() {
        return priority;
    }
    public SequencePlayer GetCurrentFrame() {
        return activeFrame;
    }
    public bool IsAutoAdvance() {
        return autoAdvance;
    }
    public void SetAutoAdvance(bool value) {
        autoAdvance = value;
    }
    /// <summary>
    /// Returns the live list, which mixes Channel objects and ScalarLevel elements.
    /// </summary>
    public System.Collections.ArrayList GetPendingSources() {
        return pendingSources;
    }
    /// <summary>
    /// Normalizes case before parsing, so "MOVEMENT" becomes "Movement" and parses. Null, empty or
    /// unknown names land in the catch and give Other; numeric text such as "4" is read by
    /// Enum.Parse as the value 4, which is Col.
    /// </summary>
    public static PaletteFrameKind ParseFrameKind(string name) {
        try {
            name = string.Concat(char.ToUpper(name[0]), name.Substring(1).ToLower());
            return (PaletteFrameKind)System.Enum.Parse(typeof(PaletteFrameKind), name);
        } catch {
            return PaletteFrameKind.Other;
        }
    }
    /// <summary>
    /// Acts only when the fixture is the most selected fixture of the active project's root group;
    /// then every element of this group is marked through the group's own enumerator.
    /// </summary>
    internal void RefreshOnFixtureChange(LimeLight.LLDataStructure.Fixture fixture) {
        if (fixture == AppController.ActiveProject().RootGroup.mostSelFixture) {
            foreach (AttributeEditorBase element in this) {
                element.MarkDataReady();
            }
        }
    }
    /// <summary>
    /// The editor ReadElementOfKind makes: Low a scroll bar, High a slider and All a scroll bar
    /// adapter, as Channel.LoadFromXml names them.
    /// </summary>
    public enum ElementKind {
        ScrollBar = 0,
        Slider = 1,
        ScrollAdapter = 2,
        Low = ScrollBar,
        High = Slider,
        All = ScrollAdapter,
    }
    /// <summary>
    /// Every member except All is a distinct single bit from 1 to 128, and All, 255, is the sum of
    /// all eight.
    /// </summary>
    [InternalMarker]
    public enum PaletteFrameKind : int {
        Intensity = 1,
        Movement = 2,
        Col = 4,
        Gobo = 8,
        Beam = 16,
        Other = 32,
        Lamp = 64,
        Reset = 128,
        All = 255,
    }
}
