/*
 * Backs a property page for group shapes, exposing location, size and group flags as nullable
 * values that a WPF page can bind to. Getters read through base-class helpers that evaluate a
 * lambda against the shapes the page works on. Setters validate the input and then hand a lambda
 * that edits each group to SetFloatPropertyValue or SetBoolPropertyValue, along with
 * AppModel.I.IsTemplateDesign. Only when that call reports success is the new value stored or a
 * change raised, so a rejected edit leaves the bound value as it was. Width and Height editability
 * are derived from the current Width and Height values.
 */
using System;
using System.Collections.ObjectModel;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using Ixtador.Framework.Shapes;
using System.Windows;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// Pairs this view model with the GroupPropertyPage view type through the DataTemplateView
    /// attribute.
    /// </summary>
    [DataTemplateView(typeof(GroupPropertyPage))]
    class GroupPropertyPageVM : TwoDShapePropertyPageVM
    {
        /// <summary>
        /// Passes the shape collection and page service straight to the base class, which keeps
        /// them; this class adds no fields of its own.
        /// </summary>
        public GroupPropertyPageVM(ObservableCollection<Shape2DViewModel> I_Shapes, IShape2DPropertyPageService service)
            : base(I_Shapes, service)
        {
        }              

       

        //Shape PropertyPage Location setter/getter


        public float? LocationX
        {
            get
            {
                // The X location is the group's BasePoint.X, not the minimum of its bounding box.
                return GetFloatPropertyValue(delegate(IxtadorShape shape){ return (shape as IxtadorGroup).BasePoint.X; });
            }
            set
            {
                if (value != null)
                {
                    if (ValidateLocationProperty((float)value.Value))
                    {
                        // The group is moved by the difference to the current base point rather
                        // than set directly; for example, BasePoint.X = 10 and a new value of 25
                        // gives delta 15 and Move(15, 0).
                        var setSuccessfully = SetFloatPropertyValue((shape, p) =>
                            {
                                IxtadorGroup group = shape as IxtadorGroup;
                                float delta = p - (float)group.BasePoint.X;
                                group.Move(delta, (float)0);
                                group.InvalidateShape(); // To update the data in the NTK
                            }
                            , (float)value.Value, AppModel.I.IsTemplateDesign);

                        if (setSuccessfully)
                        {
                            // Storing the value after a successful set lets the page see the
                            // accepted value; a failed set skips this.
                            SetToStore(()=>LocationX, value);
                        }
                    }
                }
            }
        }

        public float? LocationY
        {
            get
            {
                // The Y location is read from BasePoint.Y, the same way X is.
                return GetFloatPropertyValue(delegate(IxtadorShape shape) { return (shape as IxtadorGroup).BasePoint.Y; });
            }
            set
            {
                if (value != null)
                {
                    if (ValidateLocationProperty((float)value.Value))
                    {
                        if (SetFloatPropertyValue((shape, p) =>
                            {
                                IxtadorGroup group = shape as IxtadorGroup;
                                // The Y edit mirrors X: delta = new value minus BasePoint.Y, so
                                // BasePoint.Y = 4 and a value of 1 gives Move(0, -3).
                                float delta = p - (float)group.BasePoint.Y;
                                group.Move((float)0, delta);
                                group.InvalidateShape(); // To update the data in the NTK
                            }
                            , (float)value.Value, AppModel.I.IsTemplateDesign))
                        {
                            SetToStore(()=>LocationY, value);
                        }
                    }
                }
            }
        }

        public float? LocationZ
        {
            get
            {
                // Z is not geometric: it is read as a float from the group's Extender under the
                // elevation name shared with the base page.
                return GetFloatPropertyValue(
                    (shape) => (shape as IxtadorGroup).Extender.GetProperty<float>(TwoDShapePropertyPageVM.ElevationName)
                    );
            }
            set
            {
                if (value != null)
                {
                    // Z goes through the same location validation as X and Y, even though it only
                    // writes an Extender property.
                    if (ValidateLocationProperty((float)value.Value))
                    {
                        if (SetFloatPropertyValue((shape, p) =>
                            {
                                IxtadorGroup group = shape as IxtadorGroup;
                                // Writing the elevation does not move the group in the plane, but
                                // the shape is still invalidated so the change is picked up.
                                group.Extender.SetProperty<float>(TwoDShapePropertyPageVM.ElevationName, (float)p);
                                group.InvalidateShape();
                            }
                            , (float)value.Value, AppModel.I.IsTemplateDesign))
                        {
                            SetToStore(()=>LocationZ, value);
                        }
                    }
                }
            }
        }
        

        // Shape PropertyPage Size setter/getter

        public float? Width
        {
            get
            {
                // Width is measured per shape as maxX minus minX of its boundary, using the helper
                // that iterates all shapes.
                return GetFloatPropertyValueByIterateThroughAllShapes(
                    delegate(IxtadorShape shape) {
                        float minX = (float)0.0;
                        float maxX = (float)0.0;
                        // Both bounds start at zero and the boundary calls' return flags are
                        // ignored, so a call that does not fill its ref yields zero for that
                        // bound.
                        shape.BoundaryMaximumX(ref maxX);
                        shape.BoundaryMinimumX(ref minX);
                        return maxX - minX;
                    });
            }
            set
            {
                if (value != null)
                {
                    if (ValidateLengthProperty((float)value.Value))
                    {
                        // A width of zero is dropped here after validation, so the group is never
                        // collapsed to zero width through this setter.
                        if ((float)value.Value != 0)
                        {
                            if (SetFloatPropertyValue((shape, v) =>
                                {
                                    IxtadorGroup group = shape as IxtadorGroup;
                                    float minX = (float)0.0;
                                    float maxX = (float)0.0;
                                    bool ret = group.BoundaryMaximumX(ref maxX);
                                    ret = group.BoundaryMinimumX(ref minX);
                                    IxtadorPoint ptLowerLeft = new IxtadorPoint();
                                    ret = group.BoundaryLowerLeftCorner(ptLowerLeft);
                                    float width = maxX - minX;
                                    // Scaling is by the ratio of requested to current width; for
                                    // example, minX 2 and maxX 12 give width 10, and a request of
                                    // 25 gives Scale(2.5, 1, lowerLeft). A zero-width group skips
                                    // scaling to avoid dividing by zero but is still invalidated.
                                    if (width != 0)
                                    {
                                        // Scaling about the lower-left boundary corner keeps the
                                        // left edge fixed while the right edge moves.
                                        group.Scale(v / width, 1, ptLowerLeft);
                                    }
                                    group.InvalidateShape(); // To update the data in the NTK
                                }
                            , (float)value.Value, AppModel.I.IsTemplateDesign))
                            {
                                SetToStore(()=>Width, value);
                            }
                        }
                    }
                }
            }
        }

        public float? Height
        {
            get
            {
                // Height mirrors Width along Y: maxY minus minY of each shape's boundary.
                return GetFloatPropertyValueByIterateThroughAllShapes(
                    delegate(IxtadorShape shape){
                        float minY = (float)0.0;
                        float maxY = (float)0.0;
                        shape.BoundaryMaximumY(ref maxY);
                        shape.BoundaryMinimumY(ref minY);
                        return maxY - minY;
                    });
            }
            set
            {
                if (value != null)
                {
                    if (ValidateLengthProperty((float)value.Value))
                    {
                        // As with Width, a requested height of zero is ignored after validation.
                        if ((float)value.Value != 0)
                        {
                            if (SetFloatPropertyValue((shape, p) =>
                            {
                                IxtadorGroup group = (shape as IxtadorGroup);
                                float minY = (float)0.0;
                                float maxY = (float)0.0;
                                bool ret = group.BoundaryMaximumY(ref maxY);
                                ret = group.BoundaryMinimumY(ref minY);
                                IxtadorPoint ptLowerLeft = new IxtadorPoint();
                                ret = group.BoundaryLowerLeftCorner(ptLowerLeft);
                                float height = maxY - minY;
                                // The Y scale factor is the requested height over the current
                                // height, with X left at 1; for example, a height of 4 set to 6
                                // gives Scale(1, 1.5, lowerLeft).
                                if (height != 0)
                                {
                                    group.Scale(1, (float)p / height, ptLowerLeft);
                                }
                                group.InvalidateShape(); // To update the data in the NTK
                            }
                            , (float)value.Value, AppModel.I.IsTemplateDesign))
                            {
                                SetToStore(()=>Height, value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Width can be edited only when it has a value and that value is not zero, which matches
        /// the setter's refusal to scale a zero-width group; otherwise the base page's general
        /// IsPropertyEditable decides.
        /// </summary>
        public Boolean IsWidthEditable
        {
            get
            {
                // Each comparison re-reads Width, so the shapes are measured again on every
                // access.
                if (Width != null)
                {
                    if(Width == (float)0)
                    {
                        return false;
                    }
                    else
                    {
                        return IsPropertyEditable;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Height editability follows the same rule as width: null or zero blocks editing.
        /// </summary>
        public Boolean IsHeightEditable
        {
            get
            {
                if (Height != null)
                {
                    if (Height == (float)0)
                    {
                        return false;
                    }
                    else
                    {
                        return IsPropertyEditable;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// This flag lives only in the view-model store; nothing else in this class reads it.
        /// </summary>
        public bool IsZeroWidthAllowed
        {
            get
            {
                return GetFromStore<bool>(() => IsZeroWidthAllowed);
            }
            set
            {
                SetToStore(()=>IsZeroWidthAllowed, value);
            }
        }

        /// <summary>
        /// Like IsZeroWidthAllowed, this is a plain stored flag with no shape access.
        /// </summary>
        public bool IsZeroHeightAllowed
        {
            get
            {
                return GetFromStore<bool>(() => IsZeroHeightAllowed);
            }
            set
            {
                SetToStore(() => IsZeroHeightAllowed, value);
            }
        } 
        

        public Boolean? IsVisualGroup
        {
            get
            {
                // The visual-group flag is read from each group's Extender under the base page's
                // VisualGroup key.
                return GetBoolPropertyValue(shape => (shape as IxtadorGroup).Extender.GetProperty<Boolean>(VisualGroup));
            }
            set
            {
                // The nullable value is passed through as is, leaving it to SetBoolPropertyValue
                // to handle null.
                if (SetBoolPropertyValue((shape, p) =>
                    {
                        IxtadorGroup group = shape as IxtadorGroup;
                        group.Extender.SetProperty(VisualGroup, p);
                        group.InvalidateShape(); // To update the data in the NTK
                    }
                , value, AppModel.I.IsTemplateDesign))
                {
                    // Unlike the float properties, this one is not stored; it raises a change so
                    // the binding re-reads the getter from the shapes.
                    RaisePropertyChanged(() => IsVisualGroup);
                }
            }
        }

        public Boolean? PreserveShapewiseRepetitions
        {
            get
            {
                // Bound to the Extender property keyed by PreseverInterPlaneShapeRepetitions,
                // which is spelled that way in the base page and must be used as is.
                return GetBoolPropertyValue(shape => (shape as IxtadorGroup).Extender.GetProperty<Boolean>(PreseverInterPlaneShapeRepetitions));
            }
            set
            {
                if (SetBoolPropertyValue((shape, p) =>
                {
                    IxtadorGroup group = shape as IxtadorGroup;
                    group.Extender.SetProperty(PreseverInterPlaneShapeRepetitions, p);
                    group.InvalidateShape(); // To update the data in the NTK
                }
                    , value, AppModel.I.IsTemplateDesign))
                {
                    // As with IsVisualGroup, success raises a change notification instead of
                    // storing the value.
                    RaisePropertyChanged(() => PreserveShapewiseRepetitions);
                }
            }
        }
        
        /// <summary>
        /// Always returns false, overriding the base page so reference-point X/Y values are
        /// reported as not visible on a group page.
        /// </summary>
        public override  Boolean IsReferencePointXYValuesVisible
        {
            get 
            {
                return false;
            }
        }
    }
}
