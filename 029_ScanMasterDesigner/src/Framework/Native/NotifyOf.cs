/*
 * A sequential value type that places a NotificationMessageHandler header first, followed by two
 * pointer-sized fields. Because the header sits at offset zero, a pointer to this structure can
 * also be read as a bare header. The properties copy values in and out, passing any exception to
 * Telemetry.InternalTrace before rethrowing it. Equality is left to ValueType and compares the
 * stored pointer values, not the text they point to.
 */
using System;
using System.Runtime.InteropServices;

namespace ScanMasterDesigner.Framework.Native
{
    /// <summary>
    /// CLSCompliant(false) is required because the struct exposes NotificationMessageHandler, which
    /// is itself marked non-CLS-compliant.
    /// </summary>
    [StructLayout(LayoutKind.Sequential), CLSCompliant(false)]
    public struct NotifyOf
    {
        /// <summary>
        /// NMHDR
        /// </summary>
        public NotificationMessageHandler HandleR
        {
            get 
            {
                try
                {
                    // The header is a struct, so this returns a copy. To change one of its fields,
                    // modify the copy and assign the whole value back through HandleR.
                    return this.handleR;
                }
                catch (Exception erx)
                {
                    Telemetry.InternalTrace(erx, this);
                    throw;
                }
            }
            
            set 
            {
                try
                {
                    this.handleR = value;
                }
                catch (Exception erx)
                {
                    Telemetry.InternalTrace(erx, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// pszFile
        /// </summary>
        public IntPtr OpenFileName
        {
            // This is a raw pointer, not a string. The reader must marshal what it points to, and
            // nothing in this struct allocates or frees that memory.
            get 
            {
                try
                {
                    return openFileName;
                }
                catch (Exception erx)
                {
                    Telemetry.InternalTrace(erx, this);
                    throw;
                }
            }
            set 
            {
                try
                {
                    openFileName = value;
                }
                catch (Exception erx)
                {
                    Telemetry.InternalTrace(erx, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// pszFile[cchMax]
        /// </summary>
        public IntPtr FileNameShareViolation
        {
            // Like OpenFileName, this holds only an address. The text at that address has to be
            // read with Marshal and is never owned by this struct.
            get 
            {
                try
                {
                    return fileNameShareViolation;
                }
                catch (Exception erx)
                {
                    Telemetry.InternalTrace(erx, this);
                    throw;
                }
            }
            set 
            {
                try
                {
                    fileNameShareViolation = value;
                }
                catch (Exception erx)
                {
                    Telemetry.InternalTrace(erx, this, value);
                    throw;
                }
            }
        }

        public override bool Equals(object obj)
        {
            try
            {
                // Two values are equal only when the header and both pointer values match. Two
                // different buffers holding the same text compare as unequal.
                return base.Equals(obj);
            }
            catch (Exception erx)
            {
                Telemetry.InternalTrace(erx, this, obj);
                throw;
            }
        }

        public override int GetHashCode()
        {
            try
            {
                return base.GetHashCode();
            }
            catch (Exception erx)
            {
                Telemetry.InternalTrace(erx, this);
                throw;
            }
        }

        public static bool operator ==(NotifyOf first, NotifyOf second)
        {
            try
            {
                // The operators box second and reuse Equals, so == and != always agree with it.
                return first.Equals(second);
            }
            catch (Exception erx)
            {
                Telemetry.InternalTrace(erx, first, second);
                throw;
            }
        }

        public static bool operator !=(NotifyOf first, NotifyOf second)
        {
            try
            {
                return (first.Equals(second) == false);
            }
            catch (Exception erx)
            {
                Telemetry.InternalTrace(erx, first, second);
                throw;
            }
        }

        #region private data
        /// <summary>
        /// Declaration order sets the marshaled layout: header first, then openFileName, then
        /// fileNameShareViolation.
        /// </summary>
        NotificationMessageHandler handleR;
        IntPtr openFileName;
        /// <summary>
        /// To find out to which file we are refering
        /// </summary>
        IntPtr fileNameShareViolation;
        #endregion
    }
}
