/*
 * Drives a wizard page where the user splits a 3D model's Z extent into engraving sections, each
 * with its own Z limits, Z range and layer count, and sets hatching options before an engraving
 * process is created. Assigning AssociatedModel3DVM or activating the page recomputes the
 * model-wide range in minimumZ/maximumZ and writes it into boundary entries of SectionList. Adding
 * a section bounds it by an existing entry's minimum, while deleting one hands its maximum to a
 * neighbour. Unit changes, from the project or from the model-unit toggle, rescale the shared
 * range and pass the new unit to each section. Moving Next builds an EngravingProcess from the
 * sections and options, adds it to the project and makes its editor active.
 */
using Ixtador.Framework;
using ScanMaster.Data.Image3D;
using ScanMaster.Data.Image3D.Engraving;
using ScanMaster.Data.Laser;
using ScanMaster.PropertyViewer.ViewModel.Shapes3D;
using ScanMaster.Scan3D.Util;
using ScanMaster.Scan3D.ViewModel.Engraving;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wizards;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ThreeDCore;
using ScanMaster.AutoBuild;

#nullable enable

namespace A
{
    /// <summary>
    /// Almost every member has the same shape: the work runs inside a try block whose catch hands
    /// the exception, plus the locals involved, to a QPK method and then rethrows with a bare
    /// throw, which keeps the original stack trace.
    /// </summary>
    [DataTemplateView(typeof(ScanMaster.View.SectioningOptionsPageView))]
    internal class SectioningOptionsPageVM : ScanMasterDesigner.Framework.Wizards.WizardPageVM
    {
        /// <summary>
        /// Project context from the constructor; supplies project settings, laser settings, the
        /// model and editor collections, and the MarkingProcessList that CreateEngravingProcess
        /// appends to.
        /// </summary>
        private readonly IScanProjectContext parent;
        /// <summary>
        /// Model being sectioned. CurrentUnit, ShowUnitInformation, ConvertZRangeForUnitMode,
        /// CreateEngravingProcess and AddSection in model-unit mode all dereference it directly, so
        /// it must be assigned before they run; only UpdateZRangeFromModel checks it for null.
        /// </summary>
        private Model3DEditorVM associatedModel3DVM;
        /// <summary>
        /// Model-wide Z extent in the current unit mode: reset and recomputed by
        /// UpdateZRangeFromModel, multiplied by ScaleZRange, and read by AddSection as the lower
        /// bound of each new section.
        /// </summary>
        private double minimumZ;
        private double maximumZ;
        /// <summary>
        /// Backing field with no change notification in its setter; OnUnitChange raises the
        /// notification itself after converting the value.
        /// </summary>
        private double invertHatchOffset;     
        /// <summary>
        /// Copied as-is onto the EngravingProcess in CreateEngravingProcess, together with
        /// excludeLayerBoundaryWhenMarking.
        /// </summary>
        private bool omitZValues;
        private bool excludeLayerBoundaryWhenMarking;
        /// <summary>
        /// Null when the associated model passes the shape-count check in UpdateZRangeFromModel,
        /// otherwise a formatted message naming the model; CanExecuteFinish requires it to be null.
        /// </summary>
        private string? noShapeError;

