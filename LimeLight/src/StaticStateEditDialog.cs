/*
 * Lists a cue's static states in a grid and applies the checked ones as one merged pending state.
 * ShowForCue must run first, since it fills AttributeList and sets cueNumber, Owner and
 * idxInCueList. OK merges each checked row into one StaticState and hands it to
 * AppController.Show.MergePendingState with this dialog as the IFixtureList. The dialog then stays
 * alive, hidden, until Attach applies the chosen fixture to the cue and to the owning cue list.
 * shouldClose decides whether a user close really closes the form or only hides it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using LimeLight.LLDataStructure;

public sealed class StaticStateEditDialog : CustomFrameForm, IFixtureList
{
	#region Windows Designer Components

	private System.ComponentModel.IContainer components;
	private ImageGridView StateGrid;
	private ImageToggleButton OKButton;
	private ImageToggleButton cancelButton;
	private Label label2;
	private System.Collections.ArrayList AttributeList;
	private System.Collections.ArrayList SelectedFixtureList;
	private CueList Owner;
	/// <summary>
	/// Set false by OK when at least one state row is checked. Set true again by Cancel, by Attach
	/// and by any show change.
	/// </summary>
	private bool shouldClose = true;
	/// <summary>
	/// Stays -1 until ShowForCue reads the cue's level; Attach uses it to look the cue up again.
	/// </summary>
	private double cueNumber = -1;
	private int idxInCueList = -1;

	#endregion
	/// <summary>
	/// Pop up dialog box to change intensity of states
	/// </summary>
	public StaticStateEditDialog()
	{
		InitializeComponent();
		AttributeList = new System.Collections.ArrayList();
		label2.Text = "Apply Active States as shown to selected cue." + System.Environment.NewLine + "Check the fixtures that should be affected.";

		// Any change in the show ends the wait, so the next user close really closes the dialog.
		AppController.Show.AddAnyChanged(new System.EventHandler(delegate(object sender, System.EventArgs args) 
			{ shouldClose = true; }
		));
		this.FormClosing += new FormClosingEventHandler(delegate(object sender, System.Windows.Forms.FormClosingEventArgs args) 
		{
			// Only closes started by the user can become a hide; other close reasons always go
			// through.
			if (args.CloseReason != System.Windows.Forms.CloseReason.UserClosing)
				return;

			// Hiding instead of closing keeps SelectedFixtureList and the window handle, so Attach
			// and IsActive still work.
			if (!shouldClose)
			{
				this.Visible = false;
				args.Cancel = true;
			}
		});
		SelectedFixtureList = new System.Collections.ArrayList();
	}

	protected override void Dispose( bool disposing )
	{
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
		DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
		DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
		DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
		this.StateGrid = new ImageGridView();
		this.OKButton = new ImageToggleButton();
		this.cancelButton = new ImageToggleButton();
		this.label2 = new System.Windows.Forms.Label();
		((System.ComponentModel.ISupportInitialize)(this.StateGrid)).BeginInit();
		this.SuspendLayout();
		// 
		// StateGrid
		// 
		this.StateGrid.AllowUserToAddRows = false;
		this.StateGrid.AllowUserToDeleteRows = false;
		this.StateGrid.AllowUserToResizeRows = false;
		dataGridViewCellStyle2.BackColor = Color.FromArgb(204, 255, 196);
		dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb(40, 79, 63);
		dataGridViewCellStyle2.SelectionForeColor = Color.FromArgb(204, 255, 196);
		this.StateGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
		this.StateGrid.SetColorScheme(ImageGridView.ColorScheme.Default);
		this.StateGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		this.StateGrid.Dock = System.Windows.Forms.DockStyle.Top;
		this.StateGrid.SetImageList(null);
		this.StateGrid.Location = new System.Drawing.Point(0, 0);
		this.StateGrid.Name = "StateGrid";
		this.StateGrid.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
		dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
		dataGridViewCellStyle3.BackColor = Color.FromArgb(204, 255, 196);
		dataGridViewCellStyle3.Font = new Font("Tahoma", 9F);
		dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
		dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
		dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
		dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
		this.StateGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
		this.StateGrid.RowHeadersVisible = false;
		dataGridViewCellStyle4.BackColor = Color.FromArgb(204, 255, 196);
		dataGridViewCellStyle4.SelectionBackColor = Color.FromArgb(40, 79, 63);
		dataGridViewCellStyle4.SelectionForeColor = Color.FromArgb(204, 255, 196);
		this.StateGrid.RowsDefaultCellStyle = dataGridViewCellStyle4;
		this.StateGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
		this.StateGrid.ShowCellErrors = false;
		this.StateGrid.Size = new System.Drawing.Size(372, 271);
		this.StateGrid.TabIndex = 0;
		// 
		// OKButton
		// 
		this.OKButton.BackColor = Color.Transparent;
		this.OKButton.SetContentBounds(new Rectangle(3, 2, 69, 19));
		this.OKButton.SetFocusOnClick(true);
		this.OKButton.ForeColor = Color.Transparent;
		this.OKButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.OKButton.SetSourceName(string.Empty);
		this.OKButton.SetTransparencyKey(Color.Transparent);
		this.OKButton.Location = new System.Drawing.Point(269, 279);
		this.OKButton.Name = "OKButton";
		this.OKButton.SetExternalToolTip(null);
		this.OKButton.Size = new System.Drawing.Size(75, 23);
		this.OKButton.TabIndex = 1;
		this.OKButton.Text = "OK";
		this.OKButton.AddClickHandler(new System.EventHandler(delegate(object sender, System.EventArgs e) 
		{
			StateGrid.EndEdit();
			SelectedFixtureList.Clear();
			foreach(ScheduledItem att in AttributeList)
			{
				if (att.GetTime() == -1)
				{
					if (att.IsMarked())
					{
						break;
					}
					else
					{
						AppController.Show.ClearScene(false);
						break;
					}
				}
			}
			StaticState val = new StaticState(-1);

			foreach(ScheduledItem att in AttributeList)
				if (att.IsMarked() && att.GetTime() >= 0)
				{
					val.MergeStaticState((StaticState)att.channelValue);
					val.SetLevel(att.GetTime());
					val.SetDisplayName(att.GetName());
					shouldClose = false;
					SelectedFixtureList.Add(att);
				}
			AppController.Show.MergePendingState(this, val);
			this.Close();
		}));
		// 
		// cancelButton
		// 
		this.cancelButton.BackColor = Color.Transparent;
		this.cancelButton.SetContentBounds(new Rectangle(3, 2, 69, 19));
		this.cancelButton.SetFocusOnClick(true);
		this.cancelButton.ForeColor = Color.Transparent;
		this.cancelButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.cancelButton.SetSourceName(string.Empty);
		this.cancelButton.SetTransparencyKey(Color.Transparent);
		this.cancelButton.Location = new System.Drawing.Point(12, 279);
		this.cancelButton.Name = "cancelButton";
		this.cancelButton.SetExternalToolTip(null);
		this.cancelButton.Size = new System.Drawing.Size(75, 23);
		this.cancelButton.TabIndex = 2;
		this.cancelButton.Text = "Cancel";
		this.cancelButton.AddClickHandler(new System.EventHandler(this.cancel_Click));
		// 
		// label2
		// 
		this.label2.AutoSize = true;
		this.label2.Location = new System.Drawing.Point(93, 279);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(0, 14);
		this.label2.TabIndex = 3;
		// 
		// StaticStateEditDialog
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
		this.SetClientSize(new System.Drawing.Size(372, 318));
		this.Controls.Add(this.label2);
		this.Controls.Add(this.cancelButton);
		this.Controls.Add(this.OKButton);
		this.Controls.Add(this.StateGrid);
		this.Name = "ApplyStateForm";
		((System.ComponentModel.ISupportInitialize)(this.StateGrid)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}
	#endregion
	#region Private member methods
	/// <summary>
	/// Fill datagridview with data about currently active states
	/// </summary>
	/// <param name="cue"></param>
	private void FillTable(Cue cue)
	{
		// Time -1 marks this row for the OK handler: if it is unchecked, the scene is cleared
		// before merging.
		AttributeList.Add(new ScheduledItem("All Fixtures", -1d));

		int cueStackSize = cue.StackSize();

		for (int i = 0; i < cueStackSize; i++)
		{
			CueBinding att = cue.GetItem(i);
			// Bindings whose source is not a StaticState are skipped, so grid rows need not match
			// stack indexes.
			StaticState state = att.GetResolvedSource() as StaticState;

			if (state != null)
			{
				ScheduledItem e = new ScheduledItem(state);

				AttributeList.Add(e);
			}
		}

		// Binding generates the grid's columns, so ModifyAppearance can only run after this.
		StateGrid.DataSource = AttributeList;
	}

	private void ModifyAppearance()
	{
		StateGrid.Columns[ApplyColName].Width = 180;
		StateGrid.Columns[ApplyColName].ReadOnly = true;
		StateGrid.Columns[ApplyColName].ReadOnly = true;
		StateGrid.Columns[ApplyColName].HeaderText = "Fixtures to apply states to";
		StateGrid.Columns["FadeTime"].Width = 60;
	}

	#endregion
	#region Public member methods
	/// <summary>
	/// Display the Cue's dialog box
	/// </summary>
	/// <param name="Cue"></param>
	public void ShowForCue(Cue Cue, CueList owner, int idxInCueList)
	{
		this.Text = "Apply Current States to Cue(s) from " + Cue.GetDisplayName();

		FillTable(Cue);
		ModifyAppearance();
		cueNumber = Cue.GetLevel();
		Owner = owner;
		this.idxInCueList = idxInCueList;

		base.Show();
	}
	#endregion
	#region Member fields
	/// <summary>
	/// Label of the fixture column
	/// </summary>
	static string ApplyColName = "_Fixture";
	#endregion

	private void cancel_Click(object sender, System.EventArgs e)
	{
		shouldClose = true;
		Close();
	}

	#region IFixtureList
	/// <summary>
	/// Apply the chosen fixture to the cue the dialog was opened for
	/// </summary>
	void IFixtureList.Attach(Fixture2 fixture, ChannelInfo channel)
	{
		try
		{
			// Only choice 1 changes the cue. Choices 2 and 3 go straight to closing.
			if (channel.Id == 1)
			{
				Cue cue = AppController.ActiveProject().GetCue(cueNumber);
				// With one selected state, the first binding whose level equals its time gets the
				// fixture. For example, a selected time of 5 replaces the first binding at level
				// 5.
				if (SelectedFixtureList.Count == 1)
				{
					int stackSize = cue.StackSize();
					for (int i = 0; i < stackSize; i++)
					{
						CueBinding binding = cue.GetItem(i);
						if (binding.GetLevel() == ((ScheduledItem)SelectedFixtureList[0]).GetTime())
						{
							binding.SetSource(fixture);
							cue.SetItem(i, binding);
							AppController.AutoSaveIfNeeded();
							cue.Populate(AppController.ActiveProject());
							break;
						}
					}
				}
				else
				{
					// With several selected states, each is removed by id and time, then the
					// fixture is added once.
					foreach (ScheduledItem item in SelectedFixtureList)
						cue.RemoveItemId("Intensity", item.GetTime());
					cue.AddItem(fixture);
				}

				// Writes the edited cue back into the owner's list. This is skipped without an
				// owner or a valid index.
				if (Owner != null && idxInCueList >= 0)
				{
					CueBinding ownerBinding = Owner.GetItem(idxInCueList);
					ownerBinding.SetSource(cue);
					Owner.SetItem(idxInCueList, ownerBinding);
					Owner.Populate(AppController.ActiveProject());
					AppController.AutoSaveIfNeeded();
				}
			}
		}
		catch (Exception ex)
		{
			// Only index errors are reported and logged. Others are rethrown, and the dialog stays
			// open.
			if (ex is ArgumentOutOfRangeException || ex is IndexOutOfRangeException)
			{
				MessageBox.Show("The selected state could not be applied to the cue.", "Apply States", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				AppController.Log(LimeLight.LogDetail.Important, this, "Applying states to the cue failed", ex.Message + System.Environment.NewLine + ex.StackTrace);
			}
			else
			{
				throw;
			}
		}
		shouldClose = true;
		Close();
	}

	/// <summary>
	/// The choices offered for the selected states
	/// </summary>
	ArrayList IFixtureList.GetItems()
	{
		ArrayList items = new ArrayList();
		// Nothing was selected, so no choices are offered.
		if (SelectedFixtureList.Count == 0)
			return items;

		if (SelectedFixtureList.Count == 1)
			items.Add(new ChannelInfo(1, "Replace state in cue " + cueNumber.ToString(), string.Empty, ChannelType.Single));
		else
			items.Add(new ChannelInfo(1, "Replace states in cue " + cueNumber.ToString(), string.Empty, ChannelType.Multiple));

		// The value choice is offered only for a single selection.
		if (SelectedFixtureList.Count == 1)
			items.Add(new ChannelInfo(2, "State at " + ((ScheduledItem)SelectedFixtureList[0]).GetTime(), string.Empty, ChannelType.Value));

		items.Add(new ChannelInfo(3, "Cancel", string.Empty, ChannelType.Single));
		return items;
	}

	bool IFixtureList.IsActive()
	{
		return this.IsHandleCreated;
	}
	#endregion
}
