/*
 * Loads a .NET assembly from a file and turns its reflected metadata into a tree of view-model
 * objects: namespaces, then the top-level public classes in each, then each class's constructors,
 * properties and methods. LoadDll stores the assembly in a shared field, so it must return true
 * before GetAllNamespaces or the member loaders run. GetAllNamespaces drives the build by calling
 * LoadDllClass for each namespace, and LoadDllClass calls the three member loaders for each class.
 * Load failures of the caught kinds are shown to the user through MessageBoxUtil instead of being
 * thrown.
 */
using DLLReader;
using ScanMaster.Data.Automation.DllAutomation;
using ScanMasterDesigner.Framework.Extensions;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
namespace ScanMaster.GUI.Actions.DllIntegration
{
    internal class DllManager
    {
        /// <summary>
        /// Holds the assembly from the most recent successful LoadFrom; if LoadFrom throws, the
        /// previous assembly stays in place.
        /// </summary>
        Assembly dll;
        public DllManager()
        {
        }
        #region"Load dll"
        /// <summary>
        /// Returns true only when a non-null path loads into an assembly. A null path returns false
        /// without a message. Bad-image, missing-file and other I/O failures show the exception
        /// text and return false, and other exception types reach the caller.
        /// </summary>
        public bool LoadDll(string dllName)

        {
            bool load = false;
            try
            {
                if (dllName != null)
                {
                    dll = System.Reflection.Assembly.LoadFrom(dllName);

                    if (dll == null)
                    {
                        var win = MessageBoxUtil.ShowError(MessageResource.ErrorMsg_DllLoad_AssemblyIsNull);
                    }
                    else
                        load = true;
                }
            }
            catch (System.BadImageFormatException ee)
            {
                DialogResult result = MessageBoxUtil.ShowError(ee.Message);

            }
            catch (System.IO.FileNotFoundException ee)
            {
                // FileNotFoundException derives from IOException, so C# requires this handler to
                // come before the IOException one.
                DialogResult result = MessageBoxUtil.ShowError(ee.Message);
            }
            catch (System.IO.IOException ee)
            {

                // Catches the rest of the IOException family, including FileLoadException for a
                // file that is found but cannot be loaded.
                DialogResult result = MessageBoxUtil.ShowError(ee.Message);
            }

            return load;
        }
        #endregion

        #region"Load namespaces"
        /// <summary>
        /// Returns null after showing an error if GetTypes throws ReflectionTypeLoadException, so
        /// one unloadable type drops the whole tree.
        /// </summary>
        public ObservableCollection<DLLNamespace> GetAllNamespaces()
        {
            ObservableCollection<DLLNamespace> DLLNamespaces = new ObservableCollection<DLLNamespace>();
            Type[] types = null;
            try
            {
                types = dll.GetTypes();
                // Types outside any namespace have a null Namespace. For types A.X, A.Y, B.Z and a
                // global W, this gives A, B and null.
                var nameSpaces = types.Select(t => t.Namespace).Distinct().ToList();
                foreach (var ns in nameSpaces)
                {
                    var nameSpace = new DLLNamespace();
                    nameSpace.Name = ns;
                    // A namespace that holds only non-public or nested types gets an empty list
                    // here, and FilterTreeContent then removes it.
                    nameSpace.ClassList = LoadDllClass(types, ns);
                    DLLNamespaces.Add(nameSpace);

                }

                DLLNamespaces = FilterTreeContent(DLLNamespaces);
                return DLLNamespaces;
            }
            catch (System.Reflection.ReflectionTypeLoadException ee)
            {
                MessageBoxUtil.ShowError(ee.Message);
            }
            return null;
        }

        /// <summary>
        /// Keeps, in their original order, only the namespaces that have classes. It renames the
        /// null namespace to "Unknown" on the kept object so the tree can label global types.
        /// </summary>
        private static ObservableCollection<DLLNamespace> FilterTreeContent(ObservableCollection<DLLNamespace> AllDataTypes)
        {
            ObservableCollection<DLLNamespace> temp = new ObservableCollection<DLLNamespace>();

            foreach (var ns in AllDataTypes)
            {
                if (ns.ClassList.Count != 0)
                {
                    if (ns.Name == null)
                    {
                        ns.Name = "Unknown";
                        temp.Add(ns);
                    }
                    else
                        temp.Add(ns);
                }
            }
            return temp;
        }
        #endregion
        #region"Load Dll Class "

        /// <summary>
        /// Matching uses ==, so a null nameSpace selects the global types. A null Types array gives
        /// an empty collection.
        /// </summary>
        public ObservableCollection<DLLType> LoadDllClass(Type[] Types, string nameSpace)
        {
            ObservableCollection<DLLType> DllClass = new ObservableCollection<DLLType>();
            if (Types != null)
                foreach (Type t in Types)
                {
                    if (t.Namespace == nameSpace)
                    {
                        // IsPublic is true only for top-level public types, so nested classes are
                        // left out even when they are public.
                        if (t.IsPublic)
                        {

                            DLLType dll = new DLLType();
                            dll.ClassName = t.FullName;
                            // ClassName must be set first, because each loader finds the reflected
                            // type again by comparing its FullName with ClassName.
                            dll.Methods = LoadMethods(dll);
                            dll.Properties = LoadProperties(dll);
                            dll.Constructors = LoadConstructors(dll);
                            DllClass.Add(dll);
                            // The groups are added in the order constructors, properties, methods,
                            // and that is the order they appear under each class.
                            dll.MemberCollections.Add(new MemberCollectionType() { Name =MessageResource.DllFunction_Constructors, MemberCollection = dll.Constructors });
                            dll.MemberCollections.Add(new MemberCollectionType() { Name = MessageResource.DllFunction_Properties, MemberCollection = dll.Properties });
                            dll.MemberCollections.Add(new MemberCollectionType() { Name = MessageResource.DllFunction_Methods, MemberCollection = dll.Methods });
                        }

                    }
                }
            return DllClass;
        }
        #endregion

