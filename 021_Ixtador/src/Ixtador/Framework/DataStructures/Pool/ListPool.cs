using System.Collections.Generic;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.DataStructures.Pool
{
    /// <summary>
    /// Hands out empty working lists. The callers keep what they take, so each Get makes a new
    /// list.
    /// </summary>
    public class ListPool<T>
    {
        public List<T> Get()
        {
            return new List<T>();
        }
    }

    public sealed class FloatListPool : ListPool<float>
    {
        public static readonly FloatListPool Instance = new FloatListPool();
    }

    public sealed class PolylineParameterListPool : ListPool<PolylineParameter>
    {
        public static readonly PolylineParameterListPool Instance = new PolylineParameterListPool();
    }

    public sealed class BezierParameterListPool : ListPool<BezierParameter>
    {
        public static readonly BezierParameterListPool Instance = new BezierParameterListPool();
    }

    public sealed class PathParameterListPool : ListPool<PathParameter>
    {
        public static readonly PathParameterListPool Instance = new PathParameterListPool();
    }
}
