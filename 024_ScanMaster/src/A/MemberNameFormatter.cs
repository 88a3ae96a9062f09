/*
 * Builds readable names for types, fields and methods from reflection data. GetTypeName walks
 * outward through DeclaringType recursively, so a nested type is prefixed by every enclosing type
 * and finally by the namespace. GetFieldName and GetMethodSignature reuse it for the declaring
 * type, then append the member name. The flag only chooses the separator between nested levels;
 * the outermost type joins its namespace with the other separator.
 */
using System;
using System.Reflection;
using System.Text;

namespace A
{
	internal class MemberNameFormatter
	{
		public static string GetTypeName(Type type)
		{
			return GetTypeName(type, ROK.A(173545) != 0);
		}

		public static string GetTypeName(Type type, bool nestedSeparator)
		{
			if (type.DeclaringType != null)
			{
				return string.Concat(GetTypeName(type.DeclaringType, nestedSeparator), nestedSeparator ? QOK.A(267190) : QOK.A(132979), type.Name);
			}
			// A type with no namespace has a null Namespace, which string.Concat treats as empty.
			return string.Concat(type.Namespace, QOK.A(132979), type.Name);
		}

		public static string GetFieldName(FieldInfo field)
		{
			return string.Concat(GetTypeName(field.DeclaringType, ROK.A(173549) != 0), QOK.A(132979), field.Name);
		}

		public static string GetMethodSignature(MethodInfo method)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(GetTypeName(method.DeclaringType, ROK.A(173553) != 0));
			stringBuilder.Append(QOK.A(132979));
			stringBuilder.Append(method.Name);
			if (method.IsGenericMethod)
			{
				Type[] genericArguments = method.GetGenericArguments();
				stringBuilder.Append(QOK.A(265949));
				for (int i = ROK.A(173557); i < genericArguments.Length; i += ROK.A(173565))
				{
					if (i > ROK.A(173561))
					{
						stringBuilder.Append(QOK.A(114062));
					}
					stringBuilder.Append(genericArguments[i].Name);
				}
				stringBuilder.Append(QOK.A(265952));
			}
			stringBuilder.Append(QOK.A(260088));
			ParameterInfo[] parameters = method.GetParameters();
			for (int j = ROK.A(173569); j < parameters.Length; j += ROK.A(173577))
			{
				if (j > ROK.A(173573))
				{
					stringBuilder.Append(QOK.A(161436));
				}
				// This fallback text is used whenever ParameterType is null; otherwise only the
				// short type name, without its namespace, is written.
				string text = QOK.A(267193);
				if (parameters[j].ParameterType != null)
				{
					text = parameters[j].ParameterType.Name;
				}
				stringBuilder.Append(string.Concat(text, QOK.A(254081), parameters[j].Name));
			}
			stringBuilder.Append(QOK.A(260091));
			return stringBuilder.ToString();
		}
	}
}
