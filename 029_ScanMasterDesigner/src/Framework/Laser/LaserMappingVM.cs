/*
 * Holds one row of a laser tool mapping: a tool key, its laser and hatch recipe names, and a
 * display name derived from the parent mapping data object. The constructor copies the recipe
 * names from a LaserToolMapDetails and keeps laserMappingDataVM. That parent's FirstColomnMapMode
 * and IsHatchRecipeMappingUsed are read again on every get, so RefreshUI must be called after they
 * change for bound views to pick up new values.
 */
using System.Windows;
using System.Windows.Controls;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScanMasterDesigner.Framework.Wpf;
using Newtonsoft.Json;
using WelveVex.ScanDevice.Base;


namespace ScanMasterDesigner.Framework.Laser
{
    [DataTemplateView(typeof(LaserMappingView))]

    public class LaserMappingVM:PropertyStoreViewModelBase
    {

        string toolName;
        string laserRecipeName;
        string hatchRecipeName;
        LaserMappingDataVM laserMappingDataVM;
        public LaserMappingVM(string fileIndexName, LaserToolMapDetails mappedDetails, LaserMappingDataVM laserMappingDataVM)
        {
            // Assigned before ToolName, because the ToolName setter announces CorrectedToolName,
            // and any read of that property must find this parent already set.
            this.laserMappingDataVM = laserMappingDataVM;
            ToolName = fileIndexName;
            LaserRecipeName = mappedDetails.LaserRecipeName;
            HatchRecipeName = mappedDetails.HatchRecipeName;
        }

        
        public string LaserRecipeName
        {
            get
            {
                return laserRecipeName;
            }
            set
            {
                laserRecipeName = value;
            }
        }


        public string HatchRecipeName
        {
            get
            {
                return hatchRecipeName;
            }
            set
            {
                hatchRecipeName = value;
            }
        }

        public string ToolName
        {
            get
            {
                return toolName;
            }
            set
            {
                toolName = value;
                // CorrectedToolName is derived from ToolName, so a change here is announced for
                // it; ToolName itself raises no notification.
                this.RaisePropertyChanged(() => this.CorrectedToolName);
            }
        }

        /// <summary>
        /// Returns ToolName unchanged unless it is non-empty and the parent's first column maps by
        /// color. In that case an exact, case-sensitive match in the table below becomes a color
        /// name, so "#a90000" gives "Red", while "#A90000" or any other value passes through as is.
        /// </summary>
        public string CorrectedToolName
        {
            get
            {
                string outName = ToolName;

                if (!string.IsNullOrEmpty(outName))
                {
                    if (laserMappingDataVM.FirstColomnMapMode == LaserToolMapMode.Color)
                    {
                        switch (outName)
                        {
                            case "#a90000": outName = "Red"; break;
                            case "#ae7a2b": outName = "Tan"; break;
                            case "#fdfd00": outName = "Yellow"; break;
                            case "#6aff1a": outName = "Lime"; break;
                            case "#5377ff": outName = "Azure"; break;
                            case "#fb9afc": outName = "Magenta"; break;
                            default:
                                break;
                        }
                    }
                }


                return outName;
            }
          
        }
        public string ColorToolNameText
        {
            get
            {
                return Properties.Resources.LaserMapping_Color;
            }
        }

        public string LayerNameToolNameText
        {
            get
            {
                return Properties.Resources.LaserMapping_Name;
            }
        }
        public bool IsHatchRecipeMappingUsed
        {
            get
            {
                return this.laserMappingDataVM.IsHatchRecipeMappingUsed;
            }
        }


        /// <summary>
        /// Both properties read through to laserMappingDataVM, so call this after the parent's
        /// hatch flag or map mode changes.
        /// </summary>
        public void RefreshUI()
        {
            this.RaisePropertyChanged(() => this.IsHatchRecipeMappingUsed);
            this.RaisePropertyChanged(() => this.CorrectedToolName);
        }
        
    }
}
