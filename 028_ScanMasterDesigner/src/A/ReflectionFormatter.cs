/*
 * Builds readable names for types and method signatures from reflection metadata.
 * GetMethodSignature starts with the declaring type's name from GetTypeName, then adds the method
 * name, any generic argument names and each parameter's type and name. Both methods pass their
 * exception and inputs to CBL.D, then rethrow it unchanged with throw.
 */
using System;
using System.Reflection;
using System.Text;

namespace A
{
    internal static class ReflectionFormatter
    {
        /// <summary>
        /// Recurses outward through DeclaringType, so the namespace appears once, before the
        /// outermost type; for Outer.Middle.Inner the result is the namespace, Outer, Middle and
        /// Inner joined by the chosen separators.
        /// </summary>
        public static string GetTypeName(Type type, bool useNestedSeparator)
        {
            try
            {
                if (type.DeclaringType != null)
                {
                    string text = ReflectionFormatter.GetTypeName(type.DeclaringType, useNestedSeparator);
                    string text2;
                    // useNestedSeparator only picks the string placed between nesting levels; the
                    // join between namespace and type always uses the CAL.A(23757) string.
                    if (!useNestedSeparator)
                    {
                        text2 = CAL.A(23757);
                    }
                    else
                    {
                        text2 = CAL.A(23760);
                    }
                    return text + text2 + type.Name;
                }
                // A null Namespace concatenates as an empty string, which leaves just the
                // separator and the type name.
                return type.Namespace + CAL.A(23757) + type.Name;
            }
            catch (Exception ex)
            {
                CBL.D(ex, type, (object)useNestedSeparator);
                throw;
            }
        }

        public static string GetMethodSignature(MethodBase method)
        {
            // Locals are declared outside try so that the catch can give CBL.D whatever values
            // they had reached when the failure happened.
            StringBuilder stringBuilder = default(StringBuilder);
            ParameterInfo[] parameters = default(ParameterInfo[]);
            Type[] genericArguments = default(Type[]);
            int genericIndex = default(int);
            int parameterIndex = default(int);
            string typeName = default(string);
            try
            {
                stringBuilder = new StringBuilder();
                // The nested-separator flag comes from comparing the DAL.A result with zero.
                stringBuilder.Append(ReflectionFormatter.GetTypeName(method.DeclaringType, DAL.A(5904) != 0));
                stringBuilder.Append(CAL.A(23757));
                stringBuilder.Append(method.Name);
                if (method.IsGenericMethod)
                {
                    genericArguments = method.GetGenericArguments();
                    stringBuilder.Append(CAL.A(23763));
                    genericIndex = DAL.A(5908);
                    while (genericIndex < genericArguments.Length)
                    {
                        // The separator is added before each argument whose index passes the DAL.A
                        // threshold, so no separator is left at the end.
                        if (genericIndex > DAL.A(5912))
                        {
                            stringBuilder.Append(CAL.A(23766));
                        }
                        stringBuilder.Append(genericArguments[genericIndex].Name);
                        genericIndex += DAL.A(5916);
                    }
                    stringBuilder.Append(CAL.A(23769));
                }
                stringBuilder.Append(CAL.A(6077));
                parameters = method.GetParameters();
                parameterIndex = DAL.A(5920);
                while (parameterIndex < parameters.Length)
                {
                    if (parameterIndex > DAL.A(5924))
                    {
                        stringBuilder.Append(CAL.A(23772));
                    }
                    // typeName is reset on each iteration, so a parameter without a ParameterType
                    // gets the fallback text instead of the previous parameter's type name.
                    typeName = CAL.A(23777);
                    if (parameters[parameterIndex].ParameterType != null)
                    {
                        typeName = parameters[parameterIndex].ParameterType.Name;
                    }
                    // Each parameter is written as its type name, then a CAL.A string, then its
                    // declared name.
                    stringBuilder.Append(typeName + CAL.A(19036) + parameters[parameterIndex].Name);
                    parameterIndex += DAL.A(5928);
                }
                stringBuilder.Append(CAL.A(22502));
                return stringBuilder.ToString();
            }
            catch (Exception ex)
            {
                CBL.D(ex, method, stringBuilder, parameters, genericArguments, genericIndex, parameterIndex, typeName);
                throw;
            }
        }
    }
}
