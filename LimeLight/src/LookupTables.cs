using System.Collections.Generic;

/// <summary>
/// The element-name-to-case tables the XML loaders build on first use and share afterwards, one
/// per loader.
/// </summary>
internal static class LookupTables
{
    public static Dictionary<string, int> NameIdMapThree;
    public static Dictionary<string, int> NameIdMapFour;
    public static Dictionary<string, int> NameIdMapFive;
    public static Dictionary<string, int> NameIdMapSix;
    public static Dictionary<string, int> NameIdMapTwelve;
    public static Dictionary<string, int> NameIdMapTwenty;
}
