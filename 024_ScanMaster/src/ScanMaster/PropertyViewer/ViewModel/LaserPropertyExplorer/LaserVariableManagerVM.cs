/*
 * Applies the edits made in the laser variables window to the project's variable dictionary and
 * records matching undo commands on each canvas. PopulateUndoRedoSequences goes through the edits
 * in order, updates ScanProject.LaserVariables, and for every canvas and scan image pair calls
 * AddUndoRedoToAllLayerShapesAndImages. That method rebinds the image, layers and shapes that used
 * the old variable name and adds commands for them. All commands for one image are collected in a
 * single ActionToken, cached in _changedImages by GetScanImageLaserPropertyCmdToken. After the
 * last edit, the tokens are returned to the undo stacks and the cache is cleared, so the next call
 * starts new tokens.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Laser;
using ScanMaster.UndoRedo;
using ScanMasterDesigner.Framework;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer
{
    /// <summary>
    /// Provides undo/redo ICommands for all affected Laser Variables, Layers and Shapes 
    /// </summary>
    internal partial class LaserVariableManagerVM
    {
        /// <summary>
        /// Holds the open token for each image during one PopulateUndoRedoSequences call, so
        /// several edits undo as one step per image; it is emptied at the end of that call.
        /// </summary>
        private Dictionary<ScanImage, ActionToken> _changedImages = new Dictionary<ScanImage, ActionToken>();

        /// <summary>
        /// Provides undo/redo sequences for editted items in the LaserVariables window
        /// </summary>
        public void PopulateUndoRedoSequences(IEnumerable<LaserVariableEditActionData> editActionDataList, Ixtador.Framework.Unit projectUnit, ScanProjectModel scanProjectModel, IEnumerable<CanvasScanImagePair> scanImages)
        {
            // Edits are applied in list order, so a later edit sees the dictionary as the earlier
            // ones left it.
            foreach (LaserVariableEditActionData editActionData in editActionDataList)
            {
                LaserVariableEditAction editAction = editActionData.Action;
                switch (editAction)
                {
                    case LaserVariableEditAction.NewLaserVariable:
                    {
                        LaserVariable laserVariable = editActionData.NewLaserVariable;
                        // The properties are scaled between the given project unit and the
                        // project's default unit before they are stored.
                        LaserPropertyUtil.ScaleLaserProperties(laserVariable.LaserProperties, projectUnit, scanProjectModel.ScanProject.ProjectSettings.DefaultUnit);
                            
                        //Startup variable Insert or Change, Must add to model so images can find it. But it could already exist if this is a change variable name operation
                        if (scanProjectModel.ScanProject.LaserVariables.ContainsKey(laserVariable.LaserProperties.VariableName))
                        {
                            scanProjectModel.ScanProject.LaserVariables[laserVariable.LaserProperties.VariableName] = laserVariable;
                        }
                        else
                        {
                            scanProjectModel.ScanProject.LaserVariables.Add(laserVariable.LaserProperties.VariableName, laserVariable);
                        }

                        this.AddUndoRedoToAllLayerShapesAndImages(scanProjectModel, editActionData.OldLaserVariable, editActionData.NewLaserVariable, scanImages, editActionData.Action);
                        break;
                    }
                    case LaserVariableEditAction.DeletedLaserVariable:
                    {
                        // Deletion removes the entry by the old variable's name; the image, layer
                        // and shape rebinding below still runs with the edit's new variable.
                        bool removed = scanProjectModel.ScanProject.LaserVariables.Remove(editActionData.OldLaserVariable.LaserProperties.VariableName);
                        this.AddUndoRedoToAllLayerShapesAndImages(scanProjectModel, editActionData.OldLaserVariable, editActionData.NewLaserVariable, scanImages, editActionData.Action);
                        break;
                    }
                    case LaserVariableEditAction.ModifiedLaserVariable:
                    {
                        LaserVariable newLaserVariable = editActionData.NewLaserVariable;
                        LaserPropertyUtil.ScaleLaserProperties(newLaserVariable.LaserProperties, projectUnit, scanProjectModel.ScanProject.ProjectSettings.DefaultUnit);
                        // The indexer adds or replaces the entry under the new variable's name.
                        scanProjectModel.ScanProject.LaserVariables[newLaserVariable.LaserProperties.VariableName] = newLaserVariable;
                        this.AddUndoRedoToAllLayerShapesAndImages(scanProjectModel, editActionData.OldLaserVariable, editActionData.NewLaserVariable, scanImages, editActionData.Action);
                        break;
                    }
                    case LaserVariableEditAction.ModifiedLaserVariableName:
                    {
                        // The comparison ignores case, so renaming "Cut" to "CUT" compares as
                        // equal and records nothing, neither a dictionary change nor undo
                        // commands.
                        if (string.Compare(editActionData.OldLaserVariable.LaserProperties.VariableName, editActionData.NewLaserVariable.LaserProperties.VariableName, System.StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            LaserVariable newLaserVariable = editActionData.NewLaserVariable;
                            LaserPropertyUtil.ScaleLaserProperties(newLaserVariable.LaserProperties, projectUnit, scanProjectModel.ScanProject.ProjectSettings.DefaultUnit);

                            // The old key is removed before the new one is added, so the variable
                            // is stored under its new name only.
                            bool removed = scanProjectModel.ScanProject.LaserVariables.Remove(editActionData.OldLaserVariable.LaserProperties.VariableName);
                            scanProjectModel.ScanProject.LaserVariables.Add(newLaserVariable.LaserProperties.VariableName, newLaserVariable);
                            this.AddUndoRedoToAllLayerShapesAndImages(scanProjectModel, editActionData.OldLaserVariable, newLaserVariable, scanImages, editActionData.Action);
                        }
                        break;
                    }
                }
            }

            // Each collected token goes back to the undo stack of every canvas whose image has the
            // same document name, compared without regard to case.
            if (_changedImages.Keys.Count > 0)
            {
                foreach (ScanImage scanImage in _changedImages.Keys)
                {
                    ActionToken changedImageActionToken = _changedImages[scanImage];
                    foreach (CanvasScanImagePair canvasScanImage in scanImages)
                    {
                        if (string.Compare(canvasScanImage.ScanImage.DocumentName, scanImage.DocumentName, System.StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            canvasScanImage.Canvas.UndoRedoStack.ReturnToken(changedImageActionToken);
                        }
                    }
                }
                // Clearing here means a later call issues fresh tokens instead of adding to ones
                // already returned.
                _changedImages.Clear();
            }
        }

        /// <summary>
        /// Issues a token on the image's canvas the first time an image is seen in this call, and
        /// hands back the same token on later requests.
        /// </summary>
        private ActionToken GetScanImageLaserPropertyCmdToken(CanvasScanImagePair image)
        {
            ActionToken changedImageActionToken;

            if (_changedImages.ContainsKey(image.ScanImage))
            {
                //use existing token
                changedImageActionToken = _changedImages[image.ScanImage];
                return changedImageActionToken;
            }

            changedImageActionToken = image.Canvas.UndoRedoStack.IssueNewToken(strControlName, Serial.Resources.UndoRedoToken_LaserVariableManager_LaserProfileChange);
            _changedImages.Add(image.ScanImage, changedImageActionToken);
            return changedImageActionToken;
        }

        private void AddUndoRedoToAllLayerShapesAndImages(ScanProjectModel scanProjectModel, LaserVariable oldLaserVariable, LaserVariable newLaserVariable, IEnumerable<CanvasScanImagePair> scanImagesCanvases, LaserVariableEditAction laserVariableEditAction)
        {
            foreach (CanvasScanImagePair scanImageCanvas in scanImagesCanvases)
            {
                // The project model is registered with each canvas's undo stack so every canvas
                // gets its own variable change command aimed at that target.
                int modelTargetHashCode = scanImageCanvas.Canvas.UndoRedoStack.RegisterTarget(scanProjectModel);               
                ActionToken changedImageActionToken = this.GetScanImageLaserPropertyCmdToken(scanImageCanvas);

                int imageTarget = scanImageCanvas.Canvas.UndoRedoStack.RegisterTarget(scanImageCanvas.ScanImage);
                LaserVariableChangeCmd laserVariableChangeCmd = new LaserVariableChangeCmd(modelTargetHashCode, oldLaserVariable, newLaserVariable, laserVariableEditAction);

                // With no old variable, the image, layers and shapes are left as they are, and
                // only the variable change command is recorded.
                if (oldLaserVariable != null)
                {
                    // The clone is taken before SetLaserVariable changes the image's properties,
                    // so the command gets the state before and after the change.
                    LaserProperties oldImageLaserProperties = scanImageCanvas.ScanImage.LaserProperties.Clone();
                    if (!string.IsNullOrEmpty(scanImageCanvas.ScanImage.LaserProperties.VariableName))
                    {
                        // The image is rebound only when its variable name matches the old one,
                        // ignoring case.
                        if (string.Compare(scanImageCanvas.ScanImage.LaserProperties.VariableName, oldLaserVariable.LaserProperties.VariableName, System.StringComparison.OrdinalIgnoreCase) == 0)
                        {

                            scanImageCanvas.ScanImage.LaserProperties.SetLaserVariable(newLaserVariable, scanImageCanvas);
                            ScanImageLaserPropertyChangedCmd imagePropertyCommand = new ScanImageLaserPropertyChangedCmd(imageTarget, oldImageLaserProperties, scanImageCanvas.ScanImage.LaserProperties);
                            changedImageActionToken.AddCommand(imagePropertyCommand);
                        }
                    }

                    //Layers and Shapes currently with LaserProperties (Not scan Images)
                    this.AddUndoRedoToLayerShapeScanImages(oldLaserVariable.LaserProperties.VariableName, newLaserVariable, scanImageCanvas);
                }
                // The variable change command is added after the image, layer and shape commands
                // for this canvas, in the same token.
                changedImageActionToken.AddCommand(laserVariableChangeCmd);
            }
        }

        /// <summary>
        /// The token and the shape document target are fetched only when the first matching layer
        /// or shape is found, so a document with no match adds nothing here.
        /// </summary>
        private void AddUndoRedoToLayerShapeScanImages(string oldLaserVarName, LaserVariable newLaserVariable, CanvasScanImagePair scanImageCanvas)
        {
            ActionToken actionToken = null;
            int shapeDocumentTarget = 0;

            //LAYERS
            IList<IxtadorLayer> layerList = scanImageCanvas.ScanImage.ShapeDocument.LayerList;
            for (int layerCount = 0; layerCount < layerList.Count; layerCount++)
            {
                IxtadorLayer ixtadorLayer = scanImageCanvas.ScanImage.ShapeDocument.LayerList[layerCount];
                LaserProperties ixtadorLayerLaserProperties = LaserPropertyUtil.GetLayerLaserProperties(ixtadorLayer);
                if (ixtadorLayerLaserProperties != null)
                {
                    // Matching uses ==, so unlike the image check above, the case of the name must
                    // agree exactly.
                    if (ixtadorLayerLaserProperties.VariableName == oldLaserVarName)
                    {
                        if (actionToken == null)
                        {
                            actionToken = this.GetScanImageLaserPropertyCmdToken(scanImageCanvas);
                            shapeDocumentTarget = scanImageCanvas.Canvas.UndoRedoStack.RegisterTarget(scanImageCanvas.ScanImage.ShapeDocument);
                        }

                        // The copy is made before SetLaserVariable changes the live layer's
                        // properties, and both layers go into the command with the layer's
                        // position in the list.
                        IxtadorLayer newIxtadorLayer = new IxtadorLayer();
                        newIxtadorLayer.Copy(ixtadorLayer);
                        ixtadorLayerLaserProperties.SetLaserVariable(newLaserVariable, scanImageCanvas);

                        LayerPropertyChangeCmd actionAddVariableChanged = new LayerPropertyChangeCmd(shapeDocumentTarget, ixtadorLayer, newIxtadorLayer, layerCount);
                        actionToken.AddCommand(actionAddVariableChanged);
                    }
                }

                //SHAPEs
                for (int shapeCount = 0; shapeCount < ixtadorLayer.ShapeList.Count; shapeCount++)
                {
                    // Shapes are checked in every layer, whether or not the layer itself matched,
                    // and each match is recorded with its shape and layer positions.
                    IxtadorShape ixtadorShape = ixtadorLayer.ShapeList[shapeCount];
                    LaserProperties ixtadorShapeLaserProperties = LaserPropertyUtil.GetShapeLaserProperties(ixtadorShape);
                    if (ixtadorShapeLaserProperties != null)
                    {
                        if (ixtadorShapeLaserProperties.VariableName == oldLaserVarName)
                        {
                            if (actionToken == null)
                            {
                                actionToken = this.GetScanImageLaserPropertyCmdToken(scanImageCanvas);
                                shapeDocumentTarget = scanImageCanvas.Canvas.UndoRedoStack.RegisterTarget(scanImageCanvas.ScanImage.ShapeDocument);
                            }

                            // The clone is made before the live shape's properties are rebound,
                            // and both are handed to the command.
                            IxtadorShape newIxtadorShape = ixtadorShape.Clone();
                            ixtadorShapeLaserProperties.SetLaserVariable(newLaserVariable, scanImageCanvas);

                            ShapePropertyChangeCmd actionAddVariableChanged = new ShapePropertyChangeCmd(shapeDocumentTarget, ixtadorShape, newIxtadorShape, shapeCount, layerCount);
                            actionToken.AddCommand(actionAddVariableChanged);
                        }
                    }
                }
            }
        }        
    }
}
