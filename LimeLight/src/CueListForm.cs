using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using LimeLight.LLDataStructure;

/// <summary>
/// The cue list editor: shows the cues of one cue list, lets them be reordered, removed and added
/// (AddCue, or a cue dropped from the cue library), plays the list on the live output, and stores
/// the edited list back in the show. Opened with no list it edits a new one; Timing sets the
/// selected cues' times and triggers (CueEditDialog), Fades which of their attributes fade and
/// which snap (OutputSelectionDialog). Cue list hotkeys reach it through the hotkey handler once a
/// list is loaded with atw.
/// </summary>
public sealed class CueListForm : CustomFrameForm
{
	private DataGridView cueGrid;
	private Button upButton;
	private Button downButton;
	private Button removeButton;
	private Button goButton;
	private Button backButton;
	private Button stopButton;
	private Button saveButton;
	private Button timingButton;
	private Button fadesButton;

	private CueList cuelist;
	private CueTracker cueTracker;
	private CueBinding playingBinding;
	private HotKeyHandler.CueCallback cueCallback;

	public delegate void CueListCallback(CueList list);

	public CueListForm()
	{
		InitializeComponent();
		cueCallback = new HotKeyHandler.CueCallback(OnCueCommand);
		FormClosed += new FormClosedEventHandler(OnFormClosed);
		EditCueList(new CueList(AppController.ActiveProject().GetNextCueListNumber()));
	}

	private void InitializeComponent()
	{
		cueGrid = new DataGridView();
		upButton = new Button();
		downButton = new Button();
		removeButton = new Button();
		goButton = new Button();
		backButton = new Button();
		stopButton = new Button();
		saveButton = new Button();
		timingButton = new Button();
		fadesButton = new Button();
		SuspendLayout();
		cueGrid.Location = new Point(8, 8);
		cueGrid.Size = new Size(280, 298);
		cueGrid.AllowUserToAddRows = false;
		cueGrid.AllowUserToDeleteRows = false;
		cueGrid.ReadOnly = true;
		cueGrid.RowHeadersVisible = false;
		cueGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
		cueGrid.TabIndex = 0;
		cueGrid.AllowDrop = true;
		cueGrid.DragEnter += new DragEventHandler(OnCueDragEnter);
		cueGrid.DragDrop += new DragEventHandler(OnCueDragDrop);
		Button[] buttons = new Button[] { upButton, downButton, removeButton, goButton, backButton, stopButton, saveButton, timingButton, fadesButton };
		string[] texts = new string[] { "Up", "Down", "Remove", "Go", "Back", "Stop", "Save", "Timing", "Fades" };
		EventHandler[] handlers = new EventHandler[] { OnUpClick, OnDownClick, OnRemoveClick, OnGoClick, OnBackClick, OnStopClick, OnSaveClick, OnTimingClick, OnFadesClick };
		for (int i = 0; i < buttons.Length; i++)
		{
			buttons[i].Location = new Point(296, 8 + i * 34);
			buttons[i].Size = new Size(80, 28);
			buttons[i].TabIndex = i + 1;
			buttons[i].Text = texts[i];
			buttons[i].UseVisualStyleBackColor = true;
			buttons[i].Click += handlers[i];
			Controls.Add(buttons[i]);
		}
		Controls.Add(cueGrid);
		SetClientSize(new Size(384, 314));
		Name = "CueListForm";
		Text = "Cue List";
		ResumeLayout(false);
	}

	/// <summary>
	/// Edits a copy of the list; Save puts it back into the show.
	/// </summary>
	public void EditCueList(CueList list)
	{
		StopPlayback();
		cuelist = list.Clone();
		cueTracker = new CueTracker(cuelist, cuelist.GetLevel());
		Text = cuelist.GetDisplayName();
		RefreshList();
	}

	/// <summary>
	/// Loads the list and takes the cue list commands of the hotkeys for it.
	/// </summary>
	public void atw(CueList list)
	{
		EditCueList(list);
		AppController.Tasks.RemoveCueHandler(cueCallback);
		AppController.Tasks.AddCueHandler(cueCallback);
	}

	/// <summary>
	/// Appends a cue to the list being edited.
	/// </summary>
	public void AddCue(Fixture2 item)
	{
		if (cuelist == null || item == null)
		{
			return;
		}
		cuelist.AddItem(item);
		RefreshList();
		SelectRow(cuelist.CueListSize - 1);
	}

	private void OnCueDragEnter(object sender, DragEventArgs e)
	{
		e.Effect = DragDropEffects.Move;
	}

	/// <summary>
	/// A cue dragged from the cue library (its DragObject) is added as the library's Insert adds it.
	/// </summary>
	private void OnCueDragDrop(object sender, DragEventArgs e)
	{
		AddCue(ItemBinder.ExtractDragObject(e) as Cue);
	}

	/// <summary>
	/// Shows the list's data table afresh, since reordering (SetItem) leaves the table's rows as
	/// they were.
	/// </summary>
	private void RefreshList()
	{
		int selected = SelectedRow();
		cuelist.StopDataTableManagement();
		cueGrid.DataSource = cuelist.GetDataTable();
		SelectRow(selected);
	}

	private int SelectedRow()
	{
		return cueGrid.CurrentRow == null ? -1 : cueGrid.CurrentRow.Index;
	}

	private void SelectRow(int index)
	{
		if (index >= 0 && index < cueGrid.Rows.Count)
		{
			cueGrid.CurrentCell = cueGrid.Rows[index].Cells[0];
		}
	}

	private void Swap(int first, int second)
	{
		CueBinding a = cuelist.GetItem(first);
		CueBinding b = cuelist.GetItem(second);
		cuelist.SetItem(first, b);
		cuelist.SetItem(second, a);
	}

