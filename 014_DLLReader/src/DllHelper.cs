/*
 * Returns the text after the last dot of a class name, so "A.B.C" gives "C" and a name without
 * dots comes back whole.
 */
using System;

namespace DLLReader
{
    public static class DllHelper
    {
        public static string GetClassNameWithoutNamespace(string className)
        {
            string[] classSegments = className.Split('.');
            return classSegments[classSegments.Length - 1];
        }
    }
}
