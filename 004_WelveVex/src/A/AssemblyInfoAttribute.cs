/*
 * Declares an attribute whose constructor takes one string and discards it.
 */
using System;
using System.Reflection;

[assembly: AssemblyVersion("4.1.14.21305")]

namespace     A
{
  internal class AssemblyInfoAttribute : Attribute
  {
    public AssemblyInfoAttribute(string str) { }
  }
}
