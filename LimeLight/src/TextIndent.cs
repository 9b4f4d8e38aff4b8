/*
 * Writes a line of text with a given number of leading tab characters.
 */
using System.IO;

public sealed class TextIndent
{
    public TextIndent() {}
    static public char BackSlash = '\\';

    static public void Indent(ref string value, int numTabs)
    {
        // Padding to Length + numTabs adds exactly numTabs tabs in front. Zero leaves the text
        // unchanged.
        value = value.PadLeft(value.Length + numTabs, '\t');
    }

    static public void WriteIndented(string value, int numTabStops, TextWriter writer)
    {
        Indent(ref value, numTabStops);
        writer.WriteLine(value);
    }
}
