/*
 * Represents one constructor of a loaded class as a selectable item. It formats a display
 * signature from its parameter list, compares itself with a stored ClassConstructor by name and
 * positional parameters, and builds a new ClassConstructor from its own data. Changing its
 * selection also touches every method and property of the owning DllClass. Once no constructor is
 * selected, the non-static ones among them are deselected.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using DLLReader;
using ScanMasterDesigner.Framework.Extensions;
using ScanMaster.Data.Automation.DllAutomation;

namespace A
{
  internal class DllConstructorItem : DllMemberItem
  {
    /// <summary>
    /// Scratch buffer that is rebuilt from empty on each Signature read, so it keeps no state
    /// between reads.
    /// </summary>
    private string signatureText;
    public DllConstructorItem()
    {
      this.signatureText = string.Empty;
      this.ParameterTypes = new ObservableCollection<DllParameterItem>();
    }

    public ObservableCollection<DllParameterItem> ParameterTypes { get; set; }

    public SJK DllClass { get; set; }

    /// <summary>
    /// Computed on every read, so it always reflects the current ParameterTypes and Name.
    /// </summary>
    public override string Signature => this.BuildSignature();

    public override Uri ImageUri => (Uri) null;

    public override bool IsSelected
    {
      get => this.GetFromStore<bool>((Expression<Func<bool>>) (() => this.IsSelected));
      set
      {
        // Stops here when SetToStore returns false, so none of the steps below run for that call.
        if (!this.SetToStore<bool>((Expression<Func<bool>>) (() => this.IsSelected), value))
          return;
        // Each method is cast to OJK and its feg is called before any method is deselected.
        this.DllClass.Methods.ForEach((Action<DllMemberItem>) (member => (member as OJK).feg()));
        // With this item now false, the All check holds only when every constructor of the class
        // is deselected. Then every non-static method is deselected, and static ones keep their
        // state.
        if (!this.IsSelected && this.DllClass.Constructors.All<DllMemberItem>((Func<DllMemberItem, bool>) (constructor => constructor.IsSelected == this.IsSelected)))
        {
          foreach (OJK method in this.DllClass.Methods)
          {
            if (!method.IsStatic)
              method.IsSelected = false;
          }
        }
        // Properties follow the same pattern: WE runs on each one, then non-static properties are
        // deselected if no constructor remains selected.
        this.DllClass.Properties.ForEach((Action<DllMemberItem>) (member => (member as QJK).WE()));
        if (this.IsSelected || !this.DllClass.Constructors.All<DllMemberItem>((Func<DllMemberItem, bool>) (constructor => constructor.IsSelected == this.IsSelected)))
          return;
        foreach (QJK property in this.DllClass.Properties)
        {
          if (!property.IsStatic)
            property.IsSelected = false;
        }
      }
    }

    private string BuildSignature()
    {
      this.signatureText = string.Empty;
      for (int index = 0; index < this.ParameterTypes.Count; ++index)
      {
        DllParameterItem parameter = this.ParameterTypes[index];
        // The last parameter gets no trailing comma and space.
        if (index + 1 == this.ParameterTypes.Count)
          this.signatureText = this.signatureText + (object) parameter.DataType + "  " + parameter.ParameterName;
        else
          this.signatureText = this.signatureText + (object) parameter.DataType + "  " + parameter.ParameterName + ", ";
      }
      // Example: parameters x and s, whose types print as Int32 and String, give "Name (Int32  x,
      // String  s) ", with two spaces between type and name and a trailing space. An empty list
      // gives "Name ()" with no trailing space. Name here is the value returned by
      // DllHelper.GetClassNameWithoutNamespace.
      return this.ParameterTypes.Count == 0 ? string.Format((IFormatProvider) CultureInfo.InvariantCulture, "{0} ()", (object) DllHelper.GetClassNameWithoutNamespace(this.Name)) : string.Format((IFormatProvider) CultureInfo.InvariantCulture, "{0} ({1}) ", (object) DllHelper.GetClassNameWithoutNamespace(this.Name), (object) this.signatureText);
    }

    public override bool Matches(ClassMember member)
    {
      if (member.MemberType == MemberType.Constructor)
      {
        ClassConstructor constructor = member as ClassConstructor;
        // The name comparison is exact and case-sensitive, and the parameters must agree in count,
        // order, type and name.
        if (((ClassMember) constructor).Name == this.Name && constructor.ParameterTypes.Count == this.ParameterTypes.Count && DllMemberItem.ParametersMatch(this.ParameterTypes, constructor.ParameterTypes))
          return true;
      }
      return false;
    }

    public override ClassMember CreateClassMember()
    {
      // The name is taken from DllClass.ClassName, not Name, so Matches on the result is true only
      // when the two are equal.
      ClassConstructor constructor = new ClassConstructor();
      ((ClassMember) constructor).Name = this.DllClass.ClassName;
      ((ClassMember) constructor).IsStatic = this.IsStatic;
      foreach (DllParameterItem parameterType in this.ParameterTypes)
      {
        MemberParameterInfo parameterInfo = new MemberParameterInfo();
        parameterInfo.Parameter = parameterType.ParameterName;
        parameterInfo.DataType = parameterType.DataType;
        constructor.ParameterTypes.Add(parameterInfo);
      }
      return (ClassMember) constructor;
    }
  }
}
