/*
 * A WPF view model that turns the open 2D scan project into scan documents and runs, saves,
 * pauses, resumes or aborts them on the scanning device the scanning service has selected.
 * StartStop asks for a loop count and hands off to ScanImage2. ScanImage2 first runs the re-tiling
 * checks in OnScanStarting, then serializes the project and applies any real-time tracing offset.
 * It then subscribes to the document's events, notifies extenders and starts the document. Running
 * documents are paired with their devices in deviceLookup, which the pause, resume and abort
 * commands and the status handler read. Script commands and messages from the running document are
 * routed back to the project, the active editor or the running job context.
 */
using A;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Threading;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.Base.ScriptMessaging;
using Ixtador.Framework;
using ScanMaster.Extender;
using ScanMaster.View;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Scanning;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using DialogResult = System.Windows.Forms.DialogResult;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxDefaultButton = System.Windows.Forms.MessageBoxDefaultButton;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
using MessageBoxOptions = System.Windows.Forms.MessageBoxOptions;

namespace ScanMaster.ViewModel
{
    /// <summary>
    /// Holds per-editor scan state: the helper that owns device access, the context of the most
    /// recent job, the document-to-device pairing and the real-time tracing form with its offset.
    /// </summary>
    internal class ScanProjectEditorViewModel : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Created in the constructor for this project; every start, release and device-project
        /// call goes through it.
        /// </summary>
        private ScanningHelper scanHelper;

        /// <summary>
        /// Set when ScanImage2 opens the tracing form. While it is set, the tracing offset is sent
        /// to the device after start instead of being added into the document. ScanImage2 clears it
        /// on a later run whose export setting is 0.
        /// </summary>
        private Boolean IsRTTracingEnabled = false;

        private TwoDScanProjectEditorVM project;

        /// <summary>
        /// Context of the last job started by ScanImage or ScanImage2. Script commands that nothing
        /// earlier in the chain handled are forwarded to it.
        /// </summary>
        private RunningJobContext runningJobContext;
        /// <summary>
        /// Two-way map between running scan documents and their devices. ScanImage2 fills it, and
        /// the status handler and AbortScanning remove entries. Pause, resume and abort look it up
        /// by device, in the reverse direction.
        /// </summary>
        private BiLookup<ScanDocument, ScanningDevice> deviceLookup;

        /// <summary>
        /// Kept across StartStop calls so the dialog reuses one view model. Its LoopCount is
        /// reseeded from GlobalHelper.JobIteration each time.
        /// </summary>
        private ChooseLoopCountViewModel loopCountViewModel;

        /// <summary>
        /// A fresh window is created on every StartStop call because a WPF window cannot be shown
        /// again once it has been closed.
        /// </summary>
        private ChooseLoopCountView loopCountWindow;

        /// <summary>
        /// Only the form opened by the latest tracing run is kept, so RemoveTracingScreen can close
        /// it.
        /// </summary>
        private ScanMaster.ViewModel.RealTimeTracing RTTracingFormInstance = null; //retrieve and track the current real time tracing form only.

        /// <summary>
        /// Starts at zero and is passed by reference to the tracing form, so the form can write the
        /// offset chosen during tracing back into this field. ScanImage2 zeroes it when tracing is
        /// off in the preferences.
        /// </summary>
        private OffsetVector RTTracingOffset = new OffsetVector(0f, 0f, 0f);

        /// <summary>
        /// Wires the helper to the application service's scanning service before any scan can run.
        /// </summary>
        public ScanProjectEditorViewModel(TwoDScanProjectEditorVM project)
        {
            this.project = project;
            this.scanHelper = new ScanningHelper(project);
            this.scanHelper.SetScanningService(project.TwoDScanProjectService.ApplicationService);
            this.deviceLookup = new BiLookup<ScanDocument, ScanningDevice>();
        }

        public ScanningHelper ScanningHelper
        {
            get
            {
                return this.scanHelper;
            }
        }

