/*
 * Edits the tiling post-process settings of the panel's automation object. Two booleans are kept
 * in the property store and four script paths in plain fields, and each is written through to
 * TilingPostProcessData when set. The constructor calls RefreshFromModel, which copies the model
 * values in while _isRefreshingFromModel is set, so NotifyEditsMade does not call
 * MarkProjectChanged for them. User edits made outside a refresh do call MarkProjectChanged on the
 * panel view model. IsSynchronizedDataEnabled is read from the panel and re-raised at the end of
 * each refresh.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ScanMasterDesigner.Framework.Wpf;
using System.Windows.Forms;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using RALVELIO;
using ScanMasterDesigner.Framework.UsersAndGroups;
using System.Windows.Media.Media3D;
using ScanMaster.Automation.Tiling;
using ScanMaster.Data.Automation.Tiling;

namespace A
{
    [DataTemplateView(typeof(PostProcessView))]
    partial class PostProcessVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Supplies TilingAutomationObject and receives MarkProjectChanged; it is assigned before
        /// the constructor's refresh, which reads it.
        /// </summary>
        private PartSizeTilingPanelVM _modellingViewModel;

        /// <summary>
        /// True while RefreshFromModel copies model values into the store, so those assignments are not reported
        /// back as user edits.
        /// </summary>
        private bool _isRefreshingFromModel = false;
        /// <summary>
        /// Stays null until a refresh finds a non-null path in the model or a user sets one.
        /// </summary>
        private string _preTileScriptFilePath;
        private string _postTileScriptFilePath;
        private string _preCellScriptFilePath;
        private string _postCellScriptFilePath;

        public PostProcessVM(PartSizeTilingPanelVM modellingViewModel)
        {
            _modellingViewModel = modellingViewModel;
            this.RefreshFromModel();
        }

        public bool ReApplyHatchForClosedShapes 
        { 
            get
            {
                return GetFromStore(() => this.ReApplyHatchForClosedShapes);
            }
            set
            {
                if (SetToStore(() => this.ReApplyHatchForClosedShapes, value))
                {
                    // The model gets the value read back from the store. This line runs only when
                    // SetToStore reports a change, so assigning the current value is not counted
                    // as an edit.
                    _modellingViewModel.TilingAutomationObject.TilingPostProcessData.ReApplyHatchForClosedShapes = ReApplyHatchForClosedShapes;
                    NotifyEditsMade();
                }
            }
        }

        public bool AutoGenerateTilingNCellFunctions
        {
            get
            {
                return GetFromStore(() => this.AutoGenerateTilingNCellFunctions);
            }
            set
            {
                // Written to the model only when the store reports an actual change.
                if (SetToStore(() => this.AutoGenerateTilingNCellFunctions, value))
                {
                    _modellingViewModel.TilingAutomationObject.TilingPostProcessData.AutoGenerateTilingNCellFunctions = AutoGenerateTilingNCellFunctions;
                    NotifyEditsMade();
                }

            }
        }

        /// <summary>
        /// The script paths are plain fields that are written back to the model and raise change
        /// notification when set.
        /// </summary>
        public string PreTileScriptFilePath 
        { 
            get
            {
                return this._preTileScriptFilePath;
            }
            set
            {
                // Unlike the store-backed booleans, these setters write the model and call
                // NotifyEditsMade even when the value is unchanged.
                this._preTileScriptFilePath = value;
                _modellingViewModel.TilingAutomationObject.TilingPostProcessData.PreTileScriptFilePath = value;
                RaisePropertyChanged(() => PreTileScriptFilePath);
                NotifyEditsMade();
            }
        }

        public string PostTileScriptFilePath
        {
            get
            {
                return this._postTileScriptFilePath;
            }
            set
            {
                this._postTileScriptFilePath = value;
                _modellingViewModel.TilingAutomationObject.TilingPostProcessData.PostTileScriptFilePath = value;
                RaisePropertyChanged(() => PostTileScriptFilePath);
                NotifyEditsMade();
            }
        }

        public string PreCellScriptFilePath
        {
            get
            {
                return this._preCellScriptFilePath;
            }
            set
            {
                this._preCellScriptFilePath = value;
                _modellingViewModel.TilingAutomationObject.TilingPostProcessData.PreCellScriptFilePath = value;
                RaisePropertyChanged(() => PreCellScriptFilePath);
                NotifyEditsMade();
            }
        }

        public string PostCellScriptFilePath
        {
            get
            {
                return this._postCellScriptFilePath;
            }
            set
            {
                this._postCellScriptFilePath = value;
                _modellingViewModel.TilingAutomationObject.TilingPostProcessData.PostCellScriptFilePath = value;
                RaisePropertyChanged(() => PostCellScriptFilePath);
                NotifyEditsMade();
            }
        }

        public bool IsSynchronizedDataEnabled
        {
            get
            {
                return _modellingViewModel.IsSynchronizedWithScanImagesNeed;
            }
        }

        private void NotifyEditsMade()
        {
            // Example: the constructor's refresh assigns all six properties, and none of them
            // reaches MarkProjectChanged.
            if(!_isRefreshingFromModel)
                _modellingViewModel.MarkProjectChanged(ROK.A(140078) != 0);
        }

        public void RefreshFromModel()
        {
            try
            {
                var postProcessData = _modellingViewModel.TilingAutomationObject.TilingPostProcessData;

                // The flag is set only after postProcessData has been read, so a failure while
                // fetching the data leaves it false.
                _isRefreshingFromModel = true;

                this.ReApplyHatchForClosedShapes = postProcessData.ReApplyHatchForClosedShapes;
                // Null model paths are skipped, so the field keeps its earlier value instead of
                // being cleared.
                if (postProcessData.PreTileScriptFilePath != null)
                    PreTileScriptFilePath = postProcessData.PreTileScriptFilePath;
                if (postProcessData.PostTileScriptFilePath != null)
                    PostTileScriptFilePath = postProcessData.PostTileScriptFilePath;
                if (postProcessData.PreCellScriptFilePath != null)
                    PreCellScriptFilePath = postProcessData.PreCellScriptFilePath;
                if (postProcessData.PostCellScriptFilePath != null)
                    PostCellScriptFilePath = postProcessData.PostCellScriptFilePath;
                AutoGenerateTilingNCellFunctions = postProcessData.AutoGenerateTilingNCellFunctions;

                // Cleared before the notification below, so any later setter call counts as an
                // edit again.
                _isRefreshingFromModel = false;

                // This property is computed from the panel and has no setter, so it is raised
                // explicitly to let bindings re-read it.
                RaisePropertyChanged(() => IsSynchronizedDataEnabled);
            }
            catch (Exception ex)
            {
                // The exception goes to QPK.A with this view model and is then rethrown unchanged
                // to the caller.
                QPK.A(ex, this);
                throw;
            }
        }
    }
}
