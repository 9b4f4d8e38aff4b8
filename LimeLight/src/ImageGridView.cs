using System;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using LimeLight.LLDataStructure;

/// <summary>
/// A DataGridView that draws its own row and column headers and supports inserting dragged items at a marked row.
/// </summary>
public partial class ImageGridView : DataGridView {
	/// <summary>
	/// Event that gets triggered when a drop occurs on the DataGrid.
	/// </summary>
	private DragEventHandler drop;
	/// <summary>
	/// Event that gets triggered when a dragged item has been added to a cue or cue list.
	/// </summary>
	private ObjectIndexEventHandler itemDropped;
	/// <summary>
	/// Event that gets triggered when the row headers need to know which image to draw.
	/// </summary>
	private ImageEventHandler requestImage;
	/// <summary>
	/// Event that gets triggered when the selection has changed.
	/// </summary>
	private EventHandler changed;
	/// <summary>
	/// Stores the last insert row so that future checks can determine if the insert line should be redrawn.
	/// </summary>
	private int lastInsertRow;
	/// <summary>
	/// The rectangle that specifies where the insert line is to drawn.
	/// </summary>
	private Rectangle lastInsertRec = Rectangle.Empty;
	/// <summary>
	/// Color that is used to draw alternating cells.
	/// </summary>
	private Color alternatingRowsColor;
	/// <summary>
	/// Color that is used to draw even or all cells.
	/// </summary>
	private Color singleRowColor;
	/// <summary>
	/// Color that is used to highlight selected cells.
	/// </summary>
	private Color selectedRowsColor;
	/// <summary>
	/// Determines what style the DataGrid should use by default when drawing cells.
	/// </summary>
	private ColorScheme rowType;
	/// <summary>
	/// ArrayList that contains the renderers for the column headers.
	/// </summary>
	private ArrayList cellSettings = new ArrayList();
	/// <summary>
	/// Determines what the index to be under the mouse currently is.
	/// </summary>
	private int insertIndex;
	/// <summary>
	/// Determines whether or not the DataGrid should listen for DragOver events in making the insert lines.
	/// </summary>
	private bool insertLines = false;
	/// <summary>
	/// The images that can be added to the row headers.
	/// </summary>
	private ImageList rowImages = null;
	/// <summary>
	/// The column that holds the index into the image list.
	/// </summary>
	private string imageKey = String.Empty;
	/// <summary>
	/// Constructor for an ImageGridView. Sets all default preferences.
	/// </summary>
	public ImageGridView() {
		//Gets default colors.
		ButtonPainter.EnsureInitialized(true);
		alternatingRowsColor = ButtonPainter.GetHoverTint();
		singleRowColor = ButtonPainter.GetForeColor();
		selectedRowsColor = ButtonPainter.GetDarkSlateColor();

		setupColors();
		
		RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
		RowHeadersDefaultCellStyle.BackColor = alternatingRowsColor;
		this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
		AllowUserToAddRows = false;
		AllowUserToResizeRows = false;

	}

	/// <summary>
	/// Allows an outside object to add a DragEventHandler to listen to the drop event.
	/// </summary>
	/// <param name="h">The DragEventHandler to be added to the event list.</param>
	public void AddDragDropHandler(DragEventHandler h) {
		lock (this) {
			this.drop += h;
		}
	}

	/// <summary>
	/// Allows an outside object to remove a DragEventHandler to listen to the drop event.
	/// </summary>
	/// <param name="h">The DragEventHandler to be removed to the event list.</param>
	public void RemoveDragDropHandler(DragEventHandler h) {
		lock (this) {
			this.drop -= h;
		}
	}
	
	/// <summary>
	/// Allows an outside object to add a ObjectIndexEventHandler to listen to the item dropped event.
	/// </summary>
	/// <param name="h">The ObjectIndexEventHandler to be added to the event list.</param>
	public void AddItemDroppedHandler(ObjectIndexEventHandler h) {
		lock (this) {
				this.itemDropped += h;
		}
	}

