using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework.Shapes;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// Dialog model for moving the selected shape to an existing layer or a new one; OK is enabled
    /// only for a new name that passes ValidateEnteredTextValue.
    /// </summary>
    public class MoveToLayerVM : PropertyStoreViewModelBase, ILayerSelectDialog
    {
        private List<string> existingLayerList;

        private IActionReceiver actRec;

        public MoveToLayerVM()
        {
            existingLayerList = new List<string>();
            CanEnableOKButton = false;
        }

        public CanvasDialogType DialogType
        {
            get { return CanvasDialogType.MoveToLayer; }
        }

        /// <param name="iActReceiver"></param>
        public void Initialize(IActionReceiver iActReceiver)
        {
            string newLayerName = string.Empty;
            actRec = iActReceiver;

            //Loop through the layer list of the document and fill in the existing layer name 
            //into the UI.
            foreach (IxtadorLayer ixtadorLayer in iActReceiver.Document.LayerList)
            {
                // The list must be filled before EnteredTextValue is set below, since validation
                // checks the name against it.
                this.ExistingLayerList.Add(ixtadorLayer.LayerName);
            }

            //if there is a selected shape pick the matching layer; In general this function has been specified to work only with one shape at a time; no support for multiple shapes in those cases the first shape 
            //in the list has been considered; the layer of the first selected shape has been displayed as the layer in which the shape is available.
            if (iActReceiver.SelectedShapes.Count > 0)
            {
                // Only the first selected shape is used; its layer becomes the preselected layer.
                IxtadorShape selectedShape = iActReceiver.SelectedShapes[0];
                IxtadorLayer matchedIxtadorLayer = null; ;

                foreach (IxtadorLayer ixtadorLayer in actRec.Document.LayerList)
                {
                    if (ixtadorLayer.ShapeList.Contains(selectedShape))
                    {
                        matchedIxtadorLayer = ixtadorLayer;
                        break;
                    }
                }

                // If no layer holds the shape, SelectedLayerName keeps its earlier value.
                if (matchedIxtadorLayer != null)
                {
                    SelectedLayerName = matchedIxtadorLayer.LayerName;
                }
            }

            //atleast some value has to be assigned to this local variable since its the basis of combo box for display.
            else if (ExistingLayerList.Count > 0)
            {
                // With nothing selected, the first layer is preselected so the combo box has a
                // value.
                SelectedLayerName = ExistingLayerList[0];
            }

            //by default
            this.ExistingLayerSelect = true;

            //Depending on the layers in the document create a layer name that doesn't exist in the document.
            newLayerName = GenerateNewLayerName(actRec);

            //Assign the new layer name to the default text value, if the newly generated layer name is not empty
            if (newLayerName != string.Empty)
            {
                // Setting this triggers validation, so a generated name that does not yet exist
                // enables OK.
                this.EnteredTextValue = newLayerName;
            }
        }

        /// <returns></returns>
        public DialogResult ShowFormModal()
        {
            bool? dialogResult = ScanMasterDesigner.Framework.Wpf.WindowHelper.ShowDialog(new MoveToLayerWindow(this));

            // Reading Value throws if the window returns null; only true maps to OK.
            if (dialogResult.Value)
            {
                return DialogResult.OK;
            }
            else
            {
                return DialogResult.Cancel;
            }
        }

        /// <param name="iActiveRoi"></param>
        /// <returns></returns>
        private string GenerateNewLayerName(IActionReceiver iActiveRoi)
        {
            string newWaveLengthName = string.Empty;
            string layerName = "Layer_";
            Regex regexObj = new Regex("^" + layerName + "[0-9]+$");
            List<IxtadorLayer> matchedLayerList;
            string tempWavelengthNumber;
            int newWavelengthNum;

            //Use LINQ to pick the layers in the document whose names match the layer name prefix.
            var matchedLayerNameList = from IxtadorLayer ixtadorLayer in iActiveRoi.Document.LayerList
                                       where regexObj.IsMatch(ixtadorLayer.LayerName)
                                       orderby int.Parse(ixtadorLayer.LayerName.Substring(layerName.Length))
                                       select ixtadorLayer;

            //Convert the linq query result into a list
            matchedLayerList = matchedLayerNameList.ToList();

            //If matches have been found create a new layer name with the number after the underscore in the last matched layer name incremented by one.
            if (matchedLayerList != null && matchedLayerList.Count > 0)
            {
                // Substring(6) drops the six-character "Layer_" prefix; the match above ensures
                // the rest is all digits.
                tempWavelengthNumber = matchedLayerList[matchedLayerList.Count - 1].LayerName.Substring(6);
                newWavelengthNum = int.Parse(tempWavelengthNumber) + 1;
                newWaveLengthName = layerName + newWavelengthNum.ToString();
            }

            //If no matches have been found create a new layer name with the number after the underscore as 0.
            else
            {
                newWaveLengthName = "Layer_0";
            }
            return newWaveLengthName;
        }

        #region Properties

        public bool ExistingLayerSelect
        {
            get { return this.GetFromStore(() => ExistingLayerSelect); }
            set { this.SetToStore(() => ExistingLayerSelect, value); }
        }

        public bool CanEnableCancelButton
        {
            get { return this.GetFromStore(() => CanEnableCancelButton); }
            set
            {
                this.SetToStore(() => CanEnableCancelButton, value);
                // Setting the visibility string here keeps the button's visibility tied to its
                // enabled flag.
                if (CanEnableCancelButton)
                {
                    CancelButtonVisibility = "Visible";
                }
                else
                {
                    CancelButtonVisibility = "Hidden";
                }
            }
        }

        public string CancelButtonVisibility
        {
            get { return this.GetFromStore(() => CancelButtonVisibility); }
            set { this.SetToStore(() => CancelButtonVisibility, value); }
        }

        public bool NewLayerSelect
        {
            get { return this.GetFromStore(() => NewLayerSelect); }
            set
            {
                this.SetToStore(() => NewLayerSelect, value);
                // Switching between existing and new layer revalidates too, although the result
                // depends only on the entered text.
                CanEnableOKButton = ValidateEnteredTextValue();
            }
        }

        public string EnteredTextValue
        {
            get { return this.GetFromStore(() => EnteredTextValue); }
            set
            {
                this.SetToStore(() => EnteredTextValue, value);
                // Every text change revalidates, which keeps the OK state in step with the typed
                // name.
                CanEnableOKButton = ValidateEnteredTextValue();
            }
        }

        public bool CanEnableOKButton
        {
            get { return this.GetFromStore(() => CanEnableOKButton); }
            set { this.SetToStore(() => CanEnableOKButton, value); }
        }

        /// <returns></returns>
        private bool ValidateEnteredTextValue()
        {
            bool result = false;
            bool isPresentInWaveList;

            if (EnteredTextValue != null)
            {
                if (EnteredTextValue.Trim().Length > 0)
                {
                    // The name must be at least two characters, start with a letter or digit, and
                    // use only letters, digits, space, underscore and hyphen; "A" alone is
                    // rejected.
                    Regex regEx = new Regex("^[a-zA-Z0-9]+[a-zA-Z0-9 _-]+$");
                    if (regEx.IsMatch(EnteredTextValue) && existingLayerList != null)
                    {
                        // With no existing layers the result stays false, so OK cannot be enabled
                        // for an empty document.
                        if (existingLayerList.Count > 0)
                        {
                            isPresentInWaveList = false;
                            foreach (string waveName in existingLayerList)
                            {
                                // Equals is case-sensitive, so "layer_1" is accepted when
                                // "Layer_1" exists.
                                if (waveName.Equals(EnteredTextValue))
                                {
                                    isPresentInWaveList = true;
                                    break;
                                }
                            }

                            if (!isPresentInWaveList)
                            {
                                result = true;
                            }
                        }
                    }
                }
            }

            return result;
        }

        public string SelectedLayerName
        {
            get { return this.GetFromStore(() => SelectedLayerName); }
            set { this.SetToStore(() => SelectedLayerName, value); }
        }

        public List<string> ExistingLayerList
        {
            get { return existingLayerList; }
            set { existingLayerList = value; }
        }
        #endregion
    }
}
