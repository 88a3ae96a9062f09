using System;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Represents helper methods to work with types.
    /// </summary>
    public static class TypeUtil
    {
        /// <summary>
        /// Gets the full name of the type, namespace included.
        /// </summary>
        public static string GetTypeName(Type type)
        {
            return type.FullName;
        }
    }
}
