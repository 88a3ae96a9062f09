/*
 * Gives barcode shapes their editing geometry and answers hit tests, bounds and distance queries
 * for them. Moving, rotating and scaling rewrite the barcode's Position, Angle, flip flags and the
 * size fields of its settings object. Most queries go through SetPolyline, which rebuilds a closed
 * four-corner outline from the current settings, Angle and Position on each call, so they follow
 * the latest edits but allocate a new polyline every time. Scale reads the size fields by
 * symbology, maps three corners through the scale and writes new sizes back, so the settings
 * object is the state that Scale and every later query share. ShortestDistanceFromPoint and
 * ClosestPointTo work instead from the generated BarcodeData arrays.
 */
using Ixtador.Framework.Shapes.Manipulator;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Factory;
// The symbologies are the framework's BarcodeType.
using LinearBarcodeType = Ixtador.Framework.Barcode.BarcodeType;

namespace Ixtador.Framework.Shapes.Manipulator
{
    /// <summary>
    /// 정의된 모양을 조작자의 요구에 맞게 조정/수행하기 위해 관리되는 조작자 형식에 대한 정보를 제공합니다. 이 클래스는 <see cref="IShapeManipulator">IShapeManipulator</see> 인터페이스를 구현합니다. 
    /// </summary>    
    public class BarcodeManipulator : IShapeManipulator
    {
        /// <summary>
        /// 생성자 Barcode Manipulator
        /// </summary>
        public BarcodeManipulator() { }

        /// <summary>
        /// 이 조작자를 위한 관리되는 조작자 형식.
        /// </summary>
        public IxtadorManipulatorType ManipulatorType
        {
            get { return IxtadorManipulatorType.Barcode; }
        }

