using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LimeLight.LLDataStructure;

/// <summary>
/// Records the levels of a range of addresses in a DMX universe and saves them to a file.
/// </summary>
public sealed class UniverseLogControl : System.Windows.Forms.UserControl
{
	private Universe selectedUniverse = null;
	private int startAddress;
	private int endAddress;

	/// <summary>
	/// Holds one TimestampedBuffer per update between start and stop; it is cleared on both.
	/// </summary>
	private ArrayList loggedData = new ArrayList();

	#region Windows Form Designer generated code
	private System.ComponentModel.IContainer components;

	private System.Windows.Forms.NumericUpDown startEntry;
	private System.Windows.Forms.Label startText;
	private System.Windows.Forms.Label stopText;
	private System.Windows.Forms.NumericUpDown endEntry;
	private ImageToggleButton execButton;
	private CheckableTreeView treeView;
	#endregion

	/// <summary>
	/// Initialization.
	/// </summary>
	public UniverseLogControl()
	{
		// This call is required by the Windows.Forms Designer.
		this.InitializeComponent();

		// The button starts in its play state, which onExec detects from the button text.
		execButton.SetImage(ButtonPainter.GetResourceImage("play_btn"));
		this.PopulateTree();
	}

	/// <summary>
	/// Refreshes the tree view.
	/// </summary>
	/// <returns>void</returns>
	public void PopulateTree()
	{
		treeView.Nodes.Clear();

		// One root node per universe slot is created first, so a universe's UniID can index the
		// root nodes directly.
		for (int i = 0; i < AppController.ActiveProject().GetUniverseCount(); i++)
		{
			String _label = LimeLight.Properties.Resources.universe_default + (i + 1);
			this.treeView.Nodes.Add(new SortableItem(_label, "universe"));
		}

		for (int i = 0; i < AppController.ActiveProject().InterfaceCount(); i++)
		{
			Interface _intf = AppController.ActiveProject().GetInterface(i);
			if (_intf.UniverseCount > 0)
			{
				foreach (Universe _univ in _intf.Universes)
				{
					// Universes whose id has no matching root node are ignored.
					if (_univ.UniID >= 0 && _univ.UniID < treeView.Nodes.Count)
					{
						SortableItem _node = (SortableItem)this.treeView.Nodes[_univ.UniID];

						// The first universe claims the root node; later ones on the same id
						// become child nodes.
						if (_node.Tag != null)
						{
							TreeNode _intfNode = new TreeNode(LimeLight.Properties.Resources.universe_intf + _univ.ToString(true));

							_intfNode.Tag = _univ;

							_node.Nodes.Add(_intfNode);
						}
						else
						{
							_node.Tag = _univ;
							_node.Text = _univ.ToString(true);
						}
					}
				}
			}
		}

		treeView.ExpandAll();
	}

	/// <summary>
	/// This causes an update action to be queued up on the player.
	/// </summary>
	private void doTheUpdate()
	{
		// We have to have someone selected to dump DMX data from...
		if (treeView.SelectedNode == null)
		{
			return;
		}

		// Universe element will be set to its parent if a child is selected.
		TreeNode _selNode = treeView.SelectedNode.Parent == null ? treeView.SelectedNode : treeView.SelectedNode.Parent;
		int _module_index = _selNode.Index;

		Universe[] _dmxArray = AppController.ActiveProject().GetUniversesById(_module_index);

		// The node must have a source dmx universe attached
		if (_dmxArray == null || _dmxArray.Length == 0)
		{
			return;
		}

		// Only the first universe for the slot is logged, even when several share it.
		selectedUniverse = _dmxArray[0];

		// The entries are ordered here, so a start above the end still gives a valid range.
		startAddress = (int)Math.Min(startEntry.Value, endEntry.Value);
		endAddress = (int)Math.Max(startEntry.Value, endEntry.Value);

		// Each run starts with an empty log.
		loggedData.Clear();

		// Setup update timeline
		execButton.Text = LimeLight.Properties.Resources.task_stop;
		execButton.SetImage(ButtonPainter.GetResourceImage("stop_btn"));

		// Set up our update methods
		AppController.Show.AddProcessedHandler(new TimestampEventHandler(doUpdate));
	}

	/// <summary>
	/// This method shuts down the logger and dumps
	/// its output to a log file.
	/// </summary>
	private void halt()
	{
		// Teardown
		AppController.Show.RemoveProcessedHandler(new TimestampEventHandler(doUpdate));
		execButton.SetImage(ButtonPainter.GetResourceImage("play_btn"));
		execButton.Text = LimeLight.Properties.Resources.function_start_logger;

		// Create FileDialog ...
		SaveFileDialog _FileDialog = new SaveFileDialog();
		_FileDialog.Title = LimeLight.Properties.Resources.function_save_logger;
		_FileDialog.InitialDirectory = LimeLight.Properties.Resources.function_default_path;
		_FileDialog.FileName = LimeLight.Properties.Resources.function_file_name + System.DateTime.Now.ToString(LimeLight.Properties.Resources.function_data_format) + LimeLight.Properties.Resources.function_export_ext;	// Create a log file

		// Show FileDialog
		if (_FileDialog.ShowDialog() == DialogResult.Cancel)
		{
			// User canceled save
			return;
		}

		// Write out the data
		TextWriter _TextWriter = new StreamWriter(_FileDialog.FileName);

		foreach (TimestampedBuffer _data in loggedData)
		{
			_TextWriter.Write(_data.Timestamp.ToString(LimeLight.Properties.Resources.function_logger_header) + LimeLight.Properties.Resources.function_logger_seperator);

			for (int j = 0; j < _data.Data.Length; j++)
			{
				_TextWriter.Write(_data.Data[j].ToString() + LimeLight.Properties.Resources.function_logger_seperator);
			}
			_TextWriter.Write(LimeLight.Properties.Resources.function_newline);
		}

		_TextWriter.Close();

		loggedData.Clear();
	}

