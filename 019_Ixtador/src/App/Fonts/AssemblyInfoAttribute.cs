using System;

namespace App.Fonts
{
  /// <summary>
  /// Carries the version text of the assembly.
  /// </summary>
  internal class AssemblyInfoAttribute : Attribute
  {
    /// <summary>
    /// The version text passed here is not stored, so the attribute only marks the assembly and
    /// exposes no value at run time.
    /// </summary>
    public AssemblyInfoAttribute(string str) { }
  }
}
