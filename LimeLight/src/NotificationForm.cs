using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Xml;

using LimeLight.LLDataStructure;

/// <summary> A popup, allows for text and link. </summary>
public sealed class NotificationForm : Form
{
	#region Constructors

	/// <summary> Creates a new popup. </summary>
	public NotificationForm()
	{
		InitializeComponent();
		
		// Manual, so the Location set by PositionWindow is used.
		StartPosition = FormStartPosition.Manual;

		// Removed in OnClosed; a popup that is never closed stays in both lists.
		FormManager.minimizableForms.Add(this);
		FormManager.topMostForms.Add(this);

		// Must precede the pens and fonts below, which take colours and the font family from
		// ButtonPainter.
		ButtonPainter.EnsureInitialized(true);

        borderPen = new Pen( ButtonPainter.GetHighlightWhite() );
        fillPen = new Pen(ButtonPainter.GetBorderLightColor());
        downShadowPen = new Pen(ButtonPainter.GetBorderMidColor());
        rightShadowPen = new Pen(ButtonPainter.GetBorderDarkColor());

        this.mainBoldFont = new Font(ButtonPainter.GetRegularFont().FontFamily, 8.0f);
        this.mainBoldFontWithUnderLine = new Font( this.mainBoldFont, FontStyle.Underline );
	}
	#endregion

	#region Native Methods

	[DllImport("user32.dll")]
	private static extern bool SetWindowPos( int hWnd, 
		int hWndInsertAfter,  int X, int Y, 
		int cx, int cy, uint uFlags );

	/// <summary> For changing size and location. </summary>
	private enum SWP : uint
	{
		/// <summary>
		/// DRAWFRAME and FRAMECHANGED share 0x0020, as NOOWNERZORDER and NOREPOSITION share 0x0200.
		/// </summary>
		NOSIZE = 0x0001,
		NOMOVE = 0x0002,
		NOZORDER = 0x0004,
		NOREDRAW = 0x0008,
		NOACTIVATE = 0x0010,
		DRAWFRAME = 0x0020,
		FRAMECHANGED = 0x0020,
		SHOWWINDOW = 0x0040,
		HIDEWINDOW = 0x0080,
		NOCOPYBITS = 0x0100,
		NOOWNERZORDER = 0x0200,
		NOREPOSITION = 0x0200,
		NOSENDCHANGING = 0x0400,
		DEFERERASE = 0x2000,
		ASYNCWINDOWPOS = 0x4000
	}

	[DllImport("user32.dll")]
	private static extern bool ShowWindow( IntPtr hWnd, int nCmdShow );

	/// <summary> For showing a form without setting the active state to true. </summary>
	private enum SWstate
	{
		/// <summary> Show the window. </summary>
		SW_SHOWNOACTIVATE = 4
	}
	#endregion

	#region Methods

	/// <summary> Sets the image. </summary>
	/// <param name="imageName"> The image to show, see <see cref="ButtonPainter.GetResourceImage"/> for informations on where it is looked up. </param>
	public void SetIcon( string imageName )
	{
		// Icon is the Image field declared with new, hiding Form.Icon; only OnPaint draws it.
		this.Icon = ButtonPainter.GetResourceImage(imageName);
	}

	/// <summary> Adds a link to the footer. </summary>
	/// <param name="text"> The text to show (contains no mnemonik support)  </param>
	/// <param name="handler"> The handler to handle this. </param>
	public void AddItem( string text, EventHandler handler )
	{
		this.links.Add(new BalloonItem(text, handler ) );
		// Forces the next paint to lay out all links; SetItemEnabled only repaints.
		this.linksHaveBeenChanged = true;
	}

	/// <summary> Adds a link to the footer. </summary>
	/// <param name="text"> The text to show (contains no mnemonik support)  </param>
	/// <param name="handler"> The handler to handle this. </param>
	/// <param name="enabled"> If set to <c>true</c> the link is enabled. </param>
	public void AddItemWithState( string text, EventHandler handler, bool enabled )
	{
		this.links.Add(new BalloonItem(text, handler, enabled ) );
		this.linksHaveBeenChanged = true;
	}

	/// <summary> Enables or disables a link. </summary>
	/// <param name="index"> Link index to change. </param>
	/// <param name="enabled"> If set to <c>true</c> enabled. </param>
	/// <remarks> Identifies the link with it's number.</remarks>
	public void SetItemEnabled( int index, bool enabled )
	{
		// An index past the end is ignored; a negative one makes the list indexer throw.
		if ( index < this.links.Count )
		{
			this.links[index].Enabled  = enabled;
			this.Refresh();
		}
	}
	#endregion
	#region Event Handling

	/// <summary> Used for painting. </summary>
	/// <param name="e"> The event data. </param>
	protected override void OnPaint( PaintEventArgs e )
	{
		base.OnPaint( e );

		Graphics gr = e.Graphics;

		int width = this.Width,
			height = this.Height;

		// fill area
		Rectangle rect = new Rectangle( 3, 3, this.Width - 6, this.Height - 6 );
		// The fill is inset 3 pixels per side for the frame drawn next; a 200 x 150 form gets a
		// 194 x 144 gradient at (3, 3).
		LinearGradientBrush lgb = new LinearGradientBrush( rect, 
			 Color.FromArgb(207, 246, 201), Color.FromArgb(162, 237, 147), 45.0f );

		gr.FillRectangle( lgb, rect );

		// 3D frame
        gr.DrawLine(this.fillPen, 1, 0, width - 1, 0);
        // Three one-pixel lines per edge, each shortened to meet its neighbours at the corners.
        gr.DrawLine(this.borderPen, 2, 1, width - 2, 1);
        gr.DrawLine(this.rightShadowPen, 3, 2, width - 3, 2);

        gr.DrawLine(this.fillPen, 0, 0, 0, height - 2);
        gr.DrawLine(this.borderPen, 1, 1, 1, height - 3);
        gr.DrawLine(this.rightShadowPen, 2, 2, 2, height - 4);

        gr.DrawLine(this.borderPen, width - 3, 2, width - 3, height - 3);
        gr.DrawLine(this.downShadowPen, width - 2, 1, width - 2, height - 2);
        gr.DrawLine(this.rightShadowPen, width - 1, 0, width - 1, height - 1);

        gr.DrawLine(this.borderPen, 3, height - 3, width - 4, height - 3);
        gr.DrawLine(this.downShadowPen, 2, height - 2, width - 3, height - 2);
        gr.DrawLine(this.rightShadowPen, 1, height - 1, width - 2, height - 1);


		// Shifting left by one doubles the 15-pixel margin; a 200-pixel form leaves 170 for text.
		int textWidth = this.Width - (bufferToBorders << 1);

		// The header starts 3 pixels below the margin, at y 18, and is a fixed 16 pixels high.
		RectangleF mainTextRect = new RectangleF( bufferToBorders, (bufferToBorders + 3),
			textWidth, rectangleHeightHavingBoldFont  );

		// The message area starts 6 pixels under the header and stops 12 above the bottom. For
		// height 150 it spans y 40 to 138 (98 pixels), before the link bar and an image shrink it.
		RectangleF secondaryTextRect = new RectangleF( 
			mainTextRect.Left, mainTextRect.Bottom + bufferBetweenTextRects, textWidth,
			this.Height - (bufferToBorders + 3) - bufferToFooter - (rectangleHeightHavingBoldFont + bufferBetweenTextRects) );

		// The same centred format is used by Layout to measure links and here to draw them, so
		// each TextBounds matches the drawn text.
		StringFormat footerStringFormat = new StringFormat();
		footerStringFormat.Alignment = StringAlignment.Center;

		// take care of links
		if ( this.linksHaveBeenChanged )
		{
			// The layout is cached until AddItem or AddItemWithState sets the flag. Without links,
			// bottomBarRectangle stays empty and takes no height.
			this.linksHaveBeenChanged = false;

			// The bar grows upward from the message bottom. With one link of 13-pixel text and
			// bottom 138, the link spans 122 to 138, the bar ends at Y 119 with height 19, and the
			// message loses 19 pixels.
			this.bottomBarRectangle.Location = new Point( bufferToBorders, (int)( secondaryTextRect.Bottom ) );
			this.bottomBarRectangle.Size = new Size( textWidth, BalloonItem.yTopBuffer );
			
			// Walks from the last link to the first, placing each above the previous, so the first
			// link added ends on top.
			for ( int nr = links.Count - 1; nr >= 0; nr-- )
			{
				links[nr].Layout( bufferToBorders, this.bottomBarRectangle.Y, textWidth, 
					this.mainBoldFontWithUnderLine, gr, footerStringFormat );

				// The bar's top becomes the y for the next Layout call.
				this.bottomBarRectangle.Y = links[nr].Bounds.Top;

				this.bottomBarRectangle.Height += links[nr].Bounds.Height;

			}

			// don't let the short buffer mess things up...
			this.bottomBarRectangle.Y -= BalloonItem.yTopBuffer;
		}

		// reduce the main text rect 
		secondaryTextRect.Height -= this.bottomBarRectangle.Height;

		// draw image
		if ( Icon != null )
		{
			mainTextRect.X = mainTextRect.Left + Icon.Width + bufferToImage;
			gr.DrawImage( Icon, bufferToBorders, ( bufferToBorders + 3 ), Icon.Width, Icon.Height );
			// A 32-pixel image moves the header from y 18 to 27.
			mainTextRect.Y = mainTextRect.Top + Icon.Height / 2 - 7;   // center with header text,
			                                                           // which has pretty fixed height (7)

			if ( Icon.Height > 16 )
			{
				// Images taller than 16 pixels push the message down by the excess and shorten it
				// by as much, keeping its bottom; a 32-pixel image costs 16 pixels.
				int diff =  Icon.Height - 16;

				secondaryTextRect.Y += diff;
				secondaryTextRect.Height -= diff;
			}
		}

		Brush mainBrush = new SolidBrush( ButtonPainter.GetBlackColor() );
	
		// draw main text rect (bold font)
		gr.DrawString( this.Title, ButtonPainter.GetBoldFont(), mainBrush, mainTextRect, new StringFormat( StringFormatFlags.NoWrap ) );

		// draw secondary text
		gr.DrawString( this.Message, this.mainBoldFont, mainBrush, secondaryTextRect );

		// draw the footer, if there are any links
		Brush secondaryBrush;
		foreach( BalloonItem currentLink in links )
		{
			secondaryBrush = new SolidBrush( currentLink.Enabled ? ButtonPainter.GetGreenColor() : ButtonPainter.GetGrayColor() );

			// Drawn with Layout's underline font and format, so text and TextBounds line up.
			// Disabled links keep their place.
			gr.DrawString( currentLink.Text,this.mainBoldFontWithUnderLine, secondaryBrush, 
				           currentLink.Bounds, footerStringFormat );
		}
	}

