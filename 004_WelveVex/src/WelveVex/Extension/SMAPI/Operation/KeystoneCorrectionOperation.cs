/*
 * Maps the points of polyline, dot and line shapes from the common axis-aligned bounding box of
 * all layers into a trapezoid. Execute first finds that box, then CalculateTheTrapezoidalDomain
 * turns it and the two ratio fields into the trapezoid's corner fields, and DoKeystoneCorrection
 * moves each point by interpolating between those corners. Shapes are changed in place, and the
 * same layer objects are returned in a list that each Execute clears, so the corner fields and the
 * output list are state shared between calls.
 */
using System;
using System.Collections.Generic;
using WelveVex.Extension.SMAPI.Util;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;

namespace WelveVex.Extension.SMAPI.Operation
{
    /// <summary>
    /// Keystone correction operation
    /// </summary>
    [SmapiCppIgnored]
    public class KeystoneCorrectionOperation : BaseOperation, IOperation, IOperationInternal
    {
        #region Private variables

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

        /// <summary>
        /// X of the left edge's end that pairs with m_yD; DoKeystoneCorrection interpolates from
        /// here toward m_xLD.
        /// </summary>
        private double m_xLU;

        /// <summary>
        /// X of the right edge's end that pairs with m_y2.
        /// </summary>
        private double m_xRU;

        /// <summary>
        /// X of the left edge's end that pairs with m_y3.
        /// </summary>
        private double m_xLD;

        /// <summary>
        /// Y where the left edge starts; m_yD..m_y3 is the left edge's span.
        /// </summary>
        private double m_yD;

        /// <summary>
        /// X of the right edge's end that pairs with m_y0.
        /// </summary>
        private double m_xRD;

        /// <summary>
        /// Y where the right edge starts; m_y2..m_y0 is the right edge's span.
        /// </summary>
        private double m_y2;

        private double m_y3;

        private double m_y0;

        /// <summary>
        /// Origin and size of the bounding box, used to turn a point's coordinates into fractions
        /// 0..1 of the box.
        /// </summary>
        private double m_domainWidth;
        private double m_domainHeight;
        private double m_domainX;
        private double m_domainY;

        /// <summary>
        /// Stored as a fraction: below 1 it shortens the left edge to that share of the height,
        /// above 1 it shortens the right edge to (2 - ratio) of it.
        /// </summary>
        private double m_horizontalRatioPercentage;

        /// <summary>
        /// Stored as a fraction: below 1 it narrows the m_xLU..m_xRU span, above 1 the m_xLD..m_xRD
        /// span.
        /// </summary>
        private double m_verticalRatioPercentage;

        private bool m_performKeystone;

        #endregion

        #region Public method

        /// <summary>
        /// KeystoneCorrectionOperation constructor
        /// </summary>
        public KeystoneCorrectionOperation()
        {
            m_performKeystone = true;

            // Created once and reused by every Execute.
            mLayerListOutput = new List<IxtadorLayer>();
        }

        /// <summary>
        /// KeystoneCorrectionOperation constructor
        /// </summary>
        /// <param name="horizontalRatioPercentage"></param>
        /// <param name="verticalRatioPercentage"></param>
        public KeystoneCorrectionOperation(float horizontalRatioPercentage, float verticalRatioPercentage)
            : this()
        {
            // Percent becomes a fraction, so 80 gives 0.8; 100 gives 1, and both branches of
            // CalculateTheTrapezoidalDomain then keep every side full, leaving points unchanged.
            m_verticalRatioPercentage = verticalRatioPercentage / 100;
            m_horizontalRatioPercentage = horizontalRatioPercentage / 100;
        }

