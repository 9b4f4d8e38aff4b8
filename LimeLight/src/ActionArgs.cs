using System;

/// <summary>
/// The button a TextInputDialog was closed with: the first button (Yes, also read as Ok, Rename or
/// Name), the second (No, the Cancel button of the two-button form) or the third (Cancelled).
/// Closing with Enter leaves the first-button result.
/// </summary>
public enum ActionArgs
{
    Yes = 0,
    Ok = Yes,
    OK = Yes,
    ok = Yes,
    Rename = Yes,
    Name = Yes,
    No = 1,
    Cancel = No,
    Cancelled = 2,
}
