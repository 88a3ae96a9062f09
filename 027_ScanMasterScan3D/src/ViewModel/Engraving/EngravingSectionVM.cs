/*
 * A view model over one engraving section that reads and writes the Z range, layer count or gap,
 * colour and layer order straight into the section's data, and keeps a list of hatch-pattern view
 * models whose order is copied back into the section's own hatch list. Changing the Z range, the
 * layer order or either layer value recomputes the other layer value from the height and marks the
 * general section data dirty. Adding, removing or editing hatches marks the hatch data dirty. A
 * unit change rescales every length with notifications and dirty marking switched off. Owners
 * learn about changes through events, and every command needs the engraving modify permission.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Forms.Wpf.Controls;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMaster.Data.Image3D.Engraving;
using ScanMaster.Scan3D.Util;
using ScanMasterDesigner.Framework.Wpf;
using ThreeDCore;

namespace ScanMaster.Scan3D.ViewModel.Engraving
{
    public class EngravingSectionVM : PropertyStoreViewModelBase
    {
        #region Private variables
        /// <summary>
        /// The wrapped model object; most properties below hold no state of their own and read or
        /// write its EngravingSectionData directly.
        /// </summary>
        private EngravingSection engravingSection;

        /// <summary>
        /// Running suffixes for generated hatch names, one per style; they restart at 1 on each
        /// reload from the model and only ever grow, so a deleted hatch's number is not reused.
        /// </summary>
        private int lineHatchIndex;
        private int offsetHatchIndex;
        private int helixHatchIndex;

        /// <summary>
        /// While set, edits to HatchPatternList are not copied back into the model's hatch list and
        /// do not mark the hatch data dirty.
        /// </summary>
        private bool suppressHatchPatternListChange;
        /// <summary>
        /// While set, HatchDataChanged from a hatch view model does not mark the hatch data dirty;
        /// the Add methods set it while they assign a new hatch's defaults.
        /// </summary>
        private bool suppressHatchPatternDataChange;
        /// <summary>
        /// Set only inside UpdateLayerGapAndNoOfLayers, so that the NoOfLayers and LayerGap setters
        /// it calls do not call it again.
        /// </summary>
        private bool supresslayerGapAndNoOFLayerChanges;
        #endregion Private variables

        #region Constructors
        public EngravingSectionVM(EngravingSection engravingSection, Unit projectUnit)
        {
            this.engravingSection = engravingSection;
            this.ErrorContainer = new ErrorContainer();
            this.ErrorContainer.PropertyChanged += ErrorContainer_PropertyChanged;

            this.Unit = projectUnit;
            suppressHatchPatternListChange = true;
            // The collection-changed handler is hooked only after the first fill below, so loading
            // the existing hatches neither rewrites the model list nor marks it dirty.
            this.HatchPatternList = new ObservableCollection<HatchPatternVM>();
            suppressHatchPatternListChange = false;

            this.LayerList = new ObservableCollection<EngravingLayerVM>();

            UpdateHatchPatternListFromEngravingSection();
            this.HatchPatternList.CollectionChanged += hatchPatternList_CollectionChanged;
            this.IsExpanded = false;

            ValidateSectionHeight();
            UpdateLayerGapAndNoOfLayers();
            // Validation and the layer update above both go through setters that mark the section
            // dirty, so both flags are cleared afterwards and a freshly loaded section starts
            // clean.
            IsHatchDataDirty = false;
            IsGeneralSectionDataDirty = false;
            this.suppressHatchPatternDataChange = false;
            this.EngravingLayerOrders = this.engravingSection.EngravingSectionData.EngravingLayerOrderCollection;

            this.SelectedEngravingLayerOrder = this.engravingSection.EngravingSectionData.EngravingLayerOrder;
        }
        #endregion Constructors

        #region public methods

        /// <summary>
        /// Scales every length by the factor for one unit of the old unit. UnitChangeInProgress
        /// also sets SuppressPropertyNotify, which stops the Z-changed events and makes the
        /// dirty-flag setters ignore writes, so a pure unit change leaves the section clean. Unit
        /// is replaced only at the end, once the values have been scaled.
        /// </summary>
        public void OnUnitChange(Unit newUnit)
        {
            if (Unit != newUnit)
            {
                var conversion = UnitHelper3D.Convert(Unit, newUnit, 1f);
                UnitChangeInProgress = true;
                // The limits are scaled before MinimumZ and MaximumZ; while UnitChangeInProgress
                // is set, those setters skip their limit check, so the scaled values are stored
                // even when they do not compare as inside the limits.
                MinimumZLimit = MinimumZLimit * conversion;
                MaximumZLimit = MaximumZLimit * conversion;
                MinimumZ = MinimumZ * conversion;
                MaximumZ = MaximumZ * conversion;
                // Only the value the user controls is scaled: in gap mode the gap, which in turn
                // recomputes the layer count; in count mode the count is unit-free and the gap
                // follows from the already scaled height.
                if (IsLayerGapMode)
                {
                    LayerGap = LayerGap * conversion;
                }
                else
                {
                    NoOfLayers = NoOfLayers;
                }

                // Each hatch view model converts its own lengths.
                foreach (var item in HatchPatternList)
                {
                    item.OnUnitChange(newUnit);
                }
                UnitChangeInProgress = false;
                Unit = newUnit;
            }
        }

        /// <summary>
        /// Returns the union of the layer boundaries, or null when there are no layers or none of
        /// them returns a boundary. The first non-null box is cloned so the growing result never
        /// changes a layer's own rectangle. For example, (0,0)-(5,5) and (2,-1)-(8,3) combine to
        /// (0,-1)-(8,5).
        /// </summary>
        public IxtadorRectangle GetBoundary(IntPtr engravingNativeDataHolder)
        {
            IxtadorRectangle boundary = null;
            for (int i = 0; i < LayerList.Count; i++)
            {
                IxtadorRectangle layerBoundary = LayerList[i].GetBoundary(engravingNativeDataHolder, Unit);
                if (layerBoundary != null)
                {
                    if (boundary == null)
                    {
                        boundary = layerBoundary.Clone();
                    }
                    else
                    {
                        if (boundary.LowerLeftPoint.X > layerBoundary.LowerLeftPoint.X)
                        {
                            boundary.LowerLeftPoint.X = layerBoundary.LowerLeftPoint.X;
                        }
                        if (boundary.LowerLeftPoint.Y > layerBoundary.LowerLeftPoint.Y)
                        {
                            boundary.LowerLeftPoint.Y = layerBoundary.LowerLeftPoint.Y;
                        }
                        if (boundary.UpperRightPoint.X < layerBoundary.UpperRightPoint.X)
                        {
                            boundary.UpperRightPoint.X = layerBoundary.UpperRightPoint.X;
                        }
                        if (boundary.UpperRightPoint.Y < layerBoundary.UpperRightPoint.Y)
                        {
                            boundary.UpperRightPoint.Y = layerBoundary.UpperRightPoint.Y;
                        }
                    }
                }
            }
            return boundary;
        }
        #endregion public methods

        #region private methods

        /// <summary>
        /// Rebuilds the hatch view models from the model's hatch list. The suppress flag keeps
        /// Clear and Add from copying the half-built list back into the model. Handlers are removed
        /// from the old view models first, so edits to them can no longer mark this section dirty.
        /// </summary>
        private void UpdateHatchPatternListFromEngravingSection()
        {
            suppressHatchPatternListChange = true;
            lineHatchIndex = 1;
            offsetHatchIndex = 1;
            helixHatchIndex = 1;

            //unhook the handler from the list of hatchpatterns.
            foreach (HatchPatternVM item in HatchPatternList)
            {
                item.HatchDataChanged -= HatchPattern_HatchDataChanged;
            }

            HatchPatternList.Clear();
            foreach (HatchPattern hatch in engravingSection.EngravingSectionData.HatchPatternList)
            {
                HatchPatternVM hatchVm;
                switch (hatch.Style)
                {
                    case HatchingStyle.Line:
                        hatchVm = new HatchPatternLineVM((HatchPatternLineWithIncrementalAngle)hatch, Unit);
                        hatchVm.Name = LocalizingResources.Hatching_LineHatch + (lineHatchIndex++).ToString(CultureInfo.InvariantCulture);
                        break;
                    case HatchingStyle.Offset:
                        hatchVm = new HatchPatternOffsetVM((HatchPatternOffset)hatch, Unit);
                        hatchVm.Name = LocalizingResources.Hatching_OffsetHatch + (offsetHatchIndex++).ToString(CultureInfo.InvariantCulture);
                        break;
                    case HatchingStyle.Helix:
                        hatchVm = new HatchPatternHelixVM((HatchPatternHelix)hatch, Unit);
                        hatchVm.Name = LocalizingResources.Hatching_HelixHatch + (helixHatchIndex++).ToString(CultureInfo.InvariantCulture);
                        break;
                    default:
                        hatchVm = null;
                        break;
                }

                if (hatchVm != null)
                {
                    hatchVm.HatchDataChanged += HatchPattern_HatchDataChanged;
                    HatchPatternList.Add(hatchVm);
                }
            }

            // Selects the first hatch, or null if the list is empty.
            this.SelectedHatchPatternVM = HatchPatternList.FirstOrDefault();
            suppressHatchPatternListChange = false;
        }

        /// <summary>
        /// Copies the view-model list into the model on every add, remove or move, so after an edit
        /// the model holds the same patterns in the same order.
        /// </summary>
        private void hatchPatternList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!suppressHatchPatternListChange)
            {
                engravingSection.EngravingSectionData.HatchPatternList.Clear();
                foreach (var cd in HatchPatternList)
                {
                    engravingSection.EngravingSectionData.HatchPatternList.Add(cd.HatchPattern);
                }

                IsHatchDataDirty = true;
            }
        }
        #endregion

        #region commands
        /// <summary>
        /// Each get returns a new command object; its can-execute check asks the user manager
        /// whether engraving may be modified.
        /// </summary>
        public DelegateCommand OnAddLineHatch
        {
            get { return new DelegateCommand(new Action(() => AddLineHatch()), () => CanExecuteCommand()); }
        }

        private static bool CanExecuteCommand()
        {
            return UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.Engraving.Modify);
        }

        public DelegateCommand OnAddOffsetHatch
        {
            get { return new DelegateCommand(new Action(() => AddOffsetHatch()), () => CanExecuteCommand()); }
        }
        public DelegateCommand OnAddHelixHatch
        {
            get { return new DelegateCommand(new Action(() => AddHelixHatch()), () => CanExecuteCommand()); }
        }
        public DelegateCommand OnApply
        {
            get { return new DelegateCommand(new Action(() => Apply()), () => CanExecuteCommand()); }
        }

        public DelegateCommand OnDeleteHatch
        {
            get { return new DelegateCommand(new Action(() => DeleteHatch()), () => CanExecuteCommand()); }
        }
        #endregion

        #region command implementation

        private void AddLineHatch()
        {
            // Pushes any pending edit in the focused control into its binding before the list and
            // the selection change.
            WindowHelper.CommitFocusedElement();
            // The default values set below raise HatchDataChanged; this flag keeps them from
            // marking the data dirty. Adding to the list still marks it dirty through the
            // collection-changed handler.
            suppressHatchPatternDataChange = true;
            var lineStruct = new HatchPatternLineVM(Unit);
            lineStruct.HatchDataChanged += HatchPattern_HatchDataChanged;
            // The suffix continues from the loaded hatches: with two line hatches loaded, the new
            // one gets suffix 3.
            lineStruct.Name = LocalizingResources.Hatching_LineHatch + (lineHatchIndex++).ToString(CultureInfo.InvariantCulture);
            lineStruct.BaseX = 0;
            lineStruct.BaseY = 0;
            lineStruct.Angle = 0;
            lineStruct.BorderGap = 0;
            lineStruct.LineStyle = HatchLineStyle.OnlyTrack;
            lineStruct.CornerStyle = HatchCornerStyle.Sharp;
            lineStruct.BorderGapDirection = HatchLineBorderGapDirection.Default;
            lineStruct.CornerStyle = HatchCornerStyle.Sharp;

            HatchPatternList.Add(lineStruct);
            SelectedHatchPatternVM = lineStruct;
            RaisePropertyChanged(() => HatchPatternList);
            this.suppressHatchPatternDataChange = false;
        }

        private void AddOffsetHatch()
        {
            WindowHelper.CommitFocusedElement();
            suppressHatchPatternDataChange = true;
            var offsetStruct = new HatchPatternOffsetVM(Unit);
            offsetStruct.HatchDataChanged += HatchPattern_HatchDataChanged;
            offsetStruct.Name = LocalizingResources.Hatching_OffsetHatch + (offsetHatchIndex++).ToString(CultureInfo.InvariantCulture);
            offsetStruct.OffsetAlgorithm = HatchOffsetAlgorithm.Parallel;
            offsetStruct.OffsetStyle = HatchOffsetStyle.Free;
            offsetStruct.CornerStyle = HatchCornerStyle.Sharp;

            HatchPatternList.Add(offsetStruct);
            SelectedHatchPatternVM = offsetStruct;
            RaisePropertyChanged(() => HatchPatternList);
            this.suppressHatchPatternDataChange = false;
        }

        private void AddHelixHatch()
        {
            WindowHelper.CommitFocusedElement();
            suppressHatchPatternDataChange = true;
            var helixStruct = new HatchPatternHelixVM(Unit);
            helixStruct.HatchDataChanged += HatchPattern_HatchDataChanged;
            helixStruct.Name = LocalizingResources.Hatching_HelixHatch + (helixHatchIndex++).ToString(CultureInfo.InvariantCulture);
            helixStruct.OffsetAlgorithm = HatchOffsetAlgorithm.Parallel;
            helixStruct.HelixStyle = HelixStyle.Centered;
            helixStruct.CornerStyle = HatchCornerStyle.Sharp;

            HatchPatternList.Add(helixStruct);
            SelectedHatchPatternVM = helixStruct;
            RaisePropertyChanged(() => HatchPatternList);
            this.suppressHatchPatternDataChange = false;
        }

        /// <summary>
        /// Hooked on every hatch view model in the list; any change to a hatch's data marks the
        /// hatch data dirty unless the Add methods are setting defaults.
        /// </summary>
        private void HatchPattern_HatchDataChanged(object sender, EventArgs e)
        {
            if (!suppressHatchPatternDataChange)
            {
                IsHatchDataDirty = true;
            }
        }

        /// <summary>
        /// Only raises HatchingApplied; applying the hatching is left to the event's subscribers.
        /// </summary>
        private void Apply()
        {
            if (HatchingApplied != null)
            {
                HatchingApplied(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Removes the selected hatch and selects the one before it, or the new first one when the
        /// first was removed. Deleting index 2 of four selects index 1; deleting index 0 selects
        /// the new index 0. With nothing selected, IndexOf returns -1 and nothing happens.
        /// </summary>
        private void DeleteHatch()
        {
            int currentIndex = HatchPatternList.IndexOf(SelectedHatchPatternVM);
            if (currentIndex >= 0)
            {
                HatchPatternList.Remove(SelectedHatchPatternVM);
                if (HatchPatternList.Count > 0)
                {
                    int index = currentIndex == 0 ? currentIndex : currentIndex - 1;
                    SelectedHatchPatternVM = HatchPatternList[index];
                }
                else
                {
                    SelectedHatchPatternVM = null;
                }
            }
        }
        #endregion
        #region Public properties

        /// <summary>
        /// Checks the same permission as the commands on each read; the two Enabled properties
        /// below build on it.
        /// </summary>
        public virtual bool IsPropertyEditable
        {
            get { return UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.Engraving.Modify); }
        }

        /// <summary>
        /// Name is built from SectionId, so a change also notifies Name.
        /// </summary>
        public int SectionId
        {
            get => GetFromStore(() => SectionId);
            set
            {
                SetToStore(() => SectionId, value);
                RaisePropertyChanged(() => Name);
            }
        }

        public bool SuppressEvents { get; set; }

        public bool UnitChangeInProgress
        {
            get => GetFromStore(() => UnitChangeInProgress);
            // SuppressPropertyNotify follows this value only when the stored value actually
            // changes.
            private set
            {
                if (SetToStore(() => UnitChangeInProgress, value))
                {
                    SuppressPropertyNotify = UnitChangeInProgress;
                }
            }
        }

        public ObservableCollection<EngravingLayerVM> LayerList
        {
            get => GetFromStore(() => LayerList);
            private set => SetToStore(() => LayerList, value);
        }

        public string Name => LocalizingResources.PrimitiveShapes_Section + SectionId.ToString(CultureInfo.InvariantCulture);

        public ErrorContainer ErrorContainer { get; private set; }
        /// <summary>
        /// Threshold for the height check, in the section's current unit.
        /// </summary>
        public double MinimumSectionHeight => Unit == Unit.Millimeter ? MinimumSectionHeightInMM : MinimumSectionHeightInInch;
        public string SectionHeightZeroError
        {
            get => GetFromStore(() => SectionHeightZeroError);
            // HasError depends on this message, so it is notified as well.
            private set
            {
                SetToStore(() => SectionHeightZeroError, value);
                RaisePropertyChanged(() => HasError);
            }
        }
        /// <summary>
        /// Chooses which layer value the user sets: in gap mode the layer count is derived from the
        /// gap, otherwise the gap is derived from the count. Only the enable flags are re-raised
        /// here; neither value is recomputed.
        /// </summary>
        public bool IsLayerGapMode
        {
            get { return engravingSection.EngravingSectionData.IsLayerGapMode; }
            set
            {
                engravingSection.EngravingSectionData.IsLayerGapMode = value;
                RaisePropertyChanged(() => IsLayerGapMode);
                RaisePropertyChanged(() => IsLayerGapEnabled);
                RaisePropertyChanged(() => IsNoOfLayersEnabled);
            }
        }
        public bool IsLayerGapEnabled { get { return IsPropertyEditable && this.IsLayerGapMode; } }

        public bool IsNoOfLayersEnabled { get { return IsPropertyEditable && !this.IsLayerGapMode; } }

        /// <summary>
        /// Zero, negative and unchanged values are ignored. A new count recomputes the gap unless
        /// the change comes from UpdateLayerGapAndNoOfLayers itself.
        /// </summary>
        public int NoOfLayers
        {
            get { return engravingSection.EngravingSectionData.NoOfLayers; }
            set
            {
                if (value > 0 && engravingSection.EngravingSectionData.NoOfLayers != value)
                {
                    engravingSection.EngravingSectionData.NoOfLayers = value;
                    if (supresslayerGapAndNoOFLayerChanges == false)
                        UpdateLayerGapAndNoOfLayers();
                    RaisePropertyChanged(() => NoOfLayers);
                }
            }
        }
        /// <summary>
        /// Same rules as NoOfLayers: only positive, changed values are stored, and a user change
        /// recomputes the layer count.
        /// </summary>
        public double LayerGap
        {
            get { return engravingSection.EngravingSectionData.LayerGap; }
            set
            {
                if (value > 0 && engravingSection.EngravingSectionData.LayerGap != value)
                {
                    engravingSection.EngravingSectionData.LayerGap = value;
                    if (supresslayerGapAndNoOFLayerChanges == false)
                        UpdateLayerGapAndNoOfLayers();
                    RaisePropertyChanged(() => LayerGap);
                }
            }
        }

        public double MinimumZLimit
        {
            get { return engravingSection.EngravingSectionData.MinimumZLimit; }
            set
            {
                engravingSection.EngravingSectionData.MinimumZLimit = value;
                RaisePropertyChanged(() => MinimumZLimit);
            }
        }

        public double MaximumZLimit
        {
            get { return engravingSection.EngravingSectionData.MaximumZLimit; }
            set
            {
                engravingSection.EngravingSectionData.MaximumZLimit = value;
                RaisePropertyChanged(() => MaximumZLimit);
            }
        }

        /// <summary>
        /// Values below MinimumZLimit are ignored except during a unit change. A stored change
        /// updates Height, re-checks the minimum height, recomputes the derived layer value and
        /// raises MinimumZChanged unless notifications are suppressed.
        /// </summary>
        public double MinimumZ
        {
            get { return engravingSection.EngravingSectionData.MinimumZ; }
            set
            {
                if (MinimumZLimit <= value || UnitChangeInProgress)
                {
                    if (engravingSection.EngravingSectionData.MinimumZ != value)
                    {
                        engravingSection.EngravingSectionData.MinimumZ = value;
                        RaisePropertyChanged(() => MinimumZ);
                        RaisePropertyChanged(() => Height);
                        ValidateSectionHeight();
                        UpdateLayerGapAndNoOfLayers();
                        if (MinimumZChanged != null && !SuppressPropertyNotify)
                        {
                            MinimumZChanged(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of MinimumZ: values above MaximumZLimit are ignored unless a unit change is in
        /// progress.
        /// </summary>
        public double MaximumZ
        {
            get { return engravingSection.EngravingSectionData.MaximumZ; }
            set
            {
                if (MaximumZLimit >= value || UnitChangeInProgress)
                {
                    if (engravingSection.EngravingSectionData.MaximumZ != value)
                    {
                        engravingSection.EngravingSectionData.MaximumZ = value;
                        RaisePropertyChanged(() => MaximumZ);
                        RaisePropertyChanged(() => Height);
                        ValidateSectionHeight();
                        UpdateLayerGapAndNoOfLayers();
                        if (MaximumZChanged != null && !SuppressPropertyNotify)
                        {
                            MaximumZChanged(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        public ObservableCollection<EngravingLayerOrder> EngravingLayerOrders
        {
            get => GetFromStore(() => EngravingLayerOrders);
            private set => SetToStore(() => EngravingLayerOrders, value);
        }

        /// <summary>
        /// Falls back to the first entry of the model's order collection when no order is set, so
        /// that collection must not be empty in that case. A new order recomputes the layer values,
        /// which also marks the general data dirty.
        /// </summary>
        public EngravingLayerOrder SelectedEngravingLayerOrder
        {
            get
            {
                if (engravingSection.EngravingSectionData.EngravingLayerOrder == null)
                    return engravingSection.EngravingSectionData.EngravingLayerOrderCollection[0];
                else return engravingSection.EngravingSectionData.EngravingLayerOrder;
            }
            set
            {
                if (engravingSection.EngravingSectionData.EngravingLayerOrder != value)
                {
                    engravingSection.EngravingSectionData.EngravingLayerOrder = value;
                    UpdateLayerGapAndNoOfLayers();
                    RaisePropertyChanged(() => SelectedEngravingLayerOrder);
                }
            }
        }

        /// <summary>
        /// Replacing the section rebuilds the hatch view models from it. The Z, layer and colour
        /// properties read the new section directly and are not re-notified here.
        /// </summary>
        public EngravingSection EngravingSection
        {
            get => engravingSection;
            set
            {
                engravingSection = value;
                RaisePropertyChanged("EngravedSection");
                UpdateHatchPatternListFromEngravingSection();
            }
        }

        /// <summary>
        /// Built from the stored RGB bytes with full opacity; the setter stores only R, G and B and
        /// drops any alpha.
        /// </summary>
        public System.Windows.Media.Color SectionColor
        {
            get { return System.Windows.Media.Color.FromRgb(engravingSection.EngravingSectionData.ColorR, engravingSection.EngravingSectionData.ColorG, engravingSection.EngravingSectionData.ColorB); }
            set
            {
                engravingSection.EngravingSectionData.ColorR = value.R;
                engravingSection.EngravingSectionData.ColorG = value.G;
                engravingSection.EngravingSectionData.ColorB = value.B;
                RaisePropertyChanged(() => SectionColor);
                if (SectionColorChanged != null && !SuppressPropertyNotify)
                {
                    SectionColorChanged(this, EventArgs.Empty);
                }
            }
        }

        public ObservableCollection<HatchPatternVM> HatchPatternList
        {
            get => GetFromStore(() => HatchPatternList);
            private set => SetToStore(() => HatchPatternList, value);
        }

        public HatchPatternVM SelectedHatchPatternVM
        {
            get => GetFromStore(() => SelectedHatchPatternVM);
            set => SetToStore(() => SelectedHatchPatternVM, value);
        }

        public bool SuppressPropertyNotify { get; set; }

        public bool IsSelected
        {
            get => GetFromStore(() => IsSelected);
            set
            {
                // SelectionChanged fires only when the stored value actually changes.
                if (SetToStore(() => IsSelected, value) && SelectionChanged != null)
                {
                    SelectionChanged(this, EventArgs.Empty);
                }
            }
        }

        public bool IsExpanded
        {
            get => GetFromStore(() => IsExpanded);
            set => SetToStore(() => IsExpanded, value);
        }

        /// <summary>
        /// While SuppressPropertyNotify is set, writes are ignored and the flag keeps its value;
        /// otherwise an extra notification is raised when the store reports the value unchanged.
        /// </summary>
        public bool IsHatchDataDirty
        {
            get => GetFromStore(() => IsHatchDataDirty);
            set
            {
                if (!SuppressPropertyNotify && !SetToStore(() => IsHatchDataDirty, value))
                {
                    RaisePropertyChanged(() => IsHatchDataDirty);
                }
            }
        }

        /// <summary>
        /// Same rules as IsHatchDataDirty, applied to the non-hatch section settings.
        /// </summary>
        public bool IsGeneralSectionDataDirty
        {
            get => GetFromStore(() => IsGeneralSectionDataDirty);
            set
            {
                if (!SuppressPropertyNotify && !SetToStore(() => IsGeneralSectionDataDirty, value))
                {
                    RaisePropertyChanged(() => IsGeneralSectionDataDirty);
                }
            }
        }

        public bool IsSectionDirty => IsHatchDataDirty || IsGeneralSectionDataDirty;

        public event EventHandler MinimumZChanged;
        public event EventHandler MaximumZChanged;

        public event EventHandler SelectionChanged;
        public event EventHandler LayerSelectionChanged;
        public event EventHandler HatchingApplied;
        public event EventHandler SectionColorChanged;

        public Unit Unit { get; private set; }
        public int MaxNumberOfLayers => 100000;
        /// <summary>
        /// Clamped so that an inverted range reads as zero: MaximumZ 2 and MinimumZ 5 give 0, not
        /// -3.
        /// </summary>
        public double Height
        {
            get
            {
                double height = MaximumZ - MinimumZ;
                return height > 0d ? height : 0d;
            }
        }
        /// <summary>
        /// True if either the error container or the height check reports a problem.
        /// </summary>
        public bool HasError => ErrorContainer.HasError || SectionHeightZeroError != null;
        public const double MinimumSectionHeightInMM = 0.0000001;
        public const double MinimumSectionHeightInInch = 0.000000004;
        #endregion Public properties
        #region Private methods
        /// <summary>
        /// Re-raises a layer's selection change with the layer as sender.
        /// </summary>
        private void layerVM_SelectionChanged(object sender, EventArgs e)
        {
            if (LayerSelectionChanged != null)
            {
                LayerSelectionChanged(sender, e);
            }
        }

        private void ValidateSectionHeight()
        {
            // The height must be strictly greater than the threshold; otherwise the localized
            // message is formatted with the threshold. A height of exactly the threshold, or a
            // clamped zero, sets the error.
            SectionHeightZeroError = this.Height > this.MinimumSectionHeight ? null : string.Format(CultureInfo.CurrentCulture, LocalizingResources.ErrorMsg_EngravingSection_SectionHeightIsZero, this.MinimumSectionHeight);
        }

        /// <summary>
        /// Derives the dependent layer value from the current Height. The suppress flag stops the
        /// NoOfLayers and LayerGap setters from calling back into this method.
        /// </summary>
        private void UpdateLayerGapAndNoOfLayers()
        {
            this.IsGeneralSectionDataDirty = true;
            supresslayerGapAndNoOFLayerChanges = true;
            if (this.IsLayerGapMode)
            {
                // Layers sit at both ends of the height, hence the plus one, and the cast drops
                // any remainder: height 10 with gap 3 gives 3 + 1 = 4 layers.
                this.NoOfLayers = (int)(Height / this.LayerGap) + 1;
            }
            else if (this.NoOfLayers > 1)
            {
                // Layers divide the height into count minus one steps: height 10 with 5 layers
                // gives a gap of 2.5.
                this.LayerGap = Height / (this.NoOfLayers - 1);
            }
            else
            {
                // One layer has no spacing to divide the height into; the LayerGap setter accepts
                // only positive values.
                this.LayerGap = 0;
                this.NoOfLayers = 1;
            }
            supresslayerGapAndNoOFLayerChanges = false;
        }

        /// <summary>
        /// Any property change on the error container may change HasError, so it is re-raised.
        /// </summary>
        private void ErrorContainer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(() => HasError);
        }
        #endregion
    }
}
