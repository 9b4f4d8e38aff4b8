/*
 * Models one attribute of a lighting fixture. It loads the attribute's definition from XML and
 * holds a 0 to 1 value, which its operations and layers turn into an integer step index. That step
 * is exposed as output bytes, colour contributions and a rendered swatch image. SetValue is the
 * main entry: it clamps the value, and Recalculate applies the operations and looks up the step.
 * When the step changes, Recalculate raises the changed event, sets the three ready flags and
 * invalidates the fixture's output slot. Index ties the channel to a ChainEntry in its target
 * fixture or source definition, and the byte-level methods read the byte map from there. The
 * parent group (template) must be set before loading, rendering or track lookups.
 */
using System;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Xml;

/// <summary>
/// A very basic channel 
/// </summary>
public class Channel : FixtureBase, IComparable
{
    public Channel()
    {
        // A new channel starts as non-master; UpdateMasterFlag or SetMaster can later turn this
        // on.
        isMaster = false;
    }

    /// <summary>
    /// Fires when this channel changes
    /// </summary>
    private EventHandler changed;

    /// <summary>
    /// MethodImplOptions.Synchronized makes the call hold a lock on this instance, so add and
    /// remove calls run one at a time; RaiseChanged reads the delegate field without taking that
    /// lock.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddChangedHandler(EventHandler b)
    {
        this.changed += b;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveChangedHandler(EventHandler b)
    {
        this.changed -= b;
    }

    /// <summary>
    /// The channel type
    /// </summary>
    private NameValuePair kind = null;

    /// <summary>
    /// The channel number - this points to where this channel is in
    /// a fixture's Channels collection.
    /// </summary>
    public int Index;

    public float FadeIn;

    public float FadeOut;

    /// <summary>
    /// The minimum output byte
    /// </summary>
    public int StartIndex = -1;

    /// <summary>
    /// The maximum output byte
    /// </summary>
    public int EndIndex = -1;

    private float position;

    /// <summary>
    /// The current channel position as a float between 0.0 and 1.0
    /// </summary>
    private float value = 0f;

    public float DefaultLow = -1f;

    /// <summary>
    /// Our current channel value, as the given channel would report
    /// </summary>
    private int stepIndex = 0;

    /// <summary>
    /// The value on this channel after the operations have been applied
    /// </summary>
    private float outputLevel = 0f;

    public float Threshold = -1f;

    /// <summary>
    /// What fixture colour does this channel represent
    /// </summary>
    private LimeLight.LLDataStructure.__colMixPart colourMix = LimeLight.LLDataStructure.__colMixPart.NotColMix;

    /// <summary>
    /// Reset to Normal on each load and switched to Master by one element in LoadFromXml;
    /// BuildExports reports Master as Locked.
    /// </summary>
    private AttribLevelType levelType;

    /// <summary>
    /// Switched on by one element during load, copied by Clone and exported by BuildExports as
    /// Hidden.
    /// </summary>
    private bool flagOne = false;

    /// <summary>
    /// Switched on by one element during load, copied by Clone and exported by BuildExports as
    /// Selected.
    /// </summary>
    private bool flagTwo = false;

    /// <summary>
    /// The name of the channel, a more literal name than
    /// the generic ones like Red / Green / Blue...
    /// </summary>
    private string label = String.Empty;

    /// <summary>
    /// The combining type of this channel
    /// </summary>
    private ProcessorBase processor = null;

    /// <summary>
    /// Set and cleared by AssignAttachment, so that among channels sharing one Index on a fixture
    /// just the first one holding a value is marked.
    /// </summary>
    private bool attached = false;

    /// <summary>
    /// Set by ParseUsage when the usage string's first word is true or false.
    /// </summary>
    private bool listening = true;

    /// <summary>
    /// Turned on by a hasgobo element during load; while set, ShiftForWide moves start and end
    /// indexes up by the width of the byte map.
    /// </summary>
    private bool isWide;

    private float fineChannel;

    private float maxColour;

    /// <summary>
    /// The minimum value this output can be
    /// </summary>
    private float minOutput;

    /// <summary>
    /// The maximum value this output can be
    /// </summary>
    private float maxOutput;

    /// <summary>
    /// A record of this channel's parent object
    /// </summary>
    private AttributeGroup template = null;

    /// <summary>
    /// Set by SetTitle when a colour-mix title ends in one of the colour names, and returned by
    /// IsGobo.
    /// </summary>
    private bool goboFlag = false;

    /// <summary>
    /// All the levels that make up this channel
    /// </summary>
    private ArrayList layers = new ArrayList();

    /// <summary>
    /// The actions that link this channel to others
    /// </summary>
    private ArrayList links = new ArrayList();

    /// <summary>
    /// This is a 'private' flag that can be set and
    /// unset to say whether the channel has new data
    /// that is (in theory) ready to be read by another
    /// thread
    /// </summary>
    public LimeLight.LLDataStructure.DataReadyFlag DataReady = new LimeLight.LLDataStructure.DataReadyFlag();

    /// <summary>
    /// A flag that governs whether the Channel has new DMX
    /// data
    /// </summary>
    private LimeLight.LLDataStructure.DataReadyFlag renderedFlag = new LimeLight.LLDataStructure.DataReadyFlag();

    /// <summary>
    /// A flag that governs whether the Channel has new GUI
    /// data
    /// </summary>
    private LimeLight.LLDataStructure.DataReadyFlag outputFlag = new LimeLight.LLDataStructure.DataReadyFlag();

    /// <summary>
    /// Applied in list order by Recalculate, each one feeding its result to the next; Clone gives
    /// the copy its own Clone of each entry.
    /// </summary>
    private ArrayList operations = new ArrayList();
    /// <summary>
    /// Every channel here is recalculated after this channel's value changes in SetValue;
    /// RebuildLinks refills the list with all attributes of the target fixture.
    /// </summary>
    private ArrayList linkedChannels = new ArrayList();

    /// <summary>
    /// The lowest level this channel can get to.
    /// </summary>
    private float minLevel = -1f;

    /// <summary>
    /// Stores the highest level this channel can get to.
    /// </summary>
    private float maxLevel = -1f;

    /// <summary>
    /// Stores the DMX maximum of this channel.
    /// </summary>
    private int maxValue = 255;

    private bool panTiltEnabled = true;

    private bool canTilt = true;

    /// <summary>
    /// When true, Recalculate mirrors the step index against maxValue, so the bottom of a layer
    /// maps to the top step.
    /// </summary>
    private bool isMaster;

    /// <summary>
    /// The colour cell this channel follows
    /// </summary>
    ColourCell owner;

    /// <summary>
    /// We keep this as a performance hack. This variable
    /// stores the value for the mix calculation the last time we did it.
    /// </summary>
    private float lastMixValue = -5f;

    /// <summary>
    /// Whether this channel's column mix channel is ready for use.
    /// </summary>
    private bool colourMixReady = true;

    /// <summary>
    /// The colour last computed by UpdateMixColour, each component in 0 to 255; the Get*Level
    /// methods divide it by 255.
    /// </summary>
    private int red, green, blue;

    /// <summary>
    /// We only regenerate a gobo when we have to.
    /// </summary>
    private System.Drawing.Image cachedImage;

    /// <summary>
    /// Size the cached image was rendered at; a request for any other size renders again.
    /// </summary>
    private System.Drawing.Size cachedSize;

    /// <summary>
    /// The notFirst result of the render that filled the cache, handed back on a cache hit.
    /// </summary>
    private bool cachedNotFirst;

    /// <summary>
    /// Volatile, so a write from one thread is seen by reads on others without a lock; Recalculate
    /// clears it whenever the step index changes.
    /// </summary>
    public volatile bool isCacheValid;

    /// <summary>
    /// Only used when the channel is prefixed or has no Index; otherwise the mode is kept per index
    /// in the target fixture.
    /// </summary>
    private FixtureAttribApplier.BindingTarget channelMode;

    /// <summary>
    /// Level register for channels without channel data; GetLevel and SetLevel use the ChainEntry
    /// depth instead when one exists.
    /// </summary>
    private float level = 0f;

    /// <summary>
    /// Like channelMode, only used when the channel is prefixed or has no Index.
    /// </summary>
    private ChannelPanelControl.DataSource2 palType;

    /// <summary>
    /// Whether another channel is the same attribute of the same fixture type
    /// </summary>
    public bool IsSameAs(Channel b)
    {
        // A null channel never matches. Both channels need a target fixture, since GetTarget() is
        // dereferenced on each side; equal titles on fixtures of different types don't match.
        if (b == null)
            return false;

        return this.GetTitle() == b.GetTitle()
            && this.GetTarget().FixtureType == b.GetTarget().FixtureType;
    }

    /// <summary>
    /// Copy construction of a channel
    /// </summary>
    public Channel Clone()
    {
        // The copy shares this channel's layer and link objects, while each operation gets its own
        // Clone. Value, label, owner and the image cache are not carried over, so the copy starts
        // at value 0.
        Channel bc = new Channel();
        foreach (AttributeEditorBase bg in this.layers)
        {
            bc.layers.Add(bg);
        }
        // SetTitle runs before SetKind because it derives a kind from the title and may set the
        // colour mix; SetKind then restores this channel's exact kind.
        bc.SetTitle(this.GetTitle());

        bc.SetKind(this.GetKind());

        bc.Index = this.Index;
        bc.StartIndex = this.StartIndex;
        bc.EndIndex = this.EndIndex;

        bc.flagOne = this.flagOne;
        bc.flagTwo = this.flagTwo;
        bc.levelType = this.levelType;

        bc.template = this.template;

        // Source and Target are assigned directly rather than through SetTarget, so the fixture's
        // HasGobo mark is not applied again here.
        bc.Source = this.Source;
        bc.Target = this.Target;

        bc.minLevel = this.minLevel;
        bc.maxLevel = this.maxLevel;
        bc.maxValue = this.maxValue;

        bc.panTiltEnabled = this.panTiltEnabled;
        bc.canTilt = this.canTilt;

        foreach (NamePair ba in this.links)
        {
            bc.links.Add(ba);
        }
        foreach (ChannelOperation am in this.operations)
        {
            bc.operations.Add(am.Clone());
        }

        return bc;
    }

    /// <summary>
    /// We have to do this after the sheet is loaded.
    /// </summary>
    public void RefreshOperations()
    {
        // Only enabled operations are touched. Each operand is replaced, position by position,
        // with the target fixture's channel of the same title, and the operation is then disabled,
        // so a second call leaves it alone. A target fixture is required.
        foreach (ChannelOperation am in this.operations)
        {
            if (am.IsEnabled())
            {
                int a = 0;
                foreach (Channel cchan in am.operands)
                {
                    // a tracks the position of the operand being replaced.
                    am.operands[a] = this.Target.GetAttrib(cchan.GetTitle());
                    a++;
                }
                am.Disable();
            }
        }
    }

    /// <summary>
    /// Gets a fixed value depending on whether this fixture is high byte or not
    /// </summary>
    /// <param name="b">the low byte value to be added</param>
    /// <returns>an appropriate value, either the input or if the channel is high byte, then a value that accounts for this</returns>
    public int ShiftForWide(int b)
    {
        // Negative inputs are -1 markers and pass through unchanged, as does every value when the
        // channel isn't wide or has no byte map.
        if (!this.isWide || b < 0)
            return b;

        int[] c = this.GetByteMap();

        if (c == null)
            return b;

        // Multiplication binds before the shift, so this is b << (Length * 8): with a map of
        // length 1, 3 becomes 768.
        return b << c.Length * 8;
    }

    /// <summary>
    /// Gets the maximum value of this channel that a user can set
    /// </summary>
    /// <returns></returns>
    public int GetMaxValue()
    {
        // Wide channels and channels without a byte map report 255. Otherwise each byte-map entry
        // adds a byte: a map of length 1 gives 256^2 - 1 = 65535.
        if (this.isWide)
            return 255;

        int[] ints = this.GetByteMap();

        if (ints == null)
            return 255;

        return (int)Math.Pow(256.0, (double)(ints.Length + 1)) - 1;
    }

    /// <summary>
    /// Loads a channel from its XML format
    /// </summary>
    /// <param name="b"></param>
    /// <param name="c"></param>
    /// <returns></returns>
    public bool LoadFromXml(System.Xml.XmlNode b, FixtureDefinition c)
    {
        // Everything read is stored into this channel and into the template, which must already be
        // set through SetSource. Any failure is logged and rethrown as a PluginException naming
        // the definition file, so the method either returns true or throws.
        try
        {
            // These are the fields that elements can only switch on, so they are reset first to
            // keep a reload from carrying flags over.
            this.levelType = AttribLevelType.Normal;
            this.flagOne = false;
            this.flagTwo = false;
            this.EndIndex = -1;

            this.Source = c;

            ArrayList arrayList = null;

            // Only definitions at scale 1.1 or below gather legacy output numbers into this list;
            // at later scales it stays null and PortLegacyOutputs does nothing.
            if (c.GetScale() <= 1.1f)
            {
                arrayList = new ArrayList();
            }

            // Child names are lowercased before matching, so element names are case-insensitive.
            // Each recognised element ends with continue, and only an unrecognised one reaches the
            // legacy reader below.
            foreach (XmlNode cn in b.ChildNodes)
            {
                switch (cn.Name.ToLower())
                {
                    case "type":
                        this.template.ReadBlendFrame(cn, this);
                        continue;

                    // Some names are compared against strings returned by
                    // StringDecoder.DecryptString. Case guards are tested in order, so the first
                    // matching case handles the element.
                    case string name when name == StringDecoder.DecryptString(-580159997):
                        this.template.ReadElementOfKind(cn, this, AttributeGroup.ElementKind.Low);
                        continue;

                    case string name when name == StringDecoder.DecryptString(-580159978):
                        this.template.ReadElementOfKind(cn, this, AttributeGroup.ElementKind.High);
                        continue;

                    case "channel":
                        this.template.ReadElementOfKind(cn, this, AttributeGroup.ElementKind.All);
                        continue;

                    case "usage":
                        this.template.ReadMaster(cn, this);
                        continue;

                    case "combinetype":
                        this.template.ReadPanTilt(cn, this);
                        continue;

                    case string name when name == StringDecoder.DecryptString(-580170546):
                        this.template.ReadColorEffect(cn, this);
                        continue;

                    case string name when name == StringDecoder.DecryptString(-580159948):
                        this.template.ReadSnapFrame(cn, this);
                        continue;

                    case "fixedvalue":
                        this.template.ReadTypedFrame(cn, this, LimeLight.LLDataStructure.__palType.scroll);
                        continue;

                    case string name when name == StringDecoder.DecryptString(-580167220):
                        this.SetTitle(cn.InnerText);
                        continue;

                    case string name when name == StringDecoder.DecryptString(-580166504):
                        SetLabel(cn.InnerText);
                        continue;

                    // At scale exactly 1.1 the element carries a slot number in its number
                    // attribute (0 when absent) and the output in its text: number=2 with text 14
                    // stores 14 at slot 2. Either part failing to parse throws.
                    case string name when name == StringDecoder.DecryptString(-580166474):
                        if (c.GetScale() == 1.1f)
                        {
                            int cl = 0;
                            foreach (XmlAttribute xmlAttribute in cn.Attributes)
                            {
                                if (xmlAttribute.Name.ToLower() == "number")
                                {
                                    if (!Int32.TryParse(xmlAttribute.InnerText, out cl))
                                        throw new LightingException("Couldn't parse node output's number attribute");
                                }
                            }
                            int cm;
                            if (!Int32.TryParse(cn.InnerText, out cm))
                                throw new LightingException("Couldn't parse node output");

                            StoreOutput(arrayList, cl, cm);
                        }
                        else
                        {
                            // At other scales, an element with a number attribute is skipped
                            // entirely. Otherwise its text becomes Index, and at scale 1.0 it also
                            // fills slot 0 of the legacy list.
                            bool foundoutput = false;
                            foreach (XmlAttribute xa in cn.Attributes)
                            {
                                if (xa.Name.ToLower() == "number")
                                    foundoutput = true;
                            }
                            if (foundoutput)
                                continue;
                            if (!Int32.TryParse(cn.InnerText, out this.Index))
                                throw new LightingException("Couldn't parse node output");

                            if (c.GetScale() == 1.0f)
                            {
                                StoreOutput(arrayList, 0, this.Index);
                            }
                        }

                        continue;

                    case "hasgobo":
                        // ShiftForWide reaches the byte map through Index, so the output should
                        // already be read. Start and end values read before this element are
                        // shifted here; later ones are shifted as they are read.
                        this.isWide = true;
                        this.StartIndex = ShiftForWide(this.StartIndex);
                        this.EndIndex = ShiftForWide(this.EndIndex);
                        continue;

                    case string name when name == StringDecoder.DecryptString(-580166472):
                        // The TryParse result is not checked; on failure StartIndex becomes 0 and
                        // is then shifted.
                        Int32.TryParse(cn.InnerText, out this.StartIndex);
                        this.StartIndex = ShiftForWide(this.StartIndex);
                        continue;

                    case string name when name == StringDecoder.DecryptString(-580166578):
                        Int32.TryParse(cn.InnerText, out this.EndIndex);
                        this.EndIndex = ShiftForWide(this.EndIndex);
                        continue;

                    case string name when name == StringDecoder.DecryptString(-580166559):
                        this.levelType = AttribLevelType.Master;
                        continue;

                    case string name when name == StringDecoder.DecryptString(-580161619):
                        this.flagOne = true;
                        continue;

                    case string name when name == StringDecoder.DecryptString(-580166575):
                        this.flagTwo = true;
                        continue;

                    case "actions":
                        this.ReadActions(cn);
                        continue;
                }

                // legacy
                if (this.Source.GetScale() == 1.0f)
                {
                    // Only scale 1.0 definitions use the numbered huoutput elements, and at that
                    // scale arrayList has been created.
                    this.ReadLegacyOutput(cn, arrayList);
                }
            }

            // Runs after the title and kind are known, since it matches on both.
            this.UpdateMasterFlag();

            // Runs last so every legacy output slot has been collected first.
            PortLegacyOutputs(arrayList, c);

            return true;
        }
        catch (Exception e)
        {
            AppController.LogException(LimeLight.LogDetail.Important, this, "Couldn't load channel", e);
            throw new PluginException(c.GetFilePath(), "couldn't load channel", e);
        }
    }

    /// <summary>
    /// Pads the list with -1 until index c exists, then overwrites that slot: storing 7 at 2 in an
    /// empty list gives [-1, -1, 7]. A negative c throws from the ArrayList indexer.
    /// </summary>
    private void StoreOutput(ArrayList b, int c, int d)
    {
        while (c >= b.Count)
        {
            b.Add(-1);
        }
        b[c] = d;
    }

    private void PortLegacyOutputs(ArrayList huOutput, FixtureDefinition c)
    {
        // porting legacy fixtures to the future!
        if (c.GetScale() <= 1.1f && huOutput != null && huOutput.Count > 0)
        {
            // The first stored output becomes Index, so [5, 9] gives Index 5.
            this.Index = (int)huOutput[0];

            if (this.Index >= 0)
            {
                // Each slot's parentIndex points at the next output in the list: [5, 9] makes slot
                // 5's parent 9, and the last listed slot's parent is not changed.
                for (int i = 1; i < huOutput.Count; i++)
                {
                    c.GetSlots().GetItem((int)huOutput[i - 1]).parentIndex = (int)huOutput[i];
                }
                // Second pass, after all parent links are in place: each listed slot builds its
                // index chain from its own number and the definition.
                for (int i = 0; i < huOutput.Count; i++)
                {
                    c.GetSlots().GetItem((int)huOutput[i]).BuildIndexChain((int)huOutput[i], c);
                }
            }
        }
    }

    private void ReadActions(XmlNode a)
    {
        // Every action element with a type attribute becomes a link keyed by that attribute, with
        // the lowercased text as value; other children are ignored. RebuildLinks compares the key
        // with channel titles, and CreateOperation reads the value as a mode name.
        foreach (XmlNode xmlNode in a.ChildNodes)
        {
            if (xmlNode.Name.ToLower() == "action")
            {
                NamePair zy1 = new NamePair();
                foreach (XmlAttribute xmlAttribute in xmlNode.Attributes)
                {
                    if (xmlAttribute.Name.ToLower() == "type")
                    {
                        zy1.Key = xmlAttribute.InnerText;
                        zy1.Value = xmlNode.InnerText.ToLower();
                        links.Add(zy1);
                    }
                }
            }
        }
    }

    public void AddOperation(ChannelOperation b)
    {
        // No duplicate check is made; an operation added twice is applied twice by Recalculate.
        this.operations.Add(b);
    }

    public ChannelOperation CreateOperation(Channel b, string c)
    {
        // Builds a one-operand operation on channel b, appends it to this channel's list and
        // returns it for the caller to enable. Mode names are matched exactly (or, and, xor), so
        // anything else, including OR, gives None.
        ChannelOperation ag = new ChannelOperation();
        ag.operands = new Channel[1];
        ag.operands[0] = b;
        switch (c)
        {
            case "or":
                ag.operation = ChannelOperation.OperationMode.Or;
                break;
            case "and":
                ag.operation = ChannelOperation.OperationMode.And;
                break;
            case "xor":
                ag.operation = ChannelOperation.OperationMode.Xor;
                break;
            default:
                ag.operation = ChannelOperation.OperationMode.None;
                break;
        }
        this.operations.Add(ag);
        return ag;
    }

    public void AddLinked(Channel b)
    {
        this.linkedChannels.Add(b);
    }

    public void BindOwner(ColourCell b)
    {
        // The handler added below stays subscribed to the cell, so each BindOwner call adds
        // another one. SetOwner stores a cell without subscribing.
        this.owner = b;

        this.owner.AddChanged(delegate(object sender, EventArgs a)
        {
            // Events whose sender isn't a ColourCell are ignored.
            ColourCell tpg = sender as ColourCell;

            if (tpg == null)
                return;

            // Each colour-mix part takes its component of the cell's output colour, and CMY parts
            // take the inverse; a channel with no colour-mix part ignores the change.
            // SetLevelDirect goes through SetValue with no fixture list.
            switch (this.GetColourMix())
            {
                case LimeLight.LLDataStructure.__colMixPart.Red:
                    this.SetLevelDirect(tpg.GetOutputColour().GetRed());
                    break;
                case LimeLight.LLDataStructure.__colMixPart.Green:
                    this.SetLevelDirect(tpg.GetOutputColour().GetGreen());
                    break;
                case LimeLight.LLDataStructure.__colMixPart.Blue:
                    this.SetLevelDirect(tpg.GetOutputColour().GetBlue());
                    break;
                case LimeLight.LLDataStructure.__colMixPart.Cyan:
                    this.SetLevelDirect(tpg.GetOutputColour().GetInverseRed());
                    break;
                case LimeLight.LLDataStructure.__colMixPart.Magenta:
                    this.SetLevelDirect(tpg.GetOutputColour().GetInverseGreen());
                    break;
                case LimeLight.LLDataStructure.__colMixPart.Yellow:
                    this.SetLevelDirect(tpg.GetOutputColour().GetInverseBlue());
                    break;
                case LimeLight.LLDataStructure.__colMixPart.Hue:
                    this.SetLevelDirect(tpg.GetOutputColour().GetHue());
                    break;
                case LimeLight.LLDataStructure.__colMixPart.Saturation:
                    this.SetLevelDirect(tpg.GetOutputColour().GetSaturation());
                    break;
                case LimeLight.LLDataStructure.__colMixPart.Lightness:
                    this.SetLevelDirect(tpg.GetOutputColour().GetValue());
                    break;
                default:
                    break;
            }

        });
    }

    public void SetOwner(ColourCell b)
    {
        this.owner = b;
    }

    public void LinkTo(Channel b, string c)
    {
        // Three records are made: b joins this channel's linked list, b gets a link keyed by this
        // channel's title with mode c, and this channel gets an operation on b.
        this.linkedChannels.Add(b);
        NamePair f = new NamePair();
        f.Key = this.GetTitle();
        f.Value = c;
        b.links.Add(f);

        // create a new fx
        ChannelOperation ag = CreateOperation(b, c);
        // Enabling first matters because RefreshOperations only handles enabled operations: it
        // rebinds this operand to the target fixture's channel of that title and then disables the
        // operation.
        ag.Enable();
        this.RefreshOperations();
    }

    public void RebuildLinks()
    {
        // Every attribute of the target fixture, this one included, becomes a linked channel. Any
        // link on them keyed by this channel's title adds a new operation; existing operations are
        // not cleared first.
        this.linkedChannels.Clear();
        for (int a = 0; a < this.GetTarget().AttribCount; a++)
        {
            Channel cp = this.GetTarget().GetAttrib(a);
            this.linkedChannels.Add(cp);

            foreach (NamePair f in cp.links)
            {
                if (f.Key == this.GetTitle())
                {
                    this.CreateOperation(cp, f.Value);
                }
            }

        }

    }

    private void ReadLegacyOutput(XmlNode b, ArrayList c)
    {
        // we also need to pull out the mapping of a channel to its new mapping

        if (b.Name.Length >= 8 && b.Name.Substring(0, 8).ToLower() == "huoutput")
        {
            // The text after the first eight characters is the slot number: huOutput2 with text 14
            // stores 14 at slot 2. If either part fails to parse, the element is skipped without
            // error.
            string m = b.Name.Substring(8);
            int n;
            if (!Int32.TryParse(m, out n))
            {
                return;
            }
            int o;
            if (!Int32.TryParse(b.InnerText, out o))
            {
                return;
            }
            StoreOutput(c, n, o);
        }
    }

    private void ParseUsage(string b)
    {
        // The string is split on single spaces. A first word of true or false only sets listening.
        // Otherwise three or more words are required: the first picks the value provider, the
        // second the processor and the third the value mode, so "x.htp Override 1" gives an
        // AttributeBinding, a MuaModeValidator and index 1.
        char[] c = new char[1];
        c[0] = ' ';
        string[] d = b.Split(c);
        string e = d[0];
        if (e.ToLower() == "true")
        {
            this.listening = true;
            return;
        }
        if (e.ToLower() == "false")
        {
            this.listening = false;
            return;
        }
        if (d.GetLength(0) > 2)
        {
            this.processor = this.CreateProcessor(d[1]);
            this.processor.owner = this.CreateValueProvider(e);
            this.processor.index = this.ParseValueMode(d[2]);
            return;
        }
        throw new LightingException("usage should have 3 strings to be decoded");
    }

    private int ParseValueMode(string b)
    {
        int i;
        if (Int32.TryParse(b, out i))
        {
            return i;
        }
        if (b.ToLower() == "true")
        {
            return 1;
        }
        if (b.ToLower() == "false")
        {
            return 0;
        }
        throw new LightingException("value mode not recognised : ");
    }

    private ProcessorBase CreateProcessor(string b)
    {
        // Names are matched exactly, case included; an unknown name throws with the name in the
        // message.
        switch (b)
        {
            case "Override":
                return new MuaModeValidator();
            case "MaxPosition":
                return new StateChangeCheck();
            case "HSV":
                return new WindowCheck();
            case "Cycle":
                return new TimeThresholdCondition();
            case "MinPosition":
                return new ThresholdCondition();
            case "Exclusive":
                return new TimeWindowCondition();
            default:
                throw new LightingException("combine type not recognised : " + b);
        }
    }

    private IValueProvider CreateValueProvider(string b)
    {
        // Only the text after the first dot chooses the provider, matched case-insensitively, but
        // the whole string is passed on: "x.Time" gives a SmoothMapper built from "x.Time". With
        // no dot IndexOf returns -1, so the whole string is matched.
        string text = b.Substring(b.IndexOf('.') + 1);
        switch (text.ToLower())
        {
            case "htp":
                return new AttributeBinding(b, this);
            case "time":
                return new SmoothMapper(b, this);
            case "clear":
                return new AttributeEvaluator(b, this);
        }
        throw new LightingException("mix parameter not recognised : ");
    }

    public void ApplyKind(string b)
    {
        // Looks up the kind from the current Title and stores it through SetKind, which can mark
        // the target as having a gobo.
        this.SetKind(AttributeKeys.FindCategory(this.Title));
    }

    /// <summary>
    /// A hack to create us a special case of a channel being clear with an
    /// HTP combine mode
    /// </summary>
    public void UpdateMasterFlag()
    {
        // Needs a target and the intensity kind; a title sharing its base name with either
        // inverted name turns isMaster on. The flag is never turned off here, so a channel already
        // marked stays master.
        if (this.GetTarget() != null && this.GetKind() == AttributeKeys.GetIntensityKind())
        {
            if (AttributeKeys.SameBaseName(this.GetTitle(), AttributeKeys.GetFirstInvertedName()))
            {
                this.isMaster = true;
            }
            else if (AttributeKeys.SameBaseName(this.GetTitle(), AttributeKeys.GetSecondInvertedName()))
            {
                this.isMaster = true;
            }
        }
    }

    public static void SwapValues(Channel b, Channel c)
    {
        // Swaps only Index and maxValue between the two channels; titles, values and layers stay
        // where they are.
        int d = b.Index;
        int e = b.maxValue;
        b.Index = c.Index;
        b.maxValue = c.maxValue;
        c.Index = d;
        c.maxValue = e;
    }

    public void CopyFromSource()
    {
        // Takes Index and maxValue from the definition's attribute with the same title; that
        // lookup must find one, since its result is dereferenced.
        Channel ctVar = this.Source.FindAttributeByName(this.GetTitle());
        this.Index = ctVar.Index;
        this.maxValue = ctVar.maxValue;
    }

    public bool IsPanChannel()
    {
        // True when pan/tilt is enabled and AttributeKeys.SameBaseName matches the title with
        // "Red".
        return this.panTiltEnabled && AttributeKeys.SameBaseName(this.GetTitle(), "Red");
    }

    public bool IsTiltChannel()
    {
        // True when pan/tilt is enabled and AttributeKeys.SameBaseName matches the title with
        // "Green".
        return this.panTiltEnabled && AttributeKeys.SameBaseName(this.GetTitle(), "Green");
    }

    public bool CanTilt()
    {
        return this.canTilt;
    }

    /// <summary>
    /// This is the full Channel type, denoting details on its nature - just Magenta
    /// doesn't relay enough information.
    /// </summary>
    public NameValuePair GetKind()
    {
        return this.kind;
    }


    public void SetKind(NameValuePair b)
    {
        // SetTarget applies the same HasGobo mark when the fixture arrives later, so the mark is
        // set whichever of SetKind and SetTarget runs last.
        this.kind = b;

        // legacy fix:
        // 1.1 users designers are getting confused between gobos
        // and hasgobo channels.  I'm doing the following two lines
        // to combat this.
        if (this.GetKind() == AttributeKeys.GetGoboKind() && this.GetTarget() != null)
        {
            this.GetTarget().HasGobo = true;
        }
    }

    /// <summary>
    /// Returns true if this channel is a Gobo channel and is high
    /// </summary>
    /// <returns></returns>
    public bool IsGobo()
    {
        return this.goboFlag;
    }

    /// <summary>
    /// The column mix mode of this channel - none if no column mix defined.
    /// </summary>
    /// <returns></returns>
    public LimeLight.LLDataStructure.__colMixPart GetColourMix()
    {
        return this.colourMix;
    }

    public LimeLight.LLDataStructure.ColourStack.__ColSpace GetColourSpace()
    {
        // Groups the nine colour-mix parts into three spaces; NotColMix and any other part give
        // none.
        switch (this.colourMix)
        {
            case LimeLight.LLDataStructure.__colMixPart.Red:
            case LimeLight.LLDataStructure.__colMixPart.Green:
            case LimeLight.LLDataStructure.__colMixPart.Blue:
                return LimeLight.LLDataStructure.ColourStack.__ColSpace.rgb;
            case LimeLight.LLDataStructure.__colMixPart.Cyan:
            case LimeLight.LLDataStructure.__colMixPart.Magenta:
            case LimeLight.LLDataStructure.__colMixPart.Yellow:
                return LimeLight.LLDataStructure.ColourStack.__ColSpace.Cmy;
            case LimeLight.LLDataStructure.__colMixPart.Hue:
            case LimeLight.LLDataStructure.__colMixPart.Saturation:
            case LimeLight.LLDataStructure.__colMixPart.Lightness:
                return LimeLight.LLDataStructure.ColourStack.__ColSpace.Hsl;
            default:
                return LimeLight.LLDataStructure.ColourStack.__ColSpace.none;
        }

    }

    /// <summary>
    /// SetTitle checks these in this order against the end of the title, and the first suffix found
    /// wins.
    /// </summary>
    private static string[] colourNames = {
        "Red","Green","Blue","Cyan","Magenta","Yellow","Hue","Saturation","Lightness"};


    public override string GetTitle()
    {
        return this.Title;
    }


    public override void SetTitle(string b)
    {
        // Setting the title also resets the kind from it, and only colour-mix kinds go on to look
        // for a colour suffix. "MixRed" sets Red and goboFlag, while a title with no matching
        // suffix leaves colourMix and goboFlag as they were.
        this.Title = b;
        this.ApplyKind(this.GetTitle());

        if (this.GetKind() == AttributeKeys.GetColourMixKind())
        {
            foreach (string text in Channel.colourNames)
            {
                if (this.Title.EndsWith(text))
                {
                    switch (text)
                    {
                        case "Red":
                            this.colourMix = LimeLight.LLDataStructure.__colMixPart.Red;
                            break;
                        case "Green":
                            this.colourMix = LimeLight.LLDataStructure.__colMixPart.Green;
                            break;
                        case "Blue":
                            this.colourMix = LimeLight.LLDataStructure.__colMixPart.Blue;
                            break;
                        case "Cyan":
                            this.colourMix = LimeLight.LLDataStructure.__colMixPart.Cyan;
                            break;
                        case "Magenta":
                            this.colourMix = LimeLight.LLDataStructure.__colMixPart.Magenta;
                            break;
                        case "Yellow":
                            this.colourMix = LimeLight.LLDataStructure.__colMixPart.Yellow;
                            break;
                        case "Hue":
                            this.colourMix = LimeLight.LLDataStructure.__colMixPart.Hue;
                            break;
                        case "Saturation":
                            this.colourMix = LimeLight.LLDataStructure.__colMixPart.Saturation;
                            break;
                        case "Lightness":
                            this.colourMix = LimeLight.LLDataStructure.__colMixPart.Lightness;
                            break;
                    }
                    this.goboFlag = true; //high byte gobo
                    return;
                }
            }
        }
    }

    /// <summary>
    /// channel's minimum value
    /// 
    /// value between 0 and 1
    /// </summary>
    /// <returns></returns>
    public float GetMinLevel()
    {
        // -1 until ValidateLevels takes it from the lowest segment start.
        return this.minLevel;
    }

    /// <summary>
    /// The maximum level this channel can output.
    /// 
    /// value between 0 and 1
    /// </summary>
    /// <returns></returns>
    public float GetMaxLevel()
    {
        // -1 until ValidateLevels takes it from the highest segment end.
        return this.maxLevel;
    }

    /// <summary>
    /// Returns a pointer to the parent, as defined by the owning
    /// fixture.
    /// </summary>
    /// <returns></returns>
    public AttributeGroup GetSource()
    {
        return this.template;
    }

    public void SetSource(AttributeGroup b)
    {
        this.template = b;
    }

    /// <summary>
    /// Lists all the levels that make up this channel
    /// </summary>
    /// <returns></returns>
    public System.Collections.ArrayList GetLayers()
    {
        return layers;
    }

    /// <summary>
    /// The position of the owner of this channel, or -1 if there is none.
    /// </summary>
    /// <returns></returns>
    public int GetOwnerIndex()
    {
        // A channel with no owner reports -1.
        if (this.owner != null)
        {
            return this.owner.Position;
        }

        return -1;
    }

    /// <summary>
    /// The owner of this channel
    /// </summary>
    /// <returns></returns>
    public ColourCell GetOwner()
    {
        return this.owner;
    }

    /// <summary>
    /// Fetch the channel's literal name
    /// </summary>
    /// <returns></returns>
    public string GetDisplayName()
    {
        // An empty label is looked up in the application cache by title on each call until a
        // non-empty name comes back; the title is the fallback.
        if (this.label == String.Empty)
            this.label = AppController.Cache.GetEntryName(GetTitle());

        if (this.label == string.Empty)
        {
            return this.GetTitle();
        }
        return this.label;
    }

    /// <summary>
    /// Change the channel's literal name
    /// </summary>
    /// <param name="b"></param>
    public void SetLabel(string b)
    {
        this.label = b;
    }

    public string GetLabel()
    {
        return this.label;
    }

    public float GetLevel()
    {
        // With channel data, the level is read from the layer that contains the entry's depth, and
        // -2 comes back when no layer covers that depth. Without channel data the local level
        // register is returned.
        if (this.GetChannelData() != null)
        {
            AttributeEditorBase tm = this.FindLevelAt(this.GetChannelData().depth);
            if (tm == null)
                return -2;
            return tm.GetValueForIndex(this.GetChannelData().depth);
        }
        else
            return this.level;
    }

    /// <summary>
    /// Sets the level register on this channel
    /// </summary>
    /// <param name="b"></param>
    public void SetLevel(float b)
    {
        // Mirror of GetLevel: the layer containing the value turns it into an index stored as the
        // entry's depth. A value no layer contains is dropped and nothing changes.
        if (this.GetChannelData() != null)
        {
            AttributeEditorBase tm = this.FindLevelFor(b);
            if (tm == null)
                return;

            this.GetChannelData().depth = tm.GetIndexForValue(b);
        }
        else
        {
            this.level = b;
        }
    }

    private void UpdateMixColour()
    {
        // Recomputes only when value differs from the last computation. lastMixValue starts at -5,
        // outside the value range, so the first call always computes. colourMixReady is updated
        // through the out parameter.
        if (this.lastMixValue != this.value)
        {
            this.lastMixValue = this.value;
            ColorSwatch hj, hj2;
            int lintype, fulltype;

            // Colour components are taken only when a track matched and gave a swatch; otherwise
            // red, green and blue keep their previous values.
            if (this.FindMixSwatches(out hj, out hj2, out lintype, out fulltype, out colourMixReady) && hj != null)
            {
                red = hj.GetRed();
                green = hj.GetGreen();
                blue = hj.GetBlue();

                // When a second, different swatch exists, the colour is blended by where the step
                // sits between the two third-channel numbers. With lintype 10, fulltype 20 and
                // step 15: x = 10, y = 5 and percentage = 1 - 0.5 = 0.5, so red 100 moving towards
                // 200 gives 150.
                if ((hj2 != null) && (hj2 != hj))
                {
                    int x = Math.Abs(lintype - fulltype);
                    int y = Math.Abs(lintype - this.GetStepIndex());
                    double percentage = (double)y / (double)x;
                    percentage = 1d - percentage;

                    int xd = hj2.GetRed() - red;
                    int yd = hj2.GetGreen() - green;
                    int zd = hj2.GetBlue() - blue;

                    red = red + (int)(percentage * xd);
                    green = green + (int)(percentage * yd);
                    blue = blue + (int)(percentage * zd);
                }
            }
        }
    }

    private bool FindMixSwatches(out ColorSwatch hj, out ColorSwatch hj2, out int i1, out int i2, out bool notfirst)
    {
        // Defaults come first because every out parameter must be assigned on each return path.
        // Only colour-mix and gobo kinds go on to search the tracks.
        notfirst = true;
        hj = null;
        hj2 = null;
        i1 = -1;
        i2 = -1;

        if (this.GetKind() != AttributeKeys.GetColourMixKind() && this.GetKind() != AttributeKeys.GetGoboKind())
            return false;

        int tm, tm1;

        // The tracks come from the parent group; the first track whose range holds the step index,
        // with its bounds taken in either order, supplies the swatch and its third channel number.
        foreach (LevelTrack tmg in this.GetTracks())
        {
            // get the series that is defined at this channel point
            if (tmg.LowerBound > tmg.UpperBound)
            {
                tm1 = tmg.LowerBound;
                tm = tmg.UpperBound;
            }
            else
            {
                tm1 = tmg.UpperBound;
                tm = tmg.LowerBound;
            }

            if (tm <= this.GetStepIndex() && tm1 >= this.GetStepIndex())
            {
                hj = tmg.GetItemAtLevel(this.GetStepIndex());

                i2 = hj.GetThirdChannel();

                if (hj is ImageSwatch)
                    notfirst = (hj as ImageSwatch).HasOpaquePixels();

                // A second, nearest swatch is looked up only for palette type 0 tracks; for other
                // tracks hj2 stays null and no blend happens.
                if (tmg.GetPaletteType() == 0)
                {
                    hj2 = tmg.FindNearestItem(this.GetStepIndex());
                    i1 = hj2.GetThirdChannel();

                    // 1.1 fixture loading compatibility
                    // Fixtures COULD possibly be defined as 252 - 233, whereas
                    // the correct value should be 233 - 252
                    if (i1 < i2)
                    {
                        // With i2 = 240, UpperBound 252 and i1 = 233: ty = 240 - 252 + 233 = 221,
                        // and i1 becomes 461.
                        int ty = i2 - tmg.UpperBound + i1;
                        i1 = ty + i2;
                    }
                }
                // Returns at the first matching track, even if later tracks also contain the step.
                return true;

            }
        }
        return false;
    }

    /// <summary>
    /// Whether the column mix on the channel is ready to be used for creation of 
    /// the channel's final output
    /// </summary>
    /// <returns></returns>
    public bool IsOverridden()
    {
        return colourMixReady;
    }

    /// <summary>
    /// GetRedLevel() returns Red's contribution to a generated
    /// fixture output colour; the others do the same for green and blue.
    /// </summary>
    /// <returns></returns>
    public float GetRedLevel()
    {
        // Red returns the value and Cyan its inverse, so 0.3 gives 0.7. Any other part on a
        // colour-mix or gobo channel uses the swatch colour (red 128 gives about 0.502), and all
        // other channels give 0.
        if (this.GetColourMix() == LimeLight.LLDataStructure.__colMixPart.Red)
        {
            return value;
        }
        else if (this.GetColourMix() == LimeLight.LLDataStructure.__colMixPart.Cyan)
        {
            return 1f - value;
        }
        else if (this.GetKind() == AttributeKeys.GetGoboKind() || this.GetKind() == AttributeKeys.GetColourMixKind())
        {
            UpdateMixColour();
            return ((float)red) / 255f;
        }
        else
        {
            return 0f;
        }
    }

    public float GetGreenLevel()
    {
        // Same scheme as GetRedLevel: Green gives the value, Magenta its inverse, and other
        // colour-mix or gobo channels the swatch green.
        if (this.GetColourMix() == LimeLight.LLDataStructure.__colMixPart.Green)
        {
            return value;
        }
        else if (this.GetColourMix() == LimeLight.LLDataStructure.__colMixPart.Magenta)
        {
            return 1f - value;
        }
        else if (this.GetKind() == AttributeKeys.GetGoboKind() || this.GetKind() == AttributeKeys.GetColourMixKind())
        {
            UpdateMixColour();
            return ((float)green) / 255f;
        }
        else
        {
            return 0f;
        }
    }

    public float GetBlueLevel()
    {
        // Same scheme as GetRedLevel: Blue gives the value, Yellow its inverse, and other
        // colour-mix or gobo channels the swatch blue.
        if (this.GetColourMix() == LimeLight.LLDataStructure.__colMixPart.Blue)
        {
            return value;
        }
        else if (this.GetColourMix() == LimeLight.LLDataStructure.__colMixPart.Yellow)
        {
            return 1f - value;
        }
        else if (this.GetKind() == AttributeKeys.GetGoboKind() || this.GetKind() == AttributeKeys.GetColourMixKind())
        {
            UpdateMixColour();
            return ((float)blue) / 255f;
        }
        else
        {
            return 0f;
        }
    }

    public System.Drawing.Image RenderImage(System.Drawing.Size b, out bool notFirst)
    {
        // A cached image is returned only for gobo kinds, at the same size, while isCacheValid
        // holds; every hit hands back the same cached object.
        if (isCacheValid && cachedSize == b && this.GetKind() == AttributeKeys.GetGoboKind())
        {
            notFirst = cachedNotFirst;
            return cachedImage;
        }

        cachedImage = null;

        Bitmap hal = null;
        Bitmap hal2 = null;

        // The step index selects the layers, and the first SequencePlayer among them gives the
        // segment whose XOffset picks the track from the parent group.
        int i2 = this.GetStepIndex();
        notFirst = true;

        ArrayList tmv = this.GetLevelsAt(i2);

        LevelTrack tmg = null;

        foreach (AttributeEditorBase hi in tmv)
        {
            if (hi as SequencePlayer != null)
            {
                GridSize2 a1 = (GridSize2)(hi as SequencePlayer).FindSegmentForIndex(i2);
                tmg = this.GetSource().GetItem(a1.XOffset);
                break;
            }
        }
        if (tmg != null)
        {
            float tm;
            ColorSwatch tms2;

            // InterpolateAtLevel gives the swatch at the step plus a second swatch and a fraction
            // tm; the fraction decides below whether one image fills the tile or two images share
            // it.
            ColorSwatch tms = tmg.InterpolateAtLevel(i2, out tms2, out tm);

            // Image swatches supply their own bitmap, and their opaque pixels set notFirst; colour
            // swatches become a tile-sized bitmap filled with the display colour.
            if (tms.GetColorMode() == ColorMode.Image)
            {
                hal = (tms as ImageSwatch).GetBitmap();
                notFirst = (tms as ImageSwatch).HasOpaquePixels();
            }
            else
            {
                hal = new System.Drawing.Bitmap(b.Width, b.Height);

                this.FillImage(hal, tms.GetDisplayColor());
            }

            tms.GetThirdChannel();

            // The second image is only prepared for palette type 0 tracks.
            if (tmg.GetPaletteType() == 0)
            {
                if (tms2 != null)
                {
                    if (tms2.GetColorMode() == ColorMode.Image)
                    {
                        hal2 = (tms2 as ImageSwatch).GetBitmap();
                    }
                    else
                    {
                        hal2 = new System.Drawing.Bitmap(b.Width, b.Height);
                        this.FillImage(hal2, tms2.GetDisplayColor());
                    }

                    tms2.GetThirdChannel();
                }
            }

            // The result is a fresh tile-sized bitmap; its Graphics is disposed in finally even
            // when drawing throws.
            System.Drawing.Bitmap retIm = new System.Drawing.Bitmap(b.Width, b.Height);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(retIm);

            try
            {
                // fix for non-squares
                float tmx = tm;

                // The dark grey background shows wherever the drawn images don't cover the tile.
                g.Clear(Color.FromArgb(40, 40, 40));

                // With no blend fraction, the first image is stretched over the whole tile.
                if (tmx == 0)
                {
                    // 1.1 loading compatibility
                    // problem was with different ratio bitmaps for the same shape
                    Rectangle r = new Rectangle(new Point(0, 0), retIm.Size);
                    if (hal != null)
                    {
                        lock (hal)
                        {
                            g.DrawImage(hal, r, new Rectangle(new Point(0, 0), hal.Size), GraphicsUnit.Pixel);
                        }
                    }
                }
                else
                {
                    // Otherwise the tile is split. With width 100 and tmx 0.25, x 0 to 75 shows
                    // the first image from a quarter of its width onward, and x 75 to 100 shows
                    // the first quarter of the second image. rs1 and rd1 are the destinations, and
                    // rs2 and rd2 the source areas.
                    Rectangle rs1 = new Rectangle(0, 0, (int)((float)retIm.Width * (1f - tmx)), retIm.Height);
                    Rectangle rd1 = new Rectangle((int)rs1.Width, 0, (int)Math.Ceiling((float)retIm.Width * tmx), retIm.Height);

                    Rectangle rs2 = new Rectangle((int)((float)hal.Width * tmx), 0, (int)((float)hal.Width * (1f - tmx)), hal.Height);
                    Rectangle rd2 = new Rectangle(0, 0, (int)((float)hal2.Width * tmx), hal2.Height);

                    // Each bitmap is locked while drawn, so other code locking the same bitmap
                    // object doesn't use it at the same moment.
                    lock (hal)
                    {
                        g.DrawImage(hal, rs1, rs2, GraphicsUnit.Pixel);
                    }
                    lock (hal2)
                    {
                        g.DrawImage(hal2, rd1, rd2, GraphicsUnit.Pixel);
                    }
                }

            }
            finally
            {
                if (g != null)
                    g.Dispose();
            }

            // caching - no need to regenerate pixel for pixel the same
            // image when colours are the same and so on
            if (this.GetKind() == AttributeKeys.GetGoboKind())
            {
                // make a copy - if this cache object is modified externally, we don't want the backdrop (cache) to be modified!
                this.cachedImage = (Bitmap)retIm.Clone();
                this.cachedSize = b;
                this.cachedNotFirst = notFirst;
                this.isCacheValid = true;
            }
            return retIm;
        }
        else
        {
            // return a blank tile
            Bitmap blank = new System.Drawing.Bitmap(b.Width, b.Height);
            // Without a track, a black tile is returned, nothing is cached and notFirst stays
            // true.
            this.FillImage(blank, Color.Black);
            return blank;
        }
    }


    public System.Drawing.Image GetImage(System.Drawing.Size b)
    {
        // Same as RenderImage, with the notFirst result dropped.
        bool c;
        return this.RenderImage(b, out c);
    }

    private void FillImage(System.Drawing.Image b, System.Drawing.Color c)
    {
        // The using block disposes only the Graphics, not the bitmap passed in.
        using (Graphics tmg = Graphics.FromImage(b))
        {
            tmg.Clear(c);
        }

    }


    private void Recalculate(FixtureList t)
    {
        // The value passes through every operation in order to give outputLevel. Unprefixed
        // channels then map outputLevel to a step through the first layer containing it (0 when
        // none), inverted for master channels. Only a changed step clears the image cache, raises
        // the change and invalidates the fixture slot. Prefixed channels always drop to step 0 and
        // raise the change.
        float tm = this.value;

        foreach (ChannelOperation f in this.operations)
        {
            // or/and/xor
            tm = f.Compute(tm);

        }

        this.outputLevel = tm;

        // verify that the channel isn't flagged as scripted
        if (this.IsPrefixed() == false)
        {
            int i;

            AttributeEditorBase tm2 = this.FindLevelFor(this.outputLevel);
            if (tm2 != null)
            {
                i = tm2.GetIndexForValue(this.outputLevel);

                if (isMaster == true)
                {
                    // With maxValue 255, index 55 becomes 200.
                    i = maxValue - i;
                }

            }
            else
                i = 0;

            // Skipping unchanged steps keeps repeated values from raising events and invalidating
            // output again.
            if (this.stepIndex != i)
            {
                // needed here as if we are in a tilemix, we need the fixture to be sent to the colour stack
                this.stepIndex = i;

                // Clears the image cache so the next RenderImage draws the new step.
                this.isCacheValid = false;

                this.RaiseChanged(t);

                this.InvalidateOutput();
            }

        }
        // scripted
        else
        {
            this.stepIndex = 0;

            this.RaiseChanged(t);

        }
    }


    public void SetValue(float b, FixtureList t)
    {
        // Nothing happens when the value is unchanged. A limit applies only once it is set (above
        // -1), and -2, the no-value marker read by HasValue, is never clamped: with minLevel 0.2,
        // 0.1 becomes 0.2 but -2 stays -2.
        if (b != this.value)
        {
            if (b < this.minLevel && this.minLevel > -1 && b != -2f)
            {
                this.value = this.minLevel;
            }
            else if (b > this.maxLevel && this.maxLevel > -1 && b != -2f)
            {
                this.value = this.maxLevel;
            }
            else
            {
                this.value = b;
            }

            // Linked channels are recalculated after this one, and the parent group is notified
            // last, only when one is set.
            this.Recalculate(t);

            foreach (Channel tpi in this.linkedChannels)
            {
                tpi.Recalculate(t);

            }

            // start the fixture on its journey out!
            if (template != null)
            {
                template.RefreshOnFixtureChange(GetTarget());
            }
        }
    }

    /// <summary>
    /// Sets the channel to a certain value
    /// </summary>
    /// <param name="b"></param>
    public void SetLevelDirect(float b)
    {
        // Passes a null fixture list through to the change event.
        SetValue(b, null);
    }


    public float GetValue()
    {
        return this.value;
    }

    public float GetOutputValue()
    {
        return outputLevel;
    }

    private void InvalidateOutput()
    {
        // only affects the local channel, and only if it has an output
        if (Index >= 0)
        {
            this.GetTarget().InvalidateChannel(Index, true);
        }
    }

    //  we need this to know how to draw the number for the given channel
    public int[] GetByteMap()
    {
        // Gives the index chain of this channel's ChainEntry. ShiftForWide, GetMaxValue, GetStep
        // and GetByteAt all treat its length as the number of bytes beyond the first.
        ChainEntry ghk = this.GetChannelData();

        if (ghk == null)
            return null;

        return ghk.indexChain;
    }

    /// <summary>
    /// Get the smallest displayable step
    /// </summary>
    /// <returns></returns>
    public float GetStep()
    {
        // One step of the full integer range: 1/255 without a byte map, 1/65535 with a map of
        // length 1.
        double max = 255;
        if (this.GetByteMap() != null)
            max = Math.Pow(256.0, (double)(GetByteMap().Length + 1)) - 1;

        return (float)(1d / max);
    }

    public int GetStepIndex()
    {
        return this.stepIndex;
    }

    /// <summary>
    /// Get the value of the DMX Channel - in the right order for passing into the DMX Send system.
    /// 
    /// If the fixture is high byte, then the high byte is returned first.
    /// </summary>
    /// <returns></returns>
    public byte GetByteAt(int b)
    {
        int num2;

        // With a byte map of length n, b counts from the most significant byte and reads byte n -
        // b of the step index from BitConverter. BitConverter puts the least significant byte
        // first on little-endian machines. For step 4660 (0x1234) and n = 1, b = 0 gives 0x12 and
        // b = 1 gives 0x34. Without a map the step is cast to its low byte.
        num2 = this.GetStepIndex();

        int fixtureChannelNumber = 0;

        if (this.GetByteMap() != null)
        {
            fixtureChannelNumber = this.GetByteMap().Length;

        }

        if (fixtureChannelNumber > 0)
        {
            byte[] tm = BitConverter.GetBytes(num2);

            int i = fixtureChannelNumber - (int)b;

            // Positions past the four bytes of an int give 0; a b larger than n makes i negative,
            // and the array access throws.
            if (i < tm.Length)
            {
                return tm[i];
            }
            else
                return 0;
        }
        else
            return (byte)num2;
    }

    public AttribLevelType GetBlendMode()
    {
        return levelType;
    }

    /// <summary>
    /// The channel's dmx management mode.  Either Comp for most channels or HTP for Dimmers.
    /// </summary>
    /// <returns></returns>
    public FixtureAttribApplier.BindingTarget GetChannelMode2()
    {
        // Prefixed or unmapped channels keep the mode locally, while mapped ones read it from the
        // target fixture by Index, so a mapped channel needs a target.
        if (this.IsPrefixed() || this.Index < 0)
        {
            return channelMode;
        }
        else
            return this.GetTarget().GetChannelMode(this.Index);
    }

    public void SetChannelMode2(FixtureAttribApplier.BindingTarget b)
    {
        if (this.IsPrefixed() || this.Index < 0)
        {
            this.channelMode = b;
        }
        else
        {
            this.GetTarget().SetChannelMode(this.Index, b);
        }
    }

    public ChannelPanelControl.DataSource2 GetPalType()
    {
        // Same storage rule as GetChannelMode2: local for prefixed or unmapped channels, per index
        // on the target fixture otherwise.
        if (this.IsPrefixed() || this.Index < 0)
        {
            return palType;
        }
        else
            return this.GetTarget().GetChannelPalType(this.Index);
    }

    public void SetPalType(ChannelPanelControl.DataSource2 b)
    {
        if (this.IsPrefixed() || this.Index < 0)
        {
            this.palType = b;
        }
        else
        {
            this.GetTarget().SetChannelPalType(Index, b);
        }
    }

    // just a wrap - we need this a lot
    public ChainEntry GetChannelData()
    {
        // The target fixture's own channel entry takes priority. Without a target, the
        // definition's slot at Index is used, and an unmapped channel (Index below 0) has none.
        if (this.Index >= 0 && this.GetTarget() != null)
        {
            return this.GetTarget().Channels[this.Index];
        }
        else if (this.Index >= 0)
        {
            return this.Source.GetSlots().GetItem(this.Index);
        }
        return null;
    }

    public bool IsFlagOne()
    {
        return this.flagOne;
    }

    public void SetFlagOne(bool flag)
    {
        this.flagOne = flag;
    }

    public bool IsFlagTwo()
    {
        return this.flagTwo;
    }

    public void SetFlagTwo(bool flag)
    {
        this.flagTwo = flag;
    }

    public override string ToString()
    {
        if (this.GetTarget() != null)
            return "Fixture:" + this.GetTarget().FixtureId.ToString() + ", Index:" + this.GetTitle()
                + ", Value:" + this.SortOrder
                + ", Position:";
        else
            return "Fixtureless channel, Index:" + this.GetTitle();
    }

    public string GetPlainName()
    {
        return Channel.StripPrefix(this.GetTitle());
    }

    public static string StripPrefix(string b)
    {
        if (b[0] == '\u00AC')
        {
            for (int i = 1; i < b.Length; i++)
            {
                if (b[i] == '_')
                    return b.Substring(i + 1, b.Length - i - 1);
            }
            return b;
        }
        else
            return b;
    }

    public double GetNumericPrefix()
    {
        return Channel.ParseNumericPrefix(this.GetTitle());
    }

    public static double ParseNumericPrefix(string b)
    {
        if (b[0] == '\u00AC')
        {
            int i = 1;
            for (; i < b.Length; i++)
            {
                if (b[i] == '_')
                    break;
            }

            string sint = b.Substring(1, i - 1);

            double dint;

            if (!Double.TryParse(sint, out dint))
                return -1d;

            return dint;
        }
        else
            return -1d;
    }

    public bool GetIsMaster()
    {
        return this.isMaster;
    }

    public void SetMaster(bool b)
    {
        this.isMaster = b;
    }

    public bool IsPrefixed()
    {
        // Needs a non-empty title, as its first character is read directly.
        return this.GetTitle()[0] == '\u00AC';
    }

    /// <summary>
    /// Get our max and min colour values.
    /// </summary>
    public void ValidateLevels()
    {
        // Only layers that are neither ScalarLevel nor CheckboxItem count. ti becomes false when
        // any of them has a negative default, and K becomes true when any default lies in 0 to 1;
        // both together throw. Defaults above 1 count for neither.
        bool ti = true;
        bool K = false;

        try
        {
            foreach (AttributeEditorBase GIRK in this.layers)
            {
                if (!(GIRK is ScalarLevel) && !(GIRK is CheckboxItem))
                {
                    // can't relax this
                    if (GIRK.defaultValue < 0f)
                        ti = false;
                    else if (GIRK.defaultValue >= 0f && GIRK.defaultValue <= 1f)
                        K = true;
                }
            }
        }
        catch (Exception ex)
        {
            AppController.LogNormal(this.Source.GetFilePath(), ex.Message + " while tallying mixing points");
            throw new PluginException(this.Source.GetFilePath(), "mixpart mixing points error");
        }

        if (ti == false)
        {
            if (K)
            {
                throw new PluginException(this.Source.GetFilePath(), "Color Channel " + this.GetTitle() + "'s imagechannels should either all be -1 or not");
            }
        }

        try
        {
            // Layers with a negative default are laid out by the LevelSorter; the others have
            // every segment pinned to their default at both ends.
            LevelSorter gux = new LevelSorter();

            foreach (AttributeEditorBase ims in this.layers)
            {
                if (!(ims is ScalarLevel) && !(ims is CheckboxItem))
                {
                    if (ims.defaultValue < 0)
                        gux.AddEvents(ims);
                    else
                    {
                        foreach (ValueRange GJ in ims.segments)
                        {
                            GJ.StartFloat = ims.defaultValue;
                            GJ.EndFloat = ims.defaultValue;
                            GJ.ComputeScale();
                        }
                    }
                }
            }

            // Layout must finish before the minimum and maximum are read from the segments.
            gux.ComputeLayout();

            // minLevel takes the lowest segment start and maxLevel the highest end. Both start at
            // -1, so the == -1 test lets the first start be taken, and a later call can only widen
            // the range.
            foreach (AttributeEditorBase hi in this.layers)
            {
                if (!(hi is ScalarLevel) && !(hi is CheckboxItem))
                {
                    foreach (ValueRange ru in hi.segments)
                    {
                        // we want the lowest start
                        if (ru.StartFloat < this.minLevel || this.minLevel == -1)
                            this.minLevel = ru.StartFloat;

                        // and the highest end for the max
                        if (ru.EndFloat > this.maxLevel)
                            this.maxLevel = ru.EndFloat;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            throw new PluginException(this.Source.GetFilePath(), ex.Message);
        }
    }

    /// <summary>
    /// Gets the level for the given index
    /// </summary>
    /// <param name="b"></param>
    public float GetValueAt(int b)
    {
        // The first layer giving a non-negative value for the index wins; -1 when none does.
        foreach (AttributeEditorBase tmh in this.layers)
        {
            float tmk = tmh.GetValueForIndex(b);
            if (tmk >= 0)
                return tmk;
        }

        return -1f;
    }




    public ArrayList GetLevelsAt(int b)
    {
        // will be all the levels that contribute to a value
        ArrayList gik = new ArrayList();

        // Keeps layer order, and returns an empty list when no layer contains the index.
        foreach (AttributeEditorBase H in this.layers)
        {
            if (H.ContainsIndex(b))
            {
                gik.Add(H);
            }
        }

        return gik;
    }

    /// <summary>
    /// Test to see if any of the levels contain the index specified
    /// </summary>
    /// <param name="b"></param>
    public bool HasLevelAt(int b)
    {
        foreach (AttributeEditorBase imageChannel in this.layers)
        {
            if (imageChannel.ContainsIndex(b))
                return true;
        }

        return false;
    }

    public AttributeEditorBase FindLevelAt(int b)
    {
        // First match in layer order, or null when no layer contains the index.
        foreach (AttributeEditorBase imageChannel in this.layers)
        {
            if (imageChannel.ContainsIndex(b))
                return imageChannel;
        }

        return null;
    }

    public AttributeEditorBase FindLevelFor(float b)
    {
        // First layer, in order, whose range contains the value; null when none does, which
        // SetLevel and Recalculate treat as no level.
        foreach (AttributeEditorBase imageChannel in this.layers)
        {
            if (imageChannel.ContainsValue(b))
                return imageChannel;
        }

        return null;
    }

    private void RaiseChanged(FixtureList t)
    {

        // start the fixture on its journey out!
        if (changed != null)
        {
            changed(this, new ItemSelectedEventArgs(this, t));
        }

        // other logic - data ready flags
        this.renderedFlag.Set();
        this.outputFlag.Set();
        this.DataReady.Set();
    }

    /// <summary>
    /// The flag for the DMX engine
    /// </summary>
    /// <returns></returns>
    public LimeLight.LLDataStructure.DataReadyFlag GetRenderedFlag()
    {
        return this.renderedFlag;
    }

    /// <summary>
    /// Flag for the Interface Engine
    /// </summary>
    /// <returns></returns>
    public LimeLight.LLDataStructure.DataReadyFlag GetOutputFlag()
    {
        return this.outputFlag;
    }

    private void AssignAttachment()
    {
        bool assigned = false;
        // Among the target's channels sharing this Index, the first one holding a value other than
        // -2 is marked attached; every other one is cleared, including later ones that hold
        // values.
        for (int i = 0; i < this.GetTarget().AttribCount; i++)
        {
            Channel tpi = this.GetTarget().GetAttrib(i);

            // should only be sent out once
            if (tpi.Index == this.Index)
            {
                if (tpi.GetValue() != -2 && assigned == false)
                {
                    tpi.MarkAttached();
                    assigned = true;
                }
                else
                    tpi.ClearAttached();
            }
        }
    }

    public void MarkAttached()
    {
        this.attached = true;
    }

    public void ClearAttached()
    {
        this.attached = false;
    }

    /// <summary>
    /// Is this channel one that the GUI can and should control?
    /// </summary>
    /// <returns></returns>
    public bool IsSupported()
    {
        return true;
    }

    /// <summary>
    /// Is this channel controlled by the current cue?
    /// </summary>
    /// <returns></returns>
    public bool HasValue()
    {
        // -2 marks a channel the current cue leaves alone; every other value, 0 included, counts.
        if (this.value == -2)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The number of increments that this channel actually has.  
    /// </summary>
    /// <returns></returns>
    public int GetSourceCount()
    {
        // 0 when no parent group is set.
        if (this.GetTracks() != null)
            return GetTracks().Count;
        return 0;
    }

    /// <summary>
    /// The track at the specified increment
    /// </summary>
    /// <param name="b"></param>
    /// <returns></returns>
    public LevelTrack GetSourceAt(int b)
    {
        // The valid range is 0 to Count - 1, and a parent group must be set.
        if (b < 0)
            throw new LightingException("channel indexes have to be more than 0");
        if (b > GetTracks().Count - 1)
            throw new LightingException("channel must be greater than the number of channel increments");

        return (LevelTrack)GetTracks()[b];
    }

    /// <summary>
    /// Gets the track that this channel is at right now
    /// </summary>
    /// <returns></returns>
    public LevelTrack FindCurrentSource()
    {
        // Unlike FindMixSwatches, the bounds are used as given, lower <= step <= upper, without
        // swapping; null when no track holds the step.
        foreach (LevelTrack imageHandler in GetTracks())
        {
            if (imageHandler.LowerBound <= this.GetStepIndex() && imageHandler.UpperBound >= this.GetStepIndex())
                return imageHandler;
        }

        return null;
    }

    /// <summary>
    /// Get the track at this position
    /// </summary>
    /// <param name="b"></param>
    /// <returns></returns>
    public LevelTrack FindSourceAt(int b)
    {
        // Palette type 0 tracks match by their bound range, other tracks when any swatch's Palette
        // contains b; the first match in track order wins.
        foreach (LevelTrack tpg in GetTracks())
        {
            if (tpg.GetPaletteType() == 0)
            {
                if (tpg.LowerBound > b || tpg.UpperBound < b)
                    continue;
                else
                    return tpg;
            }
            else
            {
                foreach (ColorSwatch cfdf in tpg)
                {
                    if (cfdf.Palette != null)
                    {
                        if (cfdf.Palette.ContainsInt(b))
                            return tpg;
                    }
                }
            }
        }

        return null;
    }

    private System.Collections.ArrayList GetTracks()
    {
        // The tracks are the items of the parent group, or null without one.
        if (template != null)
        {
            return template.GetItems();
        }
        else
            return null;
    }

    /// <summary>
    /// Optimised access to fixture
    /// </summary>
    /// <param name="b"></param>
    public override void SetTarget(LimeLight.LLDataStructure.Fixture b)
    {
        // Assigning a gobo-kind channel to a fixture marks the fixture as having a gobo.
        this.Target = b;

        if (b != null && this.kind == AttributeKeys.GetGoboKind())
        {
            b.HasGobo = true;
        }
    }

    /// <summary>
    /// Gets a fixture from this object
    /// </summary>
    /// <returns></returns>
    public override LimeLight.LLDataStructure.Fixture GetTarget()
    {
        // Without an explicit target, the parent group's show supplies the fixture; with neither,
        // null.
        if (this.Target == null)
            return template == null ? null : template.GetParentShow().GetFixture();
        return this.Target;
    }

    public static void ParseRange(System.Xml.XmlNode b, out int c, out int e)
    {
        string i;
        // Same checks as ParseRangeDetailed, with the mapto value dropped.
        ParseRangeDetailed(b, out c, out e, out i);
    }

    public static void ParseRangeDetailed(System.Xml.XmlNode b, out int c, out int e, out string f)
    {
        // Both deviceid and output must be present and parse as integers, otherwise this throws;
        // mapto is optional and stays empty. Attribute names are case-insensitive.
        c = -1;
        e = -1;
        f = string.Empty;
        bool tm = false;
        bool flag = false;
        foreach (XmlAttribute xmlAttribute in b.Attributes)
        {
            switch (xmlAttribute.Name.ToLower())
            {
                case "deviceid":
                    if (!Int32.TryParse(xmlAttribute.InnerText, out c))
                        throw new LightingException("couldn't parse deviceid");
                    tm = true;
                    break;
                case "output":
                    if (!Int32.TryParse(xmlAttribute.InnerText, out e))
                        throw new LightingException("couldn't parse output, given : ");
                    flag = true;
                    break;
                case "mapto":
                    f = xmlAttribute.InnerText;
                    break;
            }
        }
        if (!tm || !flag)
        {
            throw new LightingException("channel id attributes incorrect in ct.newChannelMapdata");
        }
    }

    /// <summary>
    /// Gets information that describes each level of this channel
    /// </summary>
    public ClipInfo[] BuildExports()
    {
        // One entry per layer, in layer order, each carrying this channel's title, flags and blend
        // mode along with the layer's own details.
        ClipInfo[] seh = new ClipInfo[this.GetLayers().Count];

        for (int a = 0; a < this.GetLayers().Count; a++)
        {
            ClipInfo sdg = new ClipInfo();
            AttributeEditorBase hi = (AttributeEditorBase)this.GetLayers()[a];

            sdg.key = this.GetTitle();
            sdg.category = ShowDocument.GetTypeTag(hi);
            sdg.sortOrder = hi.GetCaption();
            sdg.weight = hi.defaultValue;

            sdg.Hidden = IsFlagOne();
            sdg.Selected = IsFlagTwo();

            sdg.Locked = GetBlendMode() == AttribLevelType.Master ? true : false;

            if (hi is CurveAxisItem)
            {
                sdg.group = (hi as CurveAxisItem).orientation.ToString();
            }
            else if (hi is ChannelSlider)
            {
                sdg.group = (hi as ChannelSlider).axis.ToString();
            }

            // Needs a parent group, as GetSource() is dereferenced.
            sdg.note = this.GetSource().GetFrameKind().ToString();

            seh[a] = sdg;
        }

        return seh;
    }

    #region IComparable Members

    public int CompareTo(object obj)
    {
        // Orders channels by title using string.CompareTo, which is culture-sensitive; any other
        // object, null included, throws.
        if (obj is Channel)
        {
            // compares the channel name
            Channel ggh = obj as Channel;

            return this.GetTitle().CompareTo(ggh.GetTitle());
        }

        throw new LightingException("Typeof object compared to LimeLight.Channel is not LimeLight.LLDataStructure.Channel ");
    }

    #endregion
}
