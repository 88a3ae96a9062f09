using System;
using System.Collections.Generic;
using WelveVex.Extension.SMAPI.Util;
using WelveVex.Extension.SMAPI.Algorithm;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;

namespace WelveVex.Extension.SMAPI.Operation
{
    internal class FlattenOperation : BaseOperation, IOperation, IOperationInternal
    {
        #region Private variable

        /// <summary>
        /// OperationCompleteEventHandler
        /// </summary>
        private OperationCompleteEventHandler mOperationCompleteEventHandler;
        /// <summary>
        /// ScanLayer list input
        /// </summary>
        private IList<ScanLayer> mLayerListInput = null;
        /// <summary>
        /// IxtadorLayer list output
        /// </summary>
        private IList<IxtadorLayer> mLayerListOutput = null;

        private float distanceTolerance = 0f;

        #endregion

        /// <summary>
        /// The tolerance is passed to ScanShapeUtil.PortingToOrFlatten without any check.
        /// </summary>
        public FlattenOperation(float tolerance)
        {
            this.Tolerance = tolerance;
            mLayerListOutput = new List<IxtadorLayer>();
        }

        /// <summary>
        /// Get opeartion type
        /// </summary>
        public override OperationType OpeartionType
        {
            get
            {
                return OperationType.FlattenOperation;
            }
        }

        /// <summary>
        /// Set OperationCompleteEventHandler
        /// </summary>
        OperationCompleteEventHandler IOperationInternal.CompleteEventHandler
        {
            set
            {
                this.mOperationCompleteEventHandler = value;
            }
        }

        /// <summary>
        /// Get or set Distance tolerance
        /// </summary>
        public float Tolerance
        {
            get
            {
                return this.distanceTolerance;
            }
            set
            {
                this.distanceTolerance = value;
            }
        }

        /// <summary>
        /// Get the output list of ScanLayer
        /// </summary>
        /// <returns>A list of ScanLayer, indicates the flatten result</returns>
        public IList<ScanLayer> GetOutput()
        {
            return OperationHelper.GetOutputList(this, this.mLayerListInput);
        }

        /// <summary>
        /// Set the input list of ScanLayer to this operation instance.
        /// </summary>
        /// <param name="layerList">A list of ScanLayer, indicates the input of geometry change </param>
        public void SetInput(IList<ScanLayer> layerList)
        {
            this.mLayerListInput = layerList;
        }

        /// <summary>
        /// Execute flatten operation
        /// </summary>
        /// <param name="layerList">IxtadorLayer list, indicates input of geometry change</param>
        /// <returns>IxtadorLayer list, indicates output of geometry change</returns>
        IList<IxtadorLayer> IOperationInternal.Execute(IList<IxtadorLayer> layerList)
        {
            this.InitializeAfterAddInFeatureMachine();
            if (layerList != null)
            {
                // The output list is replaced rather than cleared. With null input, the list from
                // the previous run is returned again.
                mLayerListOutput = ScanShapeUtil.PortingToOrFlatten(layerList, this.Tolerance);
            }

            return mLayerListOutput;
        }
    }

    /// <summary>
    /// Operation helper, all the logics of operation can be implemented in this class.
    /// So that more than one type of operation can use this class to reduce the redundant code writting.
    /// </summary>
    internal static class OperationHelper
    {
        /// <summary>
        /// Get the output list of ScanLayer
        /// </summary>
        /// <param name="operation">An implementation of IOperation</param>
        /// <param name="layerList">A list of ScanLayer</param>
        /// <returns>The output of ScanLayers</returns>
        internal static IList<ScanLayer> GetOutputList(IOperation operation, IList<ScanLayer> layerList)
        {
            // Starts as an empty list so callers never get null when Execute returns null.
            IList<ScanLayer> outputScanLayerList = new List<ScanLayer>();
            IList<IxtadorLayer> inputIxtadorLayerList = UtilHelper.ToIxtadorLayers(layerList);
            // Every shown operation implements IOperationInternal. Any other IOperation would
            // throw InvalidCastException here.
            IList<IxtadorLayer> outputIxtadorLayerList = ((IOperationInternal)operation).Execute(inputIxtadorLayerList);
            if (outputIxtadorLayerList != null)
            {
                outputScanLayerList = UtilHelper.ToScanLayers(outputIxtadorLayerList);
            }

            return outputScanLayerList;
        }

