using System;

/// <summary>
/// How CommandParser.ParseItem reads an item: a prefix letter and number, a bare number, or a
/// #"label".
/// </summary>
public enum TokenMode
{
    prefixed = 0,
    number = 1,
    label = 2,
}
