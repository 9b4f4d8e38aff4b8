/*
 * Tree node ordered by a key string, comparable either with another item or directly with a key
 * string. Keys are compared as whole numbers when both parse, otherwise as culture-sensitive text.
 * Names are compared the same way to break a tie.
 */
using System;

/// <summary>
/// Tree item that sorts by its key: numerically where both keys are numbers
/// (an optional "0x" prefix is ignored), otherwise as text, then by name.
/// </summary>
public sealed class SortableItem : AttributeTreeNode, IComparable
{
    /// <summary>
    /// The key by which this item is sorted.
    /// </summary>
    public string SortKey = string.Empty;
    public string Note = string.Empty;
    public Int32 Index = -1;

    public SortableItem()
        : base() { }

    public SortableItem(string name)
        : base(name) { }

    /// <summary>
    /// Creates an item with a sort key.
    /// </summary>
    public SortableItem(string sortKey, string text)
        : this(string.Empty, sortKey, text) { }

    public SortableItem(string group, string sortKey, string text)
        : base(group, text)
    {
        SortKey = sortKey;
    }

    public SortableItem(string group, string sortKey, string text, string value)
        : base(group, text, value)
    {
        SortKey = sortKey;
    }

    public SortableItem(string group, string sortKey, string text, System.Drawing.Image image)
        : base(group, text, image)
    {
        SortKey = sortKey;
    }

    public override string ToString()
    {
        // Formats as the key, then " - Channel ", then the node text.
        return (SortKey + " - Channel " + Text);
    }

    #region IComparable Members

    /// <summary>
    /// Compares with another item or with a key string.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public int CompareTo(object obj)
    {
        string thisChannelString = string.Empty;
        string thatChannelString = string.Empty;

        if (obj is SortableItem)
        {
            SortableItem pmi = (SortableItem)obj;
            thisChannelString = SortKey;
            thatChannelString = pmi.SortKey;
        }

        if (obj is string)
        {
            thisChannelString = SortKey;
            thatChannelString = obj as string;
        }
        // An empty key on either side falls back to plain string comparison, so an empty key sorts
        // before any other. An argument that is neither an item nor a string leaves both strings
        // empty, and they compare equal.
        if (thisChannelString == string.Empty || thatChannelString == string.Empty)
            return thisChannelString.CompareTo(thatChannelString);

        if (thisChannelString.StartsWith("0x"))
            thisChannelString = thisChannelString.Substring(2);

        if (thatChannelString.StartsWith("0x"))
            thatChannelString = thatChannelString.Substring(2);

        // Once the prefix is removed, parsing is decimal. So "0x10" against "9" compares 10 with 9
        // and sorts after it, while "A" fails to parse and sends the pair to text comparison.
        int thisChanAsInt32;
        int thatChanAsInt32;
        if (Int32.TryParse(thisChannelString, out thisChanAsInt32)
            && Int32.TryParse(thatChannelString, out thatChanAsInt32))
            return thisChanAsInt32.CompareTo(thatChanAsInt32);

        int cmp = thisChannelString.CompareTo(thatChannelString);

        if (cmp == 0)
        {

            // For a string argument, the tie-break compares this item's Name with that same
            // string.
            if (obj is SortableItem)
            {
                SortableItem pmi = (SortableItem)obj;
                thisChannelString = this.Name;
                thatChannelString = pmi.Name;
            }
            if (obj is string)
            {
                thisChannelString = this.Name;
                thatChannelString = obj as string;
            }
            // Unlike the key step, there is no empty check here, so an empty name goes straight to
            // parsing and text comparison.
            if (thisChannelString.StartsWith("0x"))
                thisChannelString = thisChannelString.Substring(2);

            if (thatChannelString.StartsWith("0x"))
                thatChannelString = thatChannelString.Substring(2);
            
            if (Int32.TryParse(thisChannelString, out thisChanAsInt32)
                && Int32.TryParse(thatChannelString, out thatChanAsInt32))
                return thisChanAsInt32.CompareTo(thatChanAsInt32);

            return thisChannelString.CompareTo(thatChannelString);
        }

        else
            return cmp;
    }

    #endregion
}
