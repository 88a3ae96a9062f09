/*
 * Backs a docked editor for one DLL automation object: it wraps a DllManipulationObject and
 * exposes its file path, its variable name and the namespaces chosen from the DLL.
 * PrepareClassNamespaceList turns that namespace list into a tree of namespace, class and member
 * view models. CreateAutomationScriptIntellisenseProperties later walks that tree to build script
 * Intellisense entries, so the tree must be rebuilt after every namespace change for the
 * completions to match. Member selection changes come from a chooser dialog, which replaces the
 * object's namespace list and then triggers the rebuild. A static factory creates new objects from
 * a picked DLL file and gives each a variable name not already used in the project.
 */
using DLLReader;
using Microsoft.Win32;
using ScanMaster.Data.Automation.DllAutomation;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScriptEditor.Intellisense;
using ScriptEditor.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using ScanMaster.ExtensionElementChooserLogic;

namespace A
{
    /// <summary>
    /// Bindable values live in the base class store and are read and written through GetFromStore
    /// and SetToStore, keyed by the property expression. The wrapped DllManipulationObject is the
    /// model that both the editing commands and the Intellisense builder read from.
    /// </summary>
    [DataTemplateView(typeof(DllAutomationEditorView))]
    internal class DllAutomationEditorVM : AutomationObjectVM
    {
        /// <summary>
        /// Created once in the constructor and left editable. It receives a freshly generated setup
        /// script only when CodeViewSelected is set to true, so its text can lag behind the model
        /// while the code view is not selected.
        /// </summary>
        public ScriptEditorControlVM ScriptEditorControlVM { get; set; }

        /// <summary>
        /// Replaced as a whole by each PrepareClassNamespaceList call rather than edited in place.
        /// It holds only namespaces with at least one class, and it is the sole source the
        /// Intellisense builder walks.
        /// </summary>
        public ObservableCollection<ClassNamespaceVM> ClassNamespaceVMListWithSelectedMembers
        {
            get
            {
                return base.GetFromStore<ObservableCollection<ClassNamespaceVM>>(() => this.ClassNamespaceVMListWithSelectedMembers);
            }
            set
            {
                base.SetToStore<ObservableCollection<ClassNamespaceVM>>(() => this.ClassNamespaceVMListWithSelectedMembers, value);
            }
        }
        /// <summary>
        /// After construction and after each accepted ChangeNamespaces, this points at the same
        /// collection instance as DllManipulationObject.NamespaceList. Changes go through
        /// SetNamespaceList on the model, and then this property is re-read from the model.
        /// </summary>
        public Collection<ClassNamespace> NamespaceList
        {
            get
            {
                return base.GetFromStore<Collection<ClassNamespace>>(() => this.NamespaceList);
            }
            set
            {
                base.SetToStore<Collection<ClassNamespace>>(() => this.NamespaceList, value);
            }
        }

        /// <summary>
        /// Kept equal to DllManipulationObject.FilePath because BrowseDllFile writes the model
        /// first and then copies the value here. ChangeNamespaces reads the model's path, not this
        /// property.
        /// </summary>
        public string FilePath
        {
            get
            {
                return base.GetFromStore<string>(() => this.FilePath);
            }
            set
            {
                base.SetToStore<string>(() => this.FilePath, value);
            }
        }

        /// <summary>
        /// The order of steps matters here. NamespaceList must point at the model's list before
        /// PrepareClassNamespaceList runs, because that method enumerates it to build the class
        /// tree.
        /// </summary>
        public DllAutomationEditorVM(DllManipulationObject dllManipulationObject, IScanProjectContext owner) : base(dllManipulationObject, owner)
        {
            NamespaceList = new Collection<ClassNamespace>();
            DllManipulationObject = dllManipulationObject;
            NamespaceList = dllManipulationObject.NamespaceList;
            FilePath = dllManipulationObject.FilePath;
            // The editor starts empty. The setup script is generated only when the code view gets
            // selected, in the CodeViewSelected setter.
            ScriptEditorControlVM = new ScriptEditorControlVM();
            
            ScriptEditorControlVM.ReadOnly = false;

            // Builds the namespace and class tree from the model's current selection, so
            // Intellisense data is available right after construction.
            PrepareClassNamespaceList();
        }

        /// <summary>
        /// Re-evaluated on every read against the user's rights for modifying DLL viewer content.
        /// Both commands use it as their CanExecute condition.
        /// </summary>
        public bool IsPropertyEditable
        {
            get
            {
                return UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectContentRule.DllViewer.Modify);
            }
        }

        /// <summary>
        /// A new command object is built on every get. Its CanExecute follows IsPropertyEditable,
        /// and executing it opens the member chooser through ChangeNamespaces.
        /// </summary>
        public DelegateCommand ModifyMemberSelectionCommand
        {
            get
            {
                return new DelegateCommand(this.ExecuteModifyMemberSelection, this.CanExecuteModifyMemberSelection);
            }
        }

