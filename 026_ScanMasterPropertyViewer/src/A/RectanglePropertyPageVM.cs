/*
 * Exposes a rectangle's base point, Z level, width, height, angle and winding direction as
 * nullable values for a property page over the selected 2D shapes. Each property hands a per-shape
 * getter or setter to the base class helpers GetFloatPropertyValue, SetFloatPropertyValue,
 * GetBoolPropertyValue or SetBoolPropertyValue, and records the value with SetToStore only after a
 * set reports success. The per-shape helpers cast each shape to IxtadorPolyline, index its
 * vertices 0 to 3, and use IsPolylineClockwise to choose which edges count as width, height and
 * direction. Resizing turns cloned corners into a frame aligned with a baseline edge, shifts the
 * far corners along one axis, turns them back and copies two vertices into the polyline. Every
 * accessor and helper passes the exception and its local state to GC.AddQEntry and rethrows it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ScanMaster.PropertyViewer;
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ThreeDCore;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;

namespace A
{
    /// <summary>
    /// Declares no fields: every value is read from or written to the shapes through the base class
    /// helpers, so nothing here caches geometry.
    /// </summary>
    [DataTemplateView(typeof(RectanglePropertyPage))]
    class RectanglePropertyPageVM : TwoDShapePropertyPageVM
    {
        /// <summary>
        /// Both arguments pass unchanged to the base constructor; this class adds no construction
        /// steps.
        /// </summary>
        public RectanglePropertyPageVM(ObservableCollection<Shape2DViewModel> shape2DViewModels,
            IShape2DPropertyPageService shape2DPropertyPageService)
            : base(shape2DViewModels,
                shape2DPropertyPageService)
        {           
        }

        /// <summary>
        /// Gets or sets the base point's X component of the rectangle.
        /// </summary>
        public float? LocationX
        {
            get
            {
                try
                {
                    // The lambda fixes isXValue to true, so the shared getBasePoint returns X;
                    // LocationY passes false to get Y.
                    return GetFloatPropertyValue(Shape => getBasePoint(Shape, true));
                }
                catch (Exception e)
                {
                    GC.AddQEntry(e, this);
                    // A bare throw rethrows the original exception with its stack trace after
                    // GC.AddQEntry has been given it and this instance; every member below follows
                    // the same pattern.
                    throw;
                }
            }
            set
            {
                try
                {
                    // A null value changes nothing, as does a value that ValidateLocationProperty
                    // rejects; SetToStore runs only when SetFloatPropertyValue also returns true.
                    if(true == value.HasValue)
                    {
                        if (true == ValidateLocationProperty(value.Value))
                        {
                            // The third argument is true here but false for LocationY and Width;
                            // what it changes is decided inside SetFloatPropertyValue.
                            if (true == SetFloatPropertyValue((Shape, BasePointValue) => setBasePoint(Shape, BasePointValue, true), value.Value, true))
                            {
                                SetToStore(() => LocationX, value);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    GC.AddQEntry(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the base point's Y component of the rectangle.
        /// </summary>
        public float? LocationY
        {
            get
            {
                try
                {
                    // Same shared reader as LocationX, with isXValue false so BasePoint.Y is
                    // returned.
                    return GetFloatPropertyValue(Shape => getBasePoint(Shape, false));
                }
                catch (Exception e)
                {
                    GC.AddQEntry(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    if (true == value.HasValue)
                    {
                        if (true == ValidateLocationProperty(value.Value))
                        {
                            if (true == SetFloatPropertyValue((Shape, BasePointValue) => setBasePoint(Shape, BasePointValue, false), value.Value, false))
                            {
                                SetToStore(() => LocationY, value);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    GC.AddQEntry(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the base point's Z component of the rectangle.
        /// </summary>
        public float? LocationZ
        {
            get
            {
                try
                {
                    // Z is read from vertex 0 alone, while setBasePointZ writes the same Z to
                    // every vertex, so after a set both agree.
                    return GetFloatPropertyValue(getBasePointZ);
                }
                catch (Exception e)
                {
                    GC.AddQEntry(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    if (true == value.HasValue)
                    {
                        if (true == ValidateLocationProperty(value.Value))
                        {
                            if (true == SetFloatPropertyValue(setBasePointZ, value.Value, true))
                            {
                                SetToStore(() => LocationZ, value);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    GC.AddQEntry(e, this, value);
                    throw;
                }
            }
        }


        /// <summary>
        /// Gets or sets the width of the rectangle.
        /// </summary>
        public float? Width
        {
            get
            {
                try
                {
                    // Which edge gives the width depends on the winding; see getWidth.
                    return GetFloatPropertyValue(getWidth);
                }
                catch (Exception e)
                {
                    GC.AddQEntry(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    if(true == value.HasValue)
                    {
                        // Width and Height are both checked by ValidateLengthProperty; the
                        // accepted range is whatever that method allows.
                        if (true == ValidateLengthProperty(value.Value))
                        {
                            if (true == SetFloatPropertyValue(setWidth, value.Value, false))
                            {
                                SetToStore(() => Width, value);
                            }
                        }
                    }                    
                }
                catch (Exception e)
                {
                    GC.AddQEntry(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the height of the rectangle.
        /// </summary>
        public float? Height
        {
            get
            {
                try
                {
                    return GetFloatPropertyValue(getHieght);
                }
                catch (Exception e)
                {
                    GC.AddQEntry(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    if (true == value.HasValue)
                    {
                        if (true == ValidateLengthProperty(value.Value))
                        {
                            if (true == SetFloatPropertyValue(setHieght, value.Value, true))
                            {
                                SetToStore(() => Height, value);
                            }
                        }
                    }                    
                }
                catch (Exception e)
                {
                    GC.AddQEntry(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the angle of the rectangle.
        /// </summary>
        public float? Angle
        {
            get
            {
                try
                {
                    return GetFloatPropertyValue(getAngle);
                }
                catch (Exception e)
                {
                    GC.AddQEntry(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    if (true == value.HasValue)
                    {
                        if (true == ValidateAngleProperty(value.Value))
                        {
                            // AngleCalculator turns the shape by the difference between the
                            // requested and current direction, so the value set is an absolute
                            // angle in degrees, not an increment.
                            if (true == SetFloatPropertyValue(AngleCalculator, value.Value, true))
                            {
                                SetToStore(() => Angle, value);
                                // The rotation moves the vertices about the base point, so X and Y
                                // are raised as changed to make bindings re-read them together
                                // with Angle.
                                RaisePropertyChanged(() => LocationX);
                                RaisePropertyChanged(() => LocationY);
                            }

                        }
                    }
                }
                catch (Exception e)
                {
                    GC.AddQEntry(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the clockwise or anticlockwise flag of the rectangle.
        /// </summary>
        public bool? IsClockwise
        {
            get
            {
                try
                {
                    return GetBoolPropertyValue(getRectangleDirection);
                }
                catch (Exception e)
                {
                    GC.AddQEntry(e, this);
                    throw;
                }
            }
            set
            {
                // The locals sit outside the try so the catch can hand them to GC.AddQEntry; the
                // helpers below declare their locals the same way.
                bool? currentValue=default;bool? newValue =default;
                try
                {
                    currentValue = IsClockwise;
                    newValue = value;

                    // A set goes ahead only when the value really changes. Current null and new
                    // false: GetValueOrDefault gives false for both, but HasValue differs, so it
                    // proceeds. Current true and new true skips the set and SetToStore.
                    if (currentValue.GetValueOrDefault() != newValue.GetValueOrDefault() || currentValue.HasValue != newValue.HasValue)
                    {
                        // Unlike the float properties, the nullable value itself is passed on, so
                        // null is not filtered out before SetBoolPropertyValue.
                        if (true == SetBoolPropertyValue(setRectangleDirection, value, true))
                        {
                            SetToStore(() => IsClockwise, value);
                        }
                    }
                }
                catch (Exception e)
                {
                    GC.AddQEntry(e, this, value, currentValue, newValue);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the reference point XY values visibility. Rectangles are not supporting this.
        /// </summary>
        public override bool IsReferencePointXYValuesVisible
        {
            get
            {
                try
                {
                    return false;
                }
                catch (Exception e)
                {
                    GC.AddQEntry(e, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// To set the base point pf the rectangle
        /// </summary>
        /// <param name="shape">Shape object.</param>
        /// <param name="basePointValue">The Base Point value to be set.</param>
        /// <param name="isXValue">Base Point X if true; else Y</param>
        private void setBasePoint(IxtadorShape shape, float basePointValue, bool isXValue)
        {
            IxtadorPolyline polyline=default;float moveOffset=default;
            try
            {
                // The as cast yields null for a shape that isn't an IxtadorPolyline; the next
                // member access then throws NullReferenceException, which is logged and rethrown.
                // Every helper below casts the same way.
                polyline = shape as IxtadorPolyline;
                if (true == isXValue)
                {
                    // The absolute target becomes a relative move: BasePoint.X of 10 and a value
                    // of 25 give moveOffset 15, so Move(15, 0) shifts the shape along X only.
                    moveOffset = basePointValue - polyline.BasePoint.X;
                    polyline.Move(moveOffset, 0.00f);
                }
                else
                {
                    // Same for Y: the offset goes into the second argument and the X shift is
                    // zero.
                    moveOffset = basePointValue - polyline.BasePoint.Y;
                    polyline.Move(0.00f, moveOffset);
                }
            }
            catch (Exception e)
            {
                GC.AddQEntry(e, this, shape, basePointValue,polyline, moveOffset);
                throw;
            }
        }

        /// <summary>
        /// To get base point of the rectangle
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="isXValue"></param>
        /// <returns>Base point of rectangle.</returns>
        float getBasePoint(IxtadorShape shape, bool isXValue)
        {
            try
            {
                if (true == isXValue)
                {
                    // The base point is read directly from the polyline with no winding check,
                    // unlike width, height and angle.
                    return (shape as IxtadorPolyline).BasePoint.X;
                }
                return (shape as IxtadorPolyline).BasePoint.Y;
            }
            catch(Exception e)
            {
                GC.AddQEntry(e, this,shape);
                throw;
            }
        }

        /// <summary>
        /// To set the basepointz
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="value"></param>
        void setBasePointZ(IxtadorShape shape, float value)
        {
            IxtadorPolyline polyline=default;int index=default;
            try
            {
                polyline = shape as IxtadorPolyline;

                // An empty vertex list leaves the loop unrun and nothing changed; index lives
                // outside the loop so the failing position reaches GC.AddQEntry.
                for(index = 0;index < polyline.Vertices.Count;index = index + 1)
                {
                    polyline.Vertices[index].Z = value;
                }
            }
            catch (Exception e)
            {
                GC.AddQEntry(e, this, shape, value,polyline,index);
                throw;
            }
        }

        /// <summary>
        /// To get the base point Z value of the rectangle.
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        float getBasePointZ(IxtadorShape shape)
        {
            try
            {
                // An empty vertex list makes this index throw, which the catch logs and rethrows.
                return (shape as IxtadorPolyline).Vertices[0].Z;
            }
            catch (Exception e)
            {
                GC.AddQEntry(e, this, shape);
                throw;
            }
        }

        /// <summary>
        /// To be set the rectangle breadth
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="value"></param>
        void setWidth(IxtadorShape shape, float value)
        {
            try
            {
                // The double argument rules out this (IxtadorShape, float) overload, so the call
                // goes to the static polyline overload below rather than back to itself.
                setWidth(shape as IxtadorPolyline, (double)value);
            }
            catch (Exception e)
            {
                GC.AddQEntry(e, this, shape, value);
                throw;
            }
        }

        /// <summary>
        /// To get the width of the rectangle
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        float getWidth(IxtadorShape shape)
        {
            IxtadorPolyline polyline=default;float width=default;
            try
            {
                polyline = shape as IxtadorPolyline;
                width = 0.00f;

                // The width lies on edge 0-1 when IsPolylineClockwise is false and on edge 1-2
                // when it is true; setWidth uses the same split, so a value that is set is read
                // back from the edge it changed. With (0,0),(4,0),(4,2),(0,2) in the first branch,
                // the width is 4.
                if(false == IsPolylineClockwise(polyline))
                {
                    width = Math.Abs(polyline.Vertices[0].DistanceTo(polyline.Vertices[1]));                    
                }
                else
                {
                    width = Math.Abs(polyline.Vertices[1].DistanceTo(polyline.Vertices[2]));
                }

                return width;
            }
            catch (Exception e)
            {
                GC.AddQEntry(e, this, shape,polyline,width);
                throw;
            }
        }

        /// <summary>
        /// To set the Height of the rectangle
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="value"></param>
        void setHieght(IxtadorShape shape, float value)
        {
            try
            {
                // As with setWidth, the double argument routes this call to the static overload.
                setHieght(shape as IxtadorPolyline, (double)value);
            }
            catch (Exception e)
            {
                GC.AddQEntry(e, this, shape, value);
                throw;
            }
        }

        /// <summary>
        /// To get the height of the Rectangle
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        float getHieght(IxtadorShape shape)
        {
            IxtadorPolyline polyline=default;float height=default;
            try
            {
                polyline = shape as IxtadorPolyline;
                height = 0.00f;

                // The height lies on edge 0-3 when not clockwise and on edge 2-3 when clockwise,
                // matching the branches of the static setHieght. With (0,0),(4,0),(4,2),(0,2) in
                // the first branch, the height is 2.
                if (false == IsPolylineClockwise(polyline))
                {
                    height = Math.Abs(polyline.Vertices[0].DistanceTo(polyline.Vertices[3]));
                }
                else
                {
                    height = Math.Abs(polyline.Vertices[2].DistanceTo(polyline.Vertices[3]));
                }

                return height;
            }
            catch(Exception e)
            {
                GC.AddQEntry(e, this, shape, polyline,height);
                throw;
            }
        }

        /// <summary>
        /// Calculate and set the Angle between thw Rectangle
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="value"></param>
        void AngleCalculator(IxtadorShape shape, float value)
        {
            IxtadorPolyline polyline=default;double previousAngle=default;float differenceAngle=default;
            try
            {
                polyline = shape as IxtadorPolyline;
                // Degrees to radians: 90 gives π/2 ≈ 1.5708.
                double newAngle = ((double)value * Math.PI) / 180;
                
                previousAngle = 0.0;
                // The same reference edge as getAngle is used, 0→1 or, when clockwise, 3→2, so the
                // difference is measured against the value the property shows.
                if(false == IsPolylineClockwise(polyline))
                {
                    previousAngle = polyline.Vertices[0].DirectionAngleTo(polyline.Vertices[1]);
                }
                else
                {
                    previousAngle = polyline.Vertices[3].DirectionAngleTo(polyline.Vertices[2]);
                }
                // Example: current edge direction 30° (≈0.5236 rad), requested 90° (≈1.5708 rad):
                // differenceAngle ≈ 1.0472 rad, which is 60°. It is passed to Rotate in radians,
                // pivoting on the current base point.
                differenceAngle = (float)(newAngle - previousAngle);
                
                polyline.Rotate(differenceAngle, polyline.BasePoint.ToIxtadorPoint());
            }
            catch (Exception e)
            {
                GC.AddQEntry(e, this, shape,value, polyline, previousAngle, differenceAngle);
                throw;
            }
        }

        /// <summary>
        /// To get the angle of rectangle.
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        float getAngle(IxtadorShape shape)
        {
            IxtadorPolyline polyline = default;float directionAngle=default;
            try
            {
                polyline = shape as IxtadorPolyline;
                directionAngle = 0.00f;

                if(false == IsPolylineClockwise(polyline))
                {
                    // Edge 3→2 is the direction edge in the clockwise case, the same edge
                    // AngleCalculator compares against.
                    directionAngle = polyline.Vertices[0].DirectionAngleTo(polyline.Vertices[1]);
                }
                else
                {
                    directionAngle = polyline.Vertices[3].DirectionAngleTo(polyline.Vertices[2]);
                }

                // Radians to degrees: a direction of π/2 gives 90. The sign and range follow
                // whatever DirectionAngleTo returns.
                return (float)((double)(directionAngle) * 180 / (Math.PI));
            }
            catch (Exception e)
            {
                GC.AddQEntry(e, this, shape, polyline,directionAngle);
                throw;
            }
        }

        /// <summary>
        /// To set thr clockwise or anticlockwise of the rectangle.
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="value"></param>
        void setRectangleDirection(IxtadorShape shape, bool value)
        {
            try
            {
                // SetPolylineClockwise receives null when the shape isn't a polyline.
                SetPolylineClockwise(shape as IxtadorPolyline, value);
            }
            catch (Exception e)
            {
                GC.AddQEntry(e, this, shape, value);
                throw;
            }
        }

        /// <summary>
        /// To get the rectangle is clockwise or anticlocwise.
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        bool getRectangleDirection(IxtadorShape shape)
        {
            try
            {
                // This is the same test that picks the edges in the width, height and angle
                // helpers, so flipping it changes which edges those read.
                return (IsPolylineClockwise(shape as IxtadorPolyline));
            }
            catch (Exception e)
            {
                GC.AddQEntry(e, this, shape);
                throw;
            }
        }

        /// <summary>
        /// To set the height of the Rectangle
        /// </summary>
        /// <param name="polyline"></param>
        /// <param name="height"></param>
        static void setHieght(IxtadorPolyline polyline, double height)
        {
            IxtadorPoint point0=default,point1=default,point2=default,point3=default;float angle0=default,angle1=default;

            try

            {
                // At least four vertices are needed, or the indexing throws and is logged. The
                // corners are taken with Clone, and only the two moved vertices are written back
                // with Copy at the end.
                point0 = polyline.Vertices[0].Clone();
                point1 = polyline.Vertices[1].Clone();
                point2 = polyline.Vertices[2].Clone();
                point3 = polyline.Vertices[3].Clone();

                if (false == IsPolylineClockwise(polyline))
                {
                    // angle0 is the direction of baseline edge 0→1 in radians from Math.Atan2.
                    // Rotating by -angle0 about point0, and later by angle0, takes the points into
                    // a frame aligned with that edge and back, so the height becomes a plain Y
                    // offset.
                    angle0 = (float)Math.Atan2(point1.Y - point0.Y, point1.X - point0.X);

                    point2.Rotate(-angle0, point0);
                    // point1 is rotated only to supply the baseline Y for point2; it is neither
                    // rotated back nor copied, so vertices 0 and 1 keep their positions.
                    point1.Rotate(-angle0, point0);
                    point3.Rotate(-angle0, point0);

                    // Example: (0,0),(4,0),(4,2),(0,2) with height 5: angle0 is 0, point2 becomes
                    // (4,5) and point3 (0,5), and getHieght's 0-3 edge then reads 5.
                    point2.Y = point1.Y + (float)height;
                    point3.Y = point0.Y + (float)height;

                    point2.Rotate(angle0, point0);
                    point3.Rotate(angle0, point0);

                    polyline.Vertices[2].Copy(point2);
                    polyline.Vertices[3].Copy(point3);

                }
                else
                {
                    // In this branch edge 0→3 is the baseline: vertices 0 and 3 stay fixed and
                    // vertices 1 and 2 are moved. point3 is rotated only as the Y reference for
                    // point2.
                    angle1 = (float)Math.Atan2(point3.Y - point0.Y, point3.X - point0.X);

                    point1.Rotate(-angle1, point0);
                    point2.Rotate(-angle1, point0);
                    point3.Rotate(-angle1, point0);

                    // Example: (0,0),(0,2),(4,2),(4,0) with height 5: angle1 is 0, point1 becomes
                    // (0,5) and point2 (4,5), and getHieght's 2-3 edge then reads 5.
                    point1.Y = point0.Y + (float)height;
                    point2.Y = point3.Y + (float)height;

                    point1.Rotate(angle1, point0);
                    point2.Rotate(angle1, point0);

                    polyline.Vertices[1].Copy(point1);
                    polyline.Vertices[2].Copy(point2);
                }
            }
            catch(Exception e)
            {
                // The method is static, so the polyline takes the place of this in the logged
                // context.
                GC.AddQEntry(e, polyline, height, point0, point1, point2, point3, angle0, angle1);
                throw;
            }
        }

        /// <summary>
        /// To set the Width of the rectangle.
        /// </summary>
        /// <param name="polyline"></param>
        /// <param name="width"></param>
        static void setWidth(IxtadorPolyline polyline, double width)
        {
            IxtadorPoint point0=default,point1=default,point2=default,point3=default;
            float angle0=default,angle1=default;

            try
            {
                point0 = polyline.Vertices[0].Clone();
                point1 = polyline.Vertices[1].Clone();
                point2 = polyline.Vertices[2].Clone();
                point3 = polyline.Vertices[3].Clone();

                if (false == IsPolylineClockwise(polyline))
                {
                    // This mirrors setHieght: baseline 0→1 with vertices 0 and 3 fixed, point3
                    // rotated only as the X reference, and vertices 1 and 2 moved along the
                    // rotated X axis.
                    angle0 = (float)Math.Atan2(point1.Y - point0.Y, point1.X - point0.X);

                    point1.Rotate(-angle0, point0);
                    point2.Rotate(-angle0, point0);
                    point3.Rotate(-angle0, point0);

                    // Example: (0,0),(4,0),(4,2),(0,2) with width 6: angle0 is 0, point1 becomes
                    // (6,0) and point2 (6,2), and getWidth's 0-1 edge then reads 6.
                    point1.X = point0.X + (float)width;
                    point2.X = point3.X + (float)width;

                    point1.Rotate(angle0, point0);
                    point2.Rotate(angle0, point0);
                    
                    polyline.Vertices[1].Copy(point1);
                    polyline.Vertices[2].Copy(point2);

                }
                else
                {
                    // In the clockwise branch edge 0→3 is the baseline: vertices 0 and 1 stay
                    // fixed, and 2 and 3 are moved along it. point1 is rotated only as the X
                    // reference for point2.
                    angle1 = (float)Math.Atan2(point3.Y - point0.Y, point3.X - point0.X);

                    point2.Rotate(-angle1, point0);
                    point1.Rotate(-angle1, point0);
                    point3.Rotate(-angle1, point0);

                    // Example: (0,0),(0,2),(4,2),(4,0) with width 6: angle1 is 0, point2 becomes
                    // (6,2) and point3 (6,0), and getWidth's 1-2 edge then reads 6.
                    point2.X = point1.X + (float)width;
                    point3.X = point0.X + (float)width;

                    point2.Rotate(angle1, point0);
                    point3.Rotate(angle1, point0);

                    polyline.Vertices[2].Copy(point2);
                    polyline.Vertices[3].Copy(point3);
                }
            }
            catch(Exception e)
            {
                // As in setHieght, the static method logs the polyline, the requested width, the
                // working corners and both angles.
                GC.AddQEntry(e, polyline, width, point0, point1, point2, point3, angle0, angle1);
                throw;
            }
        }
    }
}
