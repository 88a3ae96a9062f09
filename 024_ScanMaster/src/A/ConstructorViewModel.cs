namespace A
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using ScanMaster.Controls.ThreeDTab.Automation.ViewModel;
    using ScanMaster.Data.Automation.DllAutomation;

    /// <summary>
    /// A constructor of a library class in the DLL editor's member tree (DllAutomationEditorVM): named after its
    /// class, with its parameter list.
    /// </summary>
    internal class ConstructorViewModel : ClassMemberViewModel
    {
        public ConstructorViewModel()
        {
            ParameterTypes = new ObservableCollection<ParameterDataTypeViewModel>();
        }

        public ObservableCollection<ParameterDataTypeViewModel> ParameterTypes { get; set; }

        public override Uri ImageUri => null;

        /// <summary>
        /// "Name(Type name, ...)", the parameters as a method's signature lists them.
        /// </summary>
        public override string Signature
        {
            get
            {
                return Name + "(" + string.Join(", ", ParameterTypes.Select(parameter => parameter.ParameterDataType + " " + parameter.ParameterName)) + ")";
            }
        }

        public override bool EqualMember(ClassMember member)
        {
            ClassConstructor constructor = member as ClassConstructor;
            if (constructor == null || constructor.ParameterTypes.Count != ParameterTypes.Count)
            {
                return false;
            }
            return ParameterTypes.Select(parameter => parameter.ParameterDataType).SequenceEqual(constructor.ParameterTypes.Select(parameter => parameter.DataType));
        }

        public override ClassMember CreateMemberObject()
        {
            ClassConstructor constructor = new ClassConstructor();
            constructor.Name = Name;
            constructor.IsStatic = IsStatic;
            foreach (ParameterDataTypeViewModel parameter in ParameterTypes)
            {
                constructor.ParameterTypes.Add(new MemberParameterInfo { Parameter = parameter.ParameterName, DataType = parameter.ParameterDataType });
            }
            return constructor;
        }
    }
}
