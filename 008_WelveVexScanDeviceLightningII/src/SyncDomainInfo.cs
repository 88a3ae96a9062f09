/*
 * Carries one sync domain's handle, name, unique id, controller type, status and a reserved
 * integer through plain properties, and SizeOfSyncDomainInfo reports a fixed byte count for the
 * matching record.
 */
using System;
using System.Runtime.InteropServices;
using LorneLor.CommonLib.Protocol;

namespace WelveVex.ScanDevice.LightningII
{
    /// <summary>
    /// Auto layout lets the runtime reorder fields, and Marshal.SizeOf rejects such a struct, so
    /// the byte count comes from SizeOfSyncDomainInfo.
    /// </summary>
    [StructLayout(LayoutKind.Auto, Pack = 1)]
    public struct SyncDomainInfo
    {
        private UInt32 handle;
        private string name;
        private UInt32 uniqueId;
        private ControllerType controllerType;
        private ControllerStatus status;
        private Int32 reservedD;

        /// <summary>
        /// UInt32 is not CLS-compliant, so public members exposing it carry this attribute.
        /// </summary>
        [CLSCompliant(false)]
        public UInt32 Handle
        {
            get { return handle; }
            set { handle = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public ControllerType ControllerType
        {
            get { return controllerType; }
            set { controllerType = value; }
        }

        [CLSCompliant(false)]
        public UInt32 UniqueId
        {
            get { return uniqueId; }
            set { uniqueId = value; }
        }

        public ControllerStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        public Int32 ReservedD
        {
            get { return reservedD; }
            set { reservedD = value; }
        }

        public static int SizeOfSyncDomainInfo()
        {
            int dNameSize = 4;
            int CNameSize = 80;
            int DocArraySize = 4;
            int EMachineSize = 4;
            int DBufferStatusSize = 4;
            int DContinuousDoneSize = 4;

            // Five 4-byte slots plus one 80-byte slot: 20 + 80 = 100 bytes, fixed and independent
            // of the Name length.
            int sizeOfStructure = dNameSize + CNameSize + DocArraySize + EMachineSize + DBufferStatusSize + DContinuousDoneSize;
            return sizeOfStructure;
        }
    }
}
