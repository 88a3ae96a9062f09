/*
 * Holds one named argument's assembly name, type name, value and field token, plus nested child
 * arguments, and writes them recursively to a BinaryWriter. Write emits four strings, an Int32
 * token and an Int16 child count. It then calls each child's own Write, so the output is
 * depth-first. MethodArgument and MethodArgumentCollection wrap lists of these records with the
 * same count-then-items layout. Every accessor and method catches an exception, passes it and the
 * current state to OKK, and rethrows it with `throw;`, so the original exception still reaches the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace A
{
    /// <summary>
    /// The constructor does not set Value, so it stays null until assigned; Write then turns that
    /// null into an empty string.
    /// </summary>
    internal class ArgumentProperty
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string name;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string assemblyName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string typeName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string argumentValue;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int fieldToken;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<ArgumentProperty> instanceProperties;
        /// <summary>
        /// Name, type and assembly name can only be set here because their setters are private. The
        /// child list starts empty, so Write emits a zero count for a leaf without a null check.
        /// </summary>
        public ArgumentProperty(string name, int fieldToken, string type, string assemblyName)
        {
            this.Name = name;
            this.Type = type;
            this.AssemblyName = assemblyName;
            this.FieldToken = fieldToken;
            this.InstanceProperties = new List<ArgumentProperty>();
        }

        private string Name
        {
            get
            {
                // Every accessor uses this same wrapper: the object, plus the new value in
                // setters, goes to OKK, then `throw;` rethrows with the original stack.
                try
                {
                    return this.name;
                }
                catch (Exception ex)
                {
                    OKK.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.name = value;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, (object)this, (object)value);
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
                    return this.assemblyName;
                }
                catch (Exception ex)
                {
                    OKK.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.assemblyName = value;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, (object)this, (object)value);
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
                    return this.typeName;
                }
                catch (Exception ex)
                {
                    OKK.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.typeName = value;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, (object)this, (object)value);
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
                    return this.argumentValue;
                }
                catch (Exception ex)
                {
                    OKK.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.argumentValue = value;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, (object)this, (object)value);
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
                    return this.fieldToken;
                }
                catch (Exception ex)
                {
                    OKK.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.fieldToken = value;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        public List<ArgumentProperty> InstanceProperties
        {
            get
            {
                try
                {
                    return this.instanceProperties;
                }
                catch (Exception ex)
                {
                    OKK.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this.instanceProperties = value;
                }
                catch (Exception ex)
                {
                    OKK.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Record layout in order: Name, AssemblyName, Type and Value as length-prefixed strings,
        /// FieldToken as Int32, the child count as Int16, then each child's record. A reader must
        /// follow the same order. Example: a property with two leaf children writes its five
        /// fields, the short 2, then two records that each end in the short 0.
        /// </summary>
        public void Write(BinaryWriter writer)
        {
            List<ArgumentProperty>.Enumerator enumerator = default;
            ArgumentProperty property = default;
            try
            {
                ArgumentProperty.WriteString(writer, this.Name);
                ArgumentProperty.WriteString(writer, this.AssemblyName);
                ArgumentProperty.WriteString(writer, this.Type);
                ArgumentProperty.WriteString(writer, this.Value);
                writer.Write(this.FieldToken);
                // The count is cast to short, so the field holds 16 bits. Above 32767 the value
                // wraps to a negative number, while the loop still writes every child.
                writer.Write((short)this.InstanceProperties.Count);
                enumerator = this.InstanceProperties.GetEnumerator();
                // The inner finally disposes the enumerator even when a child's Write throws, and
                // it runs before the outer catch collects the state.
                try
                {
                    while (enumerator.MoveNext())
                    {
                        property = enumerator.Current;
                        property.Write(writer);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
            }
            catch (Exception ex)
            {
                // The state passed along includes the enumerator and the last child reached, which
                // is the one whose Write was in progress.
                OKK.E(ex, (object)this, (object)writer, (object)enumerator, (object)property);
                throw;
            }
        }

        /// <summary>
        /// BinaryWriter.Write(string) throws on null, so null and empty both become an empty
        /// string, written as a single zero length byte. A reader therefore gets back an empty
        /// string, never null.
        /// </summary>
        private static void WriteString(BinaryWriter writer, string text)
        {
            bool flag = default;
            try
            {
                flag = string.IsNullOrEmpty(text);
                if (flag)
                {
                    writer.Write(string.Empty);
                }
                else
                    writer.Write(text);
            }
            catch (Exception ex)
            {
                OKK.B(ex, (object)writer, (object)text, (object)flag);
                throw;
            }
        }
    }

}