	/// <summary> Used for painting foot items & hand cursor </summary>
	/// <param name="e"> The event data. </param>
	protected override void OnMouseMove( MouseEventArgs e )
	{
		base.OnMouseMove( e );

		// Only TextBounds count, so the 3-pixel buffer and the space beside centred text keep the
		// default cursor.
		BalloonItem currentLink = GetItemAt( e.Location );
		
		if ( currentLink != null && currentLink.Enabled)
			this.Cursor = Cursors.Hand;
		else
			this.Cursor = Cursors.Default;
	}

	/// <summary> For handling footer links. </summary>
	/// <param name="e"> The event data. </param>
	protected override void OnMouseClick( MouseEventArgs e )
	{
		base.OnMouseClick( e );

		if ( (e.Button & MouseButtons.Left) != 0  )
		{
			BalloonItem currentLink = GetItemAt( e.Location );
		
			// A disabled link is a hit that does nothing: no handler, and no close as a background
			// click would cause.
			if ( currentLink != null && currentLink.Enabled )
			{
				// Close runs before the handler, which is thus called on a popup already closed
				// and gone from the FormManager lists.
				if ( (this.CloseOn & NotificationKind.onLink) != 0 )
					Close();

				currentLink.RaiseClick();
			}
			else if ( currentLink == null && (this.CloseOn & NotificationKind.onClick) != 0)
			{
				Close();
			}
		}
	}

	/// <summary> Removes the form from the form manager lists. </summary>
	/// <param name="e"> The event data. </param>
	protected override void OnClosed( EventArgs e )
	{
		base.OnClosed( e );

		FormManager.minimizableForms.Remove(this);
		FormManager.topMostForms.Remove(this);
	}
	#endregion

	#region Privates
	/// <summary> Returns the link or null for mouse location point. </summary>
	/// <param name="point"> The point. </param>
	private BalloonItem GetItemAt( Point point )
	{
		if ( this.bottomBarRectangle.Contains(point) )
			foreach( BalloonItem currentLink in links )
				if ( currentLink.TextBounds.Contains(point) )
					return currentLink;

		return null;
	}

	/// <summary> Shows the form in the lower right corner of the parent or the screen. </summary>
	public void ShowWithoutActivating()
	{
		PositionWindow();

		// Shown without taking focus; positioned first so it never appears at the old location.
		ShowWindow( this.Handle, (int)(SWstate.SW_SHOWNOACTIVATE) );
		// -1 is HWND_TOPMOST. With only NOACTIVATE, the current position and size are passed back,
		// so this just lifts the popup above other windows without activating it.
		SetWindowPos( this.Handle.ToInt32(), -1, this.Left, 
			this.Top, this.Width, this.Height, (uint)(SWP.NOACTIVATE) );
	}

	/// <summary> Loads the form and registers a handler for changes in the parent form. </summary>
	/// <param name="e"> The event data. </param>
	protected override void OnLoad( EventArgs e )
	{
		// Set again so a StartPosition changed after construction cannot override PositionWindow.
		StartPosition = FormStartPosition.Manual;

		// The resize subscription is made only if auto-anchored at load. Changing Anchor later
		// neither adds nor removes it, so OnMainWindowResize checks Anchor again.
		if ( Anchor == AnchorMode.autoLowerRight )
		{
			// subscribe to size changes
			FormManager.GetMainWindow().Resize += new System.EventHandler(this.OnMainWindowResize);

			PositionWindow();
		}

		base.OnLoad (e);
	}

	/// <summary> Called when the parent form changes. </summary>
	/// <param name="sender"> The sender. </param>
	/// <param name="e"> The event data. </param>
	private void OnMainWindowResize(object sender, System.EventArgs e)
	{
		if ( Anchor == AnchorMode.autoLowerRight )
		{
			PositionWindow();
		}
	}

	/// <summary> Sets the popup to the correct location. </summary>
	public void PositionWindow()
	{
		// Computed in both cases but used only without an MDI parent.
		Point loc = new Point( FormManager.GetMainWindow().Left + FormManager.GetMainWindow().GetContentBounds().Right - this.Width, 
							   FormManager.GetMainWindow().Top +  FormManager.GetMainWindow().statusStrip.Top - this.Height + FormManager.GetMainWindow().GetFrameInsets().Top  ); // bottom bar height, will not be updated here,
                                                                                                                                                          // since it's quite unlikely to change frequently
		
		if ( MdiParent == null )
		{
			Location = loc;
		}
		else
		{
			// Inside an MDI parent the popup sits 1 pixel from the lower right of the main window's
			// client size: 800 x 600 with a 200 x 150 popup gives (599, 449).
			Size size = FormManager.GetMainWindow().GetClientSize();
			Location = new Point( size.Width - this.Width - distanceToFrame,
				size.Height - this.Height - distanceToFrame );
		}
	}

	/// <summary> Clean up any resources being used. </summary>
	protected override void Dispose( bool isDisposing )
	{
		if( isDisposing )
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose( isDisposing );
	}