        /// <summary>
        /// Get the reference point, the given point is used when it exists
        /// </summary>
        /// <param name="referencePositionStyle">Reference position style</param>
        /// <param name="layerList">IxtadorLayer list</param>
        /// <param name="referencePoint">Given reference point, may be null</param>
        /// <returns>The reference point</returns>
        internal static IxtadorPoint GetReferenceIxtadorPoint(ReferencePositionStyle referencePositionStyle, IList<IxtadorLayer> layerList, Point3D referencePoint)
        {
            // A given referencePoint takes priority over the one from the bounding box.
            IxtadorPoint point = new IxtadorPoint();
            if (referencePoint == null)
            {
                point = GetReferenceIxtadorPoint(referencePositionStyle, layerList);
            }
            else
            {
                point.Set(referencePoint.X, referencePoint.Y, referencePoint.Z);
            }

            return point;
        }

        /// <summary>
        /// Get the reference point of the bounding box of all layers
        /// </summary>
        /// <param name="referencePositionStyle">Reference position style</param>
        /// <param name="layerList">IxtadorLayer list</param>
        /// <returns>The reference point</returns>
        internal static IxtadorPoint GetReferenceIxtadorPoint(ReferencePositionStyle referencePositionStyle, IList<IxtadorLayer> layerList)
        {
            // With no shapes, or no reference point for this style, the result is a default
            // IxtadorPoint.
            IxtadorPoint point = new IxtadorPoint();
            IxtadorRectangle boundingBox = new IxtadorRectangle();
            if (GetBoundingBox(layerList, boundingBox))
            {
                IxtadorPointReadOnly referencePoint = IxtadorRectangle.GetReferencePoint(referencePositionStyle, boundingBox);
                if (referencePoint != null)
                {
                    point.Set(referencePoint.X, referencePoint.Y, referencePoint.Z);
                }
            }

            return point;
        }

        /// <summary>
        /// Convert closing type to closing option
        /// </summary>
        /// <param name="closingType">Closing type</param>
        /// <returns>Closing option</returns>
        internal static ClosingOption ConvertToClosingOption(ClosingType closingType)
        {
            // Any closing type not listed falls back to leaving shapes unclosed.
            ClosingOption closingOption = ClosingOption.LeaveUnclosedShapes;
            switch (closingType)
            {
                case ClosingType.None:
                    closingOption = ClosingOption.LeaveUnclosedShapes;
                    break;
                case ClosingType.ShiftOneEnd:
                    closingOption = ClosingOption.SnapEndPoints;
                    break;
                case ClosingType.ExtendOrTrim:
                    closingOption = ClosingOption.ExtendAndTrim;
                    break;
                case ClosingType.JoinWithLine:
                    closingOption = ClosingOption.Close;
                    break;
            }

            return closingOption;
        }

        /// <summary>
        /// Get the reference point of the bounding box of a shape
        /// </summary>
        /// <param name="referencePositionStyle">Reference position style</param>
        /// <param name="shape">Shape</param>
        /// <returns>The reference point</returns>
        public static IxtadorPoint GetReferenceIxtadorPoint(ReferencePositionStyle referencePositionStyle, IxtadorShape shape)
        {
            IxtadorRectangle boundingBox = new IxtadorRectangle();
            IxtadorPoint point = new IxtadorPoint();
            if (shape.Boundary(boundingBox))
            {
                IxtadorPointReadOnly referencePoint = IxtadorRectangle.GetReferencePoint(referencePositionStyle, boundingBox);
                if (referencePoint != null)
                {
                    point.Set(referencePoint.X, referencePoint.Y, referencePoint.Z);
                }
            }

            return point;
        }

