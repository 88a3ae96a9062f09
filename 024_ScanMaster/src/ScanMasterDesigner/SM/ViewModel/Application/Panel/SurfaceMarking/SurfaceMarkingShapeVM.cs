/*
 * View model for one surface-marking shape. It links a 2D shape in the associated scan image to a
 * native ThreeDCore data holder that carries that shape's vertices onto a 3D model, and to laser
 * properties shown through a LaserPropertyPageVM. CreateShapeData must run first: it flattens the
 * 2D shape into a vertex list, builds the holder for the projection or wrapping method, then
 * applies keystone and transformation. After that, the logo edit, processing, boundary,
 * bounding-box and vector-image methods all act on that same holder. Laser properties either live
 * on SurfaceMarkingShapeData or, while Use2DLaserProperties is on, are copied from the 2D shape
 * each time GetLaserProperties runs.
 */
using WelveVex.ScanDevice;
using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using ScanMaster.Data.Image3D.SurfaceMarking;
using ScanMaster.Data.Laser;
using ScanMaster.PropertyViewer;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;
using ScanMaster.Scan3D.Util;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.Generic;
using ThreeDCore;
using Point3D = WelveVex.ScanDevice.Base.Point3D;
using Unit = Ixtador.Framework.Unit;

namespace ScanMasterDesigner.SM.ViewModel.Application.Panel.SurfaceMarking
{
    /// <summary>
    /// Implements ILaserPropertyViewService because the LaserPropertyPageVM it creates is given
    /// this instance and reads laser settings, units and editing rights through it.
    /// </summary>
    internal class SurfaceMarkingShapeVM : PropertyStoreViewModelBase, ILaserPropertyViewService
    {
        /// <summary>
        /// Cache for the 2D shape whose id matches the shape data; it is filled on first access of
        /// Shape2D and cleared when CreateShapeData replaces the holder.
        /// </summary>
        private IxtadorShape shape2D;
        /// <summary>
        /// Native ThreeDCore handle; IntPtr.Zero means no holder has been built yet.
        /// CreateShapeData frees the previous one before building a new one.
        /// </summary>
        private IntPtr shapeDataHolder;
        private SurfaceMarkingShapeData surfaceMarkingShapeData;
        private A.ISurfaceMarkingModelDataServices surfaceMarkingModelDataServices;

        private LaserPropertyPageVM laserPropertyPageVM;

        /// <summary>
        /// Order matters: the shape data and services must be set before the page VM is built and
        /// UpdateLaserProperties runs, because GetLaserProperties reads both.
        /// </summary>
        public SurfaceMarkingShapeVM(SurfaceMarkingShapeData shapeData, A.ISurfaceMarkingModelDataServices modelDataServices)
        {
            SurfaceMarkingShapeData = shapeData;
            SurfaceMarkingModelDataServices = modelDataServices;
            LaserPropertyPageVM = new LaserPropertyPageVM(this, ApplicationPreference.Instance.EnableReverseMappingFromFrequencyToWaveform);
            UpdateLaserProperties();
        }

        public IntPtr ShapeDataHolder
        {
            get
            {
                return shapeDataHolder;
            }

            set
            {
                shapeDataHolder = value;
            }
        }

        /// <summary>
        /// Computed on every read from the 2D shape, so it follows renames of that shape.
        /// </summary>
        public string Name
        {
            get
            {
                return GetShapeName();
            }
        }

        /// <summary>
        /// Each read returns a new command that calls Delete.
        /// </summary>
        public DelegateCommand DeleteCommand
        {
            get
            {
                return new DelegateCommand(Delete);
            }
        }

        public SurfaceMarkingShapeData SurfaceMarkingShapeData
        {
            get
            {
                return surfaceMarkingShapeData;
            }

            private set
            {
                surfaceMarkingShapeData = value;
            }
        }

        public A.ISurfaceMarkingModelDataServices SurfaceMarkingModelDataServices
        {
            get
            {
                return surfaceMarkingModelDataServices;
            }

            private set
            {
                surfaceMarkingModelDataServices = value;
            }
        }