	#region Component Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.SuspendLayout();
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(200, 150);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
		this.Name = "pop_Up";
		this.ShowInTaskbar = false;
		this.Message = "Popup";
		this.TopMost = true;
		this.ResumeLayout(false);
	}		
	#endregion

	/// <summary> All information about a link. </summary>
	public sealed class BalloonItem
	{
		#region Constructors

		/// <summary> Creates a new link. </summary>
		public BalloonItem()
		{
		}

		/// <summary> Creates a new link. </summary>
		/// <param name="text"> The footer text. </param>
		public BalloonItem( string text  )
		{
			// These constructors enable the link; the parameterless one leaves Text null and
			// Enabled false.
			Text = text;
			Enabled = true;
		}
		
		/// <summary> Creates a new link. </summary>
		/// <param name="text"> The link text. </param>
		/// <param name="handler"> The handler for the link. </param>
		public BalloonItem( string text, EventHandler handler ) : this ( text )
		{
			Handler = handler;
		}

		/// <summary> Creates a new link. </summary>
		/// <param name="text"> The link text. </param>
		/// <param name="handler"> The handler for the link. </param>
		/// <param name="isEnabled_"> If set to <c>true</c>, the link is enabled. </param>
		public BalloonItem( string text, EventHandler handler, bool isEnabled_ )
		{
			Text = text;
			Handler = handler;
			Enabled = isEnabled_;
		}
		#endregion

		/// <summary> Fires <see cref="Handler"/>. </summary>
		public void RaiseClick()
		{
			// Without a handler a click raises nothing, but may still close the popup.
			if ( this.Handler != null )
				Handler( this, new System.EventArgs() );
		}

		/// <summary> Calculates the popup footer items layout. </summary>
		/// <param name="x"> x, left pos. </param>
		/// <param name="y"> y. </param>
		/// <param name="maxWidth"> max text space. </param>
		/// <param name="font"> font </param>
		/// <param name="gr"> gfx. </param>
		/// <param name="stringFormat"> center align </param>
		public void Layout( int x, int y, int maxWidth, Font font, Graphics gr, StringFormat stringFormat )
		{
			// Null or empty text returns before measuring, leaving Bounds and TextBounds
			// unchanged.
			if ( this.Text  == null || this.Text  == "")
				return;
			
			Bounds.X = x;
			Bounds.Width = maxWidth;
			
			float tempHeight;
			SizeF measuredText;
			
			measuredText = gr.MeasureString( this.Text, font, Bounds.Width, stringFormat);
			tempHeight = measuredText.Height;
			
			// Truncated to whole pixels: 13.8 becomes 13.
			Bounds.Height = (int)tempHeight;

			TextBounds.Height = Bounds.Height;

			Bounds.Height += yTopBuffer;
			// Grows upward from y: for y 138 and 13 pixels of text, Bounds spans 122 to 138 and
			// TextBounds starts at 125.
			Bounds.Y = y - Bounds.Height;

			// set link rect
			TextBounds.Y = Bounds.Y + yTopBuffer;
			// Centred: with x 15, width 170 and text 60 wide, TextBounds.X is 15 + 55 = 70.
			TextBounds.X = Bounds.X + (int)((Bounds.Width - measuredText.Width) / 2);
			TextBounds.Width = (int)measuredText.Width;
		}

		/// <summary> Used for text justification. </summary>
		/// <param name="maxWidth"> Max text width. </param>
		/// <param name="font"> Font for calculation (may not be an underline font - doesn't matter here). </param>
		/// <param name="gr"> Graphics. </param>
		public int MeasureWidth( int maxWidth, Font font, Graphics gr )
		{
			if ( this.Text == null || this.Text  == "")
				return 0;
			
			// Measured without a StringFormat, plus xBuffer (3); null or empty text gives 0.
			return (int)(gr.MeasureString( Text, font, maxWidth ).Width) + xBuffer;
		}
		#region Fields

		/// <summary> Space above the link text. </summary>
		public const int yTopBuffer = 3;

		/// <summary> Extra width added to a measured link text. </summary>
		public const int xBuffer = 3;

		/// <summary>  The link text. </summary>
		public string Text;

		/// <summary> The event handler. </summary>
		public EventHandler Handler;

		/// <summary> Enabled link or not. </summary>
		public bool Enabled;

		/// <summary> The layout, link text space. </summary>
		public Rectangle Bounds;

		/// <summary> Only the link itself (no buffer). </summary>
		public Rectangle TextBounds;

		#endregion
    }
    #endregion

	#region Classes

	/// <summary> Where the popops comes from. </summary>
	public enum AnchorMode
	{
		/// <summary> As far down right next to a parent as possible </summary>
		autoLowerRight = 1,
		/// <summary> As given in the property </summary>
		inGivenPosition = 0
	}

	/// <summary> How the popup may be closed. </summary>
	public enum NotificationKind
	{
		/// <summary> No handling </summary>
		none = 0,
		/// <summary> close on link click </summary>
		onLink = 1,
		/// <summary> close on everything else </summary>
		onClick = 2,
		/// <summary> A warning with links to choose from closes on a link click. </summary>
		Warning = onLink,
		/// <summary> A message with one dismissing link closes on the link or on any click. </summary>
		Cancel = onLink | onClick,
		/// <summary> A choice between two links closes on a link click only. </summary>
		OkayCancel = onLink
	}
	#endregion

	#region Fields

	/// <summary> Distance between the borders and the content. </summary>
	private const int bufferToBorders = 15;

	/// <summary> Height of the header text. </summary>
	private const int rectangleHeightHavingBoldFont = 16;

	/// <summary> Space between the header and the message. </summary>
	private const int bufferBetweenTextRects = 6;

	/// <summary> Space kept free above the bottom border. </summary>
	private const int bufferToFooter = 12;

	/// <summary> Space between the image and the header. </summary>
	private const int bufferToImage = 6;

	/// <summary> Distance to the frame of an mdi parent. </summary>
	private const int distanceToFrame = 1;

	/// <summary> Pen for the border. </summary>
	private Pen borderPen;

	/// <summary> Pen for the fill lines. </summary>
	private Pen fillPen;

	/// <summary> Pen for the lower shadow. </summary>
	private Pen downShadowPen;

	/// <summary> Pen for the right shadow. </summary>
	private Pen rightShadowPen;

	/// <summary> The header text. </summary>
	public string Title;

	/// <summary> The message text. </summary>
	public string Message;

	/// <summary> The image shown next to the header. </summary>
	public new Image Icon;

	/// <summary> How the popup may be closed. </summary>
	public NotificationKind CloseOn = NotificationKind.onLink | NotificationKind.onClick;

	/// <summary> Where the popup is shown. </summary>
	public new AnchorMode Anchor = AnchorMode.autoLowerRight;

	/// <summary> The footer links. </summary>
	private List<BalloonItem> links = new List<BalloonItem>();

	/// <summary> Font for the message. </summary>
	private Font mainBoldFont;

	/// <summary> Font for the links. </summary>
	private Font mainBoldFontWithUnderLine;

	/// <summary> The area holding all links. </summary>
	private Rectangle bottomBarRectangle = Rectangle.Empty;

	/// <summary> Set when the link layout has to be calculated again. </summary>
	private bool linksHaveBeenChanged;

	/// <summary> Required designer variable. </summary>
	private IContainer components;
	#endregion
}

#region Classes
/// <summary> Used as event data. </summary>
public sealed class TrackEventArgs : EventArgs
{
	#region Constructors

	/// <summary> Creates new event args. </summary>
	public TrackEventArgs( PlaybackTrack track  )
	{
		Target = track;
	}
	#endregion
	#region Fields

	/// <summary> The data. </summary>
	public PlaybackTrack Target;
	#endregion
}
#endregion

  /// <summary> Exception used as a signal. </summary>
  public sealed class ResourceException : Exception
  {
	#region Methods

	/// <summary> Creates a new signal. </summary>
	public ResourceException()
	{
	}
	#endregion
}

