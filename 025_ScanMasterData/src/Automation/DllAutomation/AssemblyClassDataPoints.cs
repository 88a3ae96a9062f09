/*
 * Models the parts of an assembly picked for automation as a tree: namespaces hold classes,
 * classes hold selected members, and methods and constructors hold parameters. Each level writes
 * its own fields, then a count, then its children, and reads them back in the same order. Members
 * are polymorphic: DllClass writes each member's MemberType name before the member, and on reading
 * turns that name back into a MemberTypes value to choose the subclass through CreateClassMember.
 * Subclasses call the base Serialize or Deserialize first, so Name and IsStatic lead every
 * member's record.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using DLLReader;
using Ixtador.Framework.Serialize;
using ScanMaster.Data;

namespace ScanMaster.Data.Automation.DllAutomation
{
    public class ClassConstructor : ClassMember
    {

        public ObservableCollection<MemberParameterInfo> ParameterTypes { get; private set; }

        public override MemberTypes MemberType
        {
            get { return MemberTypes.Constructor; }
        }

        public ClassConstructor()
        {
            ParameterTypes = new ObservableCollection<MemberParameterInfo>();
        }

        /// <summary>
        /// After the base fields this writes only a parameter count and the parameters; unlike
        /// ClassMethod, there is no return type.
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            base.Serialize(writer);

            writer.Write(ParameterTypes.Count);
            foreach (var classMemberType in ParameterTypes)
            {
                classMemberType.Serialize(writer);
            }
        }

        public override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);

            // Parameters are added to ParameterTypes without clearing it, so this expects a
            // freshly constructed object.
            int parameterCount = reader.ReadInt32();
            for (int i = 0; i < parameterCount; i++)
            {
                var item = new MemberParameterInfo();
                item.Deserialize(reader);
                ParameterTypes.Add(item);
            }
        }
    }
    public abstract class ClassMember
    {
        #region Public Properties

        /// <summary>
        /// DllClass writes this as a string ahead of each member and uses it on reading to choose
        /// the subclass.
        /// </summary>
        public abstract MemberTypes MemberType { get; }

        public string Name { get; set; }

        public bool IsStatic { get; set; }

        #endregion Public Properties

        #region Public Methods

        public virtual void Serialize(BinaryWriter writer)
        {
            SerializeHelper.SerializeStringAsBytes(writer, Name);
            writer.Write(IsStatic);
        }

        public virtual void Deserialize(BinaryReader reader)
        {
            Name = SerializeHelper.DeserializeStringAsBytes(reader);
            IsStatic = reader.ReadBoolean();
        }

        /// <summary>
        /// Only Method, Property and Constructor are handled; every other MemberTypes value returns
        /// null.
        /// </summary>
        public static ClassMember CreateClassMember(MemberTypes memberType)
        {
            switch (memberType)
            {
                case MemberTypes.Method:
                    return new ClassMethod();
                case MemberTypes.Property:
                    return new ClassProperty();
                case MemberTypes.Constructor:
                    return new ClassConstructor();

                default:
                    return null;
            }
        }

        #endregion
    }
    public class ClassMethod : ClassMember
    {
        #region Public Properties

        /// <summary>
        /// Parameters are written and read back in the order they appear in this list.
        /// </summary>
        public ObservableCollection<MemberParameterInfo> ParameterTypes { get; private set; }

        public DotNetDataType MethodReturnType { get; set; }

        public override MemberTypes MemberType
        {
            get { return MemberTypes.Method; }
        }

        #endregion Public Properties

        #region Constructors

        public ClassMethod()
        {
            ParameterTypes = new ObservableCollection<MemberParameterInfo>();
        }

        #endregion Constructors

        #region Public Methods

        public override void Serialize(BinaryWriter writer)
        {
            base.Serialize(writer);

            // The return type is stored as its ToString text and read back through
            // ConversionUtil.GetDataTypeFromSystemDataType. It comes before the parameter list, so
            // Deserialize reads it first.
            SerializeHelper.SerializeStringAsBytes(writer, MethodReturnType.ToString());
            writer.Write(ParameterTypes.Count);
            foreach (var classMemberType in ParameterTypes)
            {
                classMemberType.Serialize(writer);
            }
        }

        public override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            MethodReturnType =ConversionUtil.GetDataTypeFromSystemDataType( SerializeHelper.DeserializeStringAsBytes(reader));
            int parameterCount = reader.ReadInt32();
            for (int i = 0; i < parameterCount; i++)
            {
                var item = new MemberParameterInfo();
                item.Deserialize(reader);
                ParameterTypes.Add(item);
            }
        }

        #endregion
    }
    public class ClassNamespace
    {
        #region Public Properties

        public string Name { get; set; }

        public Collection<DllClass> ClassList { get; private set; }

        #endregion Public Properties

        #region Constructors

        public ClassNamespace()
        {
            ClassList = new Collection<DllClass>();
        }

        #endregion Constructors

        #region Public Methods

        public void Serialize(BinaryWriter writer)
        {
            SerializeHelper.SerializeStringAsBytes(writer, Name);
            // The count prefix tells Deserialize how many DllClass records follow the name.
            writer.Write(ClassList.Count);
            foreach (var c in ClassList)
            {
                c.Serialize(writer);
            }
        }

        public void Deserialize(BinaryReader reader)
        {
            Name  = SerializeHelper.DeserializeStringAsBytes(reader);
            int count = reader.ReadInt32();
            // Classes are appended to ClassList without clearing it.
            for (int i = 0; i < count; i++)
            {
                var c = new DllClass();
                c.Deserialize(reader);
                ClassList.Add(c);
            }
        }

        #endregion Public Methods
    }
    public class ClassProperty : ClassMember
    {
        #region Public Properties

        public DotNetDataType PropertyDataType { get; set; }

        public bool CanRead { get; set; }
        
        public bool CanWrite { get; set; }

        public override MemberTypes MemberType
        {
            get { return MemberTypes.Property; }
        }

        #endregion Public Properties

        #region Public Methods

        public override void Serialize(BinaryWriter writer)
        {
            base.Serialize(writer);
            // After the base fields the record holds the data type text, then CanRead, then
            // CanWrite.
            SerializeHelper.SerializeStringAsBytes(writer, PropertyDataType.ToString());
            writer.Write(CanRead);
            writer.Write(CanWrite);
        }

        public override void Deserialize(BinaryReader reader)
        {
            base.Deserialize(reader);
            PropertyDataType = ConversionUtil.GetDataTypeFromSystemDataType(SerializeHelper.DeserializeStringAsBytes(reader));
             CanRead= reader.ReadBoolean();
             CanWrite= reader.ReadBoolean();
        }

        #endregion Public Methods
    }
    public class DllClass
    {
        #region Public Properties

        public string ClassName { get; set; }

        public Collection<ClassMember> SelectedMembers { get; private set; }

        #endregion Public Properties

        #region Public Methods

        public void Serialize(BinaryWriter writer)
        {
            SerializeHelper.SerializeStringAsBytes(writer, ClassName);
            writer.Write(SelectedMembers.Count);
            foreach (var classMember in SelectedMembers)
            {
                // The member kind name comes before each member so Deserialize knows which
                // subclass to create before reading its fields.
                SerializeHelper.SerializeStringAsBytes(writer,classMember.MemberType.ToString());
                classMember.Serialize(writer);
            }
        }

        public void Deserialize(BinaryReader reader)
        {
            ClassName = SerializeHelper.DeserializeStringAsBytes(reader);
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                // ConversionUtil.GetMemberType maps the saved name to a MemberTypes value.
                // CreateClassMember then builds an empty member of that kind, which reads its own
                // fields.
                var data = ClassMember.CreateClassMember( ConversionUtil.GetMemberType(SerializeHelper.DeserializeStringAsBytes(reader)));
                data.Deserialize(reader);
                SelectedMembers.Add(data);
            }
        }

        #endregion Public Methods

        #region Constructors

        public DllClass()
        {
            // SelectedMembers exists from construction and its setter is private, so Deserialize
            // appends to it.
            SelectedMembers = new Collection<ClassMember>();
        }

        #endregion
    }
}
