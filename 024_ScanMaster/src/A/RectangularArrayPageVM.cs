/*
 * Backs a rectangular-array page with a view model whose settings (row and column counts, offsets,
 * angle, starting cell, cell scan direction, source-removal flags) live in the base class property
 * store rather than in fields. Every accessor wraps its work in a try block whose catch passes the
 * exception and its context to a QPK member and then rethrows, so callers still see the failure.
 * Two properties are coupled: setting either StartingCell or CellScanDirection also raises change
 * notifications for the other and for StartingCellNonCustomized. A dialog handle taken in the
 * constructor has its CanCommitChanges flag recomputed whenever the page's ErrorContainer reports
 * a property change. SetStartingCellCellScanDirection and GetRectArrayScanningDirections translate
 * between the RectangularArray direction enums and the StartingCell/CellScanDirection pair.
 */
using System;
using System.ComponentModel;
using System.Windows;

using ScanMaster.CadForms;
using Ixtador.Forms.Wpf.Controls;
using ScanMasterDesigner.Framework.Wpf;
using Ixtador.Framework.Shapes;
using ScanMaster.Data;



namespace A
{
    /// <summary>
    /// View model for one page of the array dialog; state comes from the property store, the
    /// project context and the dialog passed to the constructor.
    /// </summary>
    class RectangularArrayPageVM : PropertyStoreViewModelBase
    {
        
        /// <summary>
        /// Project context, read only by LocationMaximum and LocationMinimum to bound location
        /// values to the canvas.
        /// </summary>
        private IScanProjectContext _kbase;
        /// <summary>
        /// Dialog whose CanCommitChanges flag this view model drives from the error state; it is
        /// set only in the constructor.
        /// </summary>
        private ICommittableArrayDialog _ucsc;

        /// <summary>
        /// The bool parameter seeds IsSourceRemovedVisible. The ErrorContainer built here replaces
        /// any earlier one and is the only instance this view model subscribes to.
        /// </summary>
        public RectangularArrayPageVM(IScanProjectContext p_kbase, bool p_isSourceRemovedTHKBarVisible, ICommittableArrayDialog p_ucsc)
        {
            this._kbase = p_kbase;

            this.IsSourceRemovedVisible = p_isSourceRemovedTHKBarVisible;
            this.ErrorContainer = new ErrorContainer();
            // Subscribes before _ucsc is assigned, and the handler writes through _ucsc, so each
            // later ErrorContainer change updates the dialog's commit flag.
            this.ErrorContainer.PropertyChanged += new PropertyChangedEventHandler(this.OnErrorContainerPropertyChanged);

            this._ucsc = p_ucsc;

        }
        //properties
        public bool IsSourceRemovedVisible
        {
            // Each store-backed getter passes a lambda naming its own property; on failure the
            // catch hands the exception to QPK.A and rethrows.
            get { try { return this.GetFromStore(() => this.IsSourceRemovedVisible); } catch (Exception ex) { QPK.A(ex, (object)this); throw; } }
            // Setters pass the incoming value as well, to QPK.D, so the failing value is reported
            // along with this instance before the rethrow.
            set { try { this.SetToStore(() => this.IsSourceRemovedVisible, value); } catch (Exception ex) { QPK.D(ex, (object)this, (object)value); throw; } }
        }