/// <summary> Provides link between the available configuration files. </summary>
  public sealed class AttributeKeys
  {
	#region Constructors

	/// <summary> Creates a new lookup table by loading the configuration. </summary>
    public AttributeKeys()
    {
      // This path is loaded as the lookup XML file and must exist, or a LightingException is
      // thrown.
      string path = AppController.Paths.GetCacheFolder();

      entries = new ArrayList();
      // This list and the category fields are static: each new instance replaces what the static
      // accessors return, and before the first they are null.
      dlF_FileTypeLookups = new ArrayList();

      FileInfo lookupFile = new FileInfo( path );
      if ( !lookupFile.Exists )
        throw new LightingException( "Lookup File not found" );

	  lookupFile = null;

      XmlDocument xmlDocument = new XmlDocument();
      // With no resolver, external DTDs and entities are not fetched.
      xmlDocument.XmlResolver = null;
      xmlDocument.Load( path );

      // The root must be named Lookup, else the indexer gives null and this throws. Child names
      // match case-insensitively; other nodes, comments included, are skipped.
      foreach ( XmlNode eachNode in xmlDocument[ "Lookup" ].ChildNodes )
      {
        string nodeName = eachNode.Name.ToLower();

        if ( nodeName == "entry" )
				this.entries.Add( new ClipInfo( eachNode ) );
        else if ( nodeName == "filetypelookup" )
				dlF_FileTypeLookups.Add( new NameValuePair( eachNode ) );
      }

		// indexOf binary-searches this list, so it must stay in ClipInfo's comparison order.
		this.entries.Sort();

      // Added before sorting on every load, so "invalid" is always present and found.
      dlF_FileTypeLookups.Add( new NameValuePair( "invalid", "Invalid" ) );

		// FindCategory searches with a plain lowercase string, so NameValuePair's comparison must
		// accept a string and order it like its entries.
		dlF_FileTypeLookups.Sort();

		audioFileLookup = FindCategory("fid_audio");
		LightingFileLookup = FindCategory("fid_lighting");
		ArrangementFileLookup = FindCategory("fid_arrangement");
		LookupFileLookup = FindCategory("fid_lookup");
		backdropFileLookup = FindCategory("fid_backdrop");
		legacyLookupFileLookup = FindCategory("fid_legacy_lookup");
		invalidFileLookup = FindCategory("invalid");

		// The attribute kinds: a channel's kind is the lookup for its title's prefix (FindCategory),
		// so each kind is the lookup whose prefix is the kind's name. A kind the table lacks gets an
		// instance of its own, which no channel read from a file has, so a missing kind never
		// compares equal to another missing kind.
		goboKind = FindKind("gobo");
		colourKind = FindKind("colour");
		colourMixKind = FindKind("colourmix");
		intensityKind = FindKind("intensity");
		positionKind = FindKind("position");
		shapeKind = FindKind("shape");
		paletteKind = FindKind("palette");
		parsKind = FindKind("pars");
		shutterKind = FindKind("shutter");
    }
	#endregion

	#region static properties

	/// <summary> The audio file pattern. </summary>
	public static string GetPrimaryPath()
	{
		// The category's Name followed by ";*.llmeta", so that pattern is always included.
		return (audioFileLookup.Name + ";*.llmeta");
	}

	/// <summary> The lighting file pattern, the file containing all effects. </summary>
	public static string GetDataPath()
	{
		return (LightingFileLookup.Name + ";*.llmeta");
	}

	/// <summary> The arrangement file pattern, all audio clips etc. </summary>
	public static string GetMediaPath()
	{
		return (ArrangementFileLookup.Name + ";*.llmeta");
	}

	/// <summary> The arrangement root pattern. </summary>
	public static string GetMediaRootPath()
	{
		return (ArrangementFileLookup.Name + ";*.llmeta");
	}

	/// <summary> The script file extension. </summary>
	public static string GetArchivePath()
	{
		return (legacyLookupFileLookup.Name + ";*.llmeta");
	}

	/// <summary> Holds the nessesary type and pattern information for the specified key. </summary>
	public static NameValuePair GetPrimaryCategory()
	{
		return audioFileLookup;
	}

	/// <summary> Holds the nessesary type and pattern information for the specified key. </summary>
	public static NameValuePair GetDataCategory()
	{
		return LightingFileLookup;
	}

	/// <summary> Holds the nessesary type and pattern information for the specified key. </summary>
	public static NameValuePair GetMediaCategory()
	{
		return ArrangementFileLookup;
	}

	/// <summary> Holds the nessesary type and pattern information for the specified key. </summary>
	public static NameValuePair GetFileCategory()
	{
		return LookupFileLookup;
	}

	/// <summary> Holds the nessesary type and pattern information for the specified key. </summary>
	public static NameValuePair GetFallbackCategory()
	{
		return backdropFileLookup;
	}

	/// <summary> Holds the nessesary type and pattern information for the specified key. </summary>
	public static NameValuePair GetArchiveCategory()
	{
		return legacyLookupFileLookup;
	}

	/// <summary> Holds the nessesary type and pattern information for the specified key. </summary>
	public static NameValuePair GetDefaultCategory()
	{
		return invalidFileLookup;
	}

	/// <summary> List of all available <see cref="NameValuePair"/> lookups. </summary>
	public static ArrayList GetSortedCategories()
	{
		return dlF_FileTypeLookups;
	}

	/// <summary> The kind of gobo channels. </summary>
	public static NameValuePair GetGoboKind()
	{
		return goboKind;
	}

	/// <summary> The kind of colour channels. </summary>
	public static NameValuePair GetColourKind()
	{
		return colourKind;
	}

	/// <summary> The kind of colour mixing channels (the parts of an RGB, CMY or HSL mix). </summary>
	public static NameValuePair GetColourMixKind()
	{
		return colourMixKind;
	}

	/// <summary> The kind of intensity channels. </summary>
	public static NameValuePair GetIntensityKind()
	{
		return intensityKind;
	}

	/// <summary> The kind of position channels. </summary>
	public static NameValuePair GetPositionKind()
	{
		return positionKind;
	}

	/// <summary> The kind of the shape attributes a shape generator adds to a fixture. </summary>
	public static NameValuePair GetShapeKind()
	{
		return shapeKind;
	}

	/// <summary> The kind of palette channels. </summary>
	public static NameValuePair GetPaletteKind()
	{
		return paletteKind;
	}

	/// <summary> The kind of pars channels, whose values are matched by colour. </summary>
	public static NameValuePair GetParsKey()
	{
		return parsKind;
	}

	/// <summary> The kind of on/off channels whose on is the inverted value, such as a shutter. </summary>
	public static NameValuePair ButtonBoolInvertedKind()
	{
		return shutterKind;
	}

	/// <summary> The two kinds a locate sets under the one intensity option. </summary>
	public static NameValuePair FirstKind()
	{
		return intensityKind;
	}

	public static NameValuePair SecondKind()
	{
		return shutterKind;
	}

	/// <summary> The attribute that turns a fixture on, and the inverted one that turns it off. </summary>
	public static string TurnOnName()
	{
		return "Intensity";
	}

	public static string TurnOffName()
	{
		return "Shutter";
	}

	/// <summary> The names an intensity channel has when it is the fixture's master. </summary>
	public static string GetFirstInvertedName()
	{
		return "Intensity";
	}

	public static string GetSecondInvertedName()
	{
		return "Dimmer";
	}

	/// <summary> The three attributes a shape generator can drive: pan, tilt and intensity. </summary>
	public static NameValuePair FirstAttributeType()
	{
		return positionKind;
	}

	public static string FirstAttributeName()
	{
		return "Pan";
	}

	public static NameValuePair SecondAttributeType()
	{
		return positionKind;
	}

	public static string SecondAttributeName()
	{
		return "Tilt";
	}

	public static NameValuePair ThirdAttributeType()
	{
		return intensityKind;
	}

	public static string ThirdAttributeName()
	{
		return TurnOnName();
	}

	/// <summary> The part of a sub-attribute's name behind its parent's ("Gobo_Rotate" gives
	/// "Rotate" with the parent "Gobo"), or an empty string when the name has no parent. </summary>
	public static string SplitSubAttrib(string attribName, out string parentName)
	{
		int k = attribName.IndexOf('_');
		parentName = k < 0 ? attribName : attribName.Substring(0, k);
		return k < 0 ? string.Empty : attribName.Substring(k + 1);
	}

	/// <summary> The name without its trailing number: "Gobo2" gives "Gobo". </summary>
	public static string GetCleanName(string attribName)
	{
		return attribName.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9', ' ');
	}

	/// <summary> The lookup for the prefix, or an instance of its own when the table lacks it. </summary>
	private static NameValuePair FindKind(string prefix)
	{
		NameValuePair kind = FindCategory(prefix);
		if (kind == null)
		{
			kind = new NameValuePair(prefix, prefix);
		}
		return kind;
	}
	#endregion

	#region Methods

	/// <summary> Helper method to get the display text of an entry. </summary>
	/// <param name="resourceName"> The resource name usually the objects class name. </param>
	/// <returns> Returns the display text for the icon. </returns>
	public string GetEntryName(string resourceName)
	{
		// Unknown names give an empty string, never null.
		ClipInfo entry = getEntry( resourceName );
		if ( entry != null )
			return entry.label;
		return string.Empty;
	}

	/// <summary> Helpers method to get a lookup tale entry if we don't have a key. </summary>
	/// <param name="resourceName"> The resource name usually the objects class name. </param>
	/// <returns> Returns the display text for the icon. </returns>
	public ClipInfo ResolveEntry(string resourceName)
	{
		return ResolveEntryWithSearch(resourceName, true);
	}

	/// <summary> Get the lookup tale entry if we don't have a key. </summary>
	/// <param name="resourceName"> The resource name usually the objects class name. </param>
	/// <param name="shouldLookForObjectsClassName"> Whether the active project is searched as well. </param>
	/// <returns> Returns the display text for the icon. </returns>
	public ClipInfo ResolveEntryWithSearch( string resourceName, bool shouldLookForObjectsClassName )
	{
		// Tries numeric-prefix symbol names, the table, then the active project's channels; the
		// last resort uses the name as its own label, so never null.
		ClipInfo entry = ParseQuantity( resourceName );
		if ( entry != null )
		{
			return entry;
		}

		entry = getEntry(resourceName);
		if (entry != null)
		{
			return entry;
		}

		if (shouldLookForObjectsClassName)
		{
			ShowData factory = AppController.ActiveProject();
			for (int i = 0; i < factory.GetChannelAttributeCount(); ++i)
			{
				Channel item = factory.GetChannelAttribute(i);
				if (item.GetTitle() == resourceName)
					return new ClipInfo(resourceName, item.GetDisplayName());
			}
		}

		return new ClipInfo(resourceName, resourceName);
	}

	/// <summary> Builds an entry for names that carry a numeric prefix and a known symbol key. </summary>
	public static ClipInfo ParseQuantity(string resourceName)
	{
		double resourceKey = Channel.ParseNumericPrefix(resourceName);
		// A negative result means no numeric prefix; the rest is then matched case-insensitively
		// against fixed keys.
		if (resourceKey >= 0)
		{
			string hexKey = Channel.StripPrefix(resourceName), fontCharacter = string.Empty;
			switch (hexKey.ToLower())
			{
			case "6f01": fontCharacter = "O"; break;
			case "6f02": fontCharacter = "P"; break;
			case "6f03": fontCharacter = "Q"; break;
			case "6f04": fontCharacter = "R"; break;
			case "6f05": fontCharacter = "'"; break;
			case "6f06": fontCharacter = "("; break;
			case "6f07": fontCharacter = ")"; break;
			case "flame": fontCharacter = "\ue007"; break;
			}
			// An unknown key leaves fontCharacter empty and returns null.
			if (fontCharacter != string.Empty)
			{
				// double.ToString uses the current culture's decimal separator.
				return new ClipInfo(resourceName, "m" + resourceKey.ToString() + ClipInfo.fontawesomeMarker + fontCharacter);
			}
		}
		return null;
	}

	/// <summary> Helper method to access sequence. </summary>
	public int IndexOfEntry(string resourceName)
	{
		int index;
		// -1 when nothing matches.
		indexOf(resourceName, out index);
		return index;
	}

	/// <summary> Provides iteration of members. </summary>
	/// <returns> Returns the list. </returns>
	public ArrayList GetEntries()
	{
		return entries;
	}

	/// <summary> Returns the entry for a string ID. </summary>
	/// <param name="resourceName"> String ID to lookup. </param>
	public ClipInfo FindEntry(string resourceName)
	{
		return getEntry(resourceName);
	}

	/// <summary> The group an attribute belongs to, from the program's lookup table. </summary>
	/// <param name="resourceName"> The attribute name. </param>
	/// <returns> The group of the attribute's entry; the name itself when the table has no entry
	/// for it or the entry names no group, so such an attribute forms a group of its own. </returns>
	public static string GetGroupKey(string resourceName)
	{
		ClipInfo entry = AppController.Cache == null ? null : AppController.Cache.FindEntry(resourceName);
		if (entry == null || entry.group == string.Empty)
			return resourceName;
		return entry.group;
	}

	/// <summary> Provides direct access to the members. </summary>
	/// <param name="resourceName"> Member name. </param>
	private ClipInfo getEntry(string resourceName)
	{
		int index;
		return indexOf(resourceName, out index);
	}

	/// <summary> Gets the entry by string search and also provides the index. </summary>
	/// <param name="resourceName"> The search string for the entry. </param>
	/// <param name="index"> The index, where the element resides. </param>
	ClipInfo indexOf(string resourceName, out int index)
	{
		// Binary search over the sorted entries that also accepts a key whose prefix starts the
		// name and whose suffix ends it; when prefixes compare equal but the suffix does not fit,
		// it hands over to a scan of that prefix run.
		int start = 0,
		end = this.entries.Count - 1;

		int middle;
		while (start <= end)
		{
			// Computed this way so start + end cannot overflow.
			middle = (end - start) / 2 + start;
			ClipInfo entry = (ClipInfo)entries[middle];

			// the perfect match
			if (entry.key == resourceName)
			{
				index = middle;
				return entry;
			}

			// not in the list, we need to care about trailing numbers
			int position = entry.key.IndexOf('_');

			// the complete resource name is the prefix
			if (position < 0)
				position = entry.key.Length;

			// if there is not prefix, every number will match... ah well...
			if (position == 0 || resourceName.StartsWith(entry.key.Substring(0, position)))
				// check the suffix for resource type (if there is one)
				if (position >= entry.key.Length - 1 || resourceName.EndsWith(entry.key.Substring(position + 1)))
				{
					// Key "cue_list" matches "cue_12_list" because the name starts with "cue" and
					// ends with "list". A key without an underscore matches any name that starts
					// with it.
					index = middle;
					return addClassNameIDToDisplayTextLookuptableEntry(entry, resourceName, position);
				}

			// default to integer comparison
			int comparison = 0;

			// but use a string comparison if there is a prefix
			if (position > 0)
			{
				// Only the key's prefix is compared, against as many leading characters of the
				// name. The branch below relies on this culture-sensitive comparison agreeing with
				// the sort order.
				string temp = entry.key.Substring(0, position);
				string temp2 = resourceName.Substring(0, Math.Min(temp.Length, resourceName.Length));
				comparison = temp.CompareTo(temp2);
			}

			// hit... but not the correct one (either not matching prefix, or about to change prefix)
			if (comparison == 0)
			{
				// Equal prefixes with no suffix match: both index and result come from the scan
				// and may be -1 and null.
				ClipInfo newEntry = findMatchBackFromPosition(resourceName, ref middle);
				index = middle;
				return newEntry;
			}

			// but we are off...
			if (comparison > 0)
			{
				// high line...
				end = middle - 1;
			}
			else
			{
				// low line
				start = middle + 1;
			}
		}

		index = -1;
		return null;
	}

	/// <summary> Search backwards from different prefixes. </summary>
	/// <param name="pO_ScriptObjectResourceName"> The Resource name. </param>
	/// <param name="pI_StartSearchPosition"> Start position, where it was found. </param>
	ClipInfo findMatchBackFromPosition(string pO_ScriptObjectResourceName, ref int pI_StartSearchPosition)
	{
		// Scans the whole run of entries sharing the found entry's prefix, from its first member
		// on, and returns the first whose suffix fits.
		int index = pI_StartSearchPosition;

		ClipInfo foundEntry = (ClipInfo)entries[index];

		int iset = foundEntry.key.IndexOf('_');
		if (iset < 0)
		{
			iset = foundEntry.key.Length;
		}

		string prefix;

		// The prefix keeps the underscore ("cue_list" gives "cue_"), so "cuex_y" is not in the
		// same run. Without an underscore the whole key is the prefix.
		if (iset < foundEntry.key.Length)
			prefix = foundEntry.key.Substring(0, iset + 1);
		else
			prefix = foundEntry.key;

		// Relies on entries sharing a prefix being adjacent in the sorted list.
		while (index > 0)
		{
			ClipInfo prevEntry = (ClipInfo)entries[index - 1];

			if (prevEntry.key.StartsWith(prefix) == false)
				break;

			index--;
		}

		for (int i = index; i < entries.Count; i++)
		{
			foundEntry = (ClipInfo)entries[i];

			if (foundEntry.key.StartsWith(prefix) == false)
				break;

			// Stricter than indexOf: the name must end with an underscore plus the suffix, so
			// "cue_12_list" fits key "cue_list" but "cue_12list" does not.
			if (iset >= foundEntry.key.Length - 1 || pO_ScriptObjectResourceName.EndsWith("_" + foundEntry.key.Substring(iset + 1)))
			{
				// Reports the index of the entry actually used, which can differ from where the
				// binary search stopped.
				pI_StartSearchPosition = i;

				return addClassNameIDToDisplayTextLookuptableEntry(foundEntry, pO_ScriptObjectResourceName, iset);
			}
		}

		pI_StartSearchPosition = -1;

		return null;
	}

	/// <summary> Differs the name of the resource and the display text. </summary>
	/// <param name="pO_FoundEntry"> The entry. </param>
	/// <param name="pO_ScriptObjectResourceName"> The resouce name. </param>
	/// <param name="pI_PositionOfUnderline"> Prefix "all" after this point. </param>
	private ClipInfo addClassNameIDToDisplayTextLookuptableEntry(ClipInfo pO_FoundEntry, string pO_ScriptObjectResourceName, int pI_PositionOfUnderline)
	{
		// do not return any class type names...
		if (pI_PositionOfUnderline == 0 || pI_PositionOfUnderline >= pO_FoundEntry.key.Length - 1)
			return pO_FoundEntry;

		// Key "cue_list" and name "cue_12_list" give suffix "list" and prefix "cue", leaving the 4
		// characters "_12_". Trimmed and uppercased, these make the label the entry's label plus
		// "_12".
		string temp = pO_FoundEntry.key.Substring(pI_PositionOfUnderline + 1);


		string temp2 = pO_FoundEntry.key.Substring(0, pI_PositionOfUnderline);

		// Relies on the name starting with the key's prefix. An ID of one character or less, or a
		// negative length, keeps the original entry.
		int IDlength = pO_ScriptObjectResourceName.Length - temp2.Length - temp.Length;

		if ( IDlength > 1 )
		{
			string subString = pO_ScriptObjectResourceName.Substring( temp2.Length, IDlength );


			string trimmedString = subString.Trim('_');

			// The new entry keeps the table key, so only the label carries the ID.
			return new ClipInfo(pO_FoundEntry.key, pO_FoundEntry.label + "_" + trimmedString.ToUpper());
		}

		return pO_FoundEntry;
	}

	/// <summary> For having the prefix of the ID. </summary>
	/// <param name="resourceName"> The ID. </param>
	public static string GetNamePrefix( string resourceName )
	{
		// Text before the first underscore, lowercased, else the whole name: "Cue_12_List" gives
		// "cue".
		int k = 0;

		for ( ; k < resourceName.Length; k++ )
			if ( resourceName[k] == '_' )
				break;

		return resourceName.Substring( 0 , k ).ToLower();
	}

	/// <summary> The description of the prefix. </summary>
	/// <param name="pO_ID"> The prefix. </param>
	public static string GetCategoryName( string pO_ID )
	{
		// Case-sensitive: "fid_" names get the fixed "Text_FileTemplate" without a lookup; "FID_"
		// goes through FindCategory.
		if (pO_ID.StartsWith("fid_"))
			return "Text_FileTemplate";
		
		NameValuePair fileTypeLookup = FindCategory(pO_ID);
		if ( fileTypeLookup != null )
			return fileTypeLookup.Value;
		
		return string.Empty;
	}

	/// <summary> Looks up the file type for the prefix of a resource name. </summary>
	/// <param name="resourceName"> Name of the resource. </param>
	/// <returns> The file type lookup or null. </returns>
	public static NameValuePair FindCategory(string resourceName)
	{
		string prefix = GetNamePrefix(resourceName).ToLower();
		// Null for an unknown prefix; needs the list loaded by the constructor.
		int index = dlF_FileTypeLookups.BinarySearch(prefix);
		if (index < 0)
			return null;
		return (NameValuePair)dlF_FileTypeLookups[index];
	}

	/// <summary> Helper method for using the correct lookup table. </summary>
	/// <param name="resourceName"> Name of the resource. </param>
	/// <returns> Prefix and description. </returns>
	public static SortableLabel CreateCategoryKey(string resourceName)
	{
		return new SortableLabel(GetNamePrefix(resourceName), GetCategoryName(resourceName));
	}

	/// <summary> Gets the part behind the underline. </summary>
	/// <param name="resourceName"> The Resource name. </param>
	public static string GetNameSuffix(string resourceName)
	{
		string name, suffix;
		SplitNameParts(resourceName, out name, out suffix);
		return suffix;
	}

	/// <summary> Gets the ID between the underlines. </summary>
	/// <param name="resourceName"> The Resource name. </param>
	public static string SplitNameHead(string resourceName)
	{
		string name, suffix;
		return SplitNameParts(resourceName, out name, out suffix);
	}

	/// <summary> Gets the ID and the name without it. </summary>
	/// <param name="resourceName"> The Resource name. </param>
	/// <param name="name"> The name without the ID. </param>
	public static string SplitName(string resourceName, out string name)
	{
		string suffix;
		return SplitNameParts(resourceName, out name, out suffix);
	}

	/// <summary> Gets the name, the ID and the part behind the underline. </summary>
	/// <param name="pO_ScriptObjectResourceName"> The Resource name. </param>
	/// <param name="name"> The name without the ID. </param>
	/// <param name="pO_PartBehindUnderline"> The assigned class type. </param>
	/// <returns> Returns the ID between the underlines in upper case. </returns>
	public static string SplitNameParts(string pO_ScriptObjectResourceName, out string name, out string pO_PartBehindUnderline)
	{
		// "cue_12_list" gives ID "12", name "cue_list" and part "_list", with the underscore.
		// "cue_list" gives ID "", name "cue_list" and part "list". "cue" gives an empty ID and
		// part.
		int position = 0;
		int positionOfUnderLine = -1;
		bool hasClassName = false;

		for ( ; position < pO_ScriptObjectResourceName.Length; position++ )
		{
			if ( pO_ScriptObjectResourceName[position] == '_' )
			{
				if ( positionOfUnderLine >= 0 )
				{
					hasClassName = true;
					// Stops at the second underscore, so later underscores stay in the part behind
					// it.
					break;
				}

				positionOfUnderLine = position;
			}
		}

		// check for token behind the underline...
		if ( !hasClassName && positionOfUnderLine >= 0 )
		{
			pO_PartBehindUnderline = pO_ScriptObjectResourceName.Substring( positionOfUnderLine + 1 , pO_ScriptObjectResourceName.Length - positionOfUnderLine - 1 );
		}
		else if ( position < pO_ScriptObjectResourceName.Length - 1 )
		{
			// Reached only with two underscores, since the one-underscore case is handled above
			// and without any, position equals the length. A second underscore as the last
			// character gives an empty part.
			pO_PartBehindUnderline = pO_ScriptObjectResourceName.Substring( position , pO_ScriptObjectResourceName.Length - position );
		}
		else
			pO_PartBehindUnderline = string.Empty;

		if ( hasClassName )
		{
			name = string.Empty;

			// A name starting with an underscore adds nothing before the part: "_12_list" gives
			// name "_list".
			if ( positionOfUnderLine > 0 )
			{
				name = pO_ScriptObjectResourceName.Substring( 0 , positionOfUnderLine );
			}

			name += pO_PartBehindUnderline;

			// return whole part
			return pO_ScriptObjectResourceName.Substring( positionOfUnderLine + 1, position - positionOfUnderLine - 1).ToUpper();
		}
		else
		{
			name = pO_ScriptObjectResourceName;

			return string.Empty;
		}
	}

	/// <summary> Compares the names of both resources without their IDs. </summary>
	/// <param name="pO_FirstScriptObjectResourceName"> The first Resource name. </param>
	/// <param name="pO_SecondScriptObjectResourceName"> The second Resource name. </param>
	public static bool SameBaseName(string pO_FirstScriptObjectResourceName, string pO_SecondScriptObjectResourceName)
	{
		string name1;
		SplitName(pO_FirstScriptObjectResourceName, out name1);

		string name2;
		SplitName(pO_SecondScriptObjectResourceName, out name2);

		// Case-insensitive with IDs dropped: "cue_12_list" and "CUE_7_list" both reduce to
		// "cue_list".
		return ( (name1.ToLower() == name2.ToLower()) );
	}

	/// <summary> Converts milliseconds to a seconds string. </summary>
	public static string FormatSeconds(long thiscounter)
	{
		// Negative means no time and shows "-"; 1500 gives "1.5". A float keeps about seven
		// significant digits, so large counts may lose their last milliseconds.
		if (thiscounter >= 0)
			return (thiscounter / 1000.0f).ToString();
		return "-";
	}

	/// <summary> Converts a string to numbers. </summary>
	/// <param name="pO_FormattedSecondDisplayString"> String input, where there is a decimal point. </param>
	/// <param name="pI_LongValue"> Out item holding the converted number. </param>
	public static bool TryParseSeconds( string pO_FormattedSecondDisplayString, out long pI_LongValue )
	{
		// "-" becomes -1, which FormatSeconds turns back into "-".
		return TryParseSecondsOr( pO_FormattedSecondDisplayString, out pI_LongValue, -1 );
	}

	/// <summary> Converts a string by the formatted seconds to the count of milliseconds, returns the fallback for "-". </summary>
	/// <param name="pO_FormattedSecondDisplayString"> The string in this format ##.# </param>
	/// <param name="pI_LongValue"> The milliseconds in this format (###)#### </param>
	/// <param name="fallback"> The value used for "-". </param>
	public static bool TryParseSecondsOr(string pO_FormattedSecondDisplayString, out long pI_LongValue, long fallback )
	{
		if (pO_FormattedSecondDisplayString == "-")
		{
			pI_LongValue = fallback;
			return true;
		}
		
		double value;
		// Uses the current culture; negative numbers are rejected.
		if ( double.TryParse(pO_FormattedSecondDisplayString, out value) && value >= 0 )
		{
			// Truncates: "1.5" gives 1500, "0.0004" gives 0.
			pI_LongValue = (long)(value * 1000);
			return true;
		}

		pI_LongValue = 0;
		return false;
	}

	/// <summary> Converts the class name prefix into an icon lookup. </summary>
	public static string GetTypeName(Fixture2 pO_I2_Playable)
	{
		// The first matching type wins; anything else gives an empty string.
		if (pO_I2_Playable is StaticState)
			return "fid_lighting";

		if (pO_I2_Playable is Cue)
			return "cid_cue";

		if (pO_I2_Playable is CueList || pO_I2_Playable is CueTracker)
			return "cid_cuelist";

		return string.Empty;
	}
	#endregion
	#region Fields

	/// <summary> The audio file type lookup. </summary>
	static NameValuePair audioFileLookup;

	/// <summary> Lighitng type file lookup. </summary>
	static NameValuePair LightingFileLookup;

	/// <summary> Arrangement type filelookup. </summary>
	static NameValuePair ArrangementFileLookup;

	/// <summary> Lookup type filelookup. </summary>
	static NameValuePair LookupFileLookup;

	/// <summary> Backdrop type filelookup. </summary>
	static NameValuePair backdropFileLookup;

	/// <summary> Legacy lookup type filelookup. </summary>
	static NameValuePair legacyLookupFileLookup;

	/// <summary> Invalid type filelookup. </summary>
	static NameValuePair invalidFileLookup;

	/// <summary> The lookup table. </summary>
	ArrayList entries;

	/// <summary> Available file types. </summary>
	static ArrayList	dlF_FileTypeLookups;

	/// <summary> The attribute kinds, set by the constructor. </summary>
	static NameValuePair goboKind;
	static NameValuePair colourKind;
	static NameValuePair colourMixKind;
	static NameValuePair intensityKind;
	static NameValuePair positionKind;
	static NameValuePair shapeKind;
	static NameValuePair paletteKind;
	static NameValuePair parsKind;
	static NameValuePair shutterKind;
	#endregion
}

