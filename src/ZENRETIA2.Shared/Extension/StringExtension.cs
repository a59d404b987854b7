using System.Text.RegularExpressions;

namespace ZENRETIA2.Shared.Extension;

public static class StringExtension
{
    //English sites
    public static bool IsSelroRel(this string uri) => uri.Contains("selrorel");
    public static bool IsMetaDuelist(this string uri) => uri.Contains("metaduelist");

    /// <summary>
    /// A stored image path becomes an address on the CDN; an absolute address stays as it is.
    /// </summary>
    public static string GetCDNLink(this string? path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return string.Empty;
        }
        return path.StartsWith("http://") || path.StartsWith("https://") ? path : "https://cdn.example/storage/" + path;
    }

    public static string RemoveHtml(this string text) => Regex.Replace(text, "<.*?>", string.Empty);

    public static string GetLogo(string baseUri) => baseUri + "images/logo.png";
}
