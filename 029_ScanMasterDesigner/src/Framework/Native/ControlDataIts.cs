/*
 * A sequential-layout value type holding two private ints. Equality and hashing are left to the
 * ValueType base, and the == and != operators route through Equals. Every override sends any
 * exception to Telemetry.InternalTrace and then rethrows it.
 */
using System;
using System.Runtime.InteropServices;

namespace ScanMasterDesigner.Framework.Native
{
    [StructLayout(LayoutKind.Sequential)]
    public struct ControlDataIts
    {
        public override bool Equals(object obj)
        {
            try
            {
                // ValueType.Equals returns false unless obj is a boxed ControlDataIts. If it is,
                // the result is true only when char_size and char_count are both equal.
                return base.Equals(obj);
            }
            catch (Exception e1)
            {
                Telemetry.InternalTrace(e1, this, obj);
                throw;
            }
        }

        public override int GetHashCode()
        {
            try
            {
                return base.GetHashCode();
            }
            catch (Exception e1)
            {
                Telemetry.InternalTrace(e1, this);
                throw;
            }
        }

        public static bool operator ==(ControlDataIts first, ControlDataIts second)
        {
            try
            {
                // Passing second to Equals(object) boxes it, so each == or != comparison
                // allocates.
                return first.Equals(second);
            }
            catch (Exception erx)
            {
                Telemetry.InternalTrace(erx, first, second);
                throw;
            }
        }

        public static bool operator !=(ControlDataIts first, ControlDataIts second)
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

        /// <summary>
        /// Under LayoutKind.Sequential the declaration order is the marshaled order, so these two
        /// ints must stay in this sequence.
        /// </summary>
        int char_size;
        int char_count;
    }
}