/// <summary> Class for bass, all midi out devices based on Windows.Out are derived from this. </summary>
public abstract class OutputDeviceList : MidiDeviceBase
{
	#region Constructors

	/// <summary> Generic constructor. </summary>
	/// <param name="deviceId"> The id. </param>
	public OutputDeviceList(int deviceId) : base(deviceId)
	{
	}
	#endregion
	#region Native Methods

	/// <summary> Resets a Windows MIDI Out device. </summary>
	/// <param name="hwo"> The handle. </param>
	[DllImport("winmm.dll")]
	protected static extern int midiOutReset(int hwo);

	/// <summary> Sends a short Windows message. </summary>
	/// <param name="hwo"> The handle. </param>
	/// <param name="dwMsg"> The message. </param>
	[DllImport("winmm.dll")]
	protected static extern int midiOutShortMsg(int hwo, int dwMsg);

	/// <summary> Prepares a windows MIDI header. </summary>
	/// <param name="hwo"> The handle. </param>
	/// <param name="lpMidiOutHdr"> The header. </param>
	/// <param name="uSize"> The size. </param>
	[DllImport("winmm.dll")]
	protected static extern int midiOutPrepareHeader(int hwo,
	  IntPtr lpMidiOutHdr, int uSize);

	/// <summary> Unprepares a windows MIDI header. </summary>
	/// <param name="hwo"> The handle. </param>
	/// <param name="lpMidiOutHdr"> The header. </param>
	/// <param name="uSize"> The size. </param>
	[DllImport("winmm.dll")]
	protected static extern int midiOutUnprepareHeader(int hwo,
	  IntPtr lpMidiOutHdr, int uSize);

