/*
 * Backs one row of the vertex grid. The polyline page creates it with the parameterless
 * constructor and sets the service, callback, shape, parent, point, index and segment length
 * through an object initializer, and the getters fail until RealPoint and Model2DServices are set.
 * Each X, Y or Z edit goes through SetVertexValue, which writes the point between the service's
 * changing and changed notifications on either Shape or ParentShape and then refreshes the canvas.
 * After a successful write the row calls UpdateShapePropertyPageVM, which on the polyline page
 * raises Vertices, Closed and Elevation, so the page rebuilds every row.
 */
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;
using System;
using System.Linq.Expressions;
namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// One row of the vertex grid. It edits a IxtadorPoint that belongs to Shape directly, so changes
    /// take effect in the model at once, not on a copy.
    /// </summary>
    class Polyline2DVertex2DPropertyPageVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Held in a plain field rather than the property store that RealPoint, Shape,
        /// SegmentLength and PointIndex use. Every edit, the display range limits and the lock
        /// check read it, so it must be set before any of them is used.
        /// </summary>
        private IShape2DPropertyPageService model2DServices;
        /// <summary>
        /// The owner's refresh callback, run after each successful vertex write. If it is null, the
        /// write still happens and only the refresh is skipped.
        /// </summary>
        private Action updateShapePropertyPageVM;
        /// <summary>
        /// When this is non-null, SetVertexValue reports the edit against this shape instead of
        /// Shape and invalidates its resulted data if it is a cutter-compensated or
        /// lead-in/lead-out shape.
        /// </summary>
        private IxtadorShape parentShape;

        // Passes a caught exception and the caller's values to the part's error reporter (the caller rethrows).
        private static void Catch(Exception exc, params object[] values) { A.ZWK.A(exc, values); }

        #region Initalization
        /// <summary>
        /// Initializes a new instance of the <see cref="Polyline2DVertex2DPropertyPageVM"/> class.
        /// </summary>
        public Polyline2DVertex2DPropertyPageVM()
        {
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// Mode2D services
        /// </summary>
        public IShape2DPropertyPageService Model2DServices
        {
            get
            {
                try
                {
                    return model2DServices;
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
                    model2DServices = value;
                }
                catch (Exception exc)
                {
                    Catch(exc, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the update shape property page VM.
        /// </summary>
        /// <value>The update shape property page VM.</value>
        public Action UpdateShapePropertyPageVM
        {
            get
            {
                try
                {
                    return updateShapePropertyPageVM;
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
                    updateShapePropertyPageVM = value;
                }
                catch (Exception exc)
                {
                    Catch(exc, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The point object inside the shape's vertex list. X, Y and Z read it and the setters
        /// write into it, so all three throw NullReferenceException while it is unset.
        /// </summary>
        public IxtadorPoint RealPoint
        {
            get
            {
                try
                {
                    return GetFromStore(() => RealPoint);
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
                    SetToStore(() => RealPoint, value);
                }
                catch (Exception exc)
                {
                    Catch(exc, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Gets or sets the shape.
        /// </summary>
        /// <value>The shape.</value>
        public IxtadorShape Shape
        {
            get
            {
                try
                {
                    return GetFromStore(() => Shape);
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
                    SetToStore(() => Shape, value);
                }
                catch (Exception exc)
                {
                    Catch(exc, value);
                    throw;
                }
            }
        }


        /// <summary>
        /// Gets or sets the parent shape if had.
        /// </summary>
        /// <value>The parent shape.</value>
        public IxtadorShape ParentShape
        {
            get
            {
                try
                {
                    return parentShape;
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
                    parentShape = value;
                }
                catch (Exception exc)
                {
                    Catch(exc, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the x value.
        /// </summary>
        /// <value>The X.</value>
        public float? X
        {
            get
            {
                try
                {
                    // Reads straight from the point rather than from the store that the setter
                    // writes. The cell therefore shows the model value, including changes made to
                    // the point by other code.
                    return RealPoint.X;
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
                    // A null value, such as a cleared cell, is ignored: nothing is written and no
                    // notification is raised.
                    if (value.HasValue)
                    {
                        // SetVertexValue returns true whenever it completes without throwing, so
                        // the store update and the owner callback follow every write that
                        // succeeds.
                        if (SetVertexValue(SetPointX, value.Value))
                        {
                            SetToStore(() => X, value);
                            // On the polyline page this rebuilds the row list, so every
                            // SegmentLength is recomputed from the new coordinates.
                            RaisePropertyChanged();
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

        /// <summary>
        /// Gets or sets the y.
        /// </summary>
        /// <value>The Y.</value>
        public float? Y
        {
            get
            {
                try
                {
                    return RealPoint.Y;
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
                    if (value.HasValue)
                    {

                        // Moving a vertex changes two segments, its own and the one ending at it.
                        // In an open polyline of 4 points, editing index 2 changes rows 1 and 2.
                        // In a closed one, editing index 0 changes rows 0 and 3, because row 3
                        // pairs with index 0.
                        if (SetVertexValue(SetPointY, value.Value))
                        {
                            SetToStore(() => Y, value);
                            RaisePropertyChanged();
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

        /// <summary>
        /// Gets or sets the z.
        /// </summary>
        /// <value>The Z.</value>
        public float? Z
        {
            get
            {
                try
                {
                    return RealPoint.Z;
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
                    if (value.HasValue)
                    {
                        // The page's Elevation shows a value only while every point has the same
                        // Z. With Z values 0, 0, 0, setting this one to 5 makes Elevation null.
                        if (SetVertexValue(SetPointZ, value.Value))
                        {
                            SetToStore(() => Z, value);
                            RaisePropertyChanged();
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

        /// <summary>
        /// Set once by the page when the row is built: the distance from this vertex to the next
        /// one, or 0 for the last vertex of an open polyline, which pairs with itself. This row's
        /// setters never change it; it is refreshed only when the page rebuilds the rows.
        /// </summary>
        public float SegmentLength
        {
            get
            {
                try
                {
                    return GetFromStore(() => SegmentLength);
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
                    SetToStore(() => SegmentLength, value);
                }
                catch (Exception exc)
                {
                    Catch(exc, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The vertex's position in the polyline when the row was built. Edits reach the model
        /// through RealPoint, not through this index.
        /// </summary>
        public int PointIndex
        {
            get
            {
                try
                {
                    return GetFromStore(() => PointIndex);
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
                    SetToStore(() => PointIndex, value);
                }
                catch (Exception exc)
                {
                    Catch(exc, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the display point minimum value.
        /// </summary>
        /// <value>The display point minimum value.</value>
        public float DisplayPointMinimumValue
        {
            get
            {
                try
                {
                    // The editor range is symmetric around zero. For example, a CanvasMaximumLimit
                    // of 500 gives bounds of -500 to 500.
                    return -Model2DServices.CanvasMaximumLimit;
                }
                catch (Exception exc)
                {
                    Catch(exc);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the display point maximum value.
        /// </summary>
        /// <value>The display point maximum value.</value>
        public float DisplayPointMaximumValue
        {
            get
            {
                try
                {
                    return Model2DServices.CanvasMaximumLimit;
                }
                catch (Exception exc)
                {
                    Catch(exc);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
        public bool IsDisplayPointPropertyEditable
        {
            get
            {
                try
                {
                    // The permission is checked first, so the lock check, which needs
                    // Model2DServices and Shape, runs only for users allowed to modify geometric
                    // properties.
                    if (UserManager.IsFeatureAllowed(RuleMatrix.DesignCanvasRule.ModifyProperties.GemetricProperty))
                    {
                        // Editable only when the shape is neither locked nor in a locked layer.
                        return (IsLockedShapes == false);
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception exc)
                {
                    Catch(exc);
                    throw;
                }
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Applies a value to the vertex and notifies the shape services.
        /// </summary>
        /// <param name="setValue">The action that writes the value into the point.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        protected bool SetVertexValue(Action<IxtadorPoint, float> setValue, float value)
        {
            try
            {
                // With no Shape, nothing is written or reported, but the canvas refresh below
                // still runs and the method still returns true.
                if (Shape != null)
                {
                    // Changing is raised before the point is written and Changed after it, so the
                    // service is told about the shape on both sides of the edit.
                    // OnAllShapePropertyChanged then follows once for the whole edit.
                    if (ParentShape == null)
                    {
                        Model2DServices.OnEachShapePropertyChanging(Shape);
                        setValue(RealPoint, value);
                        Model2DServices.OnEachShapePropertyChanged(Shape);
                        Model2DServices.OnAllShapePropertyChanged();
                    }
                    else
                    {
                        // For a shape with a parent, both notifications go to the parent. The
                        // invalidation sits between the write and Changed, so the parent's
                        // resulted data is marked invalid before the service hears that the parent
                        // changed.
                        Model2DServices.OnEachShapePropertyChanging(ParentShape);
                        setValue(RealPoint, value);
                        InvalidateResultDataIfEventShape(ParentShape);
                        Model2DServices.OnEachShapePropertyChanged(ParentShape);
                        Model2DServices.OnAllShapePropertyChanged();
                    }
                }

                // Runs on both branches and also when Shape is null, so the canvas is redrawn
                // after every call that completes.
                Model2DServices.UpdateCanvas();
                return true;
            }
            catch (Exception exc)
            {
                Catch(exc, setValue, value);
                throw;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets the x value of the point.
        /// </summary>
        private void SetPointX(IxtadorPoint point, float value)
        {
            try
            {
                // Passed to SetVertexValue, so the assignment happens between the changing and
                // changed notifications rather than on its own.
                point.X = value;
            }
            catch (Exception exc)
            {
                Catch(exc, point, value);
                throw;
            }
        }

        /// <summary>
        /// Sets the y value of the point.
        /// </summary>
        private void SetPointY(IxtadorPoint point, float value)
        {
            try
            {
                point.Y = value;
            }
            catch (Exception exc)
            {
                Catch(exc, point, value);
                throw;
            }
        }

        /// <summary>
        /// Sets the z value of the point.
        /// </summary>
        private void SetPointZ(IxtadorPoint point, float value)
        {
            try
            {
                point.Z = value;
            }
            catch (Exception exc)
            {
                Catch(exc, point, value);
                throw;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the shape is locked or lies in a locked layer.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the shape is locked; otherwise, <c>false</c>.
        /// </value>
        private bool IsLockedShapes
        {
            get
            {
                try
                {
                    // Checks Shape itself, not ParentShape, against the shape document held by the
                    // service.
                    return CanvasUtil.IsShapeIsLockedOrInLockedLayer(Shape, Model2DServices.ShapeDocument);
                }
                catch (Exception exc)
                {
                    Catch(exc);
                    throw;
                }
            }
        }
        /// <summary>
        /// Raises the property changed.
        /// </summary>
        private void RaisePropertyChanged()
        {
            try
            {
                // A row built without a callback still writes its vertex; only the page refresh is
                // skipped.
                if (UpdateShapePropertyPageVM != null)
                {
                    UpdateShapePropertyPageVM();
                }
            }
            catch (Exception exc)
            {
                Catch(exc);
                throw;
            }
        }
        /// <summary>
        /// Invalidates the result data if shape is a cutter compensated or lead-in/lead-out shape.
        /// </summary>
        private void InvalidateResultDataIfEventShape(IxtadorShape shape)
        {
            try
            {
                // Matches on the shape's type constant and then casts with "as". Shapes of any
                // other type are left unchanged.
                if (shape.ShapeType == CutterCompensatedShape.CutterCompensatedShapeType)
                {
                    (shape as CutterCompensatedShape).InvalidateResultedData();
                }
                else if (shape.ShapeType == LeadInLeadOutShape.LeadInLeadOutShapeType)
                {
                    (shape as LeadInLeadOutShape).InvalidateResultedData();
                }
            }
            catch (Exception exc)
            {
                Catch(exc, shape);
                throw;
            }
        }
        #endregion
    }
}