        /// <summary>
        /// Reacts to status changes of a scan document started here. On Stopped it releases the
        /// paired device, drops the pairing and clears IsMarkingStarted. On PreparationCompleted it
        /// restores the normal cursor. Every status change queues a command requery on the UI
        /// thread.
        /// </summary>
        void scanDocument_DocumentScanningStatusChanged(object sender, DocumentScanningStatusEventArgs e)
        {
            ScanDocument scanDoc = null;
            ScanningDevice device = null;
            try
            {
                scanDoc = sender as ScanDocument;
                if (e.ScanningStatus == DocumentScanningStatus.Stopped)
                {
                    // The indexer takes the document and returns its device. The null check below
                    // lets documents without a stored device still be removed and reset.
                    device = this.deviceLookup[scanDoc];
                    if (device != null)
                    {
                        this.scanHelper.ReleaseDevice(device);
                    }
                    this.deviceLookup.Remove(scanDoc);

                    this.project.IsMarkingStarted = false;
                }
                else if (e.ScanningStatus == DocumentScanningStatus.PreparationCompleted)
                {
                    // The status event can arrive off the UI thread, so cursor changes are posted
                    // to the main dispatcher.
                    DispatcherHelper.BeginInvokeOnMain(
                        new Action(() => System.Windows.Application.Current.MainWindow.Cursor = Cursors.Arrow), DispatcherPriority.Render);
                }

                // Queued at SystemIdle so WPF re-evaluates CanExecute for commands such as start
                // or stop after the status change has been applied.
                DispatcherHelper.BeginInvokeOnMain(
                        new Action(() => CommandManager.InvalidateRequerySuggested()), DispatcherPriority.SystemIdle);
            }
            catch (Exception ex)
            {
                // The same pattern is used in every method here: log the method, arguments and
                // locals at Error level, then rethrow so the caller still sees the failure.
                var currentMethodInfo = System.Reflection.MethodBase.GetCurrentMethod() as MethodInfo;
                var exceptionInfo = ex.TraceMessage(this, sender, e, currentMethodInfo, scanDoc, device);
                Logger.Instance.TraceEvent(System.Diagnostics.TraceEventType.Error, exceptionInfo);
                throw;
            }
        }

        /// <summary>
        /// Runs a script command through a chain of handlers that stops at the first one to claim
        /// it. The chain is the script API, then the literal "AbortJob" (which clears all project
        /// markers), then the active editor, then the running job context.
        /// </summary>
        void scanDoc_ScriptCommandReceived(object sender, ScriptCommandEventArgs e)
        {
            ScanDocument scanDoc = null;
            ScriptCommandReceivedEventArgs args = null;
            try
            {
                scanDoc = sender as ScanDocument;
                if (ScriptApiCommand.OnScriptCommand(scanDoc, e)) { return; }
                if (e.Command == "AbortJob")
                {
                    this.project.UnsetAllMarkers();
                    return;
                }
                if (this.project.ActiveEditor != null
                    && this.project.ActiveEditor.OnScriptCommandRecieved(scanDoc, e))
                {
                    return;
                }
                // Commands arriving before any job has been started here are dropped silently at
                // this point.
                if (this.runningJobContext != null)
                {
                    args = new ScriptCommandReceivedEventArgs(e.Command, e.Args);
                    this.runningJobContext.OnCommandReceived(args);
                }
            }
            catch (Exception ex)
            {
                var currentMethodInfo = System.Reflection.MethodBase.GetCurrentMethod() as MethodInfo;
                var exceptionInfo = ex.TraceMessage(this, sender, e, currentMethodInfo, scanDoc, args);
                Logger.Instance.TraceEvent(System.Diagnostics.TraceEventType.Error, exceptionInfo);
                throw;
            }
        }

        /// <summary>
        /// Forwards each script message to the project unchanged.
        /// </summary>
        void scanDoc_ScriptMessageReceived(object sender, ScriptMessageEventArgs e)
        {
            try
            {
                this.project.OnSerialCommandRecieved(e.ScriptMessage);
            }
            catch (Exception ex)
            {
                var currentMethodInfo = System.Reflection.MethodBase.GetCurrentMethod() as MethodInfo;
                var exceptionInfo = ex.TraceMessage(this, sender, e, currentMethodInfo);
                Logger.Instance.TraceEvent(System.Diagnostics.TraceEventType.Error, exceptionInfo);
                throw;
            }
        }

        /// <summary>
        /// Turns the estimated cycle time in seconds into a report message for the project. For
        /// example, 90 gives "Cycle time: 90 seconds, 1.50 minutes.". Only the minutes value is
        /// fixed to two decimals; the seconds value uses default double formatting.
        /// </summary>
        private void scriptDoc_CycleTimeEstimationDataReceived(object sender, CycleTimeEstimationDataEventArgs e)
        {
            ReportMessage msg = null;
            Double calcTime = 0, calcCycleTimeMinutes = 0;
            try
            {
                msg = new ReportMessage();
                calcTime = e.EstimatedCycleTime;
                calcCycleTimeMinutes = calcTime * (1 / 60.0);
                msg.Text = string.Format("Cycle time: {0} seconds, {1} minutes.", calcTime,
                    calcCycleTimeMinutes.ToString("0.00"));
                this.project.OnSerialCommandRecieved(msg);
            }
            catch (Exception ex)
            {
                var currentMethodInfo = System.Reflection.MethodBase.GetCurrentMethod() as MethodInfo;
                var exceptionInfo = ex.TraceMessage(this, sender, e, currentMethodInfo, msg, calcTime, calcCycleTimeMinutes);
                Logger.Instance.TraceEvent(System.Diagnostics.TraceEventType.Error, exceptionInfo);
                throw;
            }
        }