	/// <summary> Sends Windows long message. </summary>
	/// <param name="hwo"> The handle. </param>
	/// <param name="lpMidiOutHdr"> The header. </param>
	/// <param name="uSize"> The size. </param>
	[DllImport("winmm.dll")]
	protected static extern int midiOutLongMsg(int hwo, IntPtr lpMidiOutHdr,
	  int uSize);

	/// <summary> Retreives information about the MIDI Out device. </summary>
	/// <param name="hwo"> The handle. </param>
	/// <param name="lpMidiOutCaps"> The capabilities. </param>
	/// <param name="uSize"> The size. </param>
	[DllImport("winmm.dll")]
	protected static extern int midiOutGetDevCaps(int hwo,
	  ref ExtendedInfo lpMidiOutCaps, int uSize);

	/// <summary> Retreives the number of Windows Midi Out devices. </summary>
	[DllImport("winmm.dll")]
	protected static extern int midiOutGetNumDevs();
	#endregion
	#region Methods

	/// <summary>
	/// Allows an object to try to free resources and perform other
	/// cleanup operations before it is reclaimed by garbage collection.
	/// </summary>
	~OutputDeviceList()
	{
		Dispose(false);
	}

	/// <summary> Releases the unmanaged resources used by the OutDevice
    /// and optionally releases the managed resources. </summary>
	/// <param name="disposing"> True to release both managed and unmanaged
    /// resources; false to release only unmanaged resources. </param>
	protected override void Dispose(bool disposing)
	{
		if (disposing == true)
		{
        // Only on explicit disposal; from the finalizer the queue is left alone, as other managed
        // objects may already be finalized.
        this.delegateQueue.Dispose();
		}

		base.Dispose(disposing);
	}

