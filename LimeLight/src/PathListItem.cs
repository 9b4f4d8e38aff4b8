using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System;

public sealed class PathListItem
{
    public List<string> dir;
    public string filePath;

    public PathListItem()
    {
        dir = new List<string> { };
    }

    /// <summary>
    /// Shows the first directory entry joined by a separator to the file name without its
    /// extension. With an empty dir list it falls back to the type name. A null filePath yields an
    /// empty name part.
    /// </summary>
    override public string ToString()
    {
        String s = Path.GetFileNameWithoutExtension(this.filePath);
        if (dir.Count > 0)
        {
            String path = dir.ElementAt(0) + StringDecoder.DecryptString(-580159730) + s;
            return path;
        }
        else
        {
            return base.ToString();
        }
    }
}
