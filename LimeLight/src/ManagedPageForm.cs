/*
 * A Windows Forms window shows a page of rows in an image grid. It has a toolbar with a page
 * selector and Apply and Save buttons, and a footer with lock and edit-mode toggles. The current
 * Fixture2 is set directly through SetDocument, resolved from a CueBinding in SetSource, or
 * replaced when the selector reports a qualifying selection. Drops, row double-clicks, Apply and
 * entering edit mode set the shared Dirty flag, which OnFormClosing reads to decide whether to
 * offer Save before closing. Save edits a clone in a state dialog and, on confirmation, calls the
 * ApplyChanges hook; subclasses react through virtual hooks such as OnRowActivated and
 * SetDirtyState.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using LimeLight;
using LimeLight.GUI;

public class ManagedPageForm : CustomFrameForm
{
	/// <summary>
	/// InsertSourceRow and RemoveRowAt edit this table by position, and no code in this class
	/// creates it, so it must be assigned before either is called.
	/// </summary>
	protected DataTable PageTable;
	protected Fixture2 Document;
	/// <summary>
	/// Stays null until SetSource runs; SetLocked forwards the lock state to it only when it is
	/// set.
	/// </summary>
	protected CueBinding DocumentHolder;
	protected double Zoom;
	/// <summary>
	/// Save replaces this with a fresh clone on each call, so after a confirmed save it holds the
	/// copy the dialog edited.
	/// </summary>
	protected Fixture2 BackupDocument;
	/// <summary>
	/// Raised after each click on the edit-mode bar has toggled the mode; subscribers are managed
	/// through AddModifiedHandler and RemoveModifiedHandler.
	/// </summary>
	EventHandler __AfterEditModeChange;

	// Dirty is set whenever the page is changed and cleared after it has been stored
	protected bool Dirty;
	/// <summary>
	/// Only clicks on the edit-mode bar flip this field; SetEditMode changes just the bar, so this
	/// field and IsEditMode2 can disagree.
	/// </summary>
	protected bool IsEditMode;
	protected IContainer Components;

	// Toolbar
	ImageToggleButton __ApplyButton;
	ImageToggleButton __SaveButton;
	ImageToggleButton __LockButton;
	protected ImageGridView PageGrid;
	System.Windows.Forms.Panel __ToolBarPanel;
	PageSelector __PageSelector;
	AutoFlowPanel __FooterPanel;
	StatusColourBar __EditModeBar;

	bool __ToolbarOn = true;
	bool __PromptOnClose = true;
	/// <summary>
	/// Starts true to match the lock button, which initialisation creates active and showing the
	/// locked caption.
	/// </summary>
	protected bool Locked = true;

	#region Init
	public ManagedPageForm()
		: base()
	{
		__InitializeComponent();

		__EditModeBar.AddClickHandler(new EventHandler(__EditModeBar_Clicked));
		// The lock button goes into the footer's item list before the edit bar, so controls added
		// later by AddFooterControl come after both.
		__FooterPanel.GetItems().AddItem(__LockButton);
		__FooterPanel.GetItems().AddItem(__EditModeBar);
		// The base SetDirtyState is empty, so this call only has an effect in subclasses that
		// override it.
		SetDirtyState(true);
	}

	public ManagedPageForm(string name) : this()
	{
		Text = name;
	}

	/// <summary>
	/// Synchronized locks on this form instance, so an add and a remove on different threads cannot
	/// lose a subscriber.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddModifiedHandler(EventHandler value)
	{
		__AfterEditModeChange += value;
	}

	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveModifiedHandler(EventHandler value)
	{
		__AfterEditModeChange -= value;
	}

	public virtual void SetDocument(Fixture2 value)
	{
		Document = value;
	}

	public virtual Fixture2 GetDocument()
	{
		return Document;
	}

	/// <summary>
	/// Overwrites Document with the resolved source, so a document given earlier through
	/// SetDocument is dropped.
	/// </summary>
	public virtual void SetSource(CueBinding value)
	{
		DocumentHolder = value;
		// A null value throws here, because the source is resolved immediately.
		Document = DocumentHolder.GetResolvedSource();
	}

	public virtual CueBinding GetSource()
	{
		return DocumentHolder;
	}

	#endregion

	#region Events

	protected override void OnResize(EventArgs e)
	{
		base.OnResize(e);
		// The guard covers resize calls that arrive before the selector exists; with a client
		// width of 932 and Left at 65, the selector becomes 866 wide and ends one pixel short of
		// the right edge.
		if(__PageSelector != null)
			__PageSelector.Width = GetClientSize().Width - __PageSelector.Left - 1;
	}

	public void SetPanelVisible(bool value)
	{
		// The flag is cached because the panel's own Visible reads false while the form is hidden,
		// and IsPanelVisible must report the requested value.
		__ToolbarOn = value;
		__ToolBarPanel.Visible = __ToolbarOn;
	}

	public bool IsPanelVisible()
	{
		return __ToolbarOn;
	}

	public bool GetPromptOnClose()
	{
		return __PromptOnClose;
	}

	public void SetPromptOnClose(bool value)
	{
		__PromptOnClose = value;
	}

	protected override void OnFormClosing(FormClosingEventArgs e)
	{
		// The prompt runs only when prompting is enabled, the page has unsaved changes and the
		// document's level is zero or below; otherwise the form closes without storing anything.
		if (Document != null && __PromptOnClose && Dirty && Document.GetLevel() <= 0d) {
			// If the stored setting holds a value other than Ask, Yes or No, the switch leaves
			// this at Yes and the save path runs.
			MessageDialog.MessageResult result = MessageDialog.MessageResult.Yes;
			// The stored answer is read per user and defaults to Ask, so the question is shown
			// until the user ticks Remember.
			DaigAction daigAction = (DaigAction)SettingsStore.GetEnum(StringDecoder.DecryptString(-580139231), typeof(DaigAction), DaigAction.Ask, StoreScope.User);
			switch(daigAction) {
				case DaigAction.Ask:
					// The answer is a set of flags, so Remember can come together with Yes or No,
					// and each part is tested separately by mask below.
					result = MessageDialog.ShowMessage(StringDecoder.DecryptString(-580139205), Text, StringDecoder.DecryptString(-580158109), StringDecoder.DecryptString(-580158103), StringDecoder.DecryptString(-580161352), StringDecoder.DecryptString(-580139281), MessageDialog.IconKind.Question);

					// A cancelled dialog leaves the stored answer untouched; any other answer
					// either records Yes or No, or resets the setting to Ask.
					if ((result & MessageDialog.MessageResult.Cancel) == 0) {
						// Remember the answer
						if ((result & MessageDialog.MessageResult.Remember) != 0) {
							SettingsStore.StoreSetting(StringDecoder.DecryptString(-580139231), (result & MessageDialog.MessageResult.Yes) != 0 ? DaigAction.Yes : DaigAction.No, StoreScope.User, AccessLevel.User);
						} else {
							SettingsStore.StoreSetting(StringDecoder.DecryptString(-580139231), DaigAction.Ask, StoreScope.User, AccessLevel.User);
						}
					}
					break;
				case DaigAction.Yes:
					result = MessageDialog.MessageResult.Yes;
					break;
				case DaigAction.No:
					result = MessageDialog.MessageResult.No;
					break;
			}

			// Yes goes through Save, and a declined or failed save keeps the form open; No closes
			// without storing, and only Cancel blocks closing otherwise.
			if ((result & MessageDialog.MessageResult.Yes) != 0) {
				// Save returns false when the dialog is not confirmed with Yes or when it catches
				// an InvalidOperationException, and either case keeps the form open.
				if(!Save())
					e.Cancel = true;
			} else if ((result & MessageDialog.MessageResult.Cancel) != 0) {
				e.Cancel = true;
			}
		}
		base.OnFormClosing(e); // Fires the FormClosing event
	}

	#endregion

	/// <summary>
	/// The base version always throws, so dropping a whole document works only in a subclass that
	/// overrides this.
	/// </summary>
	public virtual void InsertDocument(Fixture2 document, int dropIndex) {
		throw new LightingException(StringDecoder.DecryptString(-580139373));
	}

	protected void InsertSourceRow(CueBinding source, int insertIndex)
	{
		// DataRowCollection.InsertAt appends the row when insertIndex is past the last row and
		// throws when it is negative.
		DataRow NewRow = source.FindRow(PageTable);

		// Insert into the display
		PageTable.Rows.InsertAt(NewRow, insertIndex);
	}

	public void RemoveRowAt(int index)
	{
		// An index outside the current rows throws from DataRowCollection.RemoveAt.
		PageTable.Rows.RemoveAt(index);
	}

	void __LockButton_Clicked(object sender, EventArgs e)
	{
		// SetLocked is virtual, so an override runs before the button's active state and caption
		// are brought in line with Locked.
		SetLocked(!Locked);
		__LockButton.SetActiveState(Locked);

		if (Locked)
			__LockButton.Text = StringDecoder.DecryptString(-580178414);
		else
			__LockButton.Text = StringDecoder.DecryptString(-580139516);
	}

	void __ApplyButton_Clicked(object sender, EventArgs e)
	{
		// Apply marks the page changed while reporting a clean state to SetDirtyState, so a later
		// close still prompts.
		Dirty = true;
		SetDirtyState(false);
	}

	void __SaveButton_Clicked(object sender, EventArgs e)
	{
		Save();
	}

	/// <summary>
	/// Document must be non-null and implement IFreshCopyable; otherwise the clone step throws an
	/// exception that this method does not catch.
	/// </summary>
	bool Save()
	{
		try {
			StaticStateEditDialog2.SetModel(AppController.ActiveProject());
			// The state dialog edits a fresh copy, so the live document stays unchanged if the
			// dialog is not confirmed with Yes.
			BackupDocument = ((IFreshCopyable)Document).CloneToNew();
			DialogResult result = StaticStateEditDialog2.Show(BackupDocument);
			if (result == DialogResult.Yes) {
				// Dirty is cleared before ApplyChanges so an override that inspects it sees the
				// page as stored.
				Dirty = false;
				ApplyChanges();
				return true;
			} else
				return false;
		} catch (InvalidOperationException exception) {
			// The user sees an error box and the failure is logged; returning false makes a
			// pending close stay cancelled.
			MessageBox.Show(StringDecoder.DecryptString(-580139512), StringDecoder.DecryptString(-580139485), MessageBoxButtons.OK, MessageBoxIcon.Hand);
			AppController.Log(LogDetail.Normal, this, StringDecoder.DecryptString(-580139461), exception.Message);
			return false;
		}
	}

	virtual protected void SetDirtyState(bool value)
	{
	}

	/// <summary>
	/// The base hook only reselects Document in the page selector; overrides decide what to do with
	/// the edited copy in BackupDocument.
	/// </summary>
	virtual protected void ApplyChanges()
	{
		__PageSelector.SetSelectedItem(Document);
	}

	public virtual void SetLocked(bool value)
	{
		Locked = value;
		// The lock state is pushed to the holder only when a source has been set; before that it
		// is kept in Locked alone.
		if (DocumentHolder != null)
			DocumentHolder.SetEnabled(Locked);
	}

	public virtual bool IsLocked()
	{
		return Locked;
	}

	void __PageGrid_DragDrop(object sender, DragEventArgs e)
	{
		// Any drop counts as a change, even when the grid ends up adding nothing.
		Dirty = true;
		PageGrid.AddDroppedItem(e, Document);
	}

	void __PageGrid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
	{
		// A row index below zero is a header double-click and is not an activation.
		if (e.RowIndex >= 0) {
			Dirty = true;
			OnRowActivated(e.RowIndex);
		}
	}

	protected virtual void OnRowActivated(int index)
	{
	}

	protected virtual void OnRowHeaderClicked(int rowIndex)
	{
	}

	/// <summary>
	/// SetDocument is virtual, so an override also sees the document being cleared to null here.
	/// </summary>
	protected override void OnClosed(EventArgs e)
	{
		// Clearing the document before the base close handling keeps a closed form from holding
		// the page.
		SetDocument(null);
		base.OnClosed(e);
	}

	void __PageSelector_SelectedIndexChanged(object sender, EventArgs e)
	{
	}

	private void __PageGrid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
	{
		foreach (DataGridViewColumn Column in PageGrid.Columns)
		{
			// Sorting is switched off because rows are placed by insert index, and a sorted view
			// would no longer match the table order.
			Column.SortMode = DataGridViewColumnSortMode.NotSortable;
		}
	}

	void __EditModeBar_Clicked(object sender, EventArgs e)
	{
		IsEditMode = !IsEditMode;
		if (IsEditMode) {
			// Entering edit mode marks the page changed at once; leaving it does not clear the
			// flag.
			Dirty = true;
			__EditModeBar.SetState(StatusColourBar.StripState.On);
			PageGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
		} else {
			__EditModeBar.SetState(StatusColourBar.StripState.Off);
			PageGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
		}
		// The grid is editable only in edit mode, which matches the read-only, full-row state it
		// is given at initialisation.
		PageGrid.ReadOnly = !IsEditMode;

		// Subscribers are notified after the grid mode and read-only state have been updated.
		if (__AfterEditModeChange != null)
			__AfterEditModeChange(this, new EventArgs());
	}

	public void AddFooterControl(Control control, bool addSpacer) {
		// The spacer is added before the control, so it sits between the control and the previous
		// footer item.
		if (addSpacer)
			__FooterPanel.GetItems().AddItem(new PlaceholderHost());
		__FooterPanel.GetItems().Add(control);
	}

	protected void SetSelectorItems(ArrayList info)
	{
		__PageSelector.SetSearchDirectories(info);
	}

	protected ArrayList GetSelectorItems()
	{
		return __PageSelector.GetSearchDirectories();
	}

	protected void SetSelectorDocument(Fixture2 value)
	{
		__PageSelector.SetSelectedItem(value);
	}

	protected Fixture2 GetSelectorDocument()
	{
		return __PageSelector.GetSelectedItem();
	}

	/// <summary>
	/// Only the bar's colour changes here: IsEditMode, the grid's selection mode and ReadOnly keep
	/// their values, and no event is raised.
	/// </summary>
	protected void SetEditMode(bool value)
	{
		__EditModeBar.SetState(value ? StatusColourBar.StripState.On : StatusColourBar.StripState.Off);
	}

	protected bool IsEditMode2()
	{
		return __EditModeBar.GetState() == StatusColourBar.StripState.On;
	}

	protected override void Dispose(bool disposing)
	{
		// Owned components are disposed only on an explicit Dispose call, not when a finalizer
		// runs.
		if (disposing && Components != null) {
			Components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// PageGrid is added to Controls first, so it is docked last and fills whatever space the top
	/// toolbar and bottom footer leave. The selector handler replaces Document only when an item is
	/// selected and e.Selection is 0, and then shows the current document's display name as the
	/// typed text. Columns are also made unsortable as they are added, which covers columns added
	/// outside a data-binding pass.
	/// </summary>
	private void __InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(ManagedPageForm));
		DataGridViewCellStyle DataGridViewCellStyle = new DataGridViewCellStyle();
		DataGridViewCellStyle DataGridViewCellStyle2 = new DataGridViewCellStyle();
		DataGridViewCellStyle DataGridViewCellStyle3 = new DataGridViewCellStyle();
		this.__PageSelector = new PageSelector();
		this.__ApplyButton = new ImageToggleButton();
		this.__SaveButton = new ImageToggleButton();
		this.__LockButton = new ImageToggleButton();
		this.PageGrid = new ImageGridView();
		this.__FooterPanel = new AutoFlowPanel();
		this.__EditModeBar = new StatusColourBar();
		this.__ToolBarPanel = new System.Windows.Forms.Panel();
		((System.ComponentModel.ISupportInitialize)(this.PageGrid)).BeginInit();
		this.__FooterPanel.SuspendLayout();
		this.__ToolBarPanel.SuspendLayout();
		this.SuspendLayout();
		// 
		// __PageSelector
		// 
		this.__PageSelector.SetAssemaly(null);
		this.__PageSelector.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
		this.__PageSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.__PageSelector.ForeColor = System.Drawing.Color.FromArgb(127, 127, 127);
		this.__PageSelector.FormattingEnabled = true;
		this.__PageSelector.SetSearchDirectories(null);
		this.__PageSelector.Location = new System.Drawing.Point(65, 4);
		this.__PageSelector.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
		this.__PageSelector.Name = StringDecoder.DecryptString(-580139637);
		this.__PageSelector.SetSelectedItem(null);
		this.__PageSelector.Size = new System.Drawing.Size(264, 23);
		this.__PageSelector.TabIndex = 1;
		this.__PageSelector.AddItemSelectedEventHandler(new SelectionEventHandler2((object sender, SelectionEventArgs2 e) => {
			if (__PageSelector.GetSelectedItem() != null && e.Selection == 0)
				SetDocument(__PageSelector.GetSelectedItem());
			if (GetDocument() != null)
				__PageSelector.SetTypedText(GetDocument().GetDisplayName());
		}));
		this.__PageSelector.SelectedIndexChanged += new System.EventHandler(this.__PageSelector_SelectedIndexChanged);
		// 
		// __ApplyButton
		// 
		this.__ApplyButton.BackColor = System.Drawing.Color.Transparent;
		this.__ApplyButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
		this.__ApplyButton.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject(StringDecoder.DecryptString(-580133605)));
		this.__ApplyButton.SetFocusOnClick(true);
		this.__ApplyButton.ForeColor = System.Drawing.Color.Transparent;
		this.__ApplyButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.__ApplyButton.SetSourceName(string.Empty);
		this.__ApplyButton.SetImage((System.Drawing.Image)resources.GetObject(StringDecoder.DecryptString(-580139624)));
		this.__ApplyButton.SetTransparencyKey(System.Drawing.Color.Black);
		this.__ApplyButton.Location = new System.Drawing.Point(1, 0);
		this.__ApplyButton.Margin = new System.Windows.Forms.Padding(1, 1, 0, 1);
		this.__ApplyButton.Name = StringDecoder.DecryptString(-580133573);
		this.__ApplyButton.SetExternalToolTip(null);
		this.__ApplyButton.Size = new System.Drawing.Size(30, 30);
		this.__ApplyButton.TabIndex = 7;
		this.__ApplyButton.Text = StringDecoder.DecryptString(-580139595);
		this.__ApplyButton.SetImageLayout(ImageLabel.ImageLayout2.Stretch);
		this.__ApplyButton.AddClickHandler(new System.EventHandler(this.__ApplyButton_Clicked));
		// 
		// __SaveButton
		// 
		this.__SaveButton.BackColor = System.Drawing.Color.Transparent;
		this.__SaveButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 24, 26));
		this.__SaveButton.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject(StringDecoder.DecryptString(-580183416)));
		this.__SaveButton.SetFocusOnClick(true);
		this.__SaveButton.ForeColor = System.Drawing.Color.Transparent;
		this.__SaveButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.__SaveButton.SetSourceName(string.Empty);
		this.__SaveButton.SetImage((System.Drawing.Image)resources.GetObject(StringDecoder.DecryptString(-580139589)));
		this.__SaveButton.SetTransparencyKey(System.Drawing.Color.Black);
		this.__SaveButton.Location = new System.Drawing.Point(32, 0);
		this.__SaveButton.Margin = new System.Windows.Forms.Padding(1, 1, 0, 1);
		this.__SaveButton.Name = StringDecoder.DecryptString(-580162943);
		this.__SaveButton.SetExternalToolTip(null);
		this.__SaveButton.Size = new System.Drawing.Size(30, 30);
		this.__SaveButton.TabIndex = 8;
		this.__SaveButton.Text = StringDecoder.DecryptString(-580162925);
		this.__SaveButton.SetImageLayout(ImageLabel.ImageLayout2.Stretch);
		this.__SaveButton.AddClickHandler(new System.EventHandler(this.__SaveButton_Clicked));
		// 
		// __LockButton
		// 
		this.__LockButton.BackColor = System.Drawing.Color.Transparent;
		this.__LockButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
		this.__LockButton.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject(StringDecoder.DecryptString(-580139689)));
		this.__LockButton.SetFocusOnClick(true);
		this.__LockButton.ForeColor = System.Drawing.Color.Transparent;
		this.__LockButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.__LockButton.SetSourceName(string.Empty);
		this.__LockButton.SetActiveState(true);
		this.__LockButton.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.__LockButton.Location = new System.Drawing.Point(6, 0);
		this.__LockButton.Name = StringDecoder.DecryptString(-580139658);
		this.__LockButton.SetExternalToolTip(null);
		this.__LockButton.Size = new System.Drawing.Size(98, 38);
		this.__LockButton.TabIndex = 11;
		this.__LockButton.Text = StringDecoder.DecryptString(-580178414);
		this.__LockButton.AddClickHandler(new System.EventHandler(this.__LockButton_Clicked));
		// 
		// PageGrid
		// 
		this.PageGrid.SetDragEnabled(true);
		this.PageGrid.AllowDrop = true;
		this.PageGrid.AllowUserToAddRows = false;
		this.PageGrid.AllowUserToResizeRows = false;
		DataGridViewCellStyle.BackColor = System.Drawing.Color.White;
		DataGridViewCellStyle.SelectionBackColor = System.Drawing.Color.FromArgb(40, 79, 63);
		DataGridViewCellStyle.SelectionForeColor = System.Drawing.Color.FromArgb(204, 255, 196);
		this.PageGrid.AlternatingRowsDefaultCellStyle = DataGridViewCellStyle;
		this.PageGrid.SetColorScheme(ImageGridView.ColorScheme.Green);
		this.PageGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.PageGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
		this.PageGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		this.PageGrid.Dock = System.Windows.Forms.DockStyle.Fill;
		this.PageGrid.SetImageList(null);
		this.PageGrid.Location = new System.Drawing.Point(0, 31);
		this.PageGrid.Name = StringDecoder.DecryptString(-580139656);
		this.PageGrid.ReadOnly = true;
		this.PageGrid.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
		DataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
		DataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(204, 255, 196);
		DataGridViewCellStyle2.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580160540), 9F);
		DataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
		DataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
		DataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
		DataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
		this.PageGrid.RowHeadersDefaultCellStyle = DataGridViewCellStyle2;
		DataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(204, 255, 196);
		DataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(40, 79, 63);
		DataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.FromArgb(204, 255, 196);
		this.PageGrid.RowsDefaultCellStyle = DataGridViewCellStyle3;
		this.PageGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
		this.PageGrid.Size = new System.Drawing.Size(932, 853);
		this.PageGrid.TabIndex = 12;
		this.PageGrid.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.__PageGrid_CellDoubleClick);
		this.PageGrid.AddDragDropHandler(new System.Windows.Forms.DragEventHandler(this.__PageGrid_DragDrop));
		this.PageGrid.AddItemDroppedHandler(new ObjectIndexEventHandler((object sender, ObjectIndexEventArgs e) => { Dirty = true; }));
		this.PageGrid.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.__PageGrid_DataBindingComplete);
		this.PageGrid.RowHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler((object sender, DataGridViewCellMouseEventArgs e) => { OnRowHeaderClicked(e.RowIndex); });
		this.PageGrid.ColumnAdded += new System.Windows.Forms.DataGridViewColumnEventHandler((object sender, DataGridViewColumnEventArgs e) => {e.Column.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;});
		// 
		// __FooterPanel
		// 
		this.__FooterPanel.SetBottomMargin(3);
		this.__FooterPanel.Controls.Add(this.__EditModeBar);
		this.__FooterPanel.Controls.Add(this.__LockButton);
		this.__FooterPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
		this.__FooterPanel.SetLeftMargin(1);
		this.__FooterPanel.Location = new System.Drawing.Point(0, 884);
		this.__FooterPanel.Name = StringDecoder.DecryptString(-580139767);
		this.__FooterPanel.Size = new System.Drawing.Size(932, 44);
		this.__FooterPanel.TabIndex = 14;
		// 
		// __EditModeBar
		// 
		this.__EditModeBar.BackColor = System.Drawing.Color.Transparent;
		this.__EditModeBar.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
		this.__EditModeBar.SetRelativeTextArea((System.Drawing.RectangleF)resources.GetObject(StringDecoder.DecryptString(-580139752)));
		this.__EditModeBar.SetActive(false);
		this.__EditModeBar.SetFocusOnClick(true);
		this.__EditModeBar.ForeColor = System.Drawing.Color.Transparent;
		this.__EditModeBar.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.__EditModeBar.SetSourceName(string.Empty);
		this.__EditModeBar.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.__EditModeBar.SetStripColour(System.Drawing.Color.Lime);
		this.__EditModeBar.SetState(StatusColourBar.StripState.Off);
		this.__EditModeBar.Location = new System.Drawing.Point(110, 0);
		this.__EditModeBar.Name = StringDecoder.DecryptString(-580139837);
		this.__EditModeBar.SetExternalToolTip(null);
		this.__EditModeBar.Size = new System.Drawing.Size(98, 38);
		this.__EditModeBar.TabIndex = 16;
		this.__EditModeBar.Text = StringDecoder.DecryptString(-580139823);
		// 
		// __ToolBarPanel
		// 
		this.__ToolBarPanel.AutoSize = true;
		this.__ToolBarPanel.Controls.Add(this.__ApplyButton);
		this.__ToolBarPanel.Controls.Add(this.__PageSelector);
		this.__ToolBarPanel.Controls.Add(this.__SaveButton);
		this.__ToolBarPanel.Dock = System.Windows.Forms.DockStyle.Top;
		this.__ToolBarPanel.Location = new System.Drawing.Point(0, 0);
		this.__ToolBarPanel.Margin = new System.Windows.Forms.Padding(0);
		this.__ToolBarPanel.Name = StringDecoder.DecryptString(-580128288);
		this.__ToolBarPanel.Size = new System.Drawing.Size(932, 31);
		this.__ToolBarPanel.TabIndex = 15;
		// 
		// ManagedPageForm
		// 
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.SetClientSize(new System.Drawing.Size(932, 928));
		this.Controls.Add(this.PageGrid);
		this.Controls.Add(this.__FooterPanel);
		this.Controls.Add(this.__ToolBarPanel);
		this.Name = StringDecoder.DecryptString(-580139807);
		this.SetRestoredSize(new System.Drawing.Size(936, 952));
		this.Text = StringDecoder.DecryptString(-580139782);
		((System.ComponentModel.ISupportInitialize)(this.PageGrid)).EndInit();
		this.__FooterPanel.ResumeLayout(false);
		this.__ToolBarPanel.ResumeLayout(false);
		this.ResumeLayout(false);
		this.PerformLayout();

	}
}


/// <summary>
/// The changed AttributeEditorBase is carried in the public field Change, which the constructor
/// sets once.
/// </summary>
public sealed class ChangeEventArgs : System.EventArgs
{
	public AttributeEditorBase Change;
	public ChangeEventArgs(AttributeEditorBase change)
	{
		Change = change;
	}
}
