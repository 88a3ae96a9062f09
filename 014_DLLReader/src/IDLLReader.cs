/*
 * Contract for inspecting and calling into a DLL. Load takes a path and returns a success flag.
 * Queries work by class and method name. CallMethod takes parameter types and values as two
 * collections plus the expected return type.
 */
using System.Collections.ObjectModel;

namespace DLLReader
{
    public interface IDLLReader
    {
        bool Load(string dllPath);

        Collection<string> FindDependencyDlls();

        Collection<string> FindMissingDependencyDlls();

        Collection<string> FindClasses();

        Collection<string> GetMethods(string className);

        Collection<DllParameterInfo> GetMethodParameters(string className, string methodName);

        DotNetDataType GetMethodReturnType(string className, string methodName);

        object CallMethod(string className, string methodName, Collection<DotNetDataType> parameterTypeNames, Collection<object> parameterValues, DotNetDataType returnType);
    }
}
