/*
 * Represents one property of a DLL class in the automation view, with its data type and read and
 * write flags. It matches itself against a stored ClassMember by kind, name and type, and can
 * build a new ClassProperty from its values. As with methods, whether it can be picked depends on
 * the owning class's constructor selection, which outside code refreshes through
 * RaisePropertyIsEnabledChanged.
 */
using DLLReader;


using ScanMaster.Data.Automation.DllAutomation;

using System;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;

namespace ScanMaster.Controls.ThreeDTab.Automation.ViewModel
{
    class PropertyViewModel : ClassMemberViewModel
    {
        public DotNetDataType PropertyDataType { get; set; }
        public ClassViewModel DllClass { get; set; }

        public bool CanRead { get; set; }
        public bool CanWrite { get; set; }

        public override Uri ImageUri => new Uri(@"pack://application:,,,/ScanMasterDesigner.Framework.WpfResources;component/Icons/Classes/158.png");
        /// <summary>
        /// A property of type Void is never enabled. Any other property is enabled when it is
        /// static or when any constructor of DllClass is selected.
        /// </summary>
        public bool PropertyIsEnabled => PropertyDataType != DotNetDataType.Void && (IsStatic || (DllClass.Constructors.Any(constructor => constructor.IsSelected)));

        public void RaisePropertyIsEnabledChanged()
        {
            RaisePropertyChanged(() => PropertyIsEnabled);
        }

        public override bool EqualMember(ClassMember member)
        {
            if (member.MemberType != System.Reflection.MemberTypes.Property) return false;

            ClassProperty classProperty = member as ClassProperty;

            if (Name != classProperty.Name) return false;

            return classProperty.PropertyDataType == PropertyDataType;
        }

        public override ClassMember CreateMemberObject()
        {
            ClassProperty classProperty = new ClassProperty();

            classProperty.Name = Name;
            classProperty.PropertyDataType = PropertyDataType;
            classProperty.IsStatic = IsStatic;
            classProperty.CanRead = CanRead;
            classProperty.CanWrite = CanWrite;

            return classProperty;
        }

        public override string Signature => GetSignature();

        /// <summary>
        /// CanWrite is tested first, so a property with neither flag set also shows as ReadOnly.
        /// The doubled braces print single ones, for example "T Size {ReadOnly}".
        /// </summary>
        private string GetSignature()
        {
            if (CanWrite == false)
            {
                return string.Format(CultureInfo.InvariantCulture, @"{0} {1} {{ReadOnly}}", PropertyDataType, Name);
            }
            else if (CanRead == false)
            {
                return string.Format(CultureInfo.InvariantCulture, @"{0} {1} {{WriteOnly}}", PropertyDataType, Name);
            }
            else
            {
                return string.Format(CultureInfo.InvariantCulture, @"{0} {1} {{ReadWrite}}", PropertyDataType, Name);
            }
        }
    }
}
