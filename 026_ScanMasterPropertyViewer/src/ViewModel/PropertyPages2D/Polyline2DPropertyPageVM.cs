using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows.Controls;
using ScanMaster.PropertyViewer;
using ScanMasterDesigner.Framework;
namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// Page for one or more selected polylines: Closed and Elevation work across a multiple
    /// selection, but the per-vertex list is built only when exactly one polyline is selected.
    /// </summary>
    [DataTemplateView(typeof(PolylinePropertyPage))]
    class Polyline2DPropertyPageVM : TwoDShapePropertyPageVM
    {
        // Passes a caught exception and the caller's values to the part's error reporter (the caller rethrows).
        private static void Catch(Exception exc, params object[] values) { A.ZWK.A(exc, values); }

        private const int Zero = 0;
        private const int One = 1;
        // Above this many vertices the rows are not shown: the limit the page's message (VPK's
        // PolylineProperty_NumberOfVerticesTooMuch) names.
        private const int MaxLimitOfVerticesCountToShow = 600;

        #region Initialization
        /// <summary>
        /// Initializes a new instance of the <see cref="Polyline2DPropertyPageVM"/> class.
        /// </summary>
        /// <param name="shapeList">The shape list.</param>
        /// <param name="shape2DPropertyPageService">The shape2 D property page service.</param>
        public Polyline2DPropertyPageVM(ObservableCollection<Shape2DViewModel> shapeList, IShape2DPropertyPageService shape2DPropertyPageService)
            : base(shapeList, shape2DPropertyPageService)
        {
            // Default text for the hidden-vertex state; Vertices swaps it for the
            // too-many-vertices text when that limit is hit.
            PolylineVerticesVisibleMessage = global::A.VPK.PolylineProperty_VerticeInformationAreHidden;
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Polyline2DPropertyPageVM"/> is closed.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if closed; otherwise, <c>false</c>.
        /// </value>
        public bool? Closed
        {
            get
            {
                try
                {
                    return GetBoolPropertyValue(GetClosed);
                }
                catch (Exception exc)
                {
                    Catch(exc);
                    throw;
                }
            }
            set
            {
                try
                {
                    // The store is updated and dependants refreshed only when the base helper
                    // reports that the value was applied, so a rejected edit leaves the page
                    // unchanged.
                    if (SetBoolPropertyValue(
                        SetClosed,
                        value,
                        Default.Default.IsMultipleSelection))
                    {
                        SetToStore(() => Closed, value);
                        // Closing or opening the polyline changes the last vertex's segment
                        // length, so the vertex rows must be rebuilt.
                        RaisePropertyChanged(() => Vertices);
                        UpdateReferencePositionUI();
                    }
                }
                catch (Exception exc)
                {
                    Catch(exc, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [can show properties].
        /// </summary>
        /// <value><c>true</c> if [can show properties]; otherwise, <c>false</c>.</value>
        public bool CanShowProperties
        {
            get
            {
                try
                {
                    return GetFromStore(() => CanShowProperties);
                }
                catch (Exception exc)
                {
                    Catch(exc);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => CanShowProperties, value);
                }
                catch (Exception exc)
                {
                    Catch(exc, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the vertices.
        /// </summary>
        /// <value>The vertices.</value>
        public List<Polyline2DVertex2DPropertyPageVM> Vertices
        {
            // Builds a new list of row view models on every read, so bindings must not hold on to
            // old rows: after a rebuild they no longer receive updates. Setting CanShowProperties
            // here is a side effect of reading, and the view relies on it.
            get
            {
                List<Polyline2DVertex2DPropertyPageVM> items = null;
                IxtadorPolyline ixtadorPolyline = null;
                int count = 0;
                var index = 0;
                IxtadorPoint ixtadorPoint = null;
                float segLength = 0;

                try
                {
                    items = new List<Polyline2DVertex2DPropertyPageVM>();

                    // Reset on every read so that a later single selection shows the vertices
                    // again after a multiple selection or an oversized polyline hid them.
                    CanShowProperties = true;

                    if (ShapeList.Count > Zero)
                    {
                        if (ShapeList.Count > One)
                        {
                            // With several shapes selected the rows are hidden, and the list stays
                            // empty. The message is left as it was, so it still shows the
                            // hidden-information text set in the constructor, or whatever text an
                            // earlier read left.
                            CanShowProperties = false;
                        }

                        if (CanShowProperties == true)
                        {
                            // A direct cast that throws if the single selected shape is not a
                            // IxtadorPolyline; this page assumes the selection holds only polylines.
                            ixtadorPolyline = (IxtadorPolyline)ShapeList[Zero].Shape;

                            // Above the limit no rows are built at all, which keeps the grid from
                            // creating one view model per vertex for very large polylines.
                            if (ixtadorPolyline.Vertices.Count > MaxLimitOfVerticesCountToShow)

                            {
                                CanShowProperties = false;
                                // After this text is set, nothing in this class resets it to the
                                // default message, even when a later read builds the rows again.
                                PolylineVerticesVisibleMessage = global::A.VPK.PolylineProperty_NumberOfVerticesTooMuch;
                            }
                            else
                            {
                                count = ixtadorPolyline.Vertices.Count;

                                for (index = 0; index < count; index++)
                                {
                                    ixtadorPoint = ixtadorPolyline.Vertices[index];

                                    segLength = GetSegmentLength(ixtadorPolyline, index, count);

                                    items.Add(new Polyline2DVertex2DPropertyPageVM
                                    {
                                        Model2DServices = Shape2DPropertyPageService,
                                        UpdateShapePropertyPageVM = RaisePropertyChanged,
                                        Shape = ixtadorPolyline,
                                        ParentShape = ShapeList[Zero].ParentShape,
                                        RealPoint = ixtadorPoint,
                                        PointIndex = index,
                                        SegmentLength = segLength
                                    });

                                }
                            }
                        }
                    }

                    return items;
                }
                catch (Exception exc)
                {
                    Catch(exc, items, ixtadorPolyline, count, index, ixtadorPoint, segLength);
                    throw;
                }
            }
        }

        public string PolylineVerticesVisibleMessage
        {
            get
            {
                try
                {
                    return GetFromStore(() => PolylineVerticesVisibleMessage);
                }
                catch (Exception exc)
                {
                    Catch(exc);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => PolylineVerticesVisibleMessage, value);
                }
                catch (Exception exc)
                {
                    Catch(exc, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets a value indicating whether this instance is auto scroll need.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is auto scroll need; otherwise, <c>false</c>.
        /// </value>
        public override ScrollBarVisibility IsAutoScrollNeed
        {
            get
            {
                try
                {
                    return ScrollBarVisibility.Auto;
                }
                catch (Exception exc)
                {
                    Catch(exc);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the elevation value.
        /// </summary>
        /// <value>The elevation.</value>
        public float? Elevation
        {
            get
            {
                try
                {
                    // The base helper combines the per-shape results of GetElevation; a polyline
                    // whose vertices differ in Z gives null.
                    return GetNullableFloatPropertyValue(GetElevation);
                }
                catch (Exception exc)
                {
                    Catch(exc);
                    throw;
                }
            }
            set
            {
                try
                {
                    // A null value, meaning mixed or cleared, is ignored rather than written, so
                    // clearing the field never changes the shape.
                    if (value.HasValue)
                    {
                        if (ValidateLocationProperty(value.Value))
                        {
                            // Writes the same Z to every vertex of every selected polyline; the
                            // old per-vertex heights are not kept.
                            if (SetFloatPropertyValue(ModifyEachPointsOfPolylineZValues, value.Value, Default.Default.IsMultipleSelection))
                            {

                                SetToStore(() => Elevation, value);
                                // Z is shown in each row, so the rows are rebuilt after the
                                // heights change.
                                RaisePropertyChanged(() => Vertices);
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    Catch(exc, value);
                    throw;
                }
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Gets the status of closed property..
        /// </summary>
        /// <param name="shape">The shape...</param>
        /// <returns></returns>
        private bool GetClosed(IxtadorShape shape)
        {
            try
            {
                // Throws NullReferenceException if the shape is not a IxtadorPolyline, because the
                // "as" cast yields null.
                return (shape as IxtadorPolyline).Closed;
            }
            catch (Exception exc)
            {
                Catch(exc, shape);
                throw;
            }
        }

        /// <summary>
        /// Sets the closed property status of a shape...
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="closed">if set to <c>true</c> [closed].</param>
        private void SetClosed(IxtadorShape shape, bool closed)
        {
            try
            {
                (shape as IxtadorPolyline).Closed = closed;
            }
            catch (Exception exc)
            {
                Catch(exc, shape, closed);
                throw;
            }

        }
        /// <summary>
        /// Gets the length of the segment.Note that  endIndex/pointCount actual IxtadorPolyline Vertex point index count..
        /// </summary>
        /// <param name="aPolyline">The polyline.</param>
        /// <param name="aPointIndex">Index of the start.</param>
        /// <param name="aPointCount">The capacity.</param>
        /// <returns></returns>
        private float GetSegmentLength(IxtadorPolyline aPolyline, int aPointIndex, int aPointCount)
        {
            // Kept outside the try block so the catch can report the end index that was being
            // used.
            int index = default(int);
            try
            {
                int endIndex;

                if (aPolyline.Closed == false)
                {
                    // For an open polyline the last vertex pairs with itself, so its segment
                    // length is 0. Example with 4 points: index 3 gives end index 3, so the length
                    // is 0.
                    endIndex = aPointIndex == aPointCount - One ? aPointIndex : aPointIndex + One;
                }
                else
                {
                    // For a closed polyline the last vertex pairs with index 0.
                    // Example with 4 points: index 3 gives end index 0. With a single vertex the
                    // vertex pairs with itself, so the length is 0.
                    endIndex = aPointIndex == aPointCount - One ? Zero : aPointIndex + One;
                }
                index = endIndex;

                // Distance between the two vertices. For example, (0,0) to (3,4) gives 5.
                return aPolyline.Vertices[aPointIndex].DistanceTo(aPolyline.Vertices[endIndex]);
            }
            catch (Exception exc)
            {
                Catch(exc, aPolyline, aPointIndex, aPointCount,index);
                throw;
            }
        }


        /// <summary>
        /// Raises the property changed.
        /// </summary>
        private void RaisePropertyChanged()
        {
            try
            {
                RaisePropertyChanged(() => Vertices);
                RaisePropertyChanged(() => Closed);
                RaisePropertyChanged(() => Elevation);

                UpdateReferencePositionUI();
            }
            catch (Exception exc)
            {
                Catch(exc);
                throw;
            }
        }

        /// <summary>
        /// Gets the z value shared by all points of the polyline, or null if the points differ.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <returns></returns>
        private float? GetElevation(IxtadorShape shape)
        {
            IxtadorPolyline ixtadorPolyline = default;
            float? elevation = default;
            float zValue = default;
            int index = default;
            try
            {
                ixtadorPolyline = shape as IxtadorPolyline;
                // An empty polyline reports an elevation of 0, not null.
                elevation = 0;
                zValue = 0;

                if (ixtadorPolyline.Vertices.Count > Zero)
                {
                    zValue = ixtadorPolyline.Vertices[Zero].Z;

                    for (index = 0; index < ixtadorPolyline.Vertices.Count; index++)
                    {
                        // The first Z that differs makes the result null. Floats are compared
                        // exactly, so 1.0 and 1.0000001 count as different.
                        if (zValue != ixtadorPolyline.Vertices[index].Z)
                        {
                            elevation = null;
                            break;
                        }
                        elevation = zValue;
                    }
                }

                return elevation;
            }
            catch (Exception exc)
            {
                Catch(exc, shape, ixtadorPolyline, elevation, zValue, index);
                throw;
            }
        }

        /// <summary>
        ///  Modify/Edit  Polyline z values,if need...
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="zValue">The z value.</param>
        private void ModifyEachPointsOfPolylineZValues(IxtadorShape shape, float zValue)
        {
            IxtadorPolyline ixtadorPolyline = default;
            int index = default;
            try
            {
                ixtadorPolyline = (IxtadorPolyline)shape;

                for (index = 0; index < ixtadorPolyline.Vertices.Count; index++)
                {
                    // Modify/Edit z values,if need.
                    ixtadorPolyline.Vertices[index].Z = zValue;
                }
            }
            catch (Exception exc)
            {
                Catch(exc, shape, zValue, ixtadorPolyline,index);
                throw;
            }
        }

        #endregion

        #region TwoDShapePropertyPageVM Members

        /// <summary>
        /// Respond the reference position change...
        /// </summary>
        protected override void UpdatePropertyPageUIAccoringToReferencePositionChange()
        {
            // Called when the reference position changes; the rows are rebuilt because they hold
            // coordinates.
            try
            {
                RaisePropertyChanged(() => Vertices);
            }
            catch (Exception exc)
            {
                Catch(exc);
                throw;
            }
        }
        #endregion
    }
}
