using A;
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using ScanMasterDesigner.Framework.Wpf;
using ScanMaster.Data.Project;
using System.Windows.Threading;
using ScanMaster.Data.Laser;
using ScanMaster.Misc;
using System.Globalization;
using ScanMaster.PropertyViewer;
using ScanMasterDesigner.Framework.Extensions;
using WelveVex.ScanDevice;
using System.Drawing.Drawing2D;
using ScanMaster.Data.Image2D;
using Ixtador.Framework.Algorithms;
using ScanMaster.Data.Shapes;
using DrillShape = ScanMaster.Data.Shapes.DrillShape;
using Monitor = System.Threading.Monitor;

#endregion

namespace ScanMaster.CycleTimeViewer.BusinessLayer
{
    /// <summary>
    /// This view model calculates the estimated cycle time of the shapes of a scan image.
    /// </summary>
    internal sealed class CycleTimeCalculator : PropertyStoreViewModelBase, IDisposable
    {
        #region Private Fields

        private ScanImage scanImage;
        private ScanProject scanProject;
        private Queue<ShapeCycleTimeItem> shapeQueue;
        private int layerIndex;
        private int shapeIndex;
        private bool isQueueingDone;
        private bool isRestartRequested;
        private bool isStopRequested;
        private Thread calculatingThread;
        private Thread monitorThread;
        private IList<int> selectedShapeIds;
        private bool variablePolyDelayEnable;
        private AutoResetEvent shapesQueuedEvent;
        private Queue<CycleTimeRequest> requestQueue;
        private object requestLock;
        private AutoResetEvent calculationEndedEvent;
        private AutoResetEvent monitorEvent;
        private Semaphore requestSemaphore;
        private Semaphore calculationSemaphore;
        private ScanDocument scanDocument;
        private TwoDScanProjectEditorVM projectViewModel;
        private CycleTimeInfo cycleTimeInfoTotal;
        private CycleTimeInfo cycleTimeInfoSelectedShapes;
        private int selectedShapeCount;
        private Ixtador.Framework.UnitType unitType;
        private bool isDisposed;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CycleTimeCalculator"/> class.
        /// </summary>
        public CycleTimeCalculator(ScanImage scanImage,
            TwoDScanProjectEditorVM parent, ScanMasterDesigner.Framework.Scanning.ScanningHelper scanningHelper)
        {
            ScanProject scanProject = parent.ScanProject;
            this.projectViewModel = parent;
            this.scanImage = scanImage;
            this.scanProject = scanProject;
            // One offline scan document is created per calculator and reused for every image
            // shape. GetImageCycleTime clears its vector images after each use.
            this.scanDocument = scanningHelper.CreateOfflineScanDocument(QOK.A(81926),
                ScanMaster.PropertyViewer.ShapePropertyUtil.GetDistanceUnit(scanImage.ShapeDocument.Units.UnitType), ROK.A(1928) != 0);
            this.CycleTimeInfoTotal = new CycleTimeInfo();
            this.CycleTimeInfoSelectedShapes = new CycleTimeInfo();
            this.shapeQueue = new Queue<ShapeCycleTimeItem>();
            this.shapesQueuedEvent = new AutoResetEvent(ROK.A(1932) != 0);
            this.IsCycleTimeValid = ROK.A(1936) != 0;
            this.requestQueue = new Queue<CycleTimeRequest>();
            this.requestLock = new object();
            this.monitorEvent = new AutoResetEvent(ROK.A(1940) != 0);
            this.calculationEndedEvent = new AutoResetEvent(ROK.A(1944) != 0);
            this.requestSemaphore = new Semaphore(ROK.A(1948), ROK.A(1952));
            this.calculationSemaphore = new Semaphore(ROK.A(1956), ROK.A(1960));
            // The monitor thread is started before the calculating thread. Both block at once on
            // their semaphores until UpdateSelectedShapes or Stop releases them.
            this.monitorThread = new Thread(this.MonitorCalculationRequests);
            this.monitorThread.Name = ScanMaster.Designer.Framework.ScanMasterDesignerMessage.ThreadName_CycleTimeCalculator_CycleTimeMonitorAndStartCalculationThread;
            this.monitorThread.Start();
            this.calculatingThread = new Thread(this.RunCycleTimeCalculation);
            this.calculatingThread.Name = ScanMaster.Designer.Framework.ScanMasterDesignerMessage.ThreadName_CycleTimeCalculator_CycleTimeCalculatingThread;
            this.calculatingThread.Start();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The estimated cycle time info for the entire document.
        /// </summary>
        public CycleTimeInfo CycleTimeInfoTotal
        {
            get { return this.cycleTimeInfoTotal; }
            private set { this.cycleTimeInfoTotal = value; }
        }

        /// <summary>
        /// The estimated cycle time info for the selected shapes.
        /// </summary>
        public CycleTimeInfo CycleTimeInfoSelectedShapes
        {
            get { return this.cycleTimeInfoSelectedShapes; }
            private set { this.cycleTimeInfoSelectedShapes = value; }
        }

        /// <summary>
        /// The number of shapes selected when calculating the cycle time.
        /// </summary>
        public int SelectedShapeCount
        {
            get { return this.selectedShapeCount; }
            private set { this.selectedShapeCount = value; }
        }

        /// <summary>
        /// Gets the amount of time it takes to mark.
        /// </summary>
        /// <value>The mark time.</value>
        public float MarkTime
        {
            // All the time properties read the selected-shapes info. The full-document info is
            // used only as the percentage denominator.
            get { return this.CycleTimeInfoSelectedShapes.MarkTime; }
        }

        /// <summary>
        /// Gets the amount of time it takes to jump.
        /// </summary>
        /// <value>The jump time.</value>
        public float JumpTime
        {
            get { return this.CycleTimeInfoSelectedShapes.JumpTime; }
        }

        /// <summary>
        /// Gets the amount of time it takes to delay.
        /// </summary>
        /// <value>The delay time.</value>
        public float DelayTime
        {
            get { return this.CycleTimeInfoSelectedShapes.DelayTime; }
        }

        /// <summary>
        /// Gets the mark time percentage.
        /// </summary>
        /// <value>The mark time percentage.</value>
        public float MarkTimePercentage
        {
            // The percentage divides by the full-document total. With a zero total the float
            // division yields NaN or Infinity instead of throwing. Only EstimatedTimePercentage
            // checks for that.
            get { return (this.CycleTimeInfoSelectedShapes.MarkTime / this.CycleTimeInfoTotal.TotalTime) * ROK.esw(1308); }
        }

        /// <summary>
        /// Gets the jump time percentage.
        /// </summary>
        /// <value>The jump time percentage.</value>
        public float JumpTimePercentage
        {
            get { return (this.CycleTimeInfoSelectedShapes.JumpTime / this.CycleTimeInfoTotal.TotalTime) * ROK.esw(1312); }
        }

        /// <summary>
        /// Gets the delay time percentage.
        /// </summary>
        /// <value>The delay time percentage.</value>
        public float DelayTimePercentage
        {
            get { return (this.CycleTimeInfoSelectedShapes.DelayTime / this.CycleTimeInfoTotal.TotalTime) * ROK.esw(1316); }
        }

        /// <summary>
        /// Gets the cycle time.
        /// </summary>
        /// <value>The estimated cycle time value.</value>
        public float EstimatedCycleTime
        {
            get { return this.CycleTimeInfoSelectedShapes.TotalTime; }
        }

        /// <summary>
        /// Gets the estimated time percentage.
        /// </summary>
        /// <value>The estimated time percentage.</value>
        public float EstimatedTimePercentage
        {
            get
            {
                float percentage = ROK.esw(1320);

                // The division is guarded here, so an empty document reports the default value
                // instead of NaN.
                if (this.CycleTimeInfoTotal.TotalTime > ROK.esw(1324))
                {
                    percentage = (this.CycleTimeInfoSelectedShapes.TotalTime * ROK.esw(1328)) / this.CycleTimeInfoTotal.TotalTime;
                }

                return percentage;
            }
        }

        /// <summary>
        /// Gets the total time it takes to mark, jump to the desired mark points and delay when necessary.
        /// </summary>
        /// <value>The total time.</value>
        public float TotalTime
        {
            get { return this.CycleTimeInfoSelectedShapes.TotalTime; }
        }

        public bool IsCycleTimeValid
        {
            get { return this.GetFromStore(() => IsCycleTimeValid); }
            set { this.SetToStore(() => IsCycleTimeValid, value); }
        }

        public Ixtador.Framework.UnitType UnitType
        {
            get { return this.unitType; }
            set { this.unitType = value; }
        }

        #endregion Public Properties

        #region Private methods

        /// <summary>
        /// This method calculates the cycle time. Calls the <see cref="CalculateShapeCycleTime"/> method
        /// for each queued shape.
        /// </summary>
        private void RunCycleTimeCalculation()
        {
            IxtadorPoint lastPoint = null;
            ShapeCycleTimeItem item = null;
            object syncRoot = null;
            bool lockTaken = ROK.A(1344) != 0;
            IDisposable disposableShape = null;

            try
            {
                // Each outer iteration is one full pass over the document for the selection held
                // in selectedShapeIds. The pass is started by a calculationSemaphore release from
                // MonitorCalculationRequests, or from Stop.
                while (!this.isStopRequested)
                {
                    //wait until MonitorCalculationRequests signals that there is new task to process
                    this.calculationSemaphore.WaitOne();

                    // Stop releases the semaphore only to wake this thread. The flag is checked
                    // again so that wake-up does not start a pass.
                    if (this.isStopRequested)
                    {
                        break;
                    }

                    // The layer and shape cursors, both totals and the queueing flag are reset
                    // here, on this thread, before any shape is queued. QueueShapes resumes from
                    // these cursors on the main thread.
                    this.layerIndex = ROK.A(1332);
                    this.shapeIndex = ROK.A(1336);
                    this.CycleTimeInfoTotal = new CycleTimeInfo();
                    this.CycleTimeInfoSelectedShapes = new CycleTimeInfo();
                    this.isQueueingDone = ROK.A(1340) != 0;

                    // The count is taken before QueueShapes starts removing found ids from the
                    // same list. Read later, it would always shrink toward the end of the pass.
                    this.SelectedShapeCount = this.selectedShapeIds.Count;

                    lastPoint = new IxtadorPoint();
                    // Shapes are pulled in batches. An empty queue asks the main thread for the
                    // next batch, and the loop ends when QueueShapes reports that no layers remain
                    // or a restart is requested.
                    while (!this.isQueueingDone && !this.isRestartRequested)
                    {
                        item = null;

                        //dequeue a shape that needs to be processed
                        syncRoot = ((ICollection)this.shapeQueue).SyncRoot;
                        lockTaken = ROK.A(1344) != 0;
                        try // finally
                        {
                            Monitor.Enter(syncRoot, ref lockTaken);
                            if (this.shapeQueue.Count > ROK.A(1348))
                            {
                                item = this.shapeQueue.Dequeue();
                            }
                        }
                        finally
                        {
                            if (lockTaken)
                            {
                                Monitor.Exit(syncRoot);
                            }
                        }

                        if (item == null)
                        {
                            //if there are no more shapes to process, then have the main thread queue
                            //the next shapes of the document
                            DispatcherHelper.BeginInvokeOnMain(new Action(this.QueueShapes), DispatcherPriority.Normal);

                            // waits until the main thread has queued the next shapes
                            this.shapesQueuedEvent.WaitOne();
                        }
                        else
                        {
                            //calculate the cycle time of the shape
                            this.CalculateShapeCycleTime(item, ref lastPoint);

                            //dispose the shape if it is disposable
                            disposableShape = item.Shape as IDisposable;
                            if (disposableShape != null)
                            {
                                disposableShape.Dispose();
                            }
                        }
                    }

                    // A pass that ended because of a restart publishes nothing. Only the handshake
                    // event is set, so the half-summed totals never reach the view.
                    if (!this.isRestartRequested)
                    {
                        //if it ended prematurly then do not call the cycle time calculated method
                        DispatcherHelper.BeginInvokeOnMain(new Action(this.OnCycleTimeCalculated), DispatcherPriority.Normal);
                    }
                    else
                    {
                        this.calculationEndedEvent.Set();
                    }
                }
            }
            catch (Exception ex)
            {
                //show the exception but dont throw, to keep app acting if there is an issue.
                System.Windows.Forms.DialogResult result = MessageBoxUtil.ShowError(string.Format(CultureInfo.CurrentCulture,
                    MJJ.DatabaseConnection_ConnectionFailed, ex.Message));
            }
        }

        /// <summary>
        /// This method is called by <see cref="RunCycleTimeCalculation"/> when the cycle time calculation has
        /// completed without premature termination.
        /// </summary>
        private void OnCycleTimeCalculated()
        {
            // This runs on the main thread some time after the pass ended. A stop or restart may
            // have been requested in between, and then results are not published.
            if (!this.isStopRequested)
            {
                if (!this.isRestartRequested)
                {
                    this.RaisePropertiesChanged();

                    //next update 
                    this.IsCycleTimeValid = (this.SelectedShapeCount > ROK.A(1360));
                }

                //signal that the calculation has ended
                this.calculationEndedEvent.Set();
            }
        }

        /// <summary>
        /// This method queues the next shapes of the document for the calculating thread
        /// and signals it when they are available.
        /// </summary>
        private void QueueShapes()
        {
            if (!this.isStopRequested)
            {
                // This runs on the main thread through BeginInvokeOnMain. layerIndex and
                // shapeIndex persist between calls, so each call continues where the previous
                // batch stopped.
                ShapeDocument shapeDocument = this.scanImage.ShapeDocument;
                // This is evaluated before the loop, so it reflects the state at the start of this
                // batch. The consumer's loop checks it after draining the batch.
                this.isQueueingDone = (this.layerIndex < shapeDocument.LayerList.Count) == (ROK.A(1364) != 0);
                int maxShapeCount = ROK.A(1368);

                object syncRoot = ((ICollection)this.shapeQueue).SyncRoot;
                bool lockTaken = ROK.A(1372) != 0;
                try // finally
                {
                    Monitor.Enter(syncRoot, ref lockTaken);
                    int queuedShapeCount = ROK.A(1376);
                    // When the selection is or becomes empty, the loop stops walking shapes.
                    // Shapes after the last selected one are therefore not queued.
                    bool allSelectedShapesFound = this.selectedShapeIds.Count == ROK.A(1380);
                    while (this.layerIndex < shapeDocument.LayerList.Count)
                    {
                        IxtadorLayer layer = shapeDocument.LayerList[this.layerIndex];
                        while (this.shapeIndex < layer.ShapeList.Count && !this.isRestartRequested && !allSelectedShapesFound)
                        {
                            IxtadorShape shape = layer.ShapeList[this.shapeIndex];

                            //check if shape is selected
                            int selectedIndex = this.selectedShapeIds.IndexOf(shape.Id);
                            bool isSelected = ROK.A(1384) != 0;
                            if (selectedIndex >= ROK.A(1388))
                            {
                                isSelected = ROK.A(1392) != 0;
                                this.selectedShapeIds.RemoveAt(selectedIndex);
                                allSelectedShapesFound = this.selectedShapeIds.Count == ROK.A(1396);
                            }

                            // Laser properties are resolved here on the main thread with the layer
                            // and image context. The calculating thread only reads the item.
                            LaserProperties laserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(shape, layer, this.scanImage);
                            //create a new cycle time item for this shape
                            ShapeCycleTimeItem item = new ShapeCycleTimeItem()
                            {
                                Shape = shape.Clone(),
                                IsSelected = isSelected,
                                LaserProperties = laserProperties
                            };

                            //enqueue this cycle time item
                            this.shapeQueue.Enqueue(item);
                            queuedShapeCount += ROK.A(1400);
                            // On a full batch, shapeIndex is not advanced and the loop breaks.
                            // This leaves the cursor on the shape just queued, which the next call
                            // reads again.
                            if (queuedShapeCount > maxShapeCount)
                            {
                                break;
                            }
                            this.shapeIndex += ROK.A(1404);
                        }

                        // This leaves the layer loop too, so layerIndex is not advanced past a
                        // layer that was only partly queued.
                        if (queuedShapeCount > maxShapeCount)
                        {
                            break;
                        }

                        // The shape cursor is not reset when moving to the next layer. Only
                        // RunCycleTimeCalculation resets it at the start of a pass.
                        this.layerIndex += ROK.A(1408);
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(syncRoot);
                    }
                }
                // This is set even when nothing was queued, so the waiting calculating thread
                // always wakes up and rechecks isQueueingDone.
                this.shapesQueuedEvent.Set();
            }
        }

        /// <summary>
        /// This method is called by the <see cref="RunCycleTimeCalculation"/> method to start
        /// calcualting the cycle time information of an individual shape.
        /// </summary>
        /// <param name="item">the shape with its laser properties</param>
        /// <param name="lastPoint">used to store the next mark point</param>
        private void CalculateShapeCycleTime(ShapeCycleTimeItem item, ref IxtadorPoint lastPoint)
        {
            IxtadorShape shape = item.Shape;

            // Shapes with this flag bit set are skipped completely and add nothing to either
            // total.
            if (((int)shape.ShapeFlag & ROK.A(1468)) == 0)
            {
                LaserProperties laserProperties = item.LaserProperties;
                // A shape without laser properties contributes nothing. It still updates no last
                // point, so the next jump is measured from the previous shape.
                if (laserProperties != null)
                {
                    //calculate the shape's cycle time info
                    CycleTimeInfo cycleTimeInfo = CycleTimeCalculator.GetShapeCycleTime(ref lastPoint, shape, this.scanImage.ShapeDocument,
                        laserProperties, this.scanDocument, this.variablePolyDelayEnable, this.projectViewModel);

                    //if selected then add the cycle time to the cycle time of the selected shapes
                    if (item.IsSelected)
                    {
                        // Selected shapes are counted in both totals. The selected values are
                        // therefore always a subset of the total, which the percentage properties
                        // rely on.
                        CycleTimeCalculator.AddCycleTimeInfo(cycleTimeInfo, this.CycleTimeInfoSelectedShapes);
                    }

                    //add the cycle time to the total cycle time
                    CycleTimeCalculator.AddCycleTimeInfo(cycleTimeInfo, this.CycleTimeInfoTotal);
                }
            }
        }

        /// <summary>
        /// Raises the properties changed.
        /// </summary>
        private void RaisePropertiesChanged()
        {
            this.RaisePropertyChanged(() => this.MarkTime);
            this.RaisePropertyChanged(() => this.JumpTime);
            this.RaisePropertyChanged(() => this.DelayTime);
            this.RaisePropertyChanged(() => this.MarkTimePercentage);
            this.RaisePropertyChanged(() => this.JumpTimePercentage);
            this.RaisePropertyChanged(() => this.DelayTimePercentage);
            this.RaisePropertyChanged(() => this.EstimatedCycleTime);
            this.RaisePropertyChanged(() => this.TotalTime);
            this.RaisePropertyChanged(() => this.SelectedShapeCount);
            this.RaisePropertyChanged(() => this.IsCycleTimeValid);
            this.RaisePropertyChanged(() => this.EstimatedTimePercentage);
        }

        /// <summary>
        /// This method adds the passed in estimated cycle time value to the 
        /// total estimated cycle time value.
        /// </summary>
        /// <param name="source">estimated cycle time value</param>
        /// <param name="total">total estimated cycle time value</param>
        private static void AddCycleTimeInfo(CycleTimeInfo source, CycleTimeInfo total)
        {
            total.DelayTime += source.DelayTime;
            total.MarkTime += source.MarkTime;
            total.JumpTime += source.JumpTime;
        }

        public static ShapeExplodeResult ExplodeShape(IxtadorShape shape, ShapeDocument shapeDocument)
        {
            if (shape != null)
            {
                float scale = CycleTimeCalculator.GetShapeScale(shape, shapeDocument.Units);
                return ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsAndLines, ROK.A(1476) != 0, scale);
            }

            return null;
        }

