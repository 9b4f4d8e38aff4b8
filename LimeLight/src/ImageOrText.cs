/// <summary>
/// Holds an image or a text; each one-argument constructor sets one and leaves the other null.
/// </summary>
public sealed class ImageOrText
{
    public System.Drawing.Image Image;
    public string Text;

    public ImageOrText()
    {
    }

    public ImageOrText(string text)
    {
        Text = text;
    }

    public ImageOrText(System.Drawing.Image image)
    {
        Image = image;
    }
}
