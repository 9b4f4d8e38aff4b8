/*
 * A NumericUpDown whose text shows the numeric value followed by a decorated entry from a string
 * list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

public sealed class ListNumericUpDown : NumericUpDown
{
    [System.ComponentModel.Browsable(false)]
    public List<string> items = new List<string>();

    protected override void UpdateEditText()
    {
        string suffix = string.Empty;
        // Values outside the list's index range show only the number.
        if (Value >= 0 && Value < items.Count)
            suffix = StringDecoder.DecryptString(-580159724) + items[(int)Value] + StringDecoder.DecryptString(-580167771);
        this.Text = Value + suffix;
    }

    /// <summary>
    /// Call this after editing items so the text shows the change.
    /// </summary>
    public void RefreshText()
    {
        UpdateEditText();
    }
}
