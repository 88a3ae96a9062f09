/*
 * Keeps a bag of named properties in a Hashtable keyed by name string. RegisterProperty adds a
 * name that is not yet present. GetProperty, SetProperty and UnregisterProperty need an existing
 * name and throw IxtadorFrameworkException otherwise. The serialized form is a count, then for
 * each entry its name, an integer type ID and the value. ID 0 marks a plain value written through
 * Utils.WritePropertyType; any other ID marks an IPropertyType that writes itself. Versions up to
 * 5 and versions from 6 on go through separate methods that share this layout.
 */
using System;
using System.Collections;
using System.IO;
using Ixtador.Framework.Serialize;

namespace Ixtador.Framework.Shapes;

public class PropertyExtender : IPropertyExtender, IBinarySerializable
{
	/// <summary>
	/// Keys are always strings; the enumeration code casts every key to string.
	/// </summary>
	private Hashtable propertyNameTable;

	public PropertyExtender()
	{
		propertyNameTable = new Hashtable();
	}

	private void Deserialize500(BinaryReader reader, float deserializeVersion)
	{
		// Does nothing for versions above 5; Deserialize only calls this method for versions of 5
		// or lower.
		if (!(deserializeVersion <= 5f))
		{
			return;
		}
		int num = reader.ReadInt32();
		string text = null;
		object obj = null;
		int num2 = 0;
		for (int i = 0; i < num; i++)
		{
			text = reader.ReadString();
			num2 = reader.ReadInt32();
			// ID 0 means a plain value read by Utils. Any other ID creates the matching property
			// object, which then reads its own data.
			if (num2 == 0)
			{
				obj = Utils.ReadPropertyType(reader, deserializeVersion);
				// Names already present are overwritten and new names are registered.
				// Deserializing into a non-empty extender therefore merges the two, and properties
				// that are not in the stream are kept.
				if (IsPropertyRegistered(text))
				{
					SetProperty(text, obj);
				}
				else
				{
					RegisterProperty(text, obj);
				}
				continue;
			}
			IPropertyType propertyType = Utils.CreatePropertyObject(num2);
			propertyType.Deserialize(reader, deserializeVersion);
			if (IsPropertyRegistered(text))
			{
				SetProperty(text, propertyType);
				continue;
			}
			RegisterProperty(text, propertyType);
		}
	}

	private void Serialize500(BinaryWriter writer, float serializeVersion)
	{
		if (!(serializeVersion <= 5f))
		{
			return;
		}
		// Hashtable enumeration order is not defined, so the entries may be written in any order.
		// Reading does not depend on that order.
		IDictionaryEnumerator dictionaryEnumerator = propertyNameTable.GetEnumerator();
		writer.Write(propertyNameTable.Count);
		while (dictionaryEnumerator.MoveNext())
		{
			if (dictionaryEnumerator.Value is IPropertyType propertyType)
			{
				writer.Write((string)dictionaryEnumerator.Key);
				writer.Write(Utils.GetPropertyTypeID(propertyType));
				propertyType.Serialize(writer, serializeVersion);
			}
			else
			{
				writer.Write((string)dictionaryEnumerator.Key);
				writer.Write(0);
				Utils.WritePropertyType(writer, serializeVersion, dictionaryEnumerator.Value);
			}
		}
	}

	public T GetProperty<T>(string name)
	{
		if (!propertyNameTable.ContainsKey(name))
		{
			throw new IxtadorFrameworkException(ErrorCode.InvalidArguments, "Invalid Property Name!!!");
		}
		// Throws InvalidCastException when the stored value is not a T. Asking for a value type
		// while the stored value is null also throws.
		return (T)propertyNameTable[name];
	}

	public object GetProperty(string name)
	{
		if (!propertyNameTable.ContainsKey(name))
		{
			throw new IxtadorFrameworkException(ErrorCode.InvalidArguments, "Invalid Property Name!!!");
		}
		return propertyNameTable[name];
	}

	public bool IsPropertyRegistered(string name)
	{
		return propertyNameTable.ContainsKey(name);
	}

	public void RegisterProperty(string name, object propertyValue)
	{
		// Rejects null, empty and whitespace-only names such as "  ". A null value is still
		// accepted.
		if (string.IsNullOrWhiteSpace(name))
		{
			throw new IxtadorFrameworkArgumentException("name", "can not be null.");
		}
		if (propertyNameTable.ContainsKey(name))
		{
			throw new IxtadorFrameworkInvalidOperationException("name is already registered.");
		}
		propertyNameTable.Add(name, propertyValue);
	}

	public void SetProperty(string name, object propertyValue)
	{
		if (!propertyNameTable.ContainsKey(name))
		{
			throw new IxtadorFrameworkException(ErrorCode.InvalidArguments, "Invalid Property Name!!!");
		}
		// Only replaces the value of a registered name; it never adds a new one.
		propertyNameTable[name] = propertyValue;
	}

