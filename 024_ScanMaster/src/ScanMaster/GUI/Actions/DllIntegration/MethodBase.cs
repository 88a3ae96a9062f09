using DLLReader;
using ScanMaster.Data.Automation.DllAutomation;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ScanMaster.GUI.Actions.DllIntegration
{
    /// <summary>
    /// Common base for the constructors, methods and properties shown for selection; IsSelected is
    /// kept in the property store so that bindings see changes.
    /// </summary>
    abstract class MethodBase : PropertyStoreViewModelBase
    {
        #region PublicMembers

        /// <summary>
        /// Gets or sets the Name of the member.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the IsSelected of the Method.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return GetFromStore(() => IsSelected); }
            set
            {
                SetToStore(() => IsSelected, value);
            }
        }

        /// <summary>
        /// Gets the ImageUri of the Method.
        /// </summary>
        public abstract Uri ImageUri { get; }
        

        /// <summary>
        /// Gets the Signature of the Method.
        /// </summary>
        public abstract string Signature { get; }

        /// <summary>
        /// Gets or sets whether the member is a static one.
        /// </summary>
        public bool IsStatic { get; set; }

        #endregion PublicMembers

        #region PublicMethods

        public abstract bool IsMemberEligible(ClassMember member);

       
        public abstract ClassMember Resolve();
        #endregion

        /// <summary>
        /// Both lists must have equal length; items are compared by position, so a reordering
        /// counts as a mismatch. Two empty lists match.
        /// </summary>
        protected static bool CompareParameterTypes(ObservableCollection<DataTypeParameterInfo> dllParameters,
            ObservableCollection<MemberParameterInfo> scriptParameters)
        {
            try
            {
                if (dllParameters.Count == scriptParameters.Count)
                {
                    // Stops at the first parameter that differs.
                    for (int i = 0; i < dllParameters.Count; i++)
                    {
                        if (!dllParameters[i].Match(scriptParameters[i]))
                            return false;
                    }
                    return true;

                }
                return false;
            }
            catch ( System.Exception ex)
            {
                throw;
            }
        }
        
    }
}
