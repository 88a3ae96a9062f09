namespace A
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;
    using DLLReader;
    using ScanMaster.Controls.ThreeDTab.Automation.ViewModel;
    using ScanMaster.ExtensionElementChooserLogic;
    using ScanMasterDesigner.Framework.Extensions;

    /// <summary>
    /// Reads a library for the DLL editor's namespace chooser (DllMemberChooserVM): A(path) loads it, A() lists
    /// its namespaces with their public classes and each class's public constructors, properties
    /// and methods.
    /// </summary>
    internal class DllLibraryReader
    {
        private Assembly assembly;

        /// <summary>
        /// Loads the library; a file that cannot be loaded is reported and gives false.
        /// </summary>
        public bool Load(string path)
        {
            try
            {
                assembly = Assembly.LoadFrom(path);
                return assembly != null;
            }
            catch (Exception ex) when (ex is BadImageFormatException || ex is System.IO.IOException || ex is ArgumentException)
            {
                MessageBoxUtil.ShowError(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The loaded library's namespaces that hold public classes, in name order.
        /// </summary>
        public ObservableCollection<ClassNamespaceVM> GetNamespaces()
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                MessageBoxUtil.ShowError(ex.Message);
                return null;
            }
            ObservableCollection<ClassNamespaceVM> namespaces = new ObservableCollection<ClassNamespaceVM>();
            foreach (IGrouping<string, Type> group in types.Where(type => type.IsClass && type.IsPublic).GroupBy(type => type.Namespace ?? string.Empty).OrderBy(group => group.Key))
            {
                ClassNamespaceVM namespaceItem = new ClassNamespaceVM { Name = group.Key, ClassList = new Collection<ClassViewModel>() };
                foreach (Type type in group.OrderBy(type => type.Name))
                {
                    namespaceItem.ClassList.Add(CreateClass(type));
                }
                namespaces.Add(namespaceItem);
            }
            return namespaces;
        }

        private static ClassViewModel CreateClass(Type type)
        {
            ClassViewModel classItem = new ClassViewModel { ClassName = type.FullName };
            foreach (ConstructorInfo constructor in type.GetConstructors())
            {
                ConstructorViewModel item = new ConstructorViewModel { Name = type.FullName, IsStatic = constructor.IsStatic };
                AddParameters(item.ParameterTypes, constructor.GetParameters());
                classItem.Constructors.Add(item);
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
            {
                MethodInfo accessor = property.GetGetMethod() ?? property.GetSetMethod();
                classItem.Properties.Add(new PropertyViewModel
                {
                    Name = property.Name,
                    IsStatic = accessor != null && accessor.IsStatic,
                    CanRead = property.CanRead,
                    CanWrite = property.CanWrite,
                    PropertyDataType = ConversionUtil.TypeConvert(property.PropertyType),
                    DllClass = classItem
                });
            }
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly).Where(method => !method.IsSpecialName))
            {
                MethodViewModel item = new MethodViewModel { Name = method.Name, IsStatic = method.IsStatic, MethodReturnType = ConversionUtil.TypeConvert(method.ReturnType), DllClass = classItem };
                AddParameters(item.ParameterTypes, method.GetParameters());
                classItem.Methods.Add(item);
            }
            classItem.MemberCollections.Add(new MemberCollectionViewModel { Name = "Constructors", MemberCollection = classItem.Constructors });
            classItem.MemberCollections.Add(new MemberCollectionViewModel { Name = "Properties", MemberCollection = classItem.Properties });
            classItem.MemberCollections.Add(new MemberCollectionViewModel { Name = "Methods", MemberCollection = classItem.Methods });
            return classItem;
        }

        private static void AddParameters(Collection<ParameterDataTypeViewModel> parameters, ParameterInfo[] infos)
        {
            foreach (ParameterInfo info in infos)
            {
                parameters.Add(new ParameterDataTypeViewModel { ParameterName = info.Name, ParameterDataType = ConversionUtil.TypeConvert(info.ParameterType) });
            }
        }
    }
}