	public void UnregisterProperty(string name)
	{
		if (!propertyNameTable.ContainsKey(name))
		{
			throw new IxtadorFrameworkException(ErrorCode.InvalidArguments, "Invalid Property Name!!!");
		}
		propertyNameTable.Remove(name);
	}

	public IPropertyExtender Clone()
	{
		IDictionaryEnumerator dictionaryEnumerator = propertyNameTable.GetEnumerator();
		PropertyExtender propertyExtender = new PropertyExtender();
		while (dictionaryEnumerator.MoveNext())
		{
			// Values that implement ICloneable are registered as their clones. Other values, such
			// as boxed numbers, are registered as the same reference.
			if (dictionaryEnumerator.Value is ICloneable cloneable)
			{
				propertyExtender.RegisterProperty((string)dictionaryEnumerator.Key, cloneable.Clone());
			}
			else
			{
				propertyExtender.RegisterProperty((string)dictionaryEnumerator.Key, dictionaryEnumerator.Value);
			}
		}
		return propertyExtender;
	}

	public void Serialize(BinaryWriter writer, float serializeVersion)
	{
		IDictionaryEnumerator dictionaryEnumerator = propertyNameTable.GetEnumerator();
		// The version picks the path. A version between 5 and 6, such as 5.5, matches neither
		// branch and nothing is written; Deserialize reads nothing for such a version either, so
		// the two sides stay in step.
		if (serializeVersion <= 5f)
		{
			Serialize500(writer, serializeVersion);
			return;
		}
		if (serializeVersion >= 6f)
		{
			writer.Write(propertyNameTable.Count);
			while (dictionaryEnumerator.MoveNext())
			{
				IPropertyType propertyType = dictionaryEnumerator.Value as IPropertyType;
				writer.Write((string)dictionaryEnumerator.Key);
				if (propertyType != null)
				{
					writer.Write(Utils.GetPropertyTypeID(propertyType));
					propertyType.Serialize(writer, serializeVersion);
				}
				else
				{
					writer.Write(0);
					Utils.WritePropertyType(writer, serializeVersion, dictionaryEnumerator.Value);
				}
			}
		}
	}

	public void Deserialize(BinaryReader reader, float deserializeVersion)
	{
		string text = null;
		object obj = null;
		int num2 = 0;
		// Versions of 5 or lower go to Deserialize500. For a version of 6 or higher, the loop
		// below reads the same count, name, ID and value layout inline.
		if (deserializeVersion <= 5f)
		{
			Deserialize500(reader, deserializeVersion);
		}
		else
		{
			if (!(deserializeVersion >= 6f))
			{
				return;
			}
			int num = reader.ReadInt32();
			for (int i = 0; i < num; i++)
			{
				text = reader.ReadString();
				num2 = reader.ReadInt32();
				if (num2 == 0)
				{
					obj = Utils.ReadPropertyType(reader, deserializeVersion);
					if (IsPropertyRegistered(text))
					{
						SetProperty(text, obj);
					}
					else
					{
						RegisterProperty(text, obj);
					}
					continue;
				}
				IPropertyType propertyType = Utils.CreatePropertyObject(num2);
				propertyType.Deserialize(reader, deserializeVersion);
				if (IsPropertyRegistered(text))
				{
					SetProperty(text, propertyType);
					continue;
				}
				RegisterProperty(text, propertyType);
			}
		}
	}

	public string[] GetRegisteredProperties()
	{
		IDictionaryEnumerator dictionaryEnumerator = propertyNameTable.GetEnumerator();
		// The array is sized by Count and filled in the Hashtable's enumeration order, so the
		// order of the names is not defined.
		string[] array = new string[propertyNameTable.Count];
		int num = 0;
		while (dictionaryEnumerator.MoveNext())
		{
			array[num] = (string)dictionaryEnumerator.Key;
			num++;
		}
		return array;
	}

	public bool IsExtenderEqual(IPropertyExtender extender)
	{
		string[] registeredProperties = extender.GetRegisteredProperties();
		string[] registeredProperties2 = GetRegisteredProperties();
		// Extenders that differ in their number of names are unequal, and no values are compared.
		if (registeredProperties.Length != registeredProperties2.Length)
		{
			return false;
		}
		// Both arrays are sorted because enumeration order is not defined. After sorting, equal
		// name sets line up index by index.
		System.Array.Sort(registeredProperties);
		System.Array.Sort(registeredProperties2);
		for (int i = 0; i < registeredProperties.Length; i++)
		{
			if (!(registeredProperties[i] == registeredProperties2[i]))
			{
				return false;
			}
			string text = registeredProperties[i];
			object property = extender.GetProperty<object>(text);
			object property2 = GetProperty<object>(text);
			// When both values implement IPropertyEquals, they are compared through
			// Utils.IsEquals. Otherwise object.Equals is used, under which two nulls count as
			// equal.
			if (property is IPropertyEquals && property2 is IPropertyEquals)
			{
				if (!Utils.IsEquals((IPropertyEquals)property, property2))
				{
					return false;
				}
			}
			else if (!object.Equals(property, property2))
			{
				return false;
			}
		}
		return true;
	}
}