        /// <summary>
        /// Get the bounding box of all shapes of the layers
        /// </summary>
        /// <param name="layerList">IxtadorLayer list</param>
        /// <param name="boundingBox">Receives the bounding box</param>
        /// <returns>True when a bounding box was found</returns>
        public static bool GetBoundingBox(IList<IxtadorLayer> layerList, IxtadorRectangle boundingBox)
        {
            IxtadorPoint leftTop = new IxtadorPoint(0, 0);
            float minX = float.MaxValue;
            float minY = float.MaxValue;
            IxtadorPoint rightBottom = new IxtadorPoint(0, 0);
            float maxX = float.MinValue;
            float maxY = float.MinValue;
            for (int i = 0; i < layerList.Count; i++)
            {
                IList<IxtadorShape> shapes = layerList[i].Shapes;
                for (int j = 0; j < shapes.Count; j++)
                {
                    IxtadorShape shape = shapes[j];
                    if (shape.BoundaryLowerLeftCorner(leftTop))
                    {
                        if (leftTop.X < minX)
                        {
                            minX = leftTop.X;
                        }

                        if (leftTop.Y < minY)
                        {
                            minY = leftTop.Y;
                        }
                    }

                    if (shape.BoundaryUpperRightCorner(rightBottom))
                    {
                        if (rightBottom.X > maxX)
                        {
                            maxX = rightBottom.X;
                        }

                        if (rightBottom.Y > maxY)
                        {
                            maxY = rightBottom.Y;
                        }
                    }
                }
            }

            // Returns false and leaves boundingBox unchanged unless both corners were found for at
            // least one shape.
            if (minX != float.MaxValue && minY != float.MaxValue)
            {
                if (maxX != float.MinValue)
                {
                    if (maxY != float.MinValue)
                    {
                        boundingBox.LeftTop.X = minX;
                        boundingBox.LeftTop.Y = minY;
                        boundingBox.RightBottom.X = maxX;
                        boundingBox.RightBottom.Y = maxY;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Scale the layers within the bounding box
        /// </summary>
        /// <param name="layerList">IxtadorLayer list</param>
        /// <param name="scaleX">Scale x</param>
        /// <param name="scaleY">Scale y</param>
        /// <param name="boundingBox">Bounding box</param>
        public static void Scale(IList<IxtadorLayer> layerList, float scaleX, float scaleY, IxtadorRectangle boundingBox)
        {
            foreach (IxtadorLayer layer in layerList)
            {
                // Shapes are scaled about the box's left-top.
                Ixtador.Framework.Util.ShapeUtil.Scale(layer.Shapes, scaleX, scaleY, boundingBox, boundingBox.LeftTop);
            }
        }

        /// <summary>
        /// Scale the layers
        /// </summary>
        /// <param name="layerList">IxtadorLayer list</param>
        /// <param name="scaleX">Scale x</param>
        /// <param name="scaleY">Scale y</param>
        /// <param name="boundingBox">Bounding box</param>
        /// <param name="point">Point</param>
        public static void Scale(IList<IxtadorLayer> layerList, float scaleX, float scaleY, IxtadorRectangle boundingBox, IxtadorPoint point)
        {
            // boundingBox and point are not used, so scaling is about the origin.
            foreach (IxtadorLayer layer in layerList)
            {
                Ixtador.Framework.Util.ShapeUtil.Scale(layer.Shapes, scaleX, scaleY);
            }
        }

        /// <summary>
        /// Scale the layers around a center point
        /// </summary>
        /// <param name="layerList">IxtadorLayer list</param>
        /// <param name="scaleX">Scale x</param>
        /// <param name="scaleY">Scale y</param>
        /// <param name="center">Center point</param>
        public static void Scale(IList<IxtadorLayer> layerList, float scaleX, float scaleY, IxtadorPoint center)
        {
            foreach (IxtadorLayer layer in layerList)
            {
                Ixtador.Framework.Util.ShapeUtil.Scale(layer.Shapes, scaleX, scaleY, center);
            }
        }

        /// <summary>
        /// Move the layers
        /// </summary>
        /// <param name="layerList">IxtadorLayer list</param>
        /// <param name="dx">Delta x</param>
        /// <param name="dy">Delta y</param>
        public static void Move(IList<IxtadorLayer> layerList, float dx, float dy)
        {
            foreach (IxtadorLayer layer in layerList)
            {
                Ixtador.Framework.Util.ShapeUtil.Move(layer.Shapes, dx, dy);
            }
        }

        /// <summary>
        /// Scale the layers around their reference point
        /// </summary>
        /// <param name="layerList">IxtadorLayer list</param>
        /// <param name="scaleX">Scale x</param>
        /// <param name="scaleY">Scale y</param>
        /// <param name="referencePositionStyle">Reference position style</param>
        public static void Scale(IList<IxtadorLayer> layerList, float scaleX, float scaleY, ReferencePositionStyle referencePositionStyle)
        {
            // The reference point is taken once over all layers before anything is scaled, so
            // later shapes are not measured against a box that has already changed.
            IxtadorPoint referencePoint = GetReferenceIxtadorPoint(referencePositionStyle, layerList);
            foreach (IxtadorLayer layer in layerList)
            {
                foreach (IxtadorShape shape in layer.Shapes)
                {
                    IxtadorShapeType shapeType = shape.ShapeType;
                    // A text or image is scaled about the shared reference point, then moved so
                    // that its own reference point ends up where that point itself would go under
                    // the scale. This keeps its position consistent with the other shapes.
                    if (shapeType == IxtadorShapeType.Text || shapeType == IxtadorShapeType.Image)
                    {
                        IxtadorPoint shapeReferencePoint = GetReferenceIxtadorPoint(referencePositionStyle, shape);
                        shapeReferencePoint.Scale(scaleX, scaleY, referencePoint);
                        shape.Scale(scaleX, scaleY, referencePoint);
                        IxtadorPoint scaledReferencePoint = GetReferenceIxtadorPoint(referencePositionStyle, shape);
                        float offsetX = shapeReferencePoint.X - scaledReferencePoint.X;
                        float offsetY = shapeReferencePoint.Y - scaledReferencePoint.Y;
                        shape.Move(offsetX, offsetY);
                    }
                    else
                    {
                        shape.Scale(scaleX, scaleY, referencePoint);
                    }
                }
            }
        }
    }
}
