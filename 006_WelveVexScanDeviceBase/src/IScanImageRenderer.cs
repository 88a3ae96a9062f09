using System.Collections.Generic;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Provides methods to render drawing in a scan image.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public interface IScanImageRenderer
    {
        /// <summary>
        /// Gets the distance unit which this renderer uses.
        /// </summary>
        DistanceUnit DistanceUnit { get; }
        /// <summary>
        /// Adds a dot drawing.
        /// </summary>
        /// <param name="x">X</param>
        /// <param name="y">Y</param>
        /// <param name="z">Z</param>
        /// <param name="durationOfStay">Time to stay</param>
        void AddDot(float x, float y, float z, int durationOfStay);
        /// <summary>
        /// Adds a line drawing.
        /// </summary>
        /// <param name="startX">X coordinate of start point</param>
        /// <param name="startY">Y coordinate of start point</param>
        /// <param name="startZ">Z coordinate of start point</param>
        /// <param name="endX">X coordinate of end point</param>
        /// <param name="endY">Y coordinate of end point</param>
        /// <param name="endZ">Z coordinate of end point</param>
        void AddLine(float startX, float startY, float startZ,
            float endX, float endY, float endZ);
        /// <summary>
        /// Adds an arc drawing.
        /// </summary>
        /// <param name="centerX">X coordinate of the arc's center point</param>
        /// <param name="centerY">Y coordinate of the arc's center point</param>
        /// <param name="centerZ">Z coordinate of the arc's center point</param>
        /// <param name="radius">The radius of the arc</param>
        /// <param name="startAngle">The start angle.</param>
        /// <param name="sweepAngle">The sweep angle.</param>
        void AddArc(float centerX, float centerY, float centerZ,
          float radius, float startAngle, float sweepAngle);
        /// <summary>
        /// Adds a polyline drawing.
        /// </summary>
        /// <param name="vertices">Vertices</param>
        /// <param name="closed">Whether is the polyline closed</param>
        [System.Runtime.InteropServices.ComVisible(false)]
        void AddPolyline(IEnumerable<Point3D> vertices, bool closed);
    }
}