        /// <summary>
        /// A new command object is built on every get. Its CanExecute follows IsPropertyEditable,
        /// and executing it opens the file dialog through BrowseDllFile.
        /// </summary>
        public DelegateCommand BrowseFileCommand
        {
            get
            {
                return new DelegateCommand(this.ExecuteBrowseFile, this.CanExecuteBrowseFile);
            }
        }


        /// <summary>
        /// The value is stored first. Only when it becomes true is the setup script regenerated
        /// from the current model, so the code view shows the latest name and member selection. The
        /// service call that follows runs for both true and false.
        /// </summary>
        public override bool CodeViewSelected
        {
            get
            {
                return base.GetFromStore<bool>(() => this.CodeViewSelected);
            }
            set
            {

                base.SetToStore<bool>(() => this.CodeViewSelected, value);
                if (value)
                {
                    this.ScriptEditorControlVM.Script = DllScriptGenerator.GenerateSetUpScript(this.DllManipulationObject);
                }
                ScanProjectVM.TwoDScanProjectService.C();
            }
        }

        public DllManipulationObject DllManipulationObject
        {
            get
            {
                return this.dllManipulationObject;
            }
            set
            {
                this.dllManipulationObject = value;
            }
        }

        public override EditorKind EditorType
        { 
            get
            {
                return EditorKind.H;
            }
        }

        /// <summary>
        /// The name comes straight from the model's VariableName. It is also the script variable
        /// name and the prefix of every class object name built in AddClassIntellisense.
        /// </summary>
        public override string Name
        {
            get
            {
                return this.DllManipulationObject.VariableName;
            }
            set
            {
                // Assigning the same name does nothing. A name that fails IsValidName is dropped
                // silently, with no property change notification, and the model keeps its old
                // name.
                if(this.DllManipulationObject.VariableName != value)
                {
                    if (this.IsValidName(value))
                    {
                        this.DllManipulationObject.VariableName = value;
                        base.RaisePropertyChanged(() => this.Name);
                    }
                }
            }
        }

        /// <summary>
        /// A name the editors' naming rules accept (they give no message for it).
        /// </summary>
        private bool IsValidName(string name)
        {
            return string.IsNullOrEmpty(NameValidationRules(name));
        }


        #region Namespace Changing

        /// <summary>
        /// Opens the member chooser for the DLL at the model's file path. If SelectData returns
        /// false, no window is shown and nothing changes. The selection is applied only when the
        /// dialog returns true; cancelling leaves the model, NamespaceList and the tree untouched.
        /// </summary>
        private void ChangeNamespaces()
        {
            DllMemberChooserWindow window = null;
            DllMemberChooserVM namespaceSelection = null;
            bool? result = null;
            window = new DllMemberChooserWindow();
            namespaceSelection = new DllMemberChooserVM(this.DllManipulationObject.FilePath, this);
            if (namespaceSelection.SelectData())
            {
                window.DataContext = namespaceSelection;
                result = ScanMasterDesigner.Framework.Wpf.WindowHelper.ShowDialog(window);
                if (result.Value == true)
                {
                    // The model is updated first, then NamespaceList is re-pointed at the model's
                    // list, and only then is the tree rebuilt. Rebuilding earlier would rebuild
                    // the old selection.
                    this.DllManipulationObject.SetNamespaceList(namespaceSelection.SelectedNamespaceDetails());
                    this.NamespaceList = this.DllManipulationObject.NamespaceList;
                    this.PrepareClassNamespaceList();
                }
            }
        }

        #endregion Namespace Changing

        #region Prepare Property Grid Data

