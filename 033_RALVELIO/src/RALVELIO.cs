/*
 * Declares enumerations naming interaction modes, selection kinds, axis directions, cursor kinds,
 * view, style, grid, clipping, layer and marking options, with no methods or shared state.
 */
using System.Windows.Forms;

namespace RALVELIO
{
    /// <summary>
    /// Members take implicit values from zero in declaration order, so None is 0; inserting or
    /// reordering members shifts the numbers of every later member.
    /// </summary>
    public enum OperationMode
    {
        None,
        Pan,
        WindowZooming,
        ViewRotation,
        DirectionalLight,
        Spotlight,
        PositionalLight,
        Rotation,
        Move,
        ViewRotationRespectToOrigin,
        MouseRotationWithAxis,
        AngleProvidedRotationWithAxis,
        Extrusion,
        ExtrusionPhase1,
        ExtrusionPhase2,
        Projection2DImagePlacement,
        EnterRotationAxisStartCoordinates,
        EnterRotationAxisEndCoordinates
    }

    public enum ObjectSelectionMode
    {
        Neutral,       
        Vertices,       
        Faces,        
        Edges,
    }

    /// <summary>
    /// The negative directions are separate members after the three positive axes, so XNegative is
    /// 3 rather than a sign-flipped X.
    /// </summary>
    public enum Direction
    {
        X,
        Y,
        Z,
        XNegative,
        YNegative,
        ZNegative
    }

    public enum CursorType3D
    {
        Default,
        Extrusion,
        VertexSelection,
        EdgeSelection,
        FaceSelection,
        Placement,
        Rotation,
        OpenHand,
        ClosedHand
    }

    public enum ViewingDirection
    {
        FrontView,
        BackView,
        LeftView,
        RightView,
        TopView,
        BottomView,
        IsometricView
    }

    public enum VisualStyle
    {
        Wireframe,
        Shaded
    }

    public enum GridMode
    {
        None,
        Line,
        Dotted
    }

    /// <summary>
    /// Off is listed first, so it is the default value of an uninitialized field of this type.
    /// </summary>
    public enum ZClippingType
    {
        Off,
        Back,
        Front,
        Slice
    }

    public enum EngravedLayerVisibility
    {
        LayerBoundaryAndHatch,
        LayerBoundary,
        LayerHatch
    }

    public enum SurfaceMarkingViewType
    {
        ThreeDImageOnly,
        BoundingBoxAndShape,
        ShapeAndMappedImage
    }

    public enum MarkingVolumeType
    {
        Box,
        Pyramid,
        Blank,
        PreviewLine
    }
}
