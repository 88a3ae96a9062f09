/*
 * Holds the state of a dialog for adding a wobble: a fixed list of three type names, the selected
 * type, the new name, and whether OK may be pressed. Setting WobbleName re-runs OkButtonEnable,
 * which allows OK only for a non-empty name not already in WobbleNameList. WobbleHelpCommand opens
 * a topic in the installed manual. Name, name list and OK flag go through the property store,
 * while the type list and selection are kept in plain fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Log;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.PropertyViewer.ViewModel.Wobble
{
    class RWobbleAddViewModel : PropertyStoreViewModelBase
    {
        private string m_selectedWobbleType;
        private List<string> m_wobbleTypes;
        /// <summary>
        /// OK starts disabled because no name is set yet, and the name list starts empty, so any
        /// non-empty name passes until a caller assigns a real list.
        /// </summary>
        public RWobbleAddViewModel()
        {
            //Create wobble types
            m_wobbleTypes = new List<string>();
            m_wobbleTypes.Add("Predefined");
            m_wobbleTypes.Add("Custom");
            m_wobbleTypes.Add("Circular");
            EnableOkButton = false;
             WobbleNameList = new List<string>();
        }

        public string WobbleName
        {
            // Storing the value before calling OkButtonEnable matters, because the check reads
            // WobbleName back from the store.
            set { SetToStore(() => WobbleName, value); OkButtonEnable(); }
            get { return GetFromStore(() => WobbleName); }
        }

        /// <summary>
        /// WobbleHelp command
        /// </summary>
        public DelegateCommand WobbleHelpCommand
        {
            // Each read builds a new command object bound to WobbleHelp.
            get { try { return new DelegateCommand(WobbleHelp); } catch (Exception ex) { Log.For(this).Error("WobbleHelpCommand failed", ex); throw; } }
        }

        public List<string> WobbleNameList
        {
            // Assigning a new list does not re-run the OK check, so callers should set the list
            // before WobbleName or the flag may reflect the old list.
            set { SetToStore(() => WobbleNameList, value); }
            get { return GetFromStore(() => WobbleNameList); }
        }

        public bool EnableOkButton
        {
            set { SetToStore(() => EnableOkButton, value); }
            get { return GetFromStore(() => EnableOkButton); }
        }

        public List<string> WobbleTypes
        {
            get { try { return m_wobbleTypes; } catch (Exception ex) { Log.For(this).Error("get_WobbleTypes failed", ex); throw; } }
            set { try { m_wobbleTypes = value; } catch (Exception ex) { Log.For(this).Error("set_WobbleTypes failed", ex); throw; } }
        }
        public string SelectedWobbleType
        {
            set { try { m_selectedWobbleType = value; } catch (Exception ex) { Log.For(this).Error("set_SelectedWobbleType failed", ex); throw; } }
            get { try { return m_selectedWobbleType; } catch (Exception ex) { Log.For(this).Error("get_SelectedWobbleType failed", ex); throw; } }
        }

        #region #. Activation handler

        private void WobbleHelp()
        {
            string sHelpfile = string.Empty;

            try
            {
                sHelpfile = Path.Combine(ApplicationFolders.InstalledPath, Resources.ScanMasterDesignerManualFileName);
                // When the manual is not installed, nothing is shown and no error is raised.
                if (File.Exists(sHelpfile))
                    Help.ShowHelp(null, sHelpfile, HelpNavigator.Topic, Resources.ScanMasterDesignerWobbleHelp);
            }
            catch (Exception ex) { Log.For(this).Error("WobbleHelp failed. sHelpfile = " + sHelpfile, ex); throw; }
        }

        /// <summary>
        /// Example: with the list {"W1"}, the name "W1" disables OK, "W2" enables it, and "" or
        /// null leaves it disabled.
        /// </summary>
        private void OkButtonEnable()
        {
            try
            {
                bool bIsMatched = false;

                // A null or empty name disables OK.
                EnableOkButton = false;
                if (WobbleName != null)
                {
                    if (WobbleName.Length > 0)
                    {
                        for (int i = 0; i < WobbleNameList.Count; i++)
                        {
                            // String equality here is ordinal and case-sensitive, so "w1" does not
                            // match "W1" and would enable OK.
                            if (WobbleNameList[i] == WobbleName)
                            {
                                bIsMatched = true;
                                break;
                            }
                        }
                        EnableOkButton = (bIsMatched == false);
                    }
                }
            }
            catch (Exception ex) { Log.For(this).Error("OkButtonEnable Failed", ex); throw; }
        }
        #endregion
    }
}
