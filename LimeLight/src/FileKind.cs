using System;

/// <summary>
/// What AppController.GetFileKind finds in a file: a show project, a script, a file of another
/// kind, or no file.
/// </summary>
public enum FileKind
{
    Unknown = 0,
    NotFound = 1,
    Project = 2,
    Script = 3,
}
