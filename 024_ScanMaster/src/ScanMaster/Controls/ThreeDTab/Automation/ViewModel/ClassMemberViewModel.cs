using System;
using System.Collections.Generic;

using ScanMasterDesigner.Framework.Wpf;

using ScanMaster.Data.Automation.DllAutomation;

namespace ScanMaster.Controls.ThreeDTab.Automation.ViewModel
{
    /// <summary>
    /// A member (constructor, method or property) of a library class in the member list: its
    /// name, whether it is static and selected, its icon and signature, and how it matches and
    /// makes the stored member description.
    /// </summary>
    abstract class ClassMemberViewModel : PropertyStoreViewModelBase
    {
        public string Name
        {
            get => GetFromStore(() => this.Name);
            set => SetToStore(() => this.Name, value);
        }

        public bool IsStatic
        {
            get => GetFromStore(() => this.IsStatic);
            set => SetToStore(() => this.IsStatic, value);
        }

        /// <summary>
        /// Kept in the property store so that setting it raises change notification for bindings.
        /// </summary>
        public bool IsSelected
        {
            get => GetFromStore(() => this.IsSelected);
            set => SetToStore(() => this.IsSelected, value);
        }

        public abstract Uri ImageUri { get; }

        public abstract string Signature { get; }

        public abstract bool EqualMember(ClassMember member);

        public abstract ClassMember CreateMemberObject();

        /// <summary>
        /// Whether the parameters match the stored ones in order, by name and data type; the
        /// callers compare the counts first.
        /// </summary>
        protected static bool Compare(IList<ParameterDataTypeViewModel> parameters, IList<MemberParameterInfo> storedParameters)
        {
            for (int i = 0; i < parameters.Count; i++)
            {
                if (parameters[i].ParameterName != storedParameters[i].Parameter || parameters[i].ParameterDataType != storedParameters[i].DataType)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
