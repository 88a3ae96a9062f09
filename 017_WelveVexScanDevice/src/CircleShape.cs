using System;
using WelveVex.ScanDevice.Base;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice
{
  /// <summary>
  /// ScanShape which represents a circle.
  /// </summary>
  [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDual)]
  public class CircleShape : ScanShape
  {
    #region Private Members
    Point3D centerPoint;
    Boolean clockwise;
    float radius;
    float startAngle;
    float maximumSegmentationError;
    float cutterCompensationWidth;
    CutterCompensationDirection cutterCompensationDirection;
    #endregion

    #region Public Properties

    /// <summary>Gets the type of the scan shape, which will be ScanShapeType.Circle.</summary>
    [SmapiCppIgnored]
    public override ScanShapeType ShapeType
    {
      get
      {
        return ScanShapeType.Circle;
      }
    }

    /// <summary>
    /// Gets or sets the center point of the circle
    /// </summary>
    [SmapiCppIncluded]
    public Point3D CenterPoint
    {
      get
      {
        return centerPoint;
      }
      set
      {
        centerPoint = value;
      }
    }

    /// <summary>
    /// Gets or sets the direction the circle will be scanned.  True for clockwise, false for counter-clockwise.
    /// </summary>
    [SmapiCppIncluded]
    public Boolean Clockwise
    {
      get
      {
        return clockwise;
      }
      set
      {
        clockwise = value;
      }
    }

    /// <summary>
    /// Gets or sets the radius of the circle
    /// </summary>
    [SmapiCppIncluded]
    public float Radius
    {
      get
      {
        return radius;
      }
      set
      {
        radius = value;
      }
    }

    /// <summary>
    /// Gets or sets the maximum segmentation error of the circle. (The maximum distance that the circle can be 
    /// approximated if it was implemented with small lines instead.)
    /// </summary>
    [SmapiCppIncluded]
    public float MaximumSegmentationError
    {
      get
      {
        return maximumSegmentationError;
      }
      set
      {
        maximumSegmentationError = value;
      }
    }

    /// <summary>
    /// Gets or sets the start angle of the circle if it is not complete.  
    /// </summary>
    [SmapiCppIncluded]
    public float StartAngle
    {
      get
      {
        return startAngle;
      }
      set
      {
        startAngle = value;
      }
    }

    /// <summary>
    /// Gets or sets the width the cutter compensation.
    /// </summary>
    [SmapiCppIncluded]
    public float CutterCompensationWidth
    {
      get
      {
        return cutterCompensationWidth;
      }
      set
      {
        cutterCompensationWidth = value;
      }
    }

    /// <summary>
    /// Gets or sets the direction the cutter compensation will apply.  The cutter compensation must not be applied 
    /// outside of the ScanShape bounds.
    /// </summary>
    [SmapiCppIncluded]
    public CutterCompensationDirection CutterCompensationDirection
    {
      get
      {
        return cutterCompensationDirection;
      }
      set
      {
        cutterCompensationDirection = value;
      }
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Instantiates a new instance of a ScanShape with default values.
    /// </summary>
    public CircleShape()
      : base()
    {
      // The centre must be non-null from construction on, because CopyShape writes into the
      // existing point through CenterPoint.Copy and never replaces it.
      centerPoint = new Point3D();
      ((IScanShape)this).ShapeName = "Circle";
    }

    /// <summary>
    /// Creates a copy of this ScanShape
    /// </summary>
    /// <returns>A ScanShape which is a clone of this one</returns>
    public override ScanShape Clone()
    {
      // A fresh instance is used so that centerPoint already exists before Copy fills it from this
      // shape.
      CircleShape clone = new CircleShape();
      clone.Copy(this);
      return clone;
    }
    /// <summary>
    /// Copies only the data in the Circle class, doesn't 
    /// call base copy or compare shape type.  Assumes 
    /// types are equal.
    /// </summary>
    /// <param name="sourceShape">The shape to copy from</param>
    [SmapiCppIncluded]
    protected override void CopyShape(ScanShape sourceShape)
    {
      // A direct cast, so a source that is not a CircleShape throws InvalidCastException. The
      // caller must match shape types first.
      CircleShape source = (CircleShape)sourceShape;
      // The centre's coordinates are copied into this shape's own point rather than sharing the
      // source's Point3D. Later edits to the source centre do not move the clone.
      CenterPoint.Copy(source.CenterPoint.X, source.CenterPoint.Y, source.CenterPoint.Z);
      Radius = source.Radius;
      StartAngle = source.StartAngle;
      // Every private field is copied. A new field added to the class needs a line here, or clones
      // will silently keep its default value.
      CutterCompensationDirection = source.CutterCompensationDirection;
      CutterCompensationWidth = source.CutterCompensationWidth;
      MaximumSegmentationError = source.MaximumSegmentationError;
      Clockwise = source.Clockwise;
    }
    #endregion
  }
}
