/// <summary>
/// The kind of result a FileEventArgs carries. Its only user, InlineEditPanel, passes the default
/// value; no member is named anywhere.
/// </summary>
public enum SearchResult
{
}
