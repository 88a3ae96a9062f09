/*
 * Builds readable names for types, fields and methods from reflection data. GetFullName(Type)
 * walks out through declaring types to a namespace-qualified root, and the field and method
 * formatters reuse it as their prefix. GetSignature then appends any generic argument names and a
 * parameter list of type name and parameter name pairs.
 */
using System;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Windows;
using A;

namespace ScanMaster.PropertyViewer
{
    class ReflectionNameFormatter
    {
        public static string GetFullName(Type type)
        {
            // The nested-separator flag is taken from whether AWK.A(33112) is nonzero.
            return ReflectionNameFormatter.GetFullName(type, AWK.A(33112) != 0);
        }

        public static string GetFullName(Type type, bool useNestedSeparator)
        {
            bool flag = type.DeclaringType != null;
            string result;
            if (flag)
            {
                // Recursion climbs DeclaringType until a top-level type is reached. For example,
                // Inner nested in Outer in namespace N yields N, separator, Outer, chosen
                // separator, Inner.
                string text = ReflectionNameFormatter.GetFullName(type.DeclaringType, useNestedSeparator);
                string @string;
                // The flag picks which separator joins a nested type to its container; the root
                // always uses the ZVK.A(84071) one.
                if (!useNestedSeparator)
                {
                    @string = ZVK.A(84071);
                }
                else
                {
                    @string = ZVK.A(85547);
                }
                string text2 = @string;
                @string = type.Name;
                result = text + text2 + @string;
            }
            else
            {
                // A global-namespace type has a null Namespace, which concatenation treats as
                // empty, so the result then starts with the separator.
                result = type.Namespace + ZVK.A(84071) + type.Name;
            }
            return result;
        }

        public static string GetFullName(FieldInfo field)
        {
            // Fields take their declaring type's full name as the prefix, with the flag from
            // AWK.A(33116).
            return ReflectionNameFormatter.GetFullName(field.DeclaringType, AWK.A(33116) != 0) + ZVK.A(84071) + field.Name;
        }

        public static string GetSignature(MethodInfo method)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(ReflectionNameFormatter.GetFullName(method.DeclaringType, AWK.A(33120) != 0));
            stringBuilder.Append(ZVK.A(84071));
            stringBuilder.Append(method.Name);
            bool isGenericMethod = method.IsGenericMethod;
            if (isGenericMethod)
            {
                Type[] array = method.GetGenericArguments();
                stringBuilder.Append(ZVK.A(83983));
                for (int i = AWK.A(33124); i < array.Length; i += AWK.A(33132))
                {
                    // A separator goes before each argument whose index passes the AWK.A(33128)
                    // value.
                    bool flag = i > AWK.A(33128);
                    if (flag)
                    {
                        stringBuilder.Append(ZVK.A(46479));
                    }
                    stringBuilder.Append(array[i].Name);
                }
                stringBuilder.Append(ZVK.A(83986));
            }
            stringBuilder.Append(ZVK.A(84037));
            ParameterInfo[] parameters = method.GetParameters();
            for (int j = AWK.A(33136); j < parameters.Length; j += AWK.A(33144))
            {
                bool flag2 = j > AWK.A(33140);
                if (flag2)
                {
                    stringBuilder.Append(ZVK.A(46678));
                }
                // This fallback text is kept when a parameter reports no type.
                string text = ZVK.A(85550);
                bool flag3 = parameters[j].ParameterType != null;
                if (flag3)
                {
                    text = parameters[j].ParameterType.Name;
                }
                stringBuilder.Append(text + ZVK.A(84040) + parameters[j].Name);
            }
            stringBuilder.Append(ZVK.A(84043));
            return stringBuilder.ToString();
        }
    }
}
