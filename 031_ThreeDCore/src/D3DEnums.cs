/*
 * Declares the named choices shared by the 3D core: file formats, units, axes, operation kinds and
 * their per-operation error results, base points, alignments, shape, light, marking and process
 * kinds. Members take implicit integer values counting up from zero unless a value is set
 * explicitly.
 */
namespace ThreeDCore
{
    public enum LogoBasePoint
    {
        TopLeft, TopRight, Middle, BottomLeft, BottomRight
    }

    public enum FileType3D
    {
        Iges, Step, Stl, SM3DMFile,
        /// <summary>
        /// UnknownFile has the value 4, so an unset FileType3D reads as Iges, not UnknownFile.
        /// </summary>
        UnknownFile
    }

    public enum LayerOrder
    {
        Top_to_Bottom, Bottom_to_Top
    }

    public enum Unit
    {
        Inch, Millimeter, Mil
    }

    public enum Axis
    {
        XAxis, YAxis, ZAxis, ArbitraryAxis,
        XAxisNegative, YAxisNegative, ZAxisNegative
    }

    public enum Operation3DType
    {
        /// <summary>
        /// Rotate is pinned to 3, so Scale is 0 and Move is 1, no member has the value 2, and the
        /// rest continue from Mirror at 4 to FaceOrientation at 14.
        /// </summary>
        Scale, Move, Rotate = 3, Mirror, Fillet, Delete, Fuse, Cut, Align,
        Modify, Common, Extrude, Revolve, FaceOrientation
    }

    public enum BasePoint
    {
        CenterOfBoundingVolume, CenterOfTop, CenterOfBottom, CenterOfFront,
        CenterOfBack, CenterOfLeft, CenterOfRight
    }

    public enum ScaleDirection
    {
        DirectionX, DirectionY, DirectionZ, DirectionAll
    }

    public enum Alignment
    {
        LeftAlign, RightAlign, TopAlign, BottomAlign, FrontAlign,
        BackAlign, CenterXAlign, CenterYAlign, CenterZAlign
    }

    public enum ShapeType
    {
        Box, Cylinder, Sphere, Cone, CompoundShape, Mesh, GeneralShape,
        EngravedShape, EngravedLayer, TwoDExtrude
    }

    public enum LightType
    {
        /// <summary>
        /// Default here has the value 4, while default(LightType) is Ambient, the value 0.
        /// </summary>
        Ambient, Directional, Point, Spot, Default
    }

    /// <summary>
    /// Result checking if there is error.
    /// </summary>
    public enum OperationResult
    {
        /// <summary>
        /// Being first, OperationResultOk is 0, so an uninitialized OperationResult reads as
        /// success.
        /// </summary>
        OperationResultOk,
        AlignOperationError,
        ExtrudeOperationError,
        ScaleOperationError,
        MoveOperationError,
        DeleteOperationError,
        BooleanFuseOperationError,
        BooleanCutOperationError,
        BooleanCommonOperationError,
        ModifyOperationError,
        BoxModifyOperationError,
        CylinderModifyOperationError,
        ConeModifyOperationError,
        SphereModifyOperationError,
        RevolveOperationError,
        FaceOrientOperationError,
        RotateOperationError,
        MirrorOperationError,
        FilletOperationError,
        FuseOperationWithMeshError,
        NoResultingObject,
        OperationSelectedSurfaceError
    }

    public enum SurfaceMarkingMethod
    {
        Projection, Wrapping
    }

    public enum Process3DType
    {
        SurfaceMarking, Engraving, ToolPath
    }
}
