/*
 * Two plain property holders describing a write port's type and identity. IxtadorWritePort fills
 * one of each in its constructor and writes them field by field when saving a format before
 * version 5. When loading such a file it keeps only the stored type id, which picks the pin
 * layout, and reads past the remaining fields.
 */
using System;
using Ixtador.Framework.Util;
using Ixtador.Framework;
using Ixtador.Framework.Serialize;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// Port type as stored in pre-version-5 files; only IxtadorWritePort uses it, for the old
    /// format.
    /// </summary>
    internal class IOPortType

    {

        private int m_index;

        private int m_typeId;

        /// <summary>
        /// Null until set. The old-format writer passes TypeName straight to
        /// BinaryWriter.Write(string), which throws ArgumentNullException on null.
        /// </summary>
        private string m_typeName = null ;

        public IOPortType()

        {

        }

        public int Index

        {

            get

            {

                return this.m_index;

            }

            set

            {

                this.m_index = value;

            }

        }

        public int TypeId

        {

            get

            {

                return this.m_typeId;

            }

            set

            {

                this.m_typeId = value;

            }

        }

        public string TypeName

        {

            get

            {

                return m_typeName;

            }

            set

            {

                m_typeName = value;

            }

        }

    }

    /// <summary>
    /// Name, index and type id of a port. The IxtadorWritePort constructor sets Name and Index but
    /// not TypeId, so TypeId is saved as 0 unless a caller sets it.
    /// </summary>
    internal class IOPortInfo
    {
        private string m_name;
        private int m_index;
        private int m_typeId;
        public IOPortInfo()
        {
        }
        public string Name
        {
            get
            {
                return this.m_name;
            }
            set
            {
                this.m_name = value;
            }
        }

        public int Index
        {
            get
            {
                return m_index;
            }
            set
            {
                m_index = value;
            }
        }
        public int TypeId
        {
            get
            {
                return this.m_typeId;
            }
            set
            {
                this.m_typeId = value;
            }
        }
        
    }
}