	/// <summary>
	/// Allows an outside object to remove a ObjectIndexEventHandler to listen to the item dropped event.
	/// </summary>
	/// <param name="h">The ObjectIndexEventHandler to be removed to the event list.</param>
	public void RemoveItemDroppedHandler(ObjectIndexEventHandler h) {
		lock (this) {
			this.itemDropped -= h;
		}
	}
	
	/// <summary>
	/// Allows an outside object to add a ImageEventHandler to listen to the image request event.
	/// </summary>
	/// <param name="h">The ImageEventHandler to be added to the event list.</param>
	public void AddImageRequestHandler(ImageEventHandler h) {
		lock (this) {
			this.requestImage += h;
		}
	}

	/// <summary>
	/// Allows an outside object to remove a ImageEventHandler to listen to the image request event.
	/// </summary>
	/// <param name="h">The ImageEventHandler to be removed to the event list.</param>
	public void RemoveImageRequestHandler(ImageEventHandler h) {
		lock (this) {
			this.requestImage -= h;
		}
	}

	/// <summary>
	/// Allows an outside object to add a EventHandler to listen to the changed event. 
	/// </summary>
	/// <param name="h">The EventHandler to be added to the event list.</param>
	public void AddChangedHandler(EventHandler h) {
		lock (this) {
			this.changed += h;
		}
	}

	/// <summary>
	/// Allows an outside object to remove a EventHandler to listen to the changed event.
	/// </summary>
	/// <param name="h">The EventHandler to be removed from the event list.</param>
	public void RemoveChangedHandler(EventHandler h) {
		lock (this) {
			this.changed -= h;
		}
	}

	/// <summary>
	/// Sets up the default cell styles for the cells when the background color changes.
	/// </summary>
	private void setupColors() {
		DataGridViewCellStyle rows = new DataGridViewCellStyle();
		rows.BackColor = alternatingRowsColor;
		rows.SelectionForeColor = alternatingRowsColor;
		rows.SelectionBackColor = selectedRowsColor;
		
		DataGridViewCellStyle altRows = new DataGridViewCellStyle();
		altRows.BackColor = singleRowColor;
		altRows.SelectionForeColor = alternatingRowsColor;
		altRows.SelectionBackColor = selectedRowsColor;
		
		this.RowsDefaultCellStyle = rows;
		this.AlternatingRowsDefaultCellStyle = altRows;
	}

	/// <summary>
	/// Sets the color scheme to the specified preference. If the preference is Alternating then both
	/// colors will be forced to the current background color.
	/// </summary>
	/// <param name="ll">The ColorScheme to be used by this data grid.</param>
	public void SetColorScheme(ColorScheme ll) {
		rowType = ll;
		if (rowType == ColorScheme.Alternating) {
			this.alternatingRowsColor = ButtonPainter.GetHoverTint();
			this.singleRowColor = this.alternatingRowsColor;
		}
		else if (rowType == ColorScheme.SingleRow) {
			this.alternatingRowsColor = ButtonPainter.GetForeColor();
			this.singleRowColor = this.alternatingRowsColor;
		} 
		else {
			this.alternatingRowsColor = ButtonPainter.GetHoverTint();
			this.singleRowColor = ButtonPainter.GetForeColor();
		}
		setupColors();
	}

	/// <summary>
	/// Returns the current ColorScheme of this data grid.
	/// </summary>
	/// <returns>The color scheme used by this data grid.</returns>
	public ColorScheme GetColorScheme() {
		return rowType;
	}

	/// <summary>
	/// Adds a header renderer to the cellSettings arraylist for every column that does not have one yet.
	/// </summary>
	/// <param name="e">The column that is being added.</param>
	protected override void OnColumnAdded(DataGridViewColumnEventArgs e) {
		// The list keeps one more renderer than there are columns, because the column header
		// painter looks up renderers at ColumnIndex + 1. With three columns the loop stops at four
		// entries.
		while (cellSettings.Count <= this.ColumnCount) {
			TileRenderer cs = default(TileRenderer);
			cs.Shape = FrameStyle.Rectangle;
			cs.SkipFill = false;
			cs.FillColor = Color.Transparent;
			cellSettings.Add(cs);
		}
	}