        /// <summary>
        /// Closes the tracing form if one is open. The field is nulled afterwards so a second call
        /// does nothing.
        /// </summary>
        private void RemoveTracingScreen()
        {
            try
            {
                if (this.RTTracingFormInstance != null)
                {
                    this.RTTracingFormInstance.CloseForm();
                    this.RTTracingFormInstance = null;
                }
            }
            catch (Exception ex)
            {
                var currentMethodInfo = MethodBase.GetCurrentMethod() as MethodInfo;
                var exceptionInfo = ex.TraceMessage(this, currentMethodInfo);
                Logger.Instance.TraceEvent(System.Diagnostics.TraceEventType.Error, exceptionInfo);
                throw;
            }
        }

        /// <summary>
        /// Sends the tracing offset to the selected device as priority data. Invariant culture
        /// keeps the decimal point as '.' whatever the UI locale, so X=1.5 and Y=-2 become
        /// "XOffset=1.5, YOffset=-2". No Z value is sent.
        /// </summary>
        private void UpdateScanningOffset(float X, float Y)
        {
            string commandData = null;
            try
            {
                commandData = string.Format(CultureInfo.InvariantCulture, "XOffset={0}, YOffset={1}", X, Y);
                this.project.TwoDScanProjectService.ApplicationService.ScanningService.SendPriorityDataSelectedDevice(commandData);
            }
            catch (Exception ex)
            {
                var currentMethodInfo = System.Reflection.MethodBase.GetCurrentMethod() as MethodInfo;
                var exceptionInfo = ex.TraceMessage(this, X, Y, commandData);
                Logger.Instance.TraceEvent(System.Diagnostics.TraceEventType.Error, exceptionInfo);
                throw;
            }
        }

        /// <summary>
        /// Single-run scan. Unlike ScanImage2, it skips the re-tiling checks, the tracing offset,
        /// iterations, user and document names. It also does not pair the document with a device in
        /// deviceLookup.
        /// </summary>
        public void ScanImage(MarkingFieldBoundary fieldBoundary, ExportSettings exportSettings)
        {
            bool warnOnShapesOutOfField = false;
            bool includeTestMarkingFieldBoundary = false;
            ScanDocument scanDoc = null;
            try
            {
                // Markers are cleared and the production-line markers refreshed before
                // serializing, so the new document is built from current marker state.
                this.project.UnsetAllMarkers();
                this.project.UpdateCurrentProdLineMarkers();
                ProjectSerializer serializer = new ProjectSerializer(this.project.TwoDScanProjectService, this.project.ScanProject,
                    this.project.ActiveProjectEditorElement, this.scanHelper, this.project);

                warnOnShapesOutOfField =
                    ApplicationPreference.Instance.WarnWhenShapesOutsideMarkingField
                    == true;

                // Always false on this path, so the test boundary is never added.
                includeTestMarkingFieldBoundary = false;

                scanDoc = serializer.DoScanning(fieldBoundary, exportSettings,
                    warnOnShapesOutOfField, includeTestMarkingFieldBoundary);
                // A null document from DoScanning means nothing is started and no handlers are
                // attached.
                if (scanDoc != null)
                {
                    scanDoc.DocumentScanningStatusChanged += new EventHandler<DocumentScanningStatusEventArgs>(this.scanDocument_DocumentScanningStatusChanged);
                    scanDoc.ScriptMessageReceived += new EventHandler<ScriptMessageEventArgs>(this.scanDoc_ScriptMessageReceived);
                    scanDoc.ScriptCommandReceived += scanDoc_ScriptCommandReceived;
                    scanDoc.CycleTimeEstimationDataReceived += new EventHandler<CycleTimeEstimationDataEventArgs>(this.scriptDoc_CycleTimeEstimationDataReceived);
                    this.runningJobContext = new RunningJobContext(scanDoc);
                    // Extenders see the job context before the device starts, so they can hook its
                    // events in time.
                    foreach (var extender in this.project.TwoDScanProjectService.ApplicationService.SmdExtensions)
                    {
                        extender.JobStarting(this.project, this.runningJobContext);
                    }
                    // On a failed start, the job context is told the job finished and the helper's
                    // device is released.
                    if (!this.scanHelper.StartScanningScanDocument(scanDoc))
                    {
                        this.runningJobContext.OnJobFinished();
                        this.scanHelper.ReleaseDevice();
                    }
                }
            }
            catch (Exception ex)
            {
                var currentMethodInfo = System.Reflection.MethodBase.GetCurrentMethod() as MethodInfo;
                var exceptionInfo = ex.TraceMessage(this, fieldBoundary, exportSettings, warnOnShapesOutOfField,
                    includeTestMarkingFieldBoundary, scanDoc);
                Logger.Instance.TraceEvent(System.Diagnostics.TraceEventType.Error, exceptionInfo);
                throw;
            }
        }

