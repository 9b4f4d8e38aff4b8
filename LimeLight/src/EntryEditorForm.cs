/*
 * Edits a store of entries loaded from an XML path. The group list shows each distinct Pattern.
 * Picking a group fills the title list from PeekRange, and picking a title loads that entry into
 * the fields through ShowEntry. Edits are written back to the held _entry by ApplyFields, after
 * which the store is re-sorted and the lists rebuilt; when auto-save is ticked, the editing
 * commands end with SaveFile. A key list from AppController.Cache supplies preset values for the
 * four optional fields, whose three-state scheme lives in _states and is drawn by
 * SetControlStates, with _ignore additionally locking Group.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

public sealed class EntryEditorForm : CustomFrameForm
{
	/// <summary>
	/// Each field is in one of three states. Editable: the box is ticked and locked and the field
	/// is open. Inherited: the box is unticked and open and the field is locked. Overridden: the
	/// box and the field are both open.
	/// </summary>
	private enum ControlState
	{
		Editable,
		Inherited,
		Overridden
	}

	/// <summary>
	/// Each flag is a single bit so that StateIndex can map it to a slot in _states. All combines
	/// the four bits.
	/// </summary>
	[Flags]
	private enum ControlFlag
	{
		Category = 1,
		Group = 2,
		SortOrder = 4,
		Note = 8,
		All = 15
	}

	/// <summary>
	/// Stays null until LoadFile succeeds. RefreshGroups, RefreshTitles and SaveFile return early
	/// while it is null.
	/// </summary>
	private EntryStore					_hornet;
	/// <summary>
	/// The entry shown in the fields. ShowEntry sets it, to null when the lookup finds nothing,
	/// CmdUpdate_Click does nothing while it is null, and ApplyFields writes into it.
	/// </summary>
	private Entry						_entry;
	/// <summary>
	/// Key list taken from AppController.Cache in the constructor and read by RefreshClipList and
	/// UpdateKeyIcon.
	/// </summary>
	private AttributeKeys				_jokeManager;
	/// <summary>
	/// The key last chosen in cboClips. The apply boxes read it to restore a field's inherited
	/// value when they are unticked.
	/// </summary>
	private ClipInfo					_clipInfo;
	private string						_hornetFile;
	/// <summary>
	/// The search text seen by the previous TextChanged, compared with the new text to choose
	/// between narrowing the list and rebuilding it.
	/// </summary>
	private string						_lastSearch = string.Empty;
	/// <summary>
	/// This is indexed by StateIndex, so Category, Group, SortOrder and Note use slots 0 to 3.
	/// </summary>
	private ControlState[]				_states = new ControlState[ 5 ];

	/// <summary>
	/// When true, the Group controls are kept unticked and disabled whatever state is requested,
	/// but _states still records that state.
	/// </summary>
	private bool						_ignore = true;
	private ListBox listGroups;
	private ListBox listTitles;
	private TextBox txtHornet;
	private Label lblGroups;
	private Label lblTitles;
	private TextBox txtTitle;
	private Label lblTitle;
	private Label lblArtist;
	private Label lblAlbum;
	private TextBox txtAlbum;
	private TextBox txtSortOrder;
	private OwnerDrawComboBox cboNote;
	private Label lblYear;
	private TextBox txtYear;
	private Label lblTempo;
	private TextBox txtFilePath;
	private ImageToggleButton cmdLoad;
	private ImageToggleButton cmdMergeGroups;
	private ImageToggleButton cmdUpdate;
	private ImageToggleButton cmdAdd;
	private ImageToggleButton cmdDeleteTitles;
	private ImageToggleButton cmdDeleteGroups;
	private ImageToggleButton cmdSave;
	private TextBox txtSearch;
	private ImageToggleButton cmdClearSearch;
	private PictureBox picCover;
	private Label lblCover;
	private Label lblBeat;
	private OwnerDrawComboBox cboCategory;
	private OwnerDrawComboBox cboClips;
	private CheckBox chkCategoryApply;
	private CheckBox chkGroupApply;
	private CheckBox chkSortOrderApply;
	private CheckBox chkNoteApply;
	private CheckBox chkAutoSave;
	private ImageToggleButton cmdLoadBackup;
	private Label lblCount;

		/// <summary>
		/// Required designer variable.
		/// </summary>
	private System.ComponentModel.IContainer components = null;

	public EntryEditorForm()
	{
		// This must run first, because the lines below use controls it creates.
		InitializeComponent();

		// Index 0 is the "no note" entry that ApplyFields stores as empty.
		cboNote.SelectedIndex = 0;

		// This is only the default. LoadFile and SaveFile read txtFilePath.Text at click time, so
		// the user can point them elsewhere.
		txtFilePath.Text = System.Windows.Forms.Application.StartupPath + @"\" + "HornetNest.xml";
		// This is the path of the backup file, used both by SaveFile and by the load-backup
		// button.
		_hornetFile = System.Windows.Forms.Application.StartupPath + @"\" + "Song_List.xml";
		_jokeManager = AppController.Cache;
	}

	/// <summary>
	/// Every category change forces the Group state to Overridden, so _states records Overridden
	/// even while _ignore keeps the Group controls locked.
	/// </summary>
	private void CboCategory_SelectedIndexChanged( object sender, System.EventArgs e )
	{
		string category = cboCategory.GetTypedText();

		// Only these three categories unlock the Group field. Any other category, including a null
		// one, locks it again.
		if( category != null &&
			( category == StringDecoder.DecryptString( -580159963 ) ||
			  category == StringDecoder.DecryptString( -580164182 ) ||
			  category == StringDecoder.DecryptString( -580164165 ) ) )
		{
			_ignore = false;
		}
		else
		{
			_ignore = true;
		}

		// This runs after _ignore is set, because SetControlStates reads _ignore to decide whether
		// the Group controls may be enabled.
		SetControlStates( ControlFlag.Group, ControlState.Overridden );
	}

	private void CmdLoad_Click( object sender, System.EventArgs e )
	{
		LoadFile( txtFilePath.Text );
	}

	/// <summary>
	/// Shared by the load and load-backup buttons; only the path differs.
	/// </summary>
	private void LoadFile( string path )
	{
		FileInfo file = new FileInfo( path );

		// A missing file leaves the current store loaded.
		if( !file.Exists )
		{
			MessageBox.Show( this, StringDecoder.DecryptString( -580164276 ), StringDecoder.DecryptString( -580164248 ), MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
			return;
		}

		// The new store replaces the one the form held, and the group list is rebuilt with the
		// current search text applied.
		_hornet = new EntryStore( file.FullName );
		RefreshGroups();
	}

	private void CmdSave_Click( object sender, System.EventArgs e )
	{
		SaveFile( true );
	}

	/// <summary>
	/// confirm is true from the Save button and false from the auto-save paths. With no store
	/// loaded, nothing is written.
	/// </summary>
	private void SaveFile( bool confirm )
	{
		if( _hornet == null )
		{
			return;
		}

		// The target comes from the text box at save time, not from the path last loaded, so after
		// loading the backup a save still writes to this path.
		FileInfo file = new FileInfo( txtFilePath.Text );
		FileInfo backup = new FileInfo( _hornetFile );

		// When asked to confirm, the user's answer is the only guard and no backup is made.
		// Without confirmation, as with auto-save, the existing file is first copied over the
		// backup, replacing any earlier backup.
		if( file.Exists && confirm )
		{
			DialogResult result = MessageBox.Show( StringDecoder.DecryptString( -580164228 ), StringDecoder.DecryptString( -580158364 ), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation );
			if( result == DialogResult.No )
			{
				return;
			}
		}
		else if( file.Exists )
		{
			// The overwrite flag lets the copy replace an existing backup instead of throwing.
			file.CopyTo( backup.FullName, true );
		}

		_hornet.SaveTo( file.FullName );
	}

	/// <summary>
	/// Keys are matched by case-insensitive prefix. Empty text lists every key.
	/// </summary>
	private void RefreshClipList()
	{
		// Lowercased here and for each key below, so for example "Ab" matches a key "abc".
		string key = txtAlbum.Text.ToLower();
		bool showAll = false;

		if( key == string.Empty )
		{
			showAll = true;
		}

		cboClips.Items.Clear();

		if( _jokeManager == null )
		{
			return;
		}

		// Without a key list the combo stays empty.
		foreach( ClipInfo info in _jokeManager.GetEntries() )
		{
			if( showAll || info.key.ToLower().StartsWith( key ) )
			{
				cboClips.Items.Add( info );
			}
		}
	}

	/// <summary>
	/// Both lists are rebuilt from scratch. The title list is filled again only when a group
	/// selection changes. Groups keep store order; with terms, a Pattern is kept if its lowercase
	/// form contains any term, so a search "rock &amp; jazz" keeps "Jazz Hits".
	/// </summary>
	private void RefreshGroups()
	{
		string search = txtSearch.Text.ToLower();
		string[] terms = null;

		if( search != string.Empty )
		{
			terms = SplitSearchTerms( search );
		}

		listGroups.Items.Clear();
		listTitles.Items.Clear();

		// With nothing loaded, both lists stay empty.
		if( _hornet == null )
		{
			return;
		}

		foreach( Entry entry in _hornet.GetEntries() )
		{
			// A folder is listed once, however many entries it holds.
			if( listGroups.Items.Contains( entry.Pattern ) == false )
			{
				if( terms == null )
				{
					listGroups.Items.Add( entry.Pattern );
				}
				else
				{
					foreach( string term in terms )
					{
						if( entry.Pattern.ToLower().Contains( term ) )
						{
							listGroups.Items.Add( entry.Pattern );
							break;
						}
					}
				}
			}
		}

		// Clearing the list also cleared the selection, so the label shows only the total here.
		UpdateCount();
	}

	/// <summary>
	/// Lists the Name of each entry PeekRange returns for the folder, in that order, and leaves the
	/// group list and the fields as they are.
	/// </summary>
	private void RefreshTitles( string folder )
	{
		listTitles.Items.Clear();

		if( _hornet == null )
		{
			return;
		}

		ArrayList entries = _hornet.PeekRange( folder );
		foreach( Entry entry in entries )
		{
			listTitles.Items.Add( entry.Name );
		}
	}

	private void ClearDataFields()
	{
		txtHornet.Text = String.Empty;
		txtTitle.Text = String.Empty;
		// Setting this to empty raises TextChanged when it held text, which refills the key list
		// with every key and clears the icon.
		txtAlbum.Text = String.Empty;
		cboCategory.SetTypedText( String.Empty );
		txtYear.Text = String.Empty;
		txtSortOrder.Text = String.Empty;
		cboNote.SelectedIndex = 0;
		// The Group field is locked again until a qualifying category is chosen.
		_ignore = true;
		// Group stays locked here despite Editable, because _ignore was just set.
		SetControlStates( ControlFlag.All , ControlState.Editable );
	}

	private void ShowEntry( string folder, string title )
	{
		ClearDataFields();

		Entry entry = _hornet.Lookup( folder, title, EntryStore.EntryFilter.Exact );
		_entry = entry;

		// If no entry matches, the fields stay cleared and _entry becomes null.
		if( entry != null )
		{
			txtHornet.Text = entry.Pattern;
			txtTitle.Text = entry.Name;
			txtAlbum.Text = entry.Template;
			cboCategory.SetTypedText( entry.Category );
			txtYear.Text = entry.Group;
			txtSortOrder.Text = entry.Description;
			cboNote.SetTypedText( entry.Alias );
			SetControlStates( ControlFlag.All, ControlState.Editable );
			// If the entry's key is empty, txtAlbum keeps the empty text from ClearDataFields and
			// raises no TextChanged, so these two are called directly.
			RefreshClipList();
			UpdateKeyIcon();
		}
	}

	/// <summary>
	/// The icon shows whether the typed key exists in the key list. Empty text clears the icon.
	/// </summary>
	private void UpdateKeyIcon()
	{
		if( txtAlbum.Text == string.Empty )
		{
			picCover.Image = null;
			return;
		}

		// The lookup uses the exact typed text. The icon is picked by name from the main window's
		// image list.
		if( _jokeManager.FindEntry( txtAlbum.Text ) != null )
		{
			picCover.Image = FormManager.GetMainWindow().getIconList().Images[ StringDecoder.DecryptString( -580164314 ) ];
			return;
		}

		picCover.Image = FormManager.GetMainWindow().getIconList().Images[ StringDecoder.DecryptString( -580164307 ) ];
	}

	/// <summary>
	/// The list allows multiple selection. SelectedItem is checked first, and the first selected
	/// item is the fallback. An empty string means nothing is selected.
	/// </summary>
	private string GetSelectedGroup()
	{
		string folder = string.Empty;

		if( listGroups.SelectedItem != null )
		{
			folder = listGroups.SelectedItem.ToString();
		}
		else if( listGroups.SelectedItems != null && listGroups.SelectedItems.Count > 0 )
		{
			folder = listGroups.SelectedItems[ 0 ].ToString();
		}

		return folder;
	}

	/// <summary>
	/// Follows the same rules as GetSelectedGroup, applied to the title list.
	/// </summary>
	private string GetSelectedTitle()
	{
		string title = string.Empty;

		if( listTitles.SelectedItem != null )
		{
			title = listTitles.SelectedItem.ToString();
		}
		else if( listTitles.SelectedItems != null && listTitles.SelectedItems.Count > 0 )
		{
			title = listTitles.SelectedItems[ 0 ].ToString();
		}

		return title;
	}

	private void ListGroups_SelectedIndexChanged( object sender, System.EventArgs e )
	{
		string folder = GetSelectedGroup();

		// With no group selected, the title list is left unchanged.
		if( folder != string.Empty )
		{
			RefreshTitles( folder );
		}

		// Runs even when no group is selected, so the label drops the position and shows only the
		// total.
		UpdateCount();
	}

	private void ListTitles_SelectedIndexChanged( object sender, System.EventArgs e )
	{
		string folder = GetSelectedGroup();
		string title = GetSelectedTitle();

		// The lookup needs both a group and a title. With several selected, the first of each is
		// used.
		if( folder != string.Empty && title != string.Empty )
		{
			ShowEntry( folder, title );
		}
	}

	/// <summary>
	/// The store is sorted and deduplicated before the lists are rebuilt. The selection is then
	/// restored from _entry's new folder and title, so it follows a renamed entry.
	/// </summary>
	private void CmdUpdate_Click( object sender, System.EventArgs e )
	{
		if( _entry == null )
		{
			return;
		}

		// This must run before Sort and RemoveDuplicates so they work on the edited values.
		ApplyFields();
		_hornet.Sort();
		_hornet.RemoveDuplicates();
		RefreshGroups();
		// When the item is found, setting the selection raises SelectedIndexChanged, which refills
		// the titles; selecting the title then reloads the entry through ShowEntry.
		listGroups.SelectedItem = _entry.Pattern;
		listTitles.SelectedItem = _entry.Name;

		if( chkAutoSave.Checked )
		{
			SaveFile( false );
		}
	}

	/// <summary>
	/// A field left Inherited is stored as empty, not as the value shown on screen.
	/// </summary>
	private void ApplyFields()
	{
		// These three fields have no apply state and are always copied from the screen.
		_entry.Pattern = txtHornet.Text;
		_entry.Name = txtTitle.Text;
		_entry.Template = txtAlbum.Text;

		if( _states[ StateIndex( ControlFlag.Category ) ] != ControlState.Inherited )
		{
			_entry.Category = cboCategory.GetTypedText();
		}
		else
		{
			_entry.Category = string.Empty;
		}

		if( _states[ StateIndex( ControlFlag.Group ) ] != ControlState.Inherited )
		{
			_entry.Group = txtYear.Text;
		}
		else
		{
			_entry.Group = string.Empty;
		}

		if( _states[ StateIndex( ControlFlag.SortOrder ) ] != ControlState.Inherited )
		{
			_entry.Description = txtSortOrder.Text;
		}
		else
		{
			_entry.Description = string.Empty;
		}

		// Note index 0 is treated as no note, so it is stored as empty.
		if( cboNote.SelectedIndex == 0 || _states[ StateIndex( ControlFlag.Note ) ] == ControlState.Inherited )
		{
			_entry.Alias = string.Empty;
			return;
		}

		_entry.Alias = cboNote.GetTypedText();
	}

	/// <summary>
	/// The list is narrowed in place only when the new text extends the previous text without
	/// adding a separator, since narrowing can only remove groups. Any other change rebuilds the
	/// list from the store.
	/// </summary>
	private void TxtSearch_TextChanged( object sender, System.EventArgs e )
	{
		// Covers a TextChanged that leaves the text equal to the last handled value.
		if( txtSearch.Text == _lastSearch )
		{
			return;
		}

		if( txtSearch.Text == string.Empty )
		{
			RefreshGroups();
			_lastSearch = string.Empty;
			return;
		}

		// An empty _lastSearch is a prefix of every string, so the first typed text always takes
		// the narrowing path.
		bool extendsLast = txtSearch.Text.StartsWith( _lastSearch );

		// Text that no longer extends the last search, as from "rock" to "roc", may bring back
		// groups that were dropped, so the list is rebuilt.
		if( _lastSearch != string.Empty && !extendsLast )
		{
			RefreshGroups();
		}
		else if( extendsLast && _lastSearch.Length < txtSearch.Text.Length &&
				 txtSearch.Text.Substring( _lastSearch.Length ).Contains( StringDecoder.DecryptString( -580164386 ) ) )
		{
			RefreshGroups();
		}
		else
		{
			FilterGroups( txtSearch.Text );
		}

		// This is updated after every branch except the early returns, so the next change is
		// compared with this text.
		_lastSearch = txtSearch.Text;
	}

	/// <summary>
	/// Works only on the groups already listed, so it can drop groups but never bring one back.
	/// Matches are collected in a first pass and removed in a second, so removal never disturbs the
	/// matching loop.
	/// </summary>
	private void FilterGroups( string search )
	{
		string[] terms = SplitSearchTerms( search );
		ArrayList matches = new ArrayList();

		for( int i = 0; i < listGroups.Items.Count; i++ )
		{
			object item = listGroups.Items[ i ];
			foreach( string term in terms )
			{
				if( item.ToString().ToLower().Contains( term ) )
				{
					matches.Add( listGroups.Items[ i ] );
					break;
				}
			}
		}

		// After RemoveAt the next item shifts into slot i, so i is stepped back to check that slot
		// again.
		for( int i = 0; i < listGroups.Items.Count; i++ )
		{
			object item = listGroups.Items[ i ];
			if( !matches.Contains( item ) )
			{
				listGroups.Items.RemoveAt( i );
				i--;
			}
		}
	}

	/// <summary>
	/// Terms are split on '&amp;' and trimmed, and a group matches if it contains any one of them.
	/// For example, "rock &amp; jazz" gives "rock" and "jazz". A term left empty, as in "rock
	/// &amp;", matches every group.
	/// </summary>
	private string[] SplitSearchTerms( string search )
	{
		string[] terms = search.ToLower().Split( new char[] { '&' } );

		for( int i = 0; i < terms.Length; i++ )
		{
			terms[ i ] = terms[ i ].Trim();
		}

		return terms;
	}

	private void CmdClearSearch_Click( object sender, System.EventArgs e )
	{
		txtSearch.Text = string.Empty;
	}

	private void TxtAlbum_TextChanged( object sender, System.EventArgs e )
	{
		RefreshClipList();
		UpdateKeyIcon();
	}

	/// <summary>
	/// Applies one state to every field whose bit is set in flags, updating its box, its field and
	/// its _states slot together. Category and Note also switch background colour; SortOrder and
	/// Group change only Enabled.
	/// </summary>
	private void SetControlStates( ControlFlag flags, ControlState state )
	{
		// These starting values survive only if state is none of the three cases below.
		CheckState checkState = CheckState.Indeterminate;
		bool checkDisabled = true;
		bool fieldDisabled = true;

		switch( state )
		{
			case ControlState.Editable:
				checkState = CheckState.Checked;
				checkDisabled = true;
				fieldDisabled = false;
				break;
			case ControlState.Inherited:
				checkState = CheckState.Unchecked;
				checkDisabled = false;
				fieldDisabled = true;
				break;
			case ControlState.Overridden:
				checkState = CheckState.Checked;
				checkDisabled = false;
				fieldDisabled = false;
				break;
		}

		if( ( flags & ControlFlag.Category ) != 0 )
		{
			chkCategoryApply.CheckState = checkState;
			chkCategoryApply.Enabled = !checkDisabled;
			cboCategory.Enabled = !fieldDisabled;
			cboCategory.BackColor = fieldDisabled ? SystemColors.Control : SystemColors.Window;
			_states[ StateIndex( ControlFlag.Category ) ] = state;
		}

		// In the locked branch _states still takes the requested state, so ApplyFields may store
		// txtYear's text even though the field is disabled.
		if( ( flags & ControlFlag.Group ) != 0 )
		{
			if( !_ignore )
			{
				chkGroupApply.CheckState = checkState;
				chkGroupApply.Enabled = !checkDisabled;
				txtYear.Enabled = !fieldDisabled;
			}
			else
			{
				chkGroupApply.CheckState = CheckState.Unchecked;
				chkGroupApply.Enabled = false;
				txtYear.Enabled = false;
			}
			_states[ StateIndex( ControlFlag.Group ) ] = state;
		}

		if( ( flags & ControlFlag.SortOrder ) != 0 )
		{
			chkSortOrderApply.CheckState = checkState;
			chkSortOrderApply.Enabled = !checkDisabled;
			txtSortOrder.Enabled = !fieldDisabled;
			_states[ StateIndex( ControlFlag.SortOrder ) ] = state;
		}

		if( ( flags & ControlFlag.Note ) != 0 )
		{
			chkNoteApply.CheckState = checkState;
			chkNoteApply.Enabled = !checkDisabled;
			cboNote.Enabled = !fieldDisabled;
			cboNote.BackColor = fieldDisabled ? SystemColors.Control : SystemColors.Window;
			_states[ StateIndex( ControlFlag.Note ) ] = state;
		}
	}

	/// <summary>
	/// This is the base-2 log of a single-bit flag. For example, Category 1 gives 0, Group 2 gives
	/// 1, SortOrder 4 gives 2 and Note 8 gives 3. Pass one flag only, since a combination does not
	/// map to a slot.
	/// </summary>
	private int StateIndex( ControlFlag flag )
	{
		return (int)Math.Log( (int)flag, 2d );
	}

	private void CboClips_SelectedIndexChanged( object sender, System.EventArgs e )
	{
		ClipInfo info = (ClipInfo)cboClips.SelectedItem;
		_clipInfo = info;
		// Setting the key raises TextChanged, which rebuilds this combo's items from the key and
		// updates the icon.
		txtAlbum.Text = info.key;

		// Only fields the user has not overridden take the values of the chosen key, and they
		// switch to Inherited.
		if( _states[ StateIndex( ControlFlag.Category ) ] != ControlState.Overridden )
		{
			SetControlStates( ControlFlag.Category, ControlState.Inherited );
			cboCategory.SetTypedText( info.category );
		}

		if( _states[ StateIndex( ControlFlag.Group ) ] != ControlState.Overridden )
		{
			SetControlStates( ControlFlag.Group, ControlState.Inherited );
			txtYear.Text = info.group;
		}

		if( _states[ StateIndex( ControlFlag.SortOrder ) ] != ControlState.Overridden )
		{
			SetControlStates( ControlFlag.SortOrder, ControlState.Inherited );
			txtSortOrder.Text = info.sortOrder;
		}

		if( _states[ StateIndex( ControlFlag.Note ) ] != ControlState.Overridden )
		{
			SetControlStates( ControlFlag.Note, ControlState.Inherited );
			cboNote.SetTypedText( info.note );
		}
	}

	/// <summary>
	/// Unticking the box reverts the note to the value from the last chosen key. This relies on a
	/// key having been chosen, because _clipInfo is read.
	/// </summary>
	private void ChkNoteApply_Click( object sender, System.EventArgs e )
	{
		// Clicking the box toggles only between Overridden and Inherited. Editable is reached
		// again only through SetControlStates calls such as those in ShowEntry and
		// ClearDataFields.
		SetControlStates( ControlFlag.Note, ( chkNoteApply.Checked ? ControlState.Overridden : ControlState.Inherited ) );
		if( !chkNoteApply.Checked )
		{
			cboNote.SetTypedText( _clipInfo.note );
		}
	}

	private void CmdLoadBackup_Click( object sender, System.EventArgs e )
	{
		// The backup replaces the held store in memory; it is written back only by a later save,
		// which goes to txtFilePath.
		LoadFile( _hornetFile );
	}

	private void UpdateCount()
	{
		// The shown position is the zero-based index of the first selected group.
		if( listGroups.SelectedIndices.Count > 0 )
		{
			// For example, with 40 groups and the third one selected, the label shows 2, a fixed
			// separator, 40 and a fixed suffix.
			lblCount.Text = listGroups.SelectedIndices[ 0 ].ToString() + StringDecoder.DecryptString( -580164378 ) + listGroups.Items.Count.ToString() + StringDecoder.DecryptString( -580164373 );
			return;
		}

		lblCount.Text = listGroups.Items.Count.ToString() + StringDecoder.DecryptString( -580164373 );
	}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
	protected override void Dispose( bool disposing )
	{
		// components is released only on an explicit dispose, not on finalization; the base class
		// disposes the controls in both cases.
		if( disposing )
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EntryEditorForm));
		this.listGroups = new System.Windows.Forms.ListBox();
		this.listTitles = new System.Windows.Forms.ListBox();
		this.txtHornet = new System.Windows.Forms.TextBox();
		this.lblGroups = new System.Windows.Forms.Label();
		this.lblTitles = new System.Windows.Forms.Label();
		this.txtTitle = new System.Windows.Forms.TextBox();
		this.lblTitle = new System.Windows.Forms.Label();
		this.lblArtist = new System.Windows.Forms.Label();
		this.lblAlbum = new System.Windows.Forms.Label();
		this.txtAlbum = new System.Windows.Forms.TextBox();
		this.txtSortOrder = new System.Windows.Forms.TextBox();
		this.cboNote = new OwnerDrawComboBox();
		this.lblYear = new System.Windows.Forms.Label();
		this.txtYear = new System.Windows.Forms.TextBox();
		this.lblTempo = new System.Windows.Forms.Label();
		this.txtFilePath = new System.Windows.Forms.TextBox();
		this.cmdLoad = new ImageToggleButton();
		this.cmdMergeGroups = new ImageToggleButton();
		this.cmdUpdate = new ImageToggleButton();
		this.cmdAdd = new ImageToggleButton();
		this.cmdDeleteTitles = new ImageToggleButton();
		this.cmdDeleteGroups = new ImageToggleButton();
		this.cmdSave = new ImageToggleButton();
		this.txtSearch = new System.Windows.Forms.TextBox();
		this.cmdClearSearch = new ImageToggleButton();
		this.picCover = new System.Windows.Forms.PictureBox();
		this.lblCover = new System.Windows.Forms.Label();
		this.lblBeat = new System.Windows.Forms.Label();
		this.cboCategory = new OwnerDrawComboBox();
		this.cboClips = new OwnerDrawComboBox();
		this.chkCategoryApply = new System.Windows.Forms.CheckBox();
		this.chkGroupApply = new System.Windows.Forms.CheckBox();
		this.chkSortOrderApply = new System.Windows.Forms.CheckBox();
		this.chkNoteApply = new System.Windows.Forms.CheckBox();
		this.chkAutoSave = new System.Windows.Forms.CheckBox();
		this.cmdLoadBackup = new ImageToggleButton();
		this.lblCount = new System.Windows.Forms.Label();
		((System.ComponentModel.ISupportInitialize)(this.picCover)).BeginInit();
		this.SuspendLayout();
		// 
		// listGroups
		// 
		this.listGroups.FormattingEnabled = true;
		this.listGroups.IntegralHeight = false;
		this.listGroups.ItemHeight = 14;
		this.listGroups.Location = new System.Drawing.Point(12, 40);
		this.listGroups.Name = "listGroups";
		this.listGroups.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
		this.listGroups.Size = new System.Drawing.Size(220, 546);
		this.listGroups.TabIndex = 0;
		this.listGroups.SelectedIndexChanged += new System.EventHandler(this.ListGroups_SelectedIndexChanged);
		// 
		// listTitles
		// 
		this.listTitles.FormattingEnabled = true;
		this.listTitles.IntegralHeight = false;
		this.listTitles.ItemHeight = 14;
		this.listTitles.Location = new System.Drawing.Point(238, 12);
		this.listTitles.Name = "listTitles";
		this.listTitles.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
		this.listTitles.Size = new System.Drawing.Size(220, 600);
		this.listTitles.TabIndex = 1;
		this.listTitles.SelectedIndexChanged += new System.EventHandler(this.ListTitles_SelectedIndexChanged);
		// 
		// txtHornet
		// 
		this.txtHornet.Location = new System.Drawing.Point(573, 28);
		this.txtHornet.Name = "txtHornet";
		this.txtHornet.Size = new System.Drawing.Size(323, 22);
		this.txtHornet.TabIndex = 2;
		// 
		// lblGroups
		// 
		this.lblGroups.AutoSize = true;
		this.lblGroups.Location = new System.Drawing.Point(490, 31);
		this.lblGroups.Name = "lblGroups";
		this.lblGroups.Size = new System.Drawing.Size(77, 14);
		this.lblGroups.TabIndex = 3;
		this.lblGroups.Text = "Meta File(s):";
		// 
		// lblTitles
		// 
		this.lblTitles.AutoSize = true;
		this.lblTitles.Location = new System.Drawing.Point(490, 59);
		this.lblTitles.Name = "lblTitles";
		this.lblTitles.Size = new System.Drawing.Size(72, 14);
		this.lblTitles.TabIndex = 4;
		this.lblTitles.Text = "Meta Name:";
		// 
		// txtTitle
		// 
		this.txtTitle.Location = new System.Drawing.Point(573, 56);
		this.txtTitle.Name = "txtTitle";
		this.txtTitle.Size = new System.Drawing.Size(323, 22);
		this.txtTitle.TabIndex = 5;
		// 
		// lblTitle
		// 
		this.lblTitle.AutoSize = true;
		this.lblTitle.Location = new System.Drawing.Point(490, 143);
		this.lblTitle.Name = "lblTitle";
		this.lblTitle.Size = new System.Drawing.Size(58, 14);
		this.lblTitle.TabIndex = 6;
		this.lblTitle.Text = "New Title:";
		// 
		// lblArtist
		// 
		this.lblArtist.AutoSize = true;
		this.lblArtist.Location = new System.Drawing.Point(490, 227);
		this.lblArtist.Name = "lblArtist";
		this.lblArtist.Size = new System.Drawing.Size(58, 14);
		this.lblArtist.TabIndex = 8;
		this.lblArtist.Text = "New Artist:";
		// 
		// lblAlbum
		// 
		this.lblAlbum.AutoSize = true;
		this.lblAlbum.Location = new System.Drawing.Point(490, 255);
		this.lblAlbum.Name = "lblAlbum";
		this.lblAlbum.Size = new System.Drawing.Size(54, 14);
		this.lblAlbum.TabIndex = 9;
		this.lblAlbum.Text = "New Disc:";
		// 
		// txtAlbum
		// 
		this.txtAlbum.Location = new System.Drawing.Point(594, 140);
		this.txtAlbum.Name = "txtAlbum";
		this.txtAlbum.Size = new System.Drawing.Size(302, 22);
		this.txtAlbum.TabIndex = 10;
		this.txtAlbum.TextChanged += new System.EventHandler(this.TxtAlbum_TextChanged);
		// 
		// txtSortOrder
		// 
		this.txtSortOrder.Location = new System.Drawing.Point(594, 224);
		this.txtSortOrder.Name = StringDecoder.DecryptString(-580164592);
		this.txtSortOrder.Size = new System.Drawing.Size(302, 22);
		this.txtSortOrder.TabIndex = 11;
		// 
		// cboNote
		// 
		this.cboNote.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cboNote.FormattingEnabled = true;
		this.cboNote.Items.AddRange(new object[] {
			StringDecoder.DecryptString(-580164576),
			StringDecoder.DecryptString(-580164560),
			StringDecoder.DecryptString(-580162618),
			StringDecoder.DecryptString(-580162612),
			StringDecoder.DecryptString(-580162606),
			StringDecoder.DecryptString(-580162600),
			StringDecoder.DecryptString(-580162579),
			StringDecoder.DecryptString(-580162575),
			StringDecoder.DecryptString(-580162682)});
		this.cboNote.Location = new System.Drawing.Point(594, 252);
		this.cboNote.Name = StringDecoder.DecryptString(-580162676);
		this.cboNote.Size = new System.Drawing.Size(80, 22);
		this.cboNote.TabIndex = 13;
		// 
		// lblYear
		// 
		this.lblYear.AutoSize = true;
		this.lblYear.Location = new System.Drawing.Point(490, 199);
		this.lblYear.Name = "lblYear";
		this.lblYear.Size = new System.Drawing.Size(51, 14);
		this.lblYear.TabIndex = 19;
		this.lblYear.Text = "New Year:";
		// 
		// txtYear
		// 
		this.txtYear.Enabled = false;
		this.txtYear.Location = new System.Drawing.Point(594, 196);
		this.txtYear.Name = "txtYear";
		this.txtYear.Size = new System.Drawing.Size(80, 22);
		this.txtYear.TabIndex = 18;
		// 
		// lblTempo
		// 
		this.lblTempo.AutoSize = true;
		this.lblTempo.Location = new System.Drawing.Point(490, 593);
		this.lblTempo.Name = "lblTempo";
		this.lblTempo.Size = new System.Drawing.Size(47, 14);
		this.lblTempo.TabIndex = 21;
		this.lblTempo.Text = "Preview:";
		// 
		// txtFilePath
		// 
		this.txtFilePath.Location = new System.Drawing.Point(573, 590);
		this.txtFilePath.Name = StringDecoder.DecryptString(-580162732);
		this.txtFilePath.Size = new System.Drawing.Size(323, 22);
		this.txtFilePath.TabIndex = 20;
		// 
		// cmdLoad
		// 
		this.cmdLoad.BackColor = System.Drawing.Color.Transparent;
		this.cmdLoad.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
		this.cmdLoad.SetFocusOnClick(true);
		this.cmdLoad.ForeColor = System.Drawing.Color.Transparent;
		this.cmdLoad.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.cmdLoad.SetAccentColor(System.Drawing.Color.Lime);
		this.cmdLoad.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.cmdLoad.Location = new System.Drawing.Point(798, 618);
		this.cmdLoad.Name = StringDecoder.DecryptString(-580162714);
		this.cmdLoad.Size = new System.Drawing.Size(98, 38);
		this.cmdLoad.TabIndex = 22;
		this.cmdLoad.Text = StringDecoder.DecryptString(-580162712);
		this.cmdLoad.AddClickHandler(new System.EventHandler(this.CmdLoad_Click));
		// 
		// cmdMergeGroups
		// 
		this.cmdMergeGroups.BackColor = System.Drawing.Color.Transparent;
		this.cmdMergeGroups.SetContentBounds(new System.Drawing.Rectangle(3, 2, 98, 34));
		this.cmdMergeGroups.SetFocusOnClick(true);
		this.cmdMergeGroups.ForeColor = System.Drawing.Color.Transparent;
		this.cmdMergeGroups.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.cmdMergeGroups.SetAccentColor(System.Drawing.Color.Lime);
		this.cmdMergeGroups.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.cmdMergeGroups.Location = new System.Drawing.Point(12, 618);
		this.cmdMergeGroups.Name = StringDecoder.DecryptString(-580162691);
		this.cmdMergeGroups.Size = new System.Drawing.Size(104, 38);
		this.cmdMergeGroups.TabIndex = 23;
		this.cmdMergeGroups.Text = StringDecoder.DecryptString(-580162802);
		this.cmdMergeGroups.AddClickHandler(new System.EventHandler((sender, e) =>
		{
			string separator = string.Empty;
			string merged = string.Empty;

			if( listGroups.SelectedItems.Count > 1 )
			{
				foreach( object item in listGroups.SelectedItems )
				{
					string folder = item as string;
					if( folder != null )
					{
						merged = merged + separator + folder;
						separator = StringDecoder.DecryptString( -580164302 );
					}
				}

				foreach( object item in listGroups.SelectedItems )
				{
					string folder = item as string;
					if( folder != null )
					{
						ArrayList entries = _hornet.PeekRange( folder );
						foreach( Entry entry in entries )
						{
							entry.Pattern = merged;
						}
						_hornet.Sort();
					}
				}

				_hornet.RemoveDuplicates();
				RefreshGroups();
				listGroups.SelectedItem = merged;

				if( chkAutoSave.Checked )
				{
					SaveFile( false );
				}
			}
		}));
		// 
		// cmdUpdate
		// 
		this.cmdUpdate.BackColor = System.Drawing.Color.Transparent;
		this.cmdUpdate.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
		this.cmdUpdate.SetFocusOnClick(true);
		this.cmdUpdate.ForeColor = System.Drawing.Color.Transparent;
		this.cmdUpdate.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.cmdUpdate.SetAccentColor(System.Drawing.Color.Lime);
		this.cmdUpdate.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.cmdUpdate.Location = new System.Drawing.Point(798, 279);
		this.cmdUpdate.Name = StringDecoder.DecryptString(-580162791);
		this.cmdUpdate.Size = new System.Drawing.Size(98, 38);
		this.cmdUpdate.TabIndex = 24;
		this.cmdUpdate.Text = StringDecoder.DecryptString(-580162775);
		this.cmdUpdate.AddClickHandler(new System.EventHandler(this.CmdUpdate_Click));
		// 
		// cmdAdd
		// 
		this.cmdAdd.BackColor = System.Drawing.Color.Transparent;
		this.cmdAdd.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
		this.cmdAdd.SetFocusOnClick(true);
		this.cmdAdd.ForeColor = System.Drawing.Color.Transparent;
		this.cmdAdd.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.cmdAdd.SetAccentColor(System.Drawing.Color.Lime);
		this.cmdAdd.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.cmdAdd.Location = new System.Drawing.Point(694, 279);
		this.cmdAdd.Name = StringDecoder.DecryptString(-580162756);
		this.cmdAdd.Size = new System.Drawing.Size(98, 38);
		this.cmdAdd.TabIndex = 25;
		this.cmdAdd.Text = StringDecoder.DecryptString(-580162868);
		this.cmdAdd.AddClickHandler(new System.EventHandler((sender, e) =>
		{
			_entry = new Entry( txtHornet.Text );
			ApplyFields();

			if( _hornet.Lookup( _entry.Pattern, _entry.Name, EntryStore.EntryFilter.Exact ) != null )
			{
				MessageBox.Show( StringDecoder.DecryptString( -580164294 ), StringDecoder.DecryptString( -580164248 ), MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
				return;
			}

			_hornet.AddOrReplace( _entry );
			RefreshGroups();
			listGroups.SelectedItem = _entry.Pattern;
			listTitles.SelectedItem = _entry.Name;

			if( chkAutoSave.Checked )
			{
				SaveFile( false );
			}
		}));
		// 
		// cmdDeleteTitles
		// 
		this.cmdDeleteTitles.BackColor = System.Drawing.Color.Transparent;
		this.cmdDeleteTitles.SetContentBounds(new System.Drawing.Rectangle(3, 2, 98, 34));
		this.cmdDeleteTitles.SetFocusOnClick(true);
		this.cmdDeleteTitles.ForeColor = System.Drawing.Color.Transparent;
		this.cmdDeleteTitles.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.cmdDeleteTitles.SetAccentColor(System.Drawing.Color.Lime);
		this.cmdDeleteTitles.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.cmdDeleteTitles.Location = new System.Drawing.Point(354, 618);
		this.cmdDeleteTitles.Name = StringDecoder.DecryptString(-580162853);
		this.cmdDeleteTitles.Size = new System.Drawing.Size(104, 38);
		this.cmdDeleteTitles.TabIndex = 26;
		this.cmdDeleteTitles.Text = StringDecoder.DecryptString(-580160441);
		this.cmdDeleteTitles.AddClickHandler(new System.EventHandler((sender, e) =>
		{
			string folder = GetSelectedGroup();

			foreach( object item in listTitles.SelectedItems )
			{
				string title = item as string;
				if( title != null && folder != string.Empty && title != string.Empty )
				{
					Entry entry = _hornet.Lookup( folder, title, EntryStore.EntryFilter.Exact );
					_hornet.GetEntries().Remove( entry );
				}
			}

			RefreshTitles( folder );

			if( chkAutoSave.Checked )
			{
				SaveFile( false );
			}
		}));
		// 
		// cmdDeleteGroups
		// 
		this.cmdDeleteGroups.BackColor = System.Drawing.Color.Transparent;
		this.cmdDeleteGroups.SetContentBounds(new System.Drawing.Rectangle(3, 2, 98, 34));
		this.cmdDeleteGroups.SetFocusOnClick(true);
		this.cmdDeleteGroups.ForeColor = System.Drawing.Color.Transparent;
		this.cmdDeleteGroups.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.cmdDeleteGroups.SetAccentColor(System.Drawing.Color.Lime);
		this.cmdDeleteGroups.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.cmdDeleteGroups.Location = new System.Drawing.Point(128, 618);
		this.cmdDeleteGroups.Name = StringDecoder.DecryptString(-580162825);
		this.cmdDeleteGroups.Size = new System.Drawing.Size(104, 38);
		this.cmdDeleteGroups.TabIndex = 27;
		this.cmdDeleteGroups.Text = StringDecoder.DecryptString(-580160441);
		this.cmdDeleteGroups.AddClickHandler(new System.EventHandler((sender, e) =>
		{
			if( listGroups.SelectedIndices.Count < 1 )
			{
				return;
			}

			int index = listGroups.SelectedIndices[ 0 ];

			foreach( object item in listGroups.SelectedItems )
			{
				string folder = item as string;
				if( folder != null && folder != string.Empty )
				{
					_hornet.TakeRange( folder );
				}
			}

			RefreshGroups();

			if( index >= listGroups.Items.Count )
			{
				index = listGroups.Items.Count - 1;
			}
			listGroups.SelectedIndex = index;

			if( chkAutoSave.Checked )
			{
				SaveFile( false );
			}
		}));
		// 
		// cmdSave
		// 
		this.cmdSave.BackColor = System.Drawing.Color.Transparent;
		this.cmdSave.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
		this.cmdSave.SetFocusOnClick(true);
		this.cmdSave.ForeColor = System.Drawing.Color.Transparent;
		this.cmdSave.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.cmdSave.SetAccentColor(System.Drawing.Color.Lime);
		this.cmdSave.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.cmdSave.Location = new System.Drawing.Point(694, 618);
		this.cmdSave.Name = StringDecoder.DecryptString(-580162943);
		this.cmdSave.Size = new System.Drawing.Size(98, 38);
		this.cmdSave.TabIndex = 28;
		this.cmdSave.Text = StringDecoder.DecryptString(-580162925);
		this.cmdSave.AddClickHandler(new System.EventHandler(this.CmdSave_Click));
		// 
		// txtSearch
		// 
		this.txtSearch.Location = new System.Drawing.Point(12, 12);
		this.txtSearch.Name = StringDecoder.DecryptString(-580161207);
		this.txtSearch.Size = new System.Drawing.Size(194, 22);
		this.txtSearch.TabIndex = 29;
		this.txtSearch.TextChanged += new System.EventHandler(this.TxtSearch_TextChanged);
		// 
		// cmdClearSearch
		// 
		this.cmdClearSearch.BackColor = System.Drawing.Color.Transparent;
		this.cmdClearSearch.SetContentBounds(new System.Drawing.Rectangle(3, 2, 19, 18));
		this.cmdClearSearch.SetFocusOnClick(true);
		this.cmdClearSearch.ForeColor = System.Drawing.Color.Transparent;
		this.cmdClearSearch.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.cmdClearSearch.SetAccentColor(System.Drawing.Color.Lime);
		this.cmdClearSearch.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.cmdClearSearch.Location = new System.Drawing.Point(207, 12);
		this.cmdClearSearch.Name = StringDecoder.DecryptString(-580162920);
		this.cmdClearSearch.Size = new System.Drawing.Size(25, 22);
		this.cmdClearSearch.TabIndex = 30;
		this.cmdClearSearch.Text = StringDecoder.DecryptString(-580157877);
		this.cmdClearSearch.AddClickHandler(new System.EventHandler(this.CmdClearSearch_Click));
		// 
		// picCover
		// 
		this.picCover.Location = new System.Drawing.Point(573, 115);
		this.picCover.Name = StringDecoder.DecryptString(-580162903);
		this.picCover.Size = new System.Drawing.Size(16, 16);
		this.picCover.TabIndex = 31;
		this.picCover.TabStop = false;
		// 
		// lblCover
		// 
		this.lblCover.AutoSize = true;
		this.lblCover.Location = new System.Drawing.Point(490, 115);
		this.lblCover.Name = "lblCover";
		this.lblCover.Size = new System.Drawing.Size(63, 14);
		this.lblCover.TabIndex = 32;
		this.lblCover.Text = "New Cover:";
		// 
		// lblBeat
		// 
		this.lblBeat.AutoSize = true;
		this.lblBeat.Location = new System.Drawing.Point(490, 171);
		this.lblBeat.Name = "lblBeat";
		this.lblBeat.Size = new System.Drawing.Size(64, 14);
		this.lblBeat.TabIndex = 7;
		this.lblBeat.Text = "New Genre:";
		// 
		// cboCategory
		// 
		this.cboCategory.FormattingEnabled = true;
		this.cboCategory.Items.AddRange(new object[] {
			StringDecoder.DecryptString(-580159448),
			StringDecoder.DecryptString(-580159997),
			StringDecoder.DecryptString(-580159963),
			StringDecoder.DecryptString(-580159948),
			StringDecoder.DecryptString(-580162964),
			StringDecoder.DecryptString(-580164182),
			StringDecoder.DecryptString(-580164165),
			StringDecoder.DecryptString(-580160007)});
		this.cboCategory.Location = new System.Drawing.Point(594, 168);
		this.cboCategory.Name = StringDecoder.DecryptString(-580162951);
		this.cboCategory.Size = new System.Drawing.Size(302, 22);
		this.cboCategory.TabIndex = 12;
		this.cboCategory.SelectedIndexChanged += new System.EventHandler(this.CboCategory_SelectedIndexChanged);
		// 
		// cboClips
		// 
		this.cboClips.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cboClips.FormattingEnabled = true;
		this.cboClips.Location = new System.Drawing.Point(594, 112);
		this.cboClips.Name = StringDecoder.DecryptString(-580163063);
		this.cboClips.Size = new System.Drawing.Size(302, 22);
		this.cboClips.TabIndex = 34;
		this.cboClips.SelectedIndexChanged += new System.EventHandler(this.CboClips_SelectedIndexChanged);
		// 
		// chkCategoryApply
		// 
		this.chkCategoryApply.AutoSize = true;
		this.chkCategoryApply.Checked = true;
		this.chkCategoryApply.CheckState = System.Windows.Forms.CheckState.Indeterminate;
		this.chkCategoryApply.Location = new System.Drawing.Point(573, 172);
		this.chkCategoryApply.Name = StringDecoder.DecryptString(-580163035);
		this.chkCategoryApply.Size = new System.Drawing.Size(15, 14);
		this.chkCategoryApply.TabIndex = 35;
		this.chkCategoryApply.UseVisualStyleBackColor = true;
		this.chkCategoryApply.Click += new System.EventHandler((sender, e) =>
		{
			SetControlStates( ControlFlag.Category, ( chkCategoryApply.Checked ? ControlState.Overridden : ControlState.Inherited ) );
			if( !chkCategoryApply.Checked )
			{
				cboCategory.SetTypedText( _clipInfo.category );
			}
		});
		// 
		// chkGroupApply
		// 
		this.chkGroupApply.AutoSize = true;
		this.chkGroupApply.Checked = true;
		this.chkGroupApply.CheckState = System.Windows.Forms.CheckState.Indeterminate;
		this.chkGroupApply.Location = new System.Drawing.Point(573, 200);
		this.chkGroupApply.Name = StringDecoder.DecryptString(-580163018);
		this.chkGroupApply.Size = new System.Drawing.Size(15, 14);
		this.chkGroupApply.TabIndex = 36;
		this.chkGroupApply.UseVisualStyleBackColor = true;
		this.chkGroupApply.Click += new System.EventHandler((sender, e) =>
		{
			SetControlStates( ControlFlag.Group, ( chkGroupApply.Checked ? ControlState.Overridden : ControlState.Inherited ) );
			if( !chkGroupApply.Checked && _clipInfo != null )
			{
				txtYear.Text = _clipInfo.group;
			}
		});
		// 
		// chkSortOrderApply
		// 
		this.chkSortOrderApply.AutoSize = true;
		this.chkSortOrderApply.Checked = true;
		this.chkSortOrderApply.CheckState = System.Windows.Forms.CheckState.Indeterminate;
		this.chkSortOrderApply.Location = new System.Drawing.Point(573, 228);
		this.chkSortOrderApply.Name = StringDecoder.DecryptString(-580163130);
		this.chkSortOrderApply.Size = new System.Drawing.Size(15, 14);
		this.chkSortOrderApply.TabIndex = 37;
		this.chkSortOrderApply.UseVisualStyleBackColor = true;
		this.chkSortOrderApply.Click += new System.EventHandler((sender, e) =>
		{
			SetControlStates( ControlFlag.SortOrder, ( chkSortOrderApply.Checked ? ControlState.Overridden : ControlState.Inherited ) );
			if( !chkSortOrderApply.Checked )
			{
				txtSortOrder.Text = _clipInfo.sortOrder;
			}
		});
		// 
		// chkNoteApply
		// 
		this.chkNoteApply.AutoSize = true;
		this.chkNoteApply.Checked = true;
		this.chkNoteApply.CheckState = System.Windows.Forms.CheckState.Indeterminate;
		this.chkNoteApply.Location = new System.Drawing.Point(573, 256);
		this.chkNoteApply.Name = StringDecoder.DecryptString(-580163114);
		this.chkNoteApply.Size = new System.Drawing.Size(15, 14);
		this.chkNoteApply.TabIndex = 38;
		this.chkNoteApply.UseVisualStyleBackColor = true;
		this.chkNoteApply.Click += new System.EventHandler(this.ChkNoteApply_Click);
		// 
		// chkAutoSave
		// 
		this.chkAutoSave.AutoSize = true;
		this.chkAutoSave.Checked = true;
		this.chkAutoSave.CheckState = System.Windows.Forms.CheckState.Checked;
		this.chkAutoSave.Location = new System.Drawing.Point(605, 638);
		this.chkAutoSave.Name = StringDecoder.DecryptString(-580163098);
		this.chkAutoSave.Size = new System.Drawing.Size(83, 18);
		this.chkAutoSave.TabIndex = 39;
		this.chkAutoSave.Text = StringDecoder.DecryptString(-580163084);
		this.chkAutoSave.UseVisualStyleBackColor = true;
		// 
		// cmdLoadBackup
		// 
		this.cmdLoadBackup.BackColor = System.Drawing.Color.Transparent;
		this.cmdLoadBackup.SetContentBounds(new System.Drawing.Rectangle(3, 2, 92, 34));
		this.cmdLoadBackup.SetFocusOnClick(true);
		this.cmdLoadBackup.ForeColor = System.Drawing.Color.Transparent;
		this.cmdLoadBackup.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.cmdLoadBackup.SetAccentColor(System.Drawing.Color.Lime);
		this.cmdLoadBackup.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.cmdLoadBackup.Location = new System.Drawing.Point(798, 510);
		this.cmdLoadBackup.Name = StringDecoder.DecryptString(-580163196);
		this.cmdLoadBackup.Size = new System.Drawing.Size(98, 38);
		this.cmdLoadBackup.TabIndex = 40;
		this.cmdLoadBackup.Text = StringDecoder.DecryptString(-580163178);
		this.cmdLoadBackup.AddClickHandler(new System.EventHandler(this.CmdLoadBackup_Click));
		// 
		// lblCount
		// 
		this.lblCount.AutoSize = true;
		this.lblCount.Location = new System.Drawing.Point(12, 595);
		this.lblCount.Name = StringDecoder.DecryptString(-580163173);
		this.lblCount.Size = new System.Drawing.Size(99, 14);
		this.lblCount.TabIndex = 41;
		this.lblCount.Text = StringDecoder.DecryptString(-580163154);
		// 
		// EntryEditorForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.SetClientSize(new System.Drawing.Size(1048, 773));
		this.Controls.Add(this.lblCount);
		this.Controls.Add(this.cmdLoadBackup);
		this.Controls.Add(this.chkAutoSave);
		this.Controls.Add(this.chkNoteApply);
		this.Controls.Add(this.chkSortOrderApply);
		this.Controls.Add(this.chkGroupApply);
		this.Controls.Add(this.chkCategoryApply);
		this.Controls.Add(this.cboClips);
		this.Controls.Add(this.lblCover);
		this.Controls.Add(this.picCover);
		this.Controls.Add(this.cmdClearSearch);
		this.Controls.Add(this.txtSearch);
		this.Controls.Add(this.cmdSave);
		this.Controls.Add(this.cmdDeleteGroups);
		this.Controls.Add(this.cmdDeleteTitles);
		this.Controls.Add(this.cmdAdd);
		this.Controls.Add(this.cmdUpdate);
		this.Controls.Add(this.cmdMergeGroups);
		this.Controls.Add(this.cmdLoad);
		this.Controls.Add(this.lblTempo);
		this.Controls.Add(this.txtFilePath);
		this.Controls.Add(this.lblYear);
		this.Controls.Add(this.txtYear);
		this.Controls.Add(this.cboNote);
		this.Controls.Add(this.cboCategory);
		this.Controls.Add(this.txtSortOrder);
		this.Controls.Add(this.txtAlbum);
		this.Controls.Add(this.lblAlbum);
		this.Controls.Add(this.lblArtist);
		this.Controls.Add(this.lblBeat);
		this.Controls.Add(this.lblTitle);
		this.Controls.Add(this.txtTitle);
		this.Controls.Add(this.lblTitles);
		this.Controls.Add(this.lblGroups);
		this.Controls.Add(this.txtHornet);
		this.Controls.Add(this.listTitles);
		this.Controls.Add(this.listGroups);
		this.Name = StringDecoder.DecryptString(-580163258);
		this.Text = StringDecoder.DecryptString(-580163258);
		((System.ComponentModel.ISupportInitialize)(this.picCover)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}
	#endregion
}