        public SectioningOptionsPageVM(IScanProjectContext owner)
        {            
            parent = owner;
            // Goes through the private Units setter, so the notifications for CurrentUnitString
            // and InvertHatchOffsetLimit fire before anything else is built.
            Units = owner.ScanProject.ProjectSettings.DefaultUnit;
            base.Title = MJJ.Scan3D_SectioningOptions;

            SectionList = new ObservableCollection<EngravingSectionVM>();

            // Laser properties come from the setting for the project's laser type, expressed in
            // the project's default unit; AddSection and CreateEngravingProcess repeat the same
            // lookup, so every section and the final process are built from identical settings.
            var laserProperties = LaserPropertyUtil.GetLaserProperties(owner.TwoDScanProjectService.ApplicationService.GetLaserSettingOfLaserType(owner.ScanProject.ProjectSettings.LaserType), owner.ScanProject.ProjectSettings.DefaultUnit);
            var unit3D = UnitHelper3D.Get3DUnit(owner.ScanProject.ProjectSettings.DefaultUnit);
            var defaultSection = new EngravingSectionVM(new EngravingSection(laserProperties), unit3D);

            // The section's Z-change events are subscribed so that edits to its bounds can be
            // passed on to neighbouring entries; AddSection subscribes each new section the same
            // way.
            defaultSection.MaximumZChanged += OnSectionMaximumZChanged;
            defaultSection.MinimumZChanged += OnSectionMinimumZChanged;

            defaultSection.SectionId = ROK.A(41047);
            UseModelUnit = ROK.A(41051) != 0;

            // No model is assigned yet, so minimumZ and maximumZ still hold the field default of
            // zero here; the real range arrives later through AssociatedModel3DVM or OnActivated.
            // Limits are assigned before values, in the same order AddSection uses.
            defaultSection.MinimumZLimit = minimumZ;
            defaultSection.MaximumZLimit = maximumZ;
            defaultSection.MinimumZ = minimumZ;
            defaultSection.MaximumZ = maximumZ;

            defaultSection.NoOfLayers = ROK.A(41055);

            // The list starts with one section, which is also the selection, so SelectedSection is
            // never null on a fresh page and UpdateZRangeFromModel has entries to index.
            SectionList.Add(defaultSection);
            SelectedSection = defaultSection;

            NoShapeError = null;

            ShowFirstLayerOfEngraveView = ROK.A(41059) != 0;
        }

        /// <summary>
        /// Any unit type other than Millimeter yields the bracketed inch text, whereas
        /// CurrentUnitString returns an empty string for unit types that are neither inch nor
        /// millimetre.
        /// </summary>
        public string UnitString
        {
            get
            {
                Ixtador.Framework.Unit unit = default;
                try
                {
                    unit = Units;
                    if (unit.UnitType == UnitType.Millimeter) { return string.Format(CultureInfo.InvariantCulture, MJJ.DynamicUIData_General_Mm); }
                    return string.Format(CultureInfo.InvariantCulture, MJJ.DynamicUIData_General_InchWithinBrackets);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, unit);
                    throw;
                }
            }
        }

