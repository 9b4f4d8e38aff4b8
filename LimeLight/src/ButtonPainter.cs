/*
 * Paints a lime-and-gray themed WinForms UI from shared static drawing objects, and creates the
 * toggle buttons that use them. Initialize builds everything first: ApplyPalette fills the color
 * fields and makes pens and brushes from them, and then the frame and hover brushes, framed icon
 * bitmaps, shadow bitmap and cached state images are built from those colors. The draw methods
 * then read these fields to paint borders, gradients, marks and icons onto a Graphics. Tile
 * methods take a TileRenderer by ref and assign its brushes, or swap in a cached image. Region
 * helpers clip controls to shapes with cut corners, and the factory methods add ImageToggleButton
 * controls to a FlowLayoutPanel. Until Initialize runs, the pens, brushes and icon arrays are
 * null.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

public static partial class ButtonPainter
{
    /// <summary>
    /// Fixed named colors kept apart from the palette fields. ApplyPalette does not change them.
    /// </summary>
    public static class ColorPalette
    {
        public static Color GrayColor = Color.FromArgb(112, 112, 112);
        public static Color RedColor = Color.Red;
        public static Color YellowColor = Color.Yellow;
        public static Color LimeColor = Color.Lime;
        public static Color BlueColor = Color.Blue;
    }
    /// <summary>
    /// Key colors for the indicator state cache. CreateButtonStates gives DefaultColor to each
    /// parent state and the four other colors to its children. FindStateImage matches these against
    /// a tile's FillColor with Color equality, which also compares how a color was made, so a
    /// FromArgb(255, 0, 0) fill does not equal the named Color.Red.
    /// </summary>
    public static class StatePalette
    {
        public static Color DefaultColor = Color.FromArgb(112, 112, 112);
        public static Color RedStateColor = Color.Red;
        public static Color YellowStateColor = Color.Yellow;
        public static Color LimeStateColor = Color.Lime;
        public static Color CornflowerStateColor = Color.CornflowerBlue;
    }
    /// <summary>
    /// One entry in a state-image cache. ImageSize and KeyColor are the lookup key, matched against
    /// a tile's TileSize and FillColor. NormalVariant answers raised shapes and AltVariant answers
    /// sunken ones, and Children holds further entries that are searched when the key color does
    /// not match.
    /// </summary>
    public struct ButtonState
    {
        public TileRenderer NormalVariant;
        public TileRenderer AltVariant;
        public Color KeyColor;
        public Size ImageSize;
        public ButtonState[] Children;
    }
    
    /// <summary>
    /// All three fonts use the family name that StringDecoder returns for the same key, so they
    /// differ only in size and style: 9 pt regular, 9 pt bold and 6.5 pt regular.
    /// </summary>
    private static Font regularFont = new Font(StringDecoder.DecryptString(-580160540), 9f, FontStyle.Regular);
    private static Font boldFont = new Font(StringDecoder.DecryptString(-580160540), 9f, FontStyle.Bold);
    private static Font smallFont = new Font(StringDecoder.DecryptString(-580160540), 6.5f, FontStyle.Regular);

    /// <summary>
    /// Size is a value type, so the getters hand out copies and callers cannot change these through
    /// them.
    /// </summary>
    private static Size largeButtonSize = new Size(48, 38);
    private static Size smallButtonSize = new Size(36, 28);
    
    /// <summary>
    /// Filled by ApplyPalette. Before it runs each field holds the default empty Color, and each
    /// palette case sets only the fields it lists, leaving the rest with their earlier values.
    /// </summary>
    private static Color grayColor;
    private static Color gradientTopColor;
    private static Color gradientBottomColor;
    private static Color highlightColor;
    private static Color borderLightColor;
    private static Color borderMidColor;
    private static Color borderDarkColor;
    private static Color hoverTintColor;
    private static Color foreColor;
    private static Color errorColor;
    private static Color blackColor;
    private static Color reverseTextColor;
    private static Color darkSlateColor;
    private static Color separatorColor;
    private static Color iconColor;
    private static Color shadowColor;
    private static Color limeColor;
    private static Color activeGradientTopColor;
    private static Color activeGradientBottomColor;
    private static Color activeHighlightColor;
    private static Color activeLightColor;
    private static Color activeMidColor;
    private static Color activeDarkColor;
    private static Color activeIconColor;
    private static Color whiteColor;
    private static Color greenColor;
    /// <summary>
    /// The fixed 30 x 48 area used by the frame and hover brushes and by DrawFrameWithColor and
    /// DrawHoverFrame, whatever the size of the target.
    /// </summary>
    public static readonly Size DefaultSize = new Size(30, 48);

    
    /// <summary>
    /// Made by ApplyPalette from the matching color fields, and shared by every draw call and every
    /// caller of the Pen getters.
    /// </summary>
    private static Pen highlightPen;
    private static Pen midPen;
    private static Pen lightPen;
    private static Pen darkPen;
    private static Pen activeHighlightPen;
    private static Pen activeMidPen;
    private static Pen activeLightPen;
    private static Pen activeDarkPen;

    private static SolidBrush hoverBrush;
    private static SolidBrush foreBrush;
    private static SolidBrush grayBrush;
    private static SolidBrush darkSlateBrush;
    private static SolidBrush blackBrush;
    private static SolidBrush separatorBrush;
    private static SolidBrush iconBrush;
    private static SolidBrush activeIconBrush;
    private static SolidBrush shadowBrush;
    private static SolidBrush whiteBrush;
    private static SolidBrush greenBrush;
    private static SolidBrush limeBrush;

    /// <summary>
    /// Parallel arrays with one framed bitmap per resource icon, in the order close, max, min,
    /// restore, shade, undock, dock. DrawButtonIcon indexes them with (int)ButtonIcon, so a
    /// ButtonIcon value's number has to equal its icon's position in that list.
    /// </summary>
    private static Bitmap[] normalIcons;
    private static Bitmap[] hotIcons;
    private static Bitmap[] pressedIcons;
    private static Bitmap shadowImage = null;
    /// <summary>
    /// Becomes true only after every Initialize step has finished, so if a step throws,
    /// EnsureInitialized(true) tries again on its next call.
    /// </summary>
    private static bool initialized = false;
        
    /// <summary>
    /// Gradients laid over DefaultSize. CreateFrameBrushes sets the frame fields and
    /// CreateHoverBrushes sets the hover fields.
    /// </summary>
    private static LinearGradientBrush frameBackgroundBrush;
    private static LinearGradientBrush frameLightBrush;
    private static LinearGradientBrush frameDarkBrush;
    private static Pen frameLightPen;
    private static Pen frameDarkPen;
    private static LinearGradientBrush hoverBackgroundBrush;
    private static LinearGradientBrush hoverLightBrush;
    private static LinearGradientBrush hoverDarkBrush;
    private static Pen hoverLightPen;
    private static Pen hoverDarkPen;
        

    /// <summary>
    /// Caches searched by TryGetStateImage. They stay null until CreateButtonStates has finished
    /// building them.
    /// </summary>
    private static ButtonState[] indicatorStates;
    private static ButtonState[] toggleStates;

    /// <summary>
    /// With onlyIfNeeded true, this builds everything once. With false, it always rebuilds and
    /// replaces every shared pen, brush and bitmap reference with a new object.
    /// </summary>
    public static void EnsureInitialized(bool onlyIfNeeded)
    {
        if (onlyIfNeeded)
        {
            if (!initialized) Initialize();
        }
        else
        {
            Initialize();
        }
    }

    /// <summary>
    /// The order matters: ApplyPalette must come first, because every later step reads the color
    /// fields, and CreateFrameBrushes must come before CreateHoverBrushes, whose pens are made from
    /// the frame brushes. Only the Lime palette is applied here.
    /// </summary>
    public static void Initialize()
    {
        ApplyPalette(PaintPalette.Lime);
        CreateButtonStates();
        CreateFrameBrushes();
        CreateHoverBrushes();
        CreateIconImages();
        CreateShadowImage();
        initialized = true;
    }

    public static Size GetLargeButtonSize()
    {
        return largeButtonSize;
    }

    public static Size GetSmallButtonSize()
    {
        return smallButtonSize;
    }

    public static Font GetSmallFont()
    {
        return smallFont;
    }

    public static Font GetBoldFont()
    {
        return boldFont;
    }

    public static Font GetRegularFont()
    {
        return regularFont;
    }

    /// <summary>
    /// Each call creates new Pen and SolidBrush objects and overwrites the fields. Any palette
    /// value without its own case falls to default and changes nothing. The Blue case sets fewer
    /// fields than Lime, so fields such as greenColor, the active pens and most brushes keep
    /// whatever they held before.
    /// </summary>
    private static void ApplyPalette(PaintPalette palette)
    {
        switch (palette)
        {
            default:
                break;
            case PaintPalette.Lime:
                gradientTopColor = Color.FromArgb(200, 200, 200);
                gradientBottomColor = Color.FromArgb(160, 160, 160);
                highlightColor = Color.White;
                borderLightColor = Color.FromArgb(180, 180, 180);
                borderMidColor = Color.FromArgb(150, 150, 150);
                borderDarkColor = Color.FromArgb(80, 80, 80);
                greenColor = Color.FromArgb(0, 164, 20);
                activeGradientTopColor = Color.FromArgb(0, 191, 24);
                activeGradientBottomColor = Color.FromArgb(0, 128, 16);
                activeHighlightColor = Color.FromArgb(128, 255, 160);
                activeLightColor = Color.FromArgb(0, 185, 30);
                activeMidColor = Color.FromArgb(0, 146, 16);
                activeDarkColor = Color.FromArgb(0, 64, 4);
                foreColor = Color.White;
                errorColor = Color.FromArgb(255, 102, 102);
                hoverTintColor = Color.FromArgb(204, 255, 196);
                blackColor = Color.Black;
                reverseTextColor = Color.White;
                grayColor = Color.FromArgb(127, 127, 127);
                darkSlateColor = Color.FromArgb(40, 79, 63);
                separatorColor = Color.FromArgb(192, 192, 192);
                limeColor = Color.Lime;
                iconColor = Color.Black;
                activeIconColor = Color.Black;
                shadowColor = Color.FromArgb(80, 80, 80);
                whiteColor = Color.White;
                highlightPen = new Pen(highlightColor);
                lightPen = new Pen(borderLightColor);
                midPen = new Pen(borderMidColor);
                darkPen = new Pen(borderDarkColor);
                activeHighlightPen = new Pen(activeHighlightColor);
                activeLightPen = new Pen(activeLightColor);
                activeMidPen = new Pen(activeMidColor);
                activeDarkPen = new Pen(activeDarkColor);
                foreBrush = new SolidBrush(foreColor);
                hoverBrush = new SolidBrush(hoverTintColor);
                blackBrush = new SolidBrush(blackColor);
                grayBrush = new SolidBrush(grayColor);
                darkSlateBrush = new SolidBrush(darkSlateColor);
                separatorBrush = new SolidBrush(separatorColor);
                iconBrush = new SolidBrush(iconColor);
                activeIconBrush = new SolidBrush(activeIconColor);
                shadowBrush = new SolidBrush(shadowColor);
                whiteBrush = new SolidBrush(whiteColor);
                greenBrush = new SolidBrush(greenColor);
                limeBrush = new SolidBrush(limeColor);
                break;
            case PaintPalette.Blue:
                gradientTopColor = Color.FromArgb(200, 200, 200);
                gradientBottomColor = Color.FromArgb(160, 160, 160);
                highlightColor = Color.White;
                borderLightColor = Color.FromArgb(180, 180, 180);
                borderMidColor = Color.FromArgb(150, 150, 150);
                borderDarkColor = Color.FromArgb(64, 64, 64);
                activeGradientTopColor = Color.FromArgb(32, 128, 255);
                activeGradientBottomColor = Color.FromArgb(0, 64, 255);
                activeHighlightColor = Color.White;
                activeLightColor = Color.FromArgb(180, 180, 180);
                activeMidColor = Color.FromArgb(150, 150, 150);
                activeDarkColor = Color.FromArgb(64, 64, 64);
                foreColor = Color.FromArgb(196, 210, 230);
                blackColor = Color.Black;
                darkSlateColor = Color.DarkSlateGray;
                separatorColor = Color.FromArgb(192, 192, 192);
                highlightPen = new Pen(highlightColor);
                lightPen = new Pen(borderLightColor);
                midPen = new Pen(borderMidColor);
                darkPen = new Pen(borderDarkColor);
                foreBrush = new SolidBrush(foreColor);
                blackBrush = new SolidBrush(blackColor);
                darkSlateBrush = new SolidBrush(darkSlateColor);
                separatorBrush = new SolidBrush(separatorColor);
                break;
        }
    }

    /// <summary>
    /// The color getters return the current palette field, so before Initialize they return the
    /// default empty Color.
    /// </summary>
    public static Color GetBorderMidColor()
    {
        return borderMidColor;
    }

    public static Color GetBorderDarkColor()
    {
        return borderDarkColor;
    }

    public static Color GetHighlightWhite()
    {
        return highlightColor;
    }

    public static Color GetBorderLightColor()
    {
        return borderLightColor;
    }

    public static Color GetGreenColor()
    {
        return greenColor;
    }

    public static Brush GetGreenBrush()
    {
        return greenBrush;
    }

    /// <summary>
    /// Derives a top and bottom gradient color from one base color by shifting its HSV value up by
    /// 27 for the light color and down by 36 for the dark one, keeping hue and saturation. For
    /// example, if GetValue returns 100, SetValue gets 127 for the light color and 64 for the dark
    /// one.
    /// </summary>
    private static void GetGradientColors(Color baseColor, out Color lightColor, out Color darkColor)
    {
        HsvColor light = new HsvColor(baseColor);
        HsvColor dark = new HsvColor(baseColor);
        light.SetValue(light.GetValue() + 27);
        dark.SetValue(dark.GetValue() - 36);
        lightColor = light.ToColor();
        darkColor = dark.ToColor();
    }

    public static Color GetSeparatorColor()
    {
        return separatorColor;
    }

    public static Brush GetSeparatorBrush()
    {
        return separatorBrush;
    }

    /// <summary>
    /// Returns the shared highlightPen instance itself, as the other Pen getters do; disposing it
    /// would also dispose the pen that later draw calls read from the field.
    /// </summary>
    public static Pen GetWhitePen()
    {
        return highlightPen;
    }

    public static Pen GetMidPen()
    {
        return midPen;
    }

    public static Pen GetLightPen()
    {
        return lightPen;
    }

    public static Pen GetDarkPen()
    {
        return darkPen;
    }

    public static Color GetBlackColor()
    {
        return blackColor;
    }

    public static Color GetGrayColor()
    {
        return grayColor;
    }

    public static Color GetReverseTextColor()
    {
        return reverseTextColor;
    }

    public static Color GetForeColor()
    {
        return foreColor;
    }

    public static Color GetErrorColor()
    {
        return errorColor;
    }

    public static Color GetHoverTint()
    {
        return hoverTintColor;
    }

    public static SolidBrush GetBlackBrush()
    {
        return blackBrush;
    }

    public static SolidBrush GetForeBrush()
    {
        return foreBrush;
    }

    public static SolidBrush GetHoverBrush()
    {
        return hoverBrush;
    }

    public static SolidBrush GetDarkSlateBrush()
    {
        return darkSlateBrush;
    }

    public static Color GetDarkSlateColor()
    {
        return darkSlateColor;
    }

    public static Color GetLimeColor()
    {
        return limeColor;
    }

    public static Brush GetLimeBrush()
    {
        return limeBrush;
    }

    public static SolidBrush GetShadowBrush()
    {
        return shadowBrush;
    }

    public static SolidBrush GetWhiteBrush()
    {
        return whiteBrush;
    }

    /// <summary>
    /// Draws one button frame with cut corners into the bitmap. edgePen draws the dark edge lines,
    /// and innerPen draws the second line in on the top and left. When pressed is true that inner
    /// line takes the dark edge color, which makes the top-left look sunken. For an 18 x 18 frame,
    /// right and bottom are 17, so the top edge runs from x 2 to x 14.
    /// </summary>
    private static void DrawIconFrame(Bitmap bitmap, Size size, bool active, bool pressed)
    {
        Color outerColor = active ? activeLightColor : borderLightColor;
        Color edgeColor = active ? activeDarkColor : borderDarkColor;
        Pen outerPen = new Pen(outerColor);
        Pen edgePen = new Pen(edgeColor);
        Color innerColor = pressed ? edgeColor : outerColor;
        Pen innerPen = new Pen(innerColor);
        int right = size.Width - 1;
        int bottom = size.Height - 1;
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
            // The bitmap starts fully transparent, so the corners the lines skip show the
            // background behind the button.
            graphics.Clear(Color.Transparent);
            graphics.DrawLine(edgePen, 2, 0, right - 3, 0);
            graphics.DrawLine(innerPen, 2, 1, right - 3, 1);
            graphics.DrawLine(edgePen, 0, 2, 0, bottom - 3);
            graphics.DrawLine(innerPen, 1, 2, 1, bottom - 3);
            graphics.DrawLine(edgePen, right - 1, 2, right - 1, bottom - 3);
            graphics.DrawLine(outerPen, right, 2, right, bottom - 3);
            graphics.DrawLine(edgePen, 2, bottom - 1, right - 3, bottom - 1);
            graphics.DrawLine(outerPen, 2, bottom, right - 3, bottom);
        }
        // These single corner pixels are set after the Graphics is disposed, so they land on top
        // of the finished lines and round off the line ends.
        bitmap.SetPixel(1, 1, edgeColor);
        bitmap.SetPixel(right - 2, 1, edgeColor);
        bitmap.SetPixel(right - 1, 1, outerColor);
        
        // Only active frames get this extra inner pixel in the top-left corner.
        if (active) bitmap.SetPixel(2, 2, innerColor);
        bitmap.SetPixel(1, bottom - 2, edgeColor);
        bitmap.SetPixel(right - 2, bottom - 2, edgeColor);
        bitmap.SetPixel(right - 1, bottom - 2, outerColor);
        bitmap.SetPixel(1, bottom - 1, outerColor);
        bitmap.SetPixel(right - 2, bottom - 1, outerColor);
    }

    /// <summary>
    /// Returns one new bitmap per icon. Each is a copy of the background with the icon drawn at (5,
    /// 5) at its own pixel size through the remap attributes, and an empty icons array gives an
    /// empty result.
    /// </summary>
    private static Bitmap[] ComposeIcons(Image background, Bitmap[] icons, System.Drawing.Imaging.ImageAttributes attributes)
    {
        Bitmap[] result = new Bitmap[icons.Length];

        for (int index = 0; index < icons.Length; index++)
        {
            result[index] = new Bitmap(background);
            using (Graphics graphics = Graphics.FromImage(result[index]))
            {
                graphics.DrawImage(icons[index], new Rectangle(new Point(5, 5), icons[index].Size), 0, 0, icons[index].Width, icons[index].Height, GraphicsUnit.Pixel, attributes);
            }
        }

        return result;
    }

    /// <summary>
    /// Builds three 18 x 18 frames: normal (inactive), hot (active) and pressed (active and
    /// pressed). All seven resource icons are composed onto each frame. The remap turns white icon
    /// pixels transparent and black ones into the icon color, so only the glyph lands on the frame.
    /// </summary>
    private static void CreateIconImages()
    {
        Size frameSize = new Size(18, 18);
        Bitmap normalFrame = new Bitmap(frameSize.Width, frameSize.Height);
        Bitmap hotFrame = new Bitmap(frameSize.Width, frameSize.Height);
        Bitmap pressedFrame = new Bitmap(frameSize.Width, frameSize.Height);
        DrawIconFrame(normalFrame, frameSize, false, false);
        DrawIconFrame(hotFrame, frameSize, true, false);
        DrawIconFrame(pressedFrame, frameSize, true, true);

        System.Drawing.Bitmap[] icons = new[] { LimeLight.GUIComponents.VCMResources.close, LimeLight.GUIComponents.VCMResources.max, LimeLight.GUIComponents.VCMResources.min, LimeLight.GUIComponents.VCMResources.restore, LimeLight.GUIComponents.VCMResources.shade, LimeLight.GUIComponents.VCMResources.undock, LimeLight.GUIComponents.VCMResources.dock };
        System.Drawing.Imaging.ColorMap[] colorMap = new[] { new System.Drawing.Imaging.ColorMap(), new System.Drawing.Imaging.ColorMap() };
        colorMap[0].OldColor = Color.White;
        colorMap[0].NewColor = Color.Transparent;
        colorMap[1].OldColor = Color.Black;
        colorMap[1].NewColor = iconColor;
        System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();
        attributes.SetRemapTable(colorMap);
        normalIcons = ComposeIcons(normalFrame, icons, attributes);
        // Hot and pressed icons use activeIconColor for the glyph and normal icons use iconColor.
        // In the Lime palette both are black.
        colorMap[1].NewColor = activeIconColor;
        attributes.SetRemapTable(colorMap);
        hotIcons = ComposeIcons(hotFrame, icons, attributes);
        pressedIcons = ComposeIcons(pressedFrame, icons, attributes);
    }

    /// <summary>
    /// Draws the close glyph at its own size, with black remapped to the caller's color and white
    /// made transparent. A new ImageAttributes is built on every call, so it does not depend on
    /// Initialize.
    /// </summary>
    public static void DrawCloseIcon(Graphics graphics, int x, int y, Color color)
    {
        Bitmap icon = LimeLight.GUIComponents.VCMResources.close;
        System.Drawing.Imaging.ColorMap[] colorMap = new[] { new System.Drawing.Imaging.ColorMap(), new System.Drawing.Imaging.ColorMap() };
        colorMap[0].OldColor = Color.White;
        colorMap[0].NewColor = Color.Transparent;
        colorMap[1].OldColor = Color.Black;
        colorMap[1].NewColor = color;
        System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();
        attributes.SetRemapTable(colorMap);
        graphics.DrawImage(icon, new Rectangle(new Point(x, y), icon.Size), 0, 0, icon.Width, icon.Height, GraphicsUnit.Pixel, attributes);
    }

    /// <summary>
    /// Pressed takes priority over hot. Needs Initialize first, since the arrays are null until
    /// then, and a ButtonIcon value past the seventh entry throws IndexOutOfRangeException.
    /// </summary>
    public static void DrawButtonIcon(ButtonIcon icon, int x, int y, bool hot, bool pressed, Graphics graphics)
    {
        if (pressed)
        {
            graphics.DrawImage(pressedIcons[(int)icon], x, y);
            return;
        }

        if (!hot)
        {
            graphics.DrawImage(normalIcons[(int)icon], x, y);
            return;
        }

        graphics.DrawImage(hotIcons[(int)icon], x, y);
    }

    /// <summary>
    /// Centers a plus sign in the tile. The arm length is half the shorter side and the thickness
    /// is a fifth of that length. Length is given the same parity as thickness so that (length -
    /// thickness) / 2 is whole and both bars share a center. Example: a 30 x 20 tile gives length
    /// 10 and thickness 2, so the horizontal bar is (10, 9, 10 x 2) and the vertical bar is (14, 5,
    /// 2 x 10), both centered on x 15.
    /// </summary>
    public static void DrawCrossMark(ref TileRenderer tile, Graphics graphics)
    {
        int length = (int)(Math.Min(tile.TileSize.Width, tile.TileSize.Height) * 0.5);
        int thickness = length / 5;
        int parity = thickness % 2;

        if (length % 2 != parity) length--;
        if (thickness % 2 != parity) thickness--;

        Rectangle horizontal = new Rectangle((tile.TileSize.Width - length) / 2, (tile.TileSize.Height - thickness) / 2, length, thickness);
        Rectangle vertical = new Rectangle((tile.TileSize.Width - thickness) / 2, (tile.TileSize.Height - length) / 2, thickness, length);
        graphics.FillRectangle(blackBrush, horizontal);
        graphics.FillRectangle(blackBrush, vertical);
    }

    /// <summary>
    /// Centers one horizontal bar whose length is half the longer side and whose thickness is a
    /// fifth of that. Example: a 40 x 20 tile gives length 20 and thickness 4, so the bar is drawn
    /// at (10, 8) with size 20 x 4.
    /// </summary>
    public static void DrawMinusMark(ref TileRenderer tile, Graphics graphics)
    {
        int length = (int)(Math.Max(tile.TileSize.Width, tile.TileSize.Height) * 0.5);
        int thickness = length / 5;
        int parity = thickness % 2;

        if (length % 2 != parity) length--;

        Rectangle horizontal = new Rectangle((tile.TileSize.Width - length) / 2, (tile.TileSize.Height - thickness) / 2, length, thickness);
        graphics.FillRectangle(blackBrush, horizontal);
    }

    /// <summary>
    /// Loads the named resource image again on each call through GetResourceImage and draws it
    /// unscaled, 16 pixels in from the right edge and 2 pixels above the vertical middle.
    /// </summary>
    public static void DrawIconImage(ref TileRenderer tile, Graphics graphics)
    {
        graphics.DrawImageUnscaled(GetResourceImage(StringDecoder.DecryptString(-580238269)), tile.TileSize.Width - 16, (tile.TileSize.Height / 2) - 2);
    }
    
    public static void DrawFrameBorder(ref TileRenderer tile, Graphics graphics)
    {
        // The inactive form of DrawSideBorders.
        DrawSideBorders(ref tile, graphics, false);
    }

    /// <summary>
    /// Needs SecondaryBrush and HighlightBrush already set on the tile by one of the
    /// Set...BorderBrushes methods. The left side uses SecondaryBrush and the right side uses
    /// HighlightBrush. Each inner column is shorter than the one outside it, so the edge tapers.
    /// For height 40, column 1 runs from y 5 to y 35 and column 2 from y 14 to y 26.
    /// </summary>
    public static void DrawSideBorders(ref TileRenderer tile, Graphics graphics, bool active)
    {
        int width = tile.TileSize.Width;
        int height = tile.TileSize.Height;
        int right = width - 1;
        int bottom = height - 1;
        // Pens made from the tile's gradient brushes, so the line colors follow each brush's
        // gradient down the edge.
        Pen leftPen = new Pen(tile.SecondaryBrush);
        Pen rightPen = new Pen(tile.HighlightBrush);
        Pen topPen = active ? activeHighlightPen : highlightPen;
        Pen bottomPen = active ? activeDarkPen : darkPen;

        try
        {
            graphics.DrawLine(topPen, 1, 0, right - 1, 0);
            graphics.DrawLine(leftPen, 0, 0, 0, bottom);
            graphics.DrawLine(leftPen, 1, (int) (0.125 * height), 1, (int) (0.875*height));
            graphics.DrawLine(leftPen, 2, (int) (0.35*height), 2, (int) (0.65*height));
            graphics.DrawLine(bottomPen, 1, bottom, right - 1, bottom);
            graphics.DrawLine(rightPen, right, 0, right, bottom);
            graphics.DrawLine(rightPen, right - 1, (int)(0.125 * height), right - 1, (int)(0.875 * height));
            graphics.DrawLine(rightPen, right - 2, (int)(0.35 * height), right - 2, (int)(0.65 * height));
        }
        catch (InvalidOperationException)
        {
            System.Threading.Thread.Sleep(0);
        }
        catch (Exception ex)
        {
            AppController.LogException(LimeLight.LogDetail.Important, StringDecoder.DecryptString(-580238252), StringDecoder.DecryptString(-580238217), ex);
        }
    }

    /// <summary>
    /// Draws a dark outer ring on the top, left and right, with a highlight line along the bottom.
    /// Inside it, the SecondaryBrush columns on the left and the HighlightBrush columns on the
    /// right taper from full height at column 1 down to the middle 30 percent at column 3. Errors
    /// are logged with their message only.
    /// </summary>
    public static void DrawRaisedBorder(ref TileRenderer tile, Graphics graphics)
    {
        int width = tile.TileSize.Width;
        int height = tile.TileSize.Height;
        int right = width - 1;
        int bottom = height - 1;
        Pen leftPen = new Pen(tile.SecondaryBrush);
        Pen rightPen = new Pen(tile.HighlightBrush);

        try
        {
            graphics.DrawLine(darkPen, 1, 0, right - 1, 0);
            graphics.DrawLine(darkPen, 0, 0, 0, bottom);
            graphics.DrawLine(leftPen, 1, 1, 1, bottom - 1);
            graphics.DrawLine(leftPen, 2, (int)(0.125 * height), 2, (int)(0.875 * height));
            graphics.DrawLine(leftPen, 3, (int)(0.35 * height), 3, (int)(0.65 * height));
            graphics.DrawLine(highlightPen, 1, bottom, right - 1, bottom);
            graphics.DrawLine(darkPen, right, 0, right, bottom);
            graphics.DrawLine(rightPen, right - 1, 1, right - 1, bottom - 1);
            graphics.DrawLine(rightPen, right - 2, (int)(0.125 * height), right - 2, (int)(0.875 * height));
            graphics.DrawLine(rightPen, right - 3, (int)(0.35 * height), right - 3, (int)(0.65 * height));
        }
        catch (Exception ex)
        {
            AppController.LogInfo(StringDecoder.DecryptString(-580238252), StringDecoder.DecryptString(-580181571), StringDecoder.DecryptString(-580238316), ex.Message);
        }
    }

    /// <summary>
    /// Uses the brushes the other way round from DrawRaisedBorder: HighlightBrush on the left and
    /// SecondaryBrush on the right. It draws two dark rows at the top and two highlight rows at the
    /// bottom. Each of the three columns is inset one more pixel at both ends instead of tapering.
    /// </summary>
    public static void DrawSunkenBorder(ref TileRenderer tile, Graphics graphics)
    {
        int width = tile.TileSize.Width;
        int height = tile.TileSize.Height;
        int right = width - 1;
        int bottom = height - 1;
        Pen leftPen = new Pen(tile.SecondaryBrush);
        Pen rightPen = new Pen(tile.HighlightBrush);

        try
        {
            graphics.DrawLine(darkPen, 1, 0, right - 1, 0);
            graphics.DrawLine(darkPen, 2, 1, right - 2, 1);
            graphics.DrawLine(rightPen, 0, 0, 0, bottom);
            graphics.DrawLine(rightPen, 1, 1, 1, bottom - 1);
            graphics.DrawLine(rightPen, 2, 2, 2, bottom - 2);
            graphics.DrawLine(highlightPen, 1, bottom, right - 1, bottom);
            graphics.DrawLine(highlightPen, 2, bottom - 1, right - 2, bottom - 1);
            graphics.DrawLine(leftPen, right, 0, right, bottom);
            graphics.DrawLine(leftPen, right - 1, 1, right - 1, bottom - 1);
            graphics.DrawLine(leftPen, right - 2, 2, right - 2, bottom - 2);
        }
        catch (Exception ex)
        {
            AppController.LogInfo(StringDecoder.DecryptString(-580238252), StringDecoder.DecryptString(-580181571), StringDecoder.DecryptString(-580238278), ex.Message);
        }
    }
    
    /// <summary>
    /// Fills a 3-pixel band around the tile with SecondaryBrush and then strokes the cut-corner
    /// outline in darkPen. The inner catch logs a failed fill and still draws the outline. The
    /// outer catch drops an InvalidOperationException from either step. Example: a 48 x 38 tile
    /// fills rows 0 to 2, rows 35 to 37, columns 0 to 2 and columns 45 to 47.
    /// </summary>
    public static void DrawFilledBorder(ref TileRenderer tile, Graphics graphics)
    {
        int width = tile.TileSize.Width;
        int height = tile.TileSize.Height;

        try
        {
            try
            {
                graphics.FillRectangle(tile.SecondaryBrush, 0, 0, width, 3);
                graphics.FillRectangle(tile.SecondaryBrush, 0, height - 3, width, 3);
                graphics.FillRectangle(tile.SecondaryBrush, 0, 3, 3, height - 3);
                graphics.FillRectangle(tile.SecondaryBrush, width - 3, 3, 3, height - 3);
            }
            catch (Exception ex)
            {
                AppController.LogInfo(StringDecoder.DecryptString(-580238252), StringDecoder.DecryptString(-580181571), StringDecoder.DecryptString(-580236305), ex.Message);
            }

            DrawBevelOutline(tile.TileSize, graphics, darkPen);
        }
        catch (InvalidOperationException)
        {
        }
    }

    /// <summary>
    /// Draws the filled border first, so these lines sit on top of it. Within the 3-pixel band it
    /// adds dark lines at row 1 and column 1 and a light line at row bottom - 1, which gives the
    /// inset look.
    /// </summary>
    public static void DrawInsetBorder(ref TileRenderer tile, Graphics graphics)
    {
        int width = tile.TileSize.Width;
        int height = tile.TileSize.Height;
        int right = width - 1;
        int bottom = height - 1;

        DrawFilledBorder(ref tile, graphics);

        try
        {
            graphics.DrawLine(darkPen, 2, 1, right - 2, 1);
            graphics.DrawLine(darkPen, 1, 2, 1, bottom - 2);
            graphics.DrawLine(lightPen, 2, bottom - 1, right - 2, bottom - 1);
        }
        catch (Exception ex)
        {
            AppController.LogInfo(StringDecoder.DecryptString(-580238252), StringDecoder.DecryptString(-580181571), StringDecoder.DecryptString(-580236407), ex.Message);
        }
    }

    /// <summary>
    /// The inactive form of ApplyGradientBackground.
    /// </summary>
    public static void DrawGradientFrame(ref TileRenderer tile)
    {
        ApplyGradientBackground(ref tile, false);
    }
    
    /// <summary>
    /// Sets the tile's PrimaryBrush to a vertical gradient. Tiles 2 pixels or smaller on a side are
    /// skipped, because the inset rectangle would have no area. Framed tiles get a rectangle inset
    /// by one pixel so the fill sits inside the border. A FillColor other than the named
    /// Color.Transparent wins over the active flag and is spread into a gradient with
    /// GetGradientColors.
    /// </summary>
    public static void ApplyGradientBackground(ref TileRenderer tile, bool active)
    {
        if (tile.TileSize.Width <= 2 || tile.TileSize.Height <= 2)
            return;

        Rectangle bounds;

        if (tile.Shape != FrameStyle.None)
        {
            bounds = new Rectangle(1, 1, tile.TileSize.Width - 2, tile.TileSize.Height - 2);
        }
        else
        {
            bounds = new Rectangle(0, 0, tile.TileSize.Width, tile.TileSize.Height);
        }

        if (tile.FillColor != Color.Transparent)
        {
            Color topColor;
            Color bottomColor;
            GetGradientColors(tile.FillColor, out topColor, out bottomColor);
            tile.PrimaryBrush = new LinearGradientBrush(bounds, topColor, bottomColor, 90f);
        }
        else if (!active)
        {
            tile.PrimaryBrush = new LinearGradientBrush(bounds, gradientTopColor, gradientBottomColor, 90f);
        }
        else
        {
            tile.PrimaryBrush = new LinearGradientBrush(bounds, activeGradientTopColor, activeGradientBottomColor, 90f);
        }

        // With factors 0, 0.008 and 1 at positions 0, 0.32 and 1, the top third stays almost the
        // top color and the blend to the bottom color happens over the rest.
        tile.PrimaryBrush.Blend = new System.Drawing.Drawing2D.Blend { Factors = new[] { 0f, 0.008f, 1f }, Positions = new[] { 0f, 0.32f, 1f } };
    }
    
    /// <summary>
    /// Returns a new brush on each call. It uses the palette green with a smaller value shift than
    /// tile fills (+13 and -18), and the blend reaches 20 percent of the bottom color at 40 percent
    /// of the height. greenColor must be set, which only the Lime palette does.
    /// </summary>
    public static LinearGradientBrush CreateHeaderBrush(Rectangle bounds)
    {
        HsvColor light = new HsvColor(GetGreenColor());
        HsvColor dark = new HsvColor(GetGreenColor());
        light.SetValue(light.GetValue() + 13);
        dark.SetValue(dark.GetValue() - 18);
        Color topColor = light.ToColor();
        Color bottomColor = dark.ToColor();
        LinearGradientBrush brush = new LinearGradientBrush(bounds, topColor, bottomColor, 90f);
        brush.Blend = new System.Drawing.Drawing2D.Blend { Factors = new[] { 0f, 0.2f, 1f }, Positions = new[] { 0f, 0.4f, 1f } };
        return brush;
    }
    
    public static void SetBorderBrushes(ref TileRenderer tile)
    {
        SetHighlightBorderBrushes(ref tile, false);
    }
    
    /// <summary>
    /// Sets 4-pixel-wide gradient strips for the border methods: SecondaryBrush covers the left
    /// strip at 60 degrees and HighlightBrush covers the right strip at 120 degrees. A tile with a
    /// zero or negative side is left unchanged, because a rectangle with no area cannot define
    /// these brushes.
    /// </summary>
    public static void SetHighlightBorderBrushes(ref TileRenderer tile, bool active)
    {
        if (tile.TileSize.Width <= 0 || tile.TileSize.Height <= 0)
            return;

        Color leftTop = active ? activeHighlightColor : highlightColor;
        Color leftBottom = active ? activeLightColor : borderLightColor;
        Color rightTop = active ? activeMidColor : borderMidColor;
        Color rightBottom = active ? activeDarkColor : borderDarkColor;
        tile.SecondaryBrush = new LinearGradientBrush(new Rectangle(0, 0, 4, tile.TileSize.Height), leftTop, leftBottom, 60f);
        tile.HighlightBrush = new LinearGradientBrush(new Rectangle(tile.TileSize.Width - 4, 0, 4, tile.TileSize.Height), rightTop, rightBottom, 120f);
    }
    
    /// <summary>
    /// Uses the same colors as the inactive standard brushes, but each brush's gradient rectangle
    /// sits on the opposite edge from where the border methods draw with it.
    /// </summary>
    public static void SetReversedBorderBrushes(ref TileRenderer tile)
    {
        if (tile.TileSize.Width <= 0 || tile.TileSize.Height <= 0)
            return;

        tile.SecondaryBrush = new LinearGradientBrush(new Rectangle(tile.TileSize.Width - 4, 0, 4, tile.TileSize.Height), highlightColor, borderLightColor, 60f);
        tile.HighlightBrush = new LinearGradientBrush(new Rectangle(0, 0, 4, tile.TileSize.Height), borderMidColor, borderDarkColor, 120f);
    }

    /// <summary>
    /// Produces the same brushes as SetHighlightBorderBrushes with active false.
    /// </summary>
    public static void SetStandardBorderBrushes(ref TileRenderer tile)
    {
        if (tile.TileSize.Width <= 0 || tile.TileSize.Height <= 0)
            return;

        tile.SecondaryBrush = new LinearGradientBrush(new Rectangle(0, 0, 4, tile.TileSize.Height), highlightColor, borderLightColor, 60f);
        tile.HighlightBrush = new LinearGradientBrush(new Rectangle(tile.TileSize.Width - 4, 0, 4, tile.TileSize.Height), borderMidColor, borderDarkColor, 120f);
    }

    /// <summary>
    /// Gives both border brushes one gradient over the whole tile, so the border methods paint with
    /// the background gradient. Pressed shifts the range darker, from the bottom gray down to the
    /// dark border color.
    /// </summary>
    public static void SetBackgroundBrush(ref TileRenderer tile, bool pressed)
    {
        if (tile.TileSize.Width <= 0 || tile.TileSize.Height <= 0)
            return;

        if (!pressed)
        {
            tile.SecondaryBrush = new LinearGradientBrush(new Rectangle(0, 0, tile.TileSize.Width, tile.TileSize.Height), gradientTopColor, gradientBottomColor, 90f);
        }
        else
        {
            tile.SecondaryBrush = new LinearGradientBrush(new Rectangle(0, 0, tile.TileSize.Width, tile.TileSize.Height), gradientBottomColor, borderDarkColor, 90f);
        }

        tile.SecondaryBrush.Blend = new System.Drawing.Drawing2D.Blend { Factors = new[] { 0f, 0.008f, 1f }, Positions = new[] { 0f, 0.32f, 1f } };
        // Both fields then refer to the same brush object.
        tile.HighlightBrush = tile.SecondaryBrush;
    }

    /// <summary>
    /// Clips the control to its bounds minus one pixel at each corner, so the square corners show
    /// the parent through. The points run clockwise and close on the start; the figure is closed
    /// for the region, since Mono's libgdiplus makes an empty region of an open one.
    /// </summary>
    public static void ApplyBevelRegion(Control control)
    {
        int width = control.Width;
        int height = control.Height;
        Point[] points =
			{
				new Point(1,0),
				new Point(width-1,0),
				new Point(width-1,1),
				new Point(width,1),
				new Point(width,height-1),
				new Point(width-1,height-1),
				new Point(width-1,height),
				new Point(1,height),
				new Point(1,height-1),
				new Point(0,height-1),
				new Point(0,1),
				new Point(1,1)
			};
        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
        path.AddLines(points);
        path.CloseFigure();
        control.Region = new Region(path);
    }
    
    /// <summary>
    /// Draws the same kind of cut-corner outline as ApplyBevelRegion, but measured inward by inset
    /// from every edge, so the control's outer inset pixels fall outside the region. For example,
    /// inset 2 on a 50-wide control makes the top edge run along y 2 from x 3 to x 46.
    /// </summary>
    public static void ApplyInsetBevelRegion(Control control, int inset)
    {
        int right = control.Width - inset;
        int bottom = control.Height - inset;
        int near = inset;
        int corner = inset + 1;
        Point[] points =
			{
				new Point(corner,near),
				new Point(right-near,near),
				new Point(right-near,corner),
				new Point(right,corner),
				new Point(right,bottom-near),
				new Point(right-near,bottom-near),
				new Point(right-near,bottom),
				new Point(corner,bottom),
				new Point(corner,bottom-near),
				new Point(near,bottom-near),
				new Point(near,corner),
				new Point(corner,corner)
			};
        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
        path.AddLines(points);
        path.CloseFigure();
        control.Region = new Region(path);
    }

    /// <summary>
    /// right and bottom are inclusive pixel coordinates, so callers pass width - 1 and height - 1.
    /// It draws a two-pixel raised bevel: light and then white on the top and left, dark and then
    /// mid on the bottom and right. The dark lines come after the light ones, so the corners at
    /// (right, 0) and (0, bottom) end up dark.
    /// </summary>
    public static void DrawBevelLines(Graphics graphics, int right, int bottom)
    {
        graphics.DrawLine(GetLightPen(), 0, 0, right, 0);
        graphics.DrawLine(GetLightPen(), 0, 0, 0, bottom);
        graphics.DrawLine(GetWhitePen(), 1, 1, right - 1, 1);
        graphics.DrawLine(GetWhitePen(), 1, 1, 1, bottom - 1);
        graphics.DrawLine(GetDarkPen(), 0, bottom, right, bottom);
        graphics.DrawLine(GetDarkPen(), right, 0, right, bottom);
        graphics.DrawLine(GetMidPen(), 1, bottom - 1, right - 1, bottom - 1);
        graphics.DrawLine(GetMidPen(), right - 1, 1, right - 1, bottom - 1);
    }

    /// <summary>
    /// Strokes the same twelve-point cut-corner shape as ApplyBevelRegion, but measured to width -
    /// 1 and height - 1, so the one-pixel stroke stays inside the surface.
    /// </summary>
    public static void DrawBevelOutline(Size size, Graphics graphics, Pen pen)
    {
        int right = (size.Width - 1);
        int bottom = (size.Height - 1);
        Point[] points =
			{
				new Point(1,0),
				new Point(right-1,0),
				new Point(right-1,1),
				new Point(right,1),
				new Point(right,bottom-1),
				new Point(right-1,bottom-1),
				new Point(right-1,bottom),
				new Point(1,bottom),
				new Point(1,bottom-1),
				new Point(0,bottom-1),
				new Point(0,1),
				new Point(1,1)
			};

        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
        path.AddLines(points);
        graphics.DrawPath(pen, path);
    }

    /// <summary>
    /// Clips a stepped, rounded corner three pixels deep at each corner: the edge lines start 3
    /// pixels in, with a middle step at 1 pixel, so each corner removes a small stair of pixels.
    /// </summary>
    public static void ApplyRoundedRegion(Control control)
    {
        int width = control.Width;
        int height = control.Height;
        Point[] points =
			{
				new Point(3,0),
				new Point(width-3, 0),
				new Point(width-3,1),
				new Point(width-1,1),
				new Point(width-1,3),
				new Point(width,3),
				new Point(width,height-3),
				new Point(width-1,height-3),
				new Point(width-1,height-1),
				new Point(width-3,height-1),
				new Point(width-3,height),
				new Point(3,height),
				new Point(3,height-1),
				new Point(1,height-1),
				new Point(1,height-3),
				new Point(0,height-3),
				new Point(0,3),
				new Point(1,3),
				new Point(1,1),
				new Point(3,1),
			};

        System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
        path.AddLines(points);
        path.CloseFigure();
        control.Region = new Region(path);
    }
    
    /// <summary>
    /// The blend factors run from 1 down to 0, which reverses the usual gradient: the top row
    /// starts at the bottom color, is almost the top color by 68 percent of the height, and ends on
    /// the top color. These brushes and pens are laid over DefaultSize.
    /// </summary>
    private static void CreateFrameBrushes()
    {
        frameBackgroundBrush = new LinearGradientBrush(new Rectangle(new Point(0, 0), DefaultSize), gradientTopColor, gradientBottomColor, 90f);
        frameBackgroundBrush.Blend = new System.Drawing.Drawing2D.Blend { Factors = new[] { 1f, 0.008f, 0f }, Positions = new[] { 0f, 0.68f, 1f } };
        frameLightBrush = new LinearGradientBrush(new Rectangle(0, 0, DefaultSize.Width, DefaultSize.Height), highlightColor, borderLightColor, 60f);
        frameDarkBrush = new LinearGradientBrush(new Rectangle(0, 0, DefaultSize.Width, DefaultSize.Height), borderMidColor, borderDarkColor, 120f);
        frameLightPen = new Pen(frameLightBrush);
        frameDarkPen = new Pen(frameDarkBrush);
    }
    
    /// <summary>
    /// The background uses alpha 127 at the top and 64 at the bottom, so a hover frame lets what is
    /// under it show through. hoverLightPen and hoverDarkPen are made from frameLightBrush and
    /// frameDarkBrush, so CreateFrameBrushes has to run first.
    /// </summary>
    private static void CreateHoverBrushes()
    {
        hoverBackgroundBrush = new LinearGradientBrush(new Rectangle(new Point(0, 0), DefaultSize), Color.FromArgb(127, gradientTopColor), Color.FromArgb(64, gradientBottomColor), 90f);
        hoverBackgroundBrush.Blend = new System.Drawing.Drawing2D.Blend { Factors = new[] { 1f, 0.008f, 0f }, Positions = new[] { 0f, 0.68f, 1f } };
        hoverLightBrush = new LinearGradientBrush(new Rectangle(0, 0, DefaultSize.Width, DefaultSize.Height), Color.FromArgb(127, highlightColor), Color.FromArgb(127, borderLightColor), 60f);
        hoverDarkBrush = new LinearGradientBrush(new Rectangle(0, 0, DefaultSize.Width, DefaultSize.Height), Color.FromArgb(127, borderMidColor), Color.FromArgb(127, borderDarkColor), 120f);
        hoverLightPen = new Pen(frameLightBrush);
        hoverDarkPen = new Pen(frameDarkBrush);
    }
    
    /// <summary>
    /// Builds a 51 x 44 bitmap. A soft shadow shape is drawn three times at growing offsets, and
    /// then a green frame is drawn over it without any offset. framePath's outline spans x 1 to x
    /// 48. AddRectangle adds the inner rectangle (4, 4, 40 x 36) as its own figure, so under the
    /// path's default alternate fill mode that rectangle stays a transparent hole.
    /// </summary>
    private static void CreateShadowImage()
    {
        int size = 40;
        int left = 4;
        int top = 2;
        int innerBottom = size + 2;
        int height = size + 4;
        int width = size + 11;
        shadowImage = new Bitmap(width, height);

        Point[] outline =
				{
					new Point(left-3, 0),
					new Point(left+size+3,0),
					new Point(left+size+3,1),
					new Point(left+size+4,1),
					new Point(left+size+4,height-1),					
                    new Point(left+size+3,height-1),
                    new Point(left+size+3,height),
					new Point(left-3,height),
					new Point(left-3,height-1),
					new Point(left-4,height-1),
					new Point(left-4,1),
					new Point(left-3,1)
				};

        Point[] shadowOutline =
				{
					new Point(left-3,0),
					new Point(left+size+4,0),
					new Point(left+size+4, height-5),					
                    new Point(left+size-2, height),
                    new Point(left-3,height),
					new Point(left-3,height-1),
					new Point(left-4,height-1),
					new Point(left-4,1),
					new Point(left-3,1),
					new Point(left-3,0)
				};

        Point[] innerOutline =
			{
				new Point(left+1, top+2),
				new Point(left+size, top+2),
				new Point(left+size,innerBottom-2),
				new Point(left,innerBottom-2),
				new Point(left,top+3),
				new Point(left+1,top+2)
			};

        System.Drawing.Drawing2D.GraphicsPath framePath = new System.Drawing.Drawing2D.GraphicsPath();
        framePath.AddLines(outline);
        framePath.AddRectangle(new Rectangle(left, top + 2, size, size - 4));

        System.Drawing.Drawing2D.GraphicsPath shadowPath = new System.Drawing.Drawing2D.GraphicsPath();
        shadowPath.AddLines(shadowOutline);
        shadowPath.AddLines(innerOutline);

        System.Drawing.Drawing2D.ColorBlend blend = new System.Drawing.Drawing2D.ColorBlend(3);
        blend.Colors = new[] { Color.Transparent, Color.FromArgb(96, Color.Black), Color.FromArgb(96, Color.Black) };
        blend.Positions = new[] { 0f, 0.11f, 1f };
        using (Graphics graphics = Graphics.FromImage(shadowImage))
        {
            graphics.Clear(Color.Transparent);
            Brush shadowFill = new SolidBrush(Color.FromArgb(32, Color.Black));
        
            // Each pass moves shadowPath by a further (1, 1) before filling it with 32-alpha
            // black, so the shadow is drawn at offsets 1, 2 and 3. Areas covered by more of those
            // copies come out darker, which softens the edge.
            for (float step = 0f; step < 3f; step++)
            {
                System.Drawing.Drawing2D.Matrix offset = new System.Drawing.Drawing2D.Matrix();
                offset.Translate(1, 1);
                shadowPath.Transform(offset);
                graphics.FillPath(shadowFill, shadowPath);
            }

            // The frame is filled last, so it covers the shadow wherever they overlap.
            graphics.FillPath(new SolidBrush(greenColor), framePath);
        }
    }

    public static Bitmap GetShadowImage()
    {
        return shadowImage;
    }
    
    public static void DrawFrame(Graphics graphics)
    {
        // The standard frame, with a white divider band.
        DrawFrameWithColor(graphics, Color.White);
    }
    
    /// <summary>
    /// Always paints the fixed DefaultSize area of 30 x 48 from (0, 0). The light left edge tapers
    /// over columns 1 to 3 (16, 7 and 1 rows at each end), which shades rounded corners, and the
    /// dark right and bottom edges mirror it. Rows 22 to 25 form a divider: a dark row, two rows in
    /// lineColor, and then a light row. A new Pen is created for lineColor on each call.
    /// </summary>
    public static void DrawFrameWithColor(Graphics graphics, Color lineColor)
    {
        Size size = DefaultSize;
        int right = size.Width - 1;
        int bottom = DefaultSize.Height - 1;
        graphics.FillRectangle(frameBackgroundBrush, new Rectangle(new Point(0, 0), DefaultSize));
        graphics.DrawLine(frameLightPen, 0, 0, right - 3, 0);
        graphics.DrawLine(frameLightPen, 0, 0, 0, bottom);
        graphics.DrawLine(frameLightPen, 1, 0, 1, 16);
        graphics.DrawLine(frameLightPen, 1, bottom - 16, 1, bottom);
        graphics.DrawLine(frameLightPen, 2, 0, 2, 7);
        graphics.DrawLine(frameLightPen, 2, bottom - 7, 2, bottom);
        graphics.DrawLine(frameLightPen, 3, 0, 3, 1);
        graphics.DrawLine(frameLightPen, 3, bottom - 1, 3, bottom);
        graphics.DrawLine(frameDarkPen, 3, bottom, right, bottom);
        graphics.DrawLine(frameDarkPen, right, 0, right, bottom);
        graphics.DrawLine(frameDarkPen, right - 1, 0, right - 1, 16);
        graphics.DrawLine(frameDarkPen, right - 1, bottom - 16, right - 1, bottom);
        graphics.DrawLine(frameDarkPen, right - 2, 0, right - 2, 7);
        graphics.DrawLine(frameDarkPen, right - 2, bottom - 7, right - 2, bottom);
        graphics.DrawLine(frameDarkPen, right - 3, 0, right - 3, 1);
        graphics.DrawLine(frameDarkPen, right - 3, bottom - 1, right - 3, bottom);
        graphics.DrawLine(frameDarkPen, 1, 22, right - 1, 22);
        graphics.DrawLine(frameLightPen, 1, 25, right - 1, 25);
        Pen linePen = new Pen(lineColor);
        graphics.DrawLine(linePen, 1, 23, right - 1, 23);
        graphics.DrawLine(linePen, 1, 24, right - 1, 24);
    }
    
    /// <summary>
    /// Uses the same geometry as DrawFrameWithColor but with the semi-transparent hover background
    /// and the hover pens.
    /// </summary>
    public static void DrawHoverFrame(Graphics graphics, Color lineColor)
    {
        Size size = DefaultSize;
        int right = size.Width - 1;
        int bottom = DefaultSize.Height - 1;
        graphics.FillRectangle(hoverBackgroundBrush, new Rectangle(new Point(0, 0), DefaultSize));
        graphics.DrawLine(hoverLightPen, 0, 0, right - 3, 0);
        graphics.DrawLine(hoverLightPen, 0, 0, 0, bottom);
        graphics.DrawLine(hoverLightPen, 1, 0, 1, 16);
        graphics.DrawLine(hoverLightPen, 1, bottom - 16, 1, bottom);
        graphics.DrawLine(hoverLightPen, 2, 0, 2, 7);
        graphics.DrawLine(hoverLightPen, 2, bottom - 7, 2, bottom);
        graphics.DrawLine(hoverLightPen, 3, 0, 3, 1);
        graphics.DrawLine(hoverLightPen, 3, bottom - 1, 3, bottom);
        graphics.DrawLine(hoverDarkPen, 3, bottom, right, bottom);
        graphics.DrawLine(hoverDarkPen, right, 0, right, bottom);
        graphics.DrawLine(hoverDarkPen, right - 1, 0, right - 1, 16);
        graphics.DrawLine(hoverDarkPen, right - 1, bottom - 16, right - 1, bottom);
        graphics.DrawLine(hoverDarkPen, right - 2, 0, right - 2, 7);
        graphics.DrawLine(hoverDarkPen, right - 2, bottom - 7, right - 2, bottom);
        graphics.DrawLine(hoverDarkPen, right - 3, 0, right - 3, 1);
        graphics.DrawLine(hoverDarkPen, right - 3, bottom - 1, right - 3, bottom);
        graphics.DrawLine(hoverDarkPen, 1, 22, right - 1, 22);
        graphics.DrawLine(hoverLightPen, 1, 25, right - 1, 25);
        Pen linePen = new Pen(lineColor);
        graphics.DrawLine(linePen, 1, 23, right - 1, 23);
        graphics.DrawLine(linePen, 1, 24, right - 1, 24);
    }

    /// <summary>
    /// Both caches are cleared first, and the new arrays are stored only at the end, so if building
    /// throws, TryGetStateImage finds null and returns false rather than finding part of a cache.
    /// There are four indicator sizes, each with a gray parent and four colored children. The
    /// single 48 x 50 toggle has a transparent-keyed, inactive parent and a lime-keyed, active
    /// child.
    /// </summary>
    public static void CreateButtonStates()
    {
        indicatorStates = null;
        toggleStates = null;
        ButtonState[] indicators = new ButtonState[4];
        indicators[0].ImageSize = new Size(48, 38);
        indicators[1].ImageSize = new Size(48, 20);
        indicators[2].ImageSize = new Size(48, 50);
        indicators[3].ImageSize = new Size(48, 25);
            
        for (int index = 0; index < indicators.Length; index++)
        {
            indicators[index].KeyColor = StatePalette.DefaultColor;
            CreateStateImage(ref indicators[index]);
            indicators[index].Children = new ButtonState[4];
            indicators[index].Children[0].KeyColor = StatePalette.RedStateColor;
            indicators[index].Children[1].KeyColor = StatePalette.YellowStateColor;
            indicators[index].Children[2].KeyColor = StatePalette.LimeStateColor;
            indicators[index].Children[3].KeyColor = StatePalette.CornflowerStateColor;

            // Bounded by indicators.Length, which is 4, the same as the number of children, so
            // every child gets its parent's size and an image.
            for (int child = 0; child < indicators.Length; child++)
            {
                indicators[index].Children[child].ImageSize = indicators[index].ImageSize;
                CreateStateImage(ref indicators[index].Children[child]);
            }
        }

        ButtonState[] toggles = new ButtonState[1];
        toggles[0].ImageSize = new Size(48, 50);
        toggles[0].KeyColor = Color.Transparent;
        CreateToggleImage(ref toggles[0]);
        toggles[0].Children = new ButtonState[1];
        // GetLimeColor returns the palette's limeColor, so ApplyPalette has to have run before
        // this.
        toggles[0].Children[0].KeyColor = GetLimeColor();
        CreateToggleImage(ref toggles[0].Children[0]);
        indicatorStates = indicators;
        toggleStates = toggles;
    }
    
    /// <summary>
    /// Renders both variants from a temporary StateIndicator that uses the custom scheme and the
    /// state's key color: GetSkin gives NormalVariant and GetStateImage(true, false) gives
    /// AltVariant.
    /// </summary>
    public static void CreateStateImage(ref ButtonState state)
    {
        StateIndicator indicator = new StateIndicator(false);
        indicator.Size = state.ImageSize;
        indicator.SetColorScheme(StateIndicator.ColorScheme.Custom);
        indicator.SetNormalColor(state.KeyColor);
        state.NormalVariant = indicator.GetSkin();
        state.AltVariant = indicator.GetStateImage(true, false);
    }

    /// <summary>
    /// A Transparent key builds the inactive toggle. Any other key builds the active toggle with
    /// that color as its accent.
    /// </summary>
    public static void CreateToggleImage(ref ButtonState state)
    {
        ImageToggleButton button = new ImageToggleButton(false);
        button.Size = state.ImageSize;

        if (state.KeyColor == Color.Transparent)
        {
            button.SetActiveState(false);
        }
        else
        {
            button.SetActiveState(true);
            button.SetAccentColor(state.KeyColor);
        }

        state.NormalVariant = button.GetSkin();
        state.AltVariant = button.GetStateImage(true, false);
    }

    /// <summary>
    /// Only the Toggle and Indicator kinds have caches; any other kind, or a cache still null
    /// before Initialize, gives false and leaves the tile as it was. On success the tile is
    /// replaced with the cached rendering.
    /// </summary>
    public static bool TryGetStateImage(ref TileRenderer tile, StateKind kind)
    {
        ButtonState[] states = null;

        if (kind == StateKind.Toggle)
        {
            states = toggleStates;
        }
        else if (kind == StateKind.Indicator)
        {
            states = indicatorStates;
        }

        if (states == null) return false;

        bool found = FindStateImage(ref tile, states);
        return found;
    }
    
    /// <summary>
    /// At each level, the first state whose size equals the tile's ends the search at that level.
    /// If its key color matches the FillColor, the shape picks the variant; if not, the search
    /// moves into that state's children and goes no further through the later states. Example: a 48
    /// x 20 gray tile with a Raised shape skips the 48 x 38 entry and gets the NormalVariant of the
    /// 48 x 20 entry.
    /// </summary>
    private static bool FindStateImage(ref TileRenderer tile, ButtonState[] states)
    {
        foreach (ButtonState state in states)
        {
            if (state.ImageSize == tile.TileSize)
            {
                if (state.KeyColor == tile.FillColor)
                {
                    if (tile.Shape == FrameStyle.RaisedRounded || tile.Shape == FrameStyle.Raised)
                    {
                        tile = state.NormalVariant;
                        return true;
                    }

                    if (tile.Shape == FrameStyle.SunkenRounded || tile.Shape == FrameStyle.Sunken)
                    {
                        tile = state.AltVariant;
                        return true;
                    }

                    // Any other shape, such as FrameStyle.None, finds no variant even when the
                    // size and color match.
                    return false;
                }

                if (state.Children != null)
                    return FindStateImage(ref tile, state.Children);

                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Creates a new ResourceManager on each call over the base name that StringDecoder returns, in
    /// the executing assembly. An Icon is converted to a bitmap, an Image is returned as stored,
    /// and a missing name or any other object type gives null.
    /// </summary>
    public static Image GetResourceImage(string name)
    {
        Image image = null;
        ResourceManager resources = new ResourceManager(StringDecoder.DecryptString(-580236356), Assembly.GetExecutingAssembly());
        object resource = resources.GetObject(name);

        if (resource is Icon)
        {
            Icon icon = (Icon)resource;
            image = icon.ToBitmap();
        }
        else if (resource is Image)
        {
            image = (Image)resource;
        }

        return image;
    }

    /// <summary>
    /// Returns only Icon resources; an image stored under the name gives null.
    /// </summary>
    public static Icon GetResourceIcon(string name)
    {
        ResourceManager resources = new ResourceManager(StringDecoder.DecryptString(-580236356), Assembly.GetExecutingAssembly());
        object resource = resources.GetObject(name);

        if (resource is Icon)
            return (Icon)resource;

        return null;
    }
    
    /// <summary>
    /// Uses the defaults: image above the text and a width of 30.
    /// </summary>
    public static ImageToggleButton CreateButton(FlowLayoutPanel panel, string text, Image image, EventHandler onClick, ToolTip toolTip)
    {
        return CreateButtonWithOptions(panel, text, image, onClick, toolTip, false, 30);
    }
    
    /// <summary>
    /// The button is width x 30 pixels with a margin of 0 on the left and 1 on the other sides. It
    /// is added to the panel before its tooltip is attached.
    /// </summary>
    public static ImageToggleButton CreateButtonWithOptions(FlowLayoutPanel panel, string text, Image image, EventHandler onClick, ToolTip toolTip, bool imageLeft, int width)
    {
        ImageToggleButton button = new ImageToggleButton();
        button.Text = text;
        button.SetImage(image);
        button.SetImageLayout(imageLeft ? ImageLabel.ImageLayout2.ImageLeft : ImageLabel.ImageLayout2.ImageTop);
        button.AddClickHandler(onClick);
        button.Size = new Size(width, 30);
        button.Margin = new Padding(0, 1, 1, 1);
        panel.Controls.Add(button);
        button.SetExternalToolTip(toolTip);
        return button;
    }
    
    /// <summary>
    /// The tag is set after the button is already in the panel.
    /// </summary>
    public static ImageToggleButton CreateTaggedButton(FlowLayoutPanel panel, string text, string imageName, EventHandler onClick, ToolTip toolTip, object tag)
    {
        ImageToggleButton button = CreateImageButtonWithOptions(panel, text, imageName, onClick, toolTip, false, 30);
        button.Tag = tag;
        return button;
    }

    public static ImageToggleButton CreateImageButton(FlowLayoutPanel panel, string text, string imageName, EventHandler onClick, ToolTip toolTip)
    {
        return CreateImageButtonWithOptions(panel, text, imageName, onClick, toolTip, false, 30);
    }

    /// <summary>
    /// If the resource is missing, a null image is passed on to SetImage.
    /// </summary>
    public static ImageToggleButton CreateImageButtonWithOptions(FlowLayoutPanel panel, string text, string imageName, EventHandler onClick, ToolTip toolTip, bool imageLeft, int width)
    {
        Image image = GetResourceImage(imageName);
        return CreateButtonWithOptions(panel, text, image, onClick, toolTip, imageLeft, width);
    }

    /// <summary>
    /// Widens only the right margin of the last control to 6 and keeps its other sides. An empty
    /// panel is left as it is. Controls added after this call are not adjusted.
    /// </summary>
    public static void AdjustLastButtonMargin(FlowLayoutPanel panel)
    {
        if (panel.Controls.Count > 0)
        {
            Control last = panel.Controls[panel.Controls.Count - 1];
            Padding margin = last.Margin;
            last.Margin = new Padding(margin.Left, margin.Top, 6, margin.Bottom);
        }
    }
}
