/// <summary>
/// How a ColorSwatch reads its color value: not parsed (Black, the default), as hex pairs, as
/// one inverted hex number, as RGB text, from a named color library, or from an image.
/// </summary>
public enum ColorMode
{
    Black,
    Hex3,
    Hex6,
    Rgb6,
    Library,
    Image
}