	/// <summary>
	/// This function is called once per trigger and logs the current state
	/// of the selected DMX universe.
	/// </summary>
	/// <param name="sender">The object attempting to make this call.</param>
	/// <param name="args">Event arguments.</param>
	private void doUpdate(object sender, TimestampEventArgs args)
	{
		// The buffer holds the inclusive range; addresses 1 to 8 give 8 values.
		TimestampedBuffer _data = new TimestampedBuffer(args.Timestamp, endAddress - startAddress + 1);

		for (int i = startAddress; i <= endAddress; i++)
		{
			_data.Data[i - startAddress] = selectedUniverse.GetLevel(i);
		}

		loggedData.Add(_data);
	}

	/// <summary>
	/// Event where the execute button has been pushed.
	/// </summary>
	private void onExec(object sender, System.EventArgs e)
	{
		// The button text is the toggle state: text starting with the start label begins logging,
		// anything else stops it.
		if (execButton.Text.StartsWith(LimeLight.Properties.Resources.task_start))
		{
			this.doTheUpdate();
		}
		else
		{
			this.halt();
		}
	}

	#region Component Designer generated code
	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UniverseLogControl));
		this.startEntry = new System.Windows.Forms.NumericUpDown();
		this.startText = new System.Windows.Forms.Label();
		this.stopText = new System.Windows.Forms.Label();
		this.endEntry = new System.Windows.Forms.NumericUpDown();
		this.execButton = new ImageToggleButton();
		this.treeView = new CheckableTreeView();
		((System.ComponentModel.ISupportInitialize)(this.startEntry)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.endEntry)).BeginInit();
		this.SuspendLayout();
		// 
		// startEntry
		// 
		this.startEntry.Location = new System.Drawing.Point(242, 19);
		this.startEntry.Maximum = new decimal(new int[] {
        512,
        0,
        0,
        0});
		this.startEntry.Name = "startEntry";
		this.startEntry.Size = new System.Drawing.Size(62, 20);
		this.startEntry.TabIndex = 1;
		// 
		// startText
		// 
		this.startText.AutoSize = true;
		this.startText.Location = new System.Drawing.Point(239, 3);
		this.startText.Name = "startText";
		this.startText.Size = new System.Drawing.Size(71, 13);
		this.startText.TabIndex = 2;
		this.startText.Text = LimeLight.Properties.Resources.task_start_address;
		// 
		// stopText
		// 
		this.stopText.AutoSize = true;
		this.stopText.Location = new System.Drawing.Point(239, 52);
		this.stopText.Name = "stopText";
		this.stopText.Size = new System.Drawing.Size(57, 13);
		this.stopText.TabIndex = 3;
		this.stopText.Text = LimeLight.Properties.Resources.task_stop_address;
		// 
		// endEntry
		// 
		this.endEntry.Location = new System.Drawing.Point(242, 68);
		this.endEntry.Maximum = new decimal(new int[] {
        512,
        0,
        0,
        0});
		this.endEntry.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
		this.endEntry.Name = "endEntry";
		this.endEntry.Size = new System.Drawing.Size(62, 20);
		this.endEntry.TabIndex = 4;
		this.endEntry.Value = new decimal(new int[] {
        8,
        0,
        0,
        0});
		// 
		// execButton
		// 
		this.execButton.BackColor = System.Drawing.Color.Transparent;
		this.execButton.SetContentBounds(new System.Drawing.Rectangle(3, 2, 169, 36));
		this.execButton.SetFocusOnClick(true);
		this.execButton.ForeColor = System.Drawing.Color.Transparent;
		this.execButton.SetDisplayStyle(ImageToggleButton.DisplayStyle.Normal);
		this.execButton.SetSourceName(string.Empty);
		this.execButton.SetTransparencyKey(System.Drawing.Color.Transparent);
		this.execButton.Location = new System.Drawing.Point(242, 136);
		this.execButton.Name = "execButton";
		this.execButton.SetExternalToolTip(null);
		this.execButton.Size = new System.Drawing.Size(175, 40);
		this.execButton.TabIndex = 5;
		this.execButton.Text = LimeLight.Properties.Resources.function_start_logger;
		this.execButton.AddClickHandler(new System.EventHandler(this.onExec));
		// 
		// treeView
		// 
		this.treeView.BackColor = System.Drawing.Color.White;
		this.treeView.ForeColor = System.Drawing.Color.Black;
		this.treeView.HideSelection = false;
		this.treeView.Location = new System.Drawing.Point(3, 3);
		this.treeView.Name = "treeView";
		this.treeView.SetSelectionColor(System.Drawing.Color.FromArgb(40, 79, 63));
		this.treeView.Size = new System.Drawing.Size(230, 248);
		this.treeView.TabIndex = 17;
		// 
		// UniverseLogControl
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.treeView);
		this.Controls.Add(this.execButton);
		this.Controls.Add(this.endEntry);
		this.Controls.Add(this.stopText);
		this.Controls.Add(this.startText);
		this.Controls.Add(this.startEntry);
		this.Name = "UniverseLogControl";
		this.Size = new System.Drawing.Size(479, 310);
		((System.ComponentModel.ISupportInitialize)(this.startEntry)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.endEntry)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}
	#endregion
}
