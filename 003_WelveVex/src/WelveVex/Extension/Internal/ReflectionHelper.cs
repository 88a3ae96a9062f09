using System;
using System.Reflection;
using System.Text;

namespace WelveVex.Extension.Internal
{
    internal class ReflectionHelper
    {
        public static string GetName(Type type)
        {
            return GetName(type, false);
        }

        /// <summary>
        /// Nested types recurse up their declaring types, so only the outermost type carries the
        /// namespace. useNestedSeparator picks the separator between nesting levels.
        /// </summary>
        public static string GetName(Type type, bool useNestedSeparator)
        {
            if (type.DeclaringType != null)
            {
                string text = GetName(type.DeclaringType, useNestedSeparator);
                string separator;
                if (!useNestedSeparator)
                {
                    separator = StringTable.Get(16220);
                }
                else
                {
                    separator = StringTable.Get(28266);
                }
                return string.Concat(text, separator, type.Name);
            }
            // A type in the global namespace has a null Namespace, which Concat treats as empty,
            // so the result starts with the separator.
            return string.Concat(type.Namespace, StringTable.Get(16220), type.Name);
        }

        public static string GetName(FieldInfo field)
        {
            // The declaring type is always named with the default separator, even when it is
            // nested.
            return string.Concat(GetName(field.DeclaringType, false), StringTable.Get(16220), field.Name);
        }

        public static string GetName(MethodInfo method)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(GetName(method.DeclaringType, false));
            stringBuilder.Append(StringTable.Get(16220));
            stringBuilder.Append(method.Name);
            // Generic arguments use the bare type Name without namespace, so two types with the
            // same name print identically.
            if (method.IsGenericMethod)
            {
                Type[] genericArguments = method.GetGenericArguments();
                stringBuilder.Append(StringTable.Get(26823));
                for (int i = 0; i < genericArguments.Length; i++)
                {
                    if (i > 0)
                    {
                        stringBuilder.Append(StringTable.Get(26871));
                    }
                    stringBuilder.Append(genericArguments[i].Name);
                }
                stringBuilder.Append(StringTable.Get(26826));
            }
            stringBuilder.Append(StringTable.Get(26877));
            ParameterInfo[] parameters = method.GetParameters();
            // Each parameter is written as its type name, a separator, then the parameter name,
            // with separators between parameters.
            for (int j = 0; j < parameters.Length; j++)
            {
                if (j > 0)
                {
                    stringBuilder.Append(StringTable.Get(11485));
                }
                // Fallback text used when a parameter reports no type.
                string typeName = StringTable.Get(28269);
                if (parameters[j].ParameterType != null)
                {
                    typeName = parameters[j].ParameterType.Name;
                }
                stringBuilder.Append(string.Concat(typeName, StringTable.Get(26880), parameters[j].Name));
            }
            stringBuilder.Append(StringTable.Get(26883));
            return stringBuilder.ToString();
        }
    }
}