        /// <summary>
        /// This method is used to start the processing of a shape based on which
        /// shape it is. It determines lines,polylines and dots, and applies the correct
        /// calculations for each type.
        /// </summary>
        /// <param name="lastPoint">used to track the movements of the galvos</param>
        /// <param name="shape">shape to get cycle time info for</param>
        /// <param name="shapeDocument">shape document</param>
        /// <param name="laserProperties">laser properties used to mark the shape</param>
        /// <param name="scanDocument">scan document used to create rasters if needed</param>
        /// <param name="variablePolyDelayEnable">variable poly delay is enabled in the scan scettings</param>
        /// <param name="projectViewModel">the project holding the laser settings</param>
        /// <returns>the estimated cycle time info</returns>
        private static CycleTimeInfo GetShapeCycleTime(ref IxtadorPoint lastPoint, IxtadorShape shape, ShapeDocument shapeDocument,
            LaserProperties laserProperties, ScanDocument scanDocument, bool variablePolyDelayEnable, TwoDScanProjectEditorVM projectViewModel)
        {
            CycleTimeInfo cycleTimeInfo = null;

            //initalize shape locations
            float scale = CycleTimeCalculator.GetShapeScale(shape, shapeDocument.Units);

            //determine the shape 
            if (shape.ShapeType == IxtadorShapeType.Dot)
            {
                IxtadorDot dot = shape as IxtadorDot;

                //process dot
                cycleTimeInfo = CycleTimeCalculator.GetDotCycleTime(ref lastPoint, dot, laserProperties);
            }
            if (shape.ShapeType == IxtadorShapeType.Line)
            {
                IxtadorLine line = shape as IxtadorLine;

                //process line
                cycleTimeInfo = CycleTimeCalculator.GetLineCycleTime(ref lastPoint, line, laserProperties);
            }
            ShapeExplodeResult explodeResult = null;

            if ((shape.ShapeType == DrillShape.DrillShapeType) ||
                (shape.ShapeType == IxtadorShapeType.SimpleText) ||
                (shape.ShapeType == IxtadorShapeType.Text))
            {
                //explode the shape on the main thread
                Func<IxtadorShape, ShapeDocument, ShapeExplodeResult> explode = ExplodeShape;
                // This blocks the calculating thread until the main thread has exploded the
                // shape.
                explodeResult = DispatcherHelper.InvokeOnMain(
                    explode, DispatcherPriority.Normal,
                    shape, shapeDocument) as ShapeExplodeResult;
            }
            else if (shape.ShapeType == IxtadorShapeType.Image)
            {
                // scanDocument is null when called from CalculateDocumentCycleTime. Image
                // shapes then add nothing.
                if (scanDocument != null)
                {
                    cycleTimeInfo = CycleTimeCalculator.GetImageCycleTime(shape as IxtadorImage, scanDocument, laserProperties,
                        shapeDocument.Units, projectViewModel);
                }
            }
            else if (cycleTimeInfo == null)
            {
                // A dot or a line is timed by its own arm above: exploded, it would come back as
                // itself and be counted twice.
                explodeResult = ShapeExploder.ExplodeShapes(shape.Clone(), ExplodeOption.DotsAndLines,
                    ROK.A(1540) != 0, scale);
            }

            // When no branch produced info, an empty one is used so the exploded segments
            // below can be added to it.
            if (cycleTimeInfo == null)
            {
                cycleTimeInfo = new CycleTimeInfo();
            }

            if (explodeResult != null)
            {
                // Only polylines, lines and dots from the explode are timed. Every other
                // result type is ignored. lastPoint is threaded through so each jump starts at
                // the end of the previous segment.
                foreach (IxtadorShape resultShape in explodeResult.ResultShapes)
                {
                    if (resultShape.ShapeType == IxtadorShapeType.Polyline)
                    {
                        IxtadorPolyline polyline = resultShape as IxtadorPolyline;
                        CycleTimeCalculator.AddCycleTimeInfo(CycleTimeCalculator.GetPolylineCycleTime(ref lastPoint,
                            polyline, laserProperties, variablePolyDelayEnable), cycleTimeInfo);
                    }
                    else if (resultShape.ShapeType == IxtadorShapeType.Line)
                    {
                        IxtadorLine line = resultShape as IxtadorLine;
                        CycleTimeCalculator.AddCycleTimeInfo(CycleTimeCalculator.GetLineCycleTime(ref lastPoint, line, laserProperties), cycleTimeInfo);
                    }
                    else if (resultShape.ShapeType == IxtadorShapeType.Dot)
                    {
                        IxtadorDot dot = resultShape as IxtadorDot;
                        CycleTimeCalculator.AddCycleTimeInfo(CycleTimeCalculator.GetDotCycleTime(ref lastPoint, dot, laserProperties), cycleTimeInfo);
                    }
                }
            }

            return cycleTimeInfo;
        }

