/*
 * Builds readable names for types and methods from reflection data. The type overload walks up
 * DeclaringType recursively until it reaches a top-level type, which contributes its namespace,
 * and appends each nested name on the way back. The method overload starts from that type name and
 * adds the method name, the generic argument names when the method is generic, and a list of type
 * and parameter name pairs, all in one StringBuilder with separators and brackets taken from OJK.
 */
using System;
using System.Linq;
using System.Text;
using System.Reflection;

namespace A
{
    internal static class ReflectionNameBuilder
    {
        /// <summary>
        /// Gets the full name of the specified type, including its declaring type if present.
        /// </summary>
        /// <param name="type">The type to process.</param>
        /// <param name="nestedSeparator">Whether nested types are joined with the nested type separator.</param>
        /// <returns>The full name of the type.</returns>
        public static string GetFullName(Type type, bool nestedSeparator)
        {
            bool hasDeclaringType = default;
            string fullName = default;

            try
            {
                // For Inner nested in Outer in namespace N, the call for Inner recurses to Outer,
                // which returns N, a separator and Outer; Inner is then appended after the
                // separator chosen by nestedSeparator. Three levels of nesting recurse twice
                // before reaching the namespace.
                hasDeclaringType = type.DeclaringType != null;

                if (hasDeclaringType)
                {
                    // Type.Name of a generic type keeps the arity suffix, such as List`1, and
                    // carries no type arguments.
                    fullName = ReflectionNameBuilder.GetFullName(type.DeclaringType, nestedSeparator) + (nestedSeparator ? OJK.A(23375) : OJK.A(23372)) + type.Name;
                }
                else
                {
                    // A type in the global namespace has a null Namespace; string concatenation
                    // treats null as empty, so the result then begins with the separator.
                    fullName = type.Namespace + OJK.A(23372) + type.Name;
                }

                return fullName;
            }
            catch (Exception exc)
            {
                OKK.E(exc, type, nestedSeparator, hasDeclaringType, fullName);

                throw;
            }
        }

        /// <summary>
        /// Gets the full name of method with specified parameters.
        /// </summary>
        /// <param name="method">Method that we need to build full name of.</param>
        /// <returns>Full method name.</returns>
        public static string GetFullName(MethodBase method)
        {
            StringBuilder sb = default;
            ParameterInfo[] parameters = default;
            bool isGeneric = default;
            Type[] genericArguments = default;
            int i = default;
            bool needsArgumentSeparator = default;
            bool hasMoreArguments = default;
            int j = default;
            string theType = default;
            bool needsParameterSeparator = default;
            bool hasParameterType = default;
            bool hasMoreParameters = default;
            string methodInfoString = default;

            try
            {
                sb = new StringBuilder();

                // The declaring type is named with a fixed nestedSeparator flag from PJK, so the
                // separator between nested declaring types here does not depend on any caller.
                sb.Append(ReflectionNameBuilder.GetFullName(method.DeclaringType, PJK.A(8636) != 0));
                sb.Append(OJK.A(23372));
                sb.Append(method.Name);

                isGeneric = method.IsGenericMethod;

                if (isGeneric)
                {
                    // For a generic method definition these are the type parameters, whose Name is
                    // a placeholder such as T; for a constructed method they are the actual
                    // argument types, named without their namespace.
                    genericArguments = method.GetGenericArguments();
                    sb.Append(OJK.A(23378));

                    for (i = PJK.A(8640); hasMoreArguments = i < genericArguments.Length; i += PJK.A(8648))
                    {
                        // This index test decides whether a separator is written before the
                        // current argument name.
                        needsArgumentSeparator = i > PJK.A(8644);

                        if (needsArgumentSeparator)
                        {
                            sb.Append(OJK.A(23381));
                        }

                        sb.Append(genericArguments[i].Name);
                    }

                    sb.Append(OJK.A(23384));
                }

                sb.Append(OJK.A(5905));
                // Parameters are listed in declaration order; a method with none still gets the
                // opening and closing text around an empty list.
                parameters = method.GetParameters();

                for (j = PJK.A(8652); hasMoreParameters = j < parameters.Length; j += PJK.A(8660))
                {
                    needsParameterSeparator = j > PJK.A(8656);

                    if (needsParameterSeparator)
                    {
                        sb.Append(OJK.A(23387));
                    }

                    // The OJK fallback stays only when ParameterType is null. Otherwise the type's
                    // short Name is used without its namespace, so same-named types from different
                    // namespaces print alike.
                    theType = OJK.A(23392);

                    hasParameterType = parameters[j].ParameterType != null;

                    if (hasParameterType)
                    {
                        theType = parameters[j].ParameterType.Name;
                    }

                    sb.Append(theType + OJK.A(18783) + parameters[j].Name);
                }

                sb.Append(OJK.A(22117));

                methodInfoString = sb.ToString();
                return methodInfoString;
            }
            catch (Exception exc)
            {
                // On failure, the parameter and every local, including partly built ones, are
                // packed into one array sized from PJK and passed to OKK.A before the exception is
                // rethrown.
                object[] values = new object[PJK.A(8664)];

                values[PJK.A(8668)] = method;
                values[PJK.A(8672)] = sb;
                values[PJK.A(8676)] = parameters;
                values[PJK.A(8680)] = isGeneric;
                values[PJK.A(8684)] = genericArguments;
                values[PJK.A(8688)] = i;
                values[PJK.A(8692)] = needsArgumentSeparator;
                values[PJK.A(8696)] = hasMoreArguments;
                values[PJK.A(8700)] = j;
                values[PJK.A(8704)] = theType;
                values[PJK.A(8708)] = needsParameterSeparator;
                values[PJK.A(8712)] = hasParameterType;
                values[PJK.A(8716)] = hasMoreParameters;
                values[PJK.A(8720)] = methodInfoString;

                OKK.A(exc, values);

                throw;
            }
        }
    }
}
