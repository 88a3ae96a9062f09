using System;
using System.Reflection;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Represents helper methods to work with the loaded assemblies.
    /// </summary>
    public static class RuntimeUtil
    {
        /// <summary>
        /// Finds a type by its name, in this assembly or any loaded one; an assembly-qualified
        /// name may load its assembly.
        /// </summary>
        public static Type GetNetType(string typeName)
        {
            Type type = Type.GetType(typeName);
            if (type != null)
            {
                return type;
            }

            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(typeName);
                if (type != null)
                {
                    return type;
                }
            }

            throw new TypeLoadException(typeName);
        }
    }
}
