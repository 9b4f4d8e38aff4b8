/*
 * A label ordered by its SortKey string that carries a list of members, starting with the data
 * string it was created with.
 */
using System;
using System.Collections;

#region SortableLabel

public sealed class SortableLabel : IComparable
{
    #region Fields

    public string SortKey;
    public ArrayList Members = new ArrayList();

    #endregion Fields

    #region Methods

    #region Public Methods

    public SortableLabel(string data, string sortKey)
    {
        Members.Add(data);
        this.SortKey = sortKey;
    }

    /// <summary>
    /// Compares SortKey against another label's key or against a plain string. Any other argument,
    /// including null, throws LightingException.
    /// </summary>
    public int CompareTo(object obj)
    {
        if (obj is SortableLabel)
        {
            return SortKey.CompareTo(((SortableLabel)obj).SortKey);
        }
        if (obj is String)
        {
            return SortKey.CompareTo((string)obj);
        }
        throw new LightingException("Cannot compare, invalid type of argument.");
    }

    public override string ToString()
    {
        return SortKey;
    }
    #endregion Public Methods
    #endregion Methods
}

#endregion
