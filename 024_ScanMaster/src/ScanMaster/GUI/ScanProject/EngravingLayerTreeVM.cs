using System;
using System.Collections.ObjectModel;
using ScanMaster.Data.Image3D.Engraving;
using ScanMaster.Scan3D.Util;
using ScanMaster.Scan3D.ViewModel.Engraving;
using ScanMasterDesigner.Framework.Wpf;
using Unit = Ixtador.Framework.Unit;

namespace ScanMaster.GUI.ScanProject
{
    /// <summary>
    /// The tree of a 3D engraving process that its editor shows: the process, under it the view
    /// models of its sections (in the process's order), each with its layers, and the selected
    /// section.
    /// </summary>
    internal sealed class EngravingLayerTreeVM : PropertyStoreViewModelBase
    {
        private readonly Engraving3DVM engraving3DVM;

        public EngravingLayerTreeVM(Engraving3DVM engraving3DVM)
        {
            this.engraving3DVM = engraving3DVM;
            EngravingSectionVMList = new ObservableCollection<EngravingSectionVM>();
            SetEngravingList();
        }

        public ObservableCollection<EngravingSectionVM> EngravingSectionVMList { get; private set; }

        /// <summary>
        /// The process itself is selected in the tree.
        /// </summary>
        public bool IsSelected
        {
            get { return GetFromStore(() => IsSelected); }
            set { SetToStore(() => IsSelected, value); }
        }

        /// <summary>
        /// The selected section: it alone is selected among the sections.
        /// </summary>
        public EngravingSectionVM SelectedSection
        {
            get { return GetFromStore(() => SelectedSection); }
            set
            {
                SetToStore(() => SelectedSection, value);
                foreach (EngravingSectionVM sectionVM in EngravingSectionVMList)
                {
                    sectionVM.IsSelected = sectionVM == value;
                }
            }
        }

        /// <summary>
        /// Builds the view models of the process's sections again, in the editor's unit.
        /// </summary>
        public void SetEngravingList()
        {
            EngravingSectionVMList.Clear();
            foreach (EngravingSection section in engraving3DVM.EngravingProcess.EngravingSectionList)
            {
                EngravingSectionVM sectionVM = new EngravingSectionVM(section, UnitHelper3D.Get3DUnit(engraving3DVM.Units));
                sectionVM.SelectionChanged += OnItemSelectionChanged;
                EngravingSectionVMList.Add(sectionVM);
            }
        }

        /// <summary>
        /// A section or layer chosen in the tree becomes the editor's page.
        /// </summary>
        private void OnItemSelectionChanged(object sender, EventArgs e)
        {
            if (sender is EngravingSectionVM sectionVM && sectionVM.IsSelected)
            {
                engraving3DVM.EngravingSectionVM_PositionChanged(sectionVM);
            }
            else if (sender is EngravingLayerVM layerVM && layerVM.IsSelected)
            {
                engraving3DVM.EngravingLayerVM_PositionChanged(layerVM);
            }
        }

        /// <summary>
        /// Lists the layers of each section after the engraving data is made: its number of
        /// layers, from its top down by the layer gap, numbered on across the sections as the
        /// engraving data numbers them.
        /// </summary>
        public void RepopulateEngravingLayerTree()
        {
            int layerId = 0;
            foreach (EngravingSectionVM sectionVM in EngravingSectionVMList)
            {
                sectionVM.LayerList.Clear();
                for (int index = 0; index < sectionVM.NoOfLayers; index++)
                {
                    EngravingLayerVM layerVM = new EngravingLayerVM
                    {
                        SectionId = sectionVM.SectionId,
                        LayerId = layerId++,
                        ZValue = sectionVM.MaximumZ - index * sectionVM.LayerGap
                    };
                    layerVM.SelectionChanged += OnItemSelectionChanged;
                    sectionVM.LayerList.Add(layerVM);
                }
            }
        }

        /// <summary>
        /// The sections' heights, gaps and hatches follow the project's new unit.
        /// </summary>
        public void ChangeUnit(Unit oldUnit, Unit newUnit)
        {
            foreach (EngravingSectionVM sectionVM in EngravingSectionVMList)
            {
                sectionVM.OnUnitChange(UnitHelper3D.Get3DUnit(newUnit));
            }
        }
    }
}