        /// <summary>
        /// Finds the shape linearly across all layers of the associated image's document by
        /// AssociatedShapeId. If no shape matches, it returns null and the search is repeated on
        /// the next access, since only a found shape is cached.
        /// </summary>
        private IxtadorShape Shape2D
        {
            get
            {
                if (shape2D == null)
                {
                    foreach (IxtadorLayer layer in SurfaceMarkingModelDataServices.AssociatedScanImageVM.ScanImage.ShapeDocument.LayerList)
                    {
                        foreach (IxtadorShape shape in layer.ShapeList)
                        {
                            if (shape.Id == SurfaceMarkingShapeData.AssociatedShapeId)
                            {
                                shape2D = shape;
                                // This break leaves only the inner shape loop; the check below
                                // stops the layer loop as well.
                                break;
                            }
                        }

                        if (shape2D != null)
                        {
                            break;
                        }
                    }
                }

                return shape2D;
            }
        }

        public bool IsSelected
        {
            get
            {
                return GetFromStore(() => IsSelected);
            }

            set
            {
                // SelectionChanged is raised only when SetToStore returns true, so assigning the
                // current value again raises nothing.
                if (SetToStore(() => IsSelected, value))
                {
                    if (SelectionChanged != null)
                    {
                        SelectionChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public event EventHandler SelectionChanged;

        public bool Use2DLaserProperties
        {
            get
            {
                return SurfaceMarkingShapeData.UseAssociatedShapeLaserProperties;
            }

            set
            {
                // Setting the same value is ignored, so the laser page is not refreshed
                // needlessly.
                if (SurfaceMarkingShapeData.UseAssociatedShapeLaserProperties != value)
                {
                    SurfaceMarkingShapeData.UseAssociatedShapeLaserProperties = value;

                    // When switching back to the shape's own properties, the laser variable
                    // reference that was bound while copying from the 2D shape is removed.
                    if (!SurfaceMarkingShapeData.UseAssociatedShapeLaserProperties)
                    {
                        SurfaceMarkingShapeData.LaserProperties.RemoveLaserVariableReference();
                    }

                    // Refreshing re-runs GetLaserProperties, which copies the 2D shape's
                    // properties again when the flag was just turned on.
                    UpdateLaserProperties();
                }
            }
        }

        public LaserPropertyPageVM LaserPropertyPageVM
        {
            get
            {
                return laserPropertyPageVM;
            }

            private set
            {
                laserPropertyPageVM = value;
            }
        }

        public LaserSettings LaserSettings
        {
            get
            {
                // Picks the laser settings that match the laser type in the project settings.
                return SurfaceMarkingModelDataServices.ScanProjectServices.TwoDScanProjectService.ApplicationService.GetLaserSettingOfLaserType(SurfaceMarkingModelDataServices.ScanProjectServices.ScanProject.ProjectSettings.LaserType);
            }
        }

        public bool ShowModulationAsFrequency
        {
            get
            {
                return SurfaceMarkingModelDataServices.ScanProjectServices.ScanProject.ProjectSettings.ShowModulationAsFrequency;
            }
        }

        public bool ShowRepeatCount
        {
            // Fixed to false, so the laser page never offers a repeat count for this shape.
            get
            {
                return false;
            }
        }

        public float MarkingFieldBaseWidth
        {
            get
            {
                // A fixed constant in millimeters is divided by the project's XFactor, so a larger
                // XFactor gives a narrower field.
                float width = 45385f / (float)SurfaceMarkingModelDataServices.ScanProjectServices.ScanProject.ProjectSettings.XFactor;

                // The millimeter width is converted into the project's default unit; when that
                // unit is millimeters, the value passes unchanged.
                return Unit.ConvertToUnits(Unit.Millimeters, Units, width);
            }
        }

        public Unit Units
        {
            get
            {
                return SurfaceMarkingModelDataServices.ScanProjectServices.ScanProject.ProjectSettings.DefaultUnit;
            }
        }

        /// <summary>
        /// Both change notifications from the laser page are accepted and ignored here.
        /// </summary>
        public void OnLaserPropertyValueChanged()
        {
        }

        public void OnLaserPropertyValueChanging()
        {
        }

        public bool IsEditingAllowed
        {
            get
            {
                // Editing is refused while the properties are taken from the 2D shape; otherwise
                // the user's right to modify surface marking content decides.
                if (!Use2DLaserProperties)
                    return UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.SurfaceMarking.Modify);
                return false;
            }
        }

        public event EventHandler ShapeDeleted;

        /// <summary>
        /// Rebuilds the native holder from scratch. Steps run in this order: free old holder,
        /// flatten shape, create holder, method-specific setup, keystone, transformation. Every
        /// later step needs the new handle.
        /// </summary>
        public void CreateShapeData(IxtadorRectangle boundary)
        {
            if (ShapeDataHolder != IntPtr.Zero)
            {
                ThreeDCoreMain.FreeProcessDataHolder(ShapeDataHolder);
                // Clearing the cache forces the 2D shape to be looked up again, so a replaced
                // shape in the document is picked up.
                shape2D = null;
            }

            List<double> vertexData = GetShapeVertexData();

            // Only the projection method passes true as the projection flag; every other method
            // builds a surface holder with false.
            if (SurfaceMarkingModelDataServices.SurfaceMarkingModelData.Method == SurfaceMarkingMethod.Projection)
            {
                ShapeDataHolder = GetProjectionDataHolder(vertexData, boundary, SurfaceMarkingModelDataServices.SurfaceMarkingProcessServices.MarkingProceeBreakLength);
            }
            else
            {
                ShapeDataHolder = GetSurfaceDataHolder(vertexData, boundary, SurfaceMarkingModelDataServices.SurfaceMarkingProcessServices.MarkingProceeBreakLength);
            }

            // The model data is cast to the concrete type of its method. A method other than
            // projection or wrapping gets no axis or wrapping faces, only keystone and
            // transformation.
            switch (SurfaceMarkingModelDataServices.SurfaceMarkingModelData.Method)
            {
                case SurfaceMarkingMethod.Projection:
                    ProjectionModelData projectionData = SurfaceMarkingModelDataServices.SurfaceMarkingModelData as ProjectionModelData;

                    // Sets the view direction and the screen X direction for the projection, each
                    // as three components.
                    ThreeDCoreMain.SetProjectionAxisForSurfaceMarking(ShapeDataHolder, projectionData.ViewDirectionX, projectionData.ViewDirectionY, projectionData.ViewDirectionZ, projectionData.XScreenDirectionX, projectionData.XScreenDirectionY, projectionData.XScreenDirectionZ);

                    break;
                case SurfaceMarkingMethod.Wrapping:
                    WrappingModelData wrappingData = SurfaceMarkingModelDataServices.SurfaceMarkingModelData as WrappingModelData;

                    // Binds the holder to the faces of the wrapping shape chosen by id and face
                    // indexes.
                    SurfaceMarkingModelDataServices.SurfaceMarkingProcessServices.ThreeDViewerControl.SetWrappingFacesFromIndexes(ShapeDataHolder, wrappingData.WrappingShapeId, wrappingData.GetWrappingFaceIndexes());

                    break;
            }

            ApplyKeystoneData();
            ApplyTransformation();
        }

        /// <summary>
        /// Sends the model's total transformation matrix to the native holder; the flag passed is
        /// always true.
        /// </summary>
        public void ApplyTransformation()
        {
            bool applyTransformation = true;

            ThreeDCoreMain.SurfaceMarkingTotalTransformation(ShapeDataHolder, SurfaceMarkingModelDataServices.SurfaceMarkingModelData.GetTransformationMatrix(), applyTransformation);
        }

        /// <summary>
        /// Runs a surface-marking process on this shape's holder against the viewer's data model,
        /// using the caller's intersector handle.
        /// </summary>
        public void ProcessTargetObject(IntPtr shapeIntersectorHolder)
        {
            Process3D process = ProcessFactory3D.CreateProcess(Process3DType.SurfaceMarking);

            process.DataModel = SurfaceMarkingModelDataServices.SurfaceMarkingProcessServices.ThreeDViewerControl.DataModel;

            process.DataHolder = ShapeDataHolder;

            process.ShapeIntersectorHolder = shapeIntersectorHolder;

            process.ExecuteProcess();
        }

        /// <summary>
        /// The process is created the same way as in ProcessTargetObject but only projects the
        /// boundary. The viewer then shows the projected shape from the same holder.
        /// </summary>
        public void ProjectBoundary()
        {
            Process3D process = ProcessFactory3D.CreateProcess(Process3DType.SurfaceMarking);

            process.DataModel = SurfaceMarkingModelDataServices.SurfaceMarkingProcessServices.ThreeDViewerControl.DataModel;

            process.DataHolder = ShapeDataHolder;

            ((SurfaceMarkingProcess3D)process).ProjectBoundary();

            SurfaceMarkingModelDataServices.SurfaceMarkingProcessServices.ThreeDViewerControl.ShowProjectedShape(ShapeDataHolder);
        }

        public void ScaleLogo(double scaleX, double scaleY, LogoBasePoint basePoint)
        {
            ThreeDCoreMain.ScaleSurfaceMarkingLogo(ShapeDataHolder, scaleX, scaleY, basePoint);
        }

        public void MoveLogo(double offsetX, double offsetY)
        {
            // Offsets are read in the project's unit, so that unit is mapped to the 3D unit before
            // the move.
            ThreeDCore.Unit unit = UnitHelper3D.Get3DUnit(Units);

            ThreeDCoreMain.MoveSurfaceMarkingLogo(ShapeDataHolder, offsetX, offsetY, unit);
        }

        public void RotateLogo(double angle, LogoBasePoint basePoint)
        {
            ThreeDCoreMain.RotateSurfaceMarkingLogo(ShapeDataHolder, angle, basePoint);
        }

        public void FlipLogoHorizontal()
        {
            ThreeDCoreMain.FlipSurfaceMarkingLogoHorizontal(ShapeDataHolder);
        }

        public void FlipLogoVertical()
        {
            ThreeDCoreMain.FlipSurfaceMarkingLogoVertical(ShapeDataHolder);
        }

        /// <summary>
        /// Sets keystone from explicit ratios; ApplyKeystoneData sets the ones stored in the model
        /// data.
        /// </summary>
        public void SetKeystone(double verticalRatio, double horizontalRatio)
        {
            ThreeDCoreMain.SetKeystoneData(ShapeDataHolder, verticalRatio, horizontalRatio);
        }

        /// <summary>
        /// Returns the X/Y extent of the marked 3D logo in project units, or null when there is no
        /// holder or the logo has no points. The Z of each point is skipped.
        /// </summary>
        public IxtadorRectangle GetLogoBoundary()
        {
            IxtadorRectangle boundary = null;

            if (ShapeDataHolder != IntPtr.Zero)
            {
                // The logo comes back as groups: a point count, then that many X, Y, Z triples.
                // Example: [2, 0,0,0, 5,3,1] is one group of two points, giving a boundary from
                // (0,0) to (5,3).
                double[] logoData = ThreeDCoreMain.GetSurfaceMarked3DLogo(ShapeDataHolder, UnitHelper3D.Get3DUnit(Units));
                if (logoData.Length != 0)
                {
                    int index = 0;
                    while (index != -1 && index < logoData.Length)
                    {
                        int pointCount = (int)logoData[index];
                        index += 1;
                        for (int i = 0; i < pointCount; i += 1)
                        {
                            float x = (float)logoData[index++];
                            float y = (float)logoData[index++];
                            _ = logoData[index++];

                            // The first point starts the rectangle at zero size; each later point
                            // only pushes out its sides.
                            if (boundary == null)
                            {
                                boundary = new IxtadorRectangle
                                {
                                    LowerLeftPoint = new IxtadorPoint(x, y),
                                    UpperRightPoint = new IxtadorPoint(x, y)
                                };
                            }
                            else
                            {
                                if (boundary.LowerLeftPoint.X > x)
                                    boundary.LowerLeftPoint.X = x;
                                if (boundary.LowerLeftPoint.Y > y)
                                    boundary.LowerLeftPoint.Y = y;
                                if (boundary.UpperRightPoint.X < x)
                                    boundary.UpperRightPoint.X = x;
                                if (boundary.UpperRightPoint.Y < y)
                                    boundary.UpperRightPoint.Y = y;
                            }
                        }

                        // The loop ends once the index passes the end of the array.
                        if (index >= logoData.Length)
                            index = -1;
                    }
                }
            }

            return boundary;
        }

        /// <summary>
        /// Copies the shape's laser parameters into the vector image first, then adds the marked
        /// logo geometry in project units.
        /// </summary>
        public void AddToVectorImage(VectorImage vectorImage)
        {
            LaserProperties laserProperties = SurfaceMarkingShapeData.LaserProperties;

            vectorImage.SetMarkSpeed(laserProperties.MarkingSpeed);
            vectorImage.SetJumpSpeed(laserProperties.JumpSpeed);
            vectorImage.SetLaserPowerPercentage(laserProperties.Power);
            vectorImage.SetModulationFrequency(laserProperties.ModulationFrequency);
            vectorImage.SetChannelOneDutyCycle(laserProperties.DutyCycleOne);
            vectorImage.EnableWobble(laserProperties.WobbleOverlapPercentage, laserProperties.WobbleThickness);
            vectorImage.SetRepeatCount(laserProperties.RepeatCount);
            vectorImage.SetJumpDelay(laserProperties.JumpDelay);
            vectorImage.SetMarkDelay(laserProperties.MarkDelay);
            vectorImage.SetPolyDelay(laserProperties.PolyDelay);
            vectorImage.SetLaserOnDelay(laserProperties.LaserOnDelay);
            vectorImage.SetLaserOffDelay(laserProperties.LaserOffDelay);
            vectorImage.SetPipelineDelay(laserProperties.PipelineDelay);
            vectorImage.SetVelocityCompensationMode(laserProperties.VelocityCompensationMode, laserProperties.VelocityCompensationLimit, laserProperties.VelocityCompensationAggressiveness);
            vectorImage.SetMaxRadialError(laserProperties.MaxRadialError);
            vectorImage.SetBreakAngle(laserProperties.BreakAngle);

            double[] logoData = ThreeDCoreMain.GetSurfaceMarked3DLogo(ShapeDataHolder, UnitHelper3D.Get3DUnit(Units));

            if (logoData.Length != 0)
            {
                int index = 0;
                while (index != -1)
                {
                    int pointCount = (int)logoData[index];
                    index += 1;

                    // A group of two points becomes one line from six values: X, Y, Z of the
                    // start, then of the end.
                    if (pointCount == 2)
                    {
                        vectorImage.AddLine(
                            (float)logoData[index],
                            (float)logoData[index + 1],
                            (float)logoData[index + 2],
                            (float)logoData[index + 3],
                            (float)logoData[index + 4],
                            (float)logoData[index + 5]);

                        // Skips the six coordinates just used; the polyline branch advances the
                        // index inside its loop instead.
                        index += pointCount * 3;
                    }
                    else
                    {
                        List<Point3D> points = new List<Point3D>();

                        for (int i = 0; i < pointCount; i += 1)
                        {
                            points.Add(new Point3D((float)logoData[index++], (float)logoData[index++], (float)logoData[index++]));
                        }

                        vectorImage.AddPolyline(points);
                    }

                    // The loop ends once the index reaches the end of the logo data.
                    if (index >= logoData.Length)
                    {
                        index = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the properties stored on the shape data. When the 2D shape's properties are in
        /// use, it first overwrites them with the 2D shape's effective properties. If the 2D shape
        /// is not found or yields none, the stored values are returned as they are.
        /// </summary>
        public LaserProperties GetLaserProperties()
        {
            if (SurfaceMarkingShapeData.UseAssociatedShapeLaserProperties)
            {
                if (Shape2D != null)
                {
                    LaserProperties shapeLaserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(Shape2D, new ShapeCompositeIndexSearcher(SurfaceMarkingModelDataServices.AssociatedScanImageVM.ScanImage.ShapeDocument), SurfaceMarkingModelDataServices.AssociatedScanImageVM.ScanImage.LaserProperties, SurfaceMarkingModelDataServices.AssociatedScanImageVM.ScanImage.ShapeDocument);

                    if (shapeLaserProperties != null)
                    {
                        Unit documentUnit = SurfaceMarkingModelDataServices.AssociatedScanImageVM.ScanImage.ShapeDocument.Units;

                        // Copy, then scale from the document unit into the project unit, then bind
                        // laser variables. Scaling needs the copied values, and binding uses the
                        // final ones.
                        SurfaceMarkingShapeData.LaserProperties.Copy(shapeLaserProperties);
                        LaserPropertyUtil.ScaleLaserProperties(SurfaceMarkingShapeData.LaserProperties, documentUnit, Units);
                        SurfaceMarkingShapeData.LaserProperties.UpdateLaserVariableReference(SurfaceMarkingModelDataServices.SurfaceMarkingProcessServices.LaserVariableService);
                    }
                }
            }

            return SurfaceMarkingShapeData.LaserProperties;
        }

        /// <summary>
        /// Rescales the stored properties in place and pushes them to the laser page.
        /// </summary>
        public void ScaleLaserProperties(Unit fromUnit, Unit toUnit)
        {
            LaserPropertyUtil.ScaleLaserProperties(SurfaceMarkingShapeData.LaserProperties, fromUnit, toUnit);

            UpdateLaserProperties();
        }

        /// <summary>
        /// The native holder fills the four ref values with its bounds in the given 3D unit.
        /// </summary>
        public void GetDataBoundingBox(ref double minX, ref double maxX, ref double minY, ref double maxY, ThreeDCore.Unit unit)
        {
            ThreeDCoreMain.OnGetSurfaceMarkingDataBoundingBox(ShapeDataHolder, ref minX, ref maxX, ref minY, ref maxY, unit);
        }

        /// <summary>
        /// Flattens the 2D shape into one list: for each polyline, a vertex count followed by X, Y
        /// pairs scaled into project units, ending with a single 0. Example: a closed triangle
        /// gives 4, x0,y0, x1,y1, x2,y2, x0,y0.
        /// </summary>
        private List<double> GetShapeVertexData()
        {
            List<double> vertexData = new List<double>();

            Unit documentUnit = SurfaceMarkingModelDataServices.AssociatedScanImageVM.ScanImage.ShapeDocument.Units;

            // A segmentation error from the shape's own extended property wins when it is above
            // zero. Otherwise the project's maximum is used, converted from the document unit.
            float segmentationError = 0f;

            if (Shape2D.Extender != null)
            {
                if (Shape2D.Extender.IsPropertyRegistered(ScanMaster.Data.Shapes.ExtendedPropertyNames.MaximumSegmentationErrorName))
                {
                    segmentationError = Shape2D.Extender.GetProperty<float>(ScanMaster.Data.Shapes.ExtendedPropertyNames.MaximumSegmentationErrorName);
                }
            }

            if (segmentationError <= 0f)
            {
                segmentationError = UnitHelper3D.Convert(documentUnit, Units, SurfaceMarkingModelDataServices.ScanProjectServices.ScanProject.ProjectSettings.MaximumSegmentationError);
            }

            // The conversion factor for one document unit, applied to every vertex coordinate
            // below.
            float scale = UnitHelper3D.Convert(documentUnit, Units, 1f);

            // Curves are split into dots and polylines within the segmentation error; only
            // polylines add to the vertex data.
            foreach (IxtadorShape shape in ShapeExploder.ExplodeShapes(Shape2D, ExplodeOption.DotsAndPolylines, true, segmentationError).ResultShapes)
            {
                IxtadorPolyline polyline = shape as IxtadorPolyline;

                if (polyline != null)
                {
                    // A closed polyline counts one extra vertex because its first vertex is
                    // repeated at the end.
                    if (polyline.Closed)
                    {
                        vertexData.Add((double)(polyline.Vertices.Count + 1));
                    }
                    else
                    {
                        vertexData.Add((double)polyline.Vertices.Count);
                    }

                    foreach (IxtadorPoint vertex in polyline.Vertices)
                    {
                        vertexData.Add((double)(vertex.X * scale));
                        vertexData.Add((double)(vertex.Y * scale));
                    }

                    if (polyline.Closed)
                    {
                        vertexData.Add((double)(polyline.Vertices[0].X * scale));
                        vertexData.Add((double)(polyline.Vertices[0].Y * scale));
                    }
                }
            }

            // The trailing 0 is a group with no points and marks the end of the data.
            vertexData.Add(0);

            return vertexData;
        }

        /// <summary>
        /// Both builders hand the same vertex data, boundary, unit and break length to the native
        /// call and differ only in the projection flag.
        /// </summary>
        private IntPtr GetProjectionDataHolder(List<double> vertexData, IxtadorRectangle boundary, double breakLength)
        {
            return ThreeDCoreMain.GetSurfaceMarkingDataHolder(vertexData.ToArray(), true, boundary.LowerLeftPoint.X, boundary.UpperRightPoint.X, boundary.LowerLeftPoint.Y, boundary.UpperRightPoint.Y, UnitHelper3D.Get3DUnit(Units), breakLength);
        }

        private IntPtr GetSurfaceDataHolder(List<double> vertexData, IxtadorRectangle boundary, double breakLength)
        {
            return ThreeDCoreMain.GetSurfaceMarkingDataHolder(vertexData.ToArray(), false, boundary.LowerLeftPoint.X, boundary.UpperRightPoint.X, boundary.LowerLeftPoint.Y, boundary.UpperRightPoint.Y, UnitHelper3D.Get3DUnit(Units), breakLength);
        }

        /// <summary>
        /// Falls back to the manipulator type for group and image shapes, and to the
        /// shape type otherwise, when the shape has no name.
        /// </summary>
        private string GetShapeName()
        {
            string name = Shape2D.GetName();

            if (string.IsNullOrEmpty(name))
            {
                switch (Shape2D.ShapeType)
                {
                    case IxtadorShapeType.Group:
                    case IxtadorShapeType.Image:
                        IxtadorManipulatorType manipulatorType = Shape2D.Manipulator.ManipulatorType;

                        name = manipulatorType.ToString();

                        break;
                    default:
                        IxtadorShapeType shapeType = Shape2D.ShapeType;

                        name = shapeType.ToString();

                        break;
                }
            }

            return name;
        }

        private void UpdateLaserProperties()
        {
            // Pushes the current properties into the page and notifies the view that the page
            // changed.
            LaserPropertyPageVM.SetLaserProperties(GetLaserProperties());

            RaisePropertyChanged(() => LaserPropertyPageVM);
        }

        /// <summary>
        /// Called by CreateShapeData after the holder is built, so a new holder gets the keystone
        /// ratios stored in the model data.
        /// </summary>
        private void ApplyKeystoneData()
        {
            ThreeDCoreMain.SetKeystoneData(ShapeDataHolder, SurfaceMarkingModelDataServices.SurfaceMarkingModelData.KeystoneVerticalRatio, SurfaceMarkingModelDataServices.SurfaceMarkingModelData.KeystoneHorizontalRatio);
        }

        /// <summary>
        /// Raises ShapeDeleted with this view model as sender.
        /// </summary>
        private void OnShapeDeleted()
        {
            ShapeDeleted(this, EventArgs.Empty);
        }

        /// <summary>
        /// Nothing is freed or removed here; deletion is left to the handlers of ShapeDeleted.
        /// </summary>
        private void Delete()
        {
            OnShapeDeleted();
        }
    }
}