	/// <summary>
	/// Specifies how the drawing of each cell should proceed. Column headers, row headers and image
	/// cells are each drawn in their own way.
	/// </summary>
	/// <param name="e">The DataGridViewCellPaintingEventArgs that contains information about the current cell being edited.</param>
	protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e) {
		if (this.DataSource == null) {
			return;
		}

		if (e.RowIndex == -1) {
			// The top-left corner cell has ColumnIndex -1, so the offset makes it use entry 0.
			// Column 0 uses entry 1.
			int settingIndex = e.ColumnIndex + 1;
			StringFormat format = new StringFormat(StringFormat.GenericDefault);
			format.Trimming = StringTrimming.EllipsisCharacter;
			// The text is inset 2 pixels from the left and 1 from the top, and shrinks by 6 in
			// width and 4 in height. On a 100x20 header it is drawn in a 94x16 box.
			Rectangle textBounds = new Rectangle(e.CellBounds.X + 2, e.CellBounds.Y + 1, e.CellBounds.Width - 6, e.CellBounds.Height - 4);
			// TileRenderer is read out of the list as a copy, so the size set on it below is not
			// written back to the stored entry.
			TileRenderer renderer = (TileRenderer)cellSettings[settingIndex];
			renderer.TileSize = e.CellBounds.Size;
			renderer.Render();
			renderer.DrawAt(e.Graphics, e.CellBounds.Location);
			if (e.Value != null || e.Value != DBNull.Value) {
				e.Graphics.DrawString(Convert.ToString(e.FormattedValue), e.CellStyle.Font, Brushes.Black, textBounds, format);
			}
			e.Handled = true;
			return;
		}

		if (e.ColumnIndex == -1) {
			// Even rows get alternatingRowsColor and odd rows get singleRowColor. This matches the
			// Rows and AlternatingRows styles set in setupColors.
			Color c = (e.RowIndex % 2 == 0 ? alternatingRowsColor : singleRowColor);
			if ((e.State & DataGridViewElementStates.Selected) != 0) {
				c = selectedRowsColor;
			}
			using (SolidBrush gridBrush = new SolidBrush(this.GridColor)) {
				using (SolidBrush aBrush = new SolidBrush(c)) {
					using (Pen linePen = new Pen(gridBrush)) {
						e.Graphics.FillRectangle(aBrush, e.CellBounds);
						// The constructor sets the border style to None, so these grid lines are
						// drawn only after a caller changes RowHeadersBorderStyle.
						if (RowHeadersBorderStyle != DataGridViewHeaderBorderStyle.None) {
							e.Graphics.DrawLine(linePen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
							e.Graphics.DrawLine(linePen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom);
						}
					}
				}
			}

			Image img = GetCellImage(e);
			if (img != null) {
				int newWidth;
				int newHeight;
				// Only images taller than the row are scaled, and they keep their aspect ratio. A
				// 32x64 image in a 20-pixel row is drawn at 10x20. Smaller images are drawn at
				// their own size.
				if (e.CellBounds.Height < img.Height) {
					double imageAspectRatio = ((double)img.Width)/((double)img.Height);
					newWidth = (int)(e.CellBounds.Height*imageAspectRatio);
					newHeight = e.CellBounds.Height;
				} else {
					newWidth = img.Width;
					newHeight = img.Height;
				}
				// This centres the image vertically. A 16-pixel image in a 20-pixel row starting
				// at Y=40 is drawn at Y=42.
				int r = (int)Math.Floor((e.CellBounds.Height - newHeight)/2.0) + e.CellBounds.Y;
				e.Graphics.DrawImage(img, new Rectangle(e.CellBounds.X + 2, r, newWidth, newHeight));
			}
			e.Handled = true;
			return;
		}

		// Image columns are detected only when the DataSource is a DataTable or a DataView over
		// one. Other sources paint normally.
		DataTable dt = this.DataSource as DataTable;
		if (dt == null) {
			DataView dv = this.DataSource as DataView;
			if (dv != null) {
				dt = dv.Table;
			}
		}
		if (dt != null) {
			if (e.ColumnIndex < dt.Columns.Count && dt.Columns[e.ColumnIndex].DataType == typeof(Image)) {
				// When an Image column has a null value, the background is still painted but the
				// content parts are dropped, so no null-image placeholder appears.
				if (e.FormattedValue == e.CellStyle.NullValue) {
					// Suppress painting if there is no image.
					DataGridViewPaintParts parts = e.PaintParts;
					parts &= ~DataGridViewPaintParts.ContentBackground;
					parts &= ~DataGridViewPaintParts.ContentForeground;
					e.Paint(e.ClipBounds, parts);
					e.Handled = true;
				}
			}
		}
	}

	/// <summary>
	/// Shows or hides each row according to the value of its visibility column.
	/// </summary>
	/// <param name="e">The DataGridViewRowPaintingEventArgs that is used to show the data grid's row's have been updated.</param>
	protected override void OnRowPrePaint(DataGridViewRowPrePaintEventArgs e) {
		
		try {
			// The row is shown or hidden only when the grid has this column. Any failure, such as
			// a missing or non-bool value, is swallowed and leaves the row as it is. Mono's grid
			// repaints on every Visible set, even of the same value, so only a change is set.
			if (this.Columns.Contains(StringDecoder.DecryptString(-580178393))) {
				DataGridViewRow row = this.Rows[e.RowIndex];
				bool visible = ((bool)row.Cells[StringDecoder.DecryptString(-580178393)].Value);
				if (row.Visible != visible)
					row.Visible = visible;
			}
		} catch (Exception) { }
		
		base.OnRowPrePaint(e);
	}

	/// <summary>
	/// Gets the image from the specified DataGridViewCellPaintingEventArgs.
	/// </summary>
	/// <param name="e">The DataGridViewCellPaintingEventArgs that should contain the current row index used toretrieve the image.</param>
	/// <returns>An image that can be drawn somewhere.</returns>
	protected virtual Image GetCellImage(DataGridViewCellPaintingEventArgs e) {
		// Nothing is drawn unless an ImageList has been set, even when a requestImage handler is
		// registered.
		if (rowImages != null) {
			if (this.imageKey != String.Empty) {
				// The key column is looked up only when the DataSource is a DataTable. A string
				// value that fails to parse, or an index outside the list, falls through to
				// requestImage.
				DataTable dt = this.DataSource as DataTable;
				if (dt != null) {
					Object val = null;
					try {
						val = dt.DefaultView[e.RowIndex][this.imageKey];
					} catch (IndexOutOfRangeException) { }
					int imageIndex = -1;
					if (val is String) {
						Int32.TryParse((string)val, out imageIndex);
					} else if (val is Int32) {
						imageIndex = (Int32) val;
					}
					if (imageIndex >= 0 && imageIndex < rowImages.Images.Count) {
						return rowImages.Images[imageIndex];
					}
				}
			}
			if (requestImage != null) {
				ImageEventArgs i = new ImageEventArgs(e.RowIndex);
				requestImage(this, i);
				// The image comes from whichever handler ran last and set i.Image. It may be null.
				return i.Image;
			}
		}
		return null;
	}

	/// <summary>
	/// Allows a user to set the ImageList to be used by this DataGrid.
	/// </summary>
	/// <param name="l">The ImageList to be used by this DataGrid.</param>
	public void SetImageList(ImageList l) {
		this.rowImages = l;
	}

	/// <summary>
	/// Retrieves the ImageList that is used by this DataGrid.
	/// </summary>
	/// <returns>The ImageList.</returns>
	public ImageList GetImageList() {
		return rowImages;
	}

	/// <summary>
	/// Allows a user to set the index key used to index into the image list provided.
	/// </summary>
	/// <param name="s">The string representing the key.</param>
	public void SetImageKeyColumn(string s) {
		this.imageKey = s;
	}

	/// <summary>
	/// Retreives the current index key used by this DataGrid to index into the ImageList.
	/// </summary>
	/// <returns>The current index key.</returns>
	public string GetImageKeyColumn() {
		return imageKey;
	}

	/// <summary>
	/// Forces the Row Headers to refresh thus rerendering the images.
	/// </summary>
	public void InvalidateRowHeaders() {
		for (int i = 0; i < this.RowCount; i++) {
			this.InvalidateCell(-1, i);
		}
	}

	/// <summary>
	/// Deals with when a DragEnter event has been recieved.
	/// </summary>
	/// <param name="e">The DragEventArgs that contain information about the drag context.</param>
	protected override void OnDragEnter(DragEventArgs e) {
		e.Effect = DragDropEffects.Move;
		base.OnDragEnter(e);
	}

	/// <summary>
	/// Deals with when a DragDrop event has been recieved.
	/// </summary>
	/// <param name="e">The DragEventArgs that contain information about the drop context.</param>
	protected override void OnDragDrop(DragEventArgs e) {
		if (drop != null) {
			// lastInsertRow is the index that the most recent DragOver worked out, so handlers
			// receive the marked row.
			drop(this, new IndexedDragEventArgs(e, lastInsertRow));
		}
		// Clearing the rectangle before Refresh stops OnPaint from drawing the insert line again.
		lastInsertRec = Rectangle.Empty;
		Refresh();

		base.OnDragDrop(e);
	}

	/// <summary>
	/// Should be called to properly transfer the drag value and to add the resulting tag into the cue or cue list. You should pass 
	/// the DragEventArgs and the cue or cue list (that should be the overarching container) along with the file, directory, or other
	/// resource that is being imported. 
	/// </summary>
	/// <param name="e">The drag event arguments.</param>
	/// <param name="cue">The cue or cue list to add the item too.</param>
	public void AddDroppedItem(DragEventArgs e, Fixture2 cue) {
		// Only Tags[0] is read. A drop that carries no DragObject, or whose first tag is neither
		// CueBinding nor Fixture2, adds nothing and raises no event.
		LimeLight.GUIComponents.DragObject file = (LimeLight.GUIComponents.DragObject)e.Data.GetData(typeof(LimeLight.GUIComponents.DragObject));
		if (file != null) {
			Fixture2 media = null;
			if (file.Tags[0] is CueBinding) {
				media = ((CueBinding)file.Tags[0]).GetResolvedSource();
			} else if (file.Tags[0] is Fixture2) {
				media = (Fixture2)file.Tags[0];
			}
			if (media != null) {
				// A Fixture2 that is neither a Cue nor a CueList is not added, but itemDropped is
				// still raised.
				if (cue is Cue) {
					((Cue)cue).AddItem(media, lastInsertRow);
				} else if (cue is CueList) {
					((CueList)cue).AddItem(media, lastInsertRow);
				}
				if (itemDropped != null) {
					itemDropped(this, new ObjectIndexEventArgs(media, lastInsertRow));
				}
			}
		}
	}

	/// <summary>
	/// Removes the insert line that is drawn when a DragOver event is recieved.
	/// </summary>
	/// <param name="e">Arguments sent with the OnDragLeave event.</param>
	protected override void OnDragLeave(EventArgs e) {
		lastInsertRec = Rectangle.Empty;
		Refresh();
		base.OnDragLeave(e);
	}

	/// <summary>
	/// Deals with an OnDragOver event. Create a new insert line and draws it at the appropriate mouse location.
	/// </summary>
	/// <param name="e">The DragEventArgs that contains information about the drag context.</param>
	protected override void OnDragOver(DragEventArgs e) {
		Point clientPoint = PointToClient(new Point(e.X, e.Y));
		DataGridView.HitTestInfo info = this.HitTest(clientPoint.X, clientPoint.Y);
		if (this.RowCount > 0) {
			int rowIndex = info.RowIndex;
			// Outside any row, a point at or above the bottom of the first displayed row maps to
			// row 0. Anything else, such as the empty area below the rows, maps to the last row.
			if (rowIndex < 0) {
				Rectangle rec = this.GetRowDisplayRectangle(0, true);
				if (clientPoint.Y <= rec.Bottom) {
					rowIndex = 0;
				} else {
					rowIndex = RowCount - 1;
				}
			}
			Rectangle r = this.GetRowDisplayRectangle(rowIndex, true);

			// Initialize the top and bottom of the insertion line. 
			lastInsertRec.X = r.X;
			lastInsertRec.Width = r.Width;
			lastInsertRec.Height = 3;

			// If the pointer is in the upper half of a row, the item goes before that row. If it
			// is in the lower half, it goes after it. In a 20-pixel row at Y=40, Y=45 gives
			// rowIndex and Y=55 gives rowIndex + 1.
			if (clientPoint.Y < (r.Top + (r.Height/2))) {
				if (rowIndex == 0) {
					// Position the insertion line before the first rows. 
					lastInsertRec.Y = r.Y;
					lastInsertRow = 0;
				} else {
					r = GetRowDisplayRectangle(rowIndex - 1, true);
					// Position the insertion line below the previous row. 
					lastInsertRec.Y = r.Y + r.Height - 2;
					lastInsertRow = rowIndex;
				}
			} else {
				// Position the insertion line below the current row. 
				lastInsertRec.Y = r.Y + r.Height - 2;
				lastInsertRow = rowIndex + 1;
			}
			// A full Refresh erases the old line only when the target row changes. This avoids
			// flicker on every DragOver.
			if (lastInsertRow != insertIndex) {
				Refresh();
				insertIndex = lastInsertRow;
			}
			// Create a Graphics object from the control. 
			Graphics g = this.CreateGraphics();
			// The line is drawn straight onto the control and is not kept by the paint cycle.
			// OnPaint redraws it from lastInsertRec after any repaint.
			g.Flush(System.Drawing.Drawing2D.FlushIntention.Sync);
			g.FillRectangle(Brushes.Black, lastInsertRec);
		}
		else {
			// With no rows, a drop always inserts at index 0.
			lastInsertRow = 0;
		}
		base.OnDragOver(e);
	}

	/// <summary>
	/// Paints the components to the data grid
	/// </summary>
	/// <param name="pe"></param>
	protected override void OnPaint(PaintEventArgs pe) {	
		base.OnPaint(pe);
		// This redraws the insert line after the grid repaints itself, because the direct drawing
		// in OnDragOver would otherwise be wiped.
		if (lastInsertRec != Rectangle.Empty) {
			pe.Graphics.FillRectangle(Brushes.Black, lastInsertRec);
		}
	}


	/// <summary>
	/// Sets the preference for whether or not the OnDragOver event should draw the insert line.
	/// </summary>
	/// <param name="b">The boolean that depicts what to set the preference too.</param>
	public void SetDragEnabled(bool b) {
		this.insertLines = b;
	}

	/// <summary>
	/// Retrieves the preference that determines whether or not the OnDragOver event should draw the insert line.
	/// </summary>
	/// <returns>The current preference.</returns>
	public bool GetDragEnabled() {
		return insertLines;
	}

	/// <summary>
	/// Allows other objects to trigger a changed event.
	/// </summary>
	/// <param name="e">The SelectionEventArgs to be passed along with the event.</param>
	public virtual void RaiseChanged(SelectionEventArgs e) {
		if (changed != null) {
			changed(this, e);
		}
	}
}
