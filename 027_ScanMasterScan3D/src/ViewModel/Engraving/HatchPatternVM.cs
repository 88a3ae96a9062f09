/*
 * Holds the state shared by the hatch pattern view models: hatching style, name, pattern object,
 * length unit and a change event. The derived classes shown cast HatchPattern to their own pattern
 * type, raise HatchDataChanged through OnHatchDataChange after each edit, and override
 * OnUnitChange to convert their lengths.
 */
using Ixtador.Framework.Hatch;
using ScanMaster.Scan3D.Util;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using ThreeDCore;

namespace ScanMaster.Scan3D.ViewModel.Engraving
{
    public class HatchPatternVM : PropertyStoreViewModelBase
    {
        #region Handler

        public event EventHandler HatchDataChanged;

        #endregion

        #region Property

        public HatchingStyle Style
        {
            get
            {
                return GetFromStore(() => Style);
            }
            set
            {
                SetToStore(() => Style, value);
            }
        }

        public string Name
        {
            get
            {
                return GetFromStore(() => Name);
            }
            set
            {
                SetToStore(() => Name, value);
            }
        }

        public HatchPattern HatchPattern
        {
            get
            {
                return GetFromStore(() => HatchPattern);
            }
            set
            {
                SetToStore(() => HatchPattern, value);
            }
        }

        // using the dictionary does not need cover all stuff inside this enum. whatever not within the dictionary, will just not be counted (not used).
        Dictionary<HatchCornerStyle, string> hatchCornerStyles;
        public Dictionary<HatchCornerStyle, string> HatchCornerStyles
        {
            get
            {
                return hatchCornerStyles;
            }
        }

        /// <summary>
        /// Only derived classes can set Unit; they set it in their constructors and after
        /// converting values in OnUnitChange.
        /// </summary>
        public Unit Unit { get; protected set; }

        #endregion

        #region Access

        public virtual bool IsPropertyEditable
        {
            get
            {
                // The result is not cached here, so each read asks UserManager again.
                return UserManager.IsFeatureAllowed(RuleMatrix.ProjectContentRule.Engraving.Modify);
            }
        }

        #endregion

        #region Function

        protected void OnHatchDataChange(Object sender)
        {
            // The event is raised only when something has subscribed; the sender passed in is
            // forwarded, and derived setters pass themselves.
            if (HatchDataChanged != null)
            {
                HatchDataChanged(sender, new EventArgs());
            }
        }

        #endregion

        #region Special Members

        public HatchPatternVM()
        {
            // Runs before a derived constructor's body, so the corner style list exists before any
            // derived setter runs.
            UpdateHatchCornerStyles();
        }

        #endregion

        #region Function

        /// <summary>
        /// Does nothing here, so a view model that doesn't override it keeps both its numbers and
        /// its Unit on a unit change.
        /// </summary>
        public virtual void OnUnitChange(Unit newUnit)
        {
            // override in children.
        }

        void UpdateHatchCornerStyles()
        {
            hatchCornerStyles = new Dictionary<HatchCornerStyle, string>();
            HatchCornerStyles.Add(HatchCornerStyle.Sharp, LocalizingResources.HatchCornerStyle_Sharp);
            HatchCornerStyles.Add(HatchCornerStyle.Smooth, LocalizingResources.HatchCornerStyle_Smooth);
        }

        #endregion
    }
}
