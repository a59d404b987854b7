using System.Runtime.InteropServices;

namespace ZENRETIA2.Shared.Extension;

public static class CollectionExtension
{
    public static bool Any<T>(this List<T> list) => list.Count > 0;

    /// <summary>
    /// A Span over the list, for foreach loops that do not change it.
    /// </summary>
    public static Span<T> SpanLoop<T>(this List<T> list) => CollectionsMarshal.AsSpan(list);
}
