using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;

/// <summary>
/// A tree grid row with an on/off switch and two buttons.
/// </summary>
public sealed class SwitchBarControl : TreeGridRow
{
	/// <summary>
	/// Whether or not the switch is on.
	/// </summary>
	private bool mExpanded;

	/// <summary>
	/// The state changed listeners.
	/// </summary>
	private StateCallback2 mStateChanged;

	/// <summary>
	/// The event to raise when the left box is clicked.
	/// </summary>
	private StateCallback2 mLeftBoxClicked;

	/// <summary>
	/// The event to raise when the right box is clicked.
	/// </summary>
	private StateCallback2 mRightBoxClicked;

	/// <summary>
	/// The clickable regions of the row.
	/// </summary>
	private ArrayList mLeftClickRegions = new ArrayList();

	/// <summary>
	/// The constructor
	/// </summary>
	public SwitchBarControl()
	{
	}

	/// <summary>
	/// The constructor.
	/// </summary>
	/// <param name="data">The data of the row.</param>
	public SwitchBarControl(object data)
		: base(data)
	{
	}

	/// <summary>
	/// Get whether or not the switch is on.
	/// </summary>
	/// <returns>True, if so; false, otherwise.</returns>
	public bool IsOn()
	{
		// The switch state is kept in mExpanded.
		return mExpanded;
	}

	/// <summary>
	/// Set whether or not the switch is on.
	/// </summary>
	/// <param name="on">True, if so; false, otherwise.</param>
	public void SetIsOn(bool on)
	{
		// Assign
		mExpanded = on;

		// Change color
		if (mExpanded)
		{
			// The highlight color shows the switch state. Nothing repaints until owner is set.
			HighlightColor = ButtonPainter.GetBorderMidColor();
		}
		else
		{
			HighlightColor = ButtonPainter.GetForeColor();
		}

		// Refresh
		if (owner != null)
		{
			owner.Refresh();
		}
	}

	/// <summary>
	/// Paint the row.
	/// </summary>
	/// <param name="graphics">The graphics context.</param>
	/// <param name="allNodes">All of the nodes.</param>
	/// <param name="typeFace">The type face.</param>
	/// <param name="maximumHeight">The maximum height.</param>
	/// <param name="rowBump">The row offset.</param>
	/// <param name="minimumHeight">The minimum height.</param>
	/// <param name="topRight">The position of the heading box.</param>
	public override void Draw(Graphics graphics, ArrayList allNodes, Font typeFace, int maximumHeight, int rowBump, int minimumHeight, int topRight)
	{
		// The base row paints first, and the switch and boxes are drawn over it.
		base.Draw(graphics, allNodes, typeFace, maximumHeight, rowBump, minimumHeight, topRight);
		// Click regions are rebuilt on every paint, so they match the last drawn layout. Before
		// the first paint no click hits them.
		mLeftClickRegions.Clear();
		
		Pen blackPen = new Pen(ButtonPainter.GetBlackColor());
		blackPen.Width = 2;
		blackPen.LineJoin = LineJoin.Round;

		// The controls start 150 px left of topRight: switch at +0 (25 wide), left box at +30 (62
		// wide), right box at +97 (50 wide), ending at +147.
		int left = topRight - 150;
		// The height is capped by the space left in the clip below this row, minus 5 px of margin.
		int height = (int)Math.Min((float)maximumHeight, graphics.ClipBounds.Height - GetBounds().Top - minimumHeight);
		height -= 5;
		
		// switch region
		Rectangle switchRegion = new Rectangle(left, rowBump + Bounds.Y + 2, 25, height);
		graphics.FillRectangle(ButtonPainter.GetGreenBrush(), switchRegion);
		graphics.DrawRectangle(blackPen, switchRegion);
		// The order regions are added here is the order SetSelected tests them.
		mLeftClickRegions.Add(new FixtureBounds(switchRegion, ListItem2.Toggle));
		
		Rectangle switchTextRegion = new Rectangle(switchRegion.X + 5, switchRegion.Y + 3, switchRegion.Width - 2, switchRegion.Height - 2);
		// Fonts are disposed in finally blocks, so a failed DrawString does not leak them.
		Font smallerFont = new Font("Tahoma", 12.0f, FontStyle.Regular, GraphicsUnit.Pixel);
		try
		{
			string text = mExpanded ? StringDecoder.DecryptString(-580166656) : StringDecoder.DecryptString(-580157877);
			graphics.DrawString(text, smallerFont, new SolidBrush(ButtonPainter.GetBlackColor()), switchTextRegion);
		}
		finally
		{
			smallerFont.Dispose();
		}
		
		left += 30;

		// left box region
		Rectangle leftRegion = new Rectangle(left, rowBump + Bounds.Y + 2, 62, height);
		graphics.FillRectangle(ButtonPainter.GetGreenBrush(), leftRegion);
		graphics.DrawRectangle(blackPen, leftRegion);
		mLeftClickRegions.Add(new FixtureBounds(leftRegion, ListItem2.LeftBox));

		Rectangle leftTextRegion = new Rectangle(leftRegion.X + 2, leftRegion.Y + 3, leftRegion.Width - 2, leftRegion.Height - 2);
		Font smallFont = new Font("Tahoma", 9.0f, FontStyle.Regular, GraphicsUnit.Pixel);
		try
		{
			graphics.DrawString(StringDecoder.DecryptString(-580185364), smallFont, new SolidBrush(ButtonPainter.GetBlackColor()), leftTextRegion);
		}
		finally
		{
			smallFont.Dispose();
		}
		
		// right box region
		left += 67;
		Rectangle editRegion = new Rectangle(left, rowBump + Bounds.Y + 2, 50, height);
		graphics.FillRectangle(ButtonPainter.GetGreenBrush(), editRegion);
		graphics.DrawRectangle(blackPen, editRegion);
		graphics.DrawRectangle(blackPen, leftRegion);
		mLeftClickRegions.Add(new FixtureBounds(editRegion, ListItem2.RightBox));
		
		Rectangle assignEditTextRegion = new Rectangle(editRegion.X + 2, editRegion.Y + 3, editRegion.Width - 2, editRegion.Height - 2);
		Font verySmallFont = new Font("Tahoma", 9.0f, FontStyle.Regular, GraphicsUnit.Pixel);
		try
		{
			graphics.DrawString(StringDecoder.DecryptString(-580139860), verySmallFont, new SolidBrush(ButtonPainter.GetBlackColor()), assignEditTextRegion);
		}
		finally
		{
			verySmallFont.Dispose();
		}
	}

