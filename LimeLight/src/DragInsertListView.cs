using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

// A Listview which can also accept drag-and-drop operations.
internal sealed class DragInsertListView : ListView
{
	// A event that allows us to pass the insertion position along with the
	// DragEventArgs.
	private DragEventHandler DroppedEvent;

	private int hitItem = 0;
	private int indexInsert;

	public DragInsertListView()
	{
		
		// If we needed to generate an event when data is moving across the listvew
		// we can hook into these events.

		// Drag events are triggered.
		this.DragEnter += new DragEventHandler(delegate(object sender, DragEventArgs e) 
			{
				e.Effect = DragDropEffects.Move;
			});

		// Drop event is triggered.
		this.DragDrop += new DragEventHandler(DragDropList_DragDrop);

		// Called while item is being dragged.
		this.DragOver += new DragEventHandler(this.DragDropList_DragOver);

		// Drag leaves the listview
		this.DragLeave += new EventHandler(this.DragDropList_DragLeave);
	}


	// Create behaved event add/remove container.
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddDragDropHandler(DragEventHandler handler)
	{
		DroppedEvent += handler;
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveDragDropHandler(DragEventHandler handler)
	{
		DroppedEvent -= handler;
	}



	// Event is triggered when the drop event is fired.
	private void DragDropList_DragDrop(object sender, DragEventArgs e)
	{
		// Trigger our DroppedEvent, passing the insertion index along.
		DroppedEvent(this, new IndexedDragEventArgs2(e, indexInsert));
		this.Refresh();
	}

	// Event is triggered when mouse leaves control.
	private void DragDropList_DragLeave(object sender, EventArgs e)
	{
		this.Refresh();
	}

	// Event is triggered while the drag is over the control.
	private void DragDropList_DragOver(object sender, DragEventArgs e)
	{
		// Create an empty rectangle.
		Rectangle lastPoint = new Rectangle();
		Rectangle pointRect;

		// Point is the location of the mouse over the control.
		Point point = this.PointToClient(new Point(e.X, e.Y));

		// Now we need to determine if we are in an item (and where) or are
		// below the list and working on an item that doesn't exist.
		ListViewItem pointItem = this.GetItemAt(point.X, point.Y);

		// Was there an item in the list?
		if (Items.Count > 0)
		{
			// Is this point unoccupied?
			if (pointItem == null)
			{
				// Grab the last item in the list box so we can key off of
				// it to display a cursor.
				pointItem = Items[Items.Count - 1];
				pointRect = pointItem.Bounds;

				lastPoint.X = pointRect.X;
				// A 2-pixel line along the bottom edge of the last item, marking an append at
				// Items.Count.
				lastPoint.Y = pointRect.Y + pointRect.Height - 2;
				lastPoint.Width = pointRect.Width;
				lastPoint.Height = 2;

				// We get here by dragging an item below in a list that already
				// has items in it.
				indexInsert = Items.Count;
			}
			else
			{
				// Grab the size and placement so that we can render
				// a insertion cursor line to help see where it is going to
				// go.
				pointRect = pointItem.Bounds;

				lastPoint.X = pointRect.X;
				lastPoint.Width = pointRect.Width;
				lastPoint.Height = 2;

				// Determine if we need to display the cursor above or
				// below the destination.
				if (point.Y < (pointItem.Bounds.Top + (pointItem.Bounds.Height / 2)))
				{
					// Are we the first item?
					if (pointItem.Index == 0)
					{
						lastPoint.Y = pointRect.Y;
						indexInsert = 0;
					}
					else
					{
						// We are above a item.  We need to grab the bounds of the
						// item above the destination.
						pointItem = Items[pointItem.Index - 1];
						pointRect = pointItem.Bounds;
						lastPoint.Y = pointRect.Y + pointRect.Height - 2;
						// Drawn under the item above, so this index equals the hovered item's
						// index.
						indexInsert = pointItem.Index + 1;							
					}
				}
				else
				{
					// We are below an item.
					pointItem = Items[pointItem.Index];
					pointRect = pointItem.Bounds;
					lastPoint.Y = pointRect.Y + pointRect.Height - 2;
					indexInsert = pointItem.Index + 1;
				}

				// Track the last place we created a line for this drag.
				// We will use this to erase that line to not clutter the display.
				if ((pointItem.Index != hitItem) || (hitItem == 0))
				{
					// Redraw the items the cursor line is getting moved across so that it goes away.
					RedrawItems(hitItem, hitItem, false);
					hitItem = pointItem.Index;
				}
			}

			// This code draws a line to indicate where a successful drop
			// will place the item.
			Graphics gfx = this.CreateGraphics();
			gfx.Flush(System.Drawing.Drawing2D.FlushIntention.Sync);
			gfx.FillRectangle(Brushes.Black, lastPoint);				
			gfx.Dispose();

			return;
		}

		// Just to make sure it is cleared.
		indexInsert = 0;
	}

}