        /// <summary>
        /// Before a scan, checks each automation object that uses a canvas shape and offers
        /// re-tiling when its tiling data may be stale. A hierarchically dirty shape always asks
        /// through a Yes/No box whose default is No. A shape whose computed revision differs from
        /// its stored one asks through the re-tiling dialog, unless the saved preference says to
        /// stop asking, in which case it re-tiles directly.
        /// </summary>
        private void OnScanStarting()
        {
            DialogResult result = DialogResult.None;
            MessageBoxOptions options = default(MessageBoxOptions);
            int newRevisionNumber = 0;
            bool shape_has_dirty_flag = false;

            ReTilingConfirmationViewModel reTilingVM = null;

            try
            {
                if (this.project.AutomationObjectEditorVMCollection != null)
                {
                    foreach (var vm in this.project.AutomationObjectEditorVMCollection)
                    {
                        if (vm is CanUseCanvasShape)
                        {
                            CanUseCanvasShape canvasShape = (CanUseCanvasShape)vm;
                            newRevisionNumber = canvasShape.GetShapeRevisionNumber(this.project.ScanImageVMCollection, this.project.CompositeImageVM);

                            if (canvasShape.ShapeHierarchicallyDirty())
                            {
                                // The box reads right-to-left for right-to-left UI cultures and is
                                // shown on the default desktop otherwise.
                                options = System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
                                    ? MessageBoxOptions.RtlReading
                                    : MessageBoxOptions.DefaultDesktopOnly;
                                if (DialogResult.Yes == System.Windows.Forms.MessageBox.Show(
                                    string.Format(CultureInfo.CurrentCulture, Strings.ErrorMsg_Scan2DHealper_TilingDataDirty, 
                                    canvasShape.Name, MiscConstants.NL), System.Windows.Forms.Application.ProductName,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, options))
                                {
                                    canvasShape.ReTilingWithData();
                                    // Storing the new revision makes the revision check skip this
                                    // shape on later scans until its revision changes again.
                                    canvasShape.CanvasShapeRevisionNumber = newRevisionNumber;
                                }
                            }
                            else if (newRevisionNumber != canvasShape.CanvasShapeRevisionNumber)
                            {
                                // Despite its name, this flag holds the "don't show the re-tiling
                                // window" preference. When it is true the dialog is skipped and
                                // re-tiling happens directly.
                                shape_has_dirty_flag =  true == ApplicationPreference.Instance.TilingPreferences.DontShowReTilingConfirmationWindow;
                                if (!shape_has_dirty_flag)
                                {
                                    reTilingVM = new ReTilingConfirmationViewModel();
                                    result = reTilingVM.ShowDialog();
                                    if (DialogResult.Yes == result)
                                    {
                                        // When the user ticks apply-to-all, the choice is saved,
                                        // so later mismatches re-tile without asking. Answering
                                        // anything other than Yes leaves the shape and its
                                        // revision unchanged.
                                        shape_has_dirty_flag = reTilingVM.IsApplyDecisionToAll;
                                        ApplicationPreference.Instance.TilingPreferences.DontShowReTilingConfirmationWindow = shape_has_dirty_flag;

                                        canvasShape.ReTilingWithData();
                                        canvasShape.CanvasShapeRevisionNumber = newRevisionNumber;
                                    }
                                }
                                else
                                {
                                    canvasShape.ReTilingWithData();
                                    canvasShape.CanvasShapeRevisionNumber = newRevisionNumber;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var currentMethodInfo = System.Reflection.MethodBase.GetCurrentMethod() as MethodInfo;
                var exceptionInfo = ex.TraceMessage(this, result, options, newRevisionNumber, 
                    shape_has_dirty_flag, reTilingVM);
                Logger.Instance.TraceEvent(System.Diagnostics.TraceEventType.Error, exceptionInfo);
                throw;
            }
        }

        /// <summary>
        /// Full scan run for the device chosen in StartStop. The id is used both as the document's
        /// iteration count and as the value stored in GlobalHelper.JobIteration, so the next
        /// loop-count dialog starts from it.
        /// </summary>
        private void ScanImage2(MarkingFieldBoundary fieldBoundary, ExportSettings exportSettings, Int32 id, ScanningDevice sDevice)
        {
            bool warnOnShapesOutOfField = false;
            bool includeTestMarkingFieldBoundary = false;
            ScanDocument scanDoc = null;
            string userName = null;
            string docName = null;
            string docNameId = null;
            Guid prjId = Guid.Empty;
            string scanDocName = null;
            try
            {
                // Re-tiling has to run before serialization so the document is built from the
                // updated tiling data.
                this.OnScanStarting();

                ProjectSerializer serializer = new ProjectSerializer(this.project.TwoDScanProjectService, this.project.ScanProject,
                    this.project.ActiveProjectEditorElement, this.scanHelper, this.project);

                if (this.project.TwoDScanProjectService.ApplicationService.ApplicationPreference.cbRTTracing)
                {
                    // Tracing opens only for export setting values 1 or 2. The form is shown
                    // before DoScanning, so the offset it holds is in place when the document is
                    // prepared.
                    if ((int)exportSettings == 1 || (int)exportSettings == 2)
                    {
                        this.IsRTTracingEnabled = true;
                        this.RTTracingFormInstance = new ScanMaster.ViewModel.RealTimeTracing(
                            this.project.TwoDScanProjectService.ApplicationService.ScanningService, ref RTTracingOffset);
                        this.RTTracingFormInstance.Show();
                    }
                }
                else
                {
                    // With tracing off in the preferences the offset is zeroed, so the additions
                    // below leave the document offset unchanged.
                    RTTracingOffset.X = 0;
                    RTTracingOffset.Y = 0;
                    RTTracingOffset.Z = 0;
                }

                warnOnShapesOutOfField =
                    ApplicationPreference.Instance.WarnWhenShapesOutsideMarkingField
                    == true;

                includeTestMarkingFieldBoundary = false;

                scanDoc = serializer.DoScanning(fieldBoundary, exportSettings,
                    warnOnShapesOutOfField, includeTestMarkingFieldBoundary);
                if (scanDoc != null)
                {
                    // While tracing is active the offset is not baked into the document; it is
                    // sent to the device after start instead. An export setting of 0 ends tracing
                    // mode and adds the offset to the document. For example, a document X offset
                    // of 10 plus a tracing X of 0.5 gives 10.5.
                    if (IsRTTracingEnabled)
                    {
                        if ((int)exportSettings == 0)
                        {
                            IsRTTracingEnabled = false;

                            scanDoc.Offset.X += RTTracingOffset.X;
                            scanDoc.Offset.Y += RTTracingOffset.Y;
                            scanDoc.Offset.Z += RTTracingOffset.Z;
                        }
                    }
                    else
                    {
                        scanDoc.Offset.X += RTTracingOffset.X;
                        scanDoc.Offset.Y += RTTracingOffset.Y;
                        scanDoc.Offset.Z += RTTracingOffset.Z;
                    }
                    scanDoc.SetIterations(id);

                    // The user name is only set when a user is logged in and the name is
                    // non-empty.
                    if (UserManager.CurrentUser != null)
                    {
                        userName = UserManager.CurrentUser.UserName;
                        if (!string.IsNullOrEmpty(userName))
                            scanDoc.SetUserName(userName);
                    }

                    docName = project.ProjectName;
                    prjId = project.ScanProject.ProjectId;
                    docNameId = prjId.ToString();
                    // The document name is "<project id>-<project name>" and is only set when the
                    // project has a name.
                    if (!string.IsNullOrEmpty(docName) && !string.IsNullOrEmpty(docNameId))
                    {
                        scanDocName = $"{docNameId}-{docName}";
                        if (!string.IsNullOrEmpty(scanDocName))
                        {
                            scanDoc.SetScanDocumentName(scanDocName);
                        }
                    }

                    // The serialization-state settings are copied from the project settings onto
                    // the document before it starts.
                    scanDoc.IsSaveAndUseSerailizationState = this.project.ScanProject.ProjectSettings.IsSaveAndUseSerailizationState;
                    scanDoc.SerailizationStateSaveDataExpirationTime = this.project.ScanProject.ProjectSettings.SerailizationStateSaveDataExpirationTime;

                    GlobalHelper.JobIteration = id;
                    scanDoc.DocumentScanningStatusChanged += new EventHandler<DocumentScanningStatusEventArgs>(this.scanDocument_DocumentScanningStatusChanged);
                    scanDoc.ScriptMessageReceived += new EventHandler<ScriptMessageEventArgs>(this.scanDoc_ScriptMessageReceived);
                    scanDoc.ScriptCommandReceived += scanDoc_ScriptCommandReceived;
                    scanDoc.CycleTimeEstimationDataReceived += new EventHandler<CycleTimeEstimationDataEventArgs>(this.scriptDoc_CycleTimeEstimationDataReceived);
                    this.runningJobContext = new RunningJobContext(scanDoc);
                    foreach (var extender in this.project.TwoDScanProjectService.ApplicationService.SmdExtensions)
                    {
                        extender.JobStarting(this.project, this.runningJobContext);
                    }
                    // The pairing and the device list are filled even when the start fails. The
                    // failure branch then clears the device project, finishes the job context,
                    // releases the device and removes the pairing.
                    bool started = this.scanHelper.StartScanningScanDocument(scanDoc);
                    this.deviceLookup.Add(scanDoc, sDevice);
                    this.scanHelper.SetScanDeviceProject(this.project);
                    this.scanHelper.ScanningDevices.Add(sDevice);
                    if (!started)
                    {
                        this.scanHelper.ClearScanDeviceProject(sDevice);
                        this.runningJobContext.OnJobFinished();
                        this.scanHelper.ReleaseDevice();
                        this.deviceLookup.Remove(scanDoc);
                    }

                    // Sent after the start attempt, so the device receives the tracing offset as
                    // priority data for this run.
                    if (IsRTTracingEnabled)
                    {
                        UpdateScanningOffset(RTTracingOffset.X, RTTracingOffset.Y);
                    }
                }
            }
            catch (Exception ex)
            {
                var currentMethodInfo = System.Reflection.MethodBase.GetCurrentMethod() as MethodInfo;
                var exceptionInfo = ex.TraceMessage(this, fieldBoundary, exportSettings, id, sDevice, warnOnShapesOutOfField,
                    includeTestMarkingFieldBoundary, scanDoc, docName, docNameId, userName, prjId, scanDocName);
                Logger.Instance.TraceEvent(System.Diagnostics.TraceEventType.Error, exceptionInfo);
                throw;
            }
        }

        /// <summary>
        /// Entry point for starting a scan. With UI, it asks for a loop count seeded from the last
        /// iteration value; without UI, it uses one pass. The selected device is read at the start
        /// and passed on, so a later change of selection does not affect this run.
        /// </summary>
        public void StartStop(MarkingFieldBoundary fieldBoundary, ExportSettings exportSettings, bool isShowUI)
        {
            ScanningDevice selectedDevice = null;
            Int32 iterationsToRepeat = 0;
            bool? hasAnsweredLoopCountWindow = null;
            try
            {
                selectedDevice = this.project.TwoDScanProjectService.ApplicationService.ScanningService.SelectedDevice;
                iterationsToRepeat = 1;
                if (isShowUI)
                {
                    if (this.loopCountViewModel != null)
                    {
                        this.loopCountViewModel.LoopCount = ScanMaster.GlobalHelper.JobIteration;
                    }
                    else
                    {
                        this.loopCountViewModel = new ChooseLoopCountViewModel() { LoopCount = ScanMaster.GlobalHelper.JobIteration };
                    }

                    this.loopCountWindow = new ScanMaster.View.ChooseLoopCountView();
                    this.loopCountWindow.DataContext = this.loopCountViewModel;

                    hasAnsweredLoopCountWindow = this.loopCountWindow.ShowDialog();
                    // When the dialog is closed without confirming, the marking flag and cursor
                    // are reset so the stop button does not stay enabled for a scan that never
                    // started.
                    if (!hasAnsweredLoopCountWindow.Value)
                    {
                        //to address 'stop' button clickable when Loop count window hasn't showed defect
                        this.project.IsMarkingStarted = false; 
                        DispatcherHelper.BeginInvokeOnMain(
                            new Action(() => System.Windows.Application.Current.MainWindow.Cursor = Cursors.Arrow), DispatcherPriority.SystemIdle);
                        return;
                    }

                    iterationsToRepeat = this.loopCountViewModel.LoopCount;
                }
                else
                {
                    iterationsToRepeat = 1;
                }

                // Markers are cleared and refreshed here, before ScanImage2 runs its re-tiling
                // checks and serialization.
                this.project.UnsetAllMarkers();
                this.project.UpdateCurrentProdLineMarkers();
                this.ScanImage2(fieldBoundary, exportSettings, iterationsToRepeat, selectedDevice);
            }
            catch (Exception ex)
            {
                var currentMethodInfo = System.Reflection.MethodBase.GetCurrentMethod() as MethodInfo;
                var exceptionInfo = ex.TraceMessage(this, fieldBoundary, exportSettings, isShowUI, selectedDevice, 
                    iterationsToRepeat, hasAnsweredLoopCountWindow);
                Logger.Instance.TraceEvent(System.Diagnostics.TraceEventType.Error, exceptionInfo);
                throw;
            }
        }

        /// <summary>
        /// Serializes the project into an in-memory job document and returns its bytes, or null
        /// when the device-independent scanning data preference is off. An empty device name and
        /// false are passed to DoSerializeJob, with the keep-shapes preference as its third
        /// argument.
        /// </summary>
        public byte[] SerialzeScanImageAsJobDoc()
        {
            byte[] buffer = null;
            MemoryStream memoryStream = null;
            try
            {
                buffer = null;
                if (this.project.TwoDScanProjectService.ApplicationService.ApplicationPreference.SaveWithDeviceIndependentScanningData)
                {
                    using (memoryStream = new MemoryStream())
                    {
                        ProjectSerializer serializer = new ProjectSerializer(this.project.TwoDScanProjectService, 
                            this.project.ScanProject, null, this.scanHelper, this.project);

                        serializer.DoSerializeJob(String.Empty, 
                            false,
                            this.project.TwoDScanProjectService.ApplicationService.ApplicationPreference.KeepScanShapesWithLsjFile)
                            .StoreScanDocument(memoryStream);
                        buffer = memoryStream.ToArray();
                    }
                }
                return buffer;
            }
            catch (Exception ex)
            {
                var currentMethodInfo = System.Reflection.MethodBase.GetCurrentMethod() as MethodInfo;
                var exceptionInfo = ex.TraceMessage(this, buffer, memoryStream);
                Logger.Instance.TraceEvent(System.Diagnostics.TraceEventType.Error, exceptionInfo);
                throw;
            }
        }

        /// <summary>
        /// Saves the project as a job, either to the selected device or to a file, depending on the
        /// save dialog. Upload failures are shown to the user and do not propagate; any other
        /// exception is logged and rethrown.
        /// </summary>
        public void SaveScanImage()
        {
            bool isDevice = false;
            IScanningService scanningSvc = null;
            SaveScanDoc saveScanDoc = null;
            DeviceStatusSnapshot deviceStatus = null;
            ProjectSerializer serializer = null;
            Boolean isKeepScanShapesWithLsjFile = false;
            StoredScanDocumentOperationFailedException uploadSelectedDeviceFailed = null,
                uploadScanWorkOrderToFileFailed = null;
            try
            {
                scanningSvc = this.project.TwoDScanProjectService.ApplicationService.ScanningService;
                // Saving to a device is offered only if a device is selected, has a unique name
                // and reports connecting or connected with preparation completed. A missing
                // snapshot also counts as no device.
                if (scanningSvc.SelectedDevice == null) isDevice = false;
                else if (string.IsNullOrEmpty(scanningSvc.SelectedDevice.DeviceUniqueName)) isDevice = false;
                else
                {
                    deviceStatus = scanningSvc.GetDeviceStatusSnapshot(scanningSvc.SelectedDevice);
                    isDevice = (deviceStatus != null
                                && (deviceStatus.ConnectionStatus == ConnectionStatus.Connecting || deviceStatus.ConnectionStatus == ConnectionStatus.Connected)
                                && deviceStatus.ScanningStatus == DocumentScanningStatus.PreparationCompleted
                                );
                }
                saveScanDoc = new SaveScanDoc(this.project.ProjectName, isDevice,
                    this.project.TwoDScanProjectService.ApplicationService.ScanningService.DeviceClasses);

                if (saveScanDoc.ShowDialog() == DialogResult.OK)
                {
                    this.project.UpdateCurrentProdLineMarkers();

                    serializer = new ProjectSerializer(this.project.TwoDScanProjectService, this.project.ScanProject,
                        this.project.ActiveProjectEditorElement, this.scanHelper, this.project);

                    isKeepScanShapesWithLsjFile = ApplicationPreference.Instance.KeepScanShapesWithLsjFile;

                    // The device branch serializes for the named device with true as its second
                    // argument. The file branch builds the document through DoScanning with
                    // default boundary and export settings.
                    if (saveScanDoc.saveDevice)
                    {
                        try
                        {
                            serializer.DoSerializeJob(saveScanDoc.DeviceName, 
                                true,
                                isKeepScanShapesWithLsjFile)
                              .StoreScanDocument(new StoredScanDocumentEntry(saveScanDoc.SaveFileName, saveScanDoc.SaveFileName));
                        }
                        catch (StoredScanDocumentOperationFailedException ex)
                        {
                            uploadSelectedDeviceFailed = ex;
                            MessageBoxUtil.ShowError(Strings.ErrorMsg_ScanProjectEditor_JobFileUploadingFailed,
                                uploadSelectedDeviceFailed.Message);
                        }
                    }
                    else
                    {
                        try
                        {
                            serializer.DoScanning(default(MarkingFieldBoundary), default(ExportSettings), 
                                true, 
                                isKeepScanShapesWithLsjFile)
                               .StoreScanDocument(new StoredScanDocumentEntry(saveScanDoc.SaveFileName, saveScanDoc.SaveFileName));
                        }
                        catch (StoredScanDocumentOperationFailedException ex)
                        {
                            uploadScanWorkOrderToFileFailed = ex;
                            DialogResult show = MessageBoxUtil.ShowError(Strings.ErrorMsg_ScanProjectEditor_JobFileUploadingFailed, uploadScanWorkOrderToFileFailed.Message);
                        }
                        finally
                        {
                            // Runs in finally, so the device the helper holds is released whether
                            // or not the file save succeeded.
                            this.scanHelper.ReleaseDevice();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                var currentMethodInfo = System.Reflection.MethodBase.GetCurrentMethod() as MethodInfo;
                var exceptionInfo = ex.TraceMessage(this, isDevice, scanningSvc, saveScanDoc, deviceStatus, serializer, isKeepScanShapesWithLsjFile, uploadSelectedDeviceFailed, uploadScanWorkOrderToFileFailed);
                Logger.Instance.TraceEvent(System.Diagnostics.TraceEventType.Error, exceptionInfo);
                throw;
            }
        }

        /// <summary>
        /// Looks up the running document by the selected device in reverse through deviceLookup.
        /// Nothing happens when no document is paired with it.
        /// </summary>
        public void ResumeScanning()
        {
            IScanningService scanningSvc = null;
            ScanDocument scanner = null;
            try
            {
                scanningSvc = this.project.TwoDScanProjectService.ApplicationService.ScanningService;
                scanner = this.deviceLookup[scanningSvc.SelectedDevice];
                if (scanner != null)
                {
                    scanner.ResumeScanning();
                }
            }
            catch (Exception ex)
            {
                var currentMethodInfo = System.Reflection.MethodBase.GetCurrentMethod() as MethodInfo;
                var exceptionInfo = ex.TraceMessage(this, scanningSvc, scanner);
                Logger.Instance.TraceEvent(System.Diagnostics.TraceEventType.Error, exceptionInfo);
                throw;
            }
        }

        /// <summary>
        /// Stops the document running on the selected device. The device project is cleared, the
        /// pairing removed and the device released before StopScanning, so this cleanup does not
        /// rely on the Stopped status event. The tracing form is closed last.
        /// </summary>
        public void AbortScanning()
        {
            IScanningService scanningSvc = null;
            ScanDocument scanner = null;
            try
            {
                scanningSvc = this.project.TwoDScanProjectService.ApplicationService.ScanningService;
                scanner = this.deviceLookup[scanningSvc.SelectedDevice];
                if (scanner != null)
                {
                    this.scanHelper.ClearScanDeviceProject(scanningSvc.SelectedDevice);
                    this.deviceLookup.Remove(scanner);
                    this.scanHelper.ReleaseDevice(scanningSvc.SelectedDevice);
                    scanner.StopScanning();

                    this.RemoveTracingScreen();
                }
            }
            catch (Exception ex)
            {
                var currentMethodInfo = System.Reflection.MethodBase.GetCurrentMethod() as MethodInfo;
                var exceptionInfo = ex.TraceMessage(this, scanningSvc, scanner);
                Logger.Instance.TraceEvent(System.Diagnostics.TraceEventType.Error, exceptionInfo);
                throw;
            }
        }

        /// <summary>
        /// Pauses the document paired with the selected device. It mirrors ResumeScanning and does
        /// nothing when no document is paired.
        /// </summary>
        public void PauseScanning()
        {
            IScanningService scanningSvc = null;
            ScanDocument scanner = null;
            try
            {
                scanningSvc = this.project.TwoDScanProjectService.ApplicationService.ScanningService;
                scanner = this.deviceLookup[scanningSvc.SelectedDevice];
                if (scanner != null)
                {
                    scanner.PauseScanning();
                }
            }
            catch (Exception ex)
            {
                var currentMethodInfo = System.Reflection.MethodBase.GetCurrentMethod() as MethodInfo;
                var exceptionInfo = ex.TraceMessage(this, scanningSvc, scanner);
                Logger.Instance.TraceEvent(System.Diagnostics.TraceEventType.Error, exceptionInfo);
                throw;
            }
        }
    }
}
