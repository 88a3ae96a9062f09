/*
 * Model2D holds the 2D layers produced by an operation queue together with one affine Matrix, and
 * it serves transformed versions of those layers on demand. Initial runs the queue if needed and
 * keeps its output. Each read of LayerList then rebuilds the layers: shapes are cloned or
 * exploded, and their points are pushed through the matrix. BoundingRectangle, TightBoundary,
 * ScanLayerList and the reference-point lookups all read those rebuilt layers, so they see the
 * current transform. Move, Rotate, Scale, Resize and MoveTo only compose onto the matrix,
 * measuring positions from the transformed layers first, and their effect shows on the next read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;

namespace WelveVex.Extension.SMAPI
{
    public class Model2D
    {
        /// <summary>
        /// Untransformed source layers. After Initial this is never null: an empty list is used
        /// when the queue is null or yields no layers.
        /// </summary>
        private IList<IxtadorLayer> _layerList;
        /// <summary>
        /// The single accumulated affine transform. Elements is read as [m11, m12, m21, m22, dx,
        /// dy], and each edit method composes onto it rather than replacing it.
        /// </summary>
        private Matrix _transformationMatrix;
        /// <summary>
        /// Cache filled by CalculateTightBoundary. TightBoundary clears it before every call, so
        /// the hull is rebuilt on each read.
        /// </summary>
        private List<IxtadorPoint> _tightBoundaryPoints;

        /// <summary>
        /// 构造方法一
        /// </summary>
        /// <param name="operationQueue">操作队列，将Graph</param>
        public Model2D(Operation.OperationQueue operationQueue)
        {
            // Starts from the identity matrix, so LayerList initially matches the queue output.
            _transformationMatrix = new Matrix();
            Initial(operationQueue);
        }

        /// <summary>
        /// 构造方法二
        /// </summary>
        /// <param name="operationQueue">操作队列，将Graph队列中的元素变换后添加到记录器中</param>
        /// <param name="transformationMatrix">变换矩阵</param>
        public Model2D(Operation.OperationQueue operationQueue, Matrix transformationMatrix)
        {
            // The caller's Matrix object is kept by reference, so edits here and edits by the
            // caller affect each other. A null matrix makes GetTransformedLayers return null.
            _transformationMatrix = transformationMatrix;
            Initial(operationQueue);
        }

        /// <summary>
        /// Rebuilds the transformed layers and converts them on every access; nothing is cached.
        /// </summary>
        public IList<ScanLayer> ScanLayerList { get => Util.UtilHelper.ToScanLayers(LayerList); }

        /// <summary>
        /// 变换后的图形列表（仅支持2维图形）
        /// </summary>
        internal IList<IxtadorLayer> LayerList => GetTransformedLayers();

        /// <summary>
        /// Returns an all-zero RectangleF when there are no layers or GetBoundingBox reports
        /// failure. Otherwise X comes from Left and Y from Bottom of the box in output coordinates.
        /// LayerList is built twice here, once for the null check and once for the box.
        /// </summary>
        public RectangleF BoundingRectangle
        {
            get
            {
                var region = new RectangleF();
                if (LayerList != null)
                {
                    var rect = new IxtadorRectangle();
                    if (Operation.OperationHelper.GetBoundingBox(LayerList, rect))
                    {
                        region.X = (float)rect.Left;
                        region.Y = (float)rect.Bottom;
                        region.Width = rect.Width;
                        region.Height = rect.Height;
                    }
                }
                return region;
            }
        }

        /// <summary>
        /// Yields the closed hull, with the first point repeated at the end, so n hull vertices
        /// give n+1 points. It yields an empty list when fewer than two distinct points exist.
        /// </summary>
        public IList<Point3D> TightBoundary
        {
            get
            {
                _tightBoundaryPoints = null;
                CalculateTightBoundary();
                if (_tightBoundaryPoints != null)
                {
                    return ConvertPoints(_tightBoundaryPoints);
                }
                return null;
            }
        }

        /// <summary>
        /// Copied from the queue in Initial when a queue is given.
        /// </summary>
        public DistanceUnit Unit { get; set; }

        /// <summary>
        /// Tolerance passed to the explode helper for shapes other than Polyline, Dot, Line and
        /// Image. It is read on every LayerList build, so a change affects the next read. It stays
        /// 0 until set.
        /// </summary>
        public float MaximumSegmentationError { get; set; }

        /// <summary>
        /// Applies the map in place as x' = x*m11 + y*m21 + dx and y' = x*m12 + y*m22 + dy, the
        /// row-vector convention of System.Drawing Matrix. Example: elements [0,1,-1,0,5,0] move a
        /// dot at (2,3) to (2*0 + 3*-1 + 5, 2*1 + 3*0 + 0) = (2,2). Line endpoints and polyline
        /// vertices get the same six values through their own Transform.
        /// </summary>
        private void Transform(List<IxtadorShape> shapes)
        {
            float reserveRatio = _transformationMatrix.Elements[0];
            float verticalMirrorAndReserveRatio = _transformationMatrix.Elements[1];

            float horizontalMirrorAndReserveRatio = _transformationMatrix.Elements[2];
            float horizontalAndVerticalMirrorAndReserveRatio = _transformationMatrix.Elements[3];

            float matrixMoveX = _transformationMatrix.Elements[4];
            float matrixMoveY = _transformationMatrix.Elements[5];


            foreach (var shape in shapes)
            {
                switch (shape.ShapeType)
                {
                    case IxtadorShapeType.Polyline:
                        TransformPoly(shape as IxtadorPolyline, reserveRatio, verticalMirrorAndReserveRatio,
                            horizontalMirrorAndReserveRatio, horizontalAndVerticalMirrorAndReserveRatio, matrixMoveX, matrixMoveY);
                        break;
                    case IxtadorShapeType.Dot:
                        // Both old coordinates are read before either is written, so the Y formula
                        // still uses the original X.
                        var dot = (IxtadorDot)shape;
                        var dotPointX = dot.X;
                        var dotPointY = dot.Y;
                        dot.X = (float)(dotPointX * reserveRatio + dotPointY * horizontalMirrorAndReserveRatio+ matrixMoveX);
                        dot.Y = (float)(dotPointX * verticalMirrorAndReserveRatio + dotPointY * horizontalAndVerticalMirrorAndReserveRatio + matrixMoveY);
                        break;
                    case IxtadorShapeType.Line:
                        var line = (IxtadorLine)shape;
                        line.Start.Transform(reserveRatio, verticalMirrorAndReserveRatio,
                            horizontalMirrorAndReserveRatio, horizontalAndVerticalMirrorAndReserveRatio, matrixMoveX, matrixMoveY);
                        line.End.Transform(reserveRatio, verticalMirrorAndReserveRatio,
                            horizontalMirrorAndReserveRatio, horizontalAndVerticalMirrorAndReserveRatio, matrixMoveX, matrixMoveY);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Each vertex receives the same six values, in the same argument order that Transform uses
        /// for Line endpoints.
        /// </summary>
        private void TransformPoly(IxtadorPolyline poly, float reserveRatio, float verticalMirrorAndReserveRatio,
            float horizontalMirrorAndReserveRatio, float horizontalAndVerticalMirrorAndReserveRatio, float MovingDistanceX, float MovingDistanceY)
        {
            foreach (var point in poly.Points)
            {
                point.Transform(reserveRatio, verticalMirrorAndReserveRatio,
                    horizontalMirrorAndReserveRatio, horizontalAndVerticalMirrorAndReserveRatio, MovingDistanceX, MovingDistanceY);
            }
        }

        /// <summary>
        /// Builds a fresh copy of every source layer on each call and returns one layer per source
        /// layer, in the same order. Returns null when the matrix is null, and an empty list when
        /// there are no source layers.
        /// </summary>
        private IList<IxtadorLayer> GetTransformedLayers()
        {
            List<IxtadorLayer> bmps = null;

            if (_transformationMatrix != null)
            {
                bmps = new List<IxtadorLayer>();
                IxtadorLayer bmp = null;
                if (_layerList != null)
                {

                    foreach (var curLayer in _layerList)
                    {
                        bmp = Operation.Utils.DuplicateLayer(curLayer);

                        //注意：Clone后，copy仍与cur共享Shapes（即只复制了state，未复制Shapes）
                        IList<IxtadorShape> curShapes = curLayer.Shapes;
                        List<IxtadorShape> newShapes = new List<IxtadorShape>();
                        for (int j = 0; j < curShapes.Count; j += 1)
                        {
                            var curShape = curShapes[j];
                            switch (curShape.ShapeType)
                            {
                                case IxtadorShapeType.Polyline:
                                case IxtadorShapeType.Dot:
                                case IxtadorShapeType.Line:
                                case IxtadorShapeType.Image:
                                    newShapes.Add(curShape.Clone() as IxtadorShape);
                                    break;
                                default:
                                    // Any other shape type is replaced by the pieces the explode
                                    // helper returns in DotsAndPolylines mode, using the tolerance
                                    // current at this read.
                                    newShapes.AddRange(A.SmapiShapeExploderHelper.Explode(curShape, Operation.ExplodeMode.DotsAndPolylines, MaximumSegmentationError));
                                    break;
                            }
                        }
                        // Runs once per layer after all shapes are collected, so exploded pieces
                        // are transformed along with cloned shapes.
                        this.Transform(newShapes);
                        //此时newShapes已是变换后的shapes，同时注意：同一个shape上的pen与brush引用关系，也在Clone深拷贝时被保留了，因此在变换后，自动也得到了相应更新

                        bmp.AddShapes(newShapes);

                        bmps.Add(bmp);
                    }
                }
            }

            return bmps;
        }

        /// <summary>
        /// Copies X, Y and Z one to one and keeps the order, so the closing point stays last.
        /// </summary>
        private IList<Point3D> ConvertPoints(IList<IxtadorPoint> points)
        {
            var result = new List<Point3D>();

            foreach (var point in points)
            {
                var point3D = new Point3D(point.X, point.Y, point.Z);
                result.Add(point3D);
            }
            return result;
        }

        /// <summary>
        /// 根据变换后的图形列表，来计算出最小凸多边形（支持2维图形）
        /// </summary>
        private void CalculateTightBoundary()
        {
            // The outline is computed from the transformed layers, so its points are output
            // coordinates.
            if (_tightBoundaryPoints == null)
            {
                // Taking one snapshot means the layers are built once for this whole pass.
                var layers = LayerList;
                var points = new List<PointF>();
                foreach (var layer in layers)
                {
                    foreach (var curShape in layer.Shapes)
                    {
                        switch (curShape.ShapeType)
                        {
                            case IxtadorShapeType.Polyline:
                                var poly = (IxtadorPolyline)curShape;
                                foreach (var point in poly.Points)
                                {
                                    points.Add(new PointF((float)point.X, (float)point.Y));
                                }
                                break;
                            case IxtadorShapeType.Dot:
                                var dot = (IxtadorDot)curShape;
                                points.Add(new PointF(dot.X, dot.Y));
                                break;
                            case IxtadorShapeType.Line:
                                var line = (IxtadorLine)curShape;
                                points.Add(new PointF((float)line.Start.X, (float)line.Start.Y));
                                points.Add(new PointF((float)line.End.X, (float)line.End.Y));
                                break;
                            // An image adds four corners in order: (x,y), (x+w,y), (x+w,y+h),
                            // (x,y+h), taken from Location, Width and Height.
                            case IxtadorShapeType.Image:
                                var img = (IxtadorImage)curShape;
                                points.Add(new PointF((float)img.Location.X, (float)img.Location.Y));
                                points.Add(new PointF(((float)img.Location.X + (float)img.Width), (float)img.Location.Y));
                                points.Add(new PointF(((float)img.Location.X + (float)img.Width), (float)img.Location.Y + (float)img.Height));
                                points.Add(new PointF(((float)img.Location.X), (float)img.Location.Y + (float)img.Height));
                                break;
                            default:
                                break;
                        }
                    }
                }

                var tightBoundaryPointF = ConvexHull(points);
                _tightBoundaryPoints = new List<IxtadorPoint>();
                // With no hull the cache stays an empty list rather than null, so TightBoundary
                // returns an empty list.
                if (tightBoundaryPointF != null && tightBoundaryPointF.Count > 0)
                {
                    foreach (PointF p in tightBoundaryPointF)
                    {
                        _tightBoundaryPoints.Add(new IxtadorPoint(p.X, p.Y, Utility.FLOAT_PLACE_HOLDER));
                    }
                    // Repeats the first hull point to close the outline, e.g. hull A,B,C becomes
                    // A,B,C,A. Z is filled with Utility.FLOAT_PLACE_HOLDER.
                    _tightBoundaryPoints.Add(new IxtadorPoint(tightBoundaryPointF[0].X, tightBoundaryPointF[0].Y, Utility.FLOAT_PLACE_HOLDER));
                }
            }
        }

        /// <summary>
        /// 使用旋转卡壳算法
        /// </summary>
        /// <returns></returns>
        /// <param name="points">Points.</param>
        private static IList<PointF> ConvexHull(List<PointF> points)
        {
            // Builds the hull with a monotone-chain scan on one list used as a double-ended queue.
            // Points are visited from largest to smallest: one chain grows at the end of the list,
            // the other at the front, and both start from the largest point. The result runs from
            // the smallest point along the front chain to the largest, then back along the end
            // chain, without repeating the start.
            var stack = new List<PointF>();
            if (points != null && points.Count > 0)
            {
                bool is_reserve = true;
                if (is_reserve == true)
                {
                    points = points.UnRepeat();
                }
                //1.按point.x从小到大给点排序，确定下和上 

                points.Sort((point1, point2) =>
                {
                    // Ties on X are ordered by Y, so the order is total and the first and last
                    // points are fixed anchors for both chains.
                    if (point1.X == point2.X)
                        return point1.Y.CompareTo(point2.Y);
                    else
                        return point1.X.CompareTo(point2.X);
                });

                //2 deal down   
                int count_up = 0, count_down = 0;
                // count_up counts the end-side chain and count_down the front-side chain. The
                // first point visited counts toward both but is stored once.
                for (int i = points.Count - 1; i >= 0; i--)
                {
                    var point = points[i];
                    while (count_up >= 2)
                    {
                        var top = stack.PeekLast();
                        // The end chain keeps its top only while the CutProduct value is negative.
                        // Zero or positive pops the top, so collinear points are dropped.
                        if (top.Minus(stack[stack.Count - 2]).CutProduct(point.Minus(top)) < 0)
                        {
                            break;
                        }
                        stack.RemoveAt(stack.Count - 1);
                        count_up -= 1;
                    }
                    stack.PushLast(point);
                    count_up += 1;

                    while (count_down >= 2)
                    {
                        var bottom = stack.PeekFirst();
                        // Mirror of the end chain with the sign reversed: only a positive value
                        // keeps stack[0], and zero pops it as well.
                        if (bottom.Minus(stack[1]).CutProduct(point.Minus(bottom)) > 0)
                        {
                            break;
                        }
                        stack.RemoveAt(0);
                        count_down -= 1;
                    }
                    // On the first pass the point is already in the list from PushLast, so it is
                    // not added at the front, yet count_down still rises to 1.
                    if (count_down > 0)
                    {
                        stack.PushFirst(point);
                    }
                    count_down += 1;
                }
                // The smallest point was pushed at both ends on the last pass, and this removes
                // the end copy. Trace with two points A (smaller X) and B: B gives [B]; A gives
                // [B,A] and then [A,B,A]; the removal leaves [A,B]. With one distinct point the
                // list becomes empty.
                stack.RemoveAt(stack.Count - 1);
            }
            return stack;
        }

        private void Initial(Operation.OperationQueue operationQueue)
        {
            // A null queue leaves Unit at its default and the layers empty.
            if (operationQueue != null)
            {
                Unit = operationQueue.Unit;

                if (operationQueue.OutputLayers == null)
                {
                    // Runs the queue only when it has no output yet; if OutputLayers is still null
                    // afterwards, the fallback below gives an empty list.
                    operationQueue.Perform();
                }
                _layerList = operationQueue.OutputLayers;
            }

            if (_layerList == null)
            {
                _layerList = new List<IxtadorLayer>();
            }
        }

        /// <summary>
        /// 移动图形
        /// </summary>
        /// <param name="dx">沿X方向移动的距离（单位1微米）</param>
        /// <param name="dy">沿Y方向移动的距离（单位1微米）</param>
        public void Move(float dx, float dy)
        {
            // dx and dy are a shift in output coordinates. Translate with no order argument
            // prepends, so a shift (u,v) moves the output by (u*m11 + v*m21, u*m12 + v*m22); the
            // code solves that for (u,v) with the inverse of the 2x2 part. Example: with a uniform
            // scale of 2, div is 4 and dx = 10 gives u = 5, which the scale turns back into 10.
            float m11 = _transformationMatrix.Elements[0];
            float m12 = _transformationMatrix.Elements[1];
            float m21 = _transformationMatrix.Elements[2];
            float m22 = _transformationMatrix.Elements[3];

            var div = m11 * m22 - m21 * m12;
            // A singular 2x2 part (div = 0) has no inverse, so the raw values are prepended
            // unchanged.
            if (div != 0)
            {//1〕先求矩阵的逆矩阵；[a,b;c,d].(-1)=              
                //1/(a*d-c*b)              
                //[d,-b;-c,a]              
                //2〕再用逆矩阵乘结果；[x;y]=[a'd'b'c'e'f']*[u;v]=[a'u+c'v+e';b'u+d'v+f']              

                var dx_div = (m22 * dx - m21 * dy) / div;
                var dy_div = (-m12 * dx + m11 * dy) / div;
                dx = dx_div;
                dy = dy_div;

            }
            _transformationMatrix.Translate(dx, dy);
        }

        /// <summary>
        /// 旋转
        /// </summary>
        /// <param name="angle">角度（以x轴为基准，顺时针为正方向）</param>
        public void Rotate(float angle)
        {
            // Defaults the pivot to the centre of the current transformed bounds.
            Rotate(angle, ReferencePositionType.CenterMiddle);
        }

        /// <summary>
        /// 以referenceStyle为中心点进行旋转
        /// </summary>
        /// <param name="angle"></param>
        /// <param name="referenceStyle"></param>
        public void Rotate(float angle, WelveVex.ScanDevice.Base.ReferencePositionType referenceStyle)
        {

            // The pivot is taken from the layers under the current matrix, so rotation is about
            // where the shapes are drawn now. A null reference point leaves the matrix unchanged.
            var layerList = GetTransformedLayers();

            var referencePoint = layerList.GetReferencePoint(referenceStyle);
            if (referencePoint != null)
            {
                Rotate(angle, new Point3D(referencePoint.X, referencePoint.Y, referencePoint.Z));
            }

        }

        /// <summary>
        /// 旋转角度
        /// </summary>
        /// <param name="angle">角度，以x轴为基准，顺时针为正方向</param>
        /// <param name="referencePoint">旋转中心</param>
        public void Rotate(float angle, Point3D referencePoint)
        {
            // All three steps are appended, as the reference point is in output coordinates.
            _transformationMatrix.Translate(-referencePoint.X, -referencePoint.Y, MatrixOrder.Append);
            // Multiplying by 180/π before Matrix.Rotate, which takes degrees, means angle is
            // treated as radians: π/2 becomes 90.
            _transformationMatrix.Rotate((float)(angle * 180 / Math.PI), MatrixOrder.Append);
            _transformationMatrix.Translate(referencePoint.X, referencePoint.Y, MatrixOrder.Append);

        }

        /// <summary>
        /// 缩放,根据
        /// </summary>
        /// <param name="scaleX"></param>
        /// <param name="scaleY"></param>
        public void Scale(float scaleX, float scaleY)
        {
            // Defaults the pivot to the centre of the current transformed bounds.
            Scale(scaleX, scaleY, ReferencePositionType.CenterMiddle);
        }

        public void Scale(float scaleX, float scaleY, ReferencePositionType referenceStyle)
        {
            // A null reference point leaves the matrix unchanged. Example: scaling by 2 about
            // (10,10) sends (12,10) to (2,0), then (4,0), then (14,10).
            var layerList = GetTransformedLayers();

            var referencePoint = layerList.GetReferencePoint(referenceStyle);
            if (referencePoint != null)
            {
                //1、移动到目标坐标系原点，即:the_matrix.translate(-targetPosition.x, -targetPosition.y);
                _transformationMatrix.Translate(-referencePoint.X, -referencePoint.Y, MatrixOrder.Append);
                //2、相对新原点进行缩放
                _transformationMatrix.Scale(scaleX, scaleY, MatrixOrder.Append);
                //3、还原至正常坐标系，即:the_matrix.translate(targetPosition.x, targetPosition.y);
                _transformationMatrix.Translate(referencePoint.X, referencePoint.Y, MatrixOrder.Append);
            }
        }

        /// <summary>
        /// 根据全局坐标值的大小，来定比例
        /// </summary>
        /// <param name="rectangle"></param>
        /// <param name="maintainAspectRatio">尺寸按指定的长宽等比缩放</param>
        public void Scale(RectangleF rectangle, bool maintainAspectRatio)
        {
            // Fits the current transformed bounds to rectangle. Ratios are target size over
            // current size, and the shapes are then centred on the rectangle's centre. If
            // GetBoundingBox fails, nothing changes.
            IxtadorRectangle globalSize = new IxtadorRectangle();
            // The scale ratios come from the transformed layers, the current matrix result.
            if (Operation.OperationHelper.GetBoundingBox(LayerList, globalSize))
            {
                float scaleWidth = rectangle.Width / (float)globalSize.Width;
                float scaleHeight = rectangle.Height / (float)globalSize.Height;
                // A zero side gives an infinity or NaN from float division, so it takes the other
                // axis's ratio, or 1 when both sides are zero. Example: bounds 0 wide and 5 high
                // into 10x20 give 4 for both ratios.
                if (globalSize.Width == 0) scaleWidth = globalSize.Height == 0 ? 1f : scaleHeight;
                if (globalSize.Height == 0) scaleHeight = globalSize.Width == 0 ? 1f : scaleWidth;
                if (maintainAspectRatio)
                {
                    // The larger ratio wins, so the result covers the rectangle and may overrun it
                    // on one axis. Bounds 10x5 into 20x20 give ratios 2 and 4, so zoom is 4 and
                    // the result is 40x20.
                    float zoom = scaleWidth > scaleHeight ? scaleWidth : scaleHeight;
                    scaleWidth = zoom;
                    scaleHeight = zoom;
                }

                // The scale is appended, so it scales the output coordinates after any existing
                // transform.
                _transformationMatrix.Scale(scaleWidth, scaleHeight, MatrixOrder.Append);

                var point = LayerList.GetReferencePoint(ReferencePositionType.CenterMiddle);
                // A null reference point skips the centring but keeps the scale already appended.
                if (point != null)
                {
                    // The centre offset is measured from the scaled bound centre to the rectangle
                    // centre, and then passed to Move in output units.
                    var distanceX = rectangle.X + rectangle.Width / 2f - point.X;
                    var distanceY = rectangle.Y + rectangle.Height / 2f - point.Y;

                    Move((float)distanceX, (float)distanceY);
                }


            }

        }

        /// <summary>
        /// 调整图形上的全局宽高
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void Resize(float width, float height)
        {
            // Defaults the pivot to the centre of the current transformed bounds.
            Resize(width, height, ReferencePositionType.CenterMiddle);
        }


        /// <summary>
        /// 调整图形上的全局宽高，based on referenceStyle
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="referenceStyle"></param>
        public void Resize(float width, float height, ReferencePositionType referenceStyle)
        {
            // Sets the transformed bounds to width by height with one ratio per axis about
            // referenceStyle. A zero-width or zero-height bound, or a failed GetBoundingBox,
            // leaves the matrix unchanged. Example: bounds 50x20 resized to 100x10 give ratios 2
            // and 0.5.
            IxtadorRectangle globalSize = new IxtadorRectangle();
            if (Operation.OperationHelper.GetBoundingBox(LayerList, globalSize))
            {
                var globalWidth = globalSize.Width;
                var globalHeight = globalSize.Height;
                if (!(globalWidth == 0 || globalHeight == 0))
                {
                    float scaleWidth = (float)(width / globalWidth);
                    float scaleHeight = (float)(height / globalHeight);
                    Scale(scaleWidth, scaleHeight, referenceStyle);
                }
            }
        }




        /// <summary>
        /// 以指定的部件为参考点，平移至指定点处
        /// </summary>
        /// <param name="referenceStyle"></param>
        /// <param name="refPosition"></param>
        public void MoveTo(ReferencePositionType referenceStyle, Point3D refPosition)
        {
            // LayerList is built up to twice here. The move is the difference from the current
            // reference point: current (3,4) to target (10,0) gives Move(7,-4), which Move applies
            // in output coordinates.
            if (LayerList != null)
            {
                var curPosition = LayerList.GetReferencePoint(referenceStyle: referenceStyle);
                if ((curPosition != null) && (refPosition != null))
                {
                    Move(refPosition.X - curPosition.X, refPosition.Y - curPosition.Y);
                }
            }
        }

        public Matrix GetTransformationMatrix()
        {
            // Returns the live instance, so changes made by the caller alter every later LayerList
            // read.
            return _transformationMatrix;
        }


    }
}
