/*
 * Holds a tile's size, brushes, frame style and a cached bitmap. Render disposes the primary and
 * secondary brushes and lets ButtonPainter rebuild the brushes for the Shape through ref this. It
 * then paints a new bitmap of TileSize using PaintTo. DrawAt renders on first use and copies the
 * cached bitmap unscaled. Because this is a struct, copies share references to the brushes, the
 * bitmap and the lock, but fields assigned later stay per copy.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

public struct TileRenderer
{
	public Size TileSize;
	public LinearGradientBrush PrimaryBrush;
	public LinearGradientBrush SecondaryBrush;
	public LinearGradientBrush HighlightBrush;
	public FrameStyle Shape;
	public bool SkipFill;
	public Color FillColor;		
	public Bitmap RenderedBitmap;
	/// <summary>
	/// Default construction leaves this null, so Render and DrawAt create it on first use; copies
	/// made before that point each get their own lock.
	/// </summary>
	private object _gBitmapLock;

	/// <summary>
	/// Brush references are shared rather than duplicated, while the bitmap is cloned, so
	/// RenderedBitmap must be non-null before this is called.
	/// </summary>
	public TileRenderer Clone()
	{
		TileRenderer pBrightness = new TileRenderer();
		pBrightness.TileSize = TileSize;
		pBrightness.PrimaryBrush = PrimaryBrush;
		pBrightness.SecondaryBrush = SecondaryBrush;
		pBrightness.HighlightBrush = HighlightBrush;
		pBrightness.Shape = Shape;
		pBrightness.SkipFill = SkipFill;
		pBrightness.FillColor = FillColor;
		pBrightness.RenderedBitmap = (Bitmap)RenderedBitmap.Clone();
		return pBrightness;
	}
	
	public void Render()
	{
		if (PrimaryBrush != null)
			PrimaryBrush.Dispose();
		if (SecondaryBrush != null)
			SecondaryBrush.Dispose();

		// Side and Raised make the same calls; Sunken sets only the border brushes, because
		// PaintTo fills it from FillColor.
		switch(Shape)
		{
			case FrameStyle.Side:
				ButtonPainter.DrawGradientFrame(ref this);
				ButtonPainter.SetBorderBrushes(ref this);
				break;
			case FrameStyle.SideHighlight:
				ButtonPainter.ApplyGradientBackground(ref this, true);
				ButtonPainter.SetHighlightBorderBrushes(ref this, true);
				break;
			case FrameStyle.Raised:
				ButtonPainter.DrawGradientFrame(ref this);
				ButtonPainter.SetBorderBrushes(ref this);
				break;
			case FrameStyle.Sunken:
				ButtonPainter.SetReversedBorderBrushes(ref this);
				break;
			case FrameStyle.Filled:
				ButtonPainter.DrawGradientFrame(ref this);
				ButtonPainter.SetBackgroundBrush(ref this, false);
				break;
			case FrameStyle.Inset:
				ButtonPainter.DrawGradientFrame(ref this);
				ButtonPainter.SetBackgroundBrush(ref this, true);
				break;
			default:
				ButtonPainter.DrawGradientFrame(ref this);
				break;
		}

		if (_gBitmapLock == null)
			_gBitmapLock = new object();
		lock (_gBitmapLock)
		{
			// With a zero or negative size, RenderedBitmap keeps its previous value, which may be
			// null.
			if (TileSize.Width > 0 && TileSize.Height > 0)
			{
				RenderedBitmap = new Bitmap(TileSize.Width, TileSize.Height);
				using (Graphics gDraw = Graphics.FromImage(RenderedBitmap))
					PaintTo(gDraw);
			}
		}
	}

	public void PaintTo(Graphics pGraphics)
	{
		switch (Shape)
		{
			case FrameStyle.Side:
			case FrameStyle.SideHighlight:
				// The fill is inset 1 pixel on every side to leave room for the border. A 10x8
				// tile gets an 8x6 fill at (1,1); a width or height of 2 or less would leave no
				// inner area.
				if (!SkipFill && TileSize.Width > 2 && TileSize.Height > 2)
					pGraphics.FillRectangle(PrimaryBrush, 1, 1, TileSize.Width - 2, TileSize.Height - 2);
				ButtonPainter.DrawSideBorders(ref this, pGraphics, Shape == FrameStyle.SideHighlight);
				break;
			case FrameStyle.Raised:
				if (!SkipFill && TileSize.Width > 2 && TileSize.Height > 2)
					pGraphics.FillRectangle(PrimaryBrush, 1, 1, TileSize.Width - 2, TileSize.Height - 2);
				ButtonPainter.DrawRaisedBorder(ref this, pGraphics);
				break;
			case FrameStyle.Sunken:
				if (!SkipFill && TileSize.Width > 2 && TileSize.Height > 2)
				{
					// A transparent or empty FillColor falls back to the hover brush.
					Brush pBrush = FillColor != Color.Transparent && !FillColor.IsEmpty ?
						new SolidBrush(FillColor) :
						ButtonPainter.GetHoverBrush();
					pGraphics.FillRectangle(pBrush, 1, 1, TileSize.Width - 2, TileSize.Height - 2);
				}
				ButtonPainter.DrawSunkenBorder(ref this, pGraphics);
				break;
			case FrameStyle.Filled:
				if (!SkipFill && TileSize.Width > 2 && TileSize.Height > 2)
					pGraphics.FillRectangle(PrimaryBrush, 1, 1, TileSize.Width - 2, TileSize.Height - 2);
				ButtonPainter.DrawFilledBorder(ref this, pGraphics);
				break;
			case FrameStyle.Inset:
				if (!SkipFill && TileSize.Width > 2 && TileSize.Height > 2)
					pGraphics.FillRectangle(PrimaryBrush, 1, 1, TileSize.Width - 2, TileSize.Height - 2);
				ButtonPainter.DrawInsetBorder(ref this, pGraphics);
				break;
			default:
				// Unknown styles fill the whole tile with PrimaryBrush and draw no border.
				if (TileSize.Width > 0 && TileSize.Height > 0)
					pGraphics.FillRectangle(PrimaryBrush, 0, 0, TileSize.Width, TileSize.Height);
				break;
		}
	}

	public void Draw(Graphics pGraphics)
	{
		DrawAt(pGraphics, new Point(0, 0));
	}

	public void DrawAt(Graphics pGraphics, Point pStart)
	{
		// Render runs only when there is no cached bitmap, so later field changes show only after
		// an explicit call to Render.
		if (RenderedBitmap == null)
			Render();
		// This is checked after Render because a non-positive size produces no bitmap.
		if (TileSize.Width <= 0 || TileSize.Height <= 0)
			return;
		if (_gBitmapLock == null)
			_gBitmapLock = new object();
		// This is the same lock Render takes while it replaces and paints the bitmap.
		lock (_gBitmapLock)
		{
			pGraphics.DrawImageUnscaled(RenderedBitmap, pStart.X, pStart.Y);
		}
	}
	
}