        /// <summary>
        /// The result comes only from a ROK value and does not depend on page state, and the same
        /// holds for CanExecuteBack.
        /// </summary>
        protected override bool CanExecuteNext
        {
            get
            {
                try
                {
                    return ROK.A(40855) != 0;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        protected override bool CanExecuteBack
        {
            get
            {
                try
                {
                    return ROK.A(40859) != 0;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Finish is enabled through the first branch only when the section count exceeds a ROK
        /// threshold, HasSectionError finds nothing, and NoShapeError is null; in every other case
        /// the result is a second ROK-derived value.
        /// </summary>
        protected override bool CanExecuteFinish
        {
            get
            {
                try
                {
                    if (SectionList.Count > ROK.A(40863) && !HasSectionError()) { return NoShapeError is null; }
                    return ROK.A(40867) != 0;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Kept in the property store and replaced once by the constructor; the EngravingSectionVM
        /// entries here supply the EngravingSection objects that CreateEngravingProcess puts on the
        /// process.
        /// </summary>
        public ObservableCollection<EngravingSectionVM> SectionList
        {
            get
            {
                try
                {
                    return GetFromStore(() => this.SectionList);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => this.SectionList, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public Model3DEditorVM AssociatedModel3DVM
        {
            get
            {
                try
                {
                    return associatedModel3DVM;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            // Assigning a model recomputes the Z range at once. Assigning null resets
            // minimumZ/maximumZ to their ROK defaults and leaves the sections untouched.
            set
            {
                try
                {
                    associatedModel3DVM = value;
                    UpdateZRangeFromModel();
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Read through to the project editor on every access, so the list always reflects its
        /// current model collection.
        /// </summary>
        public SyncedCollection<ScanMaster.Data.Image3D.Model3D, Model3DEditorVM> Model3DCollection
        {
            get
            {
                try
                {
                    return parent.ProjectEditorVM.Model3DVMCollection;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public bool InvertHatchingEnabled
        {
            get
            {
                try
                {
                    return GetFromStore(() => this.InvertHatchingEnabled);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            // The bool returned by SetToStore is discarded; no other property reacts to this
            // change.
            set
            {
                try
                {
                    bool flag = SetToStore(() => this.InvertHatchingEnabled, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public double InvertHatchOffset
        {
            get
            {
                try
                {
                    return invertHatchOffset;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            // Plain assignment with no notification; code that needs the view to refresh raises it
            // itself, as OnUnitChange does after converting the value.
            set
            {
                try
                {
                    invertHatchOffset = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool OmitZValues
        {
            get
            {
                try
                {
                    return omitZValues;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    omitZValues = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool ExcludeLayerBoundaryWhenMarking
        {
            get
            {
                try
                {
                    return excludeLayerBoundaryWhenMarking;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    excludeLayerBoundaryWhenMarking = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Target of DeleteSection and of its confirmation text; AddSection and DeleteSection move
        /// the selection to the section they add or keep.
        /// </summary>
        public EngravingSectionVM SelectedSection
        {
            get
            {
                try
                {
                    return GetFromStore(() => this.SelectedSection);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool flag = SetToStore(() => this.SelectedSection, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool UseModelUnit
        {
            get
            {
                try
                {
                    return GetFromStore(() => this.UseModelUnit);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            // The rescale and the UnitInformation notification run only when SetToStore reports a
            // real change, so assigning the same value twice scales only once.
            // ConvertZRangeForUnitMode reads UseModelUnit and sees the new value, which decides
            // the direction of the conversion.
            set
            {
                try
                {
                    if (SetToStore(() => this.UseModelUnit, value))
                    {
                        ConvertZRangeForUnitMode();
                        RaisePropertyChanged(() => this.UnitInformation);
                    }
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool ShowUnitInformation
        {
            get
            {
                try
                {
                    // Turns the equality of the project's 3D unit and the model's unit into 1 or 0
                    // and compares that with a ROK value; AssociatedModel3DVM must be set.
                    return (UnitHelper3D.Get3DUnit(parent.ScanProject.ProjectSettings.DefaultUnit) == AssociatedModel3DVM.Model3D.Unit ? 1 : 0) == ROK.A(40871);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public string UnitInformation
        {
            get
            {
                try
                {
                    // Formatted with the current culture, unlike UnitString, which uses the
                    // invariant culture.
                    return string.Format(CultureInfo.CurrentCulture, MJJ.Info_EngravingModelSectioningOptionsVM_UnitDifference, CurrentUnitString);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public ThreeDCore.Unit CurrentUnit
        {
            get
            {
                try
                {
                    // In project-unit mode the project's default unit is mapped to its 3D
                    // counterpart; in model-unit mode the model's own unit is used. AddSection and
                    // ScaleZRange make the same choice inline.
                    if (!UseModelUnit) { return UnitHelper3D.Get3DUnit(parent.ScanProject.ProjectSettings.DefaultUnit); }
                    return AssociatedModel3DVM.Model3D.Unit;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public string CurrentUnitString
        {
            get
            {
                string? text = default;
                UnitType unitType = default;
                Ixtador.Framework.Unit unit = default;
                try
                {
                    // Based on Units, the page's project-side unit, not on CurrentUnit, so
                    // toggling UseModelUnit does not change this text.
                    unit = Units;
                    unitType = unit.UnitType;
                    if (unitType.Equals(UnitType.Inch)) { text = MJJ.DynamicUIData_General_InchWithinBrackets; }
                    else if (unitType.Equals(UnitType.Millimeter)) { text = MJJ.DynamicUIData_General_Mm; }
                    else { text = string.Empty; }
                    return text;
                }
                catch (Exception ex)
                {
                    QPK.E(ex, this, text!, unitType, unit);
                    throw;
                }
            }
        }

        public string NoShapeError
        {
            get
            {
                try
                {
                    // Returns null when no error is set; the ! only silences nullable analysis and
                    // does not guard against null.
                    return noShapeError!;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    noShapeError = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public float InvertHatchOffsetLimit
        {
            get
            {
                Ixtador.Framework.Unit unit = default;
                try
                {
                    unit = Units;
                    // Bound taken from Shape3D's maximum dimensions for the current unit; every
                    // unit other than Inch gets the millimetre bound.
                    if (unit.UnitType == UnitType.Inch) { return Shape3D.MaximumDimensionsInchMode; }
                    return Shape3D.MaximumDimensionsMillimeterMode;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, unit);
                    throw;
                }
            }
        }

        public Ixtador.Framework.Unit Units
        {
            get
            {
                try
                {
                    return GetFromStore(() => this.Units);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            // Private: changed only by the constructor and OnUnitChange. On a real change it
            // raises notifications for the two properties computed from it; UnitString is not
            // among them, so OnUnitChange raises that one itself.
            private set
            {
                try
                {
                    if (SetToStore(() => this.Units, value))
                    {
                        RaisePropertyChanged(() => this.CurrentUnitString);
                        RaisePropertyChanged(() => this.InvertHatchOffsetLimit);
                    }
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool GenerateHatchData
        {
            get
            {
                try
                {
                    return GetFromStore(() => this.GenerateHatchData);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            // Held only in the property store until CreateEngravingProcess copies it onto the new
            // editor view model; its constructor default is a ROK-derived value, as is
            // ShowFirstLayerOfEngraveView's.
            set
            {
                try
                {
                    bool flag = SetToStore(() => this.GenerateHatchData, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool ShowFirstLayerOfEngraveView
        {
            get
            {
                try
                {
                    return GetFromStore(() => this.ShowFirstLayerOfEngraveView);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool flag = SetToStore(() => this.ShowFirstLayerOfEngraveView, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public DelegateCommand OnAddCommand
        {
            get
            {
                try
                {
                    // Each read of the property creates a new DelegateCommand around OnAdd, and
                    // OnDeleteCommand does the same for OnDelete.
                    return new DelegateCommand(OnAdd);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public DelegateCommand OnDeleteCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(OnDelete);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Recomputes the range every time the page becomes active, so shapes added to or removed
        /// from the model since the previous visit are reflected in the sections' boundary values.
        /// </summary>
        public override void OnActivated()
        {
            try
            {
                UpdateZRangeFromModel();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        public override void OnUnitChange(Ixtador.Framework.Unit newUnit)
        {
            Ixtador.Framework.Unit unit = default;
            float factor = default;
            try
            {
                // Units still holds the old unit here, and both conversions below read from it; it
                // is replaced only after the offset and the Z range are converted, otherwise the
                // factor would be computed from the new unit to itself.
                unit = Units;
                // The offset passes through float, so the stored double keeps only float precision
                // after a unit change.
                InvertHatchOffset = UnitHelper3D.Convert(unit, newUnit, (float)InvertHatchOffset);
                // The scale factor is a ROK-provided constant converted from the old unit to the
                // new one; ScaleZRange multiplies the shared range by it and passes the new unit
                // to the sections.
                factor = UnitHelper3D.Convert(unit, newUnit, ROK.esw(40887));
                ScaleZRange(factor);
                Units = newUnit;
                // These notifications are raised here because the InvertHatchOffset setter raises
                // none and the Units setter covers only part of the derived properties.
                RaisePropertyChanged(() => this.InvertHatchOffset);
                RaisePropertyChanged(() => this.InvertHatchOffsetLimit);
                RaisePropertyChanged(() => this.CurrentUnitString);
                RaisePropertyChanged(() => this.UnitString);
                RaisePropertyChanged(() => this.SectionList);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, newUnit, unit, factor);
                throw;
            }
        }

        private void AddSection()
        {
            ThreeDCore.Unit unit3D = default;
            EngravingSectionVM section = default;
            try
            {
                WindowHelper.CommitFocusedElement();
                var laserProperties = LaserPropertyUtil.GetLaserProperties(parent.TwoDScanProjectService.ApplicationService.GetLaserSettingOfLaserType(parent.ScanProject.ProjectSettings.LaserType), parent.ScanProject.ProjectSettings.DefaultUnit);
                // Uses the same unit choice as CurrentUnit, so a section added in model-unit mode
                // is created in the model's unit.
                if (!UseModelUnit) { unit3D = UnitHelper3D.Get3DUnit(parent.ScanProject.ProjectSettings.DefaultUnit); }
                else { unit3D = AssociatedModel3DVM.Model3D.Unit; }
                section = new EngravingSectionVM(new EngravingSection(laserProperties), unit3D);
                // The new section is capped by the MinimumZ of an entry counted back from the end
                // of the list and reaches down to the model-wide minimumZ; for example, if that
                // entry spans 4 to 10 and minimumZ is 0, the new section spans 0 to 4.
                section.MaximumZLimit = SectionList[SectionList.Count - ROK.A(40891)].MinimumZ;
                section.MinimumZLimit = minimumZ;
                section.MaximumZ = SectionList[SectionList.Count - ROK.A(40895)].MinimumZ;
                section.MinimumZ = minimumZ;
                section.NoOfLayers = ROK.A(40899);
                // A section that reports SectionHeightZeroError is not added; the error text names
                // the current last section and the method returns before any event subscription,
                // so the discarded object holds no handlers.
                if (section.SectionHeightZeroError is not null)
                {
                    _ = MessageBoxUtil.ShowError(MJJ.ErrMsg_Engraving_AddSection, SectionList.LastOrDefault()!.Name);
                    return;
                }
                // The ID follows from the last entry's ID plus a ROK-provided step, so IDs depend
                // on the current last section rather than on a running counter.
                section.SectionId = SectionList.Last().SectionId + ROK.A(40911);
                section.MaximumZChanged += OnSectionMaximumZChanged;
                section.MinimumZChanged += OnSectionMinimumZChanged;
                SectionList.Add(section);
                SelectedSection = section;
                RaisePropertyChanged(() => this.SectionList);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, unit3D, section);
                throw;
            }
        }

        /// <summary>
        /// Keeps neighbouring sections touching: when the edited section's index lies strictly
        /// between two ROK-derived bounds, the entry at a ROK offset from it gets MaximumZLimit and
        /// then MaximumZ set to the edited section's new MinimumZ. A sender that is not an
        /// EngravingSectionVM becomes null through as, and IndexOf then returns -1.
        /// </summary>
        private void OnSectionMinimumZChanged(object? sender, EventArgs e)
        {
            EngravingSectionVM section = default;
            int i = default;
            try
            {
                section = sender as EngravingSectionVM;
                i = SectionList.IndexOf(section!);
                if (i < SectionList.Count - ROK.A(40915) && i > ROK.A(40919))
                {
                    SectionList[i + ROK.A(40923)].MaximumZLimit = section!.MinimumZ;
                    SectionList[i + ROK.A(40927)].MaximumZ = section.MinimumZ;
                }
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, sender!, e, section!, i);
                throw;
            }
        }

        /// <summary>
        /// Subscribed together with the minimum handler, but its body does no work, so edits to a
        /// section's maximum are not passed on to any other entry.
        /// </summary>
        private void OnSectionMaximumZChanged(object? sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, sender!, e);
                throw;
            }
        }

        private void DeleteSection()
        {
            int num = default, i = default, j = default;
            EngravingSectionVM section = default;
            try
            {
                // Deletion is refused with an error unless the count exceeds a ROK threshold. The
                // switch handles only OK, so Cancel leaves the list and the selection unchanged.
                if (SectionList.Count > ROK.A(40931))
                {
                    switch (MessageBoxUtil.ShowQuestion(MJJ.Scan3D_Engraving_DeleteSection, MessageBoxButtons.OKCancel, SelectedSection.SectionId.ToString(CultureInfo.CurrentCulture)))
                    {
                        case DialogResult.OK:
                            {
                                // The entry at a ROK offset after the deleted one, if it exists,
                                // inherits the deleted section's MaximumZLimit and MaximumZ so the
                                // freed range stays covered, and the user is told. Otherwise the
                                // entry at a ROK offset before it becomes the new selection with
                                // its Z values unchanged.
                                num = SectionList.IndexOf(SelectedSection);
                                i = num + ROK.A(40951);
                                if (i < SectionList.Count)
                                {
                                    section = SectionList[i];
                                    section.MaximumZLimit = SelectedSection.MaximumZLimit;
                                    section.MaximumZ = SelectedSection.MaximumZ;
                                    _ = MessageBoxUtil.ShowInfo(MJJ.Scan3D_DeleteSectionMaxZInformation);
                                }
                                else
                                {
                                    i = num - ROK.A(40955);
                                    section = SectionList[i];
                                }
                                // The neighbour is found before removal because num and i are
                                // indexes into the list as it stood before Remove; the bool result
                                // is not used.
                                bool removed = SectionList.Remove(SelectedSection);
                                SelectedSection = section;
                                break;
                            }
                    }
                }
                else
                {
                    _ = MessageBoxUtil.ShowError(MJJ.Scan3D_DeleteSection);
                }
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, num, i, j, section);
                throw;
            }
        }

        private bool HasSectionError()
        {
            bool flag = default;
            IEnumerator<EngravingSectionVM> enumerator = default;
            EngravingSectionVM section = default;
            try
            {
                // Starts from a ROK-derived value and switches to another at the first section
                // with either a container error or a zero-height error, then stops scanning; an
                // empty list returns the starting value.
                flag = ROK.A(40959) != 0;
                using (enumerator = SectionList.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        section = enumerator.Current;
                        if (section.ErrorContainer.HasError || section.SectionHeightZeroError is not null)
                        {
                            flag = ROK.A(40963) != 0;
                            break;
                        }
                    }
                }
                return flag;
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, flag, enumerator, section);
                throw;
            }
        }

        private void CreateEngravingProcess()
        {
            EngravingProcess engravingProcess = default;
            LaserProperties laserProperties = default;
            ScanMaster.GUI.ScanProject.Engraving3DVM autoGenerateMarkingBeamMovement2DEditorVM = default;
            IEnumerator<EngravingSectionVM> enumerator = default;
            EngravingSectionVM section = default;
            try
            {
                // In model-unit mode the toggle is assigned a ROK-derived value first; if that
                // changes it, the setter rescales the range and sections before their
                // EngravingSection objects are collected below.
                if (UseModelUnit) { UseModelUnit = ROK.A(40967) != 0; }
                // The name is made unique against the existing marking processes through
                // IsNameUnique, and the page's hatching and Z options are copied onto the process
                // here.
                engravingProcess = new EngravingProcess { Name = UserTextInputValidator.GenerateUniqueVariableName(MJJ.Entity_Engraving, IsNameUnique), IdModel3D = AssociatedModel3DVM.Model3D.Id, InvertHatchingEnabled = InvertHatchingEnabled, InvertHatchOffset = InvertHatchOffset, OmitZValues = OmitZValues, ExcludeLayerBoundaryWhenMarking = ExcludeLayerBoundaryWhenMarking };
                using (enumerator = SectionList.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        section = enumerator.Current;
                        // Both dirty flags are set on each section from ROK values before its
                        // EngravingSection is added to the process, in SectionList order.
                        section.IsGeneralSectionDataDirty = ROK.A(40971) != 0;
                        section.IsHatchDataDirty = ROK.A(40975) != 0;
                        engravingProcess.EngravingSectionList.Add(section.EngravingSection);
                    }
                }
                laserProperties = LaserPropertyUtil.GetLaserProperties(parent.TwoDScanProjectService.ApplicationService.GetLaserSettingOfLaserType(parent.ScanProject.ProjectSettings.LaserType), parent.ScanProject.ProjectSettings.DefaultUnit);
                engravingProcess.LaserProperties = laserProperties;
                // The lines after this read the last entry of MarkingProcessVMCollection as the
                // editor for this process, so that collection must already contain the new entry
                // once Add returns.
                parent.ScanProject.MarkingProcessList.Add(engravingProcess);
                // The cast uses "as", so if the last entry is not an engraving editor the result is null and
                // the next line throws. GenerateHatchData and ShowFirstLayerOfEngraveView are not
                // stored on the process; they go to the editor view model instead.
                autoGenerateMarkingBeamMovement2DEditorVM = parent.ProjectEditorVM.MarkingProcessVMCollection.LastOrDefault() as ScanMaster.GUI.ScanProject.Engraving3DVM;
                autoGenerateMarkingBeamMovement2DEditorVM.GenerateHatchData = GenerateHatchData;
                autoGenerateMarkingBeamMovement2DEditorVM.ShowFirstLayerOfEngraveView = ShowFirstLayerOfEngraveView;
                // Making the new editor active is the last step, after both view options have been
                // copied onto it.
                parent.ProjectEditorVM.ActiveEditor = autoGenerateMarkingBeamMovement2DEditorVM;
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, engravingProcess, laserProperties, autoGenerateMarkingBeamMovement2DEditorVM, enumerator, section);
                throw;
            }
        }

        /// <summary>
        /// The direction follows the value UseModelUnit already holds: in model-unit mode the ROK
        /// constant is converted from the project unit to the model unit, otherwise from the model
        /// unit to the project unit, and the result is the factor passed to ScaleZRange.
        /// </summary>
        private void ConvertZRangeForUnitMode()
        {
            Ixtador.Framework.Unit unit = default;
            float factor = default;
            try
            {
                unit = parent.ScanProject.ProjectSettings.DefaultUnit;
                if (UseModelUnit)
                {
                    factor = UnitHelper3D.Convert(unit, AssociatedModel3DVM.Model3D.Unit, ROK.esw(40979));
                }
                else
                {
                    factor = UnitHelper3D.Convert(AssociatedModel3DVM.Model3D.Unit, unit, ROK.esw(40983));
                }
                ScaleZRange(factor);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, unit, factor);
                throw;
            }
        }

        /// <summary>
        /// Multiplies only the page's shared range, so a factor of 2 turns 1..3 into 2..6; each
        /// section adjusts its own values in its own OnUnitChange. The unit passed on is chosen the
        /// same way as CurrentUnit, and the loop's start index and step come from ROK values.
        /// </summary>
        private void ScaleZRange(float factor)
        {
            ThreeDCore.Unit unit3D = default;
            int i = default;
            try
            {
                minimumZ *= factor;
                maximumZ *= factor;
                unit3D = UnitHelper3D.Get3DUnit(parent.ScanProject.ProjectSettings.DefaultUnit);
                if (UseModelUnit) { unit3D = AssociatedModel3DVM.Model3D.Unit; }
                for (i = ROK.A(40987); i < SectionList.Count; i += ROK.A(40991)) { SectionList[i].OnUnitChange(unit3D); }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, factor, unit3D, i);
                throw;
            }
        }

        private void UpdateZRangeFromModel()
        {
            bool flag = default;
            IEnumerator<Shape3DViewModel> enumerator = default;
            Shape3DViewModel shape3DViewModel = default;
            try
            {
                // The range is first reset to ROK defaults; with no model assigned, those defaults
                // stay and the sections are left as they were.
                minimumZ = ROK.esx(40995);
                maximumZ = ROK.esx(41003);
                if (AssociatedModel3DVM is not null)
                {
                    // The error text is set or cleared before the scan, and the notification is
                    // raised explicitly because the NoShapeError setter raises none.
                    NoShapeError = AssociatedModel3DVM.Shapes.Count > ROK.A(41011) ? null : string.Format(CultureInfo.CurrentCulture, MJJ.ErrorMsg_EngravingModelSectioningOptionsVM_NoShape, AssociatedModel3DVM.Name);
                    RaisePropertyChanged(() => this.NoShapeError);
                    flag = ROK.A(41015) != 0;
                    using (enumerator = AssociatedModel3DVM.Shapes.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            shape3DViewModel = enumerator.Current;
                            // The flag makes the first shape seed both bounds, and later shapes
                            // can only widen them; for example, shapes spanning 1..4 and -2..3
                            // give minimumZ -2 and maximumZ 4.
                            if (flag)
                            {
                                minimumZ = shape3DViewModel.MinZ;
                                maximumZ = shape3DViewModel.MaxZ;
                                flag = ROK.A(41019) != 0;
                                continue;
                            }
                            if (shape3DViewModel.MinZ < minimumZ) { minimumZ = shape3DViewModel.MinZ; }
                            if (shape3DViewModel.MaxZ > maximumZ) { maximumZ = shape3DViewModel.MaxZ; }
                        }
                    }
                    // The scan yields values in the model's own unit terms, so when
                    // ShowUnitInformation reports the units as different, the range is converted
                    // according to UseModelUnit before it is written to the sections.
                    if (ShowUnitInformation) { ConvertZRangeForUnitMode(); }
                    // Limits are written before values, in the same order as in the constructor.
                    // The maximum goes to the entry at a ROK index and the minimum to the entry at
                    // a ROK offset from the end, so the list must be non-empty.
                    SectionList[ROK.A(41023)].MaximumZLimit = maximumZ;
                    SectionList[ROK.A(41027)].MaximumZ = maximumZ;
                    SectionList[SectionList.Count - ROK.A(41031)].MinimumZLimit = minimumZ;
                    SectionList[SectionList.Count - ROK.A(41035)].MinimumZ = minimumZ;
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, flag, enumerator, shape3DViewModel);
                throw;
            }
        }

        protected override bool OnPageNavigating(WizardButtonTypes wizardButton)
        {
            try
            {
                // Only Next creates the engraving process; every other button navigates without
                // side effects, and the return value comes from a ROK value.
                if (wizardButton == WizardButtonTypes.Next) { CreateEngravingProcess(); }
                return ROK.A(41043) != 0;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, wizardButton);
                throw;
            }
        }

        private void OnAdd()
        {
            try
            {
                AddSection();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private void OnDelete()
        {
            try
            {
                DeleteSection();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private bool IsNameUnique(string? name)
        {
            NameCheck check = default;
            try
            {
                check = new NameCheck();
                check.name = name;
                // All returns true for an empty MarkingProcessList, so the first generated name is
                // always accepted; otherwise every existing process must pass IsDifferentName.
                return parent.ScanProject.MarkingProcessList.All(check.IsDifferentName);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, name!, check);
                throw;
            }
        }

        /// <summary>
        /// Holds the candidate name so that IsDifferentName can serve as the predicate for All.
        /// </summary>
        private sealed class NameCheck
        {
            public string? name;

            public NameCheck()
            {
            }

            internal bool IsDifferentName(ScanMaster.Data.Image3D.MarkingProcess process)
            {
                try
                {
                    // Turns the result of IsEqual into 1 or 0 and compares it with a ROK value;
                    // IsEqual's second argument is also ROK-derived.
                    return (name!.IsEqual(process.Name, ROK.A(166157) != 0) ? 1 : 0) == ROK.A(166161);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, process);
                    throw;
                }
            }
        }
    }
}
