using System;
using System.ComponentModel;

namespace Ixtador.Forms.Cad
{
	/// <summary>
	/// Type converter of the canvas environment: shows its properties expanded, in the order in
	/// which the class declares them.
	/// </summary>
	public class PropertySorter : ExpandableObjectConverter
	{
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, attributes);
			string[] names = new string[properties.Count];
			int i = 0;
			foreach (System.Reflection.PropertyInfo info in value.GetType().GetProperties())
			{
				if (properties.Find(info.Name, false) != null && i < names.Length)
				{
					names[i++] = info.Name;
				}
			}
			return i == names.Length ? properties.Sort(names) : properties;
		}
	}
}
