using System;
using Ixtador.Framework.Shapes;

namespace WelveVex.Extension.SMAPI.Operation
{
    /// <summary>
    /// The operations' named defaults, those whose values follow from their names and uses.
    /// </summary>
    internal static class DefaultValue
    {
        public const OperationType RotateOperation_OpeartionType = OperationType.Rotate;

        // The given angle is in degrees; the shapes and points turn by radians (angle * PI / 180).
        public const double RotateOperation_Divider = Math.PI;

        public const double RotateOperation_Multiplier = 180.0;

        // Turning about the shapes' centre, as the 2D model's rotation does by default (its bound
        // centre).
        public const ReferencePositionStyle RotateOperation_ReferencePositionStyle = ReferencePositionStyle.CenterMiddle;

        public const OperationType ScaleOperation_OpeartionType = OperationType.Scale;

        public const OperationType PathOptimizeOperation_OpeartionType = OperationType.PathOptimization;

        // Scaling by factors leaves the shapes' size as it is until factors are given.
        public const float ScaleOperation_ScalingX = 1f;

        public const float ScaleOperation_ScalingY = 1f;

        // Only the rectangle constructor fits the shapes into a rectangle.
        public const bool ScaleOperation_EnableBoundingRectangle = false;

        // Scaling into a rectangle puts the shapes' centre on the rectangle's centre
        // (X + Width / 2, Y + Height / 2).
        public const ReferencePositionStyle ScaleOperation_ReferencePositionStyle = ReferencePositionStyle.CenterMiddle;

        public const float ScaleOperation_ReferencePositionColumns = 2f;

        public const float ScaleOperation_ReferencePositionRows = 2f;

        // The scan document's smallest segment (VectorBase's), in millimetres: the size the
        // operations explode curves to.
        public const float MinimumSegmentSize = 0.01f;

        // Only the sort that honours a tolerance and a direction uses those the constructors take.
        public const bool PathOptimizeOperation_ConsiderAffectedZone = true;

        // The constructors given a start location set it, where the parameterless one sets false:
        // the start is taken from the shapes' bounds at the reference position.
        public const bool PathOptimizeOperation_ChangeReferenceStartPoint = true;

        // The lower left corner, the move's default reference.
        public const ReferencePositionStyle PathOptimizeOperation_ReferencePositionStyle = ReferencePositionStyle.LowerLeft;

        // A section of 100 % is the whole extent (the path optimizer caps larger values there).
        public const float PathOptimizeOperation_TolerancePercentage = 100f;

        public const float PathOptimizePanelOperation_TolerancePercentage = 100f;

        // An extent of zero (no bounds, or shapes on one line) falls back to the default.
        public const float PathOptimizePanelOperation_MinPossible = 0f;

        // Any shapes at all give the extent.
        public const int PathOptimizePanelOperation_MaxPossible = 0;

        // The sort direction the constructors default to.
        public const Ixtador.Framework.Algorithms.SortDirection PathOptimizePanelOperation_SortDirection = Ixtador.Framework.Algorithms.SortDirection.LeftToRight;
    }
}
