using System;
using Ixtador.Framework.Factory;
using System.Drawing.Drawing2D;

namespace Ixtador.Framework.Shapes.Manipulator
{
    /// <summary>
    /// 決定寫入 port 圖形如何可以被操控
    /// </summary>
    public sealed class WritePortManipulator : IShapeManipulator
    {
        /// <summary>
        /// 建構式
        /// </summary>
        public WritePortManipulator()
        {
        }

        #region IShapeManipulator 成員
        /// <summary>
        /// 表示操控器類別
        /// </summary>
        public IxtadorManipulatorType ManipulatorType
        {
            get { return IxtadorManipulatorType.WritePort; }
        }
        /// <summary>
        /// 複製這個port
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <returns>一個port</returns>
        public IxtadorShape Clone(IxtadorShape shape)
        {
            // Creates a WritePort instance and copies the source's values into it; the
            // clone is a separate object.
            IxtadorShape retShape = ShapeFactory.CreateShape(IxtadorShapeType.WritePort);
            retShape.Copy(shape);
            return retShape;
        }
        /// <summary>
        /// 移動port
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="dx">平移量x</param>
        /// <param name="dy">平移量y</param>
        public void Move(IxtadorShape shape, float dx, float dy)
        {
            // Each method casts to IxtadorWritePort: any other shape type throws
            // InvalidCastException, and null throws on member access.
            IxtadorWritePort port = (IxtadorWritePort)shape;
            // The port is handled as one point, so a move only shifts the centre.
            port.CenterX += dx;
            port.CenterY += dy;
        }
        /// <summary>
        /// 旋轉
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="angle">旋轉角度</param>
        public void Rotate(IxtadorShape shape, float angle)
        {
            // The angle is in radians, as passed to Math.Sin and Math.Cos.
            IxtadorWritePort port = (IxtadorWritePort)shape;
            // rotation around the origin
            double x = port.CenterX;
            // Both old coordinates are saved first, because the new Y depends on the old X.
            double y = port.CenterY;
            // The calculation is done in double and narrowed to float only on assignment.
            port.CenterX = (float)(x * Math.Cos(angle) - y * Math.Sin(angle));
            port.CenterY = (float)(y * Math.Cos(angle) + x * Math.Sin(angle));
        }
        /// <summary>
        /// 旋轉
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="angle">旋轉角度</param>
        /// <param name="refPoint">參考點</param>
        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            // Rotates about refPoint and changes the passed shape in place.
            IxtadorWritePort port = (IxtadorWritePort)shape;

