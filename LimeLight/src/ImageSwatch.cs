using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// A swatch whose color is taken from an image.
/// </summary>
public class ImageSwatch : ColorSwatch
{
	// OPTIONS //

	private EventHandler changed;
	private int averageRed;
	private int averageGreen;
	private int averageBlue;
	private String fileName;
	private Boolean hasOpaquePixels;
	private Color dominantColor;
	private Bitmap bitmap;

	/// <summary>
	/// The default stays Short so a swatch built without a kind resolves names against the
	/// templates folder.
	/// </summary>
	public FixtureDefinition.__ImageSource DefaultSourceKind = FixtureDefinition.__ImageSource.Short;

	/// <summary>
	/// This mode of storing the image file controls whether the image is
	/// embedded in the fixture, and whether the image path will be
	/// interpreted as a full file path, as a path relative to the
	/// templates folder or as an internal image name.
	/// </summary>
	public FixtureDefinition.__ImageSource SourceKind = FixtureDefinition.__ImageSource.Short;

	// Plugin Constructors:
	public ImageSwatch(LevelTrack track)
		: base(track, "HeadType", string.Empty, 0, 255, 0)
	{
	}

	/// <summary>
	/// Available constructor for object instances.
	/// </summary>
	/// <param name="track">Current track for the swatch.</param>
	/// <param name="label">Label of the control.</param>
	/// <param name="defaultValue">
	/// Default value of the control (if no initial value
	/// is passed during construction.
	/// </param>
	/// <param name="maximum">Maximum value that can be set on this control.</param>
	/// <param name="minimum">Minimum value that can be set on this control.</param>
	/// <param name="imageName">Image path for this instance, relative to the templates folder.</param>
	/// <param name="image">Image to display.</param>
	public ImageSwatch(LevelTrack track, String label, int defaultValue, int maximum, int minimum, String imageName, Bitmap image)
		: base(track, "HeadType", label, defaultValue, maximum, minimum)
	{
		// Set the image file name:
		fileName = imageName;

		// Set the image display as well:
		this.SetBitmap(image);

		// If no image was set, then load it from its full path.
		if (this.GetBitmap() == null && fileName != null)
		{
			// Runs only when no image was passed; the path is the templates folder plus the name,
			// so a missing file throws from the Bitmap constructor.
			this.SetBitmap(new Bitmap(this.GetFullPath()));
		}
	}

	/// <summary>
	/// Registers an event handler.
	/// </summary>
	/// <param name="handler">The method to register as a listener.</param>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void AddChanged(EventHandler handler)
	{
		// Synchronized locks the instance, so adding and removing listeners from different threads
		// cannot lose a registration.
		changed += handler;
	}
	/// <summary>
	/// Unregisters an event handler.
	/// </summary>
	/// <param name="handler">The method to unregister as a listener.</param>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void RemoveChanged(EventHandler handler)
	{
		changed -= handler;
	}

	/// <summary>
	/// Get the red component of the background color.
	/// </summary>
	/// <returns>Red component of the background color.</returns>
	public int GetAverageRed()
	{
		return averageRed;
	}
	/// <summary>
	/// Get the green component of the background color.
	/// </summary>
	/// <returns>Green component of the background color.</returns>
	public int GetAverageGreen()
	{
		return averageGreen;
	}
	/// <summary>
	/// Get the blue component of the background color.
	/// </summary>
	/// <returns>Blue component of the background color.</returns>
	public int GetAverageBlue()
	{
		return averageBlue;
	}
	/// <summary>
	/// The current path to the image file (it might be a relative path).
	/// </summary>
	public string GetFileName()
	{
		return this.fileName;
	}
	/// <summary>
	/// Sets the image file name and loads the image.
	/// </summary>
	/// <param name="name">The name or path of the image.</param>
	public void SetFileName(string name)
	{
		fileName = name;

		if (fileName != null)
		{
			// Embedded images are looked up by name through the owner, never on disk.
			if (SourceKind != FixtureDefinition.__ImageSource.Embed)
			{
				// Short names are relative to the templates folder, long names are full paths.
				string path = (SourceKind == FixtureDefinition.__ImageSource.Short ? AppController.Paths.GetTemplatesFolder() : string.Empty) + fileName;

				if (File.Exists(path))
				{
					this.SetBitmap(new Bitmap(path));
					return;
				}

				// Fall back to the default image in the templates folder.
				this.fileName = "default.png";
				path = AppController.Paths.GetTemplatesFolder() + fileName;

				if (File.Exists(path))
				{
					this.SetBitmap(new Bitmap(path));
					return;
				}

				// When neither file exists the name is cleared and the swatch shows an empty 40x40
				// bitmap, so it has no opaque colour.
				this.fileName = String.Empty;
				this.SetBitmap(null);
				return;
			}

			if (this.ownerSheet != null && this.ownerSheet.GetOwner() != null)
			{
				Image embedded = this.ownerSheet.GetOwner().GetEmbeddedImage(fileName);

				if (embedded == null)
				{
					// A Short or Long name falls back to the default image, but a missing embedded
					// image throws instead.
					throw new LightingException("Embedded image not found: " + fileName);
				}

				this.SetBitmap(new Bitmap(embedded));
				return;
			}

			// The owner is not available.
			this.SetBitmap(null);
		}
	}

