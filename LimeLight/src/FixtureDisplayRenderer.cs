/*
 * Draws a fixture's state into a cached bitmap made of three stacked 24-pixel squares: intensity
 * and shutter bars, a colour swatch and a gobo image. Channels arrive through the public channel
 * fields and AddChannel, which fills the watcher list used for colour. RenderToBuffer paints the
 * selected layers into the buffer under bufferLock, and DrawBuffer later copies that buffer onto a
 * caller's Graphics at offset plus origin. Each layer method returns whether it repainted:
 * intensity and gobo skip unchanged values, and colour waits for a watcher to report data. Two
 * settings read from SettingsStore choose between flat mixed colour and image-based rendering.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;

public sealed class FixtureDisplayRenderer
{
	private LimeLight.GUI.fixtureDisplay display;

	/// <summary>
	/// The order of this list fixes the vertical order of the layers, because RenderPartsAt gives
	/// each entry the next 24-pixel slot.
	/// </summary>
	private ArrayList layers = new ArrayList();
	private Size cellSize;
	private bool useImageRendering;
	private bool useSingleImage = true;
	private Point offset = new Point();
	/// <summary>
	/// Read and replaced only while bufferLock is held, so that rendering and copying never
	/// overlap.
	/// </summary>
	private System.Drawing.Bitmap buffer;

	private object bufferLock = new object();

	public Channel IntensityChannel;
	public Channel ShutterChannel;
	public Channel GoboChannel;

	public bool Active = true;

	private System.Drawing.Image overrideImage;
	private float masterLevel;
	/// <summary>
	/// These sentinels start at -1, so the first draw redraws unless the channel reports exactly
	/// -1.
	/// </summary>
	private float lastIntensity = -1f;
	private IndicatorState lastShutterState;
	private float lastGoboValue = -1f;
	private ArrayList sourcedChannels = new ArrayList();
	/// <summary>
	/// Watcher order matters: element 0 is treated as the primary colour channel by MixColour and
	/// RenderColourImage.
	/// </summary>
	private ArrayList watchers = new ArrayList();
	/// <summary>
	/// A 20×20 image drawn at origin + 2 fills the inside of a 24-pixel cell; the outline sits at
	/// offsets 1–22 and the highlight at 0–23.
	/// </summary>
	private static Size imageSize = new Size(20, 20);
	public enum RenderLayers
	{
        None,
        Intensity = 1,
        Color = 2,
        Gobo = 4,
        All = Intensity | Color | Gobo
    }

	public FixtureDisplayRenderer(LimeLight.GUI.fixtureDisplay display)
	{
		this.display = display;
		this.layers.Add(RenderLayers.Intensity);
		this.layers.Add(RenderLayers.Color);
		this.layers.Add(RenderLayers.Gobo);
		// With three layers the cell is 24×72. This must be set before CreateBuffer, which sizes
		// the bitmap from GetCellSize.
		this.cellSize = new Size(24, this.layers.Count * 24);
		this.CreateBuffer();

		this.masterLevel = 0f;
		this.overrideImage = null;

		//listen for changes in settings here
		this.OnSettingsChanged(new FilterEventArgs(true, AccessLevel.llSettingAll));
		SettingsStore.AddSourceZeroChanged(new FilterCallback(this.OnSettingsChanged));
	}

	#region Render Processing

	private System.Drawing.Region clipRegion = new System.Drawing.Region();
    public void SetRegion(Region region)
    {
        this.clipRegion = region;
    }
    public Region GetRegion()
    {
        return this.clipRegion;
    }

	private void OnSettingsChanged(FilterEventArgs args)
	{
		// Each flag is reloaded only when the change matches its key, and it defaults to true.
		if (args.Matches(StringDecoder.DecryptString(-580189510)))
		{
		    this.useImageRendering = SettingsStore.GetBool(StringDecoder.DecryptString(-580189510), true, StoreScope.regRead);
		}
		if (args.Matches(StringDecoder.DecryptString(-580189624)))
		{
		    this.useSingleImage = SettingsStore.GetBool(StringDecoder.DecryptString(-580189624), true, StoreScope.regRead);
		}
	}

	private void CreateBuffer()
	{
		object lockObject;
		Monitor.Enter(lockObject = this.bufferLock);
		try
		{
			this.buffer = new Bitmap(this.GetCellSize().Width, this.GetCellSize().Height);
		}
		finally
		{
			Monitor.Exit(lockObject);
		}
	}

	private void DrawHighlight(Graphics graphics, Point origin)
	{
		int size = 23;
		Pen whitePen = new Pen(ButtonPainter.GetHighlightWhite());
		Pen midPen = new Pen(ButtonPainter.GetBorderMidColor());
		Graphics lockObject;
		// Locks on the Graphics object itself, so concurrent callers sharing one Graphics draw
		// these four lines one at a time.
		Monitor.Enter(lockObject = graphics);
		try
		{
			//highlight
			graphics.DrawLine(midPen, origin.X, origin.Y, origin.X + size, origin.Y);
			graphics.DrawLine(whitePen, origin.X, origin.Y + size, origin.X + size, origin.Y + size);
			graphics.DrawLine(midPen, origin.X, origin.Y + 1, origin.X, origin.Y + size);
			graphics.DrawLine(whitePen, origin.X + size, origin.Y + 1, origin.X + size, origin.Y + size);
		}
		finally
		{
			Monitor.Exit(lockObject);
		}
	}

	private void DrawOutline(Graphics graphics, Point origin)
	{
		Pen pen = new Pen(Color.Black);
		int size = 22;
		//outer side
		graphics.DrawLine(pen, origin.X + 1, origin.Y + 1, origin.X + size, origin.Y + 1);
		graphics.DrawLine(pen, origin.X + 1, origin.Y + size, origin.X + size, origin.Y + size);
		graphics.DrawLine(pen, origin.X + 1, origin.Y + 2, origin.X + 2, origin.Y + 2);
		graphics.DrawLine(pen, origin.X + size - 1, origin.Y + 2, origin.X + size, origin.Y + 2);
		graphics.DrawLine(pen, origin.X + 1, origin.Y + size - 1, origin.X + 2, origin.Y + size - 1);
		graphics.DrawLine(pen, origin.X + size - 1, origin.Y + size - 1, origin.X + size, origin.Y + size - 1);
		graphics.DrawLine(pen, origin.X + 1, origin.Y + 3, origin.X + 1, origin.Y + size - 2);
		graphics.DrawLine(pen, origin.X + size, origin.Y + 3, origin.X + size, origin.Y + size - 2);
	}

	private bool DrawIntensity(Graphics graphics, Point origin)
	{
		// Returns false with nothing drawn when neither channel is set, or when the level and
		// shutter state match the last draw.
		if (this.IntensityChannel != null || this.ShutterChannel != null)
		{
			float level = 0f;
			if (this.IntensityChannel != null)
			{
				level = this.IntensityChannel.GetValue();
			}
			IndicatorState state = IndicatorState.Closed;
			if (this.ShutterChannel != null)
			{
				float shutterValue = this.ShutterChannel.GetValue();
				// A positive shutter value means open and exactly -2 means strobe; anything else
				// stays closed.
				if (shutterValue > 0f)
				{
					state = IndicatorState.Open;
				}
				else if (shutterValue == -2f)
				{
					state = IndicatorState.Strobe;
				}
			}
			if (level != this.lastIntensity || state != this.lastShutterState)
			{
				this.lastIntensity = level;
				this.lastShutterState = state;

				// Clears the inner 22×22 area, because the bars are drawn over whatever the buffer
				// held before.
				graphics.FillRectangle(Brushes.Black, origin.X + 1, origin.Y + 1, 22, 22);

				this.DrawHighlight(graphics, origin);

				int height = 20;
				int top = origin.Y + 2;
				int bottom = origin.Y + height + 1;
				int barWidth = 9;
				int left = origin.X;
				int right = left + 22 - 1;
                //Sets the colour of the LensDisplayer and its bars
				Pen pen = Pens.White;
				Brush brush = Brushes.White;
				if (this.IntensityChannel != null)
				{
					// The level is truncated to whole pixels. At 0.5 the height is 10, bottom is
					// origin.Y+21 and barTop is +12. The top and bottom lines land on 12 and 21,
					// and the fill covers 13–20. A height of 1 draws only the bottom line, and a
					// height of 2 draws no fill.
					int barHeight = (int)((float)height * level);
					if (barHeight > 0)
					{
						//top of bar
						int barTop = bottom - barHeight + 1;

						//bottom line of bar
						graphics.DrawLine(pen, left + 3, bottom, left + barWidth, bottom);
						
						if (barTop < bottom)
						{
							//top of bar
							graphics.DrawLine(pen, left + 3, barTop, left + barWidth, barTop);
							
							if (barTop < bottom - 1)
							{
                                //bar contents
								graphics.FillRectangle(brush, left + 2, barTop + 1, barWidth, barHeight - 2);
							}
						}
					}
				}
				// Open and strobe draw the same full-height bar on the right side of the square.
				if (this.ShutterChannel != null && state != IndicatorState.Closed)
				{
					graphics.DrawLine(pen, right - barWidth + 2, bottom, right - 1, bottom);
					graphics.DrawLine(pen, right - barWidth + 2, top, right - 1, top);
					graphics.FillRectangle(brush, right - barWidth + 1, top + 1, barWidth, height - 2);
				}
				return true;
			}
		}
		return false;
	}

    public bool DrawColor(Graphics graphics, Point origin)
    {
        // Draws only when there is at least one watcher and a source has flagged new data;
        // otherwise the previous swatch stays in the buffer.
        if (watchers.Count > 0 && this.CheckDataReady())
        {
            bool noPress = true;
            // If any sourced channel's current source uses a snap palette, noPress becomes false
            // and forces image rendering.
            foreach (Channel channel in this.sourcedChannels)
            {
                LevelTrack chanPress = channel.FindCurrentSource();
                if (chanPress != null)
                {
                    if (chanPress.GetPaletteType() == LimeLight.LLDataStructure.__palType.snap)
                    {
                        noPress = false;
                        break;
                    }
                }
            }
            Bitmap image;
            // Image mode uses the flat mix only for a fixture with no gobo and no snap source;
            // with image rendering off, the flat mix is always used.
            if (this.useImageRendering)
            {
                if (!this.display.Represents.HasGobo && noPress)
                {
                    image = this.MixColour();
                }
                else
                {
                    image = this.RenderColourImage();
                }
            }
            else
            {
                image = this.MixColour();
            }

            graphics.DrawImageUnscaled(image, origin.X + 2, origin.Y + 2);

            this.DrawOutline(graphics, origin);
            this.DrawHighlight(graphics, origin);
            return true;
        }
        return false;
    
    }

    public bool DrawGobo(Graphics graphics, Point origin)
	{
		if (this.GoboChannel != null)
		{
			float value = this.GoboChannel.GetValue();
			// The image is re-rendered only when the gobo value changes; an unchanged value
			// returns false.
			if (value != this.lastGoboValue)
			{
				this.lastGoboValue = value;
				bool hasImage;
				Image image = this.GoboChannel.RenderImage(FixtureDisplayRenderer.imageSize, out hasImage);
				graphics.DrawImageUnscaled(image, origin.X + 2, origin.Y + 2);
				this.DrawOutline(graphics, origin);
				this.DrawHighlight(graphics, origin);
				return true;
			}
		}
		return false;
	}

	public bool RenderAll()
	{
		return this.RenderToBuffer(RenderLayers.All);
	}

	public bool RenderToBuffer(RenderLayers parts)
	{
		bool result = false;
		object lockObject;
		Monitor.Enter(lockObject = this.bufferLock);
		try
		{
			// The buffer is not cleared first, so a layer that returns false keeps its earlier
			// pixels.
			using (Graphics graphics = Graphics.FromImage(this.buffer))
			{
				result = this.RenderParts(graphics, parts);
			}
		}
		finally
		{
			Monitor.Exit(lockObject);
		}
		return result;
	}

	public void DrawBuffer(ref Graphics graphics, Point origin)
	{
		Point location = this.offset;
		// The drawing position is the stored offset shifted by the caller's origin.
		location.Offset(origin);
		if (this.buffer == null)
		{
			this.CreateBuffer();
		}
		object lockObject;
		Monitor.Enter(lockObject = this.bufferLock);
		try
		{
			graphics.DrawImageUnscaled(this.buffer, location);
		}
		finally
		{
			Monitor.Exit(lockObject);
		}
	}

	public Bitmap GetBuffer()
	{
		if (this.buffer == null)
		{
			this.CreateBuffer();
		}
		return this.buffer;
	}

	public bool RenderParts(Graphics graphics, RenderLayers parts)
	{
		return this.RenderPartsAt(graphics, parts, new Point(0, 0));
	}

	public bool RenderPartsAt(Graphics graphics, RenderLayers parts, Point origin)
	{
		Point point = origin;
		bool result = false;
		// The point moves down 24 pixels for every layer, drawn or not, so Intensity stays at y 0,
		// Color at 24 and Gobo at 48.
		foreach (RenderLayers layer in this.layers)
		{
			bool drawn = false;
			switch (layer)
			{
			case RenderLayers.Intensity:
				if ((parts & RenderLayers.Intensity) != RenderLayers.None)
				{
					drawn = this.DrawIntensity(graphics, point);
				}
				break;
			case RenderLayers.Color:
				if ((parts & RenderLayers.Color) != RenderLayers.None)
				{
					drawn = this.DrawColor(graphics, point);
				}
				break;
			case RenderLayers.Gobo:
				if ((parts & RenderLayers.Gobo) != RenderLayers.None)
				{
					drawn = this.DrawGobo(graphics, point);
				}
				break;
			}
			point.Y += 24;
			if (drawn)
			{
				result = true;
			}
		}
		return result;
	}

    private bool CheckDataReady()
    {
        bool result = false;
        // TestAndClear is called on every watcher instead of stopping at the first true one, so
        // all of them are visited in one pass.
        foreach (ValueWatcher fixtureElement in this.watchers)
        {
            if (fixtureElement.Source.DataReady.TestAndClear())
            {
                result = true;
            }
        }
        return result;
    }

    private Bitmap MixColour()
    {
        // Requires at least one watcher; DrawColor checks this before calling. With a single
        // watcher and single-image mode, that channel's own image is returned.
        Channel channel = ((ValueWatcher)this.watchers[0]).Source;
        if (this.watchers.Count <= 1 && this.useSingleImage)
        {
            return (Bitmap)channel.GetImage(FixtureDisplayRenderer.imageSize);
        }
        float red;
        float green;
        float blue;
        // The mix starts from white when the primary channel reports IsGobo, and from its own RGB
        // levels otherwise.
        if (channel.IsGobo())
        {
            red = 1f;
            green = 1f;
            blue = 1f;
        }
        else
        {
            red = channel.GetRedLevel();
            green = channel.GetGreenLevel();
            blue = channel.GetBlueLevel();
        }
        int mixParts = 0;
        foreach (ValueWatcher fixtureElement in this.watchers)
        {
            Channel part = fixtureElement.Source;
            if (part.HasValue())
            {
                if (part.IsGobo())
                {
                    // Only the first three qualifying parts take part, because the counter is
                    // compared before it is incremented (0, 1 and 2 pass, 3 and later are
                    // skipped). The primary itself is not excluded from this branch.
                    if (mixParts++ >= 3)
                    {
                        continue;
                    }
                    switch (part.GetColourMix())
                    {
                    case LimeLight.LLDataStructure.__colMixPart.Red:
                        red *= part.GetRedLevel();
                        continue;
                    case LimeLight.LLDataStructure.__colMixPart.Green:
                        green *= part.GetGreenLevel();
                        continue;
                    case LimeLight.LLDataStructure.__colMixPart.Blue:
                        blue *= part.GetBlueLevel();
                        continue;
                    // Cyan, magenta and yellow scale red, green and blue respectively. For
                    // example, white with a cyan part whose red level is 0.2 becomes (0.2, 1, 1).
                    case LimeLight.LLDataStructure.__colMixPart.Cyan:
                        red *= part.GetRedLevel();
                        continue;
                    case LimeLight.LLDataStructure.__colMixPart.Magenta:
                        green *= part.GetGreenLevel();
                        continue;
                    case LimeLight.LLDataStructure.__colMixPart.Yellow:
                        blue *= part.GetBlueLevel();
                        continue;
                    }
					continue;
                }
                else if (part != channel && (part.GetKind() != AttributeKeys.GetGoboKind() || part.IsOverridden()))
                {
                    red *= part.GetRedLevel();
                    green *= part.GetGreenLevel();
                    blue *= part.GetBlueLevel();
                }
            }
        }
        Bitmap bitmap = new Bitmap(FixtureDisplayRenderer.imageSize.Width, FixtureDisplayRenderer.imageSize.Height);
        HsvColor colour = new HsvColor();
        colour.SetRedFraction(red);
        colour.SetGreenFraction(green);
        colour.SetBlueFraction(blue);
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
            graphics.Clear(colour.ToColor());
        }
        return bitmap;
    }

    private Bitmap RenderColourImage()
    {
        Channel channel = ((ValueWatcher)this.watchers[0]).Source;
        // A null primary source yields a blank 20×20 bitmap.
        if (channel != null)
        {
            Bitmap tmpImg;
            if (channel.IsGobo())
            {
                // For an IsGobo primary, the base colour is built from its colour-mix parts before
                // the filters are applied.
                tmpImg = this.MixFromParts();
                return this.ApplyFilters(tmpImg, channel, FixtureDisplayRenderer.imageSize);
            }
			tmpImg = (Bitmap)channel.GetImage(FixtureDisplayRenderer.imageSize);
            return this.ApplyFilters(tmpImg, channel, FixtureDisplayRenderer.imageSize);
        }
        return new Bitmap(FixtureDisplayRenderer.imageSize.Width, FixtureDisplayRenderer.imageSize.Height);
    }

    private Bitmap MixFromParts()
    {
        Bitmap bitmap = new Bitmap(FixtureDisplayRenderer.imageSize.Width, FixtureDisplayRenderer.imageSize.Height);
        HsvColor colour = new HsvColor();
        // A fixture that mixes cyan, magenta and yellow takes each primary from its complement.
        colour.SetRedFraction((this.FindColourPart(LimeLight.LLDataStructure.__colMixPart.Red) ?? this.FindColourPart(LimeLight.LLDataStructure.__colMixPart.Cyan)).GetRedLevel());
        colour.SetGreenFraction((this.FindColourPart(LimeLight.LLDataStructure.__colMixPart.Green) ?? this.FindColourPart(LimeLight.LLDataStructure.__colMixPart.Magenta)).GetGreenLevel());
        colour.SetBlueFraction((this.FindColourPart(LimeLight.LLDataStructure.__colMixPart.Blue) ?? this.FindColourPart(LimeLight.LLDataStructure.__colMixPart.Yellow)).GetBlueLevel());
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
            graphics.Clear(colour.ToColor());
        }
        return bitmap;
    }

    private Channel FindColourPart(LimeLight.LLDataStructure.__colMixPart mixPart)
    {
        // Returns the first watcher in list order whose source has the given mix part, or null if
        // there is none.
        foreach (ValueWatcher fixtureElement in this.watchers)
        {
            if (fixtureElement.Source.GetColourMix() == mixPart)
            {
                return fixtureElement.Source;
            }
        }
        return null;
    }

    private Bitmap ApplyFilters(Bitmap source, Channel exclude, Size size)
    {
        Bitmap bitmap = new Bitmap(source);
        new HsvColor();
        Bitmap filtered = null;
        foreach (ValueWatcher fixtureElement in this.watchers)
        {
            Channel part = fixtureElement.Source;
            // Only valued channels other than the excluded primary whose title has the decoded
            // suffix act as filters.
            if (part != exclude && part.HasValue() && part.GetTitle().EndsWith(StringDecoder.DecryptString(-580189585)))
            {
                if (part.GetKind() == AttributeKeys.GetColourMixKind())
                {
                    if (filtered == null)
                    {
                        // The first filter multiplies against the source, and later ones against
                        // the result so far. Multiply writes into the part's own image and returns
                        // it.
                        filtered = this.Multiply(source, (Bitmap)part.GetImage(size));
                    }
                    else
                    {
                        filtered = this.Multiply(filtered, (Bitmap)part.GetImage(size));
                    }
                }
                if (part.GetKind() == AttributeKeys.GetGoboKind())
                {
                    if (filtered == null)
                    {
                        bool hasImage;
                        Bitmap partImage = (Bitmap)part.RenderImage(size, out hasImage);
                        // Gobo parts contribute only when RenderImage reports that an image
                        // exists.
                        if (hasImage)
                        {
                            filtered = this.Multiply(source, partImage);
                        }
                    }
                    else
                    {
                        bool hasNextImage;
                        Bitmap nextImage = (Bitmap)part.RenderImage(size, out hasNextImage);
                        if (hasNextImage)
                        {
                            filtered = this.Multiply(filtered, nextImage);
                        }
                    }
                }
            }
        }
        // With no filter applied, an unmodified copy of the source is returned.
        if (filtered != null)
        {
            bitmap = filtered;
        }
        return bitmap;
    }

    private unsafe Bitmap Multiply(Bitmap source, Bitmap target)
    {
        Bitmap bitmap = new Bitmap(source);
        // Works on a fixed 20×20 area and assumes 4 bytes per pixel in blue, green, red order with
        // contiguous rows. The alpha byte at +3 is left untouched.
        Rectangle rect = new Rectangle(0, 0, 20, 20);
        BitmapData sourceData = source.LockBits(rect, ImageLockMode.ReadOnly, source.PixelFormat);
        BitmapData targetData = target.LockBits(rect, ImageLockMode.ReadWrite, target.PixelFormat);
        IntPtr scan = sourceData.Scan0;
        byte* src = (byte*)scan.ToPointer();
        void* targetScan = targetData.Scan0.ToPointer();
        byte* dst = (byte*)targetScan;
        int index = 0;
        // The index runs linearly through all 400 pixels, so the x/y nesting only counts them.
        for (int x = 0; x < source.Width; x++)
        {
            for (int y = 0; y < source.Height; y++)
            {
                //blue
                byte* srcPixel = src + index;
                byte srcBlue = *srcPixel;
                float srcBlueLevel = (float)srcBlue / 255f;
                byte dstBlue = dst[index];
                float dstBlueLevel = (float)dstBlue / 255f;
                // Each channel becomes the product of the two levels; for example, source 128 over
                // target 255 gives about 128, and anything over 0 gives 0.
                byte blue = (byte)(srcBlueLevel * dstBlueLevel * 255f);
                dst[index] = blue;

                //green
                byte srcGreen = *(src + index + 1);
                float srcGreenLevel = (float)srcGreen / 255f;
                byte dstGreen = *(dst + index + 1);
                float dstGreenLevel = (float)dstGreen / 255f;
                byte green = (byte)(srcGreenLevel * dstGreenLevel * 255f);
                *(dst + index + 1) = green;


                //red
                byte srcRed = *(src + index + 2);
                float srcRedLevel = (float)srcRed / 255f;
                byte dstRed = *(dst + index + 2);
                float dstRedLevel = (float)dstRed / 255f;
                byte red = (byte)(srcRedLevel * dstRedLevel * 255f);
                *(dst + index + 2) = red;

                index += 4;
            }
        }
        source.UnlockBits(sourceData);
        target.UnlockBits(targetData);
        // The result is written into target in place, and target is what is returned.
        return target;
    }
	#endregion Render Processing
	#region Helpers

	public Image GetOverrideImage()
	{
		return this.overrideImage;
	}

	public void SetOverrideImage(Image image)
	{
		this.overrideImage = image;
	}

	public void SetMasterLevel(float level)
	{
		// Levels outside 0 to 1 are rejected with a LightingException.
		if (level > 1f)
		{
			throw new LightingException(StringDecoder.DecryptString(-580189580));
		}
		if (level < 0f)
		{
			throw new LightingException(StringDecoder.DecryptString(-580189666));
		}
		this.masterLevel = level;
	}

	public float GetMasterLevel()
	{
		return this.masterLevel;
	}

	public Point GetOffset()
	{
		return this.offset;
	}

	public void SetOffset(Point point)
	{
		this.offset = point;
	}

	public Size GetCellSize()
	{
		return this.cellSize;
	}

	public int GetOffsetX()
	{
		return this.offset.X;
	}

	public void SetOffsetX(int x)
	{
		this.offset.X = x;
	}

	public int GetOffsetY()
	{
		return this.offset.Y;
	}

	public void SetOffsetY(int y)
	{
		this.offset.Y = y;
	}

	public void AddChannel(Channel channel)
	{
		// Every channel gets a watcher in call order, so the first one added becomes the primary
		// colour channel. Only channels with at least one source are also checked for snap
		// palettes.
		this.watchers.Add(new ValueWatcher(channel));
		if (channel.GetSourceCount() > 0)
		{
			this.sourcedChannels.Add(channel);
		}
	}

	#endregion Helpers
	#region Fixture Element states

	private enum IndicatorState
	{
		/// <summary>
		/// Closed is the default value, so lastShutterState starts as Closed.
		/// </summary>
		Closed,
		Open,
		Strobe
	}

    #endregion Fixture Element states
}