        /// <summary>
        /// StartingCell and CellScanDirection together describe where scanning begins and how it
        /// proceeds; see the two conversion methods at the end of the class.
        /// </summary>
        public StartingCell StartingCell
        {
            get { try { return this.GetFromStore(() => this.StartingCell); } catch (Exception ex) { QPK.A(ex, (object)this); throw; } }
            set
            {
                try
                {
                    // The value is stored before the notifications below, so any binding that
                    // re-reads the related properties in response already sees the new cell.
                    this.SetToStore(() => this.StartingCell, value);
                    // CellScanDirection is raised even though its stored value is unchanged, so
                    // bindings that present the two values together refresh as a pair.
                    this.RaisePropertyChanged(() => this.CellScanDirection);
                    // StartingCellNonCustomized has no storage of its own, so this notification is
                    // its only way to tell bindings it has changed.
                    this.RaisePropertyChanged(() => this.StartingCellNonCustomized);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Mirror of StartingCell: a set stores the direction, then notifies StartingCell and
        /// StartingCellNonCustomized. Because nothing is set in turn, the coupling cannot loop.
        /// </summary>
        public CellScanDirection CellScanDirection
        {
            get { try { return this.GetFromStore(() => this.CellScanDirection); } catch (Exception ex) { QPK.A(ex, (object)this); throw; } }
            set
            {
                try
                {
                    this.SetToStore(() => this.CellScanDirection, value);
                    this.RaisePropertyChanged(() => this.StartingCell);
                    this.RaisePropertyChanged(() => this.StartingCellNonCustomized);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Read live from the project context on every get, and no change notification is raised
        /// here, so bindings see a new canvas size only when they re-read.
        /// </summary>
        public float LocationMaximum
        {
            get { try { return this._kbase.CanvasMaximumValue; } catch (Exception ex) { QPK.A(ex, (object)this); throw; } }
        }

        public float LocationMinimum
        {
            // Symmetric lower bound: the negated canvas maximum, so a canvas maximum of 100 gives
            // a location range from -100 to 100.
            get { try { return -this._kbase.CanvasMaximumValue; } catch (Exception ex) { QPK.A(ex, (object)this); throw; } }
        }
        /// <summary>
        /// Row count of the array; the store holds whatever value is set, with no range check in
        /// this class.
        /// </summary>
        public int RectArrayRowCount
        {
            get { try { return this.GetFromStore(() => this.RectArrayRowCount); } catch (Exception ex) { QPK.A(ex, (object)this); throw; } }
            set { try { this.SetToStore(() => this.RectArrayRowCount, value); } catch (Exception ex) { QPK.D(ex, (object)this, (object)value); throw; } }
        }
        public int RectArrayColumnCount
        {
            get { try { return this.GetFromStore(() => this.RectArrayColumnCount); } catch (Exception ex) { QPK.A(ex, (object)this); throw; } }
            set { try { this.SetToStore(() => this.RectArrayColumnCount, value); } catch (Exception ex) { QPK.D(ex, (object)this, (object)value); throw; } }
        }
        /// <summary>
        /// Row and column offsets are plain floats kept in the store without validation or unit
        /// conversion here.
        /// </summary>
        public float RectArrayRowOffset
        {
            get { try { return this.GetFromStore(() => this.RectArrayRowOffset); } catch (Exception ex) { QPK.A(ex, (object)this); throw; } }
            set { try { this.SetToStore(() => this.RectArrayRowOffset, value); } catch (Exception ex) { QPK.D(ex, (object)this, (object)value); throw; } }
        }
        public float RectArrayColumnOffset
        {
            get { try { return this.GetFromStore(() => this.RectArrayColumnOffset); } catch (Exception ex) { QPK.A(ex, (object)this); throw; } }
            set { try { this.SetToStore(() => this.RectArrayColumnOffset, value); } catch (Exception ex) { QPK.D(ex, (object)this, (object)value); throw; } }
        }
        /// <summary>
        /// Array angle as a float, stored as given; no normalisation of its range happens in this
        /// view model.
        /// </summary>
        public float RectArrayAngle
        {
            get { try { return this.GetFromStore(() => this.RectArrayAngle); } catch (Exception ex) { QPK.A(ex, (object)this); throw; } }
            set { try { this.SetToStore(() => this.RectArrayAngle, value); } catch (Exception ex) { QPK.D(ex, (object)this, (object)value); throw; } }
        }

        /// <summary>
        /// IsSourceRemoved holds the user's choice, while IsSourceRemovedEnabled and
        /// IsSourceRemovedVisible hold separate flags set independently.
        /// </summary>
        public bool IsSourceRemoved
        {
            get { try { return this.GetFromStore(() => this.IsSourceRemoved); } catch (Exception ex) { QPK.A(ex, (object)this); throw; } }
            set { try { this.SetToStore(() => this.IsSourceRemoved, value); } catch (Exception ex) { QPK.D(ex, (object)this, (object)value); throw; } }
        }
                public bool IsSourceRemovedEnabled
        {
            get { try { return this.GetFromStore(() => this.IsSourceRemovedEnabled); } catch (Exception ex) { QPK.A(ex, (object)this); throw; } }
            set { try { this.SetToStore(() => this.IsSourceRemovedEnabled, value); } catch (Exception ex) { QPK.D(ex, (object)this, (object)value); throw; } }
        }

        /// <summary>
        /// Read-only alias that returns StartingCell as it is; it is kept current only by the
        /// notifications raised from the StartingCell and CellScanDirection setters.
        /// </summary>
        public StartingCell StartingCellNonCustomized
        {
            get
            {
                try
                {
                    return this.StartingCell;
                }
                catch (Exception ex)
                {         
                    QPK.A(ex, (object)this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The constructor creates this container and subscribes to it. If the setter later
        /// replaces it, the handler stays attached to the first instance only.
        /// </summary>
        public ErrorContainer ErrorContainer
        {
            get { try { return this.GetFromStore(() => this.ErrorContainer); } catch (Exception ex) { QPK.A(ex, (object)this); throw; } }
            set { try { this.SetToStore(() => this.ErrorContainer, value); } catch (Exception ex) { QPK.D(ex, (object)this, (object)value); throw; } }
        }
        //methods
        private void OnErrorContainerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // HasError is turned into 1 or 0 and compared with the value from ROK.A(101199);
                // commit is enabled only when the two are equal.
                this._ucsc.CanCommitChanges = (this.ErrorContainer.HasError ? 1 : 0) == ROK.A(101199);
            }
            catch (Exception ex)
            {
                // The handler's catch passes sender and event args to QPK.B along with this
                // instance, then rethrows to the code that raised the event.
                QPK.B(ex, (object)this, sender, (object)e);
                throw;
            }
        }


        /// <summary>
        /// Maps a scanning direction and a per-cell direction (4 by 4, 16 cases) onto the stored
        /// StartingCell and CellScanDirection. Each branch casts the result of a ROK.A call to the
        /// target enum.
        /// </summary>
        public void SetStartingCellCellScanDirection(RectangularArrayScanningDirection p_direction, RectangularArrayCellScanningDirection p_wellScanningDirection)
        {
            try
            {
                // There is no default case at either level, so an unlisted value of either
                // parameter leaves both properties unchanged.
                switch (p_direction)
                {
                    case RectangularArrayScanningDirection.RowWiseBottomToTop:

                        switch (p_wellScanningDirection)
                        {
                            case RectangularArrayCellScanningDirection.Forward:
                                // StartingCell is always assigned before CellScanDirection, so the
                                // pair is consistent only after the second setter; each setter
                                // also raises its extra notifications, several events per call.
                                this.StartingCell = (StartingCell)ROK.A(101203);
                                this.CellScanDirection = (CellScanDirection)ROK.A(101207);
                                break;
                            case RectangularArrayCellScanningDirection.Backward:
                                this.StartingCell = (StartingCell)ROK.A(101211);
                                this.CellScanDirection = (CellScanDirection)ROK.A(101215);
                                break;
                            case RectangularArrayCellScanningDirection.SerpentineForward:
                                this.StartingCell = (StartingCell)ROK.A(101219);
                                this.CellScanDirection = (CellScanDirection)ROK.A(101223);
                                break;
                            case RectangularArrayCellScanningDirection.SerpentineBackward:
                                this.StartingCell = (StartingCell)ROK.A(101227);
                                this.CellScanDirection = (CellScanDirection)ROK.A(101231);
                                break;
                        }
                        // Ends the bottom-to-top case; each outer case only selects which inner
                        // switch on the per-cell direction runs.
                        break;
                    // Same four per-cell choices as above, with a separate pair of ROK.A calls for
                    // each.
                    case RectangularArrayScanningDirection.RowWiseTopToBottom:
                        switch (p_wellScanningDirection)
                        {
                            case RectangularArrayCellScanningDirection.Forward:
                                this.StartingCell = (StartingCell)ROK.A(101235);
                                this.CellScanDirection = (CellScanDirection)ROK.A(101239);
                                break;
                            case RectangularArrayCellScanningDirection.Backward:
                                this.StartingCell = (StartingCell)ROK.A(101243);
                                this.CellScanDirection = (CellScanDirection)ROK.A(101247);
                                break;
                            case RectangularArrayCellScanningDirection.SerpentineForward:
                                this.StartingCell = (StartingCell)ROK.A(101251);
                                this.CellScanDirection = (CellScanDirection)ROK.A(101255);
                                break;
                            case RectangularArrayCellScanningDirection.SerpentineBackward:
                                this.StartingCell = (StartingCell)ROK.A(101259);
                                this.CellScanDirection = (CellScanDirection)ROK.A(101263);
                                break;
                        }
                        break;
                    // The column-wise cases follow the same shape; only the ROK.A arguments differ
                    // from the row-wise ones.
                    case RectangularArrayScanningDirection.ColumnWiseLeftToRight:
                        switch (p_wellScanningDirection)
                        {
                            case RectangularArrayCellScanningDirection.Forward:
                                this.StartingCell = (StartingCell)ROK.A(101267);
                                this.CellScanDirection = (CellScanDirection)ROK.A(101271);
                                break;
                            case RectangularArrayCellScanningDirection.Backward:
                                this.StartingCell = (StartingCell)ROK.A(101275);
                                this.CellScanDirection = (CellScanDirection)ROK.A(101279);
                                break;
                            case RectangularArrayCellScanningDirection.SerpentineForward:
                                this.StartingCell = (StartingCell)ROK.A(101283);
                                this.CellScanDirection = (CellScanDirection)ROK.A(101287);
                                break;
                            case RectangularArrayCellScanningDirection.SerpentineBackward:
                                this.StartingCell = (StartingCell)ROK.A(101291);
                                this.CellScanDirection = (CellScanDirection)ROK.A(101295);
                                break;
                        }
                        break;
                    // Last outer case; a direction outside these four falls through the switch
                    // with no assignment.
                    case RectangularArrayScanningDirection.ColumnWiseRightToLeft:
                        switch (p_wellScanningDirection)
                        {
                            case RectangularArrayCellScanningDirection.Forward:
                                this.StartingCell = (StartingCell)ROK.A(101299);
                                this.CellScanDirection = (CellScanDirection)ROK.A(101303);
                                break;
                            case RectangularArrayCellScanningDirection.Backward:
                                this.StartingCell = (StartingCell)ROK.A(101307);
                                this.CellScanDirection = (CellScanDirection)ROK.A(101311);
                                break;
                            case RectangularArrayCellScanningDirection.SerpentineForward:
                                this.StartingCell = (StartingCell)ROK.A(101315);
                                this.CellScanDirection = (CellScanDirection)ROK.A(101319);
                                break;
                            case RectangularArrayCellScanningDirection.SerpentineBackward:
                                this.StartingCell = (StartingCell)ROK.A(101323);
                                this.CellScanDirection = (CellScanDirection)ROK.A(101327);
                                break;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Both arguments go to QPK.B with this instance before the rethrow, so the failing
                // combination is reported.
                QPK.B(ex, (object)this, (object)p_direction, (object)p_wellScanningDirection);
                throw;
            }
        }

        /// <summary>
        /// Inverse of SetStartingCellCellScanDirection: reads StartingCell and then
        /// CellScanDirection, and produces the matching pair of RectangularArray direction values
        /// through the out parameters.
        /// </summary>
        public void GetRectArrayScanningDirections(out RectangularArrayScanningDirection scanningDirection, out RectangularArrayCellScanningDirection cellScanningDirection)
        {
            // Locals are set before the try so the catch can pass them to QPK.C even if the
            // failure happens before they are read from the store.
            StartingCell cellDirectionCombo = new StartingCell();
            ScanMaster.CadForms.CellScanDirection cadCellScanningDirection = new ScanMaster.CadForms.CellScanDirection();
            // Out parameters are assigned before the try because the catch reads them; C# rejects
            // reading an out parameter that is not definitely assigned.
            scanningDirection = default(RectangularArrayScanningDirection);
            cellScanningDirection = default(RectangularArrayCellScanningDirection);
            try
            {
                // Fallback pair from ROK.A, left in place when StartingCell or CellScanDirection
                // matches none of the cases below.
                scanningDirection = (RectangularArrayScanningDirection)ROK.A(101331);
                cellScanningDirection = (RectangularArrayCellScanningDirection)ROK.A(101335);
                // StartingCell is read once here; CellScanDirection is read inside each case, so
                // it costs two store reads per call.
                cellDirectionCombo = StartingCell;
                switch (cellDirectionCombo)
                {
                    case StartingCell.LowerLeft:
                        // Each of the four corners reads CellScanDirection and then picks one of
                        // four pairs: 16 possible outputs besides the fallback.
                        cadCellScanningDirection = CellScanDirection;
                        switch (cadCellScanningDirection)
                        {
                            case ScanMaster.CadForms.CellScanDirection.Horizontal:
                                scanningDirection = (RectangularArrayScanningDirection)ROK.A(101339);
                                cellScanningDirection = (RectangularArrayCellScanningDirection)ROK.A(101343);
                                break;
                            case ScanMaster.CadForms.CellScanDirection.HorizontalSerpentine:
                                scanningDirection = (RectangularArrayScanningDirection)ROK.A(101347);
                                cellScanningDirection = (RectangularArrayCellScanningDirection)ROK.A(101351);
                                break;
                            case ScanMaster.CadForms.CellScanDirection.Vertical:
                                scanningDirection = (RectangularArrayScanningDirection)ROK.A(101355);
                                cellScanningDirection = (RectangularArrayCellScanningDirection)ROK.A(101359);
                                break;
                            case ScanMaster.CadForms.CellScanDirection.VerticalSerpentine:
                                scanningDirection = (RectangularArrayScanningDirection)ROK.A(101363);
                                cellScanningDirection = (RectangularArrayCellScanningDirection)ROK.A(101367);
                                break;
                        } 
                        break;
                    // A lower-right start uses the same four direction cases with its own ROK.A
                    // arguments.
                    case StartingCell.LowerRight:
                        cadCellScanningDirection = CellScanDirection;
                        switch (cadCellScanningDirection)
                        {
                            case ScanMaster.CadForms.CellScanDirection.Horizontal:
                                scanningDirection = (RectangularArrayScanningDirection)ROK.A(101371);
                                cellScanningDirection = (RectangularArrayCellScanningDirection)ROK.A(101375);
                                break;
                            case ScanMaster.CadForms.CellScanDirection.HorizontalSerpentine:
                                scanningDirection = (RectangularArrayScanningDirection)ROK.A(101379);
                                cellScanningDirection = (RectangularArrayCellScanningDirection)ROK.A(101383);
                                break;
                            case ScanMaster.CadForms.CellScanDirection.Vertical:
                                scanningDirection = (RectangularArrayScanningDirection)ROK.A(101387);
                                cellScanningDirection = (RectangularArrayCellScanningDirection)ROK.A(101391);
                                break;
                            case ScanMaster.CadForms.CellScanDirection.VerticalSerpentine:
                                scanningDirection = (RectangularArrayScanningDirection)ROK.A(101395);
                                cellScanningDirection = (RectangularArrayCellScanningDirection)ROK.A(101399);
                                break;
                        }
                        break;
                    // Upper corners repeat the pattern; an unlisted CellScanDirection keeps the
                    // fallback set above.
                    case StartingCell.UpperLeft:
                        cadCellScanningDirection = CellScanDirection;
                        switch (cadCellScanningDirection)
                        {
                            case ScanMaster.CadForms.CellScanDirection.Horizontal:
                                scanningDirection = (RectangularArrayScanningDirection)ROK.A(101403);
                                cellScanningDirection = (RectangularArrayCellScanningDirection)ROK.A(101407);
                                break;
                            case ScanMaster.CadForms.CellScanDirection.HorizontalSerpentine:
                                scanningDirection = (RectangularArrayScanningDirection)ROK.A(101411);
                                cellScanningDirection = (RectangularArrayCellScanningDirection)ROK.A(101415);
                                break;
                            case ScanMaster.CadForms.CellScanDirection.Vertical:
                                scanningDirection = (RectangularArrayScanningDirection)ROK.A(101419);
                                cellScanningDirection = (RectangularArrayCellScanningDirection)ROK.A(101423);
                                break;
                            case ScanMaster.CadForms.CellScanDirection.VerticalSerpentine:
                                scanningDirection = (RectangularArrayScanningDirection)ROK.A(101427);
                                cellScanningDirection = (RectangularArrayCellScanningDirection)ROK.A(101431);
                                break;
                        }
                        break;
                    case StartingCell.UpperRight:
                        cadCellScanningDirection = CellScanDirection;
                        switch (cadCellScanningDirection)
                        {
                            case ScanMaster.CadForms.CellScanDirection.Horizontal:
                                scanningDirection = (RectangularArrayScanningDirection)ROK.A(101435);
                                cellScanningDirection = (RectangularArrayCellScanningDirection)ROK.A(101439);
                                break;
                            case ScanMaster.CadForms.CellScanDirection.HorizontalSerpentine:
                                scanningDirection = (RectangularArrayScanningDirection)ROK.A(101443);
                                cellScanningDirection = (RectangularArrayCellScanningDirection)ROK.A(101447);
                                break;
                            case ScanMaster.CadForms.CellScanDirection.Vertical:
                                scanningDirection = (RectangularArrayScanningDirection)ROK.A(101451);
                                cellScanningDirection = (RectangularArrayCellScanningDirection)ROK.A(101455);
                                break;
                            case ScanMaster.CadForms.CellScanDirection.VerticalSerpentine:
                                scanningDirection = (RectangularArrayScanningDirection)ROK.A(101459);
                                cellScanningDirection = (RectangularArrayCellScanningDirection)ROK.A(101463);
                                break;
                        }
                        // No default case, so a StartingCell outside the four corners returns the
                        // fallback pair without reading CellScanDirection.
                        break;
                   
                }
            }
            catch (Exception ex)
            {
                // All five values, both outs and both locals, are passed to QPK.C so the state at
                // the point of failure is reported before the rethrow.
                QPK.C(ex, (object)this, (object)scanningDirection, (object)cellScanningDirection, (object)cellDirectionCombo, (object)cadCellScanningDirection);
                throw;
            }
        }
    }
}
