/*
 * Keeps the part-size tiling panel's view model in step with edits: undo, redo and new action
 * tokens refresh the history lists, grid cells and canvas. Those events also bump the change
 * counter changeCount, and the two IfDue methods compare it with recalculatedChangeCount so that
 * several edits lead to one tiling rebuild. It builds WinForms context menus from CAD menu
 * descriptions and routes each click back to the item's info object. For the XY table it generates
 * a small script defining location and initialize functions and runs it, with the table's own
 * scripts, on the selected connected scan device. The Interleave.AdvanceRightBy command that comes
 * back is handled by moving the table offset on the main thread.
 */
using ScanMaster.Designer.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Automation.Tiling;
using ScanMaster.Data.Laser;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.Wpf;

namespace A
{
    /// <summary>
    /// Represents the Part Size Tiling / Interleave Panel.
    /// </summary>
    internal sealed partial class PartSizeTilingPanelVM : AutomationObjectVM, ITilingPanel, ILaserVariableService, IDisposable
    {
        /// <summary>
        /// Notifies bindings that Name changed. The expression tree reads the DockAreaVM Name
        /// getter, found by reflection including non-public members, on this instance.
        /// </summary>
        internal void RaiseNameChanged()
        {
            try
            {
                RaisePropertyChanged<string>(System.Linq.Expressions.Expression.Lambda<System.Func<string>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.Constant(this, typeof(PartSizeTilingPanelVM)), typeof(ScanMasterDesigner.Framework.Wpf.Controls.Docking.DockAreaVM).GetMethod("get_Name", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[0], null)), new ParameterExpression[0]));
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Pass true when friendly names may have changed; with false only the grid view model is
        /// refreshed before the property notifications.
        /// </summary>
        internal void RefreshPanel(bool refreshFriendlyNames)
        {
            try
            {
                // The steps run in order: RedrawCanvas, then the grid and friendly-name refresh, then
                // notification of all bound properties.
                RedrawCanvas();
                RefreshGridViews(refreshFriendlyNames);
                RaiseAllPropertiesChanged();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Does nothing when the automation object has no tiling grid yet, so friendly names are
        /// reloaded only when a grid exists and refreshFriendlyNames is true.
        /// </summary>
        internal void RefreshGridViews(bool refreshFriendlyNames)
        {
            try
            {
                if (this.TilingAutomationObject.TilingGrid != null)
                {
                    this.GridVM.RefreshFromGrid();
                    if (refreshFriendlyNames)
                    {
                        this.TilingFrindlyNameData.ReloadNames();
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Handles an undo event of the undo/redo stack.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Ixtador.Framework.UndoRedo.UndoRedoEventArgs"/> instance containing the event data.</param>
        private void OnAfterUndoAction(object sender, UndoRedoEventArgs e)
        {
            try
            {
                this.RefreshGridAfterUndoRedo();
                // Unlike the redo handler, undo also raises the Name change before the history
                // refresh and the project is marked changed.
                this.RaiseNameChanged();
                this.OnUndoRedoStackChanged();
                this.MarkProjectChanged(true);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Handles a redo event of the undo/redo stack.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Ixtador.Framework.UndoRedo.UndoRedoEventArgs"/> instance containing the event data.</param>
        private void OnAfterRedoAction(object sender, UndoRedoEventArgs e)
        {
            try
            {
                this.RefreshGridAfterUndoRedo();
                this.OnUndoRedoStackChanged();
                this.MarkProjectChanged(true);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Treats a newly issued action token like an undo or redo: history lists refresh and
        /// changeCount is bumped through OnUndoRedoStackChanged.
        /// </summary>
        private void OnActionTokenIssued(object sender, ActionTokenIssueEventArgs e)
        {
            try
            {
                this.OnUndoRedoStackChanged();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Called after undo, redo or a new action token. It refreshes the history lists and bumps
        /// the change counter changeCount, so the next RecalculateIfDue or RecalculateTilingIfDue knows a recalculation is due.
        /// </summary>
        private void OnUndoRedoStackChanged()
        {
            try
            {
                UpdateUndoRedoHistory();
                // The cell editor keeps its own history view, which is refreshed from the same
                // change.
                CellEditingVM.TilingCellEditorControl.UpdateHistoryData();
                // Incrementing changeCount marks the cached tiling as stale relative to recalculatedChangeCount.
                changeCount++;
                // Grid cells are updated from the current documents right away; BuildCellDocuments
                // only runs later, through RecalculateTiling.
                TilingCellDocumentBuilder.UpdateGridCells(this, this.scanProjectEditor, this, true);
                RedrawCanvas();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Example: after three edits changeCount is 3 while recalculatedChangeCount is 0, so one
        /// RecalculateTiling runs and recalculatedChangeCount becomes 3. A second call with no
        /// edits in between finds the counters equal.
        /// </summary>
        private void RecalculateIfDue()
        {
            try
            {
                // RecalculateTiling runs only when a recalculation is due (IsRecalculationDue): changeCount differs from the value
                // recorded in recalculatedChangeCount, or the grid has no cells yet. Several changes therefore trigger
                // one recalculation, and an unchanged state triggers none.
                if (IsRecalculationDue())
                {
                    RecalculateTiling();
                    // recalculatedChangeCount is recorded after RecalculateTiling succeeds. If RecalculateTiling throws, the counters stay different
                    // and the next call retries.
                    recalculatedChangeCount = changeCount;
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same check and bookkeeping as RecalculateIfDue: RecalculateTiling runs only when
        /// IsRecalculationDue says so, and recalculatedChangeCount catches up to changeCount only
        /// after it returns.
        /// </summary>
        private void RecalculateTilingIfDue()
        {
            try
            {
                if (IsRecalculationDue())
                {
                    RecalculateTiling();
                    recalculatedChangeCount = changeCount;
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Rebuilds the cached cell documents, pushes them into the grid cells and redraws while
        /// the wait cursor is shown. The previous cursor is saved first so it can be put back.
        /// </summary>
        private void RecalculateTiling()
        {
            try
            {
                Cursor current = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;
                // BuildCellDocuments runs before UpdateGridCells so the grid is filled from the
                // freshly built documents.
                TilingCacheDataHolder.BuildCellDocuments();
                TilingCellDocumentBuilder.UpdateGridCells(this, this.scanProjectEditor, this, true);
                RedrawCanvas();
                Cursor.Current = current;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Handles the ContextMenuRequested event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Ixtador.Forms.Cad.ContextMenuRequestedEventArgs"/> instance containing the event data.</param>
        private void OnContextMenuRequested(object sender, ContextMenuRequestedEventArgs e)
        {
            try
            {
                // A new strip is built on every request; when the event carries no menus it is
                // shown empty.
                ContextMenuStrip contextMenuStrip2 = new ContextMenuStrip();
                if (e.Menus.Count > 0)
                {
                    List<ToolStripItem> collection = this.ToToolStripItems(e.Menus);
                    contextMenuStrip2.Items.AddRange(collection.ToArray());
                }
                contextMenuStrip2.Show(e.Control, e.Point);
                // Setting Handled tells the raising control that the request was served here.
                e.Handled = true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This event is fired if a context menu item is clicked.
        /// </summary>
        private void OnContextMenuItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem toolStripMenuItem = default(ToolStripMenuItem);
            try
            {
                // Only ToolStripMenuItem senders are handled. Their Tag was set to the
                // ContextMenuItemInfo by ToToolStripItems, so the click goes back to that info
                // object's PerformClick.
                toolStripMenuItem = (sender as ToolStripMenuItem);
                if (toolStripMenuItem != null)
                {
                    (toolStripMenuItem.Tag as ContextMenuItemInfo).PerformClick();
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method converts the list of context menu item for cad control to tool strip menu items.
        /// </summary>
        /// <param name="items">List of context menu items for cad control.</param>
        /// <returns>List of tool strip menu items.</returns>
        private List<ToolStripItem> ToToolStripItems(IList<ContextMenuItemInfo> items)
        {
            List<ToolStripItem> list = default(List<ToolStripItem>);
            int num = default(int);
            ContextMenuItemInfo contextMenuItemInfo = default(ContextMenuItemInfo);
            ToolStripMenuItem val = default(ToolStripMenuItem);
            try
            {
                list = new List<ToolStripItem>();
                num = 0;
                // Example: items with texts Cut, -, Paste give a menu item, a separator and a menu
                // item, in that order. An item with its own SubMenuItems gets them converted
                // recursively into its drop-down.
                while (num < items.Count)
                {
                    contextMenuItemInfo = items[num];
                    // A text equal to "-" under the current culture becomes a separator, and
                    // nothing else from that entry (image, state, submenu) is used.
                    if (string.Compare(contextMenuItemInfo.Text, "-", StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        list.Add(new ToolStripSeparator());
                    }
                    else
                    {
                        val = new ToolStripMenuItem
                        {
                            Text = contextMenuItemInfo.Text
                        };
                        // The menu item's default image is kept when the info has none.
                        if (contextMenuItemInfo.Image != null)
                        {
                            val.Image = contextMenuItemInfo.Image;
                        }
                        val.Enabled = contextMenuItemInfo.Enabled;
                        val.Visible = contextMenuItemInfo.Visible;
                        // Every converted item gets the same click handler, including parents of
                        // submenus and items built in the recursive calls.
                        val.Click += OnContextMenuItemClick;
                        if (contextMenuItemInfo.SubMenuItems != null)
                        {
                            List<ToolStripItem> collection = this.ToToolStripItems(contextMenuItemInfo.SubMenuItems);
                            val.DropDownItems.AddRange(collection.ToArray());
                        }
                        // Tag stores the source info so that OnContextMenuItemClick can call its
                        // PerformClick.
                        val.Tag = contextMenuItemInfo;
                        list.Add(val);
                    }
                    num = checked(num + 1);
                }
                return list;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// This method will update all properties of this view model
        /// </summary>
        internal void RaiseAllPropertiesChanged()
        {
            try
            {
                // The first notification targets the DockAreaVM Name getter; the rest use public
                // getters declared on this class, one property per call, so bound controls re-read
                // each of them.
                RaisePropertyChanged<string>(System.Linq.Expressions.Expression.Lambda<System.Func<string>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.Constant(this, typeof(PartSizeTilingPanelVM)), typeof(ScanMasterDesigner.Framework.Wpf.Controls.Docking.DockAreaVM).GetMethod("get_Name", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[0], null)), new ParameterExpression[0]));
                RaisePropertyChanged<float>(System.Linq.Expressions.Expression.Lambda<System.Func<float>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.Constant(this, typeof(PartSizeTilingPanelVM)), typeof(PartSizeTilingPanelVM).GetMethod("get_XYTableOffsetX")), new ParameterExpression[0]));
                RaisePropertyChanged<float>(System.Linq.Expressions.Expression.Lambda<System.Func<float>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.Constant(this, typeof(PartSizeTilingPanelVM)), typeof(PartSizeTilingPanelVM).GetMethod("get_XYTableOffsetY")), new ParameterExpression[0]));
                RaisePropertyChanged<float?>(Expression.Lambda<Func<float?>>(Expression.Property(Expression.Constant(this, typeof(PartSizeTilingPanelVM)), typeof(PartSizeTilingPanelVM).GetMethod("get_LowerLeftX")), new ParameterExpression[0]));
                RaisePropertyChanged<float?>(Expression.Lambda<Func<float?>>(Expression.Property(Expression.Constant(this, typeof(PartSizeTilingPanelVM)), typeof(PartSizeTilingPanelVM).GetMethod("get_LowerLeftY")), new ParameterExpression[0]));
                RaisePropertyChanged<ScanMasterDesigner.Framework.Hardware.HardwareProfileIdentity>(System.Linq.Expressions.Expression.Lambda<System.Func<ScanMasterDesigner.Framework.Hardware.HardwareProfileIdentity>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.Constant(this, typeof(PartSizeTilingPanelVM)), typeof(PartSizeTilingPanelVM).GetMethod("get_XYTable")), new ParameterExpression[0]));
                RaisePropertyChanged<IEnumerable<ScanMasterDesigner.Framework.Hardware.HardwareProfileIdentity>>(System.Linq.Expressions.Expression.Lambda<System.Func<IEnumerable<ScanMasterDesigner.Framework.Hardware.HardwareProfileIdentity>>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.Constant(this, typeof(PartSizeTilingPanelVM)), typeof(PartSizeTilingPanelVM).GetMethod("get_XYTables")), new ParameterExpression[0]));
                RaisePropertyChanged<float>(System.Linq.Expressions.Expression.Lambda<System.Func<float>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.Constant(this, typeof(PartSizeTilingPanelVM)), typeof(PartSizeTilingPanelVM).GetMethod("get_OverlappingLength")), new ParameterExpression[0]));
                RaisePropertyChanged<float>(System.Linq.Expressions.Expression.Lambda<System.Func<float>>(System.Linq.Expressions.Expression.Property(System.Linq.Expressions.Expression.Constant(this, typeof(PartSizeTilingPanelVM)), typeof(PartSizeTilingPanelVM).GetMethod("get_InterleaveDistance")), new ParameterExpression[0]));
                RaisePropertyChanged<float>(Expression.Lambda<Func<float>>(Expression.Property(Expression.Constant(this, typeof(PartSizeTilingPanelVM)), typeof(PartSizeTilingPanelVM).GetMethod("get_MinimumValue")), new ParameterExpression[0]));
                RaisePropertyChanged<float>(Expression.Lambda<Func<float>>(Expression.Property(Expression.Constant(this, typeof(PartSizeTilingPanelVM)), typeof(PartSizeTilingPanelVM).GetMethod("get_MaximumValue")), new ParameterExpression[0]));
                RaisePropertyChanged<string>(Expression.Lambda<Func<string>>(Expression.Property(Expression.Constant(this, typeof(PartSizeTilingPanelVM)), typeof(PartSizeTilingPanelVM).GetMethod("get_BeforeCellFunctionName")), new ParameterExpression[0]));
                RaisePropertyChanged<string>(Expression.Lambda<Func<string>>(Expression.Property(Expression.Constant(this, typeof(PartSizeTilingPanelVM)), typeof(PartSizeTilingPanelVM).GetMethod("get_AfterCellFunctionName")), new ParameterExpression[0]));
                RaisePropertyChanged<string>(Expression.Lambda<Func<string>>(Expression.Property(Expression.Constant(this, typeof(PartSizeTilingPanelVM)), typeof(PartSizeTilingPanelVM).GetMethod("get_BeforeTilingFunctionName")), new ParameterExpression[0]));
                RaisePropertyChanged<string>(Expression.Lambda<Func<string>>(Expression.Property(Expression.Constant(this, typeof(PartSizeTilingPanelVM)), typeof(PartSizeTilingPanelVM).GetMethod("get_AfterTilingFunctionName")), new ParameterExpression[0]));
                RaisePropertyChanged<bool>(Expression.Lambda<Func<bool>>(Expression.Property(Expression.Constant(this, typeof(PartSizeTilingPanelVM)), typeof(PartSizeTilingPanelVM).GetMethod("get_IsRecalculateTilingEnabled")), new ParameterExpression[0]));
                RaisePropertyChanged<float>(Expression.Lambda<Func<float>>(Expression.Property(Expression.Constant(this, typeof(PartSizeTilingPanelVM)), typeof(PartSizeTilingPanelVM).GetMethod("get_TotalPartSize")), new ParameterExpression[0]));
                RaisePropertyChanged<IEnumerable>(Expression.Lambda<Func<IEnumerable>>(Expression.Property(Expression.Constant(this, typeof(PartSizeTilingPanelVM)), typeof(PartSizeTilingPanelVM).GetMethod("get_ScanImageItems")), new ParameterExpression[0]));
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Handles a script command received from the scan document.
        /// </summary>
        internal override bool HandleScriptCommand(ScanDocument document, ScriptCommandEventArgs e)
        {
            MessageBoxOptions messageBoxOptions = default(MessageBoxOptions);
            float num = default(float);
            float num2 = default(float);
            try
            {
                // Message boxes follow the UI culture's reading direction: no options for
                // left-to-right, right-to-left reading and right alignment otherwise.
                if (!CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    messageBoxOptions = 0;
                }
                else
                {
                    messageBoxOptions = MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign;
                }
                // Only Interleave.AdvanceRightBy is acted on; any other command falls through to
                // the final return true.
                if (e.Command == "Interleave.AdvanceRightBy")
                {
                    num = 0;
                    num2 = 0;
                    // Exactly two arguments are required. A different count shows the
                    // argument-count message, and an unparseable value shows the parse message.
                    // Example: arguments "2.5" and "0" in a culture with a dot decimal separator
                    // give num 2.5 and num2 0, and SetXYTableOffset(2.5, 0) is scheduled.
                    if (e.Args.Length == 2)
                    {
                        if (float.TryParse(e.Args[0], out num))
                        {
                            if (float.TryParse(e.Args[1], out num2))
                            {
                                // Same parsing rules as the ScriptCommandReceived handler: two
                                // floats in the current culture are passed to SetXYTableOffset on the main
                                // thread.
                                DispatcherHelper.BeginInvokeOnMain(new Action<float, float>(this.SetXYTableOffset), new object[]
                                {
                                    num,
                                    num2
                                });
                                return true;
                            }
                        }
                        MessageBox.Show(MJJ.Tilling_CannotParseValues, MJJ.ScanMasterDesignerApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
                    }
                    else
                    {
                        MessageBox.Show(MJJ.Tilling_InvalideArgumentCount, MJJ.ScanMasterDesignerApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
                    }
                }
                // True is returned on every path, including after an error message, so the command
                // is reported as handled either way.
                return true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Runs the location script of the selected XY table, or shows an error if no XY table is selected.
        /// </summary>
        private void RunXYTableLocationScript()
        {
            XYTableProfile xYTableProfile = default(XYTableProfile);
            string text = default(string);
            ScanningScriptChunk scanningScriptChunk = default(ScanningScriptChunk);
            int num = default(int);
            MessageBoxOptions messageBoxOptions = default(MessageBoxOptions);
            try
            {
                // Without an XY table identity nothing is run, and the no-XY-table message is
                // shown instead.
                if (this.TilingAutomationObject.XYTableIdentity != null)
                {
                    xYTableProfile = (this.scanProjectEditor.TwoDScanProjectService.ApplicationService.GetHardwareProfile(this.TilingAutomationObject.XYTableIdentity) as XYTableProfile);
                    // Next(1, 10000001) yields 1 to 10000000. It becomes a suffix, so a value of
                    // 42 names the functions tempGetLocation_42 and tempInitialize_42.
                    num = new Random().Next(1, 10000001);
                    text = num.ToString(CultureInfo.InvariantCulture);
                    // tempGetLocation_N calls the profile's location function with nil and the
                    // command name Interleave.AdvanceRightBy, the command that HandleScriptCommand
                    // and OnScriptCommandReceived act on. tempInitialize_N calls the profile's
                    // initialize function.
                    string text3 = string.Format(CultureInfo.InvariantCulture, "(defun tempGetLocation_{0} () ({1} nil {2}))" + Environment.NewLine + "(defun tempInitialize_{0}() ({3}))", new object[]
                    {
                        text,
                        xYTableProfile.GetLocationFunction,
                        "Interleave.AdvanceRightBy".ToString(),
                        xYTableProfile.InitializeFunction
                    });
                    // The chunk pairs a set-tiling-functions call naming both generated functions
                    // with the definitions held in text3; both names use the same suffix.
                    scanningScriptChunk = new ScanningScriptChunk(string.Format(CultureInfo.CurrentCulture, "(set-tiling-functions \"tempGetLocation_{0}\"\"tempInitialize_{0}\")", text, this.TilingAutomationObject.VariableName), text3);
                    // The XY-table scripts and the generated chunk run together on the selected
                    // scan device. The tiling state is refreshed afterwards through RecalculateIfDueAndRefresh(true).
                    this.RunWithXYTableScripts(this.scanProjectEditor.TwoDScanProjectService.ApplicationService.ScanningService, scanningScriptChunk, xYTableProfile);
                    this.RecalculateIfDueAndRefresh(true);
                }
                else
                {
                    if (!CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                    {
                        messageBoxOptions = 0;
                    }
                    else
                    {
                        messageBoxOptions = MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign;
                    }
                    DialogResult dialogResult = MessageBox.Show(MJJ.Tillling_NoXYTableAssociated, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Executes the given script together with the XY table scripts on the selected device.
        /// </summary>
        internal void RunWithXYTableScripts(IScanningService scanningService, ScanningScriptChunk scriptChunk, XYTableProfile profile)
        {
            // The releaser object holds the service and the device, so its
            // OnDocumentScanningStatusChanged handler, attached below, has the device this call
            // works with.
            TilingDeviceReleaser rKK = new TilingDeviceReleaser();
            rKK.scanningService = scanningService;
            rKK.device = rKK.scanningService.SelectedDevice;
            ScanDocument scanDocument = null;
            // With no selected device the method returns without acquiring, releasing or reporting
            // anything.
            if (rKK.device != null)
            {
                DeviceStatusSnapshot deviceStatusSnapshot = rKK.scanningService.GetDeviceStatusSnapshot(rKK.device);
                if (deviceStatusSnapshot != null)
                {
                    // Only a Connected snapshot proceeds; a missing snapshot or any other status
                    // falls through to the release and the not-connected error below.
                    if (deviceStatusSnapshot.ConnectionStatus == ConnectionStatus.Connected)
                    {
                        // The device is locked for the scan project before a document is created;
                        // each handled failure after this point releases it again.
                        DeviceLockInfo tag = rKK.scanningService.AcquireScanningDevice(rKK.device, ScanProjectVM);
                        try
                        {
                            // A device that is not found or is already in use leaves scanDocument
                            // null, which the check below turns into a silent release and return.
                            scanDocument = rKK.scanningService.CreateScanDocument(rKK.device, tag, DistanceUnit.Millimeters, false);
                        }
                        catch (DeviceNotFoundException)
                        {
                        }
                        catch (DeviceAlreadyInUseException)
                        {
                        }
                        if (scanDocument == null)
                        {
                            rKK.scanningService.ReleaseDevice(rKK.device);
                            return;
                        }
                        // Handlers are attached before scanning starts, so events raised once the
                        // run begins reach them.
                        scanDocument.DocumentScanningStatusChanged += rKK.OnDocumentScanningStatusChanged;
                        scanDocument.ScriptCommandReceived += this.OnScriptCommandReceived;
                        scanDocument.ScriptMessageReceived += this.OnScriptMessageReceived;
                        int num = new Random().Next(1, 10000001);
                        string text = num.ToString(CultureInfo.InvariantCulture);
                        // Each profile chunk is named with the profile name followed by its own
                        // random suffix; for example, profile TableA with suffix 77 gives
                        // TableA77.
                        ScanningScriptChunk item = new ScanningScriptChunk(profile.Name + text.ToString(), profile.Scripts[0].Script);
                        num = new Random().Next(1, 10000001);
                        string text2 = num.ToString(CultureInfo.InvariantCulture);
                        ScanningScriptChunk item2 = new ScanningScriptChunk(profile.Name + text2.ToString(), profile.BaseScript);
                        // The chunks are added in this order: the base script, the profile's first
                        // script, then the caller's chunk.
                        scanDocument.Scripts.Add(item2);
                        scanDocument.Scripts.Add(item);
                        scanDocument.Scripts.Add(scriptChunk);
                        try
                        {
                            // On success the method returns with the device still acquired; it is
                            // not released here.
                            scanDocument.StartScanning();
                            return;
                        }
                        catch (DeviceNotConnectedException)
                        {
                            // Each device failure is written to the console, with the device
                            // message where the exception carries one, and the device is released
                            // before returning; no message box is shown for these.
                            Console.WriteLine(ScanMasterDesignerMessage.TillingAutomation_DeviceIsNotConnected);
                            rKK.scanningService.ReleaseDevice(rKK.device);
                            return;
                        }
                        catch (DeviceCommunicationFailureException ex)
                        {
                            Console.WriteLine(ScanMasterDesignerMessage.TillingAutomation_ComFailure + ex.DeviceMessage);
                            rKK.scanningService.ReleaseDevice(rKK.device);
                            return;
                        }
                        catch (DeviceFailureException ex2)
                        {
                            Console.WriteLine(ScanMasterDesignerMessage.TillingAutomation_DeviceFailed + ex2.DeviceMessage);
                            rKK.scanningService.ReleaseDevice(rKK.device);
                            return;
                        }
                    }
                }
                // Reached when the snapshot is missing or not Connected: the device is released
                // and the not-connected error dialog is shown.
                rKK.scanningService.ReleaseDevice(rKK.device);
                DialogResult dialogResult = MessageBoxUtil.ShowError(MJJ.TillingAutomation_ErrorMsg_DeviceNotConnected);
            }
        }

        /// <summary>
        /// This method handles the ScriptCommandReceived event of the scan document
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnScriptCommandReceived(object sender, ScriptCommandEventArgs e)
        {
            MessageBoxOptions messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
            // Same handling as HandleScriptCommand for commands raised by a scan document started
            // in RunWithXYTableScripts; other commands are ignored.
            if (e.Command == "Interleave.AdvanceRightBy")
            {
                float num = 0;
                float num2 = 0;
                if (e.Args.Length == 2)
                {
                    if (float.TryParse(e.Args[0], out num))
                    {
                        if (float.TryParse(e.Args[1], out num2))
                        {
                            // The advance runs on the main thread through an asynchronous invoke,
                            // so this handler returns without waiting for SetXYTableOffset.
                            DispatcherHelper.BeginInvokeOnMain(new Action<float, float>(this.SetXYTableOffset), new object[]
                            {
                                num,
                                num2
                            });
                            return;
                        }
                    }
                    // Reached when either value fails to parse, for example with the arguments
                    // "abc" and "1".
                    DialogResult dialogResult = MessageBox.Show(MJJ.Tilling_CannotParseValues, MJJ.ScanMasterDesignerApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
                }
                else
                {
                    DialogResult dialogResult2 = MessageBox.Show(MJJ.Tilling_InvalideArgumentCount, MJJ.ScanMasterDesignerApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, messageBoxOptions);
                }
            }
        }

        /// <summary>
        /// This method handles script messages (ScriptMessage event) of the scan document
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnScriptMessageReceived(object sender, ScriptMessageEventArgs e)
        {
            try
            {
                // Script messages from the running document are collected on the scan project view
                // model.
                ScanProjectVM.AddScriptMessage(e.ScriptMessage);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Called by the undo command, this method will undo the last action(s) in the undo stack.
        /// </summary>
        private void UndoMultiple(int count)
        {
            try
            {
                // The count is passed straight to the stack. OnUndoOrRedoCommand then marks the project dirty and
                // refreshes dependent views.
                CanvasUndoRedoStack.UndoMultiple(count);
                OnUndoOrRedoCommand();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Called by the redo command, this method will redo the last action(s) in the redo stack.
        /// </summary>
        private void RedoMultiple(int count)
        {
            try
            {
                CanvasUndoRedoStack.RedoMultiple(count);
                OnUndoOrRedoCommand();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Both history lists are rebuilt from the canvas stack, so they match it after any undo,
        /// redo or new action.
        /// </summary>
        internal void UpdateUndoRedoHistory()
        {
            try
            {
                UndoHistoryData.UpdateHistory(CanvasUndoRedoStack.UndoHistory);
                RedoHistoryData.UpdateHistory(CanvasUndoRedoStack.RedoHistory);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Single-step counterpart of UndoMultiple, followed by the same OnUndoOrRedoCommand
        /// refresh.
        /// </summary>
        private void UndoLastAction()
        {
            try
            {
                CanvasUndoRedoStack.Undo();
                OnUndoOrRedoCommand();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Single-step counterpart of RedoMultiple, followed by the same OnUndoOrRedoCommand
        /// refresh.
        /// </summary>
        private void RedoLastAction()
        {
            try
            {
                CanvasUndoRedoStack.Redo();
                OnUndoOrRedoCommand();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Clears two separate stacks, the panel canvas stack and the cell editor stack; the
        /// history lists are not refreshed here.
        /// </summary>
        private void ClearUndoRedoStacks()
        {
            try
            {
                panelCanvas.UndoRedoStack.ClearUndoRedoStack();
                CellEditingVM.UndoRedoStack.ClearUndoRedoStack();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Rectangular grids use their helper's bottom-left corner. Every other grid type is read
        /// as a mosaic grid, and the point comes from its half-edge structure. TilingGrid must be
        /// non-null because its type is read first.
        /// </summary>
        private IxtadorPoint GetGridLowerLeftPoint()
        {
            try
            {
                switch (this.TilingAutomationObject.TilingGrid.TilingGridType)
                {
                    case TilingGridType.RectangularCell:
                        return RectangularCellTilingGridHelper.GetBottomLeft(this.TilingAutomationObject.TilingGrid as RectangularCellTilingGrid);
                }
                return HalfEdgeTools.GetLowerLeftPoint((this.TilingAutomationObject.TilingGrid as MosaicCellTilingGrid).HalfEdgeStructure);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Only rectangular grids yield a top-right point; for any other type null is returned, so
        /// callers must handle null.
        /// </summary>
        private IxtadorPoint GetGridTopRightPoint()
        {
            try
            {
                switch (this.TilingAutomationObject.TilingGrid.TilingGridType)
                {
                    case TilingGridType.RectangularCell:
                        return RectangularCellTilingGridHelper.GetTopRight(this.TilingAutomationObject.TilingGrid as RectangularCellTilingGrid);
                }
                return null;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Shared follow-up for the undo and redo commands. It marks the editor dirty, lets
        /// friendly names react, recalculates only if due and redraws, and redraws the cell editor
        /// last so it shows the recalculated state.
        /// </summary>
        private void OnUndoOrRedoCommand()
        {
            try
            {
                this.scanProjectEditor.ProjectEditorDirty = true;
                this.TilingFrindlyNameData.OnUndoOrRedo();
                this.RecalculateIfDueAndRedraw();
                this.CellEditingVM.TilingCellEditorControl.Redraw();
            }
            catch
            {
                throw;
            }
        }
    }
}
