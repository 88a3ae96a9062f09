/*
 * Exposes a name, an editor object and a selection flag as properties whose values live in the
 * property store of PropertyStoreViewModelBase, not in fields of this class. Each accessor builds
 * an expression tree that reads the property through its getter on this instance and passes it to
 * GetFromStore or SetToStore, so a property's get and set address the store by the same
 * expression. Any exception from the store is tagged with this instance and the value involved
 * through ExceptionData.AddInstanceData and then rethrown.
 */
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using System.Linq.Expressions;
using System;

namespace ScanMasterDesigner.Internal
{
    internal class ProjectTypePreferenceViewModel : PropertyStoreViewModelBase
    {
		public ProjectTypePreferenceViewModel()
		{
			
		}

		#region Name

		public string Name
		{
			get
            {
                // Starts at null, so if GetFromStore throws before the assignment, the exception
                // data records null as the result.
                string result = default(string);
                try
                {
                    // Expression.Property accepts the getter's MethodInfo and resolves it to the
                    // Name property; the lookup passes an empty Type array because a getter takes
                    // no parameters.
                    result = base.GetFromStore(
                        Expression.Lambda<Func<string>>(
                            Expression.Property(
                                Expression.Constant(this, typeof(ProjectTypePreferenceViewModel)),
                               typeof(ProjectTypePreferenceViewModel).GetMethod("get_Name", new Type[0]))));
                    return result;
                }
                catch (Exception ex)
                {
                    ExceptionData.AddInstanceData(ex, this, result);
                    // A bare throw keeps the original stack trace after the instance data is
                    // attached.
                    throw;
                }
            }

            set
            {
                try
                {
                    // Keys the write by the getter, not the setter, so it addresses the same store
                    // entry that the get accessor reads.
                    base.SetToStore(
                        Expression.Lambda<Func<string>>(
                            Expression.Property(
                                Expression.Constant(this, typeof(ProjectTypePreferenceViewModel)),
                                typeof(ProjectTypePreferenceViewModel).GetMethod("get_Name", new Type[0]))),
                        value);
                }
                catch (Exception ex)
                {
                    // Records the value that was being written, not what the store holds, with the
                    // exception.
                    ExceptionData.AddInstanceData(ex, this, value);
                    throw;
                }
            }
        }

        #endregion Name
        #region ProjectTypePreferenceEditor

        public IProjectTypePreferenceEditor ProjectTypePreferenceEditor
        {
            get
            {
                // Stays null in the exception data when the store read fails.
                IProjectTypePreferenceEditor result = default(IProjectTypePreferenceEditor);
                try
                {
                    result = base.GetFromStore(
                        Expression.Lambda<Func<IProjectTypePreferenceEditor>>(
                            Expression.Property(
                                Expression.Constant(this, typeof(ProjectTypePreferenceViewModel)),
                                typeof(ProjectTypePreferenceViewModel).GetMethod("get_ProjectTypePreferenceEditor", new Type[0]))));
                    return result;
                }
                catch (Exception ex)
                {
                    ExceptionData.AddInstanceData(ex, this, result);
                    throw;
                }
            }

            set
            {
                try
                {
                    // Uses the same getter-based key as the get accessor above; a null value is
                    // passed to the store as is.
                    base.SetToStore(
                        Expression.Lambda<Func<IProjectTypePreferenceEditor>>(
                            Expression.Property(
                                Expression.Constant(this, typeof(ProjectTypePreferenceViewModel)),
                                typeof(ProjectTypePreferenceViewModel).GetMethod("get_ProjectTypePreferenceEditor", new Type[0]))),
                        value);
                }
                catch (Exception ex)
                {
                    ExceptionData.AddInstanceData(ex, this, value);
                    throw;
                }
            }
        }
        #endregion ProjectTypePreferenceEditor
        #region IsSelected

        public bool IsSelected
        {
            get
            {
                // Defaults to false, so a failed read is logged with result false, which looks the
                // same as a stored false.
                bool result = default(bool);
                try
                {
                    result = base.GetFromStore(
                        Expression.Lambda<Func<bool>>(
                            Expression.Property(
                                Expression.Constant(this, typeof(ProjectTypePreferenceViewModel)),
                                typeof(ProjectTypePreferenceViewModel).GetMethod("get_IsSelected", new Type[0]))));
                    return result;
                }
                catch (Exception ex)
                {
                    ExceptionData.AddInstanceData(ex, this, result);
                    throw;
                }
            }

            set
            {
                try
                {
                    base.SetToStore(
                        Expression.Lambda<Func<bool>>(
                            Expression.Property(
                                Expression.Constant(this, typeof(ProjectTypePreferenceViewModel)),
                                typeof(ProjectTypePreferenceViewModel).GetMethod("get_IsSelected", new Type[0]))),
                        value);
                }
                catch (Exception ex)
                {
                    // Attaches the attempted true or false before rethrowing.
                    ExceptionData.AddInstanceData(ex, this, value);
                    throw;
                }
            }
        }
        #endregion IsSelected
    }
}