        /// <summary>
        /// determines the accumulated distance of the lines making up a polyline
        /// and then determines the time to mark the polyline based on speed
        /// and closed/open
        /// </summary>
        /// <param name="polyline"></param>
        /// <param name="props"></param>
        /// <returns></returns>
        private static float GetPolylineMarkTime(IxtadorPolyline polyline, LaserProperties props)
        {
            float markTime = ROK.esw(1628);
            int index = ROK.A(1632);
            // Each consecutive vertex pair adds one segment. A closed polyline adds one more
            // segment from the last vertex back to the first.
            while (index < polyline.Vertices.Count - ROK.A(1644))
            {
                markTime += CycleTimeCalculator.GetMarkTime(polyline.Vertices[index], polyline.Vertices[index + ROK.A(1636)], props);
                index += ROK.A(1640);
            }

            if (polyline.Closed)
            {
                markTime += CycleTimeCalculator.GetMarkTime(polyline.Vertices[polyline.Vertices.Count - ROK.A(1648)],
                    polyline.Vertices[ROK.A(1652)], props);
            }

            return markTime;
        }

        /// <summary>
        /// determines the delays of the polyline. If there are more vertices making up the polyline,
        /// the joint corner delays are added, depending on <c>useVariablePolyDelay</c>.
        /// (refer to <see cref="GetJointCornerDelay"/> for more details)
        /// </summary>
        /// <param name="polyline">The polyline for which the delay is calculated.</param>
        /// <param name="props"></param>
        /// <param name="useVariablePolyDelay"></param>
        /// <returns></returns>
        private static float GetPolylineDelay(IxtadorPolyline polyline, LaserProperties props, bool useVariablePolyDelay)
        {
            float delay = ROK.esw(1656);

            // Corner delays apply only to polylines with enough vertices to have a corner. Shorter
            // ones get no poly delay and no mark delay from this method.
            if (polyline.Vertices.Count > ROK.A(1660))
            {
                int index = ROK.A(1664);
                while (index < polyline.Vertices.Count - ROK.A(1684))
                {
                    if (index < polyline.Vertices.Count - ROK.A(1668))
                    {
                        delay += CycleTimeCalculator.GetJointCornerDelay(polyline.Vertices[index], polyline.Vertices[index + ROK.A(1672)],
                            polyline.Vertices[index + ROK.A(1676)], props, useVariablePolyDelay);
                    }
                    index += ROK.A(1680);
                }

                // A closed polyline adds the corner at the last vertex, formed by the last two
                // vertices and the first one.
                if (polyline.Closed)
                {
                    delay += CycleTimeCalculator.GetJointCornerDelay(polyline.Vertices[polyline.Vertices.Count - ROK.A(1688)],
                        polyline.Vertices[polyline.Vertices.Count - ROK.A(1692)], polyline.Vertices[ROK.A(1696)], props, useVariablePolyDelay);
                }

                // Mark delay is added once per polyline, not once per corner.
                delay += props.MarkDelay * ROK.esw(1700);
            }

            return delay;
        }

