/*
 * Fills static delegate fields at run time with emitted methods that construct objects. The
 * delegate type and the constructor are resolved from metadata tokens in the executing assembly's
 * first module. Then, for each static non-public field of the delegate type, a DynamicMethod is
 * emitted that passes its arguments to the constructor through newobj, and the resulting delegate
 * is stored in that field.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

#nullable disable
namespace A
{
  internal class ConstructorDelegateBuilder
  {
    /// <summary>
    /// Taken once from the first module of the executing assembly, so every token passed in must
    /// belong to that module.
    /// </summary>
    private static readonly ModuleHandle moduleHandle;

    static ConstructorDelegateBuilder()
    {
      moduleHandle = Assembly.GetExecutingAssembly().GetModules()[0].ModuleHandle;
    }

    public ConstructorDelegateBuilder()
    {
    }

    public static void FillDelegateFields(int typeToken, int methodToken, int declaringTypeToken)
    {
      try
      {
        Type delegateType = Type.GetTypeFromHandle(moduleHandle.ResolveTypeHandle(typeToken));
        // When declaringTypeToken equals 16777215, the constructor is resolved without a type
        // context. Otherwise the declaring type handle is supplied, so a constructor of a generic
        // type resolves against that type.
        ConstructorInfo constructorInfo = declaringTypeToken != 16777215 ? (ConstructorInfo) MethodBase.GetMethodFromHandle(moduleHandle.ResolveMethodHandle(methodToken), moduleHandle.ResolveTypeHandle(declaringTypeToken)) : (ConstructorInfo) MethodBase.GetMethodFromHandle(moduleHandle.ResolveMethodHandle(methodToken));
        foreach (FieldInfo runtimeField in delegateType.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetField))
        {
          try
          {
            ParameterInfo[] parameters = constructorInfo.GetParameters();
            int length = parameters.Length;
            Type[] parameterTypes = new Type[length];
            for (int index = 0; index < length; ++index)
              parameterTypes[index] = parameters[index].ParameterType;
            // The method is owned by the delegate type and created with skipVisibility true, so it
            // may call non-public constructors. It returns the constructed type.
            DynamicMethod dynamicMethod = new DynamicMethod(string.Empty, constructorInfo.DeclaringType, parameterTypes, delegateType, true);
            ILGenerator ilGenerator = dynamicMethod.GetILGenerator();
            if (length > 0)
              ilGenerator.Emit(OpCodes.Ldarg_0);
            if (length > 1)
              ilGenerator.Emit(OpCodes.Ldarg_1);
            if (length > 2)
              ilGenerator.Emit(OpCodes.Ldarg_2);
            if (length > 3)
              ilGenerator.Emit(OpCodes.Ldarg_3);
            if (length > 4)
            {
              for (int index = 4; index < length; ++index)
                ilGenerator.Emit(OpCodes.Ldarg_S, index);
            }
            ilGenerator.Emit(OpCodes.Newobj, constructorInfo);
            ilGenerator.Emit(OpCodes.Ret);
            // A delegate type whose signature does not match throws here. The empty catch then
            // skips that field and leaves its value unchanged.
            Delegate @delegate = dynamicMethod.CreateDelegate(delegateType);
            runtimeField.SetValue((object) null, (object) @delegate);
          }
          catch
          {
          }
        }
      }
      catch (Exception)
      {
        throw;
      }
    }
  }
}
