/*
 * Declares a public enum of thirty-three named values with no explicit numbers, so each gets its
 * zero-based position in declaration order; inserting or reordering members shifts the integer of
 * every later member, which matters wherever a value is stored or cast as an int.
 */
namespace ScanMaster.Scan3D.Misc
{
    public enum Canvas3DOperation
    {
        FaceRevolve,
        FaceExtrusion,
        Fillet,
        TopAlign,
        BottomAlign,
        LeftAlign,
        RightAlign,
        FrontAlign,
        BackAlign,
        CenterXAlign,
        CenterYAlign,
        CenterZAlign,
        VerticesSelection,
        EdgesSelection,
        FacesSelection,
        NeutralSelection,
        Rotate,
        RotateOnCanvas,
        Scale,
        Mirror,
        Move,
        MoveOnCanvas,
        MoveToOriginCenterOfBoundingBox,
        MoveToOriginCenterOfTop,
        MoveToOriginCenterOfBottom,
        MoveToOriginCenterOfFront,
        MoveToOriginCenterOfBack,
        MoveToOriginCenterOfLeft,
        MoveToOriginCenterOfRight,
        FaceOrientedAlignment,
        Cut,
        Fuse,
        Common,
    }

}