        /// <summary>
        /// Calculates the time to mark the dot and the time it takes to
        /// jump to the dot.
        /// </summary>
        /// <param name="firstPoint"></param>
        /// <param name="dot"></param>
        /// <param name="props"></param>
        /// <returns></returns>
        private static CycleTimeInfo GetDotCycleTime(ref IxtadorPoint firstPoint, IxtadorDot dot, LaserProperties props)
        {
            float jumpTime = CycleTimeCalculator.GetJumpTime(firstPoint, new IxtadorPoint(dot.X, dot.Y), props);
            // Dot mark time comes from a per-dot property registered on the shape's extender,
            // scaled by a fixed factor.
            float markTime = dot.Extender.GetProperty<int>(QOK.A(81823)) * ROK.esw(1704);
            float jumpDelay = props.JumpDelay * ROK.esw(1708);
            float markDelay = props.MarkDelay * ROK.esw(1712);

            // The galvo position moves to the dot, so the next shape's jump is measured from here.
            firstPoint = new IxtadorPoint(dot.X, dot.Y);

            CycleTimeInfo cycleTimeInfo = new CycleTimeInfo();
            // Jump, mark and all delays are multiplied by the repeat count. A repeat count of zero
            // gives zero time for the dot.
            cycleTimeInfo.JumpTime += jumpTime * props.RepeatCount;
            cycleTimeInfo.MarkTime += markTime * props.RepeatCount;
            cycleTimeInfo.DelayTime += (jumpDelay + markDelay) * props.RepeatCount;

            return cycleTimeInfo;
        }

