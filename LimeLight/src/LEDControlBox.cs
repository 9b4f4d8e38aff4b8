/*
 * SourceWrapper pairs a HotKeyBinding with a selection flag. SortableGridForm builds a six-column
 * DataTable and fills it with a row from each cue in cue list 1 of the active project. It binds
 * the table to a drag-enabled grid and reports the drag state and drop index in two labels.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using System.Timers;
using System.Data;


sealed class SourceWrapper
{
	public HotKeyBinding Item;
	/// <summary>
	/// The constructor doesn't set this, so it starts false.
	/// </summary>
	public bool IsSelected;

	public SourceWrapper(HotKeyBinding pItem)
	{
		Item = pItem;
	}
}

////////////////////////////////////////////////////////////////////////////////

public sealed class SortableGridForm : UserControl
{
	private System.ComponentModel.IContainer components;
	private ImageGridView gridCues;
	private DataGridViewTextBoxColumn column1;
	private DataGridViewTextBoxColumn column2;
	private DataGridViewTextBoxColumn column3;
	private DataGridViewTextBoxColumn column4;
	private ImageList imageList;
	private Label lblDragState;
	private Label lblDropIndex;

	public SortableGridForm()
	{
		InitializeComponent();

		DataTable table = new DataTable(StringDecoder.DecryptString(-580173404));
		table.Columns.Add(StringDecoder.DecryptString(-580185371));
		table.Columns.Add(StringDecoder.DecryptString(-580185095));
		table.Columns.Add(StringDecoder.DecryptString(-580185289));
		table.Columns.Add(StringDecoder.DecryptString(-580178636));
		table.Columns.Add(StringDecoder.DecryptString(-580178868));
		table.Columns.Add(StringDecoder.DecryptString(-580234729));

		// If cue list 1 is missing, the grid is bound to the empty table.
		LimeLight.LLDataStructure.CueList cueList = AppController.ActiveProject().GetCueList(1d);
		if (cueList != null)
		{
			for (int i = 0; i < cueList.CueListSize; i++)
			{
				CueBinding cue = cueList.GetItem(i);
				// Each cue produces its own row against this table; a null row is skipped.
				DataRow row = cue.FindRow(table);
				if (row != null)
					table.Rows.Add(row);
			}
		}

		gridCues.DataSource = table;
		gridCues.SetImageList(imageList);
		gridCues.AddDragDropHandler(new DragEventHandler(delegate(object sender, DragEventArgs e)
		{
			try
			{
				// If the event args are not IndexedDragEventArgs, the cast throws, the exception
				// is swallowed, and the label keeps its text.
				lblDropIndex.Text = StringDecoder.DecryptString(-580234694) + ((IndexedDragEventArgs)e).ItemIndex.ToString();
			}
			catch (Exception)
			{
			}
		}));
		// DragOver and DragLeave each set lblDragState to a fixed text.
		gridCues.DragOver += new DragEventHandler(delegate(object sender, DragEventArgs e)
		{
			lblDragState.Text = StringDecoder.DecryptString(-580234698);
		});
		gridCues.DragLeave += new EventHandler(delegate(object sender, EventArgs e)
		{
			lblDragState.Text = StringDecoder.DecryptString(-580234714);
		});
	}

	protected override void Dispose(bool pDisposing)
	{
		if (pDisposing && components != null)
			components.Dispose();
		base.Dispose(pDisposing);
	}

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SortableGridForm));
		System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
		System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
		this.imageList = new System.Windows.Forms.ImageList(this.components);
		this.lblDragState = new System.Windows.Forms.Label();
		this.gridCues = new ImageGridView();
		this.column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
		this.column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
		this.column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
		this.column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
		this.lblDropIndex = new System.Windows.Forms.Label();
		((System.ComponentModel.ISupportInitialize)(this.gridCues)).BeginInit();
		this.SuspendLayout();
		// 
		// imageList
		// 
		this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringDecoder.DecryptString(-580234803))));
		this.imageList.TransparentColor = System.Drawing.Color.Transparent;
		this.imageList.Images.SetKeyName(0, StringDecoder.DecryptString(-580184323));
		this.imageList.Images.SetKeyName(1, StringDecoder.DecryptString(-580184438));
		this.imageList.Images.SetKeyName(2, StringDecoder.DecryptString(-580184410));
		// 
		// lblDragState
		// 
		this.lblDragState.AutoSize = true;
		this.lblDragState.Location = new System.Drawing.Point(3, 6);
		this.lblDragState.Name = StringDecoder.DecryptString(-580161251);
		this.lblDragState.Size = new System.Drawing.Size(35, 13);
		this.lblDragState.TabIndex = 20;
		this.lblDragState.Text = StringDecoder.DecryptString(-580161251);
		// 
		// gridCues
		// 
		this.gridCues.SetDragEnabled(true);
		this.gridCues.AllowDrop = true;
		this.gridCues.AllowUserToAddRows = false;
		this.gridCues.AllowUserToResizeRows = false;
		this.gridCues.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		this.gridCues.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.column1,
			this.column2,
			this.column3,
			this.column4});
		dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
		dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(204, 255, 196);
		dataGridViewCellStyle1.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580158645), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
		dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(40, 79, 63);
		dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.FromArgb(204, 255, 196);
		dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
		this.gridCues.DefaultCellStyle = dataGridViewCellStyle1;
		this.gridCues.SetImageList(null);
		this.gridCues.Location = new System.Drawing.Point(3, 22);
		this.gridCues.Name = StringDecoder.DecryptString(-580234784);
		this.gridCues.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
		dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
		dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
		dataGridViewCellStyle2.Font = new System.Drawing.Font(StringDecoder.DecryptString(-580158645), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
		dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
		dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
		dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
		this.gridCues.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
		this.gridCues.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
		this.gridCues.Size = new System.Drawing.Size(523, 325);
		this.gridCues.TabIndex = 18;
		// 
		// column1
		// 
		this.column1.DataPropertyName = StringDecoder.DecryptString(-580185371);
		this.column1.HeaderText = StringDecoder.DecryptString(-580185371);
		this.column1.Name = StringDecoder.DecryptString(-580234756);
		// 
		// column2
		// 
		this.column2.DataPropertyName = StringDecoder.DecryptString(-580185289);
		this.column2.HeaderText = StringDecoder.DecryptString(-580185289);
		this.column2.Name = StringDecoder.DecryptString(-580234880);
		// 
		// column3
		// 
		this.column3.DataPropertyName = StringDecoder.DecryptString(-580178636);
		this.column3.HeaderText = StringDecoder.DecryptString(-580178636);
		this.column3.Name = StringDecoder.DecryptString(-580234862);
		// 
		// column4
		// 
		this.column4.DataPropertyName = StringDecoder.DecryptString(-580178868);
		this.column4.HeaderText = StringDecoder.DecryptString(-580178868);
		this.column4.Name = StringDecoder.DecryptString(-580234844);
		// 
		// lblDropIndex
		// 
		this.lblDropIndex.AutoSize = true;
		this.lblDropIndex.Location = new System.Drawing.Point(279, 6);
		this.lblDropIndex.Name = StringDecoder.DecryptString(-580161161);
		this.lblDropIndex.Size = new System.Drawing.Size(35, 13);
		this.lblDropIndex.TabIndex = 21;
		this.lblDropIndex.Text = StringDecoder.DecryptString(-580161161);
		// 
		// SortableGridForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.lblDropIndex);
		this.Controls.Add(this.lblDragState);
		this.Controls.Add(this.gridCues);
		this.Name = StringDecoder.DecryptString(-580234828);
		this.Size = new System.Drawing.Size(529, 350);
		((System.ComponentModel.ISupportInitialize)(this.gridCues)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}
}

////////////////////////////////////////////////////////////////////////////////
