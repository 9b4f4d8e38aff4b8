/*
 * Provides two settings-bound windows, an empty frame form, and a lookup that turns integer ids
 * into strings. MainForm5 shows a read-only auto-suggest text box with an options menu. Its
 * display mode, option flag and auto-suggest toggle are stored per window through SettingsStore
 * and reloaded by OnSettingsChanged when the store reports a change. While open, MainForm5
 * replaces CommandParser.RefreshAction with the box's Clear and puts the earlier delegate back on
 * closing. OptionsForm keeps five global boolean settings and its check boxes in step in both
 * directions. StringDecoder.DecryptString reads a record from an embedded resource, deciphers and
 * optionally decompresses it, and caches the text in StringCache; most names, labels and keys here
 * come from it.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Schema;
using Sanford.Multimedia;
using LLPluginBase;
using System.Web;
using System.Management;
public sealed class MainForm5 : CustomFrameForm
{
	/// <summary>
	/// Mirrors the window-scoped setting behind optionItem; its click handler toggles and stores
	/// it, and OnSettingsChanged reloads it.
	/// </summary>
	private bool optionChecked;
	/// <summary>
	/// UpdateMenuChecks indexes displayMode[0], so the value must be non-null and non-empty by
	/// then: an empty string throws IndexOutOfRangeException and null throws
	/// NullReferenceException.
	/// </summary>
	private string displayMode;
	/// <summary>
	/// Holds the RefreshAction that was current before this form took it over, so OnFormClosing can
	/// restore it.
	/// </summary>
	private AutoSuggestTextBox.ActionHandler previousRefreshAction;
	private IContainer components;
	private AutoSuggestTextBox outputBox;
	private MenuStrip menuStrip;
	private ToolStripMenuItem optionsMenu;
	private ToolStripMenuItem modeMenu;
	private ToolStripMenuItem percentModeItem;
	private ToolStripMenuItem decimalModeItem;
	private ToolStripMenuItem valueModeItem;
	private ToolStripMenuItem optionItem;
	private ToolStripMenuItem autoSuggestItem;
	public MainForm5()
	{
		InitializeComponent();
		base.Icon = ButtonPainter.GetResourceIcon(StringDecoder.DecryptString(-580179823));
		menuStrip.BackColor = ButtonPainter.GetSeparatorColor();
		// Loads every watched setting once before subscribing, so the menu starts in step with the
		// store; Dispose removes the subscription made next.
		OnSettingsChanged(new FilterEventArgs(true, AccessLevel.User));
		SettingsStore.AddSourceOneChanged(OnSettingsChanged);
		// Overrides the SetDropDownMode(false) applied in InitializeComponent.
		outputBox.SetDropDownMode(true);
		previousRefreshAction = CommandParser.RefreshAction;
		// While this form is open, CommandParser refresh requests clear the output box instead of
		// running the saved action.
		CommandParser.RefreshAction = outputBox.Clear;
		UpdateMenuChecks();
	}
	protected override void OnFormClosing(FormClosingEventArgs e)
	{
		// Closes the suggestion popup before the base class handles closing.
		if (outputBox != null)
		{
			outputBox.CloseSuggestions();
		}
		base.OnFormClosing(e);
		// Puts back the delegate saved in the constructor.
		CommandParser.RefreshAction = previousRefreshAction;
	}
	private void UpdateMenuChecks()
	{
		// Clears all three checks first, so at most one ends up checked; a mode whose first
		// character is not '%', 'd' or 'v' leaves all three unchecked.
		percentModeItem.Checked = false;
		decimalModeItem.Checked = false;
		valueModeItem.Checked = false;
		switch (displayMode[0])
		{
		case '%':
			percentModeItem.Checked = true;
			break;
		case 'd':
			decimalModeItem.Checked = true;
			break;
		case 'v':
			valueModeItem.Checked = true;
			break;
		}
		optionItem.Checked = optionChecked;
	}
	private void OnSettingsChanged(FilterEventArgs args)
	{
		// Each value is re-read only when the event's filter matches its key, so a change to one
		// key leaves the other fields as they were.
		if (args.Matches(StringDecoder.DecryptString(-580179802)))
		{
			optionChecked = SettingsStore.GetBool(StringDecoder.DecryptString(-580179802), (object)false, StoreScope.Window);
		}
		if (args.Matches(StringDecoder.DecryptString(-580179777)))
		{
			displayMode = SettingsStore.GetString(StringDecoder.DecryptString(-580179777), StringDecoder.DecryptString(-580179884), StoreScope.Window);
		}
		if (args.Matches(StringDecoder.DecryptString(-580179876)))
		{
			// One stored value, defaulting to true, drives both the menu check and the box's
			// auto-suggest behaviour.
			bool enabled = (autoSuggestItem.Checked = SettingsStore.GetBool(StringDecoder.DecryptString(-580179876), (object)true, StoreScope.Window));
			outputBox.SetAutoSuggest(enabled);
		}
		UpdateMenuChecks();
	}
	private void OnValueModeClick(object sender, EventArgs e)
	{
		// Uses the same string id that OnSettingsChanged passes as the default display mode, so
		// this item selects the default mode.
		SetDisplayMode(StringDecoder.DecryptString(-580179884));
	}
	private void SetDisplayMode(string mode)
	{
		// Updates the field at once and then persists it; the menu checks are not refreshed here
		// but by UpdateMenuChecks at the end of OnSettingsChanged.
		displayMode = mode;
		SettingsStore.StoreSetting(StringDecoder.DecryptString(-580179777), displayMode, StoreScope.Window, AccessLevel.User);
	}
	private void OnAutoSuggestClick(object sender, EventArgs e)
	{
		// Flips the check locally, then stores the new state at window scope.
		autoSuggestItem.Checked = !autoSuggestItem.Checked;
		SettingsStore.StoreSetting(StringDecoder.DecryptString(-580179876), (object)autoSuggestItem.Checked, StoreScope.Window, AccessLevel.User);
	}
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		// Unsubscribes whether or not disposing is true, so the settings store keeps no handler
		// pointing at this form.
		SettingsStore.RemoveSourceOneChanged(OnSettingsChanged);
		base.Dispose(disposing);
	}
	private void InitializeComponent()
	{
		outputBox = new AutoSuggestTextBox();
		menuStrip = new MenuStrip();
		optionsMenu = new ToolStripMenuItem();
		modeMenu = new ToolStripMenuItem();
		percentModeItem = new ToolStripMenuItem();
		decimalModeItem = new ToolStripMenuItem();
		valueModeItem = new ToolStripMenuItem();
		optionItem = new ToolStripMenuItem();
		autoSuggestItem = new ToolStripMenuItem();
		menuStrip.SuspendLayout();
		SuspendLayout();
		outputBox.AcceptsReturn = true;
		outputBox.AcceptsTab = true;
		outputBox.BackColor = Color.White;
		outputBox.Dock = DockStyle.Fill;
		outputBox.HideSelection = false;
		outputBox.SetAutoSuggest(true);
		outputBox.SetDropDownMode(false);
		outputBox.Location = new Point(0, 24);
		outputBox.Multiline = true;
		outputBox.Name = StringDecoder.DecryptString(-580179846);
		outputBox.ReadOnly = true;
		outputBox.Size = new Size(592, 399);
		outputBox.TabIndex = 0;
		menuStrip.AllowMerge = false;
		menuStrip.Items.AddRange(new ToolStripItem[1] { optionsMenu });
		menuStrip.Location = new Point(0, 0);
		menuStrip.Name = StringDecoder.DecryptString(-580179955);
		menuStrip.RenderMode = ToolStripRenderMode.System;
		menuStrip.Size = new Size(592, 24);
		menuStrip.TabIndex = 4;
		menuStrip.Text = StringDecoder.DecryptString(-580179955);
		optionsMenu.DropDownItems.AddRange(new ToolStripItem[3] { modeMenu, optionItem, autoSuggestItem });
		optionsMenu.Name = StringDecoder.DecryptString(-580179940);
		optionsMenu.Size = new Size(56, 20);
		optionsMenu.Text = StringDecoder.DecryptString(-580179907);
		modeMenu.DropDownItems.AddRange(new ToolStripItem[3] { percentModeItem, decimalModeItem, valueModeItem });
		modeMenu.Name = StringDecoder.DecryptString(-580177970);
		modeMenu.Size = new Size(192, 22);
		modeMenu.Text = StringDecoder.DecryptString(-580177943);
		percentModeItem.Name = StringDecoder.DecryptString(-580178045);
		percentModeItem.Size = new Size(152, 22);
		percentModeItem.Text = StringDecoder.DecryptString(-580178029);
		percentModeItem.Click += delegate
		{
			SetDisplayMode(StringDecoder.DecryptString(-580175285));
		};
		decimalModeItem.Name = StringDecoder.DecryptString(-580178015);
		decimalModeItem.Size = new Size(152, 22);
		decimalModeItem.Text = StringDecoder.DecryptString(-580177999);
		decimalModeItem.Click += delegate
		{
			SetDisplayMode(StringDecoder.DecryptString(-580179854));
		};
		valueModeItem.Name = StringDecoder.DecryptString(-580178097);
		valueModeItem.Size = new Size(152, 22);
		valueModeItem.Text = StringDecoder.DecryptString(-580178095);
		valueModeItem.Click += OnValueModeClick;
		optionItem.Name = StringDecoder.DecryptString(-580178067);
		optionItem.Size = new Size(192, 22);
		optionItem.Text = StringDecoder.DecryptString(-580178052);
		optionItem.Click += delegate
		{
			optionChecked = !optionItem.Checked;
			SettingsStore.StoreSetting(StringDecoder.DecryptString(-580179802), (object)optionChecked, StoreScope.Window, AccessLevel.User);
		};
		autoSuggestItem.Checked = true;
		autoSuggestItem.CheckState = CheckState.Checked;
		autoSuggestItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
		autoSuggestItem.Name = StringDecoder.DecryptString(-580178154);
		autoSuggestItem.Size = new Size(192, 22);
		autoSuggestItem.Text = StringDecoder.DecryptString(-580178126);
		autoSuggestItem.Click += OnAutoSuggestClick;
		base.AutoScaleDimensions = new SizeF(7f, 14f);
		base.AutoScaleMode = AutoScaleMode.Font;
		SetClientSize(new Size(592, 423));
		base.Controls.Add(outputBox);
		base.Controls.Add(menuStrip);
		base.KeyPreview = true;
		base.MainMenuStrip = menuStrip;
		base.Name = StringDecoder.DecryptString(-580179249);
		Text = StringDecoder.DecryptString(-580178217);
		menuStrip.ResumeLayout(false);
		menuStrip.PerformLayout();
		ResumeLayout(false);
		PerformLayout();
	}
}
/// <summary>
/// A frame form with no controls; InitializeComponent only creates the container that Dispose
/// releases.
/// </summary>
public sealed class BlankForm : CustomFrameForm
{
	private IContainer components;
	public BlankForm()
	{
		InitializeComponent();
	}
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
	}
}
internal static partial class StringDecoder
{
	/// <summary>
	/// Open-addressing hash table from int ids to strings with linear probing. Its size is always a
	/// power of two, so key &amp; (size - 1) picks the home slot. A null value marks an empty slot.
	/// </summary>
	[DefaultMember("Item")]
	internal sealed class StringCache
	{
		internal struct CacheEntry
		{
			public int key;

			public string value;
		}

		private CacheEntry[] entries;

		/// <summary>
		/// Number of occupied slots; Add compares it with half the table size to decide when to
		/// grow.
		/// </summary>
		private int count;

		public StringCache()
		{
			entries = new CacheEntry[16];
		}

		public StringCache(int capacity)
		{
			// Doubles the requested capacity and rounds up to a power of two, never below 16. For
			// example, capacity 20 becomes 40, and size goes 16, 32, 64. If doubling overflows to
			// a negative size, the loop stops and the size falls back to 16.
			int size = 16;
			for (capacity <<= 1; size < capacity && size > 0; size <<= 1)
			{
			}
			if (size < 0)
			{
				size = 16;
			}
			entries = new CacheEntry[size];
		}

		public int Count()
		{
			return count;
		}

		/// <summary>
		/// Doubles the table and reinserts every occupied entry using the new mask, then recounts.
		/// If the doubled size overflows, it returns and keeps the current table.
		/// </summary>
		private void Grow()
		{
			CacheEntry[] oldEntries = entries;
			int oldSize = oldEntries.Length;
			int newSize = oldSize * 2;
			if (newSize <= 0)
			{
				return;
			}
			CacheEntry[] newEntries = new CacheEntry[newSize];
			int added = 0;
			for (int i = 0; i < oldSize; i++)
			{
				string value = oldEntries[i].value;
				if (value == null)
				{
					continue;
				}
				int key = oldEntries[i].key;
				int slot = key & (newSize - 1);
				while (true)
				{
					if (newEntries[slot].value == null)
					{
						newEntries[slot].value = value;
						newEntries[slot].key = key;
						added++;
						break;
					}
					slot++;
					if (slot >= newSize)
					{
						slot = 0;
					}
				}
			}
			entries = newEntries;
			count = added;
		}

		/// <summary>
		/// Probes from the home slot until it finds the key or an empty slot. The key is tested
		/// first, so an empty slot whose default key is 0 matches id 0 but returns its null value,
		/// which counts as a miss.
		/// </summary>
		public string Find(int key)
		{
			CacheEntry[] table = entries;
			int size = table.Length;
			int slot = key & (size - 1);
			string result = null;
			while (true)
			{
				if (table[slot].key == key)
				{
					result = table[slot].value;
					break;
				}
				if (table[slot].value == null)
				{
					break;
				}
				slot++;
				if (slot >= size)
				{
					slot = 0;
				}
			}
			return result;
		}

		/// <summary>
		/// A matching key only has its value replaced and count stays the same. A new key takes the
		/// first empty slot. With 16 slots the limit is 8, so the ninth distinct key triggers Grow
		/// to 32.
		/// </summary>
		public void Add(int key, string value)
		{
			CacheEntry[] table = entries;
			int size = table.Length;
			int limit = size >> 1;
			int slot = key & (size - 1);
			while (true)
			{
				int existingKey = table[slot].key;
				bool isEmpty = table[slot].value == null;
				if (existingKey == key || isEmpty)
				{
					table[slot].value = value;
					if (isEmpty)
					{
						table[slot].key = key;
						count++;
						if (count > limit)
						{
							Grow();
						}
					}
					break;
				}
				slot++;
				if (slot >= size)
				{
					slot = 0;
				}
			}
		}
	}

	/// <summary>
	/// Reads little-endian integers and byte runs from a stream, using a four-byte scratch buffer
	/// for the integers.
	/// </summary>
	private sealed class BinaryBlobReader
	{
		private Stream stream;

		private byte[] buffer;

		public BinaryBlobReader(Stream source)
		{
			stream = source;
			buffer = new byte[4];
		}

		public Stream GetStream()
		{
			return stream;
		}

		public short ReadInt16()
		{
			FillBuffer(2);
			// Little-endian: bytes 0x34, 0x12 give 0x1234.
			return (short)(buffer[0] | (buffer[1] << 8));
		}

		public int ReadInt32()
		{
			FillBuffer(4);
			return buffer[0] | (buffer[1] << 8) | (buffer[2] << 16) | (buffer[3] << 24);
		}

		private void ThrowEndOfStream()
		{
			throw new EndOfStreamException();
		}

		/// <summary>
		/// Loops because Stream.Read may return fewer bytes than requested; a read of zero means
		/// the stream ended early and throws EndOfStreamException.
		/// </summary>
		private void FillBuffer(int size)
		{
			int offset = 0;
			int read = 0;
			if (size == 1)
			{
				read = stream.ReadByte();
				if (read == -1)
				{
					ThrowEndOfStream();
				}
				buffer[0] = (byte)read;
				return;
			}
			do
			{
				read = stream.Read(buffer, offset, size - offset);
				if (read == 0)
				{
					ThrowEndOfStream();
				}
				offset += read;
			}
			while (offset < size);
		}

		/// <summary>
		/// Clears the field before closing, so a second Close finds null and does nothing.
		/// </summary>
		public void Close()
		{
			Stream source = stream;
			stream = null;
			if (source != null)
			{
				source.Close();
			}
			buffer = null;
		}

		/// <summary>
		/// Unlike FillBuffer, a short stream does not throw: asking for 10 bytes with 6 left
		/// returns a 6-byte array.
		/// </summary>
		public byte[] ReadBytes(int count)
		{
			if (count < 0)
			{
				throw new ArgumentOutOfRangeException();
			}
			byte[] result = new byte[count];
			int offset = 0;
			do
			{
				int read = stream.Read(result, offset, count);
				if (read == 0)
				{
					break;
				}
				offset += read;
				count -= read;
			}
			while (count > 0);
			if (offset != result.Length)
			{
				byte[] trimmed = new byte[offset];
				Buffer.BlockCopy(result, 0, trimmed, 0, offset);
				result = trimmed;
			}
			return result;
		}
	}

	/// <summary>
	/// When set, one key serves every record; otherwise keyLength or a per-record length decides
	/// how many key bytes are read.
	/// </summary>
	private static byte[] sharedKey;

	private static BinaryBlobReader reader;

	/// <summary>
	/// Mixed into each record position and each key byte; set once when the resource is opened.
	/// </summary>
	private static int seed;

	/// <summary>
	/// Flags recorded by the static constructor from the kind of method that triggered it;
	/// DecryptString tests them when opening the resource.
	/// </summary>
	private static CallerKind callerKind;

	private static int initialSeed;

	private static short keyLength;

	private static byte[] publicKeyToken;

	private static StringCache cache;

	/// <summary>
	/// Built up from the caller checks in DecryptString; particular values change what
	/// DecryptString returns.
	/// </summary>
	private static int state;

	/// <summary>
	/// Derives initialSeed from constants and from the method one frame up the stack. It records
	/// whether that method is the runtime, absent, from another assembly or from this one, and each
	/// case XORs a different value in.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	static StringDecoder()
	{
		int seedA = 1565296899;
		int seedB = seedA + -1387775954;
		cache = new StringCache(1387780529 - seedA + seedB);
		int skipFrames = 1;
		StackTrace stackTrace = new StackTrace(skipFrames);
		skipFrames--;
		StackFrame frame = stackTrace.GetFrame(skipFrames);
		int value = ~-~-~-(-~~-~(-1203551000 ^ seedA ^ seedB)) ^ -~~-~-~-~(1073572331 - seedA + seedB);
		MethodBase method = ((frame == null) ? null : frame.GetMethod());
		if (frame != null)
		{
			value ^= ~-(-~~-~-~(-1164068913 ^ seedA ^ seedB));
		}
		Type declaringType = method?.DeclaringType;
		if (declaringType == typeof(RuntimeMethodHandle))
		{
			callerKind |= CallerKind.RuntimeCaller;
			value ^= 1742818651 - seedA - seedB + skipFrames;
		}
		else if (declaringType == null)
		{
			value ^= -~-~~-(-~~(seedA + -1742854889 + seedB));
			callerKind |= CallerKind.NoCaller;
		}
		else if (declaringType.Assembly != typeof(StringDecoder).Assembly)
		{
			callerKind |= CallerKind.ForeignCaller;
			value ^= (seedA ^ 1760804121) - seedB;
		}
		else
		{
			value ^= -~-~~-(-~-~~(1387751920 - seedA + seedB)) - skipFrames;
			callerKind |= CallerKind.OwnCaller;
		}
		initialSeed = value + initialSeed;
	}

	/// <summary>
	/// Back-reference decoder. Each flag byte governs the next eight items: a set bit means a
	/// two-byte copy, a clear bit a literal byte. For bytes 0x0C, 0x05, count is (0x0C &gt;&gt; 2)
	/// + 3 = 6 and distance is 0xC05 &amp; 1023 = 5, so six bytes are copied from five back.
	/// Overlapping copies repeat a pattern. A distance before the start of the output stops
	/// decoding early.
	/// </summary>
	private static void Decompress(byte[] source, int offset, byte[] target)
	{
		int written = 0;
		int flags = 0;
		// Starting at 128 makes the first shift reach 256, which loads the first flag byte.
		int mask = 1 << 7;
		int length = target.Length;
		while (written < length)
		{
			if ((mask <<= 1) == 256)
			{
				mask = 1;
				flags = source[offset++];
			}
			if ((flags & mask) != 0)
			{
				int count = (source[offset] >> 2) + 3;
				int distance = ((source[offset] << 8) | source[offset + 1]) & 1023;
				offset += 2;
				int start = written - distance;
				if (start < 0)
				{
					return;
				}
				while (--count >= 0 && written < length)
				{
					target[written++] = target[start++];
				}
			}
			else
			{
				target[written++] = source[offset++];
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static string DecryptString(int id)
	{
		int seedA = -1888454741;
		int seedB = 92032341 ^ seedA;
		// All work runs under the cache lock, so the shared reader, its stream position and the
		// static key fields are used by one thread at a time.
		lock (cache)
		{
			// The loop repeats only when a record redirects to another id.
			while (true)
			{
				string cached = cache.Find(id);
				if (cached != null)
				{
					return cached;
				}
				// On a miss with no reader, the resource is opened; its name is assembled
				// character by character from constants.
				if (reader == null)
				{
					Assembly executingAssembly = Assembly.GetExecutingAssembly();
					Assembly callingAssembly = Assembly.GetCallingAssembly();
					state |= 428154919 - seedA ^ seedB;
					Assembly assembly = executingAssembly;
					StringBuilder nameBuilder = new StringBuilder();
					int chars = (seedA ^ 627387562) - seedB;
					nameBuilder.Append((char)(chars >> 16)).Append((char)chars);
					chars = 963941031 - seedA ^ seedB;
					nameBuilder.Append((char)(chars >> 16)).Append((char)chars);
					chars = 109473119 + seedA + seedB;
					nameBuilder.Append((char)(chars >> 16)).Append((char)chars);
					chars = (seedA ^ 629108060) ^ seedB;
					nameBuilder.Append((char)chars).Append((char)(chars >> 16));
					chars = 964481709 - seedA - seedB;
					nameBuilder.Append((char)chars).Append((char)(chars >> 16));
					chars = -90463405 + seedA ^ seedB;
					nameBuilder.Append((char)chars);
					Stream resourceStream = assembly.GetManifestResourceStream(nameBuilder.ToString());
					if (resourceStream == null)
					{
						// Nothing is cached on this path, so each later call tries the resource
						// again.
						return "_" + id;
					}
					// Inspects this method's caller the same way the static constructor does; each
					// outcome XORs a different value into state.
					int skipFrames = 1;
					StackTrace stackTrace = new StackTrace(skipFrames);
					state ^= (seedA ^ -92034589) + seedB | skipFrames;
					skipFrames--;
					StackFrame frame = stackTrace.GetFrame(skipFrames);
					MethodBase method = ((frame == null) ? null : frame.GetMethod());
					state ^= skipFrames + (-90455085 + seedA - seedB);
					Type callerType = method?.DeclaringType;
					if (frame == null)
					{
						state ^= 427809272 - seedA ^ seedB;
					}
					bool flag = callerType == typeof(RuntimeMethodHandle);
					state ^= -90455053 + seedA - seedB;
					if (!flag)
					{
						flag = callerType == null;
						if (flag)
						{
							state ^= 92214726 ^ seedA ^ seedB;
						}
					}
					if (flag == (stackTrace != null))
					{
						state ^= 32;
					}
					state ^= -427596099 + seedA + seedB | 1 + skipFrames;
					reader = new BinaryBlobReader(resourceStream);
					// In the header, a leading zero means a key length follows; a length of -1
					// there means each record carries its own. Any other value is the byte length
					// of a shared key.
					short length = (short)(reader.ReadInt16() ^ -~~-~-~-~(90445430 - seedA ^ seedB));
					if (length == 0)
					{
						keyLength = (short)(reader.ReadInt16() ^ -~~-(-~~-(-~~((seedA ^ 92016590) - seedB))));
					}
					else
					{
						sharedKey = reader.ReadBytes(length);
					}
					assembly = executingAssembly;
					AssemblyName assemblyName;
					try
					{
						assemblyName = assembly.GetName();
					}
					catch
					{
						assemblyName = new AssemblyName(assembly.FullName);
					}
					// An empty public key token is treated as no token.
					publicKeyToken = assemblyName.GetPublicKeyToken();
					if (publicKeyToken != null && publicKeyToken.Length == 0)
					{
						publicKeyToken = null;
					}
					// initialSeed is consumed once and zeroed. The seed also takes the low 32 bits
					// of LicenseGuard.ComputeLicenseKey, so a different value locates different
					// records.
					int newSeed = initialSeed;
					newSeed ^= 1617843862 - seedA + seedB;
					initialSeed = 0;
					long licenseKey = LicenseGuard.ComputeLicenseKey();
					newSeed ^= (int)licenseKey;
					newSeed ^= -183165314 + seedA ^ seedB;
					newSeed ^= (seedA ^ 13171675) + seedB;
					newSeed ^= -~~-~-~-~(680082292 + seedA ^ seedB);
					state = state & ((360467931 ^ seedA) - seedB) ^ (427595813 - seedA ^ seedB);
					seed = newSeed;
					// If none of the tested callerKind bits is set, state is forced to a fixed
					// value.
					if (((int)callerKind & ~-(-~~-(-~-~~((92032325 ^ seedA) - seedB)))) == 0)
					{
						state = -90433127 + seedA ^ seedB;
					}
				}
				if (state == 427646563 - seedA - seedB)
				{
					return new string(new char[3]
					{
						(char)(seedA + -90455301 ^ seedB),
						'0',
						(char)(427602689 - seedA - seedB)
					});
				}
				// The record's offset comes from the id XOR the seed and constants.
				int position = ((id ^ (seedA + -598785775 ^ seedB)) ^ seed) ^ (301253407 - seedA + seedB);
				reader.GetStream().Position = position;
				byte[] key;
				if (sharedKey != null)
				{
					key = sharedKey;
				}
				else
				{
					short keySize = ((keyLength != -1) ? keyLength : ((short)(reader.ReadInt16() ^ (91984373 ^ seedA) - seedB ^ position)));
					if (keySize == 0)
					{
						key = null;
					}
					else
					{
						key = reader.ReadBytes(keySize);
						// Each key byte is XORed with one byte of seed, cycling through its four
						// bytes from the lowest: i = 0 uses bits 0 to 7, and i = 5 uses bits 8 to
						// 15.
						for (int i = 0; i != key.Length; i++)
						{
							key[i] ^= (byte)(seed >> ((i & 3) << 3));
						}
					}
				}
				int flags = reader.ReadInt32() ^ position ^ -~~-(-~-~~(-1549548723 + seedA + seedB)) ^ seed;
				// This sentinel marks a redirect: four bytes give the next id, rearranged and
				// combined with the seed, and the loop looks that id up instead.
				if (flags == ((seedA ^ -92032341) | seedB))
				{
					byte[] redirect = reader.ReadBytes(4);
					id = seedA + 694343522 + seedB ^ seed;
					id = (redirect[2] | (redirect[3] << 16) | (redirect[0] << 8) | (redirect[1] << 24)) ^ -id;
					continue;
				}
				// The high flag bits select ASCII text, no caching and compression; the mask then
				// leaves the payload byte length.
				bool asciiText = (flags & (seedA ^ 628903253 ^ seedB)) != 0;
				bool skipCache = (flags & (-2055451307 ^ seedA ^ seedB)) != 0;
				bool compressed = (flags & (983286611 + seedA - seedB)) != 0;
				flags &= 358890668 - seedA + seedB;
				byte[] decrypted = Decryptor.Decrypt(key, reader.ReadBytes(flags));
				// Each byte is XORed with a token byte rotated left by 3 within 8 bits, for
				// example 0x81 becomes 0x0C.
				if ((publicKeyToken == null) != (state == (89437231 ^ seedA) - seedB))
				{
					for (int j = 0; j < flags; j++)
					{
						byte tokenByte = publicKeyToken[j & 7];
						tokenByte = (byte)((tokenByte << 3) | (tokenByte >> 5));
						decrypted[j] ^= tokenByte;
					}
				}
				int check = state - 12;
				int textLength;
				byte[] data;
				if (!compressed)
				{
					data = decrypted;
					textLength = flags;
				}
				else
				{
					// A compressed payload begins with its decoded length, stored with bytes 1, 0,
					// 3, 2 from high to low; the data itself starts at offset 4.
					textLength = (decrypted[2] | (decrypted[0] << 16) | (decrypted[3] << 8) | (decrypted[1] << 24));
					data = new byte[textLength];
					Decompress(decrypted, 4, data);
				}
				string text;
				// ASCII widens each byte to a char only when check has the expected value;
				// otherwise the bytes are decoded as UTF-16LE.
				if (asciiText && check == seedA + -425994799 + seedB)
				{
					char[] characters = new char[textLength];
					for (int k = 0; k < textLength; k++)
					{
						characters[k] = (char)data[k];
					}
					text = new string(characters);
				}
				else
				{
					text = Encoding.Unicode.GetString(data, 0, data.Length);
				}
				// If the recomputed check is not the expected value, the text is replaced by a
				// number formatted with a one-character format string.
				check += 427602728 - seedA - seedB + (check & 3) << 5;
				if (check != (-89904455 + seedA ^ seedB))
				{
					int fallback = id + flags ^ (91391781 - seedA + seedB) ^ check & (-90453944 + seedA ^ seedB);
					StringBuilder formatBuilder = new StringBuilder();
					int formatChar = (92032253 ^ seedA) - seedB;
					formatBuilder.Append((char)(byte)formatChar);
					text = fallback.ToString(formatBuilder.ToString());
				}
				// Text is interned and cached unless the no-cache flag is set. Once the cache
				// reaches a fixed count, the reader and key material are released, and a later
				// miss reopens the resource because reader is null again.
				if (!skipCache)
				{
					text = string.Intern(text);
					cache.Add(id, text);
					if (cache.Count() == (-90459274 + seedA ^ seedB))
					{
						reader.Close();
						reader = null;
						publicKeyToken = null;
						sharedKey = null;
					}
				}
				return text;
			}
		}
	}
}
public sealed class OptionsForm : CustomFrameForm
{
	/// <summary>
	/// Keys are resolved once at type initialisation; the defaults below apply when the store holds
	/// no value.
	/// </summary>
	public static string AlphaKey = StringDecoder.DecryptString(-580131354);
	public static string EpsilonKey = StringDecoder.DecryptString(-580131330);
	public static string BetaKey = StringDecoder.DecryptString(-580131447);
	public static string GammaKey = StringDecoder.DecryptString(-580131417);
	public static string DeltaKey = StringDecoder.DecryptString(-580131403);
	public static bool AlphaDefault = false;
	public static bool EpsilonDefault = true;
	public static bool BetaDefault = true;
	public static bool GammaDefault = true;
	public static bool DeltaDefault = true;
	private IContainer components;
	private ImageToggleButton closeButton;
	private CheckBox alphaCheckBox;
	private CheckBox betaCheckBox;
	private CheckBox gammaCheckBox;
	private CheckBox deltaCheckBox;
	private CheckBox epsilonCheckBox;
	private Label noteLabel;
	private Label headerLabel;
	private Label sectionLabel;
	public OptionsForm()
	{
		InitializeComponent();
		// Applied after InitializeComponent, so it replaces the size set there by SetClientSize.
		base.Size = new Size(231, 310);
		// Assigning Checked raises CheckedChanged when the value differs, and that key's handler
		// stores the value back under the same key at global scope.
		OnSettingsChanged(new FilterEventArgs(true, AccessLevel.User));
		SettingsStore.AddSourceTwoChanged(OnSettingsChanged);
	}
	private void OnSettingsChanged(FilterEventArgs args)
	{
		if (args.Matches(AlphaKey))
		{
			alphaCheckBox.Checked = SettingsStore.GetBool(AlphaKey, (object)AlphaDefault, StoreScope.Global);
		}
		if (args.Matches(DeltaKey))
		{
			deltaCheckBox.Checked = SettingsStore.GetBool(DeltaKey, (object)DeltaDefault, StoreScope.Global);
		}
		if (args.Matches(GammaKey))
		{
			gammaCheckBox.Checked = SettingsStore.GetBool(GammaKey, (object)GammaDefault, StoreScope.Global);
		}
		if (args.Matches(BetaKey))
		{
			betaCheckBox.Checked = SettingsStore.GetBool(BetaKey, (object)BetaDefault, StoreScope.Global);
		}
		if (args.Matches(EpsilonKey))
		{
			epsilonCheckBox.Checked = SettingsStore.GetBool(EpsilonKey, (object)EpsilonDefault, StoreScope.Global);
		}
	}
	/// <summary>
	/// Beta and delta use named handlers and the others inline delegates; each one writes its box's
	/// state at global scope.
	/// </summary>
	private void OnBetaChanged(object sender, EventArgs e)
	{
		SettingsStore.StoreSetting(BetaKey, (object)betaCheckBox.Checked, StoreScope.Global, AccessLevel.User);
	}
	private void OnDeltaChanged(object sender, EventArgs e)
	{
		SettingsStore.StoreSetting(DeltaKey, (object)deltaCheckBox.Checked, StoreScope.Global, AccessLevel.User);
	}
	private void OnCloseClick(object sender, EventArgs e)
	{
		Close();
	}
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		// Removes the subscription made in the constructor, whether or not disposing is true.
		SettingsStore.RemoveSourceTwoChanged(OnSettingsChanged);
		base.Dispose(disposing);
	}
	private void InitializeComponent()
	{
		new ComponentResourceManager(typeof(OptionsForm));
		closeButton = new ImageToggleButton();
		alphaCheckBox = new CheckBox();
		betaCheckBox = new CheckBox();
		gammaCheckBox = new CheckBox();
		deltaCheckBox = new CheckBox();
		epsilonCheckBox = new CheckBox();
		noteLabel = new Label();
		headerLabel = new Label();
		sectionLabel = new Label();
		SuspendLayout();
		closeButton.BackColor = Color.Transparent;
		closeButton.SetContentBounds(new Rectangle(3, 2, 92, 34));
		closeButton.SetFocusOnClick(true);
		closeButton.Font = new Font(StringDecoder.DecryptString(-580160540), 9f, FontStyle.Bold);
		closeButton.ForeColor = Color.Transparent;
		closeButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		closeButton.SetSourceName(string.Empty);
		closeButton.SetTransparencyKey(Color.Transparent);
		closeButton.Location = new Point(117, 236);
		closeButton.Name = StringDecoder.DecryptString(-580173513);
		closeButton.SetExternalToolTip(null);
		closeButton.Size = new Size(98, 38);
		closeButton.TabIndex = 0;
		closeButton.Text = StringDecoder.DecryptString(-580161441);
		closeButton.AddClickHandler(OnCloseClick);
		alphaCheckBox.AutoSize = true;
		alphaCheckBox.Location = new Point(24, 160);
		alphaCheckBox.Name = StringDecoder.DecryptString(-580131517);
		alphaCheckBox.Size = new Size(191, 18);
		alphaCheckBox.TabIndex = 1;
		alphaCheckBox.Text = StringDecoder.DecryptString(-580131493);
		alphaCheckBox.UseVisualStyleBackColor = true;
		alphaCheckBox.CheckedChanged += delegate
		{
			SettingsStore.StoreSetting(AlphaKey, (object)alphaCheckBox.Checked, StoreScope.Global, AccessLevel.User);
		};
		betaCheckBox.AutoSize = true;
		betaCheckBox.Checked = true;
		betaCheckBox.CheckState = CheckState.Checked;
		betaCheckBox.Location = new Point(24, 80);
		betaCheckBox.Name = StringDecoder.DecryptString(-580131577);
		betaCheckBox.Size = new Size(68, 18);
		betaCheckBox.TabIndex = 2;
		betaCheckBox.Text = StringDecoder.DecryptString(-580170620);
		betaCheckBox.UseVisualStyleBackColor = true;
		betaCheckBox.CheckedChanged += OnBetaChanged;
		gammaCheckBox.AutoSize = true;
		gammaCheckBox.Checked = true;
		gammaCheckBox.CheckState = CheckState.Checked;
		gammaCheckBox.Location = new Point(24, 56);
		gammaCheckBox.Name = StringDecoder.DecryptString(-580131561);
		gammaCheckBox.Size = new Size(60, 18);
		gammaCheckBox.TabIndex = 3;
		gammaCheckBox.Text = StringDecoder.DecryptString(-580170597);
		gammaCheckBox.UseVisualStyleBackColor = true;
		gammaCheckBox.CheckedChanged += delegate
		{
			SettingsStore.StoreSetting(GammaKey, (object)gammaCheckBox.Checked, StoreScope.Global, AccessLevel.User);
		};
		deltaCheckBox.AutoSize = true;
		deltaCheckBox.Checked = true;
		deltaCheckBox.CheckState = CheckState.Checked;
		deltaCheckBox.Location = new Point(24, 32);
		deltaCheckBox.Name = StringDecoder.DecryptString(-580131545);
		deltaCheckBox.Size = new Size(129, 18);
		deltaCheckBox.TabIndex = 4;
		deltaCheckBox.Text = StringDecoder.DecryptString(-580131529);
		deltaCheckBox.UseVisualStyleBackColor = true;
		deltaCheckBox.CheckedChanged += OnDeltaChanged;
		epsilonCheckBox.AutoSize = true;
		epsilonCheckBox.Checked = true;
		epsilonCheckBox.CheckState = CheckState.Checked;
		epsilonCheckBox.Location = new Point(24, 104);
		epsilonCheckBox.Name = StringDecoder.DecryptString(-580131635);
		epsilonCheckBox.Size = new Size(63, 18);
		epsilonCheckBox.TabIndex = 5;
		epsilonCheckBox.Text = StringDecoder.DecryptString(-580131622);
		epsilonCheckBox.UseVisualStyleBackColor = true;
		epsilonCheckBox.CheckedChanged += delegate
		{
			SettingsStore.StoreSetting(EpsilonKey, (object)epsilonCheckBox.Checked, StoreScope.Global, AccessLevel.User);
		};
		noteLabel.AutoSize = true;
		noteLabel.Font = new Font(StringDecoder.DecryptString(-580160540), 8f);
		noteLabel.ForeColor = Color.DimGray;
		noteLabel.Location = new Point(51, 182);
		noteLabel.Name = StringDecoder.DecryptString(-580161032);
		noteLabel.Size = new Size(159, 39);
		noteLabel.TabIndex = 6;
		noteLabel.Text = StringDecoder.DecryptString(-580131603);
		headerLabel.AutoSize = true;
		headerLabel.Font = new Font(StringDecoder.DecryptString(-580160540), 9f, FontStyle.Bold);
		headerLabel.Location = new Point(12, 9);
		headerLabel.Name = StringDecoder.DecryptString(-580161118);
		headerLabel.Size = new Size(138, 14);
		headerLabel.TabIndex = 11;
		headerLabel.Text = StringDecoder.DecryptString(-580131746);
		sectionLabel.AutoSize = true;
		sectionLabel.Font = new Font(StringDecoder.DecryptString(-580160540), 9f, FontStyle.Bold);
		sectionLabel.Location = new Point(12, 137);
		sectionLabel.Name = StringDecoder.DecryptString(-580161161);
		sectionLabel.Size = new Size(59, 14);
		sectionLabel.TabIndex = 12;
		sectionLabel.Text = StringDecoder.DecryptString(-580131726);
		base.AutoScaleDimensions = new SizeF(7f, 14f);
		base.AutoScaleMode = AutoScaleMode.Font;
		SetClientSize(new Size(227, 286));
		base.Controls.Add(sectionLabel);
		base.Controls.Add(headerLabel);
		base.Controls.Add(epsilonCheckBox);
		base.Controls.Add(deltaCheckBox);
		base.Controls.Add(betaCheckBox);
		base.Controls.Add(gammaCheckBox);
		base.Controls.Add(noteLabel);
		base.Controls.Add(alphaCheckBox);
		base.Controls.Add(closeButton);
		SetResizable(false);
		MaximizeBox = false;
		MinimizeBox = false;
		base.Name = StringDecoder.DecryptString(-580131837);
		ShowIcon = false;
		Text = StringDecoder.DecryptString(-580131814);
		ResumeLayout(false);
		PerformLayout();
	}
}