	/// <summary>
	/// Gets the full path to this image.
	/// </summary>
	/// <returns>String representing the full path to the image.</returns>
	public string GetFullPath()
	{
		switch (this.SourceKind)
		{
			case FixtureDefinition.__ImageSource.Embed:
				// The prefix marks the name as an internal image name rather than a file path.
				return "embedded:" + this.fileName;

			case FixtureDefinition.__ImageSource.Long:
				return this.fileName;

			case FixtureDefinition.__ImageSource.Short:
			default:
				return AppController.Paths.GetTemplatesFolder() + this.fileName;
		}
	}

	/// <summary>
	/// Draws the image.
	/// </summary>
	/// <param name="graphics">Graphics object to be drawn on.</param>
	/// <param name="width">Desired width.</param>
	/// <param name="height">Desired height.</param>
	public override void Paint(Graphics graphics, int width, int height)
	{
		if (bitmap != null)
		{
			graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bicubic;
			graphics.DrawImage(bitmap, 0, 0, width, height);
		}
	}
	/// <summary>
	/// Checks whether the current image has a primary color or not.
	/// </summary>
	/// <returns>Boolean indicating whether the image has a primary color or not.</returns>
	public Boolean HasOpaquePixels()
	{
		return hasOpaquePixels;
	}
	/// <summary>
	/// Analyzes this bitmap to determine the primary color of the head
	/// </summary>
	private void AnalyzeDominantColor(System.Drawing.Bitmap image)
	{
		try
		{
			ArrayList histogram = new ArrayList();

			// Locking as 32bpp ARGB makes every pixel exactly four bytes in B, G, R, A order,
			// whatever the source format.
			BitmapData data = image.LockBits(
				new Rectangle(new Point(0, 0), image.Size),
				ImageLockMode.ReadOnly,
				PixelFormat.Format32bppArgb);

			IntPtr memPtr = data.Scan0;
			Byte[] pixelArray = new Byte[4];

			try
			{
			for (Int32 y = 0; y < image.Height; y++)
			{
				for (Int32 x = 0; x < image.Width; x++)
				{
					// One pixel is copied per step; this walk assumes rows are packed with no
					// padding, which holds for a 32bpp image since each row is a whole number of
					// 4-byte words.
					Marshal.Copy(memPtr, pixelArray, 0, 4);

					// Quantizing first merges near-identical shades into one bucket so the
					// histogram counts broad colours.
					ColorKey temp = new ColorKey(this.Quantize(pixelArray));

					if (!temp.IsGray())
					{
						// Try to chuck this into the histogram (we really do need to chunk
						// everything into single categories first though (which the Color to
						// 32-bit color conversion does).  Not doing this will mean that we have
						// way too many options to choose from for colors.
						Int32 index = histogram.BinarySearch(temp.color);

						if (index < 0)
						{
							// The bitwise complement of a negative search result is the index
							// where the new key keeps the list sorted.
							histogram.Insert(~index, temp);
						}
						else
						{
							((ColorKey)histogram[index]).weight++;
						}
					}

					// The pointer is widened to long, so this arithmetic works in any address
					// space.
					memPtr = (IntPtr)((long)memPtr + 4);
				}
			}
			}
			finally
			{
			// Unlock runs on every path, so the bits are released even when analysis fails.
			image.UnlockBits(data);
			}

			if (histogram.Count == 0)
			{
				// An image whose every pixel quantizes to gray counts as having no colour, so the
				// display colour becomes transparent.
				hasOpaquePixels = false;
			}
			else
			{
				hasOpaquePixels = true;
				int _max = 0;
				ColorKey largestElement = new ColorKey(Color.Black);

				foreach (ColorKey element in histogram)
				{
					// Strict greater-than keeps the earliest bucket in sorted order on a tie.
					if (element.weight > _max)
					{
						_max = element.weight;
						largestElement = element;
					}
				}

				dominantColor = largestElement.color;
			}
		}
		catch (Exception)
		{
			// Any failure in analysis hides the colour rather than propagating.
			hasOpaquePixels = false;
		}
	}
	/// <summary>
	/// Converts a byte[] to a single color discounting the lower order bits.
	/// </summary>
	/// <param name="pixelValue">The pixel bytes to be converted.</param>
	/// <returns>A color from the byte pairing.</returns>
	private Color Quantize(Byte[] pixelValue)
	{
		// Channels are read as blue, green, red because of the locked byte order.
		float red = ((int)pixelValue[2]) / 64.0f;
		float green = ((int)pixelValue[1]) / 64.0f;
		float blue = ((int)pixelValue[0]) / 64.0f;

		// Rounding to steps of 64 gives levels 0, 64, 128, 192 and 255; for example 200 becomes
		// round(3.125)*64 = 192, while 240 rounds to 4*64 = 256 and is capped at 255.
		int nr = (int)(Math.Min((int)(Math.Round(red)) * 64, 255));
		int ng = (int)(Math.Min((int)(Math.Round(green)) * 64, 255));
		int nb = (int)(Math.Min((int)(Math.Round(blue)) * 64, 255));

		return Color.FromArgb(nr, ng, nb);
	}
	/// <summary>
	/// Returns the primary color of the head.
	/// </summary>
	/// <returns>Color value of the primary color of the head.</returns>
	public Color GetDominantColor()
	{
		return dominantColor;
	}

