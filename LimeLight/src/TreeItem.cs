/// <summary>
/// The item of a USB button box message: the first of its two bytes (UsbDevice), passed on in
/// ItemEventArgs3 with the second byte as its level. The values are the box's own item numbers;
/// the program names none of them.
/// </summary>
public enum TreeItem : byte
{
}
