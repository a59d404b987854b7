namespace ZENRETIA2.Shared;

public static class NameUltilities
{
    /// <summary>
    /// Escapes the characters that cannot stand raw in a path segment; TopDeckDetails.GetData
    /// turns them back.
    /// </summary>
    public static string FixName(string name) => name.Replace("/", "***").Replace("#", "*&*").Replace("?", "&&&");
}
