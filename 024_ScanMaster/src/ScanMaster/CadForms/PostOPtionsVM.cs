/*
 * Holds the state of a WPF dialog that offers three layer choices: an existing layer, a new named
 * layer, or the same layer. Initialize must run first. It copies the document's layer names into
 * ExistingLayerList, preselects a layer and proposes the next free L-plus-eight-digit name. Most
 * properties are kept in the base class's property store. Setting the entered text or the
 * new-layer flag recomputes CanEnableOKButton through ValidateEnteredText. ShowFormModal then
 * opens PostOptionsWindow with this object as its data context and turns the dialog outcome into a
 * Windows Forms DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Shapes;
using System.Linq;
using ScanMasterDesigner.Framework.Wpf;
using System.Windows.Forms;

namespace ScanMaster.CadForms
{
    /// <summary>
    /// The view binds to these properties, and the caller reads the user's choices back from them
    /// after ShowFormModal returns.
    /// </summary>
    public class PostOptionsVM : PropertyStoreViewModelBase
    {
        //Fields
        private List<string> existingLayerList;
        /// <summary>
        /// Set by Initialize, and later handed to ComputeNextLayerName to read the document's
        /// layers.
        /// </summary>
        private IActionReceiver actionReceiver;
        /// <summary>
        /// Constructer
        /// </summary>
        public PostOptionsVM()
        {
            // Created empty here because Initialize only adds to it and never creates it.
            existingLayerList = new List<string>();
            // Starts enabled, but Initialize replaces this when it sets the proposed name through
            // EnteredTextValue.
            CanEnableOKButton  = true;
        }

        /// <summary>
        /// Property: Existing layer list
        /// </summary>
        public List<string> ExistingLayerList
        {
            get { return existingLayerList; }
            set { existingLayerList = value; }
        }

        /// <summary>
        /// Property: Selected layer name
        /// </summary>
        public string SelectedLayerName
        {
            get
            {
                return (GetFromStore<string>(() => SelectedLayerName));
            }
            set
            {
                bool out_bool = SetToStore<string>(() => SelectedLayerName, value);
            }
        }

        /// <summary>
        /// Property: Entered LayerName
        /// </summary>
        public string EnteredTextValue
        {
            get
            {
                return (GetFromStore<string>(() => EnteredTextValue));
            }
            set
            {
                // The value is stored first so that ValidateEnteredText reads the new text back
                // from the store.
                bool bInserted = SetToStore<string>(() => EnteredTextValue, value);
                //Enable the OKButton
                CanEnableOKButton = ValidateEnteredText();
            }
        }

        /// <summary>
        /// Property: set/get CanEnableOKButton field
        /// </summary>
        public bool CanEnableOKButton
        {
            get
            {
                return (GetFromStore<bool>(() => CanEnableOKButton));
            }
            set
            {
                 SetToStore<bool>(() => CanEnableOKButton, value);               
            }
        }

        /// <summary>
        /// Property: Set/Get ShowCancelButton property
        /// </summary>
        public bool ShowCancelButton
        {
            get
            {
                return (GetFromStore<bool>(() => ShowCancelButton));
            }
            set
            {
                bool bInserted = SetToStore<bool>(() => ShowCancelButton, value);
                // Reads the stored flag back and turns it into a string that matches a WPF
                // Visibility value name, so the view can bind to CancelButtonVisibility.
                if (ShowCancelButton)
                    CancelButtonVisibility = "Visible";
                else
                    CancelButtonVisibility = "Hidden";
            }
        }

        /// <summary>
        /// Property: Set/Get Cancel button visibility
        /// </summary>
        public string CancelButtonVisibility
        {
            get
            {               
                return (GetFromStore<string>(() => CancelButtonVisibility));
            }
            set
            {
                bool bInserted = SetToStore<string>(() => CancelButtonVisibility, value);
            }
        }

        /// <summary>
        /// Property: Set/Get ExistingLayerSelect property
        /// </summary>
        public bool ExistingLayerSelect
        {
            get
            {
                return (GetFromStore<bool>(() => ExistingLayerSelect));
            }
            set
            {
                bool bInserted = SetToStore<bool>(() => ExistingLayerSelect, value);
            }
        }

        /// <summary>
        /// Property: Set/Get NewLayerSelect property
        /// </summary>
        public bool NewLayerSelect
        {
            get
            {
                return (GetFromStore<bool>(() => NewLayerSelect));
            }
            set
            {

                // Changing this choice reruns the same name check as EnteredTextValue, using the
                // text already entered.
                bool bInserted = SetToStore<bool>(() => NewLayerSelect, value);
                //Enable the OKButton
                CanEnableOKButton = ValidateEnteredText();
            }
        }

        /// <summary>
        /// Property: Set/Get SameLayerSelect property
        /// </summary>
        public bool SameLayerSelect
        {
            get
            {
                return (GetFromStore<bool>(() => SameLayerSelect));
            }
            set
            {
                bool bInserted = SetToStore<bool>(() => SameLayerSelect, value);
            }
        }

        /// <summary>
        /// Method: Initialize viewmodel propety values
        /// </summary>
        public void Initialize(IActionReceiver iActReceiver)
        {
            try
            {
                // Stored before the lookups because ComputeNextLayerName is given this field
                // rather than the parameter.
                actionReceiver = iActReceiver;

                //Get Layers
                foreach (var layer in iActReceiver.Document.LayerList)
                    ExistingLayerList.Add(layer.LayerName);

                //Use the existing layer that select shape(s) belong
                if (iActReceiver.SelectedShapes.Count != 0)
                {
                    // Only the first selected shape decides the preselected layer. If no layer's
                    // ShapeList contains it, SelectedLayerName keeps whatever value it already
                    // had.
                    var shape = iActReceiver.SelectedShapes[0];
                    foreach (var layer in actionReceiver.Document.LayerList)
                    {
                        if (layer.ShapeList.Contains(shape))
                        {
                            SelectedLayerName = layer.LayerName;
                            break;
                        }
                    }
                }
                else
                {
                    // With no selection, the first layer in document order is preselected. With no
                    // layers at all, nothing is selected.
                    if (ExistingLayerList.Count > 0)
                        SelectedLayerName = ExistingLayerList[0];
                }
                // The existing-layer option starts out chosen.
                ExistingLayerSelect = true;
                //Generate layer name text
                string layrName = ComputeNextLayerName(actionReceiver);
                // Setting EnteredTextValue also runs ValidateEnteredText, so CanEnableOKButton
                // shows whether the proposed name can be used.
                if (layrName != string.Empty)
                    EnteredTextValue = layrName;

            }
            catch (Exception)
            {

                throw;
            }
        }
        
        /// <summary>
        /// Method: Show model form
        /// </summary>
        public DialogResult ShowFormModal()
        {
            try
            {
                PostOptionsWindow PostOptionsWindow = new PostOptionsWindow(this);
                // Blocks until the window closes. A true result becomes OK and false becomes
                // Cancel.
                bool? result = ScanMasterDesigner.Framework.Wpf.WindowHelper.ShowDialog(PostOptionsWindow);
                if (result.Value)
                    return System.Windows.Forms.DialogResult.OK;
                else
                    return System.Windows.Forms.DialogResult.Cancel;
            }
            catch (Exception ex)
            {

                throw;
            }
        }

     
        /// <summary>
        /// Method: Compute Next Layer Name
        /// </summary>
        /// <param name="receiver"></param>
        private string ComputeNextLayerName(IActionReceiver receiver)
        {
            try
            {
                //Similar to next layer name
                string outputstr = string.Empty;
                // Matches only nine-character names made of an upper-case L followed by eight
                // digits, such as L00000041. Names such as L41 or l00000041 are ignored.
                string pattern = @"^L[0-9][0-9][0-9][0-9][0-9][0-9][0-9][0-9]$";
                Regex rex = new Regex(pattern);

                // Every kept name has the same length and the same L prefix, so sorting the
                // strings also sorts them by number, and the last entry holds the highest number.
                // For example, L00000003, L00000010 and L00000007 sort with L00000010 last.
                List<IxtadorLayer> layerlist = receiver.Document.LayerList.Where(layr => rex.IsMatch(layr.LayerName)).OrderBy(lyr => lyr.LayerName).ToList();
                if (layerlist != null)
                {
                    // When no layer matches the pattern, numbering starts at L00000001.
                    if (layerlist.Count > 0)
                    {
                        // Drops the L and keeps the eight digits, such as 00000010, which
                        // int.Parse reads as 10.
                        string strNum = layerlist[layerlist.Count - 1].LayerName.Substring(1);
                        // Appends the next number, padded to eight digits, to a leading "L",
                        // keeping the 9-character L-plus-eight-digits shape. For example,
                        // L00000041 gives 41 + 1 = 42 and the result "L00000042".
                        // A top layer of L99999999 overflows nothing but yields "L100000000".
                        outputstr = "L" + ((int.Parse(strNum)) + 1).ToString("D8");
                    }
                    else
                        outputstr = "L00000001";
                }
                return outputstr;
            }
            catch (Exception ex)
            {

                throw;
            }
        }

        /// <summary>
        /// Method: Validate entered text value
        /// </summary>
        private bool ValidateEnteredText()
        {
            try
            {
                bool bValid = false;
                // Null, empty and all-blank text are rejected before the pattern test.
                if (EnteredTextValue != null)
                {
                    // The pattern is tested against the untrimmed text, so a name with a leading
                    // or trailing space fails. The lookahead rejects names made only of digits:
                    // Layer_2 and L00000001 pass, while 123 and my-layer do not.
                    if (EnteredTextValue.Trim().Length > 0)
                    {
                        //Check for text character
                        Regex rex = new Regex(@"(?!^\d+$)^[a-zA-Z0-9_]+$");
                        //Check for Match
                        if (rex.IsMatch(EnteredTextValue))
                        {
                            //Check for exisintg layer name (in the list) match
                            if (ExistingLayerList != null)
                            {
                                if(ExistingLayerList.Count >0)
                                {
                                    bool nameExist = false;
                                    // The comparison is exact and case-sensitive, so a name
                                    // clashes only with a layer spelled exactly the same way.
                                    foreach (var ilayerName in ExistingLayerList)
                                    {
                                        if (ilayerName.Equals(EnteredTextValue))
                                        {
                                            nameExist = true;
                                            break;
                                        }
                                    }
                                    if (!nameExist)
                                        bValid = true;
                                    else
                                        bValid = false;

                                }
                            }
                        }
                        else
                            bValid = false;
                    }
                    else
                        bValid = false;
                }
                else
                    bValid = false;

                return bValid;


            }
            catch (Exception ex)
            {

                throw;
            }
        }
    }
}