        /// <summary>
        /// Rebuilds the tree from scratch. Each class gets its own lists of constructors, methods
        /// and properties, plus three named groups in the fixed order Constructors, Properties,
        /// Methods. For example, one namespace with two classes and one namespace with none yields
        /// a single namespace entry holding two class entries.
        /// </summary>
        private void PrepareClassNamespaceList()
        {
            IEnumerator<ClassNamespace> enumerator = default;
            ClassNamespace classNamespace = null;
            ClassNamespaceVM namespaceVM = null;
            ObservableCollection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel> classVMs = null;
            IEnumerator<DllClass> enumerator1 = default;
            DllClass dllClass = null;
            ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel classVM = null;
            // Assigned before the loop, so an empty NamespaceList yields an empty collection
            // rather than leaving the previous tree in place.
            this.ClassNamespaceVMListWithSelectedMembers = new ObservableCollection<ClassNamespaceVM>();
            enumerator = this.NamespaceList.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    classNamespace = enumerator.Current;
                    // Namespaces with no classes are left out of the tree, so they produce no
                    // Intellisense entries.
                    if (classNamespace.ClassList.Count == 0)
                    {
                        continue;
                    }
                    namespaceVM = new ClassNamespaceVM();
                    namespaceVM.Name = classNamespace.Name;
                    classVMs = new ObservableCollection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel>();
                    enumerator1 = classNamespace.ClassList.GetEnumerator();
                    try
                    {
                        while (enumerator1.MoveNext())
                        {
                            dllClass = enumerator1.Current;
                            classVM = new ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel();
                            classVM.ClassName = dllClass.ClassName;
                            // Each of the three helpers filters the class's SelectedMembers by
                            // member type. A member that is not a constructor, method or property
                            // shows up in none of the lists.
                            classVM.SelectedConstructors = CopyConstructors(dllClass);
                            classVM.SelectedMethods = GetSelectedMethods(dllClass);
                            classVM.SelectedProperties = GetSelectedProperties(dllClass);
                            // Each group references the very collection just assigned to the class
                            // view model, not a copy, so both views always show the same items.
                            classVM.SelectedMemberCollections.Add(new ScanMaster.Controls.ThreeDTab.Automation.ViewModel.MemberCollectionViewModel { Name = "Constructors", MemberCollection = classVM.SelectedConstructors });
                            classVM.SelectedMemberCollections.Add(new ScanMaster.Controls.ThreeDTab.Automation.ViewModel.MemberCollectionViewModel { Name = "Properties", MemberCollection = classVM.SelectedProperties });
                            classVM.SelectedMemberCollections.Add(new ScanMaster.Controls.ThreeDTab.Automation.ViewModel.MemberCollectionViewModel { Name = "Methods", MemberCollection = classVM.SelectedMethods });
                            classVMs.Add(classVM);
                        }
                    }
                    finally
                    {
                        if (enumerator1 !=null)
                        {
                            enumerator1.Dispose();
                        }
                    }
                    namespaceVM.SelectedClassList = classVMs;
                    // A namespace is added only after all of its classes are built, so a partly
                    // filled namespace never appears in the collection.
                    this.ClassNamespaceVMListWithSelectedMembers.Add(namespaceVM);
                }
               
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
        }

        /// <summary>
        /// Keeps only members whose MemberType is Property, in SelectedMembers order. Each such
        /// member is cast to ClassProperty, so a member reporting Property must actually be a
        /// ClassProperty, or the cast throws InvalidCastException.
        /// </summary>
        private static ObservableCollection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel> GetSelectedProperties(DllClass dllClass)
        {
            ObservableCollection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel> properties = null;
            IEnumerator<ClassMember> enumerator = default;
            ClassMember member = null;
            ClassProperty classProperty = null;
            ScanMaster.Controls.ThreeDTab.Automation.ViewModel.PropertyViewModel propertyVM = null;
            properties = new ObservableCollection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel>();
            enumerator = dllClass.SelectedMembers.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    member = enumerator.Current;
                    if (member.MemberType != System.Reflection.MemberTypes.Property)
                    {
                        continue;
                    }
                    // The name and static flag come from the base member; the read and write flags
                    // and the data type come from the ClassProperty cast.
                    classProperty = (ClassProperty)member;
                    propertyVM = new ScanMaster.Controls.ThreeDTab.Automation.ViewModel.PropertyViewModel();
                    propertyVM.Name = member.Name;
                    propertyVM.CanRead = classProperty.CanRead;
                    propertyVM.CanWrite = classProperty.CanWrite;
                    propertyVM.IsStatic = member.IsStatic;
                    propertyVM.PropertyDataType = classProperty.PropertyDataType;
                    properties.Add(propertyVM);
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
            return properties;
        }

        /// <summary>
        /// Keeps only members whose MemberType is Method, cast to ClassMethod. For each, it copies
        /// the return type, the static flag and every parameter, in their declared order.
        /// </summary>
        private static ObservableCollection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel> GetSelectedMethods(DllClass dllClass)
        {
            ObservableCollection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel> methods = null;
            ObservableCollection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel> result = null;
            IEnumerator<ClassMember> enumerator = default;
            ClassMember member = null;
            ClassMethod classMethod = null;
            ScanMaster.Controls.ThreeDTab.Automation.ViewModel.MethodViewModel methodVM = null;
            IEnumerator<MemberParameterInfo> enumerator1 = default;
            MemberParameterInfo parameterInfo = null;
            ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ParameterDataTypeViewModel parameterVM = null;
            methods = new ObservableCollection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel>();
            enumerator = dllClass.SelectedMembers.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    member = enumerator.Current;
                    if (member.MemberType != System.Reflection.MemberTypes.Method)
                    {
                        continue;
                    }
                    classMethod = (ClassMethod)member;
                    methodVM = new ScanMaster.Controls.ThreeDTab.Automation.ViewModel.MethodViewModel();
                    methodVM.Name = member.Name;
                    methodVM.MethodReturnType = classMethod.MethodReturnType;
                    methodVM.IsStatic = classMethod.IsStatic;
                    // The parameter order is kept so that AddParameter later lists the parameters
                    // in the same sequence as the method signature.
                    enumerator1 = classMethod.ParameterTypes.GetEnumerator();
                    try
                    {
                        while (enumerator1.MoveNext())
                        {
                            parameterInfo = enumerator1.Current;
                            parameterVM = new ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ParameterDataTypeViewModel();
                            parameterVM.ParameterName = parameterInfo.Parameter;
                            parameterVM.ParameterDataType = parameterInfo.DataType;
                            methodVM.ParameterTypes.Add(parameterVM);
                        }
                    }
                    finally
                    {
                        if (enumerator1 !=null)
                        {
                            enumerator1.Dispose();
                        }
                    }
                    methods.Add(methodVM);
                }
                // The result is assigned only after every member has been processed. An exception
                // during the loop therefore propagates without returning a partial list.
                result = methods;
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
            return result;
        }

        #endregion Prepare Property Grid Data

        #region String Data   
        /// <summary>
        /// Each class yields two entries. A ScanScriptClass goes into the DLL object's ClassSet and
        /// holds the constructors and static members. A ScanScriptObject goes into the data block's
        /// ObjectSet and holds the instance members.
        /// </summary>
        private void AddClassIntellisense(ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel classVM, IntellisenseDataBlock dataBlock, ScanScriptObject dllObject)
        {
            ScanScriptClass scriptClass = null;
            string objectName = null;
            ScanScriptObject classObject = null;
            int num = 0;
            ScanScriptFunction constructor = null;
            ScanScriptFunctionOverload overload = null;
            IEnumerator<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel> enumerator = default;
            scriptClass = new ScanScriptClass();
            scriptClass.ImageKey = ScriptEditor.Intellisense.ImageType.ScanScriptClass;
            scriptClass.Name = DllHelper.GetClassNameWithoutNamespace(classVM.ClassName);
            scriptClass.Descriptions.Add(new ScriptEditor.Intellisense.Description("Description", MJJ.Intellisense_DllClass));
            dllObject.ClassSet.Add(scriptClass);
            // The object name joins the variable name and the class name without its namespace.
            // For example, if the variable is MyLib and GetClassNameWithoutNamespace returns
            // Widget, the object name is MyLib_Widget.
            objectName = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", this.DllManipulationObject.VariableName, DllHelper.GetClassNameWithoutNamespace(classVM.ClassName));
            classObject = new ScanScriptObject();
            classObject.ImageKey = ScriptEditor.Intellisense.ImageType.ScanScriptFunction;
            classObject.Name = objectName;
            classObject.Descriptions.Add(new ScriptEditor.Intellisense.Description("Description", MJJ.Intellisense_DllClass));
            num = 0;
            // Constructors are numbered by their position in the list. Three constructors become
            // New, New1 and New2. Each gets one overload whose only return type is the class
            // object name, and no parameter list.
            while (num < classVM.SelectedConstructors.Count)
            {
                constructor = new ScanScriptFunction();
                if (num == 0)
                {
                    constructor.Name = "New";
                }
                else
                {
                    constructor.Name = string.Concat("New", num.ToString(CultureInfo.InvariantCulture));
                }
                constructor.ImageKey = ScriptEditor.Intellisense.ImageType.ScanScriptFunction;
                constructor.Descriptions.Add(new ScriptEditor.Intellisense.Description("Description", MJJ.Intellisense_CreateClassInstance));
                overload = new ScanScriptFunctionOverload();
                overload.Descriptions.Add(new ScriptEditor.Intellisense.Description("Description", MJJ.Intellisense_CreateClassInstance));
                overload.ReturnTypes.Add(objectName);
                constructor.FunctionOverloads.Add(overload);
                scriptClass.FunctionSet.Add(constructor);
                num = num + 1;
            }
            // Methods are added before properties. Same-named methods are merged into one function
            // with several overloads by AddOverloadIfExists.
            enumerator = classVM.SelectedMethods.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    AddMethodIntellisense(enumerator.Current, classObject, scriptClass);
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
            enumerator = classVM.SelectedProperties.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    AddPropertyIntellisense(enumerator.Current, classObject, scriptClass);
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
            // The class object joins the data block only after all of its instance members are
            // attached.
            dataBlock.ObjectSet.Add(classObject);
        }

        /// <summary>
        /// Only entries taken from SelectedProperties are passed here, which makes the cast to
        /// PropertyViewModel hold. Instance properties go on the class object and static ones on
        /// the script class. In both cases the description reads "Type ObjectName.PropertyName",
        /// using the class object's name.
        /// </summary>
        private static void AddPropertyIntellisense(ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel member, ScanScriptObject classObject, ScanScriptClass scriptClass)
        {
            ScanMaster.Controls.ThreeDTab.Automation.ViewModel.PropertyViewModel propertyVM = null;
            ScanScriptProperty instanceProperty = null;
            DotNetDataType dataType;
            ScanScriptProperty staticProperty = null;
            propertyVM = (ScanMaster.Controls.ThreeDTab.Automation.ViewModel.PropertyViewModel)member;
            if (!member.IsStatic)
            {
                instanceProperty = new ScanScriptProperty();
                instanceProperty.Name = member.Name;
                dataType = propertyVM.PropertyDataType;
                instanceProperty.PropertyType = dataType.ToString();
                instanceProperty.Descriptions.Add(new ScriptEditor.Intellisense.Description("Description", string.Concat(new string[] { instanceProperty.PropertyType, " ", classObject.Name, ".", instanceProperty.Name })));
                classObject.PropertySet.Add(instanceProperty);
            }
            else
            {
                staticProperty = new ScanScriptProperty();
                staticProperty.Name = member.Name;
                dataType = propertyVM.PropertyDataType;
                staticProperty.PropertyType = dataType.ToString();
                staticProperty.Descriptions.Add(new ScriptEditor.Intellisense.Description( "Description" , string.Concat(new string[] { staticProperty.PropertyType, " ", classObject.Name, ".", staticProperty.Name })));
                scriptClass.PropertySet.Add(staticProperty);
            }
        }

        /// <summary>
        /// Instance methods go into the class object's FunctionSet and static methods into the
        /// script class's FunctionSet. Because these are separate sets, a static method and an
        /// instance method with the same name are never merged.
        /// </summary>
        private static void AddMethodIntellisense(ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel member, ScanScriptObject classObject, ScanScriptClass scriptClass)
        {
            ScanMaster.Controls.ThreeDTab.Automation.ViewModel.MethodViewModel methodVM = null;
            ScanScriptFunction instanceMethod = null;
            ScanScriptFunctionOverload instanceOverload = null;
            DotNetDataType dataType;
            IEnumerator<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ParameterDataTypeViewModel> enumerator = default;
            ScanScriptFunction staticMethod = null;
            ScanScriptFunctionOverload staticOverload = null;
            methodVM = (ScanMaster.Controls.ThreeDTab.Automation.ViewModel.MethodViewModel)member;
            if (!member.IsStatic)
            {
                // If a function with the same name already exists in the target set, an overload
                // was just appended to it and no new function is created.
                if (!AddOverloadIfExists(member, classObject.FunctionSet))
                {
                    instanceMethod = new ScanScriptFunction();
                    instanceMethod.Name = member.Name;
                    instanceMethod.ImageKey = ScriptEditor.Intellisense.ImageType.ScanScriptFunction;
                    dataType = methodVM.MethodReturnType;
                    // Instance methods use the resource format text for their description, while
                    // static methods further down use a literal "Static Method- Returns" text.
                    // Both fill in the return type string.
                    instanceMethod.Descriptions.Add(new ScriptEditor.Intellisense.Description("Description", string.Format(CultureInfo.InvariantCulture, MJJ.DllMaipulation_Intellisense_Returns, dataType.ToString())));
                    instanceOverload = new ScanScriptFunctionOverload();
                    dataType = methodVM.MethodReturnType;
                    instanceOverload.ReturnTypes.Add(dataType.ToString());
                    enumerator = methodVM.ParameterTypes.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            AddParameter(enumerator.Current, instanceOverload.ParameterList);
                        }
                    }
                    finally
                    {
                        if (enumerator != null)
                        {
                            enumerator.Dispose();
                        }
                    }
                    instanceMethod.FunctionOverloads.Add(instanceOverload);
                    classObject.FunctionSet.Add(instanceMethod);
                }
            }
            else
            {
                if (!AddOverloadIfExists(member, scriptClass.FunctionSet))
                {
                    staticMethod = new ScanScriptFunction();
                    staticMethod.Name = member.Name;
                    staticMethod.ImageKey = ScriptEditor.Intellisense.ImageType.ScanScriptFunction;
                    dataType = methodVM.MethodReturnType;
                    staticMethod.Descriptions.Add(new ScriptEditor.Intellisense.Description("Description", string.Format(CultureInfo.InvariantCulture, "Static Method- Returns: {0}", dataType.ToString())));
                    staticOverload = new ScanScriptFunctionOverload();
                    dataType = methodVM.MethodReturnType;
                    staticOverload.ReturnTypes.Add(dataType.ToString());
                    enumerator = methodVM.ParameterTypes.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            AddParameter(enumerator.Current, staticOverload.ParameterList);
                        }
                    }
                    finally
                    {
                        if (enumerator != null)
                        {
                            enumerator.Dispose();
                        }
                    }
                    staticMethod.FunctionOverloads.Add(staticOverload);
                    scriptClass.FunctionSet.Add(staticMethod);
                }
            }
        }

        /// <summary>
        /// Copies the parameter's name and its data type as a string, and appends the result to the
        /// given overload's list. Repeated calls therefore keep the method's parameter order.
        /// </summary>
        private static void AddParameter(ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ParameterDataTypeViewModel parameterVM, Collection<ScanScriptFunctionParameter> parameters)
        {
            ScanScriptFunctionParameter parameter = null;
            DotNetDataType dataType;
            parameter = new ScanScriptFunctionParameter();
            parameter.ParameterName = parameterVM.ParameterName;
            dataType = parameterVM.ParameterDataType;
            parameter.FunctionParameterType = dataType.ToString();
            parameters.Add(parameter);
        }

        /// <summary>
        /// Scans the set in order for the first function whose name is exactly equal to the
        /// member's name, compared case-sensitively. On a match it appends a new overload carrying
        /// only the return type and returns true. For an empty set or no match it returns false.
        /// For example, Compute(int) followed by Compute(int, int) leaves one Compute function with
        /// two overloads.
        /// </summary>
        private static bool AddOverloadIfExists(ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel member, Collection<ScanScriptFunction> functions)
        {
            bool flag = false;
            int num = 0;
            ScanScriptFunctionOverload overload = null;
            DotNetDataType dataType;
            flag = false;
            num = 0;
            while (num < functions.Count)
            {
                if (member.Name != functions[num].Name)
                {
                    num = num + 1;
                }
                else
                {
                    overload = new ScanScriptFunctionOverload();
                    dataType = ((ScanMaster.Controls.ThreeDTab.Automation.ViewModel.MethodViewModel)member).MethodReturnType;
                    overload.ReturnTypes.Add(dataType.ToString());
                    functions[num].FunctionOverloads.Add(overload);
                    flag = true;
                    break;
                }
            }
            return flag;
        }
        #endregion String Data  

        #region Add New Dll

        /// <summary>
        /// The dialog accepts only an existing file and path. On OK, the chosen path is made
        /// absolute and written to the model, then mirrored to FilePath. The namespace selection
        /// and the tree are not rebuilt here; they keep the old selection until the member chooser
        /// is used again.
        /// </summary>
        private void BrowseDllFile()
        {
            OpenFileDialog openFileDialog = null;
            bool? nullable = null;
            openFileDialog = new OpenFileDialog();
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.Filter = MJJ.DllManipulation_DllFilter;
            nullable = openFileDialog.ShowDialog();
            // Cancelling the dialog returns false, so both paths stay as they were.
            if (nullable.Value == true)
            {
                this.DllManipulationObject.FilePath = Path.GetFullPath(openFileDialog.FileName);
                this.FilePath = this.DllManipulationObject.FilePath;
            }
        }
        #endregion Add New Dll

        #region Make Deep Copy of the List

        /// <summary>
        /// Keeps only constructor members, cast to ClassConstructor. Each constructor view model is
        /// named after the class, since constructors carry no name of their own here, and gets its
        /// parameters copied in declared order.
        /// </summary>
        public static ObservableCollection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel> CopyConstructors(DllClass dllClass)
        {
            ObservableCollection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel> constructors = null;
            IEnumerator<ClassMember> enumerator = default;
            ClassMember member = null;
            ConstructorViewModel constructorVM = null;
            IEnumerator<MemberParameterInfo> enumerator1 = default;
            MemberParameterInfo parameterInfo = null;
            ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ParameterDataTypeViewModel parameterVM = null;
            constructors = new ObservableCollection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel>();
            enumerator = dllClass.SelectedMembers.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    member = enumerator.Current;
                    System.Reflection.MemberTypes memberType = member.MemberType;
                    if (memberType != System.Reflection.MemberTypes.Constructor)
                    {
                        continue;
                    }
                    constructorVM = new ConstructorViewModel();
                    constructorVM.Name = dllClass.ClassName;
                    constructorVM.IsStatic = member.IsStatic;
                    enumerator1 = ((ClassConstructor)member).ParameterTypes.GetEnumerator();
                    try
                    {
                        while (enumerator1.MoveNext())
                        {
                            parameterInfo = enumerator1.Current;
                            parameterVM = new ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ParameterDataTypeViewModel();
                            parameterVM.ParameterName = parameterInfo.Parameter;
                            parameterVM.ParameterDataType = parameterInfo.DataType;
                            constructorVM.ParameterTypes.Add(parameterVM);
                        }
                    }
                    finally
                    {
                        if (enumerator1 !=null)
                        {
                            enumerator1.Dispose();
                        }
                    }
                    constructors.Add(constructorVM);

                }

            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
            return constructors;
        }

        #endregion Make Deep Copy of the List

        #region Implemented Methods From DockAreaVM

        #region Common properties and Methods

        /// <summary>
        /// Copy, Find and GoToLine are enabled only while the code view is selected. Every other
        /// command, and these three outside the code view, report false.
        /// </summary>
        public override bool CanExecuteEditorCommand(EditorCommandType command, object parameter)
        {
            bool flag;
            switch (command)
            {
                case EditorCommandType.Copy:
                case EditorCommandType.Find:
                case EditorCommandType.GoToLine:
                    if (!this.CodeViewSelected)
                    {
                        break;
                    }
                    else
                    {
                        flag = true;
                        return flag;
                    }
            }
            flag = false;
            return flag;
        }

        /// <summary>
        /// Forwards each of the three supported commands to the script editor and ignores all
        /// others. It does not check CodeViewSelected again and relies on CanExecuteEditorCommand
        /// for that.
        /// </summary>
        public override void ExecuteEditorCommand(EditorCommandType command, object parameter)
        {
            switch (command)
            {
                case EditorCommandType.Copy:
                    this.ScriptEditorControlVM.CopyText();
                    return;

                case EditorCommandType.Find:
                    this.ScriptEditorControlVM.StartFind();
                    return;

                case EditorCommandType.GoToLine:
                    this.ScriptEditorControlVM.StartGoTo();
                    return;

                default:
                    return;
            }
        }

        public override void OnActivated()
        {
        }

        /// <summary>
        /// The local variable holds whether to go ahead with the delete. When deletion messages are
        /// suppressed it starts true and no question is asked; otherwise it becomes true only when
        /// the user answers Yes. A confirmed delete removes the model from the project, marks the
        /// project dirty and closes this editor.
        /// </summary>
        public override void DeleteEditor()
        {
            bool SuppressDeleteMessageShowToUser = this.SuppressDeleteMessageShowToUser;
            if (!this.SuppressDeleteMessageShowToUser)
            {
                SuppressDeleteMessageShowToUser = MessageBoxUtil.ShowQuestion(MJJ.ScanMaster_DoYouWantToDelete, System.Windows.Forms.MessageBoxButtons.YesNo, new object[] { this.Name }) == System.Windows.Forms.DialogResult.Yes;
            }
            if (SuppressDeleteMessageShowToUser)
            {
                base.ScanProjectVM.ScanProject.AutomationObjects.Remove(this.DllManipulationObject);
                base.ScanProjectVM.ProjectEditorDirty = true;
                this.CloseEditor();
            }
        }

        #endregion Common properties and Methods

        #region New Automation Object

        /// <summary>
        /// Returns null when the dialog is cancelled. The new object is not added to the project
        /// here; the caller receives it. Its variable name is the file name without extension and
        /// with dots removed, so Acme.Tools.dll starts as AcmeTools before being made unique
        /// against the owner's existing variable names.
        /// </summary>
        public static ScanMaster.Data.Automation.AutomationBase CreateAutomationObject(IScanProjectContext owner)
        {
            OpenFileDialog openFileDialog = null;
            bool? nullable = null;
            DllAutomationEditorVM.UniqueNameCheck nameCheck = null;
            string str = null;
            openFileDialog = new OpenFileDialog();
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.Filter = MJJ.DllManipulation_DllFilter;
            nullable = openFileDialog.ShowDialog();
            if (nullable.Value)
            {
                DllManipulationObject dllManipulationObject = new DllManipulationObject()
                {
                    FilePath = Path.GetFullPath(openFileDialog.FileName)
                };

                str = DllAutomationEditorVM.RemoveDots(Path.GetFileNameWithoutExtension(openFileDialog.FileName));
                nameCheck = new DllAutomationEditorVM.UniqueNameCheck()
                {
                    existingNames = owner.VariableNames
                };

                // UniqueNameCheck.IsUnique is the predicate that GenerateUniqueVariableName uses
                // to test each candidate name against owner.VariableNames.
                dllManipulationObject.VariableName = UserTextInputValidator.GenerateUniqueVariableName(str, new Func<string, bool>(nameCheck.IsUnique));
                return dllManipulationObject;
            }
            return null;
        }

        /// <summary>
        /// Removes every dot, so a.b.c becomes abc. A name without dots, or an empty string, comes
        /// back unchanged.
        /// </summary>
        private static string RemoveDots(string fileName)
        {
            return fileName.Replace(".", string.Empty);
        }

        #endregion New Automation Object

        /// <summary>
        /// Only the scanning mode key gets text; the menu header and the property name keys are set
        /// to empty strings.
        /// </summary>
        public ItemNameMap GetScanningModeNames()
        {
            return new ItemNameMap()
            {
                Names = { { MarkingModeKey.ScanningMode, MJJ.ScanningMode_ScanProject }, { MarkingModeKey.MenuHeader, string.Empty }, { MarkingModeKey.AutomationObjectPropertyName, string.Empty } }
            };
        }

        #region Intellisense

        /// <summary>
        /// Builds a fresh block on each call. It holds a variable named after the object, a library
        /// object with a Load function returning void and a FilePath property, and the entries for
        /// every class in every namespace of the current tree. Because it reads
        /// ClassNamespaceVMListWithSelectedMembers, it reflects the most recent
        /// PrepareClassNamespaceList call.
        /// </summary>
        public override IntellisenseDataBlock CreateAutomationScriptIntellisenseProperties()
        {
            IntellisenseDataBlock dataBlock = null;
            ScanScriptVariable variable = null;
            ScanScriptObject dllObject = null;
            ScanScriptFunction loadFunction = null;
            ScanScriptFunctionOverload loadOverload = null;
            ScanScriptProperty filePathProperty = null;
            IEnumerator<ClassNamespaceVM> enumerator = default;
            IEnumerator<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel> enumerator1 = default;
            ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel classVM = null;
            dataBlock = new IntellisenseDataBlock();
            variable = new ScanScriptVariable(this.DllManipulationObject.VariableName, Scope.Local, 9, 6, false, this.DllManipulationObject.VariableName, "Automation Object - DLL");
            dataBlock.VariableSet.Add(variable);
            dllObject = new ScanScriptObject();
            dllObject.ImageKey = ScriptEditor.Intellisense.ImageType.ScanScriptLibrary;
            dllObject.Name = this.DllManipulationObject.VariableName;
            dllObject.Descriptions.Add(new ScriptEditor.Intellisense.Description("Description", MJJ.IntellisenseDataBlock_DllAutomationObject));
            loadFunction = new ScanScriptFunction();
            loadFunction.Name = "Load";
            loadFunction.ImageKey = ScriptEditor.Intellisense.ImageType.ScanScriptFunction;
            loadFunction.Descriptions.Add(new ScriptEditor.Intellisense.Description("Description", MJJ.IntellisenseDataBlock_Dll_LoadTheDll));
            loadOverload = new ScanScriptFunctionOverload();
            loadOverload.Descriptions.Add(new ScriptEditor.Intellisense.Description("Description", MJJ.IntellisenseDataBlock_Dll_LoadTheDll));
            loadOverload.ReturnTypes.Add("void");
            loadFunction.FunctionOverloads.Add(loadOverload);
            filePathProperty = new ScanScriptProperty();
            filePathProperty.Name = "FilePath";
            filePathProperty.ImageKey = ScriptEditor.Intellisense.ImageType.ScanScriptProperty;
            filePathProperty.PropertyType = "IJL.UJL.A.NJL.String";
            filePathProperty.Descriptions.Add(new ScriptEditor.Intellisense.Description("Description", MJJ.IntellisenseDataBlock_Dll_SpecifyThePath));
            dllObject.PropertySet.Add(filePathProperty);
            dllObject.FunctionSet.Add(loadFunction);
            // Each class adds its script class to dllObject and its instance object to the data
            // block, so dllObject must exist before this loop runs.
            enumerator = this.ClassNamespaceVMListWithSelectedMembers.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    enumerator1 = enumerator.Current.SelectedClassList.GetEnumerator();
                    try
                    {
                        while (enumerator1.MoveNext())
                        {
                            classVM = enumerator1.Current;
                            this.AddClassIntellisense(classVM, dataBlock, dllObject);
                        }
                    }
                    finally
                    {
                        if (enumerator1 !=null)
                        {
                            enumerator1.Dispose();
                        }
                    }              
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }
            // The library object is added last, after all class objects, so it comes after them in
            // ObjectSet.
            dataBlock.ObjectSet.Add(dllObject);
            return dataBlock;
        }

        #endregion Intellisense

        /// <summary>
        /// Lets the script editor run its own removal handling when this editor closes.
        /// </summary>
        public override void OnClosed()
        {
            this.ScriptEditorControlVM.OnRemoving();
        }

        #endregion Implemented Methods From DockAreaVM

        #region Interaction logic

        private void ExecuteModifyMemberSelection()
        {
            // The chooser may replace the namespace list and rebuild the tree; see
            // ChangeNamespaces.
            this.ChangeNamespaces();
        }

        private bool CanExecuteModifyMemberSelection()
        {
            return this.IsPropertyEditable;
        }

        private void ExecuteBrowseFile()
        {
            this.BrowseDllFile();
        }

        private bool CanExecuteBrowseFile()
        {
            return this.IsPropertyEditable;
        }

        #endregion Interaction logic

        #region File local declarations
        /// <summary>
        /// Backing field for DllManipulationObject. The constructor sets it, and every other member
        /// reads the model through it.
        /// </summary>
        private DllManipulationObject dllManipulationObject;
        /// <summary>
        /// Wraps the existing variable names so that the unique-name generator can call IsUnique as
        /// a predicate. A name is unique when no existing name matches it, so with an empty
        /// collection every name is unique. A null collection makes Any throw.
        /// </summary>
        private sealed class UniqueNameCheck
        {
            public ICollection<string> existingNames;

            public UniqueNameCheck()
            {
            }

            internal bool IsUnique(string name)
            {
                DllAutomationEditorVM.NameMatch nameMatch = null;
                nameMatch = new DllAutomationEditorVM.NameMatch();
                nameMatch.name = name;
                // One NameMatch is created per call, holding the candidate name, and Any stops at
                // the first existing name it matches.
                return this.existingNames.Any<string>(new Func<string, bool>(nameMatch.Matches)) != true;
            }
        }

        /// <summary>
        /// Holds one candidate name and compares it with each existing name through IsEqual,
        /// passing true as the flag.
        /// </summary>
        private sealed class NameMatch
        {
            public string name;

            public NameMatch()
            {
            }

            internal bool Matches(string other)
            {
                return this.name.IsEqual(other, true);
            }
        }
        #endregion File local declarations
    }
}