        /// <summary>
        /// Transforms the passed in drill shape to match the current coordinate system.
        /// </summary>
        private static void TransformDrillShape(DrillShape drillShape)
        {
            using (Matrix matrix = DrillShapeUtil.GetTransformationMatrix(drillShape))
            {
                float m11 = matrix.Elements[ROK.A(1716)];
                float m12 = matrix.Elements[ROK.A(1720)];
                float m21 = matrix.Elements[ROK.A(1724)];
                float m22 = matrix.Elements[ROK.A(1728)];
                float offsetX = matrix.Elements[ROK.A(1732)];
                float offsetY = matrix.Elements[ROK.A(1736)];

                foreach (DrillPoint drillPoint in drillShape.DrillPointList)
                {
                    float x = drillPoint.X;
                    drillPoint.X = (x * m11 + drillPoint.Y * m21 + offsetX);
                    drillPoint.Y = (x * m12 + drillPoint.Y * m22 + offsetY);
                }
            }
        }

        /// <summary>
        /// Calculates the time to jump to the start point of the line, to mark it
        /// from its start point to its end point and the delays.
        /// </summary>
        /// <param name="firstPoint"></param>
        /// <param name="line"></param>
        /// <param name="props"></param>
        /// <returns></returns>
        private static CycleTimeInfo GetLineCycleTime(ref IxtadorPoint firstPoint, IxtadorLine line, LaserProperties props)
        {
            float jumpTime = CycleTimeCalculator.GetJumpTime(firstPoint, new IxtadorPoint(line.StartPoint.X, line.StartPoint.Y), props);
            float markTime = CycleTimeCalculator.GetMarkTime(line.StartPoint, line.EndPoint, props);
            float jumpDelay = props.JumpDelay * ROK.esw(1740);
            float markDelay = props.MarkDelay * ROK.esw(1744);

            //corners laser on delay in microseconds
            float laserOnDelay = (props.LaserOnDelay < ROK.A(1748)) ? ROK.esw(1756) * -props.LaserOnDelay : ROK.esw(1752);

            // The next jump starts at the line's end point, because the line is marked from start
            // to end.
            firstPoint = new IxtadorPoint(line.EndPoint.X, line.EndPoint.Y);


            CycleTimeInfo cycleTimeInfo = new CycleTimeInfo();
            cycleTimeInfo.JumpTime += jumpTime * props.RepeatCount;
            cycleTimeInfo.MarkTime += markTime * props.RepeatCount;
            cycleTimeInfo.DelayTime += (jumpDelay + markDelay + laserOnDelay) * props.RepeatCount;

            return cycleTimeInfo;
        }

