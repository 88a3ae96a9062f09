/*
 * A sequential value type whose three private fields, a window handle, a pointer-sized id and an
 * unsigned code, follow the field order of the Win32 NMHDR header. Each property reads or writes
 * one field, passing any exception to Telemetry.InternalTrace before rethrowing it. Equality is
 * left to ValueType, so two values are equal only when all three fields match.
 */
using System;
using System.Runtime.InteropServices;

namespace ScanMasterDesigner.Framework.Native
{
    /// <summary>
    /// CLSCompliant(false) is needed because the public Code property is a uint. Sequential layout
    /// keeps the fields in declaration order for marshaling.
    /// </summary>
    [StructLayout(LayoutKind.Sequential), CLSCompliant(false)]
    public struct NotificationMessageHandler
    {
        #region required message
        public IntPtr HwndFrom
        {
            get 
            {
                try
                {
                    return hwndFrom;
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
                    hwndFrom = value;
                }
                catch (Exception erx)
                {
                    Telemetry.InternalTrace(erx, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// idFrom is held as IntPtr so it is pointer-sized, taking 4 bytes in a 32-bit process and
        /// 8 in a 64-bit one.
        /// </summary>
        public IntPtr From
        {
            get 
            {
                try
                {
                    return idFrom;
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
                    idFrom = value;
                }
                catch (Exception erx)
                {
                    Telemetry.InternalTrace(erx, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Notification codes are unsigned here, so a negative code constant has to be cast to uint
        /// before it is compared with or assigned to Code.
        /// </summary>
        public uint Code
        {
            get 
            {
                try
                {
                    return code;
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
                    code = value;
                }
                catch (Exception erx)
                {
                    Telemetry.InternalTrace(erx, this, value);
                    throw;
                }
            }
        }
        #endregion

        /// <summary>
        /// ValueType.Equals compares hwndFrom, idFrom and code, and returns false for any obj that
        /// is not a boxed NotificationMessageHandler.
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {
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

        /// <summary>
        /// Both operators box second and delegate to Equals, so they agree with it in every case.
        /// </summary>
        public static bool operator ==(NotificationMessageHandler first, NotificationMessageHandler second)
        {
            try
            {
                return first.Equals(second);
            }
            catch (Exception erx)
            {
                Telemetry.InternalTrace(erx, first, second);
                throw;
            }
        }

        public static bool operator !=(NotificationMessageHandler first, NotificationMessageHandler second)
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

        #region private member
        /// <summary>
        /// hwndFrom, idFrom, code is the marshaled order; reordering or inserting fields would
        /// shift every offset that native code expects.
        /// </summary>
        private IntPtr hwndFrom;
        private IntPtr idFrom;
        private uint code;
        #endregion
    }
}
