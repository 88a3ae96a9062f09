namespace A
{
    using System.Collections.Generic;
    using System.Linq;
    using Ixtador.Framework.Shapes;

    /// <summary>
    /// A line from start to end: "$ScanLine x1 y1 z1 x2 y2 z2".
    /// </summary>
    internal sealed class UUJ : XUJ
    {
        public UUJ(float startX, float startY, float startZ, float endX, float endY, float endZ)
        {
            AddCommand("ScanLine", startX, startY, startZ, endX, endY, endZ);
        }
    }

    /// <summary>
    /// A circle by its centre and the arc's major length: "$ScanCircle x y length z".
    /// </summary>
    internal sealed class KUJ : XUJ
    {
        public KUJ(float centerX, float centerY, float majorLength, float centerZ)
        {
            AddCommand("ScanCircle", centerX, centerY, majorLength, centerZ);
        }
    }

    /// <summary>
    /// A dot: "$ScanDot x y duration", with the offset at the end when the dot has one.
    /// </summary>
    internal sealed class LUJ : XUJ
    {
        public LUJ(float x, float y, int duration, float? offset)
        {
            if (offset.HasValue)
            {
                AddCommand("ScanDot", x, y, duration, offset.Value);
            }
            else
            {
                AddCommand("ScanDot", x, y, duration);
            }
        }
    }

    /// <summary>
    /// A polyline: "$ScanPolyline closed count", then its vertices "x y z", one a line.
    /// </summary>
    internal sealed class VUJ : XUJ
    {
        public VUJ(List<IxtadorPoint> vertices, bool closed)
        {
            AddCommand("ScanPolyline", closed, vertices.Count);
            foreach (IxtadorPoint vertex in vertices)
            {
                AddValues(vertex.X, vertex.Y, vertex.Z);
            }
        }
    }

    /// <summary>
    /// A pause of the delay shape's sleep value: "$Sleep value".
    /// </summary>
    internal sealed class FUJ : XUJ
    {
        public FUJ(float sleepValue)
        {
            AddCommand("Sleep", sleepValue);
        }
    }

    /// <summary>
    /// A wait on an input: "$WaitIO pin trigger waitTime debounceTime" (the pin's and the
    /// trigger's values).
    /// </summary>
    internal sealed class HUJ : XUJ
    {
        public HUJ(WaitForIOPin pin, WaitForIOTrigger trigger, float waitTime, float debounceTime)
        {
            AddCommand("WaitIO", pin.PinValue, trigger.TriggerValue, waitTime, debounceTime);
        }
    }

    /// <summary>
    /// A port write: "$WritePort style", then each pin's status in pin order.
    /// </summary>
    internal sealed class IUJ : XUJ
    {
        public IUJ(WritePortStyle style, IList<WritePinStatus> pinStatuses)
        {
            AddCommand("WritePort", new object[] { style }.Concat(pinStatuses.Cast<object>()).ToArray());
        }
    }
}