        /// <summary>
        /// This method calculates the cycle time info for a polyline. It adds the
        /// distance and time from the previous point to the first point of the polyline.
        /// </summary>
        /// <param name="firstPoint">The point pointer to the initial position.</param>
        /// <param name="polyline">The polyline to process.</param>
        /// <param name="props">The laser properties used in calculation.</param>
        /// <param name="useVariablePolyDelay">Whether the variable poly delay is used.</param>
        /// <returns>the estimated cycle time</returns>
        private static CycleTimeInfo GetPolylineCycleTime(ref IxtadorPoint firstPoint, IxtadorPolyline polyline, LaserProperties props, bool useVariablePolyDelay)
        {
            float jumpTime = ROK.esw(1760);
            float jumpDelay = ROK.esw(1764);
            //corners laser on delay in microseconds
            float laserOnDelay = (props.LaserOnDelay < ROK.A(1768)) ? ROK.esw(1776) * -props.LaserOnDelay : ROK.esw(1772);

            // When lastPoint is null there is no known position, so no jump time or jump delay is
            // charged.
            if (firstPoint != null)
            {
                if (polyline.Vertices.Count > ROK.A(1780))
                {
                    jumpTime = CycleTimeCalculator.GetJumpTime(firstPoint, polyline.Vertices[ROK.A(1784)], props);
                    jumpDelay = props.JumpDelay * ROK.esw(1788);
                }
            }

            float markTime = CycleTimeCalculator.GetPolylineMarkTime(polyline, props);
            float polylineDelay = CycleTimeCalculator.GetPolylineDelay(polyline, props, useVariablePolyDelay);

            // A closed polyline ends back at its first vertex, so that vertex becomes the next
            // start point. An open one ends at its last vertex.
            if (!polyline.Closed)
            {
                firstPoint = polyline.Vertices[polyline.Vertices.Count - ROK.A(1792)];
            }
            else
            {
                firstPoint = polyline.Vertices[ROK.A(1796)];
            }

            CycleTimeInfo cycleTimeInfo = new CycleTimeInfo();
            cycleTimeInfo.JumpTime += jumpTime * props.RepeatCount;
            cycleTimeInfo.MarkTime += markTime * props.RepeatCount;
            cycleTimeInfo.DelayTime += (jumpDelay + polylineDelay + laserOnDelay) * props.RepeatCount;

            return cycleTimeInfo;
        }

        /// <summary>
        /// Gives the time to mark from point1 to point2. If a wobble is used, the
        /// marking speed is reduced by the wobble overlap percentage.
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="properties"></param>
        /// <returns>The time to travel from point1 to point2</returns>
        private static float GetMarkTime(IxtadorPoint point1, IxtadorPoint point2, LaserProperties properties)
        {
            float distance = point1.DistanceTo(point2);
            float speed = properties.MarkingSpeed;

            if (properties.WobbleThickness > ROK.esw(1800))
            {
                // With a wobble, the effective speed is reduced by the overlap percentage. A
                // higher overlap gives a slower speed and a longer mark time.
                speed = ((ROK.esw(1804) - (properties.WobbleOverlapPercentage / ROK.esw(1808))) * properties.MarkingSpeed) / ROK.esw(1812);
            }

            // A zero marking speed produces Infinity, or NaN for zero distance, instead of an
            // exception, and this propagates into the totals.
            return distance / speed;
        }

        /// <summary>
        /// Determines length and time to jump between the two points.
        /// </summary>
        /// <param name="point1"></param>
        /// <param name="point2"></param>
        /// <param name="props"></param>
        /// <returns></returns>
        private static float GetJumpTime(IxtadorPoint point1, IxtadorPoint point2, LaserProperties props)
        {
            if (point1 != null)
            {
                // Coincident points, or an unknown start, cost no jump time.
                if (!point1.EqualXY(point2))
                {
                    return point1.DistanceTo(point2) / props.JumpSpeed;
                }
            }

            return ROK.esw(1816);
        }

