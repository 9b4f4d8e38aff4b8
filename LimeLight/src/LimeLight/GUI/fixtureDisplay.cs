/*
 * Shows one lighting fixture as a square tile on a canvas owned by a FixtureDisplayState, in a Big
 * (96px), Medium (48px) or Small (24px) layout. The constructor links the tile and the fixture
 * both ways, picks status channels for a FixtureDisplayRenderer, then applies the Medium layout.
 * Each layout change resizes the tile, places the icon and text areas, and pre-renders three
 * bitmaps for the normal, selected and most-selected states. Painting copies the bitmap that
 * matches the fixture's selection, adds the address text and, in Big layout only, the renderer's
 * status cells. Right-drag moves the project's RootGroup fixtures on this page together, while
 * StartMove, SetRelativePos and EndMove give callers a separate snapped move path; both paths
 * write positions back through the owner's zoom.
 */
using LimeLight.LLDataStructure;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace LimeLight.GUI
{
    public class fixtureDisplay : ImageLabel
    {
        private PageEventHandler gfxChanged;

        /// <summary>
        /// Icon rectangle inside the tile; setFixtureCon sets it for Big and Medium only, because
        /// Small draws no icon.
        /// </summary>
        private System.Drawing.Rectangle FixtureLabel = new System.Drawing.Rectangle();
        /// <summary>
        /// Shown as Text in the Small layout, while BigTextBuf is shown in Big and Medium.
        /// </summary>
        private string SmallTextBuf = "";
        private string BigTextBuf = "";
        /// <summary>
        /// Set by UpdateStatusDisplay whenever the renderer's RenderAll returns true.
        /// </summary>
        public LimeLight.LLDataStructure.DataReadyFlag NewStatusData = new LimeLight.LLDataStructure.DataReadyFlag();
        /// <summary>
        /// Tile location captured on right mouse-down; drag offsets of the other fixtures are
        /// measured from it.
        /// </summary>
        public Point StartingLocation = new Point();
        /// <summary>
        /// Target location worked out during a drag and applied by DoMove.
        /// </summary>
        public Point nextLoc = new Point();
        /// <summary>
        /// Hides Control.Created with "new" and is set only in OnHandleCreated; code reading
        /// Created through a Control reference still sees the base property.
        /// </summary>
        public new bool Created;
        /// <summary>
        /// Represents a __GenDispMode (General Display Mode)
        /// Basically tells the class what to display
        /// </summary>
        private __GenDispMode GeneralDispMode;

        /// <summary>
        /// The fixture's image.
        /// </summary>
        private Image StoredFixtureImage;

        /// <summary>
        /// The fixture's image scaled to the icon area of the current layout.
        /// </summary>
        private Image fixtureIcon;

        /// <summary>
        /// Font for the address text in drawInfoTxt; its size is chosen per layout.
        /// </summary>
        private Font _font_display_layout_;
        private bool showAddress;

        /// <summary>
        /// The fixture being represented
        /// </summary>
        private LimeLight.LLDataStructure.Fixture _represents_;

        /// <summary>
        /// Holds the status channels and draws the status cells; it is active only in the Big
        /// layout.
        /// </summary>
        private FixtureDisplayRenderer _winRef;

        /// <summary>
        /// May be null (the constructor only logs this). Refresh and OnPaint check for null, but
        /// the zoom, selection and drag code dereference it directly.
        /// </summary>
        private FixtureDisplayState fixtureDispOwner;

        private FixtureSelectionState selectionState;
        private Channel statusAttribute1;
        private Channel statusAttribute2;
        private Channel statusAttribute3;
        private Channel statusAttribute4;

        /// <summary>
        /// How to display the fixture.
        /// When set to FixtDispLayout.Big, a status display shows
        /// </summary>
        private __FixtDispLayout _FixtureDisplayLayout;

        /// <summary>
        /// Mouse position inside the tile at mouse-down, in tile coordinates, unlike
        /// StartingLocation which is in parent coordinates.
        /// </summary>
        private Point StartLocation;
        /// <summary>
        /// Set during a right-drag and reset on the next mouse-down; while it is true, background
        /// painting and the owner's context menu are skipped.
        /// </summary>
        private bool movingFix;
        /// <summary>
        /// Tile location saved by StartMove; SetRelativePos and GetRelativePos add their movement
        /// to it.
        /// </summary>
        public Point startLoc;
        private bool isMoving;
        /// <summary>
        /// Controls whether the icon is drawn into the state buffers; it is false only in the Small
        /// layout.
        /// </summary>
        private bool undoFlag = true;
        /// <summary>
        /// The four bitmaps are recreated at the tile's size in OnResize; the normal, selected and
        /// most-selected ones are filled by RefreshGfxBuffers.
        /// </summary>
        private Bitmap buffer;
        private Bitmap selectBuffer;
        private Bitmap selectMostBuffer;
        private Bitmap upperLayerBuffer;
        #region "Creation and regulation code"
        /// <summary>
        /// The order of steps matters: _winRef must exist before the DisplayLayout setter runs
        /// setFixtureCon, and the owner must be set before Refresh checks it. A null toRepresent
        /// throws at the disp back-reference, which the drag code reads as f.Fixture.disp.
        /// </summary>
        public fixtureDisplay(LimeLight.LLDataStructure.Fixture toRepresent, FixtureDisplayState owner)
        {
            ButtonPainter.ApplyBevelRegion(this);
            SetUseRelativeTextArea(true);

            fixtureDispOwner = owner;
            if (owner == null)
            {
                AppController.LogNormal(this, StringDecoder.DecryptString(-580189802));
            }

            _winRef = new FixtureDisplayRenderer(this);
            _represents_ = toRepresent;
            toRepresent.disp = this;

            // Uses the name with its id only when a non-empty name exists; otherwise it falls back
            // to the fixture's ToString.
            if (toRepresent.DisplayName != null && toRepresent.DisplayName.Length > 0)
            {
                BigTextBuf = toRepresent.DisplayNameWithId;
            }
            else
            {
                BigTextBuf = toRepresent.ToString();
            }
            // Fixture ids are 0-based but shown 1-based, so FixtureId 0 gives "#1".
            SmallTextBuf = "#" + (_represents_.FixtureId + 1).ToString();
            StoredFixtureImage = toRepresent.Image;
            DisplayLayout = __FixtDispLayout.Medium;
            _FixtureDisplayLayout = __FixtDispLayout.Medium;

            // Select status attributes
            bool boolFound = false;
            bool boolInvFound = false;
            bool enuFound = false;
            string btnLbl = AttributeKeys.TurnOnName();
            string btnLabelReversal = AttributeKeys.TurnOffName();
            int i;
            // Kinds are compared by reference, so they must be the shared instances that
            // AttributeKeys returns. The first intensity attribute whose title has the same base
            // name as TurnOnName becomes IntensityChannel, and the first inverted-bool attribute
            // matching TurnOffName becomes ShutterChannel. The first gobo attribute with a
            // SequencePlayer layer becomes GoboChannel. Every colour attribute with a
            // SequencePlayer or ChannelSlider layer is added, since no first-only flag guards that
            // branch.
            for (i = 0; i < toRepresent.AttribCount; i++)
            {
                Channel currAttr = toRepresent.GetAttrib(i);
                if (ReferenceEquals(currAttr.GetKind(), AttributeKeys.GetIntensityKind()))
                {
                    if (!boolFound && AttributeKeys.SameBaseName(currAttr.GetTitle(), btnLbl))
                    {
                        _winRef.IntensityChannel = currAttr;
                        boolFound = true;
                    }
                }
                else if (ReferenceEquals(currAttr.GetKind(), AttributeKeys.ButtonBoolInvertedKind()))
                {
                    if (!boolInvFound && AttributeKeys.SameBaseName(currAttr.GetTitle(), btnLabelReversal))
                    {
                        _winRef.ShutterChannel = currAttr;
                        boolInvFound = true;
                    }
                }
                else if (ReferenceEquals(currAttr.GetKind(), AttributeKeys.GetGoboKind()))
                {
                    // Only the first fan-RPM attribute that has a SequencePlayer layer is used;
                    // later ones are ignored.
                    if (!enuFound)
                    {
                        foreach (AttributeEditorBase s in currAttr.GetLayers())
                        {
                            if (s is SequencePlayer)
                            {
                                _winRef.GoboChannel = currAttr;
                                enuFound = true;
                                break; 
                            }
                        }
                    }
                }
                else if (ReferenceEquals(currAttr.GetKind(), AttributeKeys.GetColourKind()))
                {
                    foreach (AttributeEditorBase s in currAttr.GetLayers())
                    {
                        if (s is SequencePlayer || s is ChannelSlider)
                        {
                            _winRef.AddChannel(currAttr);
                            break; 
                        }
                    }
                }
            }
            // The setter acts only when the value differs from the current false, so the layout is
            // rebuilt again only if the project shows addresses.
            ShowAddress = AppController.ActiveProject().ShowAddresses;
            RefreshGfxBufferFull();
        }

        /// <summary>
        /// Both accessors use MethodImplOptions.Synchronized, so adding and removing handlers lock
        /// on the instance.
        /// </summary>
        public event PageEventHandler GfxChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                gfxChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                gfxChanged -= value;
            }
        }

        /// <summary>
        /// Tile sizes in pixels for each layout; setFixtureCon and SizeFromLayout read these
        /// mutable static fields.
        /// </summary>
        public static Size SizeBig = new Size(96, 96);
        public static Size SizeMedium = new Size(48, 48);
        public static Size SizeSmall = new Size(24, 24);


        /// <summary>
        /// Starts at 1; fixtureDisplaySelectStatus maps the fixture's Selected and IsMostSelected
        /// flags onto it.
        /// </summary>
        private enum FixtureSelectionState
        {
            Normal = 1,
            Selected,
            SelectedMost
        }
        #endregion
        public static int GridSize = 12;

        #region "FixtureDispLayout-related functions"


        public enum __FixtDispLayout
        {
            Big,
            Medium,
            Small
        }
        /// <summary>
        /// The setter rebuilds only the text buffers. Text changes on the next layout change or
        /// BigText/SmallText set, and CreateHandle overwrites both buffers if it runs afterwards.
        /// </summary>
        public __GenDispMode DspMode
        {
            get
            {
                return GeneralDispMode;
            }
            set
            {
                GeneralDispMode = value;
                UpdateDisplayableTxt();
            }
        }

        /// <summary>
        /// FixureId 4 with name "Spot" gives "5: Spot" and "5" in FixtNumAndName mode. BaseAddress
        /// 0 gives "#1: Spot" and "#1" in DMXAndName mode. Any other mode leaves both buffers
        /// unchanged.
        /// </summary>
        public void UpdateDisplayableTxt()
        {
            switch (GeneralDispMode)
            {
                case __GenDispMode.FixtNumAndName:
                    BigTextBuf = (_represents_.FixtureId + 1).ToString() + ": " + _represents_.DisplayName;
                    SmallTextBuf = (_represents_.FixtureId + 1).ToString();
                    break;
                case __GenDispMode.DMXAndName:
                    BigTextBuf = "#" + (_represents_.BaseAddress + 1).ToString() + ": " + _represents_.DisplayName;
                    SmallTextBuf = "#" + (_represents_.BaseAddress + 1).ToString();
                    break;
                case __GenDispMode.JustName:
                    BigTextBuf = _represents_.DisplayName;
                    char[] vocFilter = { 'A', 'E', 'I', 'O', 'U', 'a', 'e', 'i', 'o', 'u' };

                    // Alleviate text length.
                    SmallTextBuf = BigTextBuf;
                    int v;
                    // The loop runs over all 10 entries of vocFilter and strips upper- and
                    // lower-case vowels from the short text, so "Wash Left" becomes "Wsh Lft".
                    for (v = 0; v < 10; v++)
                    {
                        SmallTextBuf = SmallTextBuf.Replace(vocFilter[v].ToString(), "");
                    }
                    break;
            }
        }

        /// <summary>
        /// Only re-renders the three state buffers; it does not repaint the control.
        /// </summary>
        public void RefreshGfxBufferFull()
        {
            RefreshGfxBuffers();
        }

        #endregion

        #region "Update code"

        /// <summary>
        /// Takes the location from the current Fixture.
        /// </summary>
        /// <param name="pSizeScale"></param>
        public void UpdatePositionFromFixture(float pSizeScale)
        {
            float SizeScale;
            // A scale of -1 or below means "use the owner's zoom"; stored coordinates
            // are divided by it to get pixels, e.g. X 240 at scale 12 puts Left at 20.
            SizeScale = pSizeScale > -1 ? pSizeScale : fixtureDispOwner.GetZoom();

            // A coordinate of -1 or below counts as unset and leaves that axis where it is; Y does
            // so silently. The cast truncates, so X 250 at scale 12 gives Left 20.
            if (_represents_.X > -1)
            {
                Left = (int)(_represents_.X / SizeScale);
            }
            else
            {
                Console.WriteLine("Fixture does not have a valid X value so it won't update the position");
            }
            if (_represents_.Y > -1)
            {
                Top = (int)(_represents_.Y / SizeScale);
            }
        }

        /// <summary>
        /// Records the in-sim position of the fixture into its object.
        /// </summary>
        public void UpdateFixturePosition()
        {
            // Inverse of UpdatePositionFromFixture using the owner's current zoom: Left 20 at zoom
            // 12 stores X 240, so remainders lost on the way in are not recovered.
            _represents_.X = (int)(Left * fixtureDispOwner.GetZoom());
            _represents_.Y = (int)(Top * fixtureDispOwner.GetZoom());
        }


        /// <summary>
        /// Stores the fixture associated with this display
        /// </summary>
        public LimeLight.LLDataStructure.Fixture Represents
        {
            get
            {
                return _represents_;
            }
            set
            {
                // The setter rejects null but updates neither the fixture's disp back-reference
                // nor the text buffers.
                if (value != null)
                {
                    _represents_ = value;
                }
                else
                {
                    throw new NullValueException("Set Represents {fixtureToDisplay} - fixtureToDisplay cannot be null");
                }
            }
        }

        #endregion

        #region "methods that deal with the assigned fixture"
        protected override void CreateHandle()
        {
            // Rebuilds both texts just before the window handle exists. Here only a null name
            // falls back to ToString, whereas the constructor also falls back on an empty name.
            // Text itself is not reassigned.
            if (_represents_ != null)
            {
                if (_represents_.DisplayName == null)
                {
                    BigTextBuf = _represents_.ToString();
                }
                else
                {
                    BigTextBuf = _represents_.DisplayNameWithId;
                }

                SmallTextBuf = "#" + (_represents_.FixtureId + 1).ToString();
            }
            base.CreateHandle();
        }


        private void Handles_MouseClick(object sender, MouseEventArgs e)
        {
            FormManager.GetMainWindow().ShowMessage("A fixture has been doubleclicked - what did you expect would happen?", "Fixture doubleclick");
        }

        /// <summary>
        /// Without Alt, toggle mode or a held Ctrl flips this fixture (Deselect or SelectMost);
        /// otherwise RootGroup is cleared and this fixture becomes most-selected. With Alt, the
        /// same toggle test decides whether to clear first. The fixture's group from
        /// NextGroupForFixture, if any, then has every member selected before this one becomes
        /// most-selected. In all cases the refresh worker and the owner are told afterwards.
        /// </summary>
        private void makeSelected()
        {
            // ALT both selects and adds the group.

            if ((Control.ModifierKeys & Keys.Alt) == 0)
            {
                if (AppController.ActiveProject().GetSecondarySelectionMode() == ShowData.SelectionMode.Toggle || (Control.ModifierKeys & Keys.Control) != 0)
                {
                    // Toggle individual
                    if (_represents_.Selected)
                    {
                        _represents_.Deselect();
                    }
                    else
                    {
                        _represents_.SelectMost();
                    }
                }
                else
                {
                    // Make selection
                    AppController.ActiveProject().RootGroup.Clear(false);
                    _represents_.SelectMost();
                }
            }
            else
            {
                if (AppController.ActiveProject().GetSecondarySelectionMode() != ShowData.SelectionMode.Toggle && (Control.ModifierKeys & Keys.Control) == 0)
                {
                    // Then clear the selection
                    AppController.ActiveProject().RootGroup.Clear(false);
                }

                // check if the fixture is member of a group
                LimeLight.LLDataStructure.fixtureGroup fg;
                fg = AppController.ActiveProject().NextGroupForFixture(_represents_);
                if (fg == null)
                {
                    // if not, select it
                    _represents_.SelectMost();
                }
                else
                {
                    // select the group the fixture is in
                    foreach (FixtureItem f in fg)
                    {
                        f.Fixture.Select();
                    }
                    _represents_.SelectMost();
                    FixtureRefreshWorker.MarkFixturesDirty();
                }
            }
            FixtureRefreshWorker.CheckFixtureChange();
            FixtureRefreshWorker.MarkFixtureChanged();
            fixtureDispOwner.RefreshFromController();
        }


        private FixtureSelectionState fixtureDisplaySelectStatus()
        {
            if (!_represents_.Selected)
            {
                return FixtureSelectionState.Normal;
            }
            else if (_represents_.IsMostSelected)
            {
                return FixtureSelectionState.SelectedMost;
            }
            else
            {
                return FixtureSelectionState.Selected;
            }
        }
        #endregion
        #region "Overlap prevention "


        public bool IsInRectangle(Rectangle rect)
        {
            // Overlap test that mixes strict and non-strict edges: for a tile with Left 10, a rect
            // with Right 10 still counts as overlapping, because Right >= Left holds.
            return rect.Left < Right && rect.Right >= Left && rect.Top < Bottom && rect.Bottom >= Top;
        }

        public bool IsFullyInRectangle(Rectangle rect)
        {
            // All comparisons are strict, so a tile flush with any edge of the rect is not fully
            // inside.
            return rect.Left < Left && rect.Right > Right && rect.Top < Top && rect.Bottom > Bottom;
        }

        public void MakeFullyInRectangle(Rectangle rect)
        {
            // The left and top edges win over the right and bottom ones, so a tile wider than the
            // rect ends up left-aligned. For example, a rect from 0 to 100 and a tile at Left 70
            // that is 48 wide gets Left 52.
            if (rect.Left > Left)
            {
                Left = rect.Left;
            }
            else if (rect.Right < Right)
            {
                Left = rect.Right - Width;
            }
            if (rect.Top > Top)
            {
                Top = rect.Top;
            }
            else if (rect.Bottom < Bottom)
            {
                Top = rect.Bottom - Height;
            }
        }

        public void MakeFullyInRectangle(Rectangle rect, ref Point p)
        {
            // Same clamping as the overload above, applied to a proposed top-left point using the
            // tile's size; the tile itself is not moved.
            if (rect.Left > p.X)
            {
                p.X = rect.Left;
            }
            else if (rect.Right < p.X + Width)
            {
                p.X = rect.Right - Width;
            }
            if (rect.Top > p.Y)
            {
                p.Y = rect.Top;
            }
            else if (rect.Bottom < p.Y + Height)
            {
                p.Y = rect.Bottom - Height;
            }
        }

        private Bitmap CreateBitmapFromFixtImage(int size)
        {
            // The caller owns the returned square bitmap. The image is scaled to fit while keeping
            // its aspect ratio and is centred, so a 200x100 image in 28px becomes 28x14 drawn at
            // (0,7).
            Bitmap bitmap = new System.Drawing.Bitmap(size, size);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.Transparent);
                if (StoredFixtureImage != null)
                {
                    Size sz = ScaleImageSize(StoredFixtureImage.Size, size);
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    g.DrawImage(StoredFixtureImage, new Rectangle(size / 2 - sz.Width / 2, size / 2 - sz.Height / 2, sz.Width, sz.Height), new Rectangle(0, 0, StoredFixtureImage.Width, StoredFixtureImage.Height), GraphicsUnit.Pixel);
                }
            }
            return bitmap;
        }
        #endregion
        #region "Graphical general code"

        /// <summary>
        /// Size is set first so that OnResize recreates the buffers at the new size before
        /// RefreshGfxBufferFull draws into them. Big places the status cells at the top right and
        /// an icon as tall as a cell at the top left, with text below. Medium centres a 28px icon
        /// with text below. Small has no icon and fills the content area with the short text.
        /// </summary>
        private void setFixtureCon(__FixtDispLayout displayLayout)
        {
            System.Drawing.RectangleF txtRect;
            switch (displayLayout)
            {
                case __FixtDispLayout.Big:

                    this.Size = SizeBig;
                    // Puts the renderer's right edge 1px inside the right content edge and 1px
                    // below the top.
                    _winRef.SetOffset(new Point(ContentPadding.Right - _winRef.GetCellSize().Width - 1, ContentPadding.Top + 1));
                    _winRef.Active = true;
                    undoFlag = true;
                    int sz = _winRef.GetCellSize().Height;
                    FixtureLabel.Location = new System.Drawing.Point(ContentPadding.Left + 2, ContentPadding.Top + 2);
                    FixtureLabel.Size = new System.Drawing.Size(sz, sz);
                    fixtureIcon = CreateBitmapFromFixtImage(sz);

                    // Text
                    txtRect = new RectangleF();
                    txtRect.X = ContentPadding.Left + 2;
                    txtRect.Y = (FixtureLabel.Bottom + 2);
                    txtRect.Width = ContentPadding.Width - 4;
                    txtRect.Height = ContentPadding.Bottom - txtRect.Top;
                    SetRelativeTextArea(txtRect);
                    this.Font = new Font("Arial", 6.5f);
                    _font_display_layout_ = new Font("Arial", 13f, FontStyle.Bold);

                    this.Text = BigTextBuf;

                    break;

                case __FixtDispLayout.Medium:
                    this.Size = SizeMedium;

                    _winRef.Active = false;
                    undoFlag = true;

                    // No status bar. Fix size.
                    FixtureLabel.Size = new System.Drawing.Size(28, 28);
                    // Centres the 28px icon horizontally: content left plus half the content
                    // width, minus 14.
                    FixtureLabel.Location = new System.Drawing.Point((ContentPadding.Left + (ContentPadding.Width / 2)) - FixtureLabel.Width / 2, ContentPadding.Top);
                    fixtureIcon = CreateBitmapFromFixtImage(28);

                    // Text
                    txtRect = new System.Drawing.RectangleF();
                    txtRect.X = ContentPadding.Left;
                    txtRect.Y = FixtureLabel.Bottom - 1;
                    txtRect.Width = ContentPadding.Width;
                    txtRect.Height = ContentPadding.Bottom - txtRect.Top;
                    SetRelativeTextArea(txtRect);
                    this.Font = new Font("Arial", 6f);
                    _font_display_layout_ = new Font("Arial", 7f, FontStyle.Bold);

                    this.Text = BigTextBuf;
                    break;

                case __FixtDispLayout.Small:
                    this.Size = SizeSmall;

                    _winRef.Active = false;
                    undoFlag = false;

                    // Text
                    txtRect = new System.Drawing.RectangleF();
                    txtRect.X = ContentPadding.Left;
                    txtRect.Y = ContentPadding.Top;
                    txtRect.Width = ContentPadding.Width;
                    txtRect.Height = ContentPadding.Height;
                    SetRelativeTextArea(txtRect);
                    this.Font = new Font("Arial", 6.5f);
                    _font_display_layout_ = new Font("Arial", 7f, FontStyle.Bold);

                    this.Text = SmallTextBuf;
                    break;
            }
            RefreshGfxBufferFull();
        }

        /// <summary>
        /// Draws "U" plus the universe and ".A" plus the address, both 1-based, so universe 0 and
        /// address 0 give "U1.A1". The text is centred in the top two thirds of the content area. A
        /// dark copy is drawn at +1,+1 first and the lime copy is then shifted back over it to form
        /// a shadow.
        /// </summary>
        private void drawInfoTxt(Graphics g, Point pgLoc)
        {

            // And text
            if (showAddress)
            {
                StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.None;

                string lineOneString = @"U" + (_represents_.FixtUniverse + 1).ToString() + @".A" + (_represents_.BaseAddress + 1).ToString();
                RectangleF ulPoint = new RectangleF(pgLoc.X + 1, pgLoc.Y + 1, GetContentPadding().Width, GetContentPadding().Height * 2f / 3f);
                g.DrawString(lineOneString, _font_display_layout_, new SolidBrush(ButtonPainter.GetBorderDarkColor()), ulPoint, format);
                ulPoint.Offset(-1, -1);
                g.DrawString(lineOneString, _font_display_layout_, ButtonPainter.GetLimeBrush(), ulPoint, format);
            }
        }

        public __FixtDispLayout DisplayLayout
        {
            get
            {
                return _FixtureDisplayLayout;
            }
            set
            {
                _FixtureDisplayLayout = value;
                setFixtureCon(value);
                // An InvalidOperationException from Refresh is logged instead of thrown, so the
                // new layout stays applied.
                try
                {
                    Refresh();
                }
                catch (System.InvalidOperationException ex)
                {
                    AppController.Log(LogDetail.Normal, this, ex.Message, "Display Refresh");
                }
            }
        }

        public bool ShowAddress
        {
            get
            {
                return showAddress;
            }
            set
            {
                // Acts only on a real change; the address text is drawn live in drawInfoTxt, but
                // the layout is rebuilt anyway.
                if (value != showAddress)
                {
                    showAddress = value;
                    setFixtureCon(_FixtureDisplayLayout);
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Painting is suppressed while the owner is suspended.
        /// </summary>
        public override void Refresh()
        {
            if (fixtureDispOwner != null && fixtureDispOwner.IsSuspended())
            {
                return;
            }
            base.Refresh();
        }
        protected override void OnResize(System.EventArgs e)
        {
            // The bevel region and the four bitmaps follow the new size; the new bitmaps start
            // blank until RefreshGfxBuffers fills them. A zero width or height makes the Bitmap
            // constructor throw.
            ButtonPainter.ApplyBevelRegion(this);
            upperLayerBuffer = new Bitmap(Width, Height);
            buffer = new Bitmap(Width, Height);
            selectBuffer = new Bitmap(Width, Height);
            selectMostBuffer = new Bitmap(Width, Height);
            
            base.OnResize(e);
        }
        
        protected override void OnPaint(PaintEventArgs e)
        {
            if (fixtureDispOwner != null && fixtureDispOwner.IsSuspended())
            {
                return;
            }
            base.OnPaint(e);
            // The base paint runs first, then the state buffer and status cells are drawn over it
            // at the tile origin.
            DrawToGraphics(e.Graphics, new Point(0,0));
        }

        private void Handles_DoubleClick(object sender, EventArgs e)
        {
            // Makes this fixture the most-selected one by its id through RootGroup.
            AppController.ActiveProject().RootGroup.makeMostSel(_represents_.FixtureId);
        }

        public static Size SizeFromLayout(__FixtDispLayout layout)
        {
            // Any value outside the three defined layouts falls back to the Big size.
            switch (layout)
            {
                case __FixtDispLayout.Big:
                    return SizeBig;
                case __FixtDispLayout.Medium:
                    return SizeMedium;
                case __FixtDispLayout.Small:
                    return SizeSmall;
                default:
                    return SizeBig;
            }
        }
        private void fixtureDisplay_MouseDown(object sender, MouseEventArgs e)
        {
            // Raising the tile keeps it above the others while it is dragged. skipContextMenu is
            // cleared so that a plain right click can still open the menu; MouseMove sets it again
            // once a drag has happened.
            BringToFront();
            StartLocation = e.Location;
            movingFix = false;
            fixtureDispOwner.skipContextMenu = false;
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                makeSelected();
                FormManager.GetMainWindow().ShowMessage("A fixture has been doubleclicked - what did you expect would happen?", "Fixture doubleclick");
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // Snapshots the location of every RootGroup fixture's tile as the base for the
                // group drag; each of them needs its disp set. This tile is captured even if it is
                // not in the group.
                foreach (FixtureItem f in AppController.ActiveProject().RootGroup)
                {
                    f.Fixture.disp.StartingLocation = f.Fixture.disp.Location;
                }
                this.StartingLocation = this.Location;
            }
            this.Focus();
        }

        private void fixtureDisplay_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Right && fixtureDispOwner != null)
            {
                // Perform movement
                int xDelta;
                int yDelta;
                Point TranslatedPos;

                TranslatedPos = new Point();

                // The tile follows the mouse's offset from the press point: pressed at (10,10),
                // now at (25,12), with Left 100 and Top 50, gives (115,52). A snap of 1 leaves
                // that point unchanged.
                xDelta = e.X - StartLocation.X;
                yDelta = e.Y - StartLocation.Y;
                TranslatedPos.X = xDelta + Left;
                TranslatedPos.Y = yDelta + Top;

                bool calcStatus = false;

                // If flag is not set alr, test if the move is OK
                // That is, test if every selected fixture will run off
                // the screen when we make the move across the board
                if (TranslatedPos.X >= 0 && TranslatedPos.Y >= 0 && TranslatedPos.Y < fixtureDispOwner.Height + 15 && TranslatedPos.X < fixtureDispOwner.Width)
                {
                    FixtureSnapToGrid(ref TranslatedPos, 1);
                    nextLoc = TranslatedPos;
                    calcStatus = true;
                }

                // Marks a drag once the tile's current bounds no longer contain its top-left
                // corner from mouse-down.
                if (!Bounds.Contains(StartingLocation))
                {
                    movingFix = true;
                }

                if (calcStatus)
                {
                    // Each other fixture on the same page keeps its offset from this tile's start.
                    // A fixture that started at (200,80) while this tile started at (100,50)
                    // targets (215,82). A single target out of range cancels the whole move.
                    foreach (FixtureItem entry in AppController.ActiveProject().RootGroup)
                    {
                        var fix = entry.Fixture;
                        if (fix.Page == _represents_.Page 
                            && fix != _represents_)
                        {
                            var oloc = fix.disp.StartingLocation;
                            int xDif = oloc.X - StartingLocation.X;
                            int yDif = oloc.Y - StartingLocation.Y;
                            oloc.X = TranslatedPos.X + xDif;
                            oloc.Y = TranslatedPos.Y + yDif;
                            if (oloc.X >= 0 && oloc.Y >= 0 && oloc.Y < fixtureDispOwner.Height + 15 && oloc.X < fixtureDispOwner.Width)
                            {
                                fix.disp.nextLoc = oloc;
                                fix.disp.UpdateFixturePosition();
                            }
                            else
                            {
                                calcStatus = false;
                            }
                        }
                    }
                }

                if (calcStatus)
                {
                    DoMove();
                }
                else
                {
                    // Push onto screen
                    foreach (FixtureItem f in AppController.ActiveProject().RootGroup)
                    {
                        var fix = f.Fixture;
                        if (fix.Page == _represents_.Page)
                        {
                            Point currLoc = fix.disp.Location;
                            if (currLoc.X <= (1))
                            {
                                currLoc.X = (int)(3);
                            }
                            if (currLoc.Y <= (1))
                            {
                                currLoc.Y = (int)(3);
                            }
                            if (currLoc.X >= (fixtureDispOwner.Width + 1))
                            {
                                currLoc.X = (int)(fixtureDispOwner.Width - 3);
                            }
                            fix.disp.Location = currLoc;
                        }
                    }
                }
            }
            fixtureDispOwner.skipContextMenu = movingFix;
        }

        private void DoMove()
        {
            // Each RootGroup tile takes whatever nextLoc it was last given, and positions are
            // written back after every tile has moved.
            Location = nextLoc;
            foreach (FixtureItem entry in AppController.ActiveProject().RootGroup)
            {
                var fix = entry.Fixture;
                fix.disp.Location = fix.disp.nextLoc;
                fix.disp.UpdateFixturePosition();
            }
            UpdateFixturePosition();
        }

        public void ToGrid(int snapSize)
        {
            Point curr = Location;
            // A snap size of 1 or less leaves the location as it is, but the position is still
            // written back.
            FixtureSnapToGrid(ref curr, snapSize);
            Location = curr;
            UpdateFixturePosition();
        }

        /// <summary>
        /// Snaps a point to a (currently square) grid size.
        /// </summary>
        /// <param name="p">The point to snap</param>
        /// <param name="gridSize">The size of the grid.</param>
        private void FixtureSnapToGrid(ref Point p, int gridSize)
        {
            float currGridSquarePixels = gridSize;
            if (currGridSquarePixels > 1)
            {
                // Math.Round rounds midpoints to even by default, so with a grid of 12, 18 (1.5)
                // snaps to 24 and 30 (2.5) also snaps to 24.
                p.X = (int)(Math.Round((double)p.X / currGridSquarePixels) * currGridSquarePixels);
                p.Y = (int)(Math.Round((double)p.Y / currGridSquarePixels) * currGridSquarePixels);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // Skips the background while movingFix is set, which stays true until the next
            // mouse-down.
            if (!movingFix)
            {
                base.OnPaintBackground(pevent);
            }
        }

        private void fixtureDisplay_MouseUp(object sender, MouseEventArgs e)
        {
            // A right button release ends the drag and has RootGroup read every position back from
            // the screen.
            if (e.Button == MouseButtons.Right)
            {
                // The user wants to save a position... So do this:
                saveMove();
            }
        }

        private void saveMove()
        {
            AppController.ActiveProject().RootGroup.UpdatePosFromScreen();
        }

        private Size ScaleImageSize(Size s, int boxSize)
        {
            // Fits the longer side to boxSize and truncates both sides to whole pixels.
            float ratio = (float)boxSize / Math.Max(s.Width, s.Height);
            return new Size((int)(s.Width * ratio), (int)(s.Height * ratio));
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            this.Created = true;
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// This override defers to the base class's disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion

        #region "Specific text property fiddling"

        public string SmallText
        {
            get
            {
                return SmallTextBuf;
            }
            set
            {
                SmallTextBuf = value;
                // Text follows the short buffer only while the Small layout is active; BigText
                // below covers the other layouts.
                if (_FixtureDisplayLayout == __FixtDispLayout.Small)
                {
                    this.Text = SmallTextBuf;
                }
            }
        }

        public string BigText
        {
            get
            {
                return BigTextBuf;
            }
            set
            {
                BigTextBuf = value;
                if ((_FixtureDisplayLayout != __FixtDispLayout.Small))
                {
                    Text = BigTextBuf;
                }
            }
        }

        /// <summary>
        /// Updates the fixture status display and flags new status data.
        /// </summary>
        public void UpdateStatusDisplay()
        {
            if (_winRef.RenderAll())
            {
                NewStatusData.Set();
            }
        }
        #endregion

        #region "Image drawing code"


        private void RefreshGfxBuffers()
        {
            // A missing buffer is created through OnResize, which also reapplies the bevel region.
            if (selectMostBuffer == null || buffer == null || selectBuffer == null || upperLayerBuffer == null)
            {
                OnResize(new EventArgs());
            }
            BackColor = Color.Transparent;
            ForeColor = Color.Transparent;
            using (Graphics graphics = Graphics.FromImage(buffer))
            {
                // Calls the base ImageLabel drawing explicitly, because this class's
                // DrawToGraphics override draws these buffers itself. The three passes differ only
                // in BackColor and ForeColor, so the control is left with the lime and transparent
                // colours of the last pass.
                base.DrawToGraphics(graphics, new Point(0, 0));
                if (undoFlag && fixtureIcon != null)
                {
                    graphics.DrawImageUnscaled(fixtureIcon, FixtureLabel.Location);
                }
            }
            BackColor = ButtonPainter.GetGreenColor();
            ForeColor = Color.White;
            using (Graphics graphics = Graphics.FromImage(selectBuffer))
            {
                base.DrawToGraphics(graphics, new Point(0, 0));
                if (undoFlag && fixtureIcon != null)
                {
                    graphics.DrawImageUnscaled(fixtureIcon, FixtureLabel.Location);
                }
            }
            BackColor = ButtonPainter.GetLimeColor();
            ForeColor = Color.Transparent;
            using (Graphics graphics = Graphics.FromImage(selectMostBuffer))
            {
                base.DrawToGraphics(graphics, new Point(0, 0));
                if (undoFlag && fixtureIcon != null)
                {
                    graphics.DrawImageUnscaled(fixtureIcon, FixtureLabel.Location);
                }
            }
        }

        /// <summary>
        /// Dumps the normal-state buffer to an image file.
        /// </summary>
        public void DumpBuffer()
        {
            buffer.Save(@"D:\buf_" + System.DateTime.Now.ToString(@"hh-mm-ss") + ".bmp");
        }

        /// <summary>
        /// Draws the buffer matching the selection state.
        /// @param g Graphics object to render
        /// @param location The location to render
        /// </summary>
        private void DrawGfxBuffer(Graphics g, Point location)
        {
            // Only upperLayerBuffer is checked, since OnResize allocates all four buffers
            // together. The address text is drawn live on top rather than baked into the buffers,
            // so ShowAddress does not need a re-render.
            if (upperLayerBuffer == null)
                OnResize(new EventArgs());
            if (!_represents_.Selected)
            {
                g.DrawImageUnscaled(buffer, location);
            }
            else if (_represents_.IsMostSelected)
            {
                g.DrawImageUnscaled(selectMostBuffer, location);
            }
            else
            {
                g.DrawImageUnscaled(selectBuffer, location);
            }
            drawInfoTxt(g, location);
        }

        /// <summary>
        /// @f Graphics to render
        /// @param location Position to render it, relative to g.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="location"></param>
        public override void DrawToGraphics(Graphics g, Point location)
        {
            // The state buffer goes down first and the status cells go on top, which happens only
            // in Big layout. OnPaint uses this at the tile origin, and the owner can use it to
            // draw the tile elsewhere.
            DrawGfxBuffer(g, location);

            if (_winRef.Active)
            {
                _winRef.DrawBuffer(ref g, location);
            }
        }

        public void DrawStatusToGraphics(Graphics g, Point fixtDispLocation)
        {
            if (_winRef.Active)
            {
                // Draws only the status cells, without the tile underneath.
                _winRef.DrawBuffer(ref g, fixtDispLocation);
            }
        }

        public Bitmap FSDImage
        {
            get
            {
                return _winRef.GetBuffer();
            }
        }

        /// <summary>
        /// The area this fixture shows, in the parent's coordinates.
        /// </summary>
        public Rectangle Area
        {
            get
            {
                return new Rectangle(Location, Size);
            }
        }

        public Rectangle StatusDisplayArea
        {
            get
            {
                // The renderer's offset is relative to the tile, so it is moved into parent
                // coordinates: offset (60,5) with Location (100,200) gives (160,205).
                Rectangle rect = new System.Drawing.Rectangle(_winRef.GetOffset(), _winRef.GetCellSize());
                rect.Offset(this.Location);
                return rect;
            }
        }

        public Region StatusDisplayDrawRegion
        {
            get
            {
                return _winRef.GetRegion();
            }
            set
            {
                _winRef.SetRegion(value);
            }
        }

        #endregion

        /// <summary>
        /// Converts a point to relative, use when p is absolute.
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public Point PointFromParent(Point p) {
            // Parent point (130,70) on a tile at (100,50) gives (30,20).
            return new Point(p.X - Left, p.Y - Top);
        }

        #region "Individual movement"

        /// <summary>
        /// Starting move - sets global variables and such
        /// </summary>
        public void StartMove() {
            // Calls are expected in the order StartMove, then any number of SetRelativePos or
            // GetRelativePos calls, then EndMove; the offsets always apply to the location saved
            // here.
            startLoc = this.Location;
            isMoving = true;
        }

        /// <summary>
        /// Ends a move - saves it all and sets global variables
        /// </summary>
        public void EndMove() {
            // Writes the fixture position only if StartMove was called first.
            if (isMoving) {
                isMoving = false;
                UpdateFixturePosition();
            }
        }

        /// <summary>
        /// Sets the relative position of this object when starting a move.
        /// </summary>
        /// <param name="mov">Movement.</param>
        /// <param name="snapSize">Snap size</param>
        /// <param name="limits">Either a limits rect that must be
        /// within the canvas, or an empty rect to disable limit checking.</param>
        public void SetRelativePos(ref Point mov, int snapSize, Rectangle limits) {
            // Does nothing unless a move is active. The start location plus mov is snapped, then
            // clamped into limits if given, then clamped to non-negative, so that last clamp wins.
            // mov is rewritten to the movement actually applied: start (100,50), mov (17,4) and
            // snap 12 give (120,48), and mov becomes (20,-2).
            if (this.isMoving) {
                Point nxt = this.startLoc;
                nxt.Offset(mov.X, mov.Y);
                FixtureSnapToGrid(ref nxt, snapSize);
                if (limits != Rectangle.Empty) this.MakeFullyInRectangle(limits, ref nxt);
                if (nxt.X < 0) {
                    nxt.X = 0;
                }

                if (nxt.Y < 0) {
                    nxt.Y = 0;
                }
                mov = new Point(nxt.X - this.startLoc.X, nxt.Y - this.startLoc.Y);
                Location = nxt;
                UpdateFixturePosition();
            }
        }

        /// <summary>
        /// Gets the new relative position of an object,
        /// without updating its internal location.
        /// </summary>
        /// <param name="mov">Current movement. This is adjusted to the snapped movement.</param>
        /// <param name="snapSize"></param>
        /// <returns></returns>
        public Point GetRelativePos(ref Point mov, int snapSize) {
            // Unlike SetRelativePos, this applies no limits and no non-negative clamp. When no
            // move is active it returns startLoc and leaves mov unchanged.
            Point nxt = this.startLoc;
            if (this.isMoving) {
                nxt.Offset(mov.X, mov.Y);
                FixtureSnapToGrid(ref nxt, snapSize);
                mov = new Point(nxt.X - this.startLoc.X, nxt.Y - this.startLoc.Y);
            }
            return nxt;
        }
        public bool Moving {
            get { return isMoving; }
        }
        #endregion
    }
}