	/// <summary> Sends a channel message value. </summary>
	/// <param name="message"> The midi message. </param>
	/// <exception cref="ObjectDisposedException"> If <see cref="MidiDeviceBase.IsDisposed"/> == true. </exception>
	public virtual void Send(ChannelMessageValue message)
	{
		if (this.IsDisposed == true)
			throw new ObjectDisposedException(GetType().Name);

		this.SendRaw(message.GetValue());
	}

    /// <summary> Sends a long message. </summary>
    /// <param name="message"> The long message to send. </param>
    /// <exception cref="ObjectDisposedException"> If <see cref="MidiDeviceBase.IsDisposed"/> == true. </exception>
    /// <exception cref="ControlException"> If an error occurs in
    /// the unmanaged code. </exception>
    public virtual void SendLong(TransferMessage message)
    {
      if (this.IsDisposed == true)
      {
        throw new ObjectDisposedException(this.GetType().Name);
      }

      // headerBuffer is a single shared buffer, so the lock spans filling, preparing and sending
      // it.
      lock(this.syncRoot)
      {
        headerBuffer.ReadFrom(message);
        headerBuffer.Commit();

        int result = midiOutPrepareHeader(Handle, headerBuffer.GetHandle(), structSize);

        if(result == MMSYSERR_NOERROR)
        {
          // Counted before midiOutLongMsg and undone if it fails. Every buffer counted here must
          // come back through HandleSysExMessage, or Reset waits forever.
          pendingBuffers++;

          result = midiOutLongMsg(Handle, headerBuffer.GetHandle(), structSize);

          if(result != MMSYSERR_NOERROR)
          {
            midiOutUnprepareHeader(Handle, headerBuffer.GetHandle(), structSize);
            pendingBuffers--;
            // The driver never received the buffer, so no done message will arrive; it is
            // unprepared and released here.
            headerBuffer.Release();

            throw new ControlException(result);
          }
        }
        else
        {
          headerBuffer.Release();

          throw new ControlException(result);
        }
      }
    }

