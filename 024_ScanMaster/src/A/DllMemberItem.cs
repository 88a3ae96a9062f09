/*
 * Abstract base for the selectable member items of a loaded class. Subclasses supply the icon, the
 * signature text, matching against a stored ClassMember and creation of a new one. This class
 * holds the name, the static flag and a selection flag kept in the property store.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using ScanMasterDesigner.Framework.Wpf;
using ScanMaster.Data.Automation.DllAutomation;

namespace A
{
  internal abstract class DllMemberItem : PropertyStoreViewModelBase
  {
    private string name;
    private bool isStatic;

    public abstract Uri ImageUri { get; }

    public abstract string Signature { get; }

    public abstract bool Matches(ClassMember member);

    public abstract ClassMember CreateClassMember();

    public string Name
    {
      get => this.name;
      set => this.name = value;
    }

    public virtual bool IsSelected
    {
      get => this.GetFromStore<bool>((Expression<Func<bool>>) (() => this.IsSelected));
      set
      {
        this.SetToStore<bool>((Expression<Func<bool>>) (() => this.IsSelected), value);
      }
    }

    public bool IsStatic
    {
      get => this.isStatic;
      set => this.isStatic = value;
    }

    /// <summary>
    /// Comparison is positional: lists of different length never match, two empty lists match, and
    /// the first differing pair ends the check with false.
    /// </summary>
    protected static bool ParametersMatch(
      ObservableCollection<DllParameterItem> parameters,
      ObservableCollection<MemberParameterInfo> parameterInfos)
    {
      if (parameters.Count == parameterInfos.Count)
      {
        for (int index = 0; index < parameters.Count; ++index)
        {
          if (!parameters[index].Matches(parameterInfos[index]))
            return false;
        }
      }
      else
        return false;
      return true;
    }
  }
}
