/*
 * Orders JSON properties so that members declared on base types come before those declared on
 * derived types. The properties built by DefaultContractResolver are sorted by the depth of their
 * declaring type, which is found by walking BaseType up to null. One shared instance is built in
 * the static constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Serialization;

namespace ScanMaster.Data.Util
{
	class BaseFirstContractResolver : DefaultContractResolver
	{
		private static BaseFirstContractResolver instance;
		
		static BaseFirstContractResolver()
		{
			instance = new BaseFirstContractResolver();
		}

		public static BaseFirstContractResolver Instance
		{
			get { return instance; }
		}

		protected override System.Collections.Generic.IList<Newtonsoft.Json.Serialization.JsonProperty> CreateProperties(Type type, Newtonsoft.Json.MemberSerialization memberSerialization)
		{
			var list = base.CreateProperties(type, memberSerialization);
			// OrderBy is a stable sort, so properties declared on the same type keep the order the
			// base resolver gave them. A type directly under object counts 2 and its subclass
			// counts 3, so the subclass's members sort after it.
			if (list != null)
				return list.OrderBy(p => p.DeclaringType.BaseTypesAndSelf().Count()).ToList();

			return null;
		}
	}

	static class TypeExtensions
	{
		public static IEnumerable<Type> BaseTypesAndSelf(this Type type)
		{
			while (type != null)
			{
				yield return type;
				type = type.BaseType;
			}
		}
	}
}
