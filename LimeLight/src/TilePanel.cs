/*
 * Lays out editor views in rows on a WinForms user control and adds them as child controls.
 * Callers add LayoutState entries in order through AddCell. findLayout groups them into rows,
 * starting a new row at the first entry and at each entry whose owner is locked, then computes
 * each entry's size and position. resizeCells applies those results to the owners' views and
 * raises the placement event for each one. GetSize followed by ApplyLayout, RefreshLayout and
 * OnResize all follow this compute-then-place path. A separate grid of slots, with per-column and
 * per-row ChannelSample specs, supports manual placement and column and row sizing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class TilePanel : System.Windows.Forms.UserControl, IEnumerable {
	private System.ComponentModel.IContainer components;

	/// <summary>
	/// Raised by resizeCells once for each view it places; handlers are added and removed under a
	/// lock on this instance.
	/// </summary>
	private ChangeEventHandler OnPlace;
	/// <summary>
	/// findLayout uses this as the minimum canvas width; a negative value means unset, and AddCell
	/// may then adopt the document's positive priority.
	/// </summary>
	private int numberOfRows = -1;	// set by SetPreferredHeight
	/// <summary>
	/// Largest selectedIndex seen by AddCell and reported by GetMaxItemSpan; starts at -1.
	/// </summary>
	private int numberOfRowsInCollection = -1;	// taken from the controls to place on the canvas
	
	/// <summary>
	/// dimentions of a grid of cells
	/// </summary>
	private Size gridArraySize;

	/// <summary>
	/// One ChannelSample per column; an index past the end reads as width 49, and the setters pad
	/// the list with default entries.
	/// </summary>
	ArrayList columnWidth;	// of a cell
	/// <summary>
	/// One ChannelSample per row; an index past the end reads as height 26, and the setters pad the
	/// list with default entries.
	/// </summary>
	ArrayList rowHeight;	// of a cell
	
	/// <summary>
	/// Width budget that adjustColumnWidth shares among the grid columns; set through
	/// SetAvailableWidth.
	/// </summary>
	private int maximumRows;
	/// <summary>
	/// Grid of slots for manual placement; a control that spans several slots fills each with the
	/// same object, so the edge tests treat unequal neighbours as a boundary.
	/// </summary>
	LayoutState[,] cells = new LayoutState[1,1];

	/// <summary>
	/// true of the container dims itself to the contents
	/// </summary>
	private bool dimWidthsToContent = false;

	/// <summary>
	/// all the controls contained by the canvas
	/// </summary>
	ArrayList containers;
	/// <summary>
	/// Data items kept apart from the laid-out entries; findLayout and resizeCells never read them.
	/// </summary>
	ArrayList areaCategories;
	/// <summary>
	/// Minimum canvas width that findLayout uses when numberOfRows is negative.
	/// </summary>
	private int maxColWidth;
	
	public TilePanel() {
		InitializeComponent();

		containers = new ArrayList();
		areaCategories = new ArrayList();
		columnWidth = new ArrayList();
		rowHeight = new ArrayList();
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing ) {
		// An InvalidOperationException raised while disposing is ignored.
		try {
			if( disposing ) {
				if(components != null ) {
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		} catch(InvalidOperationException) {
		}
	}

	#region Component Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent() {
		this.SuspendLayout();
		// 
		// ClassCanvas
		// 
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.Name = "ClassCanvas";
		this.ResumeLayout(false);
	}
	#endregion

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddSelectionChanged( ChangeEventHandler e ) {
		OnPlace += e;
	}
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveSelectionChanged( ChangeEventHandler e ) {
		OnPlace -= e;
	}

	public void SetPreferredHeight( int numRows ) {
		numberOfRows = numRows;
	}

	public int GetPreferredHeight() {
		return numberOfRows;
	}

	public void SetFallbackHeight( int width ) {
		maxColWidth = width;
	}

	public int GetFallbackHeight() {
		return maxColWidth;
	}

	/// <summary>
	/// Recomputes every entry's size and position and caches the total size for ApplyLayout.
	/// </summary>
	public Size GetSize() {
		gridArraySize = findLayout();
		return gridArraySize;
	}

	/// <summary>
	/// Places views using the results of the last findLayout run, so GetSize must be called first;
	/// the cached gridArraySize is also the size the control takes in auto-size mode.
	/// </summary>
	public void ApplyLayout() {
		resizeCells();

		if( dimWidthsToContent ) {
			this.Size = gridArraySize;
		}
	}

	/// <summary>
	/// Recomputes and places in one step; the control takes the computed size only when auto-size
	/// is on.
	/// </summary>
	public void RefreshLayout() {
		if( dimWidthsToContent ) {
			Size s = _getSize();

			this.Size = s;

		} else {
			_getSize();
		}
	}

	private Size findLayout() {
		// Step 1 groups consecutive entries into rows. A row's height is the tallest InitialSize
		// among its entries.
		ArrayList rows = new ArrayList();
		///<summary>
		/// 1) Find the rows for the controls
		///</summary>
		LayoutGroup cell = null;
		foreach( LayoutState cc in containers ) {
			if( cell == null || cc.Owner.isLocked ) {
				cell = new LayoutGroup( cc );
				rows.Add( cell );
			} else {
				cell.Cells.Add( cc );
				if( cc.InitialSize.Height > cell.RowHeight ) {
					cell.RowHeight = cc.InitialSize.Height;
				}
			}
		}

		///<summary>
		/// 2) Find the width of the widest row
		///</summary>
		
		int canvasWidth = numberOfRows >= 0 ? numberOfRows : maxColWidth;

		// The canvas is at least the preferred width, and at least as wide as any row's
		// InitialSize widths plus one pixel each.
		foreach( LayoutGroup io in rows ) {
			int num = io.GetTotalWidth();
			if( num > canvasWidth ) {
				canvasWidth = num;
			}
		}

		int canvasHeight = 0;

		///<summary>
		/// 3) populate the grid of cells
		///</summary>
		foreach( LayoutGroup container in rows ) {
			int colCount = container.GetFixedCount();

			float allocatedRowWidth = container.GetFlexWeight();
			// Entries without a ratio split the width fraction that ratio entries leave over; e.g.
			// ratios 0.25 and 0.25 leave 0.5, so two entries without a ratio get 0.25 each. If
			// every entry has a ratio, colCount is zero and the float division gives a non-finite
			// value that no entry uses.
			float space = allocatedRowWidth / (float)colCount;

			// Entries are separated by one pixel, so x starts at 1 and advances by each width plus
			// 1.
			int positionX = 1;

			foreach( LayoutState cCellDesigner in container.Cells ) {

				float containerSpace = space;

				if( !cCellDesigner.Owner.parentNode.Equals( Fraction.Empty ) ) {
					containerSpace = cCellDesigner.Owner.parentNode.GetRatio();
				}

				// Width is canvasWidth times the share, minus one, but never narrower than the
				// entry's InitialSize; e.g. a canvas of 300 and a share of 0.5 give max(149,
				// initial width). Height is the row height.
				cCellDesigner.ExtraSize = new Size( Math.Max( (int)(canvasWidth * containerSpace) - 1,
					cCellDesigner.InitialSize.Width ), container.RowHeight);
				cCellDesigner.AnchorPoint = new Point( positionX, canvasHeight );
				positionX += cCellDesigner.ExtraSize.Width + 1;
			}

			// Rows stack with a one-pixel gap, and the final gap is taken off the returned height.
			canvasHeight += container.RowHeight + 1;
		}

		return new Size( canvasWidth, canvasHeight - 1 );
	}

	/// <summary>
	/// Walks the entries in order and returns the owner at position i, or null when i is negative
	/// or past the end.
	/// </summary>
	public AttributeEditorBase GetItem( int i ) {
		int count = 0;
		foreach( LayoutState obj in containers ) {
			if( count++ == i ) {
				return obj.Owner;
			}
		}
        return null;
	}

	private Size calculateLayout() {
		return new Size();
	}

	/// <summary>
	/// Use this method to manually place a control at a particular position
	/// in a grid.
	/// </summary>
	/// <param name="container"></param>
	/// <param name="x"></param>
	/// <param name="y"></param>
	private void placeComponentAt( LayoutState container, int x, int y ) {
		placeComponentAt( container, x, y, 1, 1 );
	}

	/// <summary>
	/// Use this method to manually place a control at a particular position
	/// in a grid.  x and y would represent the top left corner of the grid.
	/// xSpan would represent the number of cell spanning horizontally, ySpan the
	/// number of cells spanning vertically
	/// </summary>
	/// <param name="container"></param>
	/// <param name="x"></param>
	/// <param name="y"></param>
	/// <param name="xSpan"></param>
	/// <param name="ySpan"></param>
	private void placeComponentAt( LayoutState container, int x, int y, int xSpan, int ySpan ) {
		// Last column and row that the span covers; e.g. x 2 with xSpan 1 gives xEdge 2.
		int xEdge = x + xSpan - 1;
		int yEdge = y + ySpan - 1;

		if( xEdge > (cells.GetUpperBound( 0 )) ||
			yEdge > (cells.GetUpperBound(1)) ) {

			// Grows the grid to cover the span without shrinking either dimension; e.g. a 1x1 grid
			// that receives a placement at (2,0) with ySpan 2 becomes 3x2.
			LayoutState[,] newArr = new LayoutState[Math.Max( (cells.GetUpperBound(0)) + 1, xEdge + 1), Math.Max( (cells.GetUpperBound(1)) + 1, yEdge + 1)];
		
			int j;
			// Copies the old slots and fills every new slot with LayoutState.Empty(): first the
			// widened part of the existing second-index positions, then the added ones.
			for( j = 0; j <= Math.Min( cells.GetUpperBound(1), newArr.GetUpperBound(1) ); j++ ) {
				int i;
				for( i = 0; i <= Math.Min( cells.GetUpperBound(0), newArr.GetUpperBound(0) ); i++ ) {
					newArr[i,j] = cells[i,j];
				}
				for( ; i <= Math.Max( cells.GetUpperBound(0), newArr.GetUpperBound(0) ); i++ ) {
					newArr[i,j] = LayoutState.Empty();
				}
			}
			for( ; j <= Math.Max( cells.GetUpperBound(1), newArr.GetUpperBound(1) ); j++ ) {
				for( int i = 0; i <= Math.Max( cells.GetUpperBound(0), newArr.GetUpperBound(0) ); i++ ) {
					newArr[i,j] = LayoutState.Empty();
				}
			}
			cells = newArr;

		}
		// Writes the same object into every slot of the span, overwriting earlier occupants.
		for( int i, j = 0; j < ySpan; j++ ) {
			for( i = 0; i < xSpan; i++ ) {
				cells[x + i, y + j] = container;
			}
		}
	}

	/// <summary>
	/// Out-of-range coordinates report false; otherwise the slot's IsValid flag is returned.
	/// </summary>
	private bool isEmpty( int x, int y ) {
		if( x > cells.GetUpperBound(0) ) {
			return false;
		}
		if( y > cells.GetUpperBound(1) ) {
			return false;
		}
		return cells[x,y].IsValid;
	}

	/// <summary>
	/// Resets the grid to a single slot holding LayoutState.Empty().
	/// </summary>
	private void resetCellSet() {
		cells = new LayoutState[1,1];
		cells[0,0] = LayoutState.Empty();
	}


	/// <summary>
	/// Each edge test compares a slot with its neighbour; a slot on the grid border counts as an
	/// edge.
	/// </summary>
	private bool cellIsRightEdge( int x, int y ) {
		int nextTo = x + 1;
		if( nextTo > cells.GetUpperBound(0) ) {
			return true;
		} else {
			return cells[x, y] != cells[nextTo, y];
		}
	}

	private bool cellIsLeftEdge( int x, int y ) {
		int nextTo = x - 1;
		if( nextTo < 0 ) {
			return true;
		} else {
			return cells[x, y] != cells[nextTo, y];
		}
	}

	private bool cellIsBottomEdge( int x, int y ) {
		int nextTo = y+1;
		if( nextTo >  cells.GetUpperBound(1) ) {
			return true;
		} else {
			return cells[x,y] != cells[x,nextTo];
		}
	}

	/// <summary>
	/// Returns false when the slot's object also fills the slot to the left, the slot diagonally
	/// up-left, or the slot at y-1; otherwise returns true.
	/// </summary>
	private bool cellIsTopEdge( int x, int y ) {
		int nextTo = x-1;
		int below = y-1;
			if( nextTo >= 0  ) {
				if( cells[x,y] == cells[nextTo,y] ) {
					return false;
				} else if( below >= 0 && cells[x,y] == cells[nextTo,below] ) {
					return false;
				}
			}
		if( below >= 0 && cells[x,y] == cells[x,below] ) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// The default of 49 wide applies to any column with no stored entry, matching the default used
	/// by setColumnWidth.
	/// </summary>
	private int getColumnWidth( int i ) {
		if( i >= columnWidth.Count ) {
			return 49;
		} else {
			return ((ChannelSample)columnWidth[i]).Channel;
		}
	}
	private int getRowHeight( int i ) {
		if( i >= rowHeight.Count ) {
			return 26;
		} else {
			return ((ChannelSample)rowHeight[i]).Channel;
		}
	}

	private ChannelSample getColumnWidthSpec( int i ) {
		if( i >= columnWidth.Count ) {
			return new ChannelSample( 49, 49, false );
		} else {
			return (ChannelSample)columnWidth[i];
		}
	}

	private ChannelSample getRowHeightSpec( int i ) {
		if( i >= rowHeight.Count ) {
			return new ChannelSample( 26, 26, false );
		} else {
			return (ChannelSample)rowHeight[i];
		}
	}
	/// <summary>
	/// Pads the list with default entries up to index i, then stores a new entry built from width
	/// and the old entry's Value and Enabled.
	/// </summary>
	private void setColumnWidth( int i, int width ) {
		while( i > columnWidth.Count-1 ) {
			columnWidth.Add( new ChannelSample( 49, 49, false ) );
		}
		columnWidth[i] = new ChannelSample( width, ((ChannelSample)columnWidth[i]).Value, ((ChannelSample)columnWidth[i]).Enabled );
	}

	private void setRowHeight( int i, int height ) {
		while( i >  rowHeight.Count-1 ) {
			rowHeight.Add( new ChannelSample( 26, 26, false ) );
		}
		rowHeight[i] = new ChannelSample( height, ((ChannelSample)rowHeight[i]).Value, ((ChannelSample)rowHeight[i]).Enabled );
	}

	private void setColumnWidthSpec( int i, ChannelSample spec ) {
		while( i > columnWidth.Count-1 ) {
			columnWidth.Add( new ChannelSample( 49, 49, false ) );
		}
		columnWidth[i] = spec;
	}

	private void setRowHeightSpec( int i, ChannelSample spec ) {
		while( i >  rowHeight.Count-1 ) {
			rowHeight.Add( new ChannelSample( 26, 26, false ) );
		}
		rowHeight[i] = spec;
	}
	
	/// <summary>
	/// Sums count consecutive column widths starting at x, using the default for positions past the
	/// list.
	/// </summary>
	private int getTotalWidth( int x, int count ) {
		int total = 0;
		for( int i = 0; i < count; i++ ) {
			total += getColumnWidth(x+i);
		}
		return total;
	}
	private int getTotalHeight( int y, int count ) {
		int total = 0;
		for( int i = 0; i < count; i++ ) {
			total += getRowHeight( y+i );
		}
		return total;
	}

	/// <summary>
	/// Returns how many column entries are flagged Enabled.
	/// </summary>
	private int getColumnMaxCount() {
		int n = 0;
		for( int i = 0; i < columnWidth.Count; i++ ) {
			if( ((ChannelSample)columnWidth[i]).Enabled) {
				n++;
			}
		}
		return (n)++;
	}
	
	private int getRowMaxCount() {
		int n = 0;
		for( int i = 0; i < rowHeight.Count; i++ ) {
			if( ((ChannelSample)rowHeight[i]).Enabled) {
				n++;
			}
		}
		return (n)++;
	}

	/// <summary>
	/// Forward pass: each column before the first Enabled one gets the widest PreviousSize.Width
	/// among slots on its right edge, and at least its current width. The last column also takes
	/// any budget left over. Each assigned width comes off the budget and off PreviousSize.Width of
	/// that column's slots on a bottom edge.
	/// </summary>
	private void adjustColumnWidth() {
		int cols;
		bool hasStarColumn = false;
		int starColumn = -1;
		
		int max = cells.GetUpperBound(0);
		int available = maximumRows;
		int numerOfMaxCols = getColumnMaxCount();
		
		for( cols = 0; cols <= cells.GetUpperBound(0); cols++ ) {
			
			ChannelSample colSpec = getColumnWidthSpec( cols );
			if( colSpec.Enabled ) {
				hasStarColumn = true;
				break;
			}

			int minWidth = getColumnWidth( cols );
			int rows = 0;
			for( rows = 0; rows <= cells.GetUpperBound(1); rows++) {
				if( cellIsRightEdge( cols, rows) ) {
					if( cells[cols,rows].PreviousSize.Width > minWidth ) {
						minWidth = cells[cols,rows].PreviousSize.Width;
					}
				}
			}
			if( cols == cells.GetUpperBound(0) && available > minWidth ) {
				minWidth = available;
			}

			setColumnWidth( cols, minWidth );

			for( rows = 0; rows <= cells.GetUpperBound(1); rows++) {
				if( cellIsBottomEdge( cols, rows) ) {
					cells[cols,rows].PreviousSize.Width -= minWidth;
				}
			}
			available -= minWidth;
			starColumn = cols;
		}

		// With no Enabled column, the forward pass has already sized every column.
		if( !hasStarColumn ) {
			return;
		}

		// go backwards allocating the star columns
		int weight = 0;
		// Backward pass from the last column down to the one after the forward pass stopped. Any
		// Enabled column found here is in the list, so numerOfMaxCols is at least 1 and the
		// division is safe.
		for( cols = cells.GetUpperBound(0); cols > starColumn; cols-- ) {
			ChannelSample colSpec = getColumnWidthSpec( cols );
			int minWidth = getColumnWidth( cols )-1;

			int rows;
			for( rows = 0; rows <= cells.GetUpperBound(1); rows++ ) {
				if( cellIsLeftEdge(cols,rows) || colSpec.Enabled ) {
					if( cells[cols, rows].PreviousSize.Width > minWidth ) {
						minWidth = cells[cols,rows].PreviousSize.Width;
					}
				}
			}
			// Column 0 is reached here only when the first column is Enabled; it then takes any
			// remaining budget.
			if( cols == 0 && available > minWidth ) {
				minWidth = available;
			}
			int newWidth;
			if( colSpec.Enabled ) {
				// Enabled columns take a growing share of minWidth. If two Enabled columns both
				// see minWidth 100, the first one handled gets 100*1/2+1 = 51 and the next gets
				// 100*2/2+1 = 101, each at least its current width.
				newWidth = Math.Max( (minWidth*(weight+1))/numerOfMaxCols+1, getColumnWidth( cols ) );
				weight++;
			} else {
				newWidth = minWidth+1;
			}

			setColumnWidth( cols, newWidth ); 

			for( rows = 0; rows <= cells.GetUpperBound(1); rows++ ) {
				if( cellIsBottomEdge(cols, rows ) ) {
					cells[cols,rows].PreviousSize.Width -= newWidth;
				}
			}
			available -= newWidth;
		}
	}
	
	/// <summary>
	/// Each row becomes at least its current height, and one more than the tallest
	/// PreviousSize.Height among its slots on a bottom edge. That height is then subtracted from
	/// PreviousSize.Height of the row's slots on a right edge.
	/// </summary>
	private void adjustRowHeight() {
		for( int rows = 0; rows <= cells.GetUpperBound(1); rows++ ) {

			int minHeight = 0;
			
			for( int cols = 0; cols <= cells.GetUpperBound(0); cols++ ) {
				if( cellIsBottomEdge(cols, rows ) ) {
					if( cells[cols,rows].PreviousSize.Height > minHeight ) {
						minHeight = cells[cols,rows].PreviousSize.Height;
					}
				}
			}

			int newHeight = Math.Max( (int)getRowHeight(rows), minHeight+1 );
			setRowHeight( rows, newHeight );

			for( int cols = 0; cols <= cells.GetUpperBound(0); cols++ ) {
				if( cellIsRightEdge(cols, rows) ) {
					cells[cols,rows].PreviousSize.Height -= newHeight;
				}
			}
		}
	}

	/// <summary>
	/// findLayout must run before resizeCells, because placement reads the ExtraSize and
	/// AnchorPoint that findLayout writes.
	/// </summary>
	private Size _getSize() {

		Size s = findLayout();
		resizeCells();
		return s;
	}

	/// <summary>
	/// Recreates an owner's view when it has none. A view that is still null after that, or one
	/// that needs invoking from another thread, is skipped and raises no event.
	/// </summary>
	private void resizeCells() {
		foreach( LayoutState cObj in containers ) {
			if( cObj.Owner.GetView() == null ) {
				cObj.Owner.ResetView();
			}
			Control cControl = cObj.Owner.GetView();

			if( cControl != null && !cControl.InvokeRequired ) {
				cControl.Size = cObj.ExtraSize;
				cControl.Location = cObj.AnchorPoint;

				this.Controls.Add( cControl );
				if( OnPlace != null ) {
					OnPlace( this, new ChangeEventArgs( cObj.Owner ) );
				}
			}
		}
	}

	/// <summary>
	/// Entries are laid out in the order they are added, so call order decides row grouping. When
	/// no preferred width is set and the document's priority is positive, that priority becomes the
	/// minimum canvas width.
	/// </summary>
	public void AddCell( AttributeEditorBase cellDesigner, Size s ) {

		if( numberOfRows < 0 && cellDesigner.GetDocument().GetPriority() > 0 ) {
			numberOfRows = cellDesigner.GetDocument().GetPriority();
		}

		if( cellDesigner.selectedIndex > numberOfRowsInCollection ) {
			numberOfRowsInCollection = cellDesigner.selectedIndex;
		}
		containers.Add( new LayoutState( cellDesigner, s ) );

	}

	public void AddDataItem( AttributeEditorBase cellDesigner ) {
		areaCategories.Add( cellDesigner );
	}

	/// <summary>
	/// The preferred width, the largest index and existing child controls are left as they are.
	/// </summary>
	public void ClearCells() {
		containers.Clear();
		areaCategories.Clear();
	}

	/// <summary>
	/// Unlike GetItem, an out-of-range index throws instead of returning null.
	/// </summary>
	public AttributeEditorBase GetCellItem( int i ) {
		return ((LayoutState)containers[i]).Owner;
	}

	public int GetCellCount() {
		return containers.Count;
	}

	public AttributeEditorBase GetDataItem( int i ) {
		return (AttributeEditorBase)areaCategories[i];
	}

	public int GetDataItemCount() {
		return areaCategories.Count;
	}
	

	public IEnumerator GetEnumerator() {
		return containers.GetEnumerator();
	}

	/// <summary>
	/// Replaces the entry with a new LayoutState for the same owner at the same position, so row
	/// grouping is unchanged.
	/// </summary>
	public void SetCellSize( int i, Size s ) {
		containers[i] = new LayoutState( ((LayoutState)containers[i]).Owner, s );
	}

	public bool GetAutoSize() {
		return dimWidthsToContent;
	}

	/// <summary>
	/// Applies the new setting at once by recomputing and placing.
	/// </summary>
	public void SetAutoSize( bool b ) {
		dimWidthsToContent = b;
		RefreshLayout();
	}

	private delegate Size SizeCalculator();
	/// <summary>
	/// Recomputes and places on every resize; off the UI thread, the work is posted through
	/// BeginInvoke.
	/// </summary>
	protected override void OnResize ( EventArgs e ) {
		base.OnResize (e);
		if(!this.InvokeRequired) {
			_getSize();
		} else {
			this.BeginInvoke( new SizeCalculator( _getSize ) );
		}
	}

	public void SetAvailableWidth( int max ) {
		maximumRows = max;
	}

	public int GetAvailableWidth() {
		return maximumRows;
	}

	public int GetMaxItemSpan() {
		return numberOfRowsInCollection;
	}

	#region private classes
	/// <summary>
	/// One row of entries built by findLayout, holding the height of its tallest entry.
	/// </summary>
	private sealed class LayoutGroup {
		public int RowHeight = 0;
		public ArrayList Cells = new ArrayList();

		public LayoutGroup() {
		}
		
		public LayoutGroup( LayoutState cellDesigner ) {
			Cells.Add( cellDesigner );
			RowHeight = cellDesigner.InitialSize.Height;
		}

		/// <summary>
		/// Row width counts one pixel of gap per entry.
		/// </summary>
		public int GetTotalWidth() {
			int j = 0;
			foreach( LayoutState cellDesigner in Cells ) {
				j += cellDesigner.InitialSize.Width+1;
			}
			
			return j;
		}

		/// <summary>
		/// Width fraction left after the entries with a ratio; e.g. ratios 0.3 and 0.5 leave 0.2,
		/// and totals of 1 or more leave 0.
		/// </summary>
		public float GetFlexWeight() {
			float rowWidth = 0;
			foreach( LayoutState cellDesigner in Cells ) {
				if( !cellDesigner.Owner.parentNode.Equals( Fraction.Empty ) ) {
					rowWidth += cellDesigner.Owner.parentNode.GetRatio();
				}
			}

			if( rowWidth < 1.0f ) {
				return 1.0f-rowWidth;
			} else {
				return 0.0f;
			}
		}

		/// <summary>
		/// Counts entries with no ratio, which share GetFlexWeight's remainder in findLayout.
		/// </summary>
		public int GetFixedCount() {
			int num = 0;
			foreach( LayoutState cellDesigner in Cells ) {
				if( cellDesigner.Owner.parentNode.Equals( Fraction.Empty ) ) {
					num++;
				}
			}
			return num;
		}
	}
	#endregion
}
