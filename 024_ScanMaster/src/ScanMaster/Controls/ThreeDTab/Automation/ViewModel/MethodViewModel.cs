/*
 * Represents one method of a DLL class in the automation view, with its return type and ordered
 * parameter list. It can match itself against a stored ClassMember and can build a new ClassMethod
 * from its own values. Signature text is rebuilt from the return type, name and parameters each
 * time it is read. Whether the method is enabled depends on which constructors of the owning
 * ClassViewModel are selected, so outside code refreshes it through RaiseMethodIsEnabledChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;


using ScanMaster.Data.Automation.DllAutomation;


using DLLReader;

namespace ScanMaster.Controls.ThreeDTab.Automation.ViewModel
{
    class MethodViewModel : ClassMemberViewModel
    {
        public MethodViewModel()
        {
            ParameterTypes = new System.Collections.ObjectModel.ObservableCollection<ParameterDataTypeViewModel>();
        }

        private DotNetDataType _MethodReturnType;
        public System.Collections.ObjectModel.ObservableCollection<ParameterDataTypeViewModel> ParameterTypes { get; set; }
        public DotNetDataType MethodReturnType
        {
            get => _MethodReturnType;
            set => _MethodReturnType = value;
        }
        public ClassViewModel DllClass { get; set; }
        public override Uri ImageUri => new Uri(@"pack://application:,,,/ScanMasterDesigner.Framework.WpfResources;component/Icons/Classes/2067.png");
        /// <summary>
        /// False for any void method. Otherwise true when the method is static or when at least one
        /// constructor of DllClass is selected, so instance methods stay disabled until a
        /// constructor is chosen.
        /// </summary>
        public bool MethodIsEnabled => MethodReturnType != DotNetDataType.Void && (IsStatic || DllClass.Constructors.Any(constructor => constructor.IsSelected));

        /// <summary>
        /// MethodIsEnabled is computed and has no setter, so the view is not told when a
        /// constructor's selection changes; code that changes that selection must call this.
        /// </summary>
        public void RaiseMethodIsEnabledChanged()
        {
            RaisePropertyChanged(() => MethodIsEnabled);
        }

        /// <summary>
        /// Checks the member kind first, then the name, the return type and the parameter count,
        /// and only when all of them agree passes both parameter lists to Compare.
        /// </summary>
        public override bool EqualMember(ClassMember member)
        {
            if (member.MemberType != System.Reflection.MemberTypes.Method) return false;

            ClassMethod classMethod = member as ClassMethod;

            if (Name != classMethod.Name) return false;
            if (MethodReturnType != classMethod.MethodReturnType) return false;
            if (ParameterTypes.Count != classMethod.ParameterTypes.Count) return false;

            return Compare(ParameterTypes, classMethod.ParameterTypes);
        }

        /// <summary>
        /// Copies the name, return type, static flag and each parameter's name and type, in list
        /// order, into a new ClassMethod.
        /// </summary>
        public override ClassMember CreateMemberObject()
        {
            ClassMethod classMethod = new ClassMethod();

            classMethod.Name = Name;
            classMethod.MethodReturnType = MethodReturnType;
            classMethod.IsStatic = IsStatic;

            foreach (ParameterDataTypeViewModel parameterDataTypeViewModel in ParameterTypes)
            {
                MemberParameterInfo memberParameterInfo = new MemberParameterInfo();
                memberParameterInfo.Parameter = parameterDataTypeViewModel.ParameterName;
                memberParameterInfo.DataType = parameterDataTypeViewModel.ParameterDataType;
                classMethod.ParameterTypes.Add(memberParameterInfo);
            }

            return classMethod;
        }

        private string _Signature = string.Empty;
        public override string Signature => GetSignature();

        /// <summary>
        /// Joins the parameters as "Type name" with a comma and space between them and none after
        /// the last. For example, return type R, name Run and parameters (A x, B y) give "R Run(A
        /// x, B y)", while no parameters give just "R Run" with no parentheses.
        /// </summary>
        private string GetSignature()
        {
            _Signature = string.Empty;

            int i = 0;
            ParameterDataTypeViewModel parameterDataTypeViewModel = null;
            DotNetDataType method;

            for (i = 0; i < ParameterTypes.Count; i++)
            {
                parameterDataTypeViewModel = ParameterTypes[i];

                if (i + 1 == ParameterTypes.Count)
                {
                    method = parameterDataTypeViewModel.ParameterDataType;
                    _Signature = _Signature + method.ToString() + @" " + parameterDataTypeViewModel.ParameterName;
                }
                else
                {
                    method = parameterDataTypeViewModel.ParameterDataType;
                    _Signature = _Signature + method.ToString() + @" " + parameterDataTypeViewModel.ParameterName + @", ";
                }
            }

            if (ParameterTypes.Count == 0)
            {
                method = MethodReturnType;
                return string.Format(CultureInfo.InvariantCulture, @"{0} {1}", method.ToString(), Name);
            }
            else
            {
                method = MethodReturnType;
                return string.Format(CultureInfo.InvariantCulture, @"{0} {1}({2})", method.ToString(), Name, _Signature);
            }
        }

    }
}
