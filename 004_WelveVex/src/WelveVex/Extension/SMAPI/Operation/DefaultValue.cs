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
    }
}
