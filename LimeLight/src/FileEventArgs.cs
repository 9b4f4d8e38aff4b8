/*
 * Event data carrying a file name, a title and a SearchResult mode, which is kept in a private
 * field.
 */
using System;
using LimeLight;

public sealed class FileEventArgs : EventArgs
{
    public string FileName;

    public string Title;

    private SearchResult mode;

    public FileEventArgs(string fileName, string title, SearchResult mode)
    {
        this.FileName = fileName;
        this.Title = title;
        this.mode = mode;
    }
}
