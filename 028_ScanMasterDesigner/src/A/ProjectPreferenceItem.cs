/*
 * View-model item holding a name, a project-type preference editor and a selection flag, each kept
 * in the property store inherited from PropertyStoreViewModelBase rather than in fields. Every
 * accessor wraps its store call in a try block. The block hands any exception to CBL along with
 * this instance, and with the incoming value for setters, then rethrows it so callers still see
 * the original failure.
 */
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using System;

namespace A
{
    #region Class ProjectPreferenceItem
    internal class ProjectPreferenceItem : PropertyStoreViewModelBase
    {
        #region Properties
        #region Name
        
        public String Name
        {
            get { try { return GetFromStore<String>(()=>Name); } catch (Exception ___ex) { CBL.A(___ex, this); throw; } }
            set { try { SetToStore<String>(()=>Name, value); } catch (Exception ___ex) { CBL.D(___ex, this, value); throw; } }
        }

        #endregion

        #region ProjectTypePreferenceEditor

        public IProjectTypePreferenceEditor ProjectTypePreferenceEditor
        {
            get { try { return GetFromStore<IProjectTypePreferenceEditor>(()=>ProjectTypePreferenceEditor); } catch (Exception ___ex) { CBL.A(___ex, this); throw; } }
            set { try { var ___rt = SetToStore<IProjectTypePreferenceEditor>(()=>ProjectTypePreferenceEditor, value); } catch (Exception ___ex) { CBL.D(___ex, this, value); throw; } }
        }

        #endregion

        #region IsSelected
        public Boolean IsSelected
        {
            get { try { return GetFromStore<Boolean>(()=>IsSelected); } catch (Exception ___ex) { CBL.A(___ex, this); throw; } }
            set { try { var ___rt = SetToStore<Boolean>(()=>IsSelected, value); } catch (Exception ___ex) { CBL.D(___ex, this, value); throw; } }
        }
        #endregion
        #endregion
    }
    #endregion
}