	/// <summary>
	/// Add a state changed listener.
	/// </summary>
	/// <param name="eventHandler">The handling method.</param>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddStateChanged(StateCallback2 eventHandler)
	{
		mStateChanged += eventHandler;
	}

	/// <summary>
	/// Remove a state changed listener.
	/// </summary>
	/// <param name="eventHandler">The event handling method.</param>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveStateChanged(StateCallback2 eventHandler)
	{
		mStateChanged -= eventHandler;
	}

	/// <summary>
	/// Add a left box listener.
	/// </summary>
	/// <param name="eventHandler">The handling method.</param>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddLeftBoxClicked(StateCallback2 eventHandler)
	{
		mLeftBoxClicked += eventHandler;
	}

	/// <summary>
	/// Remove a left box listener.
	/// </summary>
	/// <param name="eventHandler">The event handling method.</param>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveLeftBoxClicked(StateCallback2 eventHandler)
	{
		mLeftBoxClicked -= eventHandler;
	}

	/// <summary>
	/// Add a right box listener.
	/// </summary>
	/// <param name="eventHandler">The handling method.</param>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void AddRightBoxClicked(StateCallback2 eventHandler)
	{
		mRightBoxClicked += eventHandler;
	}

	/// <summary>
	/// Remove a right box listener.
	/// </summary>
	/// <param name="eventHandler">The event handling method.</param>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public void RemoveRightBoxClicked(StateCallback2 eventHandler)
	{
		mRightBoxClicked -= eventHandler;
	}

	/// <summary>
	/// Fired when the switch is clicked.
	/// </summary>
	/// <param name="data">The event data.</param>
	public void OnToggleClicked(StateEventArgs2 data)
	{
		// Toggling flips the state, repaints and notifies the state changed listeners.
		SetIsOn(!IsOn());
		if (mStateChanged != null)
		{
			mStateChanged(data);
		}
	}

	/// <summary>
	/// Fired when the left box is clicked.
	/// </summary>
	/// <param name="data">The event data.</param>
	public void RaiseLeftBoxClicked(StateEventArgs2 data)
	{
		// A missing listener leaves the click unhandled but still swallowed by the row.
		if (mLeftBoxClicked != null)
		{
			mLeftBoxClicked(data);
		}
	}

	/// <summary>
	/// Fired when the right box is clicked.
	/// </summary>
	/// <param name="data">The event data.</param>
	public void RaiseRightBoxClicked(StateEventArgs2 data)
	{
		if (mRightBoxClicked != null)
		{
			mRightBoxClicked(data);
		}
	}

	/// <summary>
	/// Respond to a click on the row.
	/// </summary>
	/// <param name="forceExpand">Passed on to the base row.</param>
	/// <param name="view">The tree view.</param>
	/// <param name="clickLocation">The click location.</param>
	public override void SetSelected(bool forceExpand, ColumnTreeView view, Point clickLocation)
	{
		// Default
		bool handledEvent = false;
		// The regions were drawn below the header, so the click is moved up by the header height
		// before testing.
		clickLocation.Y -= ColumnTreeView.DefaultHeaderHeight;

		// Every region containing the point is handled, not only the first.
		foreach (FixtureBounds region in mLeftClickRegions)
		{
			Rectangle rect = region.Bounds;
			if (rect.Contains(clickLocation))
			{
				// Set
				handledEvent = true;
				// The row data must be a NameWrapper, or this cast throws.
				StateEventArgs2 returnValue = new StateEventArgs2(((NameWrapper)GetDataItem()).GetItem());

				// Take action
				switch (region.Item)
				{
					case ListItem2.Toggle:
						OnToggleClicked(returnValue);
						break;
					case ListItem2.LeftBox:
						RaiseLeftBoxClicked(returnValue);
						break;
					case ListItem2.RightBox:
						RaiseRightBoxClicked(returnValue);
						break;
				}
			}
		}

		// Handle the event
		if (!handledEvent)
		{
			// Only clicks outside every region reach the base selection, with the header-adjusted
			// location.
			base.SetSelected(forceExpand, view, clickLocation);
		}
	}
}
