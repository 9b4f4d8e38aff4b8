using System.Collections;
using System.Drawing;
using System.Xml;

/// <summary>
/// One bank of DIP switches of a fixture type, read from its element in the fixture definition:
/// each child element is one switch, in order, and switch n shows bit n of the value loaded
/// into the bank (the fixture's address). The bank draws itself as an image, one 12 px wide
/// switch per bit, the knob up when the bit is set.
/// </summary>
public sealed class DipSwitch
{
    /// <summary>Height of a bank's image in pixels.</summary>
    public static int switchNormalHeight = 24;

    private const int SwitchWidth = 12;

    private int switchCount;

    private uint value;

    private Bitmap image;

    public DipSwitch(XmlNode node)
    {
        foreach (XmlNode child in node.ChildNodes)
        {
            if (child.NodeType == XmlNodeType.Element)
            {
                switchCount++;
            }
        }
        Render();
    }

    /// <summary>True when the definition gave the bank at least one switch.</summary>
    public bool IsLoaded()
    {
        return switchCount > 0;
    }

    /// <summary>Shows the value on the switches and redraws the image.</summary>
    public void LoadValue(uint newValue)
    {
        value = newValue;
        Render();
    }

    public Image GetImage()
    {
        return image;
    }

    private void Render()
    {
        Bitmap bitmap = new Bitmap(System.Math.Max(1, switchCount * SwitchWidth), switchNormalHeight);
        using (Graphics g = Graphics.FromImage(bitmap))
        {
            g.Clear(Color.DarkRed);
            for (int i = 0; i < switchCount; i++)
            {
                Rectangle slot = new Rectangle(i * SwitchWidth + 2, 2, SwitchWidth - 4, switchNormalHeight - 4);
                g.FillRectangle(Brushes.Black, slot);
                bool on = i < 32 && (value & (1u << i)) != 0;
                int knobHeight = slot.Height / 2;
                Rectangle knob = new Rectangle(slot.X, on ? slot.Y : slot.Bottom - knobHeight, slot.Width, knobHeight);
                g.FillRectangle(Brushes.White, knob);
            }
        }
        Bitmap old = image;
        image = bitmap;
        if (old != null)
        {
            old.Dispose();
        }
    }
}
