/*
 * Event data for a filter: either an exact keyword or match-everything, together with an
 * AccessLevel target.
 */
using System;

public sealed class FilterEventArgs : EventArgs
{
    private string keyword;
    public bool matchAll;
    public AccessLevel target;

    public FilterEventArgs(string keyword,  AccessLevel target)
    {
        this.keyword = keyword;
        this.target = target;
    }

    public FilterEventArgs(bool matchAll,  AccessLevel target)
    {
        this.matchAll = matchAll;
        this.target = target;
    }

    /// <summary>
    /// With matchAll set, any value matches; otherwise the test is exact, case-sensitive equality.
    /// After the bool constructor with false, keyword is null, so only null matches.
    /// </summary>
    public bool Matches(string value)
    {
        if (!this.matchAll)
            return this.keyword == value;
        return true;
    }
}