        #region"Load Dll Properties"
        /// <summary>
        /// Reads the assembly's types again and uses the first type whose FullName matches. It
        /// returns that type's public instance and static properties, inherited ones included, or
        /// an empty collection if no type matches.
        /// </summary>
        ObservableCollection<MethodBase> LoadProperties(DLLType dll)
        {
            ObservableCollection<MethodBase> Properties = new ObservableCollection<MethodBase>();

            Type[] types = this.dll.GetTypes();
            for (int j = 0; j < types.Length; j++)
            {
                Type t = types[j];
                if (t.FullName == dll.ClassName)
                {
                    PropertyInfo[] properties = t.GetProperties();
                    for (int i = 0; i < properties.Length; i++)
                    {
                        PropertyInfo p = properties[i];

                        DLLProperty prop = new DLLProperty();
                        prop.Name = p.Name;
                        prop.CanRead = p.CanRead;
                        prop.CanWrite = p.CanWrite;
                        prop.PropertyDataType = ConversionUtil.GetDataTypeFromSystemDataType(p.PropertyType);
                        // Passing true returns the accessor even when it is non-public. For a
                        // public property with a private getter, GetGetMethod() with no argument
                        // would return null.
                        if (p.CanRead)
                        {
                            prop.IsStatic = p.GetGetMethod(true).IsStatic;
                        }
                        else
                        {
                            prop.IsStatic = p.GetSetMethod(true).IsStatic;
                        }

                        prop.DllClass = dll;
                        Properties.Add(prop);
                    }
                    return Properties;
                }
            }
            return Properties;
        }
        #endregion

        #region"Load Dll Methods "
        /// <summary>
        /// GetMethods without flags returns public instance and static methods, including inherited
        /// ones such as ToString from System.Object.
        /// </summary>
        ObservableCollection<MethodBase> LoadMethods(DLLType dll)
        {
            ObservableCollection<MethodBase> Methods = new ObservableCollection<MethodBase>();

            Type[] types = this.dll.GetTypes();
            for (int j = 0; j < types.Length; j++)
            {
                Type t = types[j];
                if (t.FullName == dll.ClassName)
                {
                    MethodInfo[] methods = t.GetMethods();
                    for (int i = 0; i < methods.Length; i++)
                    {
                        MethodInfo m = methods[i];
                        // Skips property accessors, event add/remove methods and operators, so
                        // properties appear only through LoadProperties.
                        if (!m.IsSpecialName)
                        {
                            DLLMethod mi = new DLLMethod();
                            mi.Name = m.Name;
                            mi.IsStatic = m.IsStatic;

                            mi.MethodReturnType = ConversionUtil.GetDataTypeFromSystemDataType(m.ReturnType);

                            mi.ParameterTypes = GetMetodParams(m);
                            mi.DllClass = dll;
                            Methods.Add(mi);
                        }
                    }
                    return Methods;
                }

            }
            return Methods;
        }
        #endregion

        #region"Load Constructors"
        /// <summary>
        /// GetConstructors without flags returns only public instance constructors, so a static
        /// class gets an empty list. Name holds the full class name, and Signature strips the
        /// namespace.
        /// </summary>
        ObservableCollection<MethodBase> LoadConstructors(DLLType dll)
        {
            ObservableCollection<MethodBase> Constructors = new ObservableCollection<MethodBase>();

            Type[] types = this.dll.GetTypes();
            for (int j = 0; j < types.Length; j++)
            {
                Type t = types[j];
                if (t.FullName == dll.ClassName)
                {
                    ConstructorInfo[] constructors = t.GetConstructors();
                    for (int i = 0; i < constructors.Length; i++)
                    {
                        DLLClass mi = new DLLClass();
                        mi.Name = dll.ClassName;
                        mi.ParameterTypes = GetMetodParams(constructors[i]);
                        mi.IsStatic = constructors[i].IsStatic;
                        mi.DllClass = dll;
                        Constructors.Add(mi);
                    }
                    return Constructors;
                }
            }
            return Constructors;
        }
        #endregion
        #region"Get methods parameter type"
        /// <summary>
        /// Keeps the parameters in declaration order so that CompareParameterTypes can match them
        /// position by position. The ConstructorInfo overload does the same for constructors.
        /// </summary>
        private static ObservableCollection<DataTypeParameterInfo> GetMetodParams(MethodInfo m)
        {
            ObservableCollection<DataTypeParameterInfo> parameterList = new ObservableCollection<DataTypeParameterInfo>();
            var parameterobj = m.GetParameters();
            for (int i = 0; i < parameterobj.Length; i++)
            {
                DotNetDataType dtype = ConversionUtil.GetDataTypeFromSystemDataType(parameterobj[i].ParameterType);
                parameterList.Add(new DataTypeParameterInfo(dtype, parameterobj[i].Name));
            }
            return parameterList;
        }

        private static ObservableCollection<DataTypeParameterInfo> GetMetodParams(ConstructorInfo m)
        {
            ObservableCollection<DataTypeParameterInfo> parameterList = new ObservableCollection<DataTypeParameterInfo>();

            var parameterobj = m.GetParameters();

            for (int i = 0; i < parameterobj.Length; i++)
            {
                DotNetDataType dtype = ConversionUtil.GetDataTypeFromSystemDataType(parameterobj[i].ParameterType);
                parameterList.Add(new DataTypeParameterInfo(dtype, parameterobj[i].Name));
            }            
            return parameterList;
        }

        #endregion

    }

}