    /// <summary> Sends a control message. </summary>
    /// <param name="message"> The message to send. </param>
    /// <exception cref="ObjectDisposedException"> If <see cref="MidiDeviceBase.IsDisposed"/> == true. </exception>
    /// <exception cref="ControlException"> If an error occurs in
    /// the unmanaged code. </exception>
    public virtual void Send(ControlMessage message)
    {
      if (this.IsDisposed == true)
      {
        throw new ObjectDisposedException(this.GetType().Name);
      }

		this.SendRaw(message.GetValue());
	}

    /// <summary> Sends a status message. </summary>
    /// <param name="message"> The message to send. </param>
    /// <exception cref="ObjectDisposedException"> If <see cref="MidiDeviceBase.IsDisposed"/> == true. </exception>
    /// <exception cref="ControlException"> If an error occurs in
    /// the unmanaged code. </exception>
    public virtual void SendSysEx(StatusCode message)
    {
      if (this.IsDisposed == true)
      {
        throw new ObjectDisposedException(this.GetType().Name);
      }

		this.SendRaw(message.GetValue());
	}

    /// <summary> Resets the output device, turning off all notes. </summary>
    /// <exception cref="ObjectDisposedException"> If <see cref="MidiDeviceBase.IsDisposed"/> == true. </exception>
    /// <exception cref="ControlException"> If an error occurs in
    /// the unmanaged code. </exception>
    public override void Reset()
    {
      if (this.IsDisposed == true)
      {
        throw new ObjectDisposedException(this.GetType().Name);
      }

      lock(this.syncRoot)
      {
        int result = midiOutReset( Handle );

        if(result == MMSYSERR_NOERROR)
        {
          // Monitor.Wait releases syncRoot so HandleSysExMessage can take it on the queue thread,
          // decrement and pulse. The loop re-checks because one pulse means only one buffer came
          // back.
          while( pendingBuffers > 0 )
          {
            // Wait for all sysex buffers to be returned before
            // exiting.
            System.Threading.Monitor.Wait( this.syncRoot );
          }
        }
        else
        {
          throw new ControlException(result);
        }
      }
    }

    /// <summary> Sends an event on to the device. </summary>
    /// <param name="message"> The message to send. </param>
    /// <exception cref="ControlException"> If an error occurs in
    /// the unmanaged code. </exception>
    protected void SendRaw(int message)
    {
      lock(this.syncRoot)
      {
        // Send the message.
        int result = midiOutShortMsg(Handle, message);

        if(result != MMSYSERR_NOERROR)
        {
          throw new ControlException(result);
        }
      }
    }

    /// <summary> Gets device capabilities. </summary>
    /// <param name="deviceID"> The device ID. </param>
    /// <returns> The device capabilities. </returns>
    public static ExtendedInfo GetDeviceCaps(int deviceID)
    {
      // Create an instance of the MidiOutCaps struct.
      ExtendedInfo midiOutCaps = new ExtendedInfo();

      // Takes a device ID from 0 to GetDeviceCount() - 1, not an open handle. Marshal.SizeOf
      // passes the marshaled struct size.
      int result = midiOutGetDevCaps(deviceID, ref midiOutCaps, Marshal.SizeOf( midiOutCaps ));

      // Check for error.
      if(result != MMSYSERR_NOERROR)
      {
        throw new ControlException( result );
      }

      return midiOutCaps;
    }

    /// <summary> Called when the device reports a message. </summary>
    /// <param name="handle"> The device handle. </param>
    /// <param name="msg"> The message type. </param>
    /// <param name="instance"> The instance data. </param>
    /// <param name="param1"> The first parameter, the header pointer for a finished buffer. </param>
    /// <param name="param2"> The second parameter. </param>
    protected virtual void HandleMessage(int handle, int msg, int instance, int param1, int param2)
    {
		// Only the done message does work. It is handed to delegateQueue with the header pointer
		// from param1, so unprepare, lock and Pulse run on the queue's thread rather than inside
		// the driver callback.
		switch( msg )
		{
			// open
			case 0x3C7:
				break;
			// close
			case 0x3C8:
				break;
			// done
			case 0x3C9:
				// free its buffer, and fire the event asynchronously
				delegateQueue.Post( new System.Threading.SendOrPostCallback( this.HandleSysExMessage ),
				new IntPtr(param1) );
				break;
		}
	}

    /// <summary> Called when a system exclusive buffer has finished playing. </summary>
    /// <param name="state"> Data that identifies the message. </param>
    private void HandleSysExMessage(object state)
    {
      lock(this.syncRoot)
      {
        IntPtr headerPtr = (IntPtr)state;

        int result = midiOutUnprepareHeader(Handle,
          headerPtr, structSize);
               
        if(result != MMSYSERR_NOERROR)
        {
          Exception ex = new ControlException( result );
          OnError(new Sanford.Multimedia.ErrorEventArgs( ex ));
        }

        // The native header memory is freed only after unpreparing, since the device may use it
        // until then.
        headerBuffer.FreeNative(headerPtr);
        
		// decrement before call to Pulse
        pendingBuffers--;

		// Reset's loop reads pendingBuffers as soon as it wakes, so the count must already be
		// lowered.
		System.Threading.Monitor.Pulse(this.syncRoot);
      }
    }

    /// <summary> Closes the device. </summary>
    public override void Dispose()
    {
      if (this.IsDisposed == true)
      {
        return;
      }

      lock(this.syncRoot)
      {
        // Under the lock, so Close cannot overlap a send or a reset. A second Dispose returns
        // early above.
        Close();
      }
    }

    /// <summary> The device handle. </summary>
    public override int Handle
    {
      // 0 until deviceHandle is assigned.
      get { return deviceHandle; }
    }

    /// <summary> Retreives the number of MIDI Out devices. </summary>
    public static int GetDeviceCount()
    {
      return midiOutGetNumDevs();
    }
	#endregion
	#region Fields

	/// <summary> Result of a successful call. </summary>
	private const int MMSYSERR_NOERROR = 0;

	/// <summary> Number of long message buffers not yet returned. </summary>
	protected int pendingBuffers;

	/// <summary> The device handle. </summary>
	protected int deviceHandle;

	/// <summary> Queue for asynchronous work. </summary>
	protected Sanford.Threading.DelegateQueue delegateQueue = new Sanford.Threading.DelegateQueue();

	/// <summary> Lock for all device calls. </summary>
	protected readonly object syncRoot = new object();

	/// <summary> Buffer for long messages. </summary>
	private NativeBuffer headerBuffer = new NativeBuffer();
	#endregion
	#region Delegates

	/// <summary> Callback for short messages. </summary>
	protected delegate void ShortMessageCallback(int handle, int msg, int instance, int param1, int param2);

	/// <summary> Callback carrying a single value. </summary>
	protected delegate void ValueCallback<T>(T value);
	#endregion
}


  /// <summary> Holds a tag value and a matching text. </summary>
  public struct ColourEntry
  {
	#region Constructors

	/// <summary> Creates a new item. </summary>
    /// <param name="item"> The tag value. </param>
    /// <param name="time"> The float value. </param>
    public ColourEntry(Channel item, float time)
    {
      Item = item;
      Time = time;
    }
	#endregion

	#region Fields

	/// <summary> User know tag value. </summary>
	public Channel Item;

    /// <summary> User known float value. </summary>
    public float Time;
    #endregion
  }
