/*
 * Edits a lighting fixture document in a Windows Forms window, and also holds a base for attribute
 * editors, an image holder and a status event-argument type. The form keeps one ShowDocument in
 * fxtDoc and shows it through one of three reusable panels chosen by the tab buttons. Every panel
 * switch first copies the info panel's fields into the document and then fills the new panel from
 * it. Files are opened by extension: .des and .fdf load directly, while .ssd goes through
 * ProfileDocument and ImportSection, which can add unresolved references to an EntryStore before
 * building the document. AttributeEditorBase maps channel indices and float values through an
 * ordered list of ValueRange segments and gates view refreshes with a pending flag and a
 * data-ready flag.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

#region FixtureWriter

public sealed class FixtureEditorForm2 : CustomFrameForm
{
	#region Members

	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.OpenFileDialog mdOpen;
	private System.Windows.Forms.SaveFileDialog mdSave;
	private System.Windows.Forms.FolderBrowserDialog mdBrowse;
	private System.Windows.Forms.FlowLayoutPanel mnuTab;
	private ImageToggleButton tabAttributes;
	private ImageToggleButton tabChannels;
	private ImageToggleButton tabFixtInfo;
	private System.Windows.Forms.Panel tlsTab;
	/// <summary>
	/// Created lazily by the first ImportSection call and kept for later imports, so unresolved
	/// references added in one import count as resolved in the next.
	/// </summary>
	private EntryStore entryStore;
	private System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
	/// <summary>
	/// Holds the three panels, which the constructor creates once; SetDisplayedPanel adds or
	/// removes them from Controls rather than recreating them.
	/// </summary>
	private ArrayList userControls = new ArrayList();
	/// <summary>
	/// The panel now shown, or null when nothing is shown or no document is loaded; both update
	/// methods read it to decide which fields to copy.
	/// </summary>
	private UserControl displayControl;
	private ShowDocument fxtDoc;

	#endregion


	#region Methods

	public FixtureEditorForm2() : this(string.Empty) {}
	
	public FixtureEditorForm2(string startFile)
	{
		InitializeComponent();

		// Buttons are appended to mnuTab in this order; the Save As handler passes true, so
		// SaveAsDoc uses the copy title and filter and a .fdf default name.
		ButtonPainter.CreateImageButton(mnuTab, StringDecoder.DecryptString(-580169154), StringDecoder.DecryptString(-580169268), new EventHandler(clk_New), toolTip);
		ButtonPainter.CreateImageButton(mnuTab, StringDecoder.DecryptString(-580169263), StringDecoder.DecryptString(-580169234), new EventHandler(clk_Open), toolTip);
		ButtonPainter.CreateImageButton(mnuTab, StringDecoder.DecryptString(-580169229), StringDecoder.DecryptString(-580169344), new EventHandler(clk_Save), toolTip);
		ButtonPainter.CreateImageButton(mnuTab, StringDecoder.DecryptString(-580169323), StringDecoder.DecryptString(-580169298), new EventHandler((sender, e) => SaveAsDoc(true)), toolTip);
		ButtonPainter.AdjustLastButtonMargin(mnuTab);
		ImageToggleButton batchButton = ButtonPainter.CreateImageButton(mnuTab, StringDecoder.DecryptString(-580169294), StringDecoder.DecryptString(-580169394), new EventHandler(clk_BatchConvert), toolTip);
		// The batch button is created but hidden, so clk_BatchConvert cannot be reached from the
		// toolbar until this is changed.
		batchButton.Visible = false;

		LimeLight.FixtureWriter.FixtureInfoPanel infoPanel = new LimeLight.FixtureWriter.FixtureInfoPanel();
		// The handler reads CurrentDocument, so the info panel must only raise this event while a
		// document is loaded.
		infoPanel.EmbeddedImageRequest += new ImageEventHandler2(OnEmbeddedImageRequest);
		userControls.Add(infoPanel);
		userControls.Add(new LimeLight.FixtureWriter.ChannelsPanel());
		userControls.Add(new LimeLight.FixtureWriter.AttributesPanel());

		// The parameterless constructor passes an empty string, so no file is opened and no panel
		// is shown until New or Open is used.
		if (startFile != string.Empty)
		{
			OpenFile(startFile);
		}
	}
	
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}
	
	/// <summary>
	/// FilterIndex 4 preselects the fourth filter pair of mdOpen, the *.ssd entry, because filter
	/// indices start at 1.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FixtureEditorForm2));
		this.mdOpen = new OpenFileDialog();
		this.mdSave = new SaveFileDialog();
		this.mdBrowse = new FolderBrowserDialog();
		this.mnuTab = new System.Windows.Forms.FlowLayoutPanel();
		this.tabAttributes = new ImageToggleButton();
		this.tabChannels = new ImageToggleButton();
		this.tabFixtInfo = new ImageToggleButton();
		this.tlsTab = new System.Windows.Forms.Panel();
		this.tlsTab.SuspendLayout();
		this.SuspendLayout();
		// 
		// mdOpen
		// 
		this.mdOpen.Filter = "Fixture Files|*.des;*.fdf;*.ssd|Limelight Files(*.des)|*.des|Fixtures (*.fdf)|*.fd" +
			"f|Stairville Fixtures (*.ssd)|*.ssd";
		this.mdOpen.FilterIndex = 4;
		// 
		// mdSave
		// 
		this.mdSave.Filter = "Limelight Fixtures (*.des)|*.des|Fixtures (*.fdf)|*.fdf";
		this.mdSave.Title = "Save Fixture As";
		// 
		// mnuTab
		// 
		this.mnuTab.Dock = System.Windows.Forms.DockStyle.Top;
		this.mnuTab.Location = new System.Drawing.Point(0, 0);
		this.mnuTab.Margin = new System.Windows.Forms.Padding(0);
		this.mnuTab.Name = "mnuTab";
		this.mnuTab.Size = new System.Drawing.Size(1005, 32);
		this.mnuTab.TabIndex = 5;
		// 
		// tabAttributes
		// 
		this.tabAttributes.BackColor = System.Drawing.Color.Transparent;
		this.tabAttributes.SetContentBounds(new Rectangle(3, 2, 174, 34));
		this.tabAttributes.SetFocusOnClick(true);
		this.tabAttributes.ForeColor = System.Drawing.Color.Transparent;
		this.tabAttributes.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.tabAttributes.SetSourceName(string.Empty);
		this.tabAttributes.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.tabAttributes.Location = new System.Drawing.Point(362, 0);
		this.tabAttributes.Margin = new System.Windows.Forms.Padding(0, 3, 0, 1);
		this.tabAttributes.Name = "tabAttributes";
		this.tabAttributes.SetExternalToolTip(null);
		this.tabAttributes.Size = new System.Drawing.Size(180, 38);
		this.tabAttributes.TabIndex = 11;
		this.tabAttributes.Text = "Attributes";
		this.tabAttributes.AddClickHandler(new System.EventHandler((sender, e) => SetDisplayedPanel(typeof(LimeLight.FixtureWriter.AttributesPanel))));
		// 
		// tabChannels
		// 
		this.tabChannels.BackColor = System.Drawing.Color.Transparent;
		this.tabChannels.SetContentBounds(new Rectangle(3, 2, 174, 34));
		this.tabChannels.SetFocusOnClick(true);
		this.tabChannels.ForeColor = System.Drawing.Color.Transparent;
		this.tabChannels.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.tabChannels.SetSourceName(string.Empty);
		this.tabChannels.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.tabChannels.Location = new System.Drawing.Point(181, 0);
		this.tabChannels.Margin = new System.Windows.Forms.Padding(0, 3, 1, 1);
		this.tabChannels.Name = "tabChannels";
		this.tabChannels.SetExternalToolTip(null);
		this.tabChannels.Size = new System.Drawing.Size(180, 38);
		this.tabChannels.TabIndex = 10;
		this.tabChannels.Text = "Channels";
		this.tabChannels.AddClickHandler(new System.EventHandler((sender, e) => SetDisplayedPanel(typeof(LimeLight.FixtureWriter.ChannelsPanel))));
		// 
		// tabFixtInfo
		// 
		this.tabFixtInfo.BackColor = System.Drawing.Color.Transparent;
		this.tabFixtInfo.SetContentBounds(new Rectangle(3, 2, 174, 34));
		this.tabFixtInfo.SetFocusOnClick(true);
		this.tabFixtInfo.ForeColor = System.Drawing.Color.Transparent;
		this.tabFixtInfo.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.tabFixtInfo.SetSourceName(string.Empty);
		this.tabFixtInfo.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.tabFixtInfo.Location = new System.Drawing.Point(0, 0);
		this.tabFixtInfo.Margin = new System.Windows.Forms.Padding(0, 3, 1, 1);
		this.tabFixtInfo.Name = "tabFixtInfo";
		this.tabFixtInfo.SetExternalToolTip(null);
		this.tabFixtInfo.Size = new System.Drawing.Size(180, 38);
		this.tabFixtInfo.TabIndex = 12;
		this.tabFixtInfo.Text = "Fixture Info";
		this.tabFixtInfo.AddClickHandler(new System.EventHandler(this.ToFixtureInfo));
		// 
		// tlsTab
		// 
		this.tlsTab.Controls.Add(this.tabFixtInfo);
		this.tlsTab.Controls.Add(this.tabAttributes);
		this.tlsTab.Controls.Add(this.tabChannels);
		this.tlsTab.Dock = System.Windows.Forms.DockStyle.Top;
		this.tlsTab.Location = new System.Drawing.Point(0, 32);
		this.tlsTab.Name = "tlsTab";
		this.tlsTab.Size = new System.Drawing.Size(1005, 48);
		this.tlsTab.TabIndex = 13;
		// 
		// FixtureEditorForm2
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.SetClientSize(new System.Drawing.Size(1005, 638));
		this.Controls.Add(this.tlsTab);
		this.Controls.Add(this.mnuTab);
		this.Icon = (System.Drawing.Icon)resources.GetObject(StringDecoder.DecryptString(-580169666));
		this.Name = "FixtureWriterForm";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = StringDecoder.DecryptString(-580167705);
		this.tlsTab.ResumeLayout(false);
		this.ResumeLayout(false);

	}

	/// <summary>
	/// OpenFile is the only caller here, so the title is not refreshed after New or after saving.
	/// </summary>
	private void UpdateTitle()
	{
		if (CurrentDocument == null)
		{
			Text = StringDecoder.DecryptString(-580167705);
		}
		else
		{
			Text = StringDecoder.DecryptString(-580167688) + CurrentDocument.GetFileName() + "]";
		}
	}

	/// <summary>
	/// e.message is passed through as the lookup key for the embedded image.
	/// </summary>
	private void OnEmbeddedImageRequest(object sender, ImageEventArgs2 e)
	{
		e.image = CurrentDocument.GetEmbeddedImage(e.message);
	}

	#endregion


	#region Access

	/// <summary>
	/// The order matters: the outgoing panel is read into the document while displayControl still
	/// points at it, and the new panel is filled only after displayControl is set. BringToFront
	/// puts the Fill-docked panel at the top of the z-order, so it takes only the space left below
	/// the Top-docked mnuTab and tlsTab. With no document every panel is removed and displayControl
	/// stays null, but the matching tab is still marked active.
	/// </summary>
	private void SetDisplayedPanel(Type panelType)
	{
		UpdateEditFixtureFromPanel();
		displayControl = null;
		
		// hide child panels
		tabAttributes.SetActiveState(false);
		tabChannels.SetActiveState(false);
		tabFixtInfo.SetActiveState(false);
		
		foreach (UserControl child in userControls)
		{
			if (CurrentDocument != null && panelType.Equals(child.GetType()))
			{
				// show the panel if it is the right type
				Controls.Add(child);
				child.BringToFront();
				child.Dock = DockStyle.Fill;
				displayControl = child;
			}
			else
			{
				Controls.Remove(child);
			}
		}
		if (panelType.Equals(typeof(LimeLight.FixtureWriter.FixtureInfoPanel)))
		{
			tabFixtInfo.SetActiveState(true);
		}
		else if (panelType.Equals(typeof(LimeLight.FixtureWriter.ChannelsPanel)))
		{
			tabChannels.SetActiveState(true);
		}
		else if (panelType.Equals(typeof(LimeLight.FixtureWriter.AttributesPanel)))
		{
			tabAttributes.SetActiveState(true);
		}
		UpdatePanelFromEditFixture();
	}

	private void clk_New(object sender, EventArgs e)
	{
		NewDocument(new ShowDocument());
		CurrentDocument.SetTitle2(StringDecoder.DecryptString(-580169154));
	}

	/// <summary>
	/// Only the info panel is read back. The manufacturer goes to SetAuthor, the name to SetTitle2,
	/// the mode to SetNote, and the image file and copy mode to SetImageSource.
	/// </summary>
	private void UpdateEditFixtureFromPanel()
	{
		if (displayControl == null || CurrentDocument == null)
			return;

		if (displayControl is LimeLight.FixtureWriter.FixtureInfoPanel)
		{
			LimeLight.FixtureWriter.FixtureInfoPanel panel = displayControl as LimeLight.FixtureWriter.FixtureInfoPanel;
			CurrentDocument.SetAuthor(panel.FixtManuf);
			CurrentDocument.SetTitle2(panel.FixtName);
			CurrentDocument.SetNote(panel.FixtMode);
			CurrentDocument.SetImageSource(
				panel.FixtImageFile,
				panel.FixtImageCopyMode
			);
		}
	}

	/// <summary>
	/// This is the reverse of UpdateEditFixtureFromPanel for the info panel. The channels and
	/// attributes panels are handed the document object itself through SetEditFixture.
	/// </summary>
	private void UpdatePanelFromEditFixture()
	{
		if (displayControl == null || CurrentDocument == null)
			return;

		if (displayControl is LimeLight.FixtureWriter.FixtureInfoPanel)
		{
			LimeLight.FixtureWriter.FixtureInfoPanel panel = displayControl as LimeLight.FixtureWriter.FixtureInfoPanel;
			panel.FixtManuf = CurrentDocument.GetCategory();
			panel.FixtName = CurrentDocument.GetTitle();
			panel.FixtMode = CurrentDocument.GetNotes();
			panel.FixtImageCopyMode = CurrentDocument.GetImageSource();
			String fixtImageName = CurrentDocument.GetImagePath();
			// try to get the full path, go with file name if fail
			try
			{
				FileInfo imageFile = new FileInfo(fixtImageName);
				fixtImageName = imageFile.FullName;
			}
			catch {} // don't worry about exceptions here
			panel.FixtImageFile = fixtImageName;
			panel.UpdateFixtImage();
		}
		else if (displayControl is LimeLight.FixtureWriter.ChannelsPanel)
		{
			LimeLight.FixtureWriter.ChannelsPanel panel = displayControl as LimeLight.FixtureWriter.ChannelsPanel;
			panel.SetEditFixture(CurrentDocument);
		}
		else if (displayControl is LimeLight.FixtureWriter.AttributesPanel)
		{
			LimeLight.FixtureWriter.AttributesPanel panel = displayControl as LimeLight.FixtureWriter.AttributesPanel;
			panel.SetEditFixture(CurrentDocument);
		}
	}

	private ShowDocument CurrentDocument
	{
		get { return fxtDoc; }
	}

	/// <summary>
	/// Accepts null, which clears the document and leaves no panel displayed.
	/// </summary>
	private void NewDocument(ShowDocument proj)
	{
		fxtDoc = proj;
		EditDocument();
	}

	private void EditDocument()
	{
		SetDisplayedPanel(typeof(LimeLight.FixtureWriter.FixtureInfoPanel));
	}

	private void clk_Open(object sender, EventArgs e)
	{
		mdOpen.Title = "Open Fixture File";
		mdOpen.Multiselect = false;
		mdOpen.InitialDirectory = AppController.Paths.GetFixturesFolder();
		if (mdOpen.ShowDialog(this) == DialogResult.OK)
		{
			OpenFile(mdOpen.FileName);
		}
	}

	/// <summary>
	/// The extension is lower-cased before matching, so "Spot.FDF" yields ".fdf" and loads through
	/// the ShowDocument constructor. Any other extension clears the document and shows a warning.
	/// </summary>
	private void OpenFile(string fName)
	{
		FileInfo fInfo = new FileInfo(fName);
		string ext = fInfo.Extension.ToLower();
		if (ext == ".des" || ext == ".fdf")
		{
			NewDocument(new ShowDocument(fInfo.FullName));
		}
		else if (ext == ".ssd")
		{
			LoadFromStairville(fInfo.FullName, true);
		}
		else
		{
			NewDocument(null);
			MessageBox.Show(StringDecoder.DecryptString(-580167827), StringDecoder.DecryptString(-580164248), MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		UpdateTitle();
	}

	/// <summary>
	/// Two folder dialogs are shown: cancelling the first stops, and any result other than OK on
	/// the second does nothing more. Only files directly in the source folder are processed. Each
	/// .ssd section is imported without prompts and saved, and the entry store is saved once at the
	/// end if any section added entries.
	/// </summary>
	private void clk_BatchConvert(object sender, EventArgs e)
	{
		bool saveEntries = false;
		mdBrowse.Description = StringDecoder.DecryptString(-580167915);
		mdBrowse.SelectedPath = AppController.Paths.GetFixturesFolder();
		if (mdBrowse.ShowDialog(this) == DialogResult.Cancel)
		{
			return;
		}
		string sourcePath = mdBrowse.SelectedPath;
		mdBrowse.Description = StringDecoder.DecryptString(-580167878);
		mdBrowse.SelectedPath = AppController.Paths.GetAppFolder();
		if (mdBrowse.ShowDialog(this) == DialogResult.OK)
		{
			string targetPath = mdBrowse.SelectedPath;
			// Adds the suffix only when it is missing, because SaveToFolder joins the folder and
			// file name by plain string concatenation.
			if (!targetPath.EndsWith(StringDecoder.DecryptString(-580163245)))
			{
				targetPath += StringDecoder.DecryptString(-580163245);
			}
			int failedCount = 0;
			DirectoryInfo sourceDir = new DirectoryInfo(sourcePath);
			foreach (FileInfo file in sourceDir.GetFiles())
			{
				string ext = file.Extension.ToLower();
				if (ext == ".des" || ext == ".fdf")
				{
					NewDocument(new ShowDocument(file.FullName));
					SaveToFolder(targetPath);
				}
				else if (ext == ".ssd")
				{
					ProfileDocument profile = new ProfileDocument(file.FullName);
					// Each section replaces the current document through ImportSection and is
					// saved before the next one. Because interactive is false, references are
					// added to the store without saving it each time.
					for (int i = 0; i < profile.GetSections().Count; i++)
					{
						if (ImportSection(profile, i, file.FullName, false))
						{
							saveEntries = true;
						}
						SaveToFolder(targetPath);
					}
				}
				else
				{
					// An unrecognized file clears the document so that a following save has
					// nothing to write, and it is counted for the summary message.
					NewDocument(null);
					failedCount++;
				}
			}
			if (failedCount > 0)
			{
				MessageBox.Show(
					StringDecoder.DecryptString(-580167957) + failedCount.ToString() + StringDecoder.DecryptString(-580168033),
					StringDecoder.DecryptString(-580164248),
					MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation
				);
			}
			if (saveEntries)
			{
				entryStore.Save();
				MessageBox.Show(
					StringDecoder.DecryptString(-580168031),
					StringDecoder.DecryptString(-580168099),
					MessageBoxButtons.OK,
					MessageBoxIcon.Asterisk
				);
			}
		}
	}

	private void SaveToFolder(string folder)
	{
		// Uses overwrite false and the .des name built from the document's category, title and
		// notes.
		SaveDocument(folder + GetFileNameFromManufAndName(false), false, false);
	}

	/// <summary>
	/// The string from Save is passed back to the caller; SaveAsDoc treats any non-empty result as
	/// a message to show. A fixed text is returned when no document is loaded.
	/// </summary>
	private string SaveDocument(string path, bool overwrite, bool asCopy)
	{
		if (CurrentDocument != null)
		{
			CurrentDocument.SetFilePath(path);
			return CurrentDocument.Save(overwrite, asCopy);
		}
		return StringDecoder.DecryptString(-580168094);
	}

	/// <summary>
	/// A profile with more than one section asks the user to pick one, and a negative choice
	/// cancels with false. Otherwise section 0 is used.
	/// </summary>
	private bool LoadFromStairville(string path, bool interactive)
	{
		ProfileDocument profile = new ProfileDocument(path);
		int section = 0;
		if (profile.GetSections().Count > 1)
		{
			section = ItemPickerDialog.ChooseIndex(profile.GetSections());
			if (section < 0)
			{
				return false;
			}
		}
		return ImportSection(profile, section, path, interactive);
	}

	/// <summary>
	/// Returns true only when unresolved references were added to the store. Retry serves as the
	/// non-interactive default: entries are added but the store is not saved. Yes adds and saves
	/// them, and No skips them. The document is built in every case.
	/// </summary>
	private bool ImportSection(ProfileDocument profile, int section, string path, bool interactive)
	{
		bool entriesAdded = false;
		if (entryStore == null)
		{
			entryStore = new EntryStore();
		}
		ArrayList unresolved = profile.GetUnresolvedReferences(entryStore);
		if (unresolved.Count > 0)
		{
			DialogResult result = DialogResult.Retry;
			if (interactive)
			{
				result = MessageBox.Show(
					StringDecoder.DecryptString(-580168170) + unresolved.Count.ToString() + StringDecoder.DecryptString(-580168151),
					StringDecoder.DecryptString(-580158364),
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Exclamation
				);
			}
			if (result == DialogResult.Yes || result == DialogResult.Retry)
			{
				AddEntries(entryStore, unresolved, result == DialogResult.Yes);
				entriesAdded = true;
			}
		}
		NewDocument(profile.BuildResult(section, entryStore));
		return entriesAdded;
	}

	private void AddEntries(EntryStore store, ArrayList readers, bool save)
	{
		foreach (XmlAttributeReader reader in readers)
		{
			// Each reference adds its parent node's Key together with its SecondValue.
			store.Add(reader.ParentNode.Key, reader.SecondValue);
		}
		if (save)
		{
			store.Save();
		}
	}

	private void clk_Save(object sender, EventArgs e)
	{
		SaveAsDoc(false);
	}

	/// <summary>
	/// Info panel edits are copied into the document first, so the suggested file name reflects
	/// them.
	/// </summary>
	private void SaveAsDoc(bool asCopy)
	{
		if (CurrentDocument != null)
		{
			UpdateEditFixtureFromPanel();
			mdSave.Title = asCopy ? StringDecoder.DecryptString(-580168207) : "Save Fixture As";
			mdSave.Filter = asCopy ? StringDecoder.DecryptString(-580168304) : "Limelight Fixtures (*.des)|*.des|Fixtures (*.fdf)|*.fdf";
			mdSave.InitialDirectory = AppController.Paths.GetFixturesFolder();
			mdSave.FileName = GetFileNameFromManufAndName(asCopy);
			if (mdSave.ShowDialog(this) == DialogResult.OK)
			{
				string filePath = SaveDocument(mdSave.FileName, true, asCopy);
				if (filePath != string.Empty)
				{
					MessageBox.Show(filePath, StringDecoder.DecryptString(-580167705), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}
	}

	/// <summary>
	/// For example, category "Maker", title "Spot", notes "16ch" and asCopy false give "Maker -
	/// Spot (16ch).des". Null or empty notes drop the parenthesised part, and StripInvalidChars
	/// then cleans the whole name.
	/// </summary>
	private string GetFileNameFromManufAndName(bool asCopy)
	{
		string ext = asCopy ? ".fdf" : ".des";
		if (CurrentDocument.GetNotes() != null && CurrentDocument.GetNotes() != string.Empty)
		{
			ext = " (" + CurrentDocument.GetNotes() + ")" + ext;
		}
		return ShowDocument.StripInvalidChars(CurrentDocument.GetCategory() + " - " + CurrentDocument.GetTitle() + ext);
	}

	private void ToFixtureInfo(object sender, EventArgs e)
	{
		SetDisplayedPanel(typeof(LimeLight.FixtureWriter.FixtureInfoPanel));
	}

	#endregion
} 

#endregion

#region AttributeEditorBase

/// <summary>
/// A base for attribute editors. It stores the bound channel and the owning group, maps between
/// integer indices and float values over segments, and decides when a subclass view should refresh.
/// </summary>
public abstract class AttributeEditorBase
{
	#region Members

	private ValueChangedEventHandler valueChanged;
	private EventHandler refreshRequested;
	/// <summary>
	/// Set by RaiseValueChanged; the next RefreshIfNeeded then skips one refresh and clears the
	/// flag.
	/// </summary>
	private volatile bool pending;
	private Channel boundTarget;
	private AttributeGroup document;
	public Fraction parentNode;
	public bool autoSize;
	public bool isLocked;

	public static string defaultLabel = StringDecoder.DecryptString(-580170529);
	protected string label = defaultLabel;
	public float defaultValue = -1.0f;
	/// <summary>
	/// ValueRange items are searched in list order, and the first range that contains the index or
	/// value wins.
	/// </summary>
	public ArrayList segments = new ArrayList();
	private string caption = string.Empty;
	/// <summary>
	/// MarkDataReady sets this flag, and RefreshIfNeeded tests and clears it.
	/// </summary>
	protected LimeLight.LLDataStructure.DataReadyFlag dataReady = new LimeLight.LLDataStructure.DataReadyFlag();
	private Size size = new Size();
	public int sortOrder = 1;
	public int selectedIndex = -1;
	
	#endregion


	#region Methods

	public AttributeEditorBase() { }

	public abstract Control GetView();
	public abstract void ResetView();
	public abstract void RefreshView();
	public abstract int GetChannelCount();
	public abstract float GetValue();
	
	#endregion


	#region Events

	/// <summary>
	/// Synchronized locks on the instance, so these four subscription methods exclude each other on
	/// the same editor.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddValueChanged(ValueChangedEventHandler newHandler)
	{
		valueChanged += newHandler;
	}
	
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveValueChanged(ValueChangedEventHandler newHandler)
	{
		valueChanged -= newHandler;
	}
	
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddRefreshRequested(EventHandler newHandler)
	{
		refreshRequested += newHandler;
	}
	
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveRefreshRequested(EventHandler newHandler)
	{
		refreshRequested -= newHandler;
	}

	/// <summary>
	/// pending is set even when nobody is subscribed.
	/// </summary>
	protected void RaiseValueChanged(float value)
	{
		pending = true;
		if (valueChanged != null)
		{
			valueChanged(this, new ValueChangedEventArgs(value));
		}
	}

	protected void RaiseRefreshRequested()
	{
		if (refreshRequested != null)
		{
			refreshRequested(this, new EventArgs());
		}
	}
	
	#endregion
	
	
	#region Access

	public string GetLabel()
	{
		return label;
	}

	public void SetBoundTarget(Channel target)
	{
		boundTarget = target;
	}

	public Channel GetBoundTarget()
	{
		return boundTarget;
	}

	/// <summary>
	/// Requires SetDocument to have been called, since the channel is looked up through the group's
	/// parent show.
	/// </summary>
	public virtual Channel ResolveTarget()
	{
		return document.GetParentShow().FindAttribute(boundTarget);
	}

	public Channel ResolveTargetFor(LimeLight.LLDataStructure.Fixture fixture)
	{
		return document.GetParentShow().FindAttributeIn(boundTarget, fixture);
	}
	
	public virtual void SetDocument(AttributeGroup doc)
	{
		document = doc;
	}
	
	public virtual AttributeGroup GetDocument()
	{
		return document;
	}
	
	public virtual ValueRange GetFirstSegment()
	{
		if (segments.Count > 0)
		{
			return ((ValueRange)(segments[0]));
		}
		return null;
	}
	
	/// <summary>
	/// Returns -1 when no segment contains the index.
	/// </summary>
	public float GetValueForIndex(int index)
	{
		foreach (ValueRange r in segments)
		{
			if (r.ContainsInt(index))
			{
				return r.ToFloat(index);
			}
		}
		return -1;
	}

	public int GetIndexForValue(float value)
	{
		foreach (ValueRange r in segments)
		{
			if (r.ContainsFloat(value))
			{
				return r.ToInt(value);
			}
		}
		return -1;
	}

	/// <summary>
	/// Gives the position inside the matching segment: a start of 0, an end of 10 and a value of
	/// 2.5 give 0.25. A segment whose start equals its end divides by zero, giving NaN or infinity
	/// in float arithmetic.
	/// </summary>
	public float GetFractionAt(float value)
	{
		foreach (ValueRange r in segments)
		{
			if (r.ContainsFloat(value))
			{
				return (value - r.StartFloat) / (r.EndFloat - r.StartFloat);
			}
		}
		return -1;
	}

	public ValueRange FindSegmentAt(float value)
	{
		foreach (ValueRange r in segments)
		{
			if (r.ContainsFloat(value))
			{
				return r;
			}
		}
		return null;
	}
	
	public ValueRange FindSegmentForIndex(int index)
	{
		foreach (ValueRange r in segments)
		{
			if (r.ContainsInt(index))
			{
				return r;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the position of the segment in the list, not a value within it.
	/// </summary>
	public int IndexOfSegment(int index)
	{
		for (int i = 0; i < segments.Count; i++)
		{
			if (((ValueRange)segments[i]).ContainsInt(index))
			{
				return i;
			}
		}
		return -1;
	}
	
	public bool ContainsIndex(int index)
	{
		foreach (ValueRange r in segments)
		{
			if (r.ContainsInt(index))
			{
				return true;
			}
		}
		return false;
	}
	
	public bool ContainsValue(float value)
	{
		foreach (ValueRange r in segments)
		{
			if (r.ContainsFloat(value))
			{
				return true;
			}
		}
		return false;
	}

	#endregion

	
	#region Interface

	public virtual string GetCaption()
	{
		return caption;
	}
	
	public virtual void SetCaption(string newName)
	{
		caption = newName;
	}
	
	/// <summary>
	/// A refresh runs when data was marked ready or the channel mode is 0, unless a value change is
	/// pending. Because of short-circuiting, the mode is checked only when the flag was not set.
	/// pending is always cleared, even when the target or view is missing, but the data flag is
	/// then left set.
	/// </summary>
	public void RefreshIfNeeded()
	{
		if (ResolveTarget() != null && GetView() != null)
		{
			if (dataReady.TestAndClear() || ResolveTarget().GetChannelMode2() == 0)
			{
				if (!pending)
				{
					OnRefreshRequired();
				}
			}
		}
		pending = false;
	}

	public virtual void OnRefreshRequired() {}
	
	public void MarkDataReady()
	{
		dataReady.Set();
	}
	
	public void SetSize(Size newSize) 
	{
		size = newSize;
	}
	
	/// <summary>
	/// With autoSize the width is measured from the caption and the stored height is kept.
	/// </summary>
	public Size GetSize()
	{
		if (!autoSize)
		{
			return size;
		}
		else
		{
			return CalculateSize();
		}
	}

	/// <summary>
	/// Measures the caption with a graphics object from the main window and falls back to an
	/// 8-point sans-serif font when there is no view. The measured width is truncated to an int and
	/// is also written to the view's Width.
	/// </summary>
	private Size CalculateSize()
	{
		Size tmpSize = new Size(1, size.Height);
		using (Graphics gr = FormManager.GetMainWindow().CreateGraphics())
		{
			Font nFont;
			if (GetView() == null)
			{
				nFont = new Font(FontFamily.GenericSansSerif, 8);
			}
			else
			{
				nFont = GetView().Font;
			}
			tmpSize.Width = (int) gr.MeasureString(GetCaption().ToString(), nFont).Width;
			if (GetView() != null)
			{
				GetView().Width = tmpSize.Width;
			}
		}
		return tmpSize;
	}

	public void ClearPending()
	{
		pending = false;
	}

	#endregion
}

#endregion

#region ImageHolder

/// <summary>
/// Pairs an image with its file name and an optional memory stream. LoadImageFromStream requires
/// the stream to be set first, and Image.FromStream needs that stream to stay open for as long as
/// the image is used.
/// </summary>
internal sealed class ImageHolder
{
	#region Members

	private Image image;
	private string fileName;
	private System.IO.MemoryStream memStream;
	
	#endregion
	
	
	#region Methods
	
	public ImageHolder() {}
	
	#endregion
	
	
	#region Access
	
	public Image GetImage()
	{
		return image;
	}
	
	public void SetImage(Image img)
	{
		image = img;
	}
	
	public string GetFileName()
	{
		return fileName;
	}
	
	public void SetFileName(string imgName)
	{
		fileName = imgName;
	}
	
	public System.IO.MemoryStream GetImageStream()
	{
		return memStream;
	}

	public void SetImageStream(System.IO.MemoryStream stream)
	{
		memStream = stream;
	}

	/// <summary>
	/// Can be called repeatedly; the stream is closed once and the field is reset to null.
	/// </summary>
	public void CloseStream()
	{
		if (memStream != null)
		{
			memStream.Close();
			memStream = null;
		}
	}

	public void LoadImageFromStream()
	{
		image = Image.FromStream(memStream);
	}
	
	#endregion
}

#endregion

#region StatusEventArgs

/// <summary>
/// Carries three texts taken from the constructor; notes starts empty and can be set afterwards.
/// </summary>
public sealed class StatusEventArgs : EventArgs
{
	public string primaryText;
	public string secondaryText;
	public string detailText;
	public string notes = string.Empty;

	public StatusEventArgs(string primary, string secondary, string detail)
	{
		primaryText = primary;
		secondaryText = secondary;
		detailText = detail;
	}
}

#endregion
