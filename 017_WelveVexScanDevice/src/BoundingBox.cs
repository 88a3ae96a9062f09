using System.Windows.Forms;
using System.IO;
using ImageMagick;
using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice
{
  /// <summary>
  /// Helper class which encapsulates ScanShapes which enclose a rectangular space. Instances of this class are used to 
  /// define the client/user rectangle in a ScanDevice.  Also, this class is used to define the overall size of a layer 
  /// or the parts of a layer in a request.
  /// </summary>
  public class BoundingBox
  {
    #region Public Properties
    /// <summary>
    /// Gets or sets the lower left point of the ScanShape. This point is the intersection of the minimum x, minimum y and a z 
    /// value of zero.
    /// </summary>
    /// <remarks>For most implementations using this class, this property is not used.  Use MinimumX and MinimumY instead.</remarks>
    public Point3D LowerLeftPoint { get; set; }

    /// <summary>
    /// Gets or sets the upper right point of the ScanShape. This point is the intersection of the maximum x, maximum y and a z 
    /// value of zero.
    /// </summary>
    /// <remarks>For most implementations using this class, this property is not used.  Use MaximumX and MaximumY instead.</remarks>
    public Point3D UpperRightPoint { get; set; }

    /// <summary>The minimum and maximum corners (the lower left and upper right points), as SMAPI's RectangleUtil names them.</summary>
    public Point3D MinimumPoint => LowerLeftPoint;
    public Point3D MaximumPoint => UpperRightPoint;

    /// <summary>
    /// Gets the width of this rectangle as defined by a perpendicular line from the upper right point and the lower left point to the y axis.
    /// </summary>
    public float Width { get { return UpperRightPoint.X - LowerLeftPoint.X; } }

    /// <summary>
    /// Gets the height of this rectangle as defined by a perpendicular line from the upper right point and the lower left point to the x axis.
    /// </summary>
    public float Height { get { return UpperRightPoint.Y - LowerLeftPoint.Y; } }
    #endregion

    #region Public Methods

    /// <summary>
    /// Gets the center point of the rectangle as defined by the midpoint of the upper left and lower right points.
    /// </summary>
    public Point3D Center
    {
      get
      {
        return ScanShapeSupporter.MidPoint(LowerLeftPoint, UpperRightPoint);
      }
    }

    /// <summary>
    /// Used in the clipping algorithm.
    /// </summary>
    private byte GetCode(float x, float y)
    {
      // Outcode bits: 1 is left of the box, 2 right, 4 above, 8 below. Points on an edge count as
      // inside and get 0. Left and right are exclusive, so at most one x bit is set, and likewise
      // one y bit. Example: box (0,0)-(10,10) and point (-1,12) gives 1 + 4 = 5.
      byte code = 0;

      if (LowerLeftPoint.X > x)
        code = 1;
      else if (UpperRightPoint.X < x)
        code = 2;

      if (UpperRightPoint.Y < y)
        code += 4;
      else if (LowerLeftPoint.Y > y)
        code += 8;
      return code;
    }

    /// <summary>
    /// Creates a new instance of the BoundingBox class with default values.
    /// </summary>
    public BoundingBox()
    {
      UpperRightPoint = new Point3D();
      LowerLeftPoint = new Point3D();
    }

    /// <summary>
    /// Creates a new instance of the BoundingBox class with the specfied parameters.
    /// </summary>
    /// <param name="x1">Corner X</param>
    /// <param name="x2">Opposite Corner X</param>
    /// <param name="y1">Corner Y</param>
    /// <param name="y2">Opposite Corner Y</param>
    public BoundingBox(float x1, float x2, float y1, float y2)
      : this()
    {
      // The corners may come in either order and are sorted per axis. Example: (5, 1, 2, 8) gives
      // lower left (1,2) and upper right (5,8), so Width is 4 and Height is 6, never negative.
      if (x1 < x2)
      {
        LowerLeftPoint.X = x1;
        UpperRightPoint.X = x2;
      }
      else
      {
        LowerLeftPoint.X = x2;
        UpperRightPoint.X = x1;
      }
      if (y1 < y2)
      {
        LowerLeftPoint.Y = y1;
        UpperRightPoint.Y = y2;
      }
      else
      {
        LowerLeftPoint.Y = y2;
        UpperRightPoint.Y = y1;
      }
    }
    /// <summary>
    /// Creates a new instance of the BoundingBox class with the specfied parameters.
    /// </summary>
    /// <param name="lowerLeft">Lower Left point in the BoundingBox </param>
    /// <param name="upperRight">Upper right point in the the BoundingBox </param>

    public BoundingBox(Point3D lowerLeft, Point3D upperRight)
    {
      // The arguments are passed through ScanShapeSupporter.Clone rather than stored as given.
      // Unlike the float constructor, the corners are not reordered, so Width and Height can be
      // negative if the caller swaps them.
      LowerLeftPoint = ScanShapeSupporter.Clone(lowerLeft);
      UpperRightPoint = ScanShapeSupporter.Clone(upperRight);
    }
    /// <summary>
    /// Gets whether or not this rectangle is equal to another rectangle.
    /// </summary>
    /// <param name="minimumX">Minimum x value</param>
    /// <param name="minimumY">Minimum Y value</param>
    /// <param name="maximumX">Maximum x value</param>
    /// <param name="maximumY">Maximum Y value</param>
    /// <returns>True if this object is equal to another one. False otherwise.</returns>
    public bool Equals(float minimumX, float minimumY, float maximumX, float maximumY)
    {
      // Exact float comparison with no tolerance. Values that differ only by rounding are not
      // equal.
      return (LowerLeftPoint.X == minimumX) && (LowerLeftPoint.Y == minimumY) && (UpperRightPoint.X == maximumX) && (UpperRightPoint.Y == maximumY);
    }

    /// <summary>
    /// Gets whether or not this rectangle is equal to another rectangle.
    /// </summary>
    /// <param name="rect">Another rectangle to compare to.</param>
    /// <returns>True if this object is equal to another one. False otherwise.</returns>
    public bool Equals(BoundingBox rect)
    {
      return (rect.LowerLeftPoint.X == LowerLeftPoint.X) && (rect.LowerLeftPoint.Y == LowerLeftPoint.Y) && (rect.UpperRightPoint.X == UpperRightPoint.X) && (rect.UpperRightPoint.Y == UpperRightPoint.Y);
    }

    /// <summary>
    /// Checks if a given point lies within this rectangular space.
    /// </summary>
    /// <param name="x">The x point to check for</param>
    /// <param name="y">The y point to check for</param>
    /// <returns>True if the point lies within this rectangular space.  False otherwise.</returns>
    public bool PointIsInside(float x, float y)
    {
      // Strict comparisons, so a point exactly on an edge is not inside. GetCode treats the same
      // point as inside (code 0).
      if ((x > LowerLeftPoint.X) && (x < UpperRightPoint.X) && (y > LowerLeftPoint.Y) && (y < UpperRightPoint.Y))
      {
        return true;
      }
      return false;

    }

    /// <summary>
    /// Checks if a given line will cross through this rectangular space.
    /// </summary>
    /// <param name="x1">X start point of the line</param>
    /// <param name="y1">Y start point of the line</param>
    /// <param name="x2">X end point of the line</param>
    /// <param name="y2">Y end point of the line</param>
    /// <returns>True when the line crosses through the rectangular space.  False otherwise.</returns>
    public bool CrossesLine(float x1, float y1, float x2, float y2)
    {
      // Cohen-Sutherland clipping algorithm 
      byte code1 = GetCode(x1, y1);
      // Both endpoints are classified before any clipping so the trivial cases can return early.
      byte code2 = GetCode(x2, y2);

      // The loop overwrites x1, y1, x2 and y2 with clipped points. From here on they no longer
      // hold the caller's endpoints.
      byte codeout = 0;
      float newX = 0, newY = 0;

      // a line lying completely inside does not cross
      if ((code1 == 0) && (code2 == 0))
        return false;

      // algorithm searches where the line intersects the rectangular 
      while ((code1 != 0) || (code2 != 0))
      {
        // we are trying to determine if it crosses not if it is inside
        if ((code1 & code2) != 0)
          return false;

        // we select the out code.
        codeout = code1 > 0 ? code1 : code2;

        // Here we find the point of intersection of the line 
        // With clipping edges
        if ((codeout & 0x01) == 1)
        {
          // The point is left of the box and the other end is not also left, otherwise the AND
          // test would have returned. So x2 != x1 and the division is defined. The same reasoning
          // covers each branch below.
          newX = LowerLeftPoint.X;
          newY = y1 + ((newX - x1) * (y2 - y1) / (x2 - x1));
        }
        else if ((codeout & 0x02) == 2)
        {
          newX = UpperRightPoint.X;
          newY = y1 + ((newX - x1) * (y2 - y1) / (x2 - x1));
        }
        else if ((codeout & 0x04) == 4)
        {
          // Vertical edges are handled first. A point that is both beside and above or below the
          // box is moved onto the x edge, then reclassified on the next pass.
          newY = UpperRightPoint.Y;
          newX = x1 + ((newY - y1) * (x2 - x1) / (y2 - y1));
        }
        else if ((codeout & 0x08) == 8)
        {
          newY = LowerLeftPoint.Y;
          newX = x1 + ((newY - y1) * (x2 - x1) / (y2 - y1));
        }

        // if one of the points not in the 
        // rectangular move to the end of the line
        if (codeout == code1)
        {
          x1 = newX;
          y1 = newY;
          code1 = GetCode(newX, newY);
        }
        else
        {
          x2 = newX;
          y2 = newY;
          code2 = GetCode(newX, newY);
        }
      }
      // Reached only when both clipped endpoints lie in or on the box. This means the segment
      // reaches the box and at least one original end was outside. A segment that only touches an
      // edge also returns true.
      return true;
    }
    /// <summary>
    /// Serialize the object into the <paramref name="writer"/> stream.
    /// </summary>
    /// <param name="writer">The output serialization stream</param>
    public void Serialize(System.IO.BinaryWriter writer)
    {
            // Format per point: a bool presence flag, then X, Y, Z as floats only when the flag is
            // true. Deserialize must read in exactly this order.
            if (LowerLeftPoint != null)
            {
                writer.Write(true);
                writer.Write(LowerLeftPoint.X);
                writer.Write(LowerLeftPoint.Y);
                writer.Write(LowerLeftPoint.Z);
            }
            else
            {
                writer.Write(false);
            }
            if (UpperRightPoint != null)
            {
                writer.Write(true);
                writer.Write(UpperRightPoint.X);
                writer.Write(UpperRightPoint.Y);
                writer.Write(UpperRightPoint.Z);
      }
            else
            {
                writer.Write(false);
            }
    }


        /// <summary>
        /// Deserialize the object from the <paramref name="reader"/> stream.
        /// </summary>
        /// <param name="reader">The input deserialization stream</param>
        /// <param name="deserializeVersion">The version number of the stream data</param>
        public void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
        {
            // Both points are always recreated, so a point written as absent is read back as a
            // default Point3D rather than null. A null corner does not survive a round trip.
            LowerLeftPoint = new Point3D();
            UpperRightPoint = new Point3D();

            if (reader.ReadBoolean())
            {
                LowerLeftPoint.X = reader.ReadSingle();
                LowerLeftPoint.Y = reader.ReadSingle();
                LowerLeftPoint.Z = reader.ReadSingle();
            }
            // The second flag is read only after the first point's three floats are consumed.
            // Reading out of order would misalign every later field in the stream.
            if (reader.ReadBoolean())
      {
        UpperRightPoint.X = reader.ReadSingle();
        UpperRightPoint.Y = reader.ReadSingle();
        UpperRightPoint.Z = reader.ReadSingle();
      }

    }

    #endregion

  }
}