        /// <summary>
        /// Sets the polyline.
        /// </summary>
        /// <param name="barcode">The barcode.</param>
        /// <returns>IxtadorPolyline.</returns>
        private static IxtadorPolyline SetPolyline(IxtadorBarcode barcode)
        {
            // Builds a closed rectangle in the barcode's local frame, with corner 0 at the origin,
            // corner 1 at (w, 0), corner 2 at (w, h) and corner 3 at (0, h), then rotates it and
            // moves it to Position. Each call creates a new polyline, so a caller can keep or drop
            // the result without affecting the barcode.
            IxtadorPolyline poly = ShapeFactory.CreateShape(IxtadorShapeType.Polyline) as IxtadorPolyline;
            float newHeight;
            float newWidth;

            // The x extent comes from Width for DataMatrix, GS1DataMatrix, QRCode and MicroQRCode,
            // but from LineHeight for the PDF417 kinds and the linear fallback; Height is the y
            // extent in every branch. Each cast must match BarcodeType, because a mismatched
            // as-cast yields null and reading a property from it throws.
            if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.DataMatrix)
            {
                newHeight = (barcode.BarcodeSetting as DataMatrixSettings).Height;
                newWidth = (barcode.BarcodeSetting as DataMatrixSettings).Width;
            }
            else if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.GS1DataMatrix)
            {
                // GS1DataMatrix is read through the same DataMatrixSettings type as plain
                // DataMatrix.
                newHeight = (barcode.BarcodeSetting as DataMatrixSettings).Height;
                newWidth = (barcode.BarcodeSetting as DataMatrixSettings).Width;
            }
            else if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.QRCode)
            {
                newHeight = (barcode.BarcodeSetting as QRCodeSettings).Height;
                newWidth = (barcode.BarcodeSetting as QRCodeSettings).Width;
            }
            else if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.MicroQRCode)
            {
                newHeight = (barcode.BarcodeSetting as MicroQRCodeSettings).Height;
                newWidth = (barcode.BarcodeSetting as MicroQRCodeSettings).Width;
            }
            else if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.PDF417)
            {
                newHeight = (barcode.BarcodeSetting as PDF417BarcodeSetting).Height;
                newWidth = (barcode.BarcodeSetting as PDF417BarcodeSetting).LineHeight;
            }
            else if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.MacroPDF417)
            {
                newHeight = (barcode.BarcodeSetting as MacroPDF417BarcodeSetting).Height;
                newWidth = (barcode.BarcodeSetting as MacroPDF417BarcodeSetting).LineHeight;
            }
            else
            {
                // Any type not named above, MaxiCode included, is read as LinearBarcodeSettings.
                newHeight = (barcode.BarcodeSetting as LinearBarcodeSettings).Height;
                newWidth = (barcode.BarcodeSetting as LinearBarcodeSettings).LineHeight;
            }

            // Four points are added at the default position and three of them are moved out by the
            // extents, so point 0 stays at the origin corner. Example: LineHeight 20 and Height 5
            // give corners (0, 0), (20, 0), (20, 5) and (0, 5).
            poly.AddPoint(new IxtadorPoint());
            poly.AddPoint(new IxtadorPoint());
            poly.AddPoint(new IxtadorPoint());
            poly.AddPoint(new IxtadorPoint());
            poly.GetPoint(1).Move(newWidth, 0);
            poly.GetPoint(2).Move(newWidth, newHeight);
            poly.GetPoint(3).Move(0, newHeight);
            poly.Closed = true;

            // Rotation is applied before the move to Position, so it acts on the outline while
            // corner 0 is still at the local origin; the zero check only skips the work for an
            // unrotated barcode.
            if (barcode.Angle != 0)
            {
                poly.Rotate(barcode.Angle);
            }

            // The translation comes last, so corner 0 lands on Position. In the example above,
            // Position (10, 0) makes the corners (10, 0), (30, 0), (30, 5) and (10, 5).
            poly.Move(barcode.Position.X, barcode.Position.Y);

            return poly;
        }

        /// <summary>
        /// Clone을 이용해서 shape 을 복사한 후 반환
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        public IxtadorShape Clone(IxtadorShape shape)
        {
            // Builds a barcode through the factory and fills it from the source with Copy; Copy
            // decides which fields carry over.
            IxtadorBarcode barcode = ShapeFactory.CreateShape(IxtadorShapeType.Barcode) as IxtadorBarcode;
            barcode.Copy(shape);

            return barcode;
        }

        /// <summary>
        /// Move
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        public void Move(IxtadorShape shape, float dx, float dy)
        {
            (shape as IxtadorBarcode).Position.Move(dx, dy);
        }

        /// <summary>
        /// Rotate
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="angle"></param>
        public void Rotate(IxtadorShape shape, float angle)
        {
            // Rotates about the origin (0, 0, 0), so a barcode away from the origin changes its
            // Position as well as its Angle.
            Rotate(shape, angle, new IxtadorPoint(0, 0, 0));
        }

        /// <summary>
        /// Rotate
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="angle"></param>
        /// <param name="refPoint"></param>
        public void Rotate(IxtadorShape shape, float angle, IxtadorPoint refPoint)
        {
            // The angle is accumulated and then wrapped with %, which keeps the sign of the
            // dividend: 350 plus 20 gives 10, while -30 stays -30 rather than becoming 330. Only
            // Position is turned about refPoint; the size fields in the settings are left alone,
            // because the outline is rebuilt from Angle and Position. A shape that is not a
            // barcode makes the cast null and the next line throws.
            IxtadorBarcode barcode = shape as IxtadorBarcode;
            barcode.Angle += angle;
            barcode.Angle = barcode.Angle % 360.0f;
            barcode.Position.Rotate(angle, refPoint);
        }

        /// <summary>
        /// Scale
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="scaleFactor"></param>
        public void Scale(IxtadorShape shape, float scaleFactor)
        {
            // Uniform scaling is about the point (0,0) of a default IxtadorPoint.
            Scale(shape, scaleFactor, scaleFactor, new IxtadorPoint());
        }

        /// <summary>
        /// Scale
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="scaleX"></param>
        /// <param name="scaleY"></param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY)
        {
            // Without a reference point the scale is taken about a default IxtadorPoint.
            Scale(shape, scaleX, scaleY, new IxtadorPoint());
        }

        /// <summary>
        /// Scale
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="scaleX"></param>
        /// <param name="scaleY"></param>
        /// <param name="refPoint"></param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorPoint refPoint)
        {
            // Scaling works by mapping the barcode's frame rather than multiplying sizes directly.
            // Three corners are built, scaled about refPoint, and the new Position, Angle, width
            // and height are read back from where they land, so a rotated barcode under unequal
            // factors gets its new angle and sizes from the scaled corners. MaxiCode barcodes skip
            // the whole body, so scaling leaves them unchanged.
            IxtadorBarcode barcode = shape as IxtadorBarcode;

            if (barcode.BarcodeSetting.BarcodeType != LinearBarcodeType.MaxiCode)
            {
                float newWidth;
                float newHeight;

                // Same extents as SetPolyline: Width for the DataMatrix and QR kinds, LineHeight
                // for PDF417, MacroPDF417 and linear codes.
                if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.DataMatrix || barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.GS1DataMatrix)
                {
                    newHeight = (barcode.BarcodeSetting as DataMatrixSettings).Height;
                    newWidth = (barcode.BarcodeSetting as DataMatrixSettings).Width;
                }
                else if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.QRCode)
                {
                    newHeight = (barcode.BarcodeSetting as QRCodeSettings).Height;
                    newWidth = (barcode.BarcodeSetting as QRCodeSettings).Width;
                }
                else if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.MicroQRCode)
                {
                    newHeight = (barcode.BarcodeSetting as MicroQRCodeSettings).Height;
                    newWidth = (barcode.BarcodeSetting as MicroQRCodeSettings).Width;
                }
                else if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.PDF417)
                {
                    newHeight = (barcode.BarcodeSetting as PDF417BarcodeSetting).Height;
                    newWidth = (barcode.BarcodeSetting as PDF417BarcodeSetting).LineHeight;
                }
                else if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.MacroPDF417)
                {
                    newHeight = (barcode.BarcodeSetting as MacroPDF417BarcodeSetting).Height;
                    newWidth = (barcode.BarcodeSetting as MacroPDF417BarcodeSetting).LineHeight;
                }
                else
                {
                    newHeight = (barcode.BarcodeSetting as LinearBarcodeSettings).Height;
                    newWidth = (barcode.BarcodeSetting as LinearBarcodeSettings).LineHeight;
                }

                // startPoint is the origin corner, newHeightPoint the corner at the end of the x
                // extent and newPoint the far diagonal corner. Each is placed unrotated and then
                // turned by Angle about startPoint, so they sit where corners 0, 1 and 2 of the
                // drawn outline are.
                IxtadorPoint startPoint = barcode.Position.Clone();
                IxtadorPoint newHeightPoint = barcode.Position.Clone();
                newHeightPoint.Move(newWidth, 0);
                newHeightPoint.Rotate(barcode.Angle, startPoint);

                IxtadorPoint newPoint = barcode.Position.Clone();
                newPoint.Move(newWidth, newHeight);
                newPoint.Rotate(barcode.Angle, startPoint);

                // All three corners are scaled about the same refPoint. Example: Position (10, 0),
                // Angle 0, LineHeight 20, Height 5 and factor 2 about (0, 0) move the corners to
                // (20, 0), (60, 0) and (60, 10).
                startPoint.Scale(scaleX, scaleY, refPoint);
                newHeightPoint.Scale(scaleX, scaleY, refPoint);
                newPoint.Scale(scaleX, scaleY, refPoint);

                // The signs of the old extents are recorded before the extents are recomputed,
                // because the new extents are measured as distances and the sign would otherwise
                // be lost.
                bool minusFlagX = false;
                bool minusFlagY = false;
                if (newWidth < 0)
                {
                    minusFlagX = true;
                }

                if (newHeight < 0)
                {
                    minusFlagY = true;
                }

                // The scaled origin corner becomes the new Position.
                barcode.Position = startPoint.Clone();

                // With a negative width, corner 1 lies on the other side of the origin corner, so
                // the two calls swap their points and the angle is measured along the barcode's
                // positive x direction in both cases.
                if (newWidth < 0)
                {
                    barcode.Angle = newHeightPoint.GetAngle(startPoint);
                }
                else
                {
                    barcode.Angle = startPoint.GetAngle(newHeightPoint);
                }

                // The new width is the length of the scaled x edge with the old sign restored; in
                // the example, the distance from (20, 0) to (60, 0) is 40.
                if (minusFlagX)
                {
                    newWidth = -(IxtadorPoint.GetDistanceFromPoints(startPoint, newHeightPoint));
                }
                else
                {
                    newWidth = IxtadorPoint.GetDistanceFromPoints(startPoint, newHeightPoint);
                }

                // The new height is measured from the origin corner to the diagonal corner using
                // the Angle just computed, again with the old sign restored.
                if (minusFlagY)
                {
                    newHeight = -(IxtadorPoint.GetDistanceFromPoints(startPoint, barcode.Angle, newPoint));
                }
                else
                {
                    newHeight = IxtadorPoint.GetDistanceFromPoints(startPoint, barcode.Angle, newPoint);
                }

                // Each branch writes the new sizes back. Width is multiplied by newHeight over the
                // old Height before Height is overwritten, since the ratio has to divide by the
                // old value. Example: old Height 5, new height 10 and Width 30 give Width 60. An
                // old Height of 0 makes the float ratio infinite or NaN.
                if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.DataMatrix || barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.GS1DataMatrix)
                {
                    (barcode.BarcodeSetting as DataMatrixSettings).Width = (barcode.BarcodeSetting as DataMatrixSettings).Width * (newHeight / (barcode.BarcodeSetting as DataMatrixSettings).Height);
                    (barcode.BarcodeSetting as DataMatrixSettings).Height = newHeight;
                }
                else if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.QRCode)
                {
                    // A QR code's Width is read from its generated data, which follows the Height.
                    (barcode.BarcodeSetting as QRCodeSettings).Height = newHeight;
                }
                else if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.MicroQRCode)
                {
                    (barcode.BarcodeSetting as MicroQRCodeSettings).Width = (barcode.BarcodeSetting as MicroQRCodeSettings).Width * (newHeight / (barcode.BarcodeSetting as MicroQRCodeSettings).Height);
                    (barcode.BarcodeSetting as MicroQRCodeSettings).Height = newHeight;
                }
                else if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.PDF417)
                {
                    (barcode.BarcodeSetting as PDF417BarcodeSetting).Width = (barcode.BarcodeSetting as PDF417BarcodeSetting).Width * (newHeight / (barcode.BarcodeSetting as PDF417BarcodeSetting).Height);
                    (barcode.BarcodeSetting as PDF417BarcodeSetting).Height = newHeight;
                    (barcode.BarcodeSetting as PDF417BarcodeSetting).LineHeight = newWidth;
                }
                else if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.MacroPDF417)
                {
                    (barcode.BarcodeSetting as MacroPDF417BarcodeSetting).Width = (barcode.BarcodeSetting as MacroPDF417BarcodeSetting).Width * (newHeight / (barcode.BarcodeSetting as MacroPDF417BarcodeSetting).Height);
                    (barcode.BarcodeSetting as MacroPDF417BarcodeSetting).Height = newHeight;
                    (barcode.BarcodeSetting as MacroPDF417BarcodeSetting).LineHeight = newWidth;
                }
                else
                {
                    // Linear codes also scale TextWidth by the same height ratio and store the new
                    // x extent in LineHeight, which is where SetPolyline reads it.
                    LinearBarcodeSettings linear = barcode.BarcodeSetting as LinearBarcodeSettings;
                    linear.Width = linear.Width * (newHeight / (barcode.BarcodeSetting as LinearBarcodeSettings).Height);
                    linear.TextWidth = linear.TextWidth * (newHeight / (barcode.BarcodeSetting as LinearBarcodeSettings).Height);

                    linear.Height = newHeight;
                    linear.LineHeight = newWidth;
                }

                // 회전된 상태로 마이너스가 있을 경우, 이미가 뒤집힌 상태이기 때문에 그 부분을 플립처리
                if (scaleX < 0 && scaleY < 0)
                {
                    // With both factors negative, both flip flags are toggled; (flag ? 1 : 0) == 0
                    // is true only when the flag was false, so each assignment negates its flag.
                    barcode.FlipHorizontal = (barcode.FlipHorizontal ? 1 : 0) == 0;
                    barcode.FlipVertical = (barcode.FlipVertical ? 1 : 0) == 0;
                }
                else if (scaleX < 0)
                {
                    // With only scaleX negative, Position is shifted and the horizontal flag is
                    // toggled. Y drops by newHeight times cos(Angle) and X grows by newHeight
                    // times sin(Angle), with Math taking Angle in radians. Example: Angle 0 and
                    // newHeight 10 lower Y by 10 and leave X unchanged. Both edits go through the
                    // object returned by Position.
                    float angle = barcode.Angle;

                    IxtadorPoint position = barcode.Position;
                    position.Y = position.Y - (newHeight * (float)System.Math.Cos(angle));

                    IxtadorPoint position2 = barcode.Position;
                    position2.X = position2.X + (newHeight * (float)System.Math.Sin(angle));

                    barcode.FlipHorizontal = (barcode.FlipHorizontal ? 1 : 0) == 0;
                }
                else if (scaleY < 0)
                {
                    // The scaleY-only case makes the same Position shift as the scaleX-only case
                    // and toggles the vertical flag instead.
                    float angle = barcode.Angle;

                    IxtadorPoint position = barcode.Position;
                    position.Y = position.Y - (newHeight * (float)System.Math.Cos(angle));

                    IxtadorPoint position2 = barcode.Position;
                    position2.X = position2.X + (newHeight * (float)System.Math.Sin(angle));

                    barcode.FlipVertical = (barcode.FlipVertical ? 1 : 0) == 0;
                }
            }
        }

        /// <summary>
        /// Scale
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="scaleX"></param>
        /// <param name="scaleY"></param>
        /// <param name="shapeBoundary"></param>
        /// <param name="refPoint"></param>
        public void Scale(IxtadorShape shape, float scaleX, float scaleY, IxtadorRectangle shapeBoundary, IxtadorPoint refPoint)
        {
            // The boundary rectangle is not used; the result depends only on the factors and
            // refPoint.
            Scale(shape, scaleX, scaleY, refPoint);
        }

        /// <summary>
        /// Transform
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <param name="d"></param>
        /// <param name="xShift"></param>
        /// <param name="yShift"></param>
        /// <returns></returns>
        public IxtadorShape Transform(IxtadorShape shape, float a, float b, float c, float d, float xShift, float yShift)
        {
            return null;
        }

        /// <summary>
        /// 도형이 지정된 경계가 포인트를 포함 할 경우 반환
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public bool IsPointOnTheShape(IxtadorShape shape, IxtadorPoint point)
        {
            return true;
        }

        /// <summary>
        /// WhereThePointIs
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public PointLocation WhereThePointIs(IxtadorShape shape, IxtadorPoint point)
        {
            // Hit location is decided on the rebuilt four-corner outline, so it follows the
            // barcode's current size, Angle and Position rather than its individual bars.
            IxtadorPolyline polyline = SetPolyline(shape as IxtadorBarcode);
            return polyline.WhereThePointIs(point);
        }

        /// <summary>
        /// Check if crosses the rectangle.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="rect">The rect.</param>
        /// <returns><c>true</c> if crosses rectangle, <c>false</c> otherwise.</returns>
        public bool CrossesRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            // Crossing is tested on the rebuilt outline; the if/else only passes the polyline's
            // answer through.
            IxtadorPolyline polyline = SetPolyline(shape as IxtadorBarcode);

            if (polyline.CrossesRectangle(rect))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Check if inside rectangle.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="rect">The rect.</param>
        /// <returns><c>true</c> if inside rectangle, <c>false</c> otherwise.</returns>
        public bool InsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            // Containment is judged on the rotated outline from SetPolyline, with the answer
            // passed straight through.
            IxtadorPolyline polyline = SetPolyline(shape as IxtadorBarcode);

            if (polyline.InsideRectangle(rect))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Check if crosses or inside rectangle.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="rect">The rect.</param>
        /// <returns><c>true</c> if crosses or inside rectangle, <c>false</c> otherwise.</returns>
        public bool CrossesOrInsideRectangle(IxtadorShape shape, IxtadorRectangle rect)
        {
            // Uses the same outline as the two tests above and is true when it crosses rect or
            // lies inside it.
            IxtadorPolyline polyline = SetPolyline(shape as IxtadorBarcode);

            if (polyline.CrossesOrInsideRectangle(rect))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the shortest distance from point to shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="point">The point.</param>
        /// <returns>System.Single.</returns>
        public float ShortestDistanceFromPoint(IxtadorShape shape, IxtadorPoint point)
        {
            // Works in squared distances throughout and takes the square root only at the end.
            // distance starts at float.MaxValue, so if no bar or point qualifies the result is the
            // root of that, about 1.8e19, rather than zero.
            IxtadorBarcode barcode = shape as IxtadorBarcode;

            float distance = float.MaxValue;

            float newHeight;
            float newWidth;
            // Width and height are read per symbology as in SetPolyline, but here only their signs
            // matter: both must be positive before any distance is computed.
            if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.DataMatrix)
            {
                newWidth = (barcode.BarcodeSetting as DataMatrixSettings).Width;
                newHeight = (barcode.BarcodeSetting as DataMatrixSettings).Height;
            }
            else if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.GS1DataMatrix)
            {
                newWidth = (barcode.BarcodeSetting as DataMatrixSettings).Width;
                newHeight = (barcode.BarcodeSetting as DataMatrixSettings).Height;
            }
            else if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.QRCode)
            {
                newWidth = (barcode.BarcodeSetting as QRCodeSettings).Width;
                newHeight = (barcode.BarcodeSetting as QRCodeSettings).Height;
            }
            else if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.MicroQRCode)
            {
                newWidth = (barcode.BarcodeSetting as MicroQRCodeSettings).Width;
                newHeight = (barcode.BarcodeSetting as MicroQRCodeSettings).Height;
            }
            else if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.PDF417)
            {
                newWidth = (barcode.BarcodeSetting as PDF417BarcodeSetting).LineHeight;
                newHeight = (barcode.BarcodeSetting as PDF417BarcodeSetting).Height;
            }
            else if (barcode.BarcodeSetting.BarcodeType == LinearBarcodeType.MacroPDF417)
            {
                newWidth = (barcode.BarcodeSetting as MacroPDF417BarcodeSetting).LineHeight;
                newHeight = (barcode.BarcodeSetting as MacroPDF417BarcodeSetting).Height;
            }
            else
            {
                newWidth = (barcode.BarcodeSetting as LinearBarcodeSettings).LineHeight;
                newHeight = (barcode.BarcodeSetting as LinearBarcodeSettings).Height;
            }

            // A barcode with zero or negative height or width skips all geometry and returns the
            // large default distance.
            if (newHeight > 0)
            {
                if (newWidth > 0)
                {
                    // The matrix maps generated bar coordinates into the document. Each flip is
                    // followed by a translation by the extent so the flipped content lands back in
                    // the 0 to extent range, then the rotation and the move to Position follow;
                    // MatrixOrder.Append applies the steps in the order written. Example: with
                    // FlipHorizontal and width 20, local x 5 becomes -5 and then 15.
                    Matrix rotateMatrix = new Matrix();
                    // 좌, 우 뒤집힘
                    if (barcode.FlipHorizontal)
                    {
                        rotateMatrix.Scale(-1F, 1F, MatrixOrder.Append);
                        rotateMatrix.Translate(newWidth, 0, MatrixOrder.Append);
                    }

                    // 상, 하 위치 뒤집힘
                    if (barcode.FlipVertical)
                    {
                        rotateMatrix.Scale(1F, -1F, MatrixOrder.Append);
                        rotateMatrix.Translate(0, newHeight, MatrixOrder.Append);
                    }

                    // Angle is held in radians here and converted to the degrees Matrix.Rotate
                    // expects, using 180 over an approximate pi.
                    rotateMatrix.Rotate(barcode.Angle * 180F / 3.141592F, MatrixOrder.Append);
                    rotateMatrix.Translate(barcode.Position.X, barcode.Position.Y, MatrixOrder.Append);

                    int dataLength;
                    BarcodeData barcodeData = barcode.GetBarcodeData(out dataLength);
                    // BarWidthArray holds flat x, y pairs that the loop below joins into points,
                    // so its length must be even or reading loop + 1 throws.
                    float[] barcodeTargetArray = barcodeData.BarWidthArray();

                    if (barcodeTargetArray != null)
                    {
                        List<PointF> points = new List<PointF>();
                        for (Int32 loop = 0; loop < barcodeTargetArray.Length; loop = loop + 2)
                        {
                            points.Add(new PointF(barcodeTargetArray[loop], barcodeTargetArray[loop + 1]));
                        }

                        PointF[] polyPoints = points.ToArray();
                        // The transform is applied only when there are more than two points; two
                        // or fewer stay in local coordinates.
                        if (points.Count > 2)
                        {
                            rotateMatrix.TransformPoints(polyPoints);
                        }

                        // Each bar takes four consecutive points; the segment starts at point i,
                        // with its x direction taken from point i+1 and its y direction from point
                        // i+2. The last group must hold at least three points or reading i+1 or
                        // i+2 throws.
                        for (Int32 i = 0; i < polyPoints.Length; i = i + 4)
                        {
                            float x1 = polyPoints[i].X;
                            float y1 = polyPoints[i].Y;

                            float width = polyPoints[i + 1].X - x1;
                            float height = polyPoints[i + 2].Y - y1;            //lineData has horizontal line head

                            // This is a projection test. prodDist is the dot product of the
                            // direction with the vector to the point, and only feet landing
                            // strictly inside the segment, 0 < prodDist < lenSqr, count; points
                            // beyond either end are skipped rather than measured to the endpoint.
                            // Example: segment (0, 0) to (10, 0) and point (4, 3) give prodDist
                            // 40, lenSqr 100, foot (4, 0) and squared distance 9.
                            float prodDist = width * (point.X - x1) + height * (point.Y - y1);
                            if (prodDist > 0.0) //point is on the outside of line head
                            {
                                float lenSqr = width * width + height * height;
                                if (lenSqr > prodDist)      //point is on the outside of line tail
                                {
                                    float prod = prodDist / lenSqr;
                                    float calDist = (prod * width + x1 - point.X) * (prod * width + x1 - point.X) + (prod * height + y1 - point.Y) * (prod * height + y1 - point.Y);//distance of projection
                                    if (distance > calDist)
                                    {
                                        distance = calDist;
                                    }
                                }
                            }
                        }
                    }

                    // barcode normal 배열 distance
                    float[] barcodeArray = barcodeData.HeightArray();
                    // HeightArray is joined into points the same way and must also have even
                    // length.
                    List<PointF> barcodePoints = new List<PointF>();
                    for (Int32 loop = 0; loop < barcodeArray.Length; loop = loop + 2)
                    {
                        barcodePoints.Add(new PointF(barcodeArray[loop], barcodeArray[loop + 1]));
                    }

                    PointF[] barcodePolyPoints = barcodePoints.ToArray();
                    if (barcodePoints.Count > 2)
                    {
                        rotateMatrix.TransformPoints(barcodePolyPoints);
                    }

                    // The matrix is disposed once both arrays are transformed; it is not used
                    // after this point.
                    rotateMatrix.Dispose();

					// The branch follows the symbology reported by the generated data, not the one
					// in the settings.
					switch (barcodeData.BarcodeType)
                    {
						case LinearBarcodeType.Code128:
						case LinearBarcodeType.Code128A: case LinearBarcodeType.Code128B: case LinearBarcodeType.Code128C:
							// For the Code128 variants only the first point of each group of four
							// is used, as a candidate nearest point by plain squared point
							// distance.
							for (int loop = 0; loop < barcodePolyPoints.Length; loop = loop + 4)
							{
								float calDist = (point.X - barcodePolyPoints[loop].X) * (point.X - barcodePolyPoints[loop].X) + (point.Y - barcodePolyPoints[loop].Y) * (point.Y - barcodePolyPoints[loop].Y);
								if (distance > calDist)    //point is on the outside of line head
								{
									distance = calDist;
								}
							}
							break;

						case LinearBarcodeType.DataMatrix:
							// DataMatrix also takes the nearest first point of each group of four
							// and then subtracts the cell size from the root. Nearest squared 25
							// and GetRectWidth 2 give 5 minus 2, so distance becomes 9. The
							// subtraction acts on whatever distance holds, including a smaller
							// value already found from the bar-width array. A result under the
							// rect width goes negative, and squaring makes it positive again.
							for (Int32 loop = 0; loop < barcodePolyPoints.Length; loop = loop + 4)
							{
								float calDist = (point.X - barcodePolyPoints[loop].X) * (point.X - barcodePolyPoints[loop].X) + (point.Y - barcodePolyPoints[loop].Y) * (point.Y - barcodePolyPoints[loop].Y);
								if (distance > calDist)    //point is on the outside of line head
								{
									distance = calDist;
								}
							}

							float plusDistance = (float)Math.Sqrt(distance) - barcodeData.GetRectWidth();
							distance = plusDistance * plusDistance;

							break;

						default:
							// Other symbologies take groups of eight points and use the same
							// projection test as above, with the x direction from point loop+2 and
							// the y direction from point loop+4; each group must keep those
							// indices in range.
							for (int loop = 0; loop < barcodePolyPoints.Length; loop = loop + 8)
							{
								float x1 = barcodePolyPoints[loop].X;
								float y1 = barcodePolyPoints[loop].Y;

								float width = barcodePolyPoints[loop + 2].X - x1;
								float height = barcodePolyPoints[loop + 4].Y - y1;

								float prodDist = width * (point.X - x1) + height * (point.Y - y1);
								if (prodDist > 0.0)
								{
									float lenSqr = width * width + height * height;
									if (lenSqr > prodDist)      //point is on the outside of line tail
									{
										float prod = prodDist / lenSqr;
										float calDist = (prod * width + x1 - point.X) * (prod * width + x1 - point.X) + (prod * height + y1 - point.Y) * (prod * height + y1 - point.Y);//distance of projection
										if (distance > calDist)
										{
											distance = calDist;
										}
									}
								}
							}
							break;
					}
                }
            }
            // Converts the smallest squared distance back to a length.
            return (float)Math.Sqrt(distance);
        }

        /// <summary>
        /// 해당 포인트에 가장 가까운 도형 위의 점 반환
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public IxtadorPoint ClosestPointTo(IxtadorShape shape, IxtadorPoint point)
        {
            // Finds the nearest point over the segments in HeightArray, read as four floats per
            // segment (x1, y1, x2, y2). The coordinates are used as stored, without the matrix
            // that ShortestDistanceFromPoint builds. The result is null when GetBarcodeData
            // returns null.
            IxtadorBarcode barcode = shape as IxtadorBarcode;
            IxtadorLine newLine = ShapeFactory.CreateShape(IxtadorShapeType.Line) as IxtadorLine;

            IxtadorPoint resultPoint = null;
            IxtadorPoint shortestPoint = new IxtadorPoint();

            float shortestDistance = float.MaxValue;

            // line head의 distance
            int dataLength;
            BarcodeData barcodeData = barcode.GetBarcodeData(out dataLength);

            if (barcodeData != null)
            {
                resultPoint = new IxtadorPoint();
                float[] barcodeTargetArray = barcodeData.HeightArray();

                for (Int32 loop = 0; loop < barcodeTargetArray.Length; loop = loop + 4)
                {
                    newLine.StartPoint.X = barcodeTargetArray[loop];
                    newLine.StartPoint.Y = barcodeTargetArray[loop + 1];

                    newLine.EndPoint.X = barcodeTargetArray[loop + 2];
                    newLine.EndPoint.Y = barcodeTargetArray[loop + 3];

                    // One line object is reused for every segment; its closest point is measured
                    // and copied into resultPoint with SetValue when it wins.
                    shortestPoint = newLine.ClosestPointTo(point);

                    // The first segment seeds the best distance, and later segments replace it
                    // only when strictly closer, so ties keep the earlier segment. An empty array
                    // leaves resultPoint at its default coordinates.
                    if (loop == 0)
                    {
                        shortestDistance = IxtadorPoint.GetDistanceFromPoints(shortestPoint, point);
                        resultPoint.SetValue(shortestPoint);
                    }
                    else
                    {
                        float currentDistance = IxtadorPoint.GetDistanceFromPoints(shortestPoint, point);
                        if (shortestDistance > currentDistance)
                        {
                            shortestDistance = currentDistance;
                            resultPoint.SetValue(shortestPoint);
                        }
                    }
                }
            }
            return resultPoint;
        }

        /// <summary>
        /// 도형 영역에 고정 된 경계의 최소 X 좌표.
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="minimumX"></param>
        /// <returns></returns>
        public bool BoundaryMinimumX(IxtadorShape shape, ref float minimumX)
        {
            // The outline from SetPolyline has four corners, all of which the loop visits, and the
            // first seeds the minimum. The method returns true in every case.
            float minX = float.MaxValue;
            IxtadorPolyline newpolyline = SetPolyline(shape as IxtadorBarcode);

            for (int loop = 0; loop < newpolyline.PointCount(); loop++)
            {
                if (loop == 0)
                {
                    minX = newpolyline.GetPoint(loop).X;
                }
                else if (minX > newpolyline.GetPoint(loop).X)
                {
                    minX = newpolyline.GetPoint(loop).X;
                }
            }

            minimumX = minX;
            return true;
        }

        /// <summary>
        /// 도형의 경계는 고정 된 영역의 최소 Y 좌표
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="minimumY"></param>
        /// <returns></returns>
        public bool BoundaryMinimumY(IxtadorShape shape, ref float minimumY)
        {
            // Same scan as BoundaryMinimumX, over the Y coordinates of the rotated corners.
            float minY = float.MaxValue;
            IxtadorPolyline newpolyline = SetPolyline(shape as IxtadorBarcode);

            for (int loop = 0; loop < newpolyline.PointCount(); loop++)
            {
                if (loop == 0)
                {
                    minY = newpolyline.GetPoint(loop).Y;
                }
                else if (minY > newpolyline.GetPoint(loop).Y)
                {
                    minY = newpolyline.GetPoint(loop).Y;
                }
            }

            minimumY = minY;
            return true;
        }

        /// <summary>
        /// 형태의 경계는 고정 된 영역의 X 좌표의 최대 값입니다
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="maximumX"></param>
        /// <returns></returns>
        public bool BoundaryMaximumX(IxtadorShape shape, ref float maximumX)
        {
            // Maximum X over the four rotated corners; for an unrotated barcode at (10, 0) with
            // LineHeight 20 this is 30.
            float maxX = float.MinValue;
            IxtadorPolyline newpolyline = SetPolyline(shape as IxtadorBarcode);

            for (int loop = 0; loop < newpolyline.PointCount(); loop++)
            {
                if (loop == 0)
                {
                    maxX = newpolyline.GetPoint(loop).X;
                }
                else if (maxX < newpolyline.GetPoint(loop).X)
                {
                    maxX = newpolyline.GetPoint(loop).X;
                }
            }

            maximumX = maxX;
            return true;
        }

        /// <summary>
        /// 도형의 경계 Y는 고정 된 영역의 좌표의 최대 값입니다
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="maximumY">The maximum y.</param>
        /// <returns>System.Single.</returns>
        public bool BoundaryMaximumY(IxtadorShape shape, ref float maximumY)
        {
            // Maximum Y over the four corners, seeded from corner 0.
            float maxY = float.MinValue;
            IxtadorPolyline newpolyline = SetPolyline(shape as IxtadorBarcode);

            for (int loop = 0; loop < newpolyline.PointCount(); loop++)
            {
                if (loop == 0)
                {
                    maxY = newpolyline.GetPoint(loop).Y;
                }
                else if (maxY < newpolyline.GetPoint(loop).Y)
                {
                    maxY = newpolyline.GetPoint(loop).Y;
                }
            }

            maximumY = maxY;
            return true;
        }

        /// <summary>
        /// 도형 경계의 좌하단 끝 점을 반환합니다 
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="lowerLeftCorner"></param>
        /// <returns></returns>
        public bool BoundaryLowerLeftCorner(IxtadorShape shape, IxtadorPoint lowerLeftCorner)
        {
            // X and Y minima are taken independently, so the result is the lower-left corner of
            // the axis-aligned box around the rotated outline, which need not be one of its
            // corners. It is written into the caller's lowerLeftCorner object.
            IxtadorBarcode barcode = shape as IxtadorBarcode;
            float minX = float.MaxValue;
            float minY = float.MaxValue;

            IxtadorPolyline newpolyline = SetPolyline(barcode);

            for (int loop = 0; loop < newpolyline.PointCount(); loop++)
            {
                if (loop == 0)
                {
                    minX = newpolyline.GetPoint(loop).X;
                    minY = newpolyline.GetPoint(loop).Y;
                }

                if (minY > newpolyline.GetPoint(loop).Y)
                {
                    minY = newpolyline.GetPoint(loop).Y;
                }

                if (minX > newpolyline.GetPoint(loop).X)
                {
                    minX = newpolyline.GetPoint(loop).X;
                }
            }

            lowerLeftCorner.X = minX;
            lowerLeftCorner.Y = minY;

            return true;
        }

        /// <summary>
        /// 도형 상단 우측 끝 점 반환
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="upperRightCorner"></param>
        /// <returns></returns>
        public bool BoundaryUpperRightCorner(IxtadorShape shape, IxtadorPoint upperRightCorner)
        {
            // Like BoundaryLowerLeftCorner but with independent maxima, writing the upper-right
            // corner of the box into the caller's point.
            IxtadorBarcode barcode = shape as IxtadorBarcode;
            float maxX = float.MinValue;
            float maxY = float.MinValue;

            IxtadorPolyline newpolyline = SetPolyline(barcode);

            for (int loop = 0; loop < newpolyline.PointCount(); loop++)
            {
                if (loop == 0)
                {
                    maxY = newpolyline.GetPoint(loop).Y;
                    maxX = newpolyline.GetPoint(loop).X;
                }

                if (maxY < newpolyline.GetPoint(loop).Y)
                {
                    maxY = newpolyline.GetPoint(loop).Y;
                }
                if (maxX < newpolyline.GetPoint(loop).X)
                {
                    maxX = newpolyline.GetPoint(loop).X;
                }
            }

            upperRightCorner.X = maxX;
            upperRightCorner.Y = maxY;

            return true;
        }

        /// <summary>
        /// 도형의 경계 영역을 반환
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="shapeBoundary"></param>
        /// <returns></returns>
        public bool Boundary(IxtadorShape shape, IxtadorRectangle shapeBoundary)
        {
            // One pass gathers all four extremes and writes them into the corners of the caller's
            // rectangle. Example: an unrotated 20 by 5 outline at (10, 0) gives (10, 0) and (30,
            // 5).
            IxtadorBarcode barcode = shape as IxtadorBarcode;
            float minX = float.MaxValue;
            float minY = float.MaxValue;
            float maxX = float.MinValue;
            float maxY = float.MinValue;

            IxtadorPolyline newpolyline = SetPolyline(barcode);

            for (int loop = 0; loop < newpolyline.PointCount(); loop++)
            {
                if (loop == 0)
                {
                    maxY = newpolyline.GetPoint(loop).Y;
                    maxX = newpolyline.GetPoint(loop).X;
                    minX = newpolyline.GetPoint(loop).X;
                    minY = newpolyline.GetPoint(loop).Y;
                }

                if (maxY < newpolyline.GetPoint(loop).Y)
                {
                    maxY = newpolyline.GetPoint(loop).Y;
                }

                if (minY > newpolyline.GetPoint(loop).Y)
                {
                    minY = newpolyline.GetPoint(loop).Y;
                }

                if (maxX < newpolyline.GetPoint(loop).X)
                {
                    maxX = newpolyline.GetPoint(loop).X;
                }

                if (minX > newpolyline.GetPoint(loop).X)
                {
                    minX = newpolyline.GetPoint(loop).X;
                }
            }

            shapeBoundary.LowerLeftCorner.X = minX;
            shapeBoundary.LowerLeftCorner.Y = minY;
            shapeBoundary.TopRightCorner.X = maxX;
            shapeBoundary.TopRightCorner.Y = maxY;

            return true;
        }

        /// <summary>
        /// 도형의 너비는 고정 된 영역을 반환
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public bool BoundaryWidth(IxtadorShape shape, ref float width)
        {
            // Width of the axis-aligned box, maximum X minus minimum X; at an angle this covers
            // the box around the turned outline, not the barcode's own x extent.
            IxtadorBarcode barcode = shape as IxtadorBarcode;
            float minX = float.MaxValue;
            float maxX = float.MinValue;

            IxtadorPolyline newpolyline = SetPolyline(barcode);

            for (int loop = 0; loop < newpolyline.PointCount(); loop++)
            {
                if (loop == 0)
                {
                    maxX = newpolyline.GetPoint(loop).X;
                    minX = newpolyline.GetPoint(loop).X;
                }

                if (maxX < newpolyline.GetPoint(loop).X)
                {
                    maxX = newpolyline.GetPoint(loop).X;
                }

                if (minX > newpolyline.GetPoint(loop).X)
                {
                    minX = newpolyline.GetPoint(loop).X;
                }
            }

            width = maxX - minX;
            return true;
        }

        /// <summary>
        /// 도형의 높이는 고정 된 영역을 반환
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public bool BoundaryHeight(IxtadorShape shape, ref float height)
        {
            // Height of the axis-aligned box, maximum Y minus minimum Y; a negative Height setting
            // still gives a positive value because only the spread of the corners counts.
            IxtadorBarcode barcode = shape as IxtadorBarcode;
            float minY = float.MaxValue;
            float maxY = float.MinValue;

            IxtadorPolyline newpolyline = SetPolyline(barcode);

            for (int loop = 0; loop < newpolyline.PointCount(); loop++)
            {
                if (loop == 0)
                {
                    maxY = newpolyline.GetPoint(loop).Y;
                    minY = newpolyline.GetPoint(loop).Y;
                }

                if (maxY < newpolyline.GetPoint(loop).Y)
                {
                    maxY = newpolyline.GetPoint(loop).Y;
                }

                if (minY > newpolyline.GetPoint(loop).Y)
                {
                    minY = newpolyline.GetPoint(loop).Y;
                }
            }

            height = maxY - minY;
            return true;
        }
    }
}
