using System;

/// <summary>
/// Outcome of CommandParser.ParseItem.
/// </summary>
public enum ParseResult
{
    ok = 0,
    none = 1,
    err = 2,
    missing_number = 3,
    bad_format = 4,
    not_found = 5,
}