        /// <summary>
        /// Determines the angle difference between the three given points. Delay is then determined by using the
        /// angle formula based on the determined angle.
        /// </summary>
        /// <param name="pointA">The first point in the polyline for which the joint corner delay is being calculated.</param>
        /// <param name="pointB">The second point in the polyline for which the joint corner delay is being calculated.</param>
        /// <param name="pointC">The third point in the polyline for which the joint corner delay is being calculated.</param>
        /// <param name="props">Laser properties needed to calculate the correct delay.</param>
        /// <param name="useVariablePolyDelay">Whether the angle is taken into account.</param>
        /// <returns>The delay to mark from PointA to PointC going through PointB.</returns>
        private static float GetJointCornerDelay(IxtadorPoint pointA, IxtadorPoint pointB, IxtadorPoint pointC, LaserProperties props, bool useVariablePolyDelay)
        {
            float lengthProduct, deltaY1, deltaX2, deltaY2, cosine;
            if (useVariablePolyDelay)
            {
                lengthProduct = pointA.DistanceTo(pointB) * pointB.DistanceTo(pointC);

                // Corners with a zero-length side have no defined angle. They fall back to the
                // fixed poly delay.
                if (lengthProduct > ROK.esw(1820))
                {
                    float deltaX1 = pointB.X - pointA.X;
                    deltaY1 = pointB.Y - pointA.Y;

                    deltaX2 = pointC.X - pointB.X;
                    deltaY2 = pointC.Y - pointB.Y;
                    // cosine is the dot product of the two segment directions over their lengths.
                    // It is 1 when the path goes straight on and -1 when it turns back.
                    cosine = (deltaX1 * deltaX2 + deltaY1 * deltaY2) / lengthProduct;

                    // The delay scales with how far the path turns, so a straight continuation
                    // costs the least and a reversal the most.
                    return (float)(props.PolyDelay * Math.Abs(ROK.esw(1824) - cosine)) * ROK.esw(1828);
                }
                return props.PolyDelay * ROK.esw(1832);
            }
            else
            {
                return props.PolyDelay * ROK.esw(1836);
            }
        }

        /// <summary>
        /// Method to get the scale for the shape passed in.
        /// </summary>
        /// <param name="shape">The shape you want the scale for.</param>
        /// <param name="unit">The unit you want to get the scale in.</param>
        /// <returns></returns>
        private static float GetShapeScale(IxtadorShape shape, Ixtador.Framework.Unit unit)
        {
            float scale = ROK.esw(1840);

            // Text-like shapes use their own scale property when it is registered, otherwise the
            // default. All other shapes are scaled from the document units.
            if ((shape.ShapeType == IxtadorShapeType.SimpleText) ||
                (shape.ShapeType == IxtadorShapeType.Text))
            {
                if ((shape.Extender != null) &&
                    (shape.Extender.IsPropertyRegistered(QOK.A(81850))))
                {
                    scale = shape.Extender.GetProperty<float>(QOK.A(81850));
                }
            }
            else
            {
                scale = CycleTimeCalculator.GetUnitScale(unit);
            }

            return scale;
        }

        /// <summary>
        /// Returns a scaling value in the custom units of the passed in unit.
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        private static float GetUnitScale(Ixtador.Framework.Unit unit)
        {
            // The scale is proportional to the document's custom units per inch.
            return ROK.esw(1860) * unit.CustomUnitsPerInch;
        }

        /// <summary>
        /// The is an overload function that takes in an image instead of a shape.
        /// This determines if we have a valid scan document. (Documents need to be
        /// offline.) then converts the image into a vector image of rasters.
        /// </summary>
        /// <param name="image">the image shape to use to create the vector image</param>
        /// <param name="scanDoc">the offline scan document to use to create the raster</param>
        /// <param name="props">the laser props to apply</param>
        /// <param name="unit">the units used by the shape docuemnt the image will be drawn on</param>
        /// <param name="projectViewModel">the project holding the laser settings</param>
        /// <returns>the estimated time to mark the image.</returns>
        private static CycleTimeInfo GetImageCycleTime(IxtadorImage image, ScanDocument scanDoc, LaserProperties props,
            Ixtador.Framework.Unit unit, TwoDScanProjectEditorVM projectViewModel)
        {
            CycleTimeInfo cycleTimeInfo = new CycleTimeInfo();
            RasterImageShape rasterImage = null;
            VectorImage vectorImage = null;
            float estimatedTime = ROK.esw(1864);

            if (scanDoc != null)
            {
                // using the raster image dialog, create the raster
                rasterImage = ShapeImageUtil.GetRasterImageShape(image, props, ROK.esw(1864), unit, ROK.A(1868) != 0);

                if (rasterImage != null)
                {
                    //create the temporary vector image
                    vectorImage = scanDoc.CreateVectorImage(QOK.A(81899), ScanMaster.PropertyViewer.ShapePropertyUtil.GetDistanceUnit(unit.UnitType));

                    if (projectViewModel != null)
                    {
                        ScanMaster.Utils.LaserPropertyHelper.ApplyLaserProperties(projectViewModel.LaserSettings, props, vectorImage);
                    }

                    //add raster image to the vectory image
                    vectorImage.AddRasterImage(rasterImage);

                    //calculate the time
                    estimatedTime = scanDoc.GetEstimatedCycleTime();

                    //delete the vector image
                    scanDoc.ClearVectorImages();

                    //assign estimated time to the cycle time model
                    cycleTimeInfo.MarkTime = estimatedTime;
                }
            }

            return cycleTimeInfo;
        }

        #endregion Private methods

        /// <summary>
        /// This method is called when the user selects shapes in the selected shapes control
        /// This will pass the shape ids in to process and update the cycle time
        /// </summary>
        /// <param name="shapeIdList"></param>
        /// <param name="variablePolyDelayEnable"></param>
        public void UpdateSelectedShapes(IList<int> shapeIdList, bool variablePolyDelayEnable)
        {
            object syncRoot = this.requestLock;
            bool lockTaken = ROK.A(1872) != 0;
            try // finally
            {
                Monitor.Enter(syncRoot, ref lockTaken);

                //stop the processing
                this.isRestartRequested = ROK.A(1876) != 0;

                //reset the calcualted value
                this.IsCycleTimeValid = ROK.A(1880) != 0;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(syncRoot);
                }
            }

            syncRoot = ((ICollection)this.requestQueue).SyncRoot;
            lockTaken = ROK.A(1884) != 0;
            try // finally
            {
                Monitor.Enter(syncRoot, ref lockTaken);

                //enqueue this list of shape id's and calculate
                this.requestQueue.Enqueue(new CycleTimeRequest()
                {
                    ShapeIDList = shapeIdList,
                    VariablePolyDelayEnable = variablePolyDelayEnable
                });
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(syncRoot);
                }
            }

