/*
 * Maps enum values to script names: each enum field carries one ScriptField attribute, and GetName
 * reads it back by reflection.
 */
using System;
using System.Linq;
using System.Reflection;

namespace WelveVex.ScanDevice.Base
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public sealed class ScriptFieldAttribute : Attribute
    {
        public string Name { get; private set; }

        public ScriptFieldAttribute(string name)
        {
            this.Name = name;
        }

        public static string GetName(Enum enumeration)
        {
            // Finds the enum field whose name matches the value's ToString, so the value must be a
            // single named member that carries this attribute.
            return enumeration.GetType().GetMember(enumeration.ToString()).FirstOrDefault().GetCustomAttributes(typeof(ScriptFieldAttribute), false).Cast<ScriptFieldAttribute>().SingleOrDefault().Name;
        }
    }
}
