using System.Collections.Generic;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// List reads and edits of the polygon clipper and the polyline simplifier.
    /// </summary>
    internal static class ListUtils
    {
        public static int Count<T>(IList<T> list) { return list.Count; }
        public static T GetPoint<T>(IList<T> list, int index) { return list[index]; }
        public static bool Contain<T>(IList<T> list, T item) { return list.Contains(item); }
        public static void Add<T>(IList<T> list, T item) { list.Add(item); }
        public static void RemoveAt<T>(IList<T> list, int index) { list.RemoveAt(index); }
        public static void Sort<T>(List<T> list) { list.Sort(); }
    }
}
