/*
 * Event data holding a message, plus an image field set separately.
 */
using System;
using System.Drawing;

public sealed class ImageEventArgs2 : EventArgs
{
    public Image image;
    public string message;

    public ImageEventArgs2(string message)
    {
        this.message = message;
    }
}
