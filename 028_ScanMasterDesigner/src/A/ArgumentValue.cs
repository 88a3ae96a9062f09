/*
 * Holds one named argument or property value: its assembly name, type name, value text, field
 * token and nested property values. Write walks the tree depth-first, emitting this node's fields,
 * then a child count, then each child's Write. InstanceProperties can therefore nest to any depth,
 * and a reader must recurse in the same way.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace A
{
	internal class ArgumentValue
	{
		private string name;

		private string assemblyName;

		private string type;

		/// <summary>
		/// The constructor does not set this, so it stays null until Value is assigned; Write then
		/// stores it as an empty string.
		/// </summary>
		private string value;

		private int fieldToken;

		private List<ArgumentValue> instanceProperties;

		private string Name
		{
			get
			{
				try
				{
					return name;
				}
				catch (Exception ex)
				{
					HYK.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					name = value;
				}
				catch (Exception ex)
				{
					HYK.D(ex, this, value);
					throw;
				}
			}
		}

		private string AssemblyName
		{
			get
			{
				try
				{
					return assemblyName;
				}
				catch (Exception ex)
				{
					HYK.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					assemblyName = value;
				}
				catch (Exception ex)
				{
					HYK.D(ex, this, value);
					throw;
				}
			}
		}

		private string Type
		{
			get
			{
				try
				{
					return type;
				}
				catch (Exception ex)
				{
					HYK.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					type = value;
				}
				catch (Exception ex)
				{
					HYK.D(ex, this, value);
					throw;
				}
			}
		}

		public string Value
		{
			get
			{
				try
				{
					return this.value;
				}
				catch (Exception ex)
				{
					HYK.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					this.value = value;
				}
				catch (Exception ex)
				{
					HYK.D(ex, this, value);
					throw;
				}
			}
		}

		public int FieldToken
		{
			get
			{
				try
				{
					return fieldToken;
				}
				catch (Exception ex)
				{
					HYK.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					fieldToken = value;
				}
				catch (Exception ex)
				{
					HYK.D(ex, this, value);
					throw;
				}
			}
		}

		public List<ArgumentValue> InstanceProperties
		{
			get
			{
				try
				{
					return instanceProperties;
				}
				catch (Exception ex)
				{
					HYK.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					instanceProperties = value;
				}
				catch (Exception ex)
				{
					HYK.D(ex, this, value);
					throw;
				}
			}
		}

		public ArgumentValue(string name, int fieldToken, string type, string assemblyName)
		{
			Name = name;
			Type = type;
			AssemblyName = assemblyName;
			FieldToken = fieldToken;
			// Starting with an empty list lets Write read Count without a null check; a null
			// assigned later through the public setter would make Write throw.
			InstanceProperties = new List<ArgumentValue>();
		}

		public void Write(BinaryWriter writer)
		{
			List<ArgumentValue>.Enumerator enumerator = default(List<ArgumentValue>.Enumerator);
			try
			{
				// This field order is the binary layout: Name, AssemblyName, Type and Value as
				// length-prefixed strings, then the token as a 4-byte int, then a 16-bit child
				// count.
				WriteString(writer, Name);
				WriteString(writer, AssemblyName);
				WriteString(writer, Type);
				WriteString(writer, Value);
				writer.Write(FieldToken);
				// As in ArgumentSet, the short cast limits one node to 32767 children.
				writer.Write((short)InstanceProperties.Count);
				enumerator = InstanceProperties.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						enumerator.Current.Write(writer);
					}
				}
				finally
				{
					enumerator.Dispose();
				}
			}
			catch (Exception ex)
			{
				HYK.B(ex, this, writer, enumerator);
				throw;
			}
		}

		private static void WriteString(BinaryWriter writer, string text)
		{
			try
			{
				// BinaryWriter.Write(string) throws on null, so null is replaced by an empty
				// string; a reader therefore cannot tell null text from empty text.
				if (string.IsNullOrEmpty(text))
				{
					writer.Write(string.Empty);
					return;
				}
				writer.Write(text);
			}
			catch (Exception ex)
			{
				HYK.D(ex, writer, text);
				throw;
			}
		}
	}
}
