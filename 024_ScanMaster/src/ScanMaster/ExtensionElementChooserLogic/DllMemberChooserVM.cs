/*
 * Backs a chooser in which constructors, methods and properties are picked from the types of one
 * DLL for a DLL automation setup. SelectData loads the DLL at the given reference and fills
 * NamespaceList from the reader. It then restores each member's IsSelected flag from the setup's
 * DllManipulationObject through SetSelectedMembers. SelectAll and UnselectAll, which are also
 * reachable through their commands, change those flags across the whole tree.
 * SelectedNamespaceDetails turns the flags back into a new tree of ClassNamespace, DllClass and
 * member objects. NamespaceList is the shared state that every later call enumerates, so
 * SelectData must have returned true first.
 */
using A;
namespace ScanMaster.ExtensionElementChooserLogic
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using DLLReader;
    using ScanMaster.Data.Automation.DllAutomation;
    using ScanMasterDesigner.Framework.Extensions;
    using ScanMasterDesigner.Framework.Wpf;

    internal class DllMemberChooserVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Supplies the saved selection state that SetSelectedMembers reads, and the initial Title.
        /// This class only reads it and never assigns to it after construction.
        /// </summary>
        private DllAutomationEditorVM setup;
        /// <summary>
        /// Created once per instance. Load must succeed on it before GetNamespaces is called, and
        /// SelectData keeps that order.
        /// </summary>
        private DllLibraryReader dllReader;
        /// <summary>
        /// The DLL reference handed to Load and used for DllName. When it is null, SelectData
        /// returns false without loading anything.
        /// </summary>
        private string reference;
        /// <summary>
        /// A plain backing field, not kept in the property store like Title and NamespaceList.
        /// </summary>
        private string dllName;

        public DllMemberChooserVM(string reference, DllAutomationEditorVM setup)
        {
            // setup must be non-null, because its Name is read at once to seed Title. The DLL is
            // not loaded here; loading waits until SelectData is called.
            this.dllReader = new DllLibraryReader();
            this.setup = setup;
            this.Title = setup.Name;
            this.reference = reference;
        }

        public string DllName
        {
            get
            {
                try
                {
                    return this.dllName;
                }
                catch (Exception e)
                {
                    QPK.A(e, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    this.dllName = value;
                }
                catch (Exception e)
                {
                    QPK.D(e, this, value);
                    throw;
                }
            }
        }

        public string Title
        {
            get
            {
                try
                {
                    // Title is store-backed and is first set from setup.Name in the constructor.
                    var expression = ((Expression<Func<string>>)(() => this.Title));
                    return base.GetFromStore<string>(expression);
                }
                catch (Exception e)
                {
                    QPK.A(e, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    var expression = ((Expression<Func<string>>)(() => this.Title));
                    base.SetToStore<string>(expression, value);
                }
                catch (Exception e)
                {
                    QPK.D(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The root of the chooser's tree, replaced as a whole each time SelectData succeeds.
        /// SelectAll, UnselectAll and SelectedNamespaceDetails enumerate it without a null check.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ClassNamespaceVM> NamespaceList
        {
            get
            {
                try
                {
                    var expression = ((Expression<Func<System.Collections.ObjectModel
                        .ObservableCollection<ClassNamespaceVM>>>)(() => this.NamespaceList));
                    return base.GetFromStore<System.Collections.ObjectModel.ObservableCollection<ClassNamespaceVM>>(expression);
                }
                catch (Exception e)
                {
                    QPK.A(e, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    var expression = ((Expression<Func<System.Collections.ObjectModel
                        .ObservableCollection<ClassNamespaceVM>>>)(() => this.NamespaceList));
                    base.SetToStore<System.Collections.ObjectModel
                        .ObservableCollection<ClassNamespaceVM>>(expression, value);
                }
                catch (Exception e)
                {
                    QPK.D(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Each read of this property builds a new DelegateCommand bound to OnSelectAll, so two
        /// reads return two distinct command objects.
        /// </summary>
        public DelegateCommand SelectAllCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(this.OnSelectAll);
                }
                catch (Exception e)
                {
                    QPK.A(e, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns true only when the reference is non-null, the reader loads it and the resulting
        /// namespace list is non-null; every other path falls through to the false return. An empty
        /// namespace list still returns true, with nothing to restore.
        /// </summary>
        public bool SelectData()
        {
            // These locals are declared before the try so that the catch can pass their last
            // values along with the exception.
            System.Collections.Generic.IEnumerator<ClassNamespaceVM> enumerator0 = null;
            ClassNamespaceVM namespaceItem = null;
            System.Collections.Generic.IEnumerator<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel> enumerator1 = null;
            ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel classItem = null;
            try
            {
                if (this.reference != null)
                {
                    // A failed load leaves DllName and NamespaceList exactly as they were before
                    // the call.
                    if (this.dllReader.Load(this.reference))
                    {
                        // For example, a reference of lib/Tools.Core.dll gives DllName Tools.Core,
                        // because only the last extension is removed.
                        this.DllName = System.IO.Path.GetFileNameWithoutExtension(this.reference);
                        this.NamespaceList = this.dllReader.GetNamespaces();
                        // This reads back through the store getter, so the check sees the value
                        // that was just stored from GetNamespaces.
                        if (this.NamespaceList != null)
                        {
                            enumerator0 = this.NamespaceList.GetEnumerator();
                            try
                            {
                                while (enumerator0.MoveNext())
                                {
                                    namespaceItem = enumerator0.Current;
                                    // Every namespace's ClassList must be non-null here, since its
                                    // enumerator is taken directly.
                                    enumerator1 = namespaceItem.ClassList.GetEnumerator();
                                    try
                                    {
                                        while (enumerator1.MoveNext())
                                        {
                                            classItem = enumerator1.Current;
                                            // Each call touches only this class's members, so the
                                            // order of classes does not change the outcome.
                                            this.SetSelectedMembers(classItem, namespaceItem);
                                        }
                                    }
                                    finally
                                    {
                                        // The manual enumerator with try/finally behaves like a
                                        // foreach: the inner enumerator is disposed even when
                                        // SetSelectedMembers throws.
                                        if (enumerator1 != null)
                                        {
                                            enumerator1.Dispose();
                                        }
                                    }
                                }

                                // Reached once every class of every namespace has been processed,
                                // including when there are no classes at all.
                                return true;
                            }
                            finally
                            {
                                if (enumerator0 != null)
                                {
                                    enumerator0.Dispose();
                                }
                            }
                        }
                    }
                }

                // 0 != 0 is the constant false, so this is the shared false result for a null
                // reference, a failed load or a null list.
                return 0 != 0;
            }
            catch (Exception e)
            {
                // The catch passes the enumerators and current items to QPK.C, then rethrows the
                // original exception.
                QPK.C(
                    e,
                    this,
                    enumerator0,
                    namespaceItem,
                    enumerator1,
                    classItem);
                throw;
            }
        }

        /// <summary>
        /// Restores one class's flags from the saved setup in two lookups. It finds the first saved
        /// namespace whose Name equals namespaceItem.Name, then the first saved class in it with
        /// the same ClassName, both by string equality. When either lookup fails, the class's flags
        /// are left untouched, so members of a class absent from the setup keep whatever IsSelected
        /// they already had.
        /// </summary>
        private void SetSelectedMembers(ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel classItem, ClassNamespaceVM namespaceItem)
        {
            ScanMaster.Data.Automation.DllAutomation.ClassNamespace matchingNamespace = null;
            ScanMaster.Data.Automation.DllAutomation.DllClass matchingClass = null;
            System.Collections.Generic.IEnumerator<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel> enumerator0 = null;
            ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel constructorItem = null;
            ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel methodItem = null;
            ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel propertyItem = null;
            try
            {
                // If the saved setup holds two namespaces with the same name, only the first one
                // is consulted. DllManipulationObject and its NamespaceList must be non-null.
                matchingNamespace = this.setup.DllManipulationObject.NamespaceList.Where(
                                                                         item => item.Name == namespaceItem.Name)
                                                                     .FirstOrDefault();
                if (matchingNamespace != null)
                {
                    // Likewise, only the first saved class with a matching ClassName is used.
                    matchingClass = matchingNamespace.ClassList.Where(item => item.ClassName == classItem.ClassName).FirstOrDefault();
                    if (matchingClass != null)
                    {
                        // enumerator0 is reused for constructors, then methods, then properties.
                        // Each loop's finally disposes it before the next reassignment.
                        enumerator0 = classItem.Constructors.GetEnumerator();
                        try
                        {
                            while (enumerator0.MoveNext())
                            {
                                constructorItem = enumerator0.Current;
                                // Each flag is assigned a value, not only set to true, so a member
                                // with no saved match becomes unselected. For example, if the
                                // saved members hold only constructor A, view constructors A and B
                                // end as true and false. OfType keeps only saved constructors, so
                                // a saved method never selects a constructor.
                                constructorItem.IsSelected = matchingClass.SelectedMembers.OfType<ClassConstructor>()
                                   .Any(
                                     item => constructorItem.EqualMember(item));
                            }
                        }
                        finally
                        {
                            if (enumerator0 != null)
                            {
                                enumerator0.Dispose();
                            }
                        }

                        enumerator0 = classItem.Methods.GetEnumerator();
                        try
                        {
                            while (enumerator0.MoveNext())
                            {
                                methodItem = enumerator0.Current;
                                // Methods follow the same rule: they are compared only against
                                // saved ClassMethod entries, each through EqualMember.
                                methodItem.IsSelected = matchingClass.SelectedMembers.OfType<ClassMethod>().Any(
                                                                 item => methodItem.EqualMember(item));
                            }
                        }
                        finally
                        {
                            if (enumerator0 != null)
                            {
                                enumerator0.Dispose();
                            }
                        }

                        enumerator0 = classItem.Properties.GetEnumerator();
                        try
                        {
                            while (enumerator0.MoveNext())
                            {
                                propertyItem = enumerator0.Current;
                                // Properties are compared only against saved ClassProperty
                                // entries; this is the last of the three passes.
                                propertyItem.IsSelected = matchingClass.SelectedMembers.OfType<ClassProperty>()
                                   .Any(
                                     item => propertyItem.EqualMember(item));
                            }
                        }
                        finally
                        {
                            if (enumerator0 != null)
                            {
                                enumerator0.Dispose();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                QPK.H(
                    e,
                    this,
                    classItem,
                    namespaceItem,
                    null,
                    matchingNamespace,
                    matchingClass,
                    enumerator0,
                    constructorItem,
                    methodItem,
                    propertyItem);
                throw;
            }
        }

        /// <summary>
        /// Sets IsSelected across every class in NamespaceList. All constructors are selected, but
        /// methods and properties only when their return or data type differs from
        /// default(DotNetDataType). Members that fail that test are not cleared, so they keep their
        /// previous flag. NamespaceList must be non-null.
        /// </summary>
        public void SelectAll()
        {
            System.Collections.Generic.IEnumerator<ClassNamespaceVM> enumerator0 = null;
            System.Collections.Generic.IEnumerator<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel> enumerator1 = null;
            ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel classItem = null;
            System.Collections.Generic.IEnumerator<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel> enumerator2 = null;
            ScanMaster.Controls.ThreeDTab.Automation.ViewModel.MethodViewModel method = null;
            ScanMaster.Controls.ThreeDTab.Automation.ViewModel.PropertyViewModel property = null;
            try
            {
                // Throws at once if NamespaceList is still null, that is, before SelectData has
                // succeeded.
                enumerator0 = this.NamespaceList.GetEnumerator();
                try
                {
                    while (enumerator0.MoveNext())
                    {
                        enumerator1 = enumerator0.Current.ClassList.GetEnumerator();
                        try
                        {
                            while (enumerator1.MoveNext())
                            {
                                classItem = enumerator1.Current;
                                // The as cast yields null for a constructor that is not an ConstructorViewModel, so
                                // such an item causes a NullReferenceException.
                                classItem.Constructors.ForEach(constructor => (constructor as ConstructorViewModel).IsSelected = 0 == 0);
                                enumerator2 = classItem.Methods.GetEnumerator();
                                try
                                {
                                    while (enumerator2.MoveNext())
                                    {
                                        // The hard cast assumes every method item is an ScanMaster.Controls.ThreeDTab.Automation.ViewModel.MethodViewModel; any
                                        // other ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel throws InvalidCastException.
                                        method = (ScanMaster.Controls.ThreeDTab.Automation.ViewModel.MethodViewModel)enumerator2.Current;
                                        // For example, a method whose MethodReturnType equals
                                        // default(DotNetDataType) is skipped and stays unselected
                                        // if it was unselected before. So after SelectAll, not
                                        // every method is necessarily selected.
                                        if (method.MethodReturnType != default(DotNetDataType))
                                        {
                                            method.IsSelected = 0 == 0;
                                        }
                                    }
                                }
                                finally
                                {
                                    if (enumerator2 != null)
                                    {
                                        enumerator2.Dispose();
                                    }
                                }

                                enumerator2 = classItem.Properties.GetEnumerator();
                                try
                                {
                                    while (enumerator2.MoveNext())
                                    {
                                        // Properties must be PropertyViewModel instances, or the
                                        // cast throws InvalidCastException before the data type
                                        // test runs.
                                        property = (ScanMaster.Controls.ThreeDTab.Automation.ViewModel.PropertyViewModel)enumerator2.Current;
                                        // The same default-value test as for methods, applied to
                                        // PropertyDataType.
                                        if (property.PropertyDataType != default(DotNetDataType))
                                        {
                                            property.IsSelected = 0 == 0;
                                        }
                                    }
                                }
                                finally
                                {
                                    if (enumerator2 != null)
                                    {
                                        enumerator2.Dispose();
                                    }
                                }
                            }
                        }
                        finally
                        {
                            if (enumerator1 != null)
                            {
                                enumerator1.Dispose();
                            }
                        }
                    }
                }
                finally
                {
                    if (enumerator0 != null)
                    {
                        enumerator0.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                // The catch passes the loop state to QPK.D, then rethrows the original exception.
                QPK.D(
                    e,
                    this,
                    enumerator0,
                    enumerator1,
                    classItem,
                    enumerator2,
                    method,
                    property);
                throw;
            }
        }

        /// <summary>
        /// Like SelectAllCommand, this returns a new command wrapping OnUnselectAll on every read.
        /// </summary>
        public DelegateCommand UnselectAllCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(this.OnUnselectAll);
                }
                catch (Exception e)
                {
                    QPK.A(e, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Clears IsSelected on every constructor, method and property of every class, with no type
        /// test. Because of that, a SelectAll after UnselectAll re-selects only the members that
        /// pass SelectAll's default-type tests. Each member must be the view-model subtype named in
        /// its cast. Otherwise the cast throws InvalidCastException, and the members cleared before
        /// it stay cleared.
        /// </summary>
        public void UnselectAll()
        {
            System.Collections.Generic.IEnumerator<ClassNamespaceVM> enumerator0 = null;
            System.Collections.Generic.IEnumerator<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel> enumerator1 = null;
            ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel classItem = null;
            System.Collections.Generic.IEnumerator<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel> enumerator2 = null;
            try
            {
                enumerator0 = this.NamespaceList.GetEnumerator();
                try
                {
                    while (enumerator0.MoveNext())
                    {
                        enumerator1 = enumerator0.Current.ClassList.GetEnumerator();
                        try
                        {
                            while (enumerator1.MoveNext())
                            {
                                classItem = enumerator1.Current;
                                // Within each class, constructors are cleared first, then methods,
                                // then properties.
                                enumerator2 = classItem.Constructors.GetEnumerator();
                                try
                                {
                                    while (enumerator2.MoveNext()) ((ConstructorViewModel)enumerator2.Current).IsSelected = 0 != 0;
                                }
                                finally
                                {
                                    if (enumerator2 != null)
                                    {
                                        enumerator2.Dispose();
                                    }
                                }

                                enumerator2 = classItem.Methods.GetEnumerator();
                                try
                                {
                                    while (enumerator2.MoveNext()) ((ScanMaster.Controls.ThreeDTab.Automation.ViewModel.MethodViewModel)enumerator2.Current).IsSelected = 0 != 0;
                                }
                                finally
                                {
                                    if (enumerator2 != null)
                                    {
                                        enumerator2.Dispose();
                                    }
                                }

                                enumerator2 = classItem.Properties.GetEnumerator();
                                try
                                {
                                    while (enumerator2.MoveNext()) ((ScanMaster.Controls.ThreeDTab.Automation.ViewModel.PropertyViewModel)enumerator2.Current).IsSelected = 0 != 0;
                                }
                                finally
                                {
                                    if (enumerator2 != null)
                                    {
                                        enumerator2.Dispose();
                                    }
                                }
                            }
                        }
                        finally
                        {
                            if (enumerator1 != null)
                            {
                                enumerator1.Dispose();
                            }
                        }
                    }
                }
                finally
                {
                    if (enumerator0 != null)
                    {
                        enumerator0.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                // The catch passes the enumerators and the current class to QPK.C, then rethrows
                // the original exception.
                QPK.C(
                    e,
                    this,
                    enumerator0,
                    enumerator1,
                    classItem,
                    enumerator2);
                throw;
            }
        }

        /// <summary>
        /// Converts the current flags into a new data-model tree without changing NamespaceList or
        /// the setup. Every namespace yields a ClassNamespace with the same Name, even one with no
        /// selected classes; its ClassList is then empty. A class is included only when at least
        /// one of its members is selected. Its SelectedMembers lists selected methods first, then
        /// constructors, then properties, each created by CreateMemberObject.
        /// </summary>
        public ObservableCollection<ScanMaster.Data.Automation.DllAutomation.ClassNamespace>
                SelectedNamespaceDetails()
        {
            // These locals are declared before the try so that the catch can report how far the
            // conversion got.
            var result = default(System.Collections.ObjectModel.ObservableCollection<ScanMaster.Data.Automation
                .DllAutomation.ClassNamespace>);
            var enumerator0 = default(System.Collections.Generic.IEnumerator<ClassNamespaceVM>);
            var namespaceElement = default(ClassNamespaceVM);
            ScanMaster.Data.Automation.DllAutomation.ClassNamespace classNamespace = null;
            System.Collections.Generic.IEnumerator<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel> enumerator1 = null;
            ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel classItem = null;
            ScanMaster.Data.Automation.DllAutomation.DllClass dllClass = null;
            System.Collections.Generic.IEnumerator<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassMemberViewModel> enumerator2 = null;
            ScanMaster.Controls.ThreeDTab.Automation.ViewModel.MethodViewModel method = null;
            ConstructorViewModel constructor = null;
            ScanMaster.Controls.ThreeDTab.Automation.ViewModel.PropertyViewModel property = null;
            try
            {
                // A fresh collection is built on every call, so repeated calls never share or
                // append to an earlier result.
                result = new System.Collections.ObjectModel.ObservableCollection<ScanMaster.Data.Automation
                   .DllAutomation.ClassNamespace>();
                enumerator0 = this.NamespaceList.GetEnumerator();
                try
                {
                    while (enumerator0.MoveNext())
                    {
                        namespaceElement = enumerator0.Current;
                        // Created before its classes are examined and added to the result after
                        // them, even when no class qualified.
                        classNamespace = new ScanMaster.Data.Automation.DllAutomation.ClassNamespace();
                        classNamespace.Name = namespaceElement.Name;
                        enumerator1 = namespaceElement.ClassList.GetEnumerator();
                        try
                        {
                            while (enumerator1.MoveNext())
                            {
                                classItem = enumerator1.Current;
                                // The nested tests amount to: skip the class when no method, no
                                // constructor and no property is selected. For example, a class
                                // with two methods, one of them selected, passes the first test
                                // and is kept without checking the other member kinds.
                                if (!classItem.Methods.Any(member => member.IsSelected))
                                {
                                    if (!classItem.Constructors.Any(member => member.IsSelected))
                                    {
                                        if (!classItem.Properties.Any(member => member.IsSelected)) continue;
                                    }
                                }

                                // For example, with method M1 selected and M2 not, no
                                // constructors, and property P selected, SelectedMembers ends with
                                // two entries: M1's object, then P's.
                                dllClass = new ScanMaster.Data.Automation.DllAutomation.DllClass();
                                dllClass.ClassName = classItem.ClassName;
                                enumerator2 = classItem.Methods.GetEnumerator();
                                try
                                {
                                    while (enumerator2.MoveNext())
                                    {
                                        // Unlike the selection test above, which reads IsSelected
                                        // on the base type, this cast requires every method to be
                                        // a MethodViewModel.
                                        method = (ScanMaster.Controls.ThreeDTab.Automation.ViewModel.MethodViewModel)enumerator2.Current;
                                        if (method.IsSelected)
                                        {
                                            dllClass.SelectedMembers.Add(method.CreateMemberObject());
                                        }
                                    }
                                }
                                finally
                                {
                                    if (enumerator2 != null)
                                    {
                                        enumerator2.Dispose();
                                    }
                                }

                                enumerator2 = classItem.Constructors.GetEnumerator();
                                try
                                {
                                    while (enumerator2.MoveNext())
                                    {
                                        // Constructors must be ConstructorViewModel instances to
                                        // reach CreateMemberObject.
                                        constructor = (ConstructorViewModel)enumerator2.Current;
                                        if (constructor.IsSelected)
                                        {
                                            dllClass.SelectedMembers.Add(constructor.CreateMemberObject());
                                        }
                                    }
                                }
                                finally
                                {
                                    if (enumerator2 != null)
                                    {
                                        enumerator2.Dispose();
                                    }
                                }

                                enumerator2 = classItem.Properties.GetEnumerator();
                                try
                                {
                                    while (enumerator2.MoveNext())
                                    {
                                        property = (ScanMaster.Controls.ThreeDTab.Automation.ViewModel.PropertyViewModel)enumerator2.Current;
                                        if (property.IsSelected)
                                        {
                                            dllClass.SelectedMembers.Add(property.CreateMemberObject());
                                        }
                                    }
                                }
                                finally
                                {
                                    if (enumerator2 != null)
                                    {
                                        enumerator2.Dispose();
                                    }
                                }

                                // The class is added only after all three passes, so its member
                                // list is complete when it enters the namespace.
                                classNamespace.ClassList.Add(dllClass);
                            }
                        }
                        finally
                        {
                            if (enumerator1 != null)
                            {
                                enumerator1.Dispose();
                            }
                        }

                        // The namespace is added whatever its class count, including zero.
                        result.Add(classNamespace);
                    }
                }
                finally
                {
                    if (enumerator0 != null)
                    {
                        enumerator0.Dispose();
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                // Here the locals are passed as an object array, then the original exception is
                // rethrown.
                QPK.A(e,
                      new object[]
                      {
                          this,
                          result,
                          enumerator0,
                          namespaceElement,
                          classNamespace,
                          enumerator1,
                          classItem,
                          dllClass,
                          enumerator2,
                          method,
                          constructor,
                          property
                      });
                throw;
            }
        }

        /// <summary>
        /// Target of SelectAllCommand. It only forwards to SelectAll and rethrows any exception
        /// after the catch.
        /// </summary>
        private void OnSelectAll()
        {
            try
            {
                this.SelectAll();
            }
            catch (Exception e)
            {
                QPK.A(e, this);
                throw;
            }
        }

        /// <summary>
        /// Target of UnselectAllCommand. It only forwards to UnselectAll and rethrows any exception
        /// after the catch.
        /// </summary>
        private void OnUnselectAll()
        {
            try
            {
                this.UnselectAll();
            }
            catch (Exception e)
            {
                QPK.A(e, this);
                throw;
            }
        }
    }
}
