/*
 * Holds one namespace of a loaded DLL for the member chooser: its name and the classes it
 * contains. These values live in the base class's property store rather than in fields. Each
 * getter and setter builds an expression tree that names the property itself and passes it to
 * GetFromStore or SetToStore, so that property is the store key. DllMemberChooserVM reads Name to
 * match saved namespaces, and it walks ClassList to restore, set, clear and collect member
 * selections.
 */
using A;
namespace ScanMaster.ExtensionElementChooserLogic
{
    using System;
    using System.Linq.Expressions;
    using DLLReader;
    using ScanMaster;
    using ScanMaster.Data.Automation.DllAutomation;
    using ScanMasterDesigner.Framework.Wpf;

    internal class ClassNamespaceVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Sets nothing, so Name, SelectedClassList and ClassList get their values only through
        /// their setters.
        /// </summary>
        public ClassNamespaceVM()
        {
        }

        public string Name
        {
            get
            {
                try
                {
                    // The lambda names Name itself, but it is only turned into an expression tree
                    // and given to the store. It is never invoked here, so reading Name does not
                    // recurse into this getter.
                    var expression = ((Expression<Func<string>>)(() => this.Name));
                    return base.GetFromStore<string>(expression);
                }
                catch (Exception e)
                {
                    // The exception and this instance are passed to QPK.A. Then throw; rethrows
                    // the same exception with its original stack trace, so callers still see the
                    // failure from the store.
                    QPK.A(e, this);
                    throw;
                }
            }

            set
            {
                try
                {
                    var expression = ((Expression<Func<string>>)(() => this.Name));
                    base.SetToStore<string>(expression, value);
                }
                catch (Exception e)
                {
                    // The setter's catch also passes the value being assigned, then rethrows the
                    // original exception unchanged.
                    QPK.D(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// An observable collection of class view models, stored under the key built from this
        /// property's own expression, separate from ClassList.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel> SelectedClassList
        {
            get
            {
                try
                {
                    var expression = ((Expression<Func<System.Collections.ObjectModel.ObservableCollection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel>>>)(()
                                                                                                                 => this
                                                                                                                    .SelectedClassList));
                    return base.GetFromStore<System.Collections.ObjectModel.ObservableCollection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel>>(expression);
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
                    var expression = ((Expression<Func<System.Collections.ObjectModel.ObservableCollection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel>>>)(()
                                                                                                                 => this
                                                                                                                    .SelectedClassList));
                    base.SetToStore<System.Collections.ObjectModel
                        .ObservableCollection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel>>(expression, value);
                }
                catch (Exception e)
                {
                    QPK.D(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Holds the classes of this namespace. DllMemberChooserVM enumerates it with no null check
        /// when restoring, setting, clearing and collecting selections, so it must be set before
        /// those run. Because it is a plain Collection, adding or removing classes here raises no
        /// collection change events.
        /// </summary>
        public System.Collections.ObjectModel.Collection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel> ClassList
        {
            get
            {
                try
                {
                    var expression = ((Expression<Func<System.Collections.ObjectModel.Collection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel>>>)(()
                                                                                                          => this
                                                                                                             .ClassList));
                    return base.GetFromStore<System.Collections.ObjectModel.Collection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel>>(expression);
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
                    var expression = ((Expression<Func<System.Collections.ObjectModel.Collection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel>>>)(()
                                                                                                          => this
                                                                                                             .ClassList));
                    base.SetToStore<System.Collections.ObjectModel
                        .Collection<ScanMaster.Controls.ThreeDTab.Automation.ViewModel.ClassViewModel>>(expression, value);
                }
                catch (Exception e)
                {
                    QPK.D(e, this, value);
                    throw;
                }
            }
        }
    }
}
