/*
 * Builds readable names for types, fields and methods from reflection data, recursing through
 * declaring types so a nested type is prefixed by its outer types.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Reflection;

namespace ScanMasterDesigner.Framework
{
	internal class TypeNameHelper
	{
		public static string GetName(Type type)
		{
			return GetName(type, true);
		}

		public static string GetName(Type type, bool useGenericInformation)
		{
			if (type.DeclaringType != null)
			{
				// Example: Inner nested in Outer in namespace A.B gives "A.B.Outer+Inner", or
				// "A.B.Outer.Inner" when useGenericInformation is false; a generic Type.Name keeps
				// its arity suffix, such as "List`1".
				return GetName(type.DeclaringType, useGenericInformation) + (useGenericInformation ? "+" : ".") + type.Name;
			}
			else
			{
				return type.Namespace + "." + type.Name;
			}
		}

		public static string GetName(FieldInfo field)
		{
			return GetName(field.DeclaringType, true) + "." + field.Name;
		}

		/// <summary>
		/// Example: generic method Foo&lt;T&gt;(int count) on A.B.C gives "A.B.C.Foo&lt;T&gt;(Int32
		/// count)"; parameter types use the short Type.Name, not the full name.
		/// </summary>
		public static string GetName(MethodInfo method)
		{
			StringBuilder builder = new StringBuilder();

			builder.Append(GetName(method.DeclaringType, true));
			builder.Append(".");
			builder.Append(method.Name);
			if (method.IsGenericMethod)
			{
				Type[] parameters = method.GetGenericArguments();
				builder.Append("<");
				for (int i = 0; i < parameters.Length; i++)
				{
					if (i > 0) builder.Append(", ");
					builder.Append(parameters[i].Name);
				}
				builder.Append(">");
			}

			builder.Append("(");
			ParameterInfo[] paramInfo = method.GetParameters();
			for (int i = 0; i < paramInfo.Length; i++)
			{
				if (i > 0) builder.Append(", ");
				string parameterName = "unknown";
				if (paramInfo[i].ParameterType != null)
				{
					parameterName = paramInfo[i].ParameterType.Name;				
				}
				builder.Append(parameterName + " " + paramInfo[i].Name);
			}
			builder.Append(")");

			return builder.ToString();
		}
	}
}