            float sintheta = (float)Math.Sin(angle);
            float costheta = (float)Math.Cos(angle);
            // The old centre is kept because CenterX is replaced before CenterY is computed.
            float tmpX = port.CenterX;
            float tmpY = port.CenterY;
            // Example: centre (2,0), refPoint (1,0), angle π/2 gives X = 1.
            port.CenterX = tmpX * costheta - tmpY * sintheta + refPoint.X * (1 - costheta) + refPoint.Y * sintheta;
            // The same example gives Y = 2 - 1 = 1, so the result is (1,1).
            port.CenterY = tmpY * costheta + tmpX * sintheta + refPoint.Y * (1 - costheta) - refPoint.X * sintheta;
        }
        /// <summary>
        /// 圖形縮放
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="scaleFactor">縮放比例</param>
        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            IxtadorWritePort port = (IxtadorWritePort)shape;
            // Scales about the origin, so the centre moves unless it sits at the origin; a factor
            // of 0 sends it to the origin.
            port.CenterX *= scaleFactor;
            port.CenterY *= scaleFactor;
        }
        /// <summary>
        /// 圖形在 x 軸和 y 軸的縮放
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="scaleX">圖形在 x 軸的縮放</param>
        /// <param name="scaleY">圖形在 y 軸的縮放</param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            IxtadorWritePort port = (IxtadorWritePort)shape;
            port.CenterX *= scaleX;
            port.CenterY *= scaleY;
        }
        /// <summary>
        /// 縮放
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="scaleX">圖形在 x 軸的縮放</param>
        /// <param name="scaleY">圖形在 y 軸的縮放</param>
        /// <param name="refPoint">參考點</param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            IxtadorWritePort port = (IxtadorWritePort)shape;
            // Relative to refPoint. Example: centre (4,6), refPoint (2,2), scaleX 2, scaleY 0.5
            // gives (6,4).
            port.CenterX = (port.CenterX - refPoint.X) * scaleX + refPoint.X;
            port.CenterY = (port.CenterY - refPoint.Y) * scaleY + refPoint.Y;
        }
        /// <summary>
        /// 縮放圖形
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="scaleX">圖形在 x 軸的縮放</param>
        /// <param name="scaleY">圖形在 y 軸的縮放</param>
        /// <param name="shapeBoundary">圖形的邊界</param>
        /// <param name="refPoint">參考點</param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            // The boundary argument is not used, since a point has no extent to fit into it.
            Scale(shape, scaleX, scaleY, refPoint);
        }
        /// <summary>
        /// 縮放圖形
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="a">應用於 2D 向量的線性變換矩陣中的 (0, 0) 項</param>
        /// <param name="b">應用於 2D 向量的線性變換矩陣中的 (0, 1) 項</param>
        /// <param name="c">應用於 2D 向量的線性變換矩陣中的 (1, 0) 項</param>
        /// <param name="d">應用於 2D 向量的線性變換矩陣中的 (1, 1) 項</param>
        /// <param name="xShift">x向量平移量</param>
        /// <param name="yShift">y向量平移量</param>
        /// <returns>返回一個圖形</returns>
        public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
        {
            IxtadorWritePort orignPort = (IxtadorWritePort)shape;
            // Works on a clone: the returned shape is transformed and the original keeps its
            // centre.
            IxtadorWritePort retPort = (IxtadorWritePort)orignPort.Clone();
            float cx = orignPort.CenterX;
            float cy = orignPort.CenterY;
            // Example: a=0, b=-1, c=1, d=0, shift (10,0) and centre (3,4) give X = 6.
            retPort.CenterX = cx * a + cy * b + xShift;
            // The same example gives Y = 3, so the new centre is (6,3).
            retPort.CenterY = cx * c + cy * d + yShift;
            return retPort;
        }
        /// <summary>
        /// 判斷點是否為圖形上之點
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="point">點</param>
        /// <returns>判斷此點是否為圖形上之點</returns>
        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorWritePort port = (IxtadorWritePort)shape;
            // True only where the point equals the centre under EqualXY's tolerance rule.
            return point.EqualXY(port.CenterX, port.CenterY);
        }
        /// <summary>
        /// 判斷某點是否落在圖形某側
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="point">點</param>
        /// <returns>返回點落在圖形的的哪一側列舉值</returns>
        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            // The same PointLocation value is returned for every input.
            return PointLocation.Outside;
        }
        /// <summary>
        /// 判斷圖形是否有與矩形相交
        /// 判斷圖形的外接矩形與矩形的外接矩形是否有相交
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="rect">矩形</param>
        /// <returns>返回布林值：true表示相交，false表示不相交</returns>
        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            // Returns false for every input.
            return false;
        }
        /// <summary>
        /// 判斷圖形是否在矩形内部
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="rect">矩形</param>
        /// <returns>返回布林值：true表示“完全”在“矩形內”，false表示不知道是哪個方向</returns>
        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorWritePort port = (IxtadorWritePort)shape;
            // Decided by the centre alone, using FullyContainThePoint.
            return rect.FullyContainThePoint(port.CenterX, port.CenterY);
        }
        /// <summary>
        /// 判斷圖形是否在矩形内部
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="rect">矩形</param>
        /// <returns>返回布林值：true表示物件是在指定矩形範圍內或相交，false表示物件是在指定矩形範圍外</returns>
        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            IxtadorWritePort port = (IxtadorWritePort)shape;
            // The same test as InsideRectangle, since a point cannot partly cross a rectangle.
            return rect.FullyContainThePoint(port.CenterX, port.CenterY);
        }
        /// <summary>
        /// 判斷點到圖形的最短距離
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="point">點</param>
        /// <returns>返回某點到圖形的最短距離</returns>
        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorWritePort port = (IxtadorWritePort)shape;
            // The distance is measured to the centre.
            return point.Distance(port.CenterX, port.CenterY);
        }
        /// <summary>
        /// 判斷矩形某頂點座標最接近圖形上那一個點
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="point">點</param>
        /// <returns>返回點物件</returns>
        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            IxtadorWritePort port = (IxtadorWritePort)shape;
            // Every query gets the centre back as a new point object.
            return new IxtadorPoint(port.CenterX, port.CenterY);
        }
        /// <summary>
        /// 圖形邊界最小的 x 座標
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="minimumX">返回圖形邊界最小的 x 座標</param>
        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            IxtadorWritePort port = (IxtadorWritePort)shape;
            // All boundary extremes equal the centre coordinate, and each query returns true.
            minimumX = port.CenterX;
            return true;
        }
        /// <summary>
        /// 圖形邊界最小的 y 座標
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="minimumY">返回圖形邊界最小的 y 座標</param>
        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            IxtadorWritePort port = (IxtadorWritePort)shape;
            minimumY = port.CenterY;
            return true;
        }
        /// <summary>
        /// 圖形邊界最大的 x 座標
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="maximumX">返回圖形邊界最大的 x 座標</param>
        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            IxtadorWritePort port = (IxtadorWritePort)shape;
            maximumX = port.CenterX;
            return true;
        }
        /// <summary>
        /// 圖形邊界最大的 y 座標
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="maximumY">返回圖形邊界最大的 y 座標</param>
        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            IxtadorWritePort port = (IxtadorWritePort)shape;
            maximumY = port.CenterY;
            return true;
        }
        /// <summary>
        /// 改變圖形左下角頂點的座標
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="lowerLeftCorner">左下角頂點</param>
        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            IxtadorWritePort port = (IxtadorWritePort)shape;
            // The given corner is updated with the centre.
            lowerLeftCorner.Set(port.CenterX, port.CenterY);
            return true;
        }
        /// <summary>
        /// 改變圖形右上角頂點的座標
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="upperRightCorner">右上角頂點</param>
        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            IxtadorWritePort port = (IxtadorWritePort)shape;
            upperRightCorner.Set(port.CenterX, port.CenterY);
            return true;
        }
        /// <summary>
        /// 圖形邊界
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="shapeBoundary">矩形</param>
        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            // Both corners are updated with the same centre, so this shape alone gives a zero-size
            // boundary.
            IxtadorWritePort port = (IxtadorWritePort)shape;
            //Minimum(左下角點 lower left corner)
            shapeBoundary.LLPoint.Set(port.CenterX, port.CenterY);
            //Maximum(右上角點 upper right corner)
            shapeBoundary.URPoint.Set(port.CenterX, port.CenterY);
            return true;
        }
        /// <summary>
        /// 圖形寬度
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="width">返回圖形寬度</param>
        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            // Width and height are always 0 for a point.
            width = 0;
            return true;
        }
        /// <summary>
        /// 圖形高度
        /// </summary>
        /// <param name="shape">圖形物件</param>
        /// <param name="height">返回圖形高度</param>
        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            height = 0;
            return true;
        }
        #endregion
    }
}
