#pragma warning disable CS1591
#pragma warning disable CS1712

using System;
using System.Reflection;
using System.Text;

namespace A
{
    /// <summary>
    /// Provide utility methods for type and method to generate its cannonical name. 
    /// </summary>
    internal static class TypeNameUtility
    {
        #region Methods (2)

        // Public Methods (2) 

        /// <summary>
        /// This method generate full name for a specified type, which includes namespace nesting type name.
        /// </summary>
        /// <param name="type">Type to create name for.</param>
        /// <param name="nameOnly">Selects the separator placed between a nesting type and its nested type.</param>
        /// <returns>Type name.</returns>
        public static string GetFullName(Type type, bool nameOnly)
        {
            // Walks outward through DeclaringType recursively, so the outermost type and its
            // namespace come first and each nested type name is appended after its parent.
            try
            {
                if (null != type.DeclaringType)
                {
                    // nameOnly picks only the separator between a nesting type and its nested
                    // type. The separator after the namespace is always the same one.
                    return GetFullName(type.DeclaringType, nameOnly) + (nameOnly ? HXK.A(23588) : HXK.A(23585)) + type.Name;
                }
                // For a type in the global namespace, Namespace is null and string concatenation
                // treats it as empty, so the result starts with the separator.
                return type.Namespace + HXK.A(23585) + type.Name;
            }
            catch (Exception ae)
            {
  HYK.D(ae,(object)type,(object)nameOnly);throw;
            }
            
        }

        /// <summary>
        /// Generates method's cannonical name, which includes declaring type name, method name, generic argument names, and parameters type and name.
        /// </summary>
        /// <param name="method">Method to generate cannonical name for.</param>
        /// <returns>Method full cannonical name.</returns>
        public static string GetCannonicalName(MethodBase method)
        {
            #region var
            StringBuilder sb=default(StringBuilder);var parameters=default(ParameterInfo[]);var genericArguments=default(Type[]);var genericIndex=default(int);var parameterIndex=default(int);var typeName=default(string);
            #endregion
            try
            {
              sb = new StringBuilder();
              // Parts are always appended in this order: declaring type name, method name, an
              // optional generic argument list, then the parameter list.
              sb.Append(GetFullName(method.DeclaringType, IXK.A(5896) != 0));sb.Append(HXK.A(23585));sb.Append(method.Name);
              if (method.IsGenericMethod)
              {                
                // Only Name is used, so generic arguments appear without their namespace. For an
                // open method definition these are the type parameter names.
                genericArguments = method.GetGenericArguments();
                sb.Append(HXK.A(23591));
                for (genericIndex = IXK.A(5900); genericIndex < genericArguments.Length; genericIndex += IXK.A(5908))
                {
                    if (genericIndex > IXK.A(5904)) sb.Append(HXK.A(23594));
                    sb.Append(genericArguments[genericIndex].Name);
                }
                sb.Append(HXK.A(23597));
              }
              sb.Append(HXK.A(5905));

              parameters = method.GetParameters();
              for (parameterIndex = IXK.A(5912); parameterIndex < parameters.Length; parameterIndex += IXK.A(5920))
              {
                if (parameterIndex > IXK.A(5916)) sb.Append(HXK.A(23600));
                // Falls back to a fixed placeholder when a parameter reports no type.
                typeName = HXK.A(23605);if (parameters[parameterIndex].ParameterType != null)typeName = parameters[parameterIndex].ParameterType.Name;
                sb.Append(typeName + HXK.A(18864) + parameters[parameterIndex].Name);
              }

              sb.Append(HXK.A(22330));

                return sb.ToString();
            }
            catch (Exception ae)
            {
  HYK.D(ae,(object)method,(object)sb,(object)parameters,(object)genericArguments,(object)genericIndex,(object)parameterIndex,(object)typeName);throw;
            }
            
        }

        #endregion Methods
    }
}
