/*
 * Shows and edits the Z elevation of the selected 2D shapes as one nullable value on a property
 * page. The Elevation getter passes GetElevation to the base helper GetNullableFloatPropertyValue.
 * The setter validates the value, writes it through SetFloatPropertyValue with SetElevation, and
 * records a command with SetToStore when that call returns true. The two static helpers pick, for
 * each shape type, where its Z is kept: a single point, every control point or vertex, or an
 * extender property. Every member logs any exception with its context and rethrows it.
 */
using System;
using System.Linq;

using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    /// <summary>
    /// The attribute names AllShapesPropertyPage as the view type paired with this view model
    /// class.
    /// </summary>
    [ScanMasterDesigner.Framework.Wpf.Controls.Docking.DataTemplateView(typeof(AllShapesPropertyPage))]
    class AllShapesPropertyPageVM : TwoDShapePropertyPageVM
    {
        /// <summary>
        /// Keeps no state of its own; the shape collection and the page service go straight to the
        /// base class, which the property below relies on.
        /// </summary>
        public AllShapesPropertyPageVM(System.Collections.ObjectModel.ObservableCollection<Shape2DViewModel> shapes, IShape2DPropertyPageService shapePropertyService) :
            base(shapes, shapePropertyService)
        {
        }

        // The Location/Height (Z-axis) of the shape
        public float? Elevation
        {
            // The per-shape read is delegated to GetElevation, so the shape-type rules live only
            // in GetShapeElevation; an exception is logged with this instance and rethrown, so the
            // binding still sees it.
            get
            {
                try
                {
                    return GetNullableFloatPropertyValue(GetElevation);
                }
                catch (Exception e_)
                {
                    ClassLogger_M.LogError(e_, this);
                    throw;
                }
            }
            // A null value or one rejected by ValidateLocationProperty returns early, so no shape
            // is changed and no command is stored. A command is added only when
            // SetFloatPropertyValue returns true.
            set
            {
                try
                {
                    // Sanity check
                    if (value == null) return;

                    // Check if it is valid
                    if (!ValidateLocationProperty(value.Value)) return;

                    // Set to the shapes
                    bool shouldAddCommand = SetFloatPropertyValue(SetElevation, value.Value, false);

                    // Add command to commandStore
                    if (shouldAddCommand)
                        SetToStore(() => Elevation, value);
                }
                catch (Exception e_)
                {
                    ClassLogger_M.LogError(e_, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Instance wrapper whose signature fits the delegate that GetNullableFloatPropertyValue
        /// takes; it adds this view model to the error log.
        /// </summary>
        private float? GetElevation(IxtadorShape shape)
        {
            try
            {
                return GetShapeElevation(shape);
            }
            catch (Exception e_)
            {
                ClassLogger_M.LogError(e_, this, shape);
                throw;
            }
        }
        /// <summary>
        /// Instance wrapper used as the setter delegate for SetFloatPropertyValue; it logs the
        /// shape and value before rethrowing.
        /// </summary>
        private void SetElevation(IxtadorShape shape, float value)
        {
            try
            {
                SetShapeElevation(shape, value);
            }
            catch (Exception e_)
            {
                ClassLogger_M.LogError(e_, this, shape, value);
                throw;
            }
        }

        #region Static Methods
        /// <summary>
        /// The locals are declared outside the try so the catch block can log every intermediate
        /// value it reached.
        /// </summary>
        private static float? GetShapeElevation(IxtadorShape shape)
        {
            float? elevation = null;
            IxtadorBezierPath bezierPath = null;
            float tempElevation = 0.0f;
            IxtadorLine line = null;
            float lineElevation = 0.0f;
            IxtadorPolyline polyline = null;
            IxtadorShapeType shapeTypeEnum = default(IxtadorShapeType);
            int index = 0;
            float elevationCenter = 0.0f, elevationVertex = 0.0f;
            int vertexIndex = 0;

            try
            {
                // BasePoint.Z is the default answer, so a shape type with no case in the switch
                // reports its base point's Z.
                elevation = shape.BasePoint.Z;

                shapeTypeEnum = shape.ShapeType;
                switch (shapeTypeEnum)
                {
                    case IxtadorShapeType.Barcode:
                        elevation = ((IxtadorBarcode)shape).Location.Z;
                        break;
                    case IxtadorShapeType.BezierPath:
                        bezierPath = (IxtadorBezierPath)shape;
                        tempElevation = 0.0f;

                        // With no control points the BasePoint.Z default stands. Otherwise the
                        // loop compares each later point with the first, giving the shared Z or
                        // null; for Z values 2, 2, 3 the second point sets 2 and the third
                        // mismatches, so the result is null.
                        if (bezierPath.ControlPoints.Count > 0)
                        {
                            tempElevation = bezierPath.ControlPoints[0].Z;
                            // Check if all the control points Z value are same, if Yes, then set it in editbox else clear it or mark as Invalid Value
                            index = 1;
                            while (index < bezierPath.ControlPoints.Count)
                            {
                                if (tempElevation != bezierPath.ControlPoints[index].Z)
                                {
                                    elevation = null;
                                    break;
                                }
                                else
                                {
                                    elevation = tempElevation;
                                }
                                index++;
                            }
                        }
                        break;
                    case IxtadorShapeType.Dot:
                        elevation = ((IxtadorDot)shape).Z;
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        elevation = ((IxtadorEllipticalArc)shape).CenterPoint.Z;
                        break;
                    case IxtadorShapeType.Group:
                        // Group, Hatch, PathText and RectangularArray read elevation from an
                        // extender property instead of their geometry; the float from
                        // GetProperty<float> is widened to float?.
                        elevation = ((IxtadorGroup)shape).Extender.GetProperty<float>(DataExtenderPropertyNames.DataExtenderPropertyNameElevation);
                        break;
                    case IxtadorShapeType.Hatch:
                        elevation = ((IxtadorHatch)shape).Extender.GetProperty<float>(DataExtenderPropertyNames.DataExtenderPropertyNameElevation);
                        break;
                    case IxtadorShapeType.Image:
                        elevation = ((IxtadorImage)shape).Location.Z;
                        break;
                    case IxtadorShapeType.Line:
                        line = (IxtadorLine)shape;
                        // Start and end Z must agree for a value to be shown; with a start Z of
                        // 1.5 and an end Z of 2.0 the result is null.
                        lineElevation = line.StartPoint.Z;

                        // Line shape will have StartPoint.Z & EndPoint.Z same 
                        if (lineElevation != line.EndPoint.Z)
                        {
                            elevation = null;
                        }
                        else
                        {
                            elevation = lineElevation;
                        }
                        break;
                    case IxtadorShapeType.Logo:
                        elevation = ((IxtadorLogo)shape).Location.Z;
                        break;
                    case IxtadorShapeType.Path:
                        elevation = ((IxtadorPath)shape).StartPointOfPath.Z;
                        break;
                    case IxtadorShapeType.PathText:
                        elevation = ((IxtadorPathText)shape).Extender.GetProperty<float>(DataExtenderPropertyNames.DataExtenderPropertyNameElevation);
                        break;
                    case IxtadorShapeType.Polyline:
                        polyline = (IxtadorPolyline)shape;
                        // For a symmetric polygon the Z comes from the centre point computed by
                        // SymmetricPolygonUtil, and the break leaves the switch before the vertex
                        // check.
                        if (polyline.Manipulator.ManipulatorType == IxtadorManipulatorType.SymmetricPolygon)
                        {
                            elevationCenter = Ixtador.Framework.Util.SymmetricPolygonUtil.GetCenterPoint(polyline).Z;
                            elevation = elevationCenter;
                            break;
                        }

                        elevationVertex = 0.0f;

                        // Same rule as for Bezier control points: with no vertices BasePoint.Z is
                        // kept, and the first differing vertex Z turns the result into null.
                        if (polyline.Vertices.Count > 0)
                        {
                            elevationVertex = polyline.Vertices[0].Z;
                            // Check if all the vertices Z value are same, if Yes, then set it in editbox else clear it or mark as Invalid Value
                            vertexIndex = 1;
                            while (vertexIndex < polyline.Vertices.Count)
                            {
                                if (elevationVertex != polyline.Vertices[vertexIndex].Z)
                                {
                                    elevation = null;
                                    break;
                                }
                                else
                                {
                                    elevation = elevationVertex;
                                }
                                vertexIndex++;
                            }
                        }

                        break;
                    case IxtadorShapeType.RectangularArray:
                        elevation = ((IxtadorRectangularArray)shape).Extender.GetProperty<float>(DataExtenderPropertyNames.DataExtenderPropertyNameElevation);
                        break;
                    case IxtadorShapeType.Spiral:
                        elevation = ((IxtadorSpiral)shape).CenterPoint.Z;
                        break;
                    case IxtadorShapeType.Text:
                        elevation = ((IxtadorText)shape).Location.Z;
                        break;
                    case IxtadorShapeType.PolarArray:
                        elevation = ((IxtadorPolarArray)shape).Center.Z;
                        break;
                    // DrillShape supplies its own IxtadorShapeType constant, so it can be matched
                    // in this switch next to the framework shapes.
                    case DrillShape.DrillShapeType:
                        elevation = ((DrillShape)shape).Location.Z;
                        break;
                }
                return elevation;
            }
            catch (Exception e_)
            {
                // Logging the whole set of locals shows how far the type-specific branch got
                // before the failure.
                ClassLogger_M.LogError(e_, shape, elevation, bezierPath, tempElevation, line, lineElevation, polyline, shapeTypeEnum, index, elevationCenter, elevationVertex, vertexIndex);
                throw;
            }
        }
        /// <summary>
        /// Writes the value to the same place GetShapeElevation reads for each listed type. A type
        /// without a case is left unchanged, and nothing is written to BasePoint.
        /// </summary>
        private static void SetShapeElevation(IxtadorShape shape, float value)
        {
            IxtadorBezierPath bezierPath = null;
            IxtadorPointReadOnly location = null;
            IxtadorPolyline polyline = null;
            IxtadorPointReadOnly location_2 = null;
            IxtadorPointReadOnly location_1 = null;
            IxtadorShapeType shapeTypeEnum = default(IxtadorShapeType);
            int index = 0, index_2 = 0;

            try
            {
                shapeTypeEnum = shape.ShapeType;
                switch (shapeTypeEnum)
                {
                    case IxtadorShapeType.Barcode:
                        ((IxtadorBarcode)shape).Location.Z = value;
                        break;
                    // Every control point gets the same Z, so a later read finds them all equal
                    // and returns the value; an empty list changes nothing.
                    case IxtadorShapeType.BezierPath:
                        bezierPath = (IxtadorBezierPath)shape;
                        for (index = 0; index < bezierPath.ControlPoints.Count; index++)
                        {
                            bezierPath.ControlPoints[index].Z = value;
                        }
                        break;
                    case IxtadorShapeType.Dot:
                        ((IxtadorDot)shape).Z = value;
                        break;
                    case IxtadorShapeType.EllipticalArc:
                        ((IxtadorEllipticalArc)shape).CenterPoint.Z = value;
                        break;
                    case IxtadorShapeType.Group:
                        ((IxtadorGroup)shape).Extender.SetProperty(DataExtenderPropertyNames.DataExtenderPropertyNameElevation, value);
                        break;
                    case IxtadorShapeType.Hatch:
                        ((IxtadorHatch)shape).Extender.SetProperty(DataExtenderPropertyNames.DataExtenderPropertyNameElevation, value);
                        break;
                    case IxtadorShapeType.Image:
                        ((IxtadorImage)shape).Location.Z = value;
                        break;
                    // Both endpoints are set so that the getter's start/end equality check passes
                    // and reports the new value.
                    case IxtadorShapeType.Line:
                        IxtadorLine tempLine = (IxtadorLine)shape;
                        tempLine.StartPoint.Z = value;
                        tempLine.EndPoint.Z = value;
                        break;
                    // Location is an IxtadorPointReadOnly, so the Z cannot be assigned on it. The
                    // new position is given through SetLocation, keeping the current X and Y.
                    case IxtadorShapeType.Logo:
                        IxtadorLogo tempLogo = (IxtadorLogo)shape;
                        location = tempLogo.Location;
                        tempLogo.SetLocation(location.X, location.Y, value);
                        break;
                    case IxtadorShapeType.Path:
                        ((IxtadorPath)shape).StartPointOfPath.Z = value;
                        break;
                    case IxtadorShapeType.PathText:
                        ((IxtadorPathText)shape).Extender.SetProperty(DataExtenderPropertyNames.DataExtenderPropertyNameElevation, value);
                        break;
                    // Every vertex gets the new Z whatever the polyline's manipulator type is, so
                    // the getter's all-vertices-equal check passes afterwards.
                    case IxtadorShapeType.Polyline:
                        polyline = (IxtadorPolyline)shape;
                        for (index_2 = 0; index_2 < polyline.Vertices.Count; index_2++)
                        {
                            polyline.Vertices[index_2].Z = value;
                        }
                        break;
                    case IxtadorShapeType.RectangularArray:
                        ((IxtadorRectangularArray)shape).Extender.SetProperty(DataExtenderPropertyNames.DataExtenderPropertyNameElevation, value);
                        break;
                    case IxtadorShapeType.Spiral:
                        ((IxtadorSpiral)shape).CenterPoint.Z = value;
                        break;
                    // Text also exposes a read-only location, so a new IxtadorPoint is built from
                    // its X and Y plus the new Z and passed to SetLocation.
                    case IxtadorShapeType.Text:
                        IxtadorText tempText = (IxtadorText)shape;
                        location_1 = tempText.Location;
                        tempText.SetLocation(new IxtadorPoint(location_1.X, location_1.Y, value));
                        break;
                    case IxtadorShapeType.PolarArray:
                        ((IxtadorPolarArray)shape).Center.Z = value;
                        break;
                    // DrillShape follows the same pattern as Text: a new IxtadorPoint with the
                    // current X and Y and the new Z is passed to SetLocation.
                    case DrillShape.DrillShapeType:
                        DrillShape drillShape = (DrillShape)shape;
                        location_2 = drillShape.Location;
                        drillShape.SetLocation(new IxtadorPoint(location_2.X, location_2.Y, value));
                        break;
                }
            }
            catch (Exception e_)
            {
                // The catch logs the shape, the value, the cast shape references and the loop
                // indexes, then rethrows so the failure still reaches SetElevation and the
                // Elevation setter, which log it again.
                ClassLogger_M.LogError(e_, shape, value, bezierPath, location, polyline, location_1, location_2, shapeTypeEnum, index, index_2);
                throw;
            }
        }
        #endregion Static Methods
    }
}
