/*
 * Represents one constructor of a reflected DLL class in the selection tree. Signature rebuilds a
 * display string from ParameterTypes on each read. IsSelected passes constructor selection on to
 * the owning DLLType's methods and properties. IsMemberEligible and Resolve map between this entry
 * and a script's ClassConstructor by name and positional parameter types, and both need DllClass
 * to be set.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework;
using ScanMaster.GUI.Actions.DllIntegration;
using DLLReader;
using ScanMaster.Data.Automation.DllAutomation;
using System.Security.Cryptography;
namespace ScanMaster.GUI.Actions.DllIntegration
{
    internal class DLLClass : MethodBase
    {
        /// <summary>
        /// Cleared and rebuilt on each ParameterSignature call, so it holds only the latest
        /// signature.
        /// </summary>
        private string _classSignature;
        // Constructors
        public DLLClass()
        {
            _classSignature = String.Empty;
            ParameterTypes = new ObservableCollection<DataTypeParameterInfo>();
        }
        // Properties
        public ObservableCollection<DataTypeParameterInfo> ParameterTypes { get; set; }
        public DLLType DllClass { get; set; }
        public override string Signature
        {
            get { return ParameterSignature(); 
            }
        }
        public override Uri ImageUri
        {
            get
            {
                { return null; }
            }
        }
        
        
        /// <summary>
        /// The cascade runs only when SetToStore reports a change. When no constructor of the class
        /// is left selected, the non-static methods and properties are deselected, while static
        /// members keep their state. Selecting a constructor only refreshes parameter selection.
        /// </summary>
        public override bool IsSelected
        {
            get { return GetFromStore(() => IsSelected); }
            set
            {
                if (SetToStore(() => IsSelected, value))
                {
                    //When user selects/deselects the constructor , changing the selection states of the class's methods/properties accordingly .
                    DllClass.Methods.ForEach(x => (x as DLLMethod).SelectDeselectAllParameters());
                    if (IsSelected == false)
                    {                        
                        // All also reads this constructor, whose new false value is already
                        // stored. If another constructor of the class is still selected, nothing
                        // is cleared.
                        if(DllClass.Constructors.All(x => x.IsSelected == false))
                        {
                            foreach (DLLMethod obj in DllClass.Methods)
                            {
                                // till the user does'nt select at least one constructor , methods should not be selectable.
                                if(obj.IsStatic == false)
                                obj.IsSelected = false;
                            }
                        }
                    }
                    DllClass.Properties.ForEach(x => (x as DLLProperty).SelectDeselectAllParameters());
                    if (IsSelected == false)
                    {
                        if (DllClass.Constructors.All(x => x.IsSelected == false))
                        {

                            foreach (DLLProperty obj in DllClass.Properties)
                            {
                                // till the user does'nt select at least one constructor , properties should not be selectable.

                                if(obj.IsStatic == false)
                                obj.IsSelected = false;
                            }
                        }
                    }
                }
            }
        }
        

        /// <summary>
        /// Joins "type name" pairs with COMMA_SEPARATOR and puts none after the last pair. For
        /// class N.C with parameters T1 a and T2 b, the result is "C( T1 a", then the separator,
        /// then "T2 b )". With no parameters it is "C()".
        /// </summary>
        private string ParameterSignature()
        {
            try
            {
                _classSignature = String.Empty;
                for (int i = 0; i < ParameterTypes.Count; i++)
                {
                    if (i + 1 == ParameterTypes.Count)
                    {                        
                        DataTypeParameterInfo param_Type = ParameterTypes[i];
                        _classSignature +=  param_Type.DataType + Constants.vbSpace + param_Type.ParameterName;
                    }
                    else
                    {
                        DataTypeParameterInfo param_Type = ParameterTypes[i];
                        _classSignature +=  param_Type.DataType + Constants.vbSpace + param_Type.ParameterName + Constants.COMMA_SEPARATOR;
                    }
                }
                if (ParameterTypes.Count == 0)
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0}()", DllHelper.GetClassNameWithoutNamespace(Name));
                }
                else
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0}( {1} )", DllHelper.GetClassNameWithoutNamespace(Name), _classSignature);
                }
            }
            catch (System.Exception ex)
            {
                throw;
            }
        }

        #region "Optional but useful methods"
        /// <summary>
        /// Only constructor members can qualify. They must have a Name equal to this entry's full
        /// class name and the same number of parameters, with each parameter matching at the same
        /// position.
        /// </summary>
        public override bool IsMemberEligible(ClassMember member)
        {
            try
            {
                if (member.MemberType == MemberTypes.Constructor)
                {
                    var constructor = member as ClassConstructor;
                    if (constructor.Name == this.Name)
                    {
                        if (constructor.ParameterTypes.Count == this.ParameterTypes.Count)
                        {
                            if (CompareParameterTypes(this.ParameterTypes, constructor.ParameterTypes))
                                return true;
                        }
                    }
                }
                return false;
            }
            catch ( System.Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds a ClassConstructor that carries the owner's full class name and static flag, plus
        /// each parameter's name and type in declaration order. This is the shape IsMemberEligible
        /// compares against.
        /// </summary>
        public override ClassMember Resolve()
        {
            try
            {
                ClassConstructor res = new ClassConstructor();
                res.Name = this.DllClass.ClassName;
                res.IsStatic = this.IsStatic;
                foreach (var dp in ParameterTypes)
                {
                    MemberParameterInfo mpi = new MemberParameterInfo();
                    mpi.Parameter = dp.ParameterName;
                    mpi.DataType = dp.DataType;
                    res.ParameterTypes.Add(mpi);

                    
                }
                return res;
            }
            catch ( System.Exception ex)
            {
                throw;
            }
        }
        #endregion
    }
}