	private void OnUpClick(object sender, EventArgs e)
	{
		int index = SelectedRow();
		if (cuelist == null || index < 1)
		{
			return;
		}
		Swap(index, index - 1);
		RefreshList();
		SelectRow(index - 1);
	}

	private void OnDownClick(object sender, EventArgs e)
	{
		int index = SelectedRow();
		if (cuelist == null || index < 0 || index >= cuelist.CueListSize - 1)
		{
			return;
		}
		Swap(index, index + 1);
		RefreshList();
		SelectRow(index + 1);
	}

	private void OnRemoveClick(object sender, EventArgs e)
	{
		int index = SelectedRow();
		if (cuelist == null || index < 0)
		{
			return;
		}
		cuelist.RemoveItem(index);
		RefreshList();
	}

	private void OnGoClick(object sender, EventArgs e)
	{
		Go();
	}

	private void OnBackClick(object sender, EventArgs e)
	{
		if (cueTracker != null && playingBinding != null)
		{
			cueTracker.GoBack(true);
		}
	}

	private void OnStopClick(object sender, EventArgs e)
	{
		StopPlayback();
	}

	private void OnSaveClick(object sender, EventArgs e)
	{
		if (cuelist == null)
		{
			return;
		}
		AppController.ActiveProject().AddCueList(cuelist.Clone());
		AppController.AutoSaveIfNeeded();
	}

	/// <summary>
	/// Sets the fade times and time-code triggers of the selected cues.
	/// </summary>
	private void OnTimingClick(object sender, EventArgs e)
	{
		ArrayList indices = SelectedIndices();
		if (indices.Count == 0)
		{
			return;
		}
		CueEditDialog.ShowForCues(cuelist, indices);
	}

	/// <summary>The positions of the selected cues, in list order.</summary>
	private ArrayList SelectedIndices()
	{
		ArrayList indices = new ArrayList();
		foreach (DataGridViewRow row in cueGrid.SelectedRows)
		{
			indices.Add(row.Index);
		}
		indices.Sort();
		return indices;
	}

	/// <summary>
	/// Sets which attributes of the selected cues fade and which snap (OutputSelectionDialog). The
	/// window lists the attributes the cues hold as the first of them plays them: by its own
	/// setting, else as PlaybackTrack.ApplyKeyframe does with none; OK gives the choice to each cue.
	/// </summary>
	private void OnFadesClick(object sender, EventArgs e)
	{
		ArrayList targets = new ArrayList();
		FadeLevelList levels = new FadeLevelList();
		foreach (int index in SelectedIndices())
		{
			CueBinding cue = cuelist.GetItem(index);
			targets.Add(cue);
			cue.GetResolvedSource().UpdateOutput();
			foreach (CueEntry entry in ((IStateSource)cue.GetResolvedSource()).GetAllStates().GetAllItems())
			{
				Channel channel = AppController.ActiveProject().GetChannelAttribute(entry.GetCueIndex());
				if (channel != null)
				{
					levels.AddSorted(entry.GetCueIndex(), channel.IsFlagOne() && channel.GetBlendMode() == AttribLevelType.Intensity ? LimeLight.LLOutputManager.FadeMode.Fade : LimeLight.LLOutputManager.FadeMode.Snap);
				}
			}
		}
		if (targets.Count == 0)
		{
			return;
		}
		if (((CueBinding)targets[0]).GetChildren() != null)
		{
			foreach (FixtureReference reference in ((CueBinding)targets[0]).GetChildren())
			{
				levels.AddSorted(reference);
			}
		}
		OutputSelectionDialog dialog = new OutputSelectionDialog();
		dialog.ApplySelection(targets, levels, targets);
		dialog.ShowDialog(this);
	}

	/// <summary>
	/// Starts the list on the live output, or moves to its next cue, with that cue's timing, while it
	/// plays.
	/// </summary>
	private void Go()
	{
		if (cueTracker == null || cuelist == null || cuelist.CueListSize == 0)
		{
			return;
		}
		if (playingBinding == null)
		{
			playingBinding = AppController.Show.AddCueItem(cueTracker);
			cueTracker.GoTo(0);
			return;
		}
		cueTracker.Advance();
	}

	private void StopPlayback()
	{
		if (playingBinding != null)
		{
			cueTracker.Release();
			AppController.Show.RemoveCueEntry(playingBinding);
			playingBinding = null;
		}
	}

	/// <summary>
	/// A cue list hotkey; only commands for the loaded list are taken.
	/// </summary>
	private void OnCueCommand(LevelChangedEventArgs3 args)
	{
		if (cuelist == null || args.Level != cuelist.GetLevel())
		{
			return;
		}
		if (InvokeRequired)
		{
			BeginInvoke(new HotKeyHandler.CueCallback(OnCueCommand), new object[] { args });
			return;
		}
		switch (args.Channel)
		{
			case Channel2.Go:
			case Channel2.Step:
			case Channel2.FastForward:
				Go();
				break;
			case Channel2.StepBack:
				if (playingBinding != null)
				{
					cueTracker.GoBack(false);
				}
				break;
			case Channel2.FadeBack:
				if (playingBinding != null)
				{
					cueTracker.GoBack(true);
				}
				break;
			case Channel2.Pause:
				if (playingBinding != null)
				{
					cueTracker.TogglePause();
				}
				break;
			case Channel2.Stop:
				StopPlayback();
				break;
		}
	}

	private void OnFormClosed(object sender, FormClosedEventArgs e)
	{
		AppController.Tasks.RemoveCueHandler(cueCallback);
		StopPlayback();
	}
}