	/// <summary>
	/// Gets the image associated with the swatch.
	/// </summary>
	/// <returns>Image of the swatch.</returns>
	public Bitmap GetBitmap()
	{
		return this.bitmap;
	}

	/// <summary>
	/// Sets the image of the swatch.
	/// </summary>
	/// <param name="image">Image of the swatch.</param>
	public void SetBitmap(Bitmap image)
	{
		// Every image is scaled to 40x40 so the analysis loops and AnalyzeBackground's fixed 40
		// bounds always match the bitmap.
		Bitmap temp40x40 = new Bitmap(40, 40);

		if (image != null)
		{
			using (Graphics g = Graphics.FromImage(temp40x40))
			{
				g.DrawImage(image, 0, 0, 40, 40);
			}
		}

		this.bitmap = temp40x40;

		// Both analyses run on the scaled copy, never on the caller's image, so the caller keeps
		// ownership of it.
		this.AnalyzeBackground(temp40x40);
		this.AnalyzeDominantColor(bitmap);
	}

	/// <summary>
	/// Returns the color of this swatch.
	/// </summary>
	/// <returns>Color value of the swatch.</returns>
	public override Color GetDisplayColor()
	{
		if (hasOpaquePixels)
		{
			return dominantColor;
		}
		else
		{
			return Color.Transparent;
		}
	}

	/// <summary>
	/// Analyzes a bitmap to determine the background color of the image.
	/// Uses the top-left pixel as the starting color and moves it halfway
	/// towards each pixel that is not nearly black.
	/// </summary>
	private void AnalyzeBackground(Bitmap image)
	{
		// The top-left pixel seeds the average; the loops below start at 1, so the first row and
		// first column are never blended in.
		averageRed = image.GetPixel(0, 0).R;
		averageGreen = image.GetPixel(0, 0).G;
		averageBlue = image.GetPixel(0, 0).B;

		for (int x = 1; x < 40; x++)
		{
			for (int y = 1; y < 40; y++)
			{
				Color pix = image.GetPixel(x, y);

				// Skip it if it's just some random black pixel (these backgrounds have sharp borders).
				if ((pix.B + pix.R + pix.G) > 30)
				{
					int red = (pix.R - averageRed);
					// Each step moves halfway toward the pixel, so the latest pixels dominate;
					// integer division truncates toward zero, e.g. 100 toward 51 gives 100 +
					// (-49/2) = 76.
					averageRed += (red/2);

					int green = (pix.G - averageGreen);
					averageGreen += (green/2);

					int blue = (pix.B - averageBlue);
					averageBlue += (blue/2);
				}
			}
		}
	}

	/// <summary>
	/// Fills the data row with the values of this swatch.
	/// </summary>
	protected override void FillDataRow(Boolean notify)
	{
		if (this.dataRow != null)
		{
			try
			{
				// Set image
				Bitmap _img16x16 = new Bitmap(16, 16);
				using (Graphics g = Graphics.FromImage(_img16x16))
				{
					this.Paint(g, 16, 16);
				}
				dataRow["img"] = _img16x16;
			}
			catch (Exception err)
			{
				AppController.LogException(LimeLight.LogDetail.Normal, this, "Rendering Image", err);
			}

			// Set type
			try
			{
				dataRow["typ"] = "HeadType";
			}
			catch (Exception err)
			{
				AppController.LogException(LimeLight.LogDetail.Normal, this, "Setting Type", err);
			}

			// Set path
			try
			{
				dataRow["pth"] = fileName;
			}
			catch (Exception err)
			{
				AppController.LogException(LimeLight.LogDetail.Normal, this, "Setting Path", err);
			}

			// Set options that depend upon if the mapping is single or double based.
			if ((int)ownerSheet.GetPaletteType() == 0)
			{
				// Set single value
				try
				{
					dataRow["sgl"] = thirdChannel;
				}
				catch (Exception err)
				{
					AppController.LogException(LimeLight.LogDetail.Normal, this, "Setting single", err);
				}
			}
			else
			{
				// Set mapping value
				try
				{
					dataRow["mmn"] = firstChannel;
				}
				catch (Exception err)
				{
					AppController.LogException(LimeLight.LogDetail.Normal, this, "Setting Map-MIN", err);
				}

				// Set mapping value
				try
				{
					dataRow["mmx"] = secondChannel;
				}
				catch (Exception err)
				{
					AppController.LogException(LimeLight.LogDetail.Normal, this, "Setting Map-MAX", err);
				}
			}

			// Only notify listeners when asked to.
			if (notify == true)
			{
				// Send off the We're Updated event.
				if (changed != null)
				{
					// Listeners are raised only after all columns are written, so they see a
					// complete row.
					changed(this, new EventArgs());
				}
			}
		}
	}
}
