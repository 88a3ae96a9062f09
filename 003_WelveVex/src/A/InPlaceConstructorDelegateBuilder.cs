/*
 * Fills static delegate fields with emitted methods that run a resolved constructor on existing
 * storage instead of allocating a new object. Token resolution and the loop over fields follow
 * ConstructorDelegateBuilder. Only the emitted signature and the call instruction differ.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

#nullable disable
namespace A
{
  /// <summary>
  /// Like ConstructorDelegateBuilder, but builds void methods whose first parameter is the declaring type by reference. The
  /// constructor is invoked with call on existing storage instead of allocating with newobj.
  /// </summary>
  internal class InPlaceConstructorDelegateBuilder
  {
    private static readonly ModuleHandle moduleHandle;

    static InPlaceConstructorDelegateBuilder()
    {
      moduleHandle = Assembly.GetExecutingAssembly().GetModules()[0].ModuleHandle;
    }

    public InPlaceConstructorDelegateBuilder()
    {
    }

    public static void FillDelegateFields(int typeToken, int methodToken, int declaringTypeToken)
    {
      try
      {
        Type delegateType = Type.GetTypeFromHandle(moduleHandle.ResolveTypeHandle(typeToken));
        ConstructorInfo constructorInfo = declaringTypeToken != 16777215 ? (ConstructorInfo) MethodBase.GetMethodFromHandle(moduleHandle.ResolveMethodHandle(methodToken), moduleHandle.ResolveTypeHandle(declaringTypeToken)) : (ConstructorInfo) MethodBase.GetMethodFromHandle(moduleHandle.ResolveMethodHandle(methodToken));
        foreach (FieldInfo runtimeField in delegateType.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.GetField))
        {
          try
          {
            ParameterInfo[] parameters = constructorInfo.GetParameters();
            // One extra parameter is added for the target. For example, a constructor with two
            // parameters gives num1 = 3, typeArray = { ref DeclaringType, p0, p1 }, and Ldarg_0
            // through Ldarg_2 are emitted.
            int num1 = parameters.Length + 1;
            Type[] typeArray = new Type[num1];
            typeArray[0] = constructorInfo.DeclaringType.MakeByRefType();
            for (int index = 1; index < num1; ++index)
              typeArray[index] = parameters[index - 1].ParameterType;
            // A null return type makes the method void, so the delegate type must have a void
            // signature that takes the target by reference first.
            DynamicMethod dynamicMethod = new DynamicMethod(string.Empty, (Type) null, typeArray, delegateType, true);
            ILGenerator ilGenerator = dynamicMethod.GetILGenerator();
            if (num1 > 0)
              ilGenerator.Emit(OpCodes.Ldarg_0);
            if (num1 > 1)
              ilGenerator.Emit(OpCodes.Ldarg_1);
            if (num1 > 2)
              ilGenerator.Emit(OpCodes.Ldarg_2);
            if (num1 > 3)
              ilGenerator.Emit(OpCodes.Ldarg_3);
            if (num1 > 4)
            {
              for (int index = 4; index < num1; ++index)
                ilGenerator.Emit(OpCodes.Ldarg_S, index);
            }
            // The constructor runs against the address in argument 0. Nothing is left on the
            // stack, so Ret returns nothing.
            ilGenerator.Emit(OpCodes.Call, constructorInfo);
            ilGenerator.Emit(OpCodes.Ret);
            Delegate @delegate = dynamicMethod.CreateDelegate(delegateType);
            // A field whose delegate type does not fit the emitted signature throws. The empty
            // catch skips that field.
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