            //signal to the MonitorCalculationRequests method with a new set of shapes that need to processed
            int previousCount = this.requestSemaphore.Release();
        }

        /// <summary>
        /// This method is called to signal the calculating and monitoring threads to stop processing.
        /// </summary>
        public void Stop()
        {
            object syncRoot = null;
            bool lockTaken = false;

            //this signals that it should stop processing everything immediately
            this.isStopRequested = ROK.A(1888) != 0;

            syncRoot = ((ICollection)this.requestQueue).SyncRoot;
            lockTaken = ROK.A(1892) != 0;
            try
            {
                Monitor.Enter(syncRoot, ref lockTaken);
                //empty the request queue
                this.requestQueue.Clear();
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(syncRoot);
                }
            }

            //signal methods that they can proceed
            bool isSet = this.shapesQueuedEvent.Set();
            int requestCount = this.requestSemaphore.Release();
            int calculationCount = this.calculationSemaphore.Release();

            //wait for methods to have ended
            this.monitorThread.Join();
            this.calculatingThread.Join();
        }

        /// <summary>
        /// This method adds the estimated time
        /// to mark a part on the document passed in. All laser properties
        /// are taken into account.
        /// </summary>
        /// <param name="shapeDoc">The shape document you want the estimated time for.</param>
        /// <param name="cycleTimeInfo">The cycle time info the estimated time is added to.</param>
        public static void CalculateDocumentCycleTime(ShapeDocument shapeDoc, CycleTimeInfo cycleTimeInfo)
        {
            // The document-level calculation runs on the calling thread with no selection. A null
            // scan document and project mean image shapes add zero.
            bool variablePolyDelayEnable = ROK.A(1896) != 0;

            //make point based on 0,0 of doc
            IxtadorPoint lastPoint = new IxtadorPoint();

            //cycle thru and process each shape
            foreach (IxtadorShape shape in shapeDoc)
            {
                if (((int)shape.ShapeFlag & ROK.A(1900)) == 0)
                {
                    LaserProperties laserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(shape);
                    if (laserProperties != null)
                    {
                        CycleTimeCalculator.AddCycleTimeInfo(CycleTimeCalculator.GetShapeCycleTime(ref lastPoint, shape, shapeDoc,
                            laserProperties, null, variablePolyDelayEnable, null), cycleTimeInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Waits for new calculation requests and starts the calculation of the estimated cycle time.
        /// (does not include file I/O time)
        /// </summary>
        private void MonitorCalculationRequests()
        {
            CycleTimeRequest request = null;
            object syncRoot = null;
            bool lockTaken = false;

            // This loop runs on its own thread. It turns each released requestSemaphore count into
            // at most one calculationSemaphore release.
            while (!this.isStopRequested)
            {
                // wait until there are new shapes to process.
                this.requestSemaphore.WaitOne();

                //wait for processing to end
                this.monitorEvent.WaitOne();

                //get the new shape list
                request = null;

                syncRoot = ((ICollection)this.requestQueue).SyncRoot;
                lockTaken = ROK.A(1904) != 0;
                try // finally
                {
                    Monitor.Enter(syncRoot, ref lockTaken);

                    //dequeue and throw away all but the last shape id list
                    while (this.requestQueue.Count > ROK.A(1908))
                    {
                        request = this.requestQueue.Dequeue();
                    }
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(syncRoot);
                    }
                }

                // request stays null when Stop cleared the queue or the semaphore was released
                // with nothing queued. In that case no calculation is started.
                if (request != null)
                {
                    //reset the processing
                    this.isRestartRequested = ROK.A(1912) != 0;

                    //wait for the calculation to end
                    this.calculationEndedEvent.WaitOne();

                    //set the processing to be resumed
                    this.isRestartRequested = ROK.A(1916) != 0;

                    //set new shape id list
                    this.selectedShapeIds = request.ShapeIDList;

                    //set the polydelay flag
                    this.variablePolyDelayEnable = request.VariablePolyDelayEnable;

                    //re-set the queue of shapes
                    this.shapeQueue = new Queue<ShapeCycleTimeItem>();

                    //signal the calculating thread that new shapes are available
                    bool isReset = this.shapesQueuedEvent.Reset();
                    int previousCount = this.calculationSemaphore.Release();
                }

                bool isSet = this.monitorEvent.Set();
            }
        }

        public void Dispose()
        {
            this.Dispose(ROK.A(1920) != 0);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the wait handles are released here. The threads are not stopped, so Stop should
        /// have completed first.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.isDisposed)
            {
                if (disposing)
                {
                    if (this.calculationEndedEvent != null)
                    {
                        this.calculationEndedEvent.Dispose();
                    }
                    if (this.shapesQueuedEvent != null)
                    {
                        this.shapesQueuedEvent.Dispose();
                    }
                    if (this.monitorEvent != null)
                    {
                        this.monitorEvent.Dispose();
                    }
                    if (this.requestSemaphore != null)
                    {
                        // A final release wakes any thread still waiting before the handle is
                        // closed.
                        int requestCount = this.requestSemaphore.Release();
                        this.requestSemaphore.Close();
                    }
                    if (this.calculationSemaphore != null)
                    {
                        int calculationCount = this.calculationSemaphore.Release();
                        this.calculationSemaphore.Close();
                    }
                }
            }
            this.isDisposed = ROK.A(1924) != 0;
        }

        #region Nested Class: ShapeCycleTimeItem

        /// <summary>
        /// This class is used to bundle the shapes with their properties.
        /// </summary>
        private class ShapeCycleTimeItem
        {
            #region Public Properties

            public IxtadorShape Shape { get; set; }
            public bool IsSelected { get; set; }
            public LaserProperties LaserProperties { get; set; }


            #endregion Public Properties
        }

        #endregion Nested Class: ShapeCycleTimeItem

        #region Nested Class: CycleTimeRequest

        /// <summary>
        /// This class is used to pass a new set of selected shapes to the calculation.
        /// </summary>
        private class CycleTimeRequest
        {
            #region Public Properties

            public bool VariablePolyDelayEnable { get; set; }
            public IList<int> ShapeIDList { get; set; }


            #endregion Public Properties
        }

        #endregion Nested Class: CycleTimeRequest
    }
}
