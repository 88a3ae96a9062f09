/*
 * Backs an editable table that maps each tool name (a layer name or a colour, depending on the
 * first-column mode) to a laser recipe name and a hatch recipe name. Add and edit open a modal
 * creation dialog that is given the current tool names and both recipe lists, then build a new row
 * from the dialog's corrected names. Delete removes the selected row but never the row named "#".
 * Import reads layer names from a DXF file, can prune rows that match no layer, and appends rows
 * with empty recipes for new layers. Add, edit, delete, import and mode changes set IsDirty, and
 * mode or hatch-flag changes go through RefreshUI, which selects the first row again.
 */
using WelveVex.ScanDevice.Base;
using Ixtador.Conversion.Files.Readers;
using Ixtador.Framework.Shapes;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Application = System.Windows.Application;
using MessageBox = System.Windows.Forms.MessageBox;

namespace ScanMasterDesigner.Framework.Laser
{
    /// <summary>
    /// Class LaserMappingDataVM.
    /// Implements the <see cref="ScanMasterDesigner.Framework.Wpf.PropertyStoreViewModelBase" />
    /// </summary>
    /// <seealso cref="ScanMasterDesigner.Framework.Wpf.PropertyStoreViewModelBase" />
    public class LaserMappingDataVM :
         PropertyStoreViewModelBase
    {
        #region FIELDS

        /// <summary>
        /// Both recipe name lists are passed unchanged to every creation dialog opened by add and
        /// edit; nothing in this class alters them.
        /// </summary>
        private IList<string> _laserRecipeNameList;
        private IList<string> _hatchRecipeNameList;
        /// <summary>
        /// Backing field of FirstColomnMapMode; only BYCOLOR changes the header text returned by
        /// ToolNameText.
        /// </summary>
        private LaserToolMapMode firstColomnMapMode;
        /// <summary>
        /// Backing field of IsHatchRecipeMappingUsed; the constructor sets it through the property
        /// so that RefreshUI(false) also runs at construction.
        /// </summary>
        private bool isHatchRecipeMappingUsed;

        #endregion // FIELDS

        #region CONSTRUCTOR
        /// <summary>
        /// Initializes a new instance of the <see cref="LaserMappingDataVM"/> class.
        /// </summary>
        /// <param name="mappingFileName"></param>
        /// <param name="firstColomnMapMode"></param>
        /// <param name="laserFileMappingVM"></param>
        public LaserMappingDataVM(string mappingFileName, LaserToolMapMode firstColomnMapMode, ObservableCollection<LaserMappingVM> laserFileMappingVM,
                                    IList<string> laserRecipeNameList, IList<string> hatchRecipeNameList)
        {
            LaserFileMappingDataList = new ObservableCollection<LaserMappingVM>();
            MappingFileName = mappingFileName;
            this.firstColomnMapMode = firstColomnMapMode;
            // The caller's collection instance is kept, not copied, so rows added, removed or
            // replaced here also appear in the caller's collection. It must not be null, because
            // the RefreshUI(false) reached through the next line calls FirstOrDefault on it.
            LaserFileMappingDataList = laserFileMappingVM;
            this._laserRecipeNameList = laserRecipeNameList;
            this._hatchRecipeNameList = hatchRecipeNameList;
            // Setting this through the property runs RefreshUI(false): the first row becomes
            // selected and every row gets its own RefreshUI call before the dialog is shown.
            IsHatchRecipeMappingUsed = true;
        }
        #endregion // CONSTRUCTOR

        #region PUBLIC PROPERTIES
        /// <summary>
        /// Gets or sets the name of the mapping file.
        /// </summary>
        /// <value>The name of the mapping file.</value>
        public string MappingFileName
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the laser file mapping data list.
        /// </summary>
        /// <value>The laser file mapping data list.</value>
        public ObservableCollection<LaserMappingVM> LaserFileMappingDataList
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the name of the selected mapping.
        /// </summary>
        /// <value>The name of the selected mapping.</value>
        public LaserMappingVM SelectedMappingData
        {
            // Plain auto-property with no change notification, so every method that assigns it
            // raises PropertyChanged for it itself afterwards.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the first column map mode.
        /// </summary>
        /// <value>The first column map mode.</value>
        public LaserToolMapMode FirstColomnMapMode
        {
            get
            {
                return this.firstColomnMapMode;
            }
            set
            {
                this.firstColomnMapMode = value;
                // A mode change counts as an edit even when the same mode is assigned again.
                IsDirty = true;
                // true rebuilds the collection, so the bound rows are recreated under the new mode
                // and the ToolNameText header is raised again.
                this.RefreshUI(true);
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is hatch recipe mapping used.
        /// </summary>
        /// <value><c>true</c> if this instance is hatch recipe mapping used; otherwise, <c>false</c>.</value>
        public bool IsHatchRecipeMappingUsed
        {
            get
            {
                return this.isHatchRecipeMappingUsed;
            }
            set
            {
                // Unlike the mode setter, this does not set IsDirty; RefreshUI(false) only
                // re-selects the first row and refreshes each row in place.
                this.isHatchRecipeMappingUsed = value;
                this.RefreshUI(false);
                this.RaisePropertyChanged(() => this.IsHatchRecipeMappingUsed);
            }
        }

        /// <summary>
        /// Gets the add mapping command.
        /// </summary>
        /// <value>The add mapping command.</value>
        public DelegateCommand AddMappingCommand
        {
            // Each read builds a new command object, so no command state carries over between
            // reads by the view.
            get { return new DelegateCommand(new Action(AddMapping)); }
        }
        /// <summary>
        /// Gets the delete mapping command.
        /// </summary>
        /// <value>The delete mapping command.</value>
        public DelegateCommand DeleteMappingCommand
        {
            // The command is enabled only while CanDeleteMapping holds: a row is selected and that
            // row is not the "#" row.
            get { return new DelegateCommand(new Action(DeleteMapping), new Func<bool>(CanDeleteMapping)); }
        }
        /// <summary>
        /// Gets the edit mapping command.
        /// </summary>
        /// <value>The edit mapping command.</value>
        public DelegateCommand EditMappingCommand
        {
            get { return new DelegateCommand(new Action(EditMapping), new Func<bool>(CanEditMapping)); }
        }
        /// <summary>
        /// Gets the import mappings command.
        /// </summary>
        /// <value>The import mappings command.</value>
        public DelegateCommand ImportMappingsCommand
        {
            get { return new DelegateCommand(new Action(ImportMappings)); }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is dirty.
        /// </summary>
        /// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
        public bool IsDirty
        {
            // Set by add, edit, delete, import and mode changes and never cleared in this class;
            // it raises no change notification.
            get;
            set;
        }
        /// <summary>
        /// Gets the name of the tool.
        /// </summary>
        /// <value>The name of the tool.</value>
        public string ToolNameText
        {
            get
            {
                // The header defaults to the name resource; for example NAME-style modes keep it,
                // and only BYCOLOR swaps in the colour resource.
                string _toolName = Properties.Resources.LaserMapping_Name;
                if(FirstColomnMapMode == LaserToolMapMode.BYCOLOR)
                {
                    _toolName = Properties.Resources.LaserMapping_Color;
                }

                return _toolName;
            }
        }
        #endregion // PUBLIC PROPERTIES

        #region PRIVATE HELPER METHODS
        /// <summary>
        /// Adds the mapping.
        /// </summary>
        private void AddMapping()
        {
            // Names of all current rows, the "#" row included, are handed to the dialog together
            // with both recipe lists.
            List<string> _toolNameList = new List<string>();
            foreach (LaserMappingVM _mappingData in LaserFileMappingDataList)
            {
                _toolNameList.Add(_mappingData.ToolName);
            }
            LaserMappingCreationVM _laserMappingCreationVM = new LaserMappingCreationVM(_toolNameList, this._laserRecipeNameList, this._hatchRecipeNameList, this);
            bool? _continueState = ScanMasterDesigner.Framework.Wpf.WindowHelper.ShowDialog(new LaserMappingCreationView(_laserMappingCreationVM));
            // ShowDialog returns bool?; false and null (dialog cancelled or closed) both leave the
            // list untouched.
            if (_continueState == true)
            {
                IsDirty = true;

                string _laserRecipeName = string.Empty;
                string _hatchRecipeName = string.Empty;
                // The empty strings only satisfy the C# rule that ref arguments must be assigned
                // first; the dialog writes the final names into both.
                _laserMappingCreationVM.GetCorrectedRecipeNames(ref _laserRecipeName, ref _hatchRecipeName);

                LaserToolMapDetails _laserMapping = new LaserToolMapDetails(_laserRecipeName, _hatchRecipeName);
                LaserMappingVM _newMappingData = new LaserMappingVM(_laserMappingCreationVM.ToolName, _laserMapping, this);
                // The selection is set before the row is appended and announced afterwards, so the
                // new last row ends up selected in the view.
                SelectedMappingData = _newMappingData;
                LaserFileMappingDataList.Add(_newMappingData);
                this.RaisePropertyChanged(() => this.SelectedMappingData);
            }
        }
        /// <summary>
        /// Deletes the mapping.
        /// </summary>
        private void DeleteMapping()
        {
            // Repeats the CanDeleteMapping test so that a direct call still cannot remove the "#"
            // row, compared without regard to case.
            if (SelectedMappingData != null && !string.Equals(SelectedMappingData.ToolName, DefaultValueString.HASH_TAG_CHARACTER, StringComparison.InvariantCultureIgnoreCase))
            {
                // IndexOf gives -1 when the selected row is no longer in the list, and then
                // nothing is removed or marked dirty.
                int _currentItemIndex = LaserFileMappingDataList.IndexOf(SelectedMappingData);

                if (_currentItemIndex >= 0)
                {
                    IsDirty = true;
                    bool _removeState = LaserFileMappingDataList.Remove(SelectedMappingData);

                    // The row now at the same index is selected. With three rows, deleting index 0
                    // selects the former second row; deleting index 2 leaves two rows, and 2 is
                    // not below 2, so index 1 is selected. An emptied list leaves the selection
                    // unchanged and raises nothing.
                    if (LaserFileMappingDataList.Count > 0)
                    {
                        if (_currentItemIndex < LaserFileMappingDataList.Count)
                        {
                            SelectedMappingData = LaserFileMappingDataList[_currentItemIndex];
                        }
                        else
                        {
                            SelectedMappingData = LaserFileMappingDataList[LaserFileMappingDataList.Count - 1];
                        }
                        this.RaisePropertyChanged(() => this.SelectedMappingData);
                    }

                }
            }
        }
        /// <summary>
        /// Determines whether this instance [can delete mapping] the specified delete mapping.
        /// </summary>
        /// <returns><c>true</c> if this instance [can delete mapping] the specified delete mapping; otherwise, <c>false</c>.</returns>
        private bool CanDeleteMapping()
        {
            // Same rule as the guard in DeleteMapping; a null selection or the "#" row gives
            // false.
            bool _canDeleteState = false;

            if (SelectedMappingData != null)
            {
                if (!string.Equals(SelectedMappingData.ToolName, DefaultValueString.HASH_TAG_CHARACTER, StringComparison.InvariantCultureIgnoreCase))
                {
                    _canDeleteState = true;
                }
            }

            return _canDeleteState;
        }
        /// <summary>
        /// Edits the mapping.
        /// </summary>
        private void EditMapping()
        {
            if (SelectedMappingData != null)
            {
                // Editing works by index so the replacement row keeps the old row's position in
                // the table.
                int _currentItemIndex = LaserFileMappingDataList.IndexOf(SelectedMappingData);

                if (_currentItemIndex >= 0)
                {
                    List<string> _toolNameList = new List<string>();
                    foreach (LaserMappingVM _mappingData in LaserFileMappingDataList)
                    {
                        _toolNameList.Add(_mappingData.ToolName);
                    }

                    LaserMappingCreationVM _laserMappingCreationVM = new LaserMappingCreationVM(_toolNameList, this._laserRecipeNameList, this._hatchRecipeNameList, this);
                    // Preloads the dialog with the current tool and recipe names; the edited row's
                    // own name stays in the passed name list.
                    _laserMappingCreationVM.SetEditingMappingDetails(SelectedMappingData.ToolName, SelectedMappingData.LaserRecipeName, SelectedMappingData.HatchRecipeName);

                    bool? _continueState = ScanMasterDesigner.Framework.Wpf.WindowHelper.ShowDialog(new LaserMappingCreationView(_laserMappingCreationVM));
                    if (_continueState == true)
                    {
                        IsDirty = true;

                        string _laserRecipeName = string.Empty;
                        string _hatchRecipeName = string.Empty;
                        _laserMappingCreationVM.GetCorrectedRecipeNames(ref _laserRecipeName, ref _hatchRecipeName);

                        LaserToolMapDetails _laserMapping = new LaserToolMapDetails(_laserRecipeName, _hatchRecipeName);
                        LaserMappingVM _newMappingData = new LaserMappingVM(_laserMappingCreationVM.ToolName, _laserMapping, this);
                        // The row is replaced with a new object instead of being changed in place;
                        // the collection indexer raises a replace notification. The new row takes
                        // the dialog's ToolName, and the "#" row can be edited this way because
                        // CanEditMapping only checks for a selection.
                        LaserFileMappingDataList[_currentItemIndex] = _newMappingData;
                        SelectedMappingData = _newMappingData;
                        this.RaisePropertyChanged(() => this.LaserFileMappingDataList);
                        this.RaisePropertyChanged(() => this.SelectedMappingData);
                    }
                }
            }
        }
        /// <summary>
        /// Determines whether this instance [can edit mapping] the specified edit mapping.
        /// </summary>
        /// <returns><c>true</c> if this instance [can edit mapping] the specified edit mapping; otherwise, <c>false</c>.</returns>
        private bool CanEditMapping()
        {
            // Any selected row, including the "#" row, may be edited.
            return SelectedMappingData != null;
        }
        /// <summary>
        /// Imports the mappings.
        /// </summary>
        private void ImportMappings()
        {
            List<string> _toolNameList = new List<string>();
            foreach (LaserMappingVM _mappingData in LaserFileMappingDataList)
            {
                _toolNameList.Add(_mappingData.ToolName);
            }

            // Windows Forms dialog; CheckFileExists and CheckPathExists make it reject names that
            // do not exist before returning OK.
            OpenFileDialog _openDxfDialog = new OpenFileDialog();
            _openDxfDialog.CheckFileExists = true;
            _openDxfDialog.CheckPathExists = true;

            // The filter also offers All Files, which is why the extension is checked again below
            // before the file is parsed.
            string _dxfFileFilters = "Dxf Files (*.dxf)|*.dxf|All Files (*.*)|*.*";

            _openDxfDialog.Filter = _dxfFileFilters;

            if (_openDxfDialog.ShowDialog() == DialogResult.OK)
            {
                string _dxfFileExtension = ".dxf";
                string _filePath = _openDxfDialog.FileName;
                if (File.Exists(_filePath))
                {
                    // Case is ignored, so "part.DXF" is read, while "part.dwg" picked under All
                    // Files ends the import silently.
                    if (string.Equals(Path.GetExtension(_filePath), _dxfFileExtension, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // A null document from the reader ends the import with no change and no
                        // message.
                        Ixtador.Framework.Shapes.ShapeDocument _dxfDoc = new DxfReader().Read(_filePath);
                        if (_dxfDoc != null)
                        {

                            List<string> _layerNameList = new List<string>();
                            if (_dxfDoc != null)
                            {
                                foreach (IxtadorLayer _ixtadorLayer in _dxfDoc.LayerList)
                                {
                                    if (_ixtadorLayer != null)
                                    {
                                        // Layers that are null or have null or empty names are
                                        // skipped, so they never become rows.
                                        if (!string.IsNullOrEmpty(_ixtadorLayer.LayerName))
                                        {
                                            string _toolName = _ixtadorLayer.LayerName;
                                            _layerNameList.Add(_toolName);
                                        }
                                    }
                                }

                            }

                            //Note: Existing one which is not available in ImportsFile will be removed...

                            #region NEW CHANGES ON 07-09-23                         

                            if (MessageBoxUtil.ShowQuestion(Properties.Resources.ErrorMsg_LaserMappingDataVM_RemoveExistingLayers, MessageBoxButtons.YesNo) == DialogResult.Yes)
                            {
                                //Separaed selected items to make sure Clear() doesnt affect...
                                List<LaserMappingVM> _selectedLaserMap = new List<LaserMappingVM>();
                                // With rows "#", "A", "B", "C" and layers "c", "a", answering Yes
                                // keeps "#", "C", "A" in that order: the "#" row first, then
                                // matches in layer order, compared ordinally without regard to
                                // case.
                                LaserMappingVM _toBeRemovedLayers = LaserFileMappingDataList.FirstOrDefault(s => s.ToolName.Equals(DefaultValueString.HASH_TAG_CHARACTER, StringComparison.OrdinalIgnoreCase));
                                
                                if(_toBeRemovedLayers!=null)
                                    _selectedLaserMap.Add(_toBeRemovedLayers);

                                foreach (var _layerEachName in _layerNameList)
                                {
                                    LaserMappingVM _eachName =LaserFileMappingDataList.FirstOrDefault
                                        (s => s.ToolName.Equals(_layerEachName, StringComparison.OrdinalIgnoreCase));
                                    if (_eachName != null)
                                        _selectedLaserMap.Add(_eachName);
                                }
                                // Clearing is safe here because the kept rows were already copied
                                // to the separate list, and the same row objects are added back.
                                this.LaserFileMappingDataList.Clear();
                                foreach (var _laserSelectedInf in _selectedLaserMap)
                                {
                                    LaserFileMappingDataList.Add(_laserSelectedInf);
                                }
                            }
                            // After either answer, layers with no row yet (case ignored) are
                            // appended with empty recipe names. Answering No keeps every existing
                            // row and only appends.
                            AddLayerTabVM(_layerNameList);
                            // Marked dirty even when the file added and removed nothing.
                            IsDirty = true;
                            // The first row is selected, for example the kept "#" row or a row
                            // added for a layer. A drawing with no named layers, where the list
                            // was pruned and held no "#" row, leaves the list empty and the
                            // selection becomes null.
                            SelectedMappingData = LaserFileMappingDataList.FirstOrDefault();
                            // Raised for the whole collection as well as the selection so bindings
                            // to the list property re-read it after the rebuild.
                            this.RaisePropertyChanged(() => this.LaserFileMappingDataList);
                            this.RaisePropertyChanged(() => this.SelectedMappingData);

                            #endregion // NEW CHANGES ON 07-09-23
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adds the layer tab vm.
        /// </summary>
        /// <param name="layerNamesList">The layer names list.</param>
        private void AddLayerTabVM(IList<string> layerNamesList)
        {
            // A null list adds nothing; null or empty names inside it are skipped one by one.
            if (layerNamesList != null)
            {
                string _laserRecipeName = string.Empty;
                string _hatchRecipeName = string.Empty;

                foreach (var _layerEachName in layerNamesList)
                {

                    if (string.IsNullOrEmpty(_layerEachName))
                        continue;

                    // The check runs against the live list, so for layers "A" then "a" only the
                    // first becomes a row.
                    if (!LaserFileMappingDataList.Any(s => s.ToolName.Equals(_layerEachName, StringComparison.OrdinalIgnoreCase)))
                    {
                        // New rows start with empty laser and hatch recipe names, to be filled in
                        // later through edit.
                        LaserToolMapDetails _laserMapping = new LaserToolMapDetails(_laserRecipeName,
                            _hatchRecipeName);
                        LaserMappingVM _addMapping = new LaserMappingVM(_layerEachName, _laserMapping, this);
                        LaserFileMappingDataList.Add(_addMapping);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the layer tab vm.
        /// </summary>
        /// <param name="shapeDoc">The shape document.</param>
        private void AddLayerTabVM(ShapeDocument shapeDoc)
        {
            // Same work as the list overload, but it reads the names straight from the document's
            // layers and skips null layers and unnamed ones itself.
            if (shapeDoc != null)
            {
                string _laserRecipeName = string.Empty;
                string _hatchRecipeName = string.Empty;
                foreach (IxtadorLayer _ixtadorLayer in shapeDoc.LayerList)
                {
                    if (_ixtadorLayer != null)
                    {
                        if (!string.IsNullOrEmpty(_ixtadorLayer.LayerName))
                        {
                            string _layerName = _ixtadorLayer.LayerName;
                            if (!LaserFileMappingDataList.Any(s => s.ToolName.Equals(_layerName, StringComparison.OrdinalIgnoreCase)))
                            {
                                LaserToolMapDetails _laserMapping = new LaserToolMapDetails(_laserRecipeName,
                                    _hatchRecipeName);
                                LaserMappingVM _addMapping = new LaserMappingVM(_layerName, _laserMapping, this);
                                LaserFileMappingDataList.Add(_addMapping);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Refreshes the UI.
        /// </summary>
        public void RefreshUI(bool refreshMappingDataItemsForcefully)
        {

            // true is used when the mode changes; false when the hatch flag changes and at
            // construction.
            if (refreshMappingDataItemsForcefully)
            {
                // The copy keeps the same row objects, so clearing and re-adding below sends a
                // reset followed by one add per row, which makes bound item controls rebuild every
                // row while the order is kept.
                ObservableCollection<LaserMappingVM> _laserFileMappingDataList = new ObservableCollection<LaserMappingVM>();
                if (this.LaserFileMappingDataList != null)
                {
                    for (int _index = 0; _index < this.LaserFileMappingDataList.Count; _index++)
                    {
                        _laserFileMappingDataList.Add(LaserFileMappingDataList[_index]);
                    }

                    this.LaserFileMappingDataList.Clear();

                    for (int _index = 0; _index < _laserFileMappingDataList.Count; _index++)
                    {
                        this.LaserFileMappingDataList.Add(_laserFileMappingDataList[_index]);
                    }
                }

                // The first row is selected again after the rebuild; an empty list gives a null
                // selection.
                SelectedMappingData = LaserFileMappingDataList.FirstOrDefault();

                this.RaisePropertyChanged(() => this.ToolNameText);
                this.RaisePropertyChanged(() => this.SelectedMappingData); // just refreshing the field...
            }
            else
            {
                // Selection is reset before the rows refresh, so after a hatch-flag change the
                // first row is always the selected one.
                SelectedMappingData = LaserFileMappingDataList.FirstOrDefault();
                this.RaisePropertyChanged(() => this.SelectedMappingData); // just refreshing the field...

                if (this.LaserFileMappingDataList != null)
                {
                    for (int _index = 0; _index < LaserFileMappingDataList.Count; _index++)
                    {
                        // Each row refreshes itself in place; no rows are added, removed or
                        // replaced on this path.
                        LaserFileMappingDataList[_index].RefreshUI();
                    }
                }

                this.RaisePropertyChanged(() => this.ToolNameText);


            }

            // Raised on both paths so controls bound to the mode update even when RefreshUI is
            // called from outside the mode setter.
            this.RaisePropertyChanged(() => this.FirstColomnMapMode);
        }
        #endregion // PRIVATE HELPER METHODS

    }
}