        /// <summary>
        /// Get Opeartion type
        /// </summary>
        public override OperationType OpeartionType
        {
            get
            {
                return OperationType.KeyStoneCorrection;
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

        #endregion

        #region Keystone calculation


        /// <summary>
        /// Works out the trapezoid from the shapes' bounding box. Example: top 0, height 100,
        /// horizontal ratio 0.8 gives ySubOrDiv 80, so the left side runs 10..90 and the right side
        /// keeps 0..100.
        /// </summary>
        private void CalculateTheTrapezoidalDomain(double leftTop, double top, double rightTop, double rightDown)
        {
            this.m_domainX = leftTop;
            this.m_domainY = top;
            this.m_domainWidth = rightTop - leftTop;
            this.m_domainHeight = rightDown - top;
            double ySubOrDiv;
            if (this.m_horizontalRatioPercentage < 1.0)
            {
                ySubOrDiv = this.m_domainHeight * this.m_horizontalRatioPercentage * 1.0;
                this.m_yD = top + (this.m_domainHeight - ySubOrDiv) / 2;
                this.m_y2 = top;
                this.m_y0 = top + this.m_domainHeight;
                this.m_y3 = top + (this.m_domainHeight + ySubOrDiv) / 2;
            }
            else
            {
                // Example: height 100, ratio 1.2 gives ySubOrDiv 80, so the left side keeps 0..100
                // and the right side runs 10..90.
                ySubOrDiv = this.m_domainHeight * (2 - this.m_horizontalRatioPercentage);
                this.m_yD = top;
                this.m_y2 = top + (this.m_domainHeight - ySubOrDiv) / 2;
                this.m_y0 = top + (this.m_domainHeight + ySubOrDiv) / 2;
                this.m_y3 = top + this.m_domainHeight;
            }
            double xSubOrDiv;
            if (this.m_verticalRatioPercentage < 1.0)
            {
                xSubOrDiv = this.m_domainWidth * this.m_verticalRatioPercentage * 1.0;
                this.m_xLU = leftTop + (this.m_domainWidth - xSubOrDiv) / 2;
                this.m_xRU = leftTop + (this.m_domainWidth + xSubOrDiv) / 2;
                this.m_xRD = leftTop + this.m_domainWidth;
                this.m_xLD = leftTop;
            }
            else
            {
                // Example: left 0, width 200, ratio 0.5 would take the other branch; here ratio
                // 1.5 gives xSubOrDiv 100, so m_xLU..m_xRU stays 0..200 and m_xLD..m_xRD becomes
                // 50..150.
                xSubOrDiv = this.m_domainWidth * (2 - this.m_verticalRatioPercentage);
                this.m_xLU = leftTop;
                this.m_xRU = leftTop + this.m_domainWidth;
                this.m_xRD = leftTop + (this.m_domainWidth + xSubOrDiv) / 2;
                this.m_xLD = leftTop + (this.m_domainWidth - xSubOrDiv) / 2;
            }
        }

        private void DoKeystoneCorrection(IxtadorPoint item)
        {
            // A box with zero or negative height or width leaves the point unchanged, which also
            // avoids dividing by these sizes below.
            if (this.m_domainHeight > 0)
            {
                if (this.m_domainWidth > 0)
                {
                    // Lengths of the left and right edges of the trapezoid.
                    double subOrDivHeight = this.m_y3 - this.m_yD;
                    double subOrDivWidht = this.m_y0 - this.m_y2;

                    // The point's relative height t = (Y - m_domainY) / m_domainHeight is placed
                    // on the left edge (sb1) and on the right edge (sb2).
                    double sb1 = this.m_yD + subOrDivHeight * (item.Y - this.m_domainY) / this.m_domainHeight;
                    double sb2 = this.m_y2 + subOrDivWidht * (item.Y - this.m_domainY) / this.m_domainHeight;

                    double xLeft = this.m_xLU;
                    // Squaring tests for a nonzero length of either sign; a collapsed edge keeps
                    // its start X instead of dividing by zero.
                    if ((subOrDivHeight * subOrDivHeight) > 0)
                    {
                        xLeft = xLeft + (this.m_xLD - this.m_xLU) * (sb1 - this.m_yD) / subOrDivHeight;
                    }

                    double xRight = this.m_xRU;
                    if ((subOrDivWidht * subOrDivWidht) > 0)
                    {
                        xRight = xRight + (this.m_xRD - this.m_xRU) * (sb2 - this.m_y2) / subOrDivWidht;
                    }

                    // Interpolates between the two edge points by the relative width u. Example:
                    // box 0..100, horizontal ratio 0.8, vertical ratio 1, point (50, 0): sb1 10,
                    // sb2 0, xLeft 0, xRight 100, so the point becomes (50, 5).
                    double sb = xLeft + (xRight - xLeft) * (item.X - this.m_domainX) / this.m_domainWidth;
                    double sb0 = sb1 + (sb2 - sb1) * (item.X - this.m_domainX) / this.m_domainWidth;
                    // The double results are cast back to float and written into the same point.
                    item.X = (float)sb;
                    item.Y = (float)sb0;
                }
            }
        }

        private void DoKeystoneCorrection(IxtadorPolyline polyline)
        {
            // Each point object of the polyline is corrected in place.
            foreach (IxtadorPoint point in polyline.Points)
            {
                this.DoKeystoneCorrection(point);
            }
        }

        #endregion

        /// <summary>
        /// GetOutput
        /// </summary>
        /// <returns></returns>
        public IList<ScanLayer> GetOutput()
        {
            // Results are only available through Execute with IxtadorLayer lists.
            throw new NotSupportedException();
        }

        /// <summary>
        /// SetInput
        /// </summary>
        /// <param name="layerList"></param>
        public void SetInput(IList<ScanLayer> layerList)
        {
            this.mLayerListInput = layerList;
        }

        /// <summary>
        /// Execute keystone correction operation
        /// </summary>
        /// <param name="layerList"></param>
        /// <returns></returns>
        public IList<IxtadorLayer> Execute(IList<IxtadorLayer> layerList)
        {
            this.InitializeAfterAddInFeatureMachine();

            //to get all shape left top point to caculate
            IxtadorPoint leftTop = new IxtadorPoint(10000, 10000);
            // Seeds handed to the helper; afterwards their coordinates are read as the box's
            // minimum and maximum corners.
            IxtadorPoint rightDown = new IxtadorPoint(-10000, -10000);
            // The same list instance is returned every call, so a previous result is emptied here.
            this.mLayerListOutput.Clear();
            //to calculate all shape's bounding box
            if (layerList != null)
            {
                UtilHelper.GetLayerTransformAxisAlignedBoundingBox(layerList, leftTop, rightDown);
                // Passed as x min, y min, x max, y max of the box.
                this.CalculateTheTrapezoidalDomain(leftTop.X, leftTop.Y, rightDown.X, rightDown.Y);
                foreach (IxtadorLayer layer in layerList)
                {
                    foreach (IxtadorShape shape in layer.Shapes)
                    {
                        // Shape types other than these three pass through unchanged.
                        switch (shape.ShapeType)
                        {
                            case IxtadorShapeType.Polyline:
                                IxtadorPolyline polyline = shape as IxtadorPolyline;
                                this.DoKeystoneCorrection(polyline);
                                break;
                            case IxtadorShapeType.Dot:
                                IxtadorDot dot = shape as IxtadorDot;
                                // The dot is copied into a temporary point because the correction
                                // changes a IxtadorPoint in place. Its result is then written back.
                                IxtadorPoint dotLocation = new IxtadorPoint(dot.X, dot.Y);
                                // Written back only after both coordinates are computed, since
                                // each uses the original X and Y.
                                this.DoKeystoneCorrection(dotLocation);
                                dot.X = dotLocation.X;
                                dot.Y = dotLocation.Y;
                                break;
                            case IxtadorShapeType.Line:
                                IxtadorLine line = shape as IxtadorLine;
                                // Both endpoints go through the same mapping as any other point.
                                this.DoKeystoneCorrection(line.StartPoint);
                                this.DoKeystoneCorrection(line.EndPoint);
                                break;
                        }
                    }

                    // The input layer itself is added, not a copy, so the caller's layers hold the
                    // corrected shapes.
                    mLayerListOutput.Add(layer);
                }
            }

            // With null input the list is empty.
            return mLayerListOutput;
        }
    }
}
