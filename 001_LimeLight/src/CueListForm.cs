using System;
using System.Drawing;
using System.Windows.Forms;
using LimeLight.LLDataStructure;

/// <summary>
/// The cue list editor: shows the cues of one cue list, lets them be reordered, removed and added
/// (AddCue), plays the list on the live output, and stores the edited list back in the show. Cue
/// list hotkeys reach it through the hotkey handler once a list is loaded with atw.
/// </summary>
public sealed class CueListForm : CustomFrameForm
{
	private ListBox cueListBox;
	private Button upButton;
	private Button downButton;
	private Button removeButton;
	private Button goButton;
	private Button backButton;
	private Button stopButton;
	private Button saveButton;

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
	}

	private void InitializeComponent()
	{
		cueListBox = new ListBox();
		upButton = new Button();
		downButton = new Button();
		removeButton = new Button();
		goButton = new Button();
		backButton = new Button();
		stopButton = new Button();
		saveButton = new Button();
		SuspendLayout();
		cueListBox.Location = new Point(8, 8);
		cueListBox.Size = new Size(280, 264);
		cueListBox.IntegralHeight = false;
		cueListBox.TabIndex = 0;
		Button[] buttons = new Button[] { upButton, downButton, removeButton, goButton, backButton, stopButton, saveButton };
		string[] texts = new string[] { "Up", "Down", "Remove", "Go", "Back", "Stop", "Save" };
		EventHandler[] handlers = new EventHandler[] { OnUpClick, OnDownClick, OnRemoveClick, OnGoClick, OnBackClick, OnStopClick, OnSaveClick };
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
		Controls.Add(cueListBox);
		SetClientSize(new Size(384, 280));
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
		cueListBox.SelectedIndex = cuelist.CueListSize - 1;
	}

	private void RefreshList()
	{
		int selected = cueListBox.SelectedIndex;
		cueListBox.BeginUpdate();
		cueListBox.Items.Clear();
		if (cuelist != null)
		{
			for (int i = 0; i < cuelist.CueListSize; i++)
			{
				CueBinding binding = cuelist.GetItem(i);
				cueListBox.Items.Add((i + 1).ToString() + "  " + binding.GetDisplayName());
			}
		}
		cueListBox.EndUpdate();
		if (selected >= 0 && selected < cueListBox.Items.Count)
		{
			cueListBox.SelectedIndex = selected;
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
		int index = cueListBox.SelectedIndex;
		if (cuelist == null || index < 1)
		{
			return;
		}
		Swap(index, index - 1);
		RefreshList();
		cueListBox.SelectedIndex = index - 1;
	}

	private void OnDownClick(object sender, EventArgs e)
	{
		int index = cueListBox.SelectedIndex;
		if (cuelist == null || index < 0 || index >= cuelist.CueListSize - 1)
		{
			return;
		}
		Swap(index, index + 1);
		RefreshList();
		cueListBox.SelectedIndex = index + 1;
	}

	private void OnRemoveClick(object sender, EventArgs e)
	{
		int index = cueListBox.SelectedIndex;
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
	/// Starts the list on the live output, or moves to its next cue while it plays.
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
		cueTracker.GoNext();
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
