namespace Ixtador.Framework.Shapes.Manipulator
{
    /// <summary>
    /// Reads and sets an elliptical arc's data for the arc manipulators that work through
    /// accessors: the one-argument form reads a value, the two-argument form sets it.
    /// </summary>
    public static class IxtadorEllipticalArcManipulator
    {
        public static IxtadorPoint CenterPoint(IxtadorEllipticalArc arc) { return arc.CenterPoint; }

        public static float RotationAngle(IxtadorEllipticalArc arc) { return arc.AxisAngle; }
        public static void RotationAngle(IxtadorEllipticalArc arc, float value) { arc.AxisAngle = value; }

        /// <summary>
        /// The semi-axis that MinorToMajorAxisRatio scales into the other one (MajorLength).
        /// </summary>
        public static float MinorAxis(IxtadorEllipticalArc arc) { return arc.MajorLength; }
        public static void MinorAxis(IxtadorEllipticalArc arc, float value) { arc.MajorLength = value; }

        public static float MinorToMajorAxisRatio(IxtadorEllipticalArc arc) { return arc.RatioMinorMajor; }
        public static void RadiusRatio(IxtadorEllipticalArc arc, float value) { arc.RatioMinorMajor = value; }

        public static float StartingAngle(IxtadorEllipticalArc arc) { return arc.StartAngle; }
        public static void StartingAngle(IxtadorEllipticalArc arc, float value) { arc.StartAngle = value; }

        public static float SweepAngle(IxtadorEllipticalArc arc) { return arc.SweepAngle; }
        public static void SweepAngle(IxtadorEllipticalArc arc, float value) { arc.SweepAngle = value; }
    }
}
