/*
 * Declares the size limits for the native L2 interface and imports the native call that lists sync
 * domains. IsL2ServoConnected goes through GetSyncDomains, which hands the native function a fixed
 * array of 16 descriptors and gets back a count. Both an error code and a count of zero become 0,
 * so "not connected" covers both cases. Ref<T> is a separate wrapper that holds a single value,
 * and implicit conversions let it stand in for that value.
 */
using System;
using System.Runtime.InteropServices;

namespace Renbetix.FirmwareLoader
{
    public class L2Check
    {
 
        public class L2_structs_and_consts
        {
            public const Int32 MAX_AVAILABLE_DEVICES = 256;
            public const Int32 MAX_DEVICES_PER_SYNC_DOMAIN = 16;
            public const Int32 MAX_PROBES_PER_DEVICE = 16;
            public const Int32 MAX_AVAILABLE_PROBES = 64;
            public const Int32 MAX_GSB_PROBE_CHANNELS = 8;
            public const Int32 MAX_GSB_COMMAND_CHANNELS = 8;
            public const Int32 MAX_AVAILABLE_TEST_POINTS = 128;
            public const Int32 MAX_AVAILABLE_SYNC_DOMAINS = 16;
            public const Int32 MAX_PROBE_NAME_LENGTH = 80;
            public const Int32 MAX_MESSAGE_DATA_SIZE = (128 * 1024);
            public const Int32 MIN_MESSAGE_DATA_SIZE = 512;
            public const Int32 MAX_RESP_MESSAGE_DATA_SIZE = 512;
            public const Int32 SPK_PROBE_BUFFER_SIZE = (32 * 2048);
            public const Int32 MAX_AVAIL_ENABLED_PROBES = 8;
            public const Int32 L2_USB_PACKET_LENGTH = 512;
            public const Int32 MAX_FILTERS = 4;
            public const Int32 SPK_STD_STRING_LEN = 80;
            /// <summary>
            /// 16 bytes of header plus 4 bytes for the first timestamp, giving 20.
            /// </summary>
            public const Int32 L2_MESSAGE_HEADER_LENGTH = 16 + 4;  /* 16  + 4 for the 1st timestamp */
            /// <summary>
            /// The request header plus 4 more bytes for the second timestamp, giving 24.
            /// </summary>
            public const Int32 L2_MESSAGE_RESPONSE_HEADER_LENGTH = 16 + 4 + 4 /* 16 + 4 + 4 for the 2nd timestamp */;
        }

        //Entrypoint: spk_get_sync_domains
        //Prototype: uint32_t spk_get_sync_domains
        //(SyncDomainDescriptor *syncDomains, uint32_t syncDomainLen, 
        // uint32_t *p_numberOfSyncDomains);

        [DllImport("ScanPack.dll", EntryPoint = "spk_get_sync_domains")] 
        public static extern UInt32 spk_get_sync_domains([In, Out] SyncDomainDescriptor[] syncDomains, UInt32 syncDomainLen, ref UInt32 p_numberOfSyncDomains);

        // Simplified return value for when we only want to know if the L2 boards are
        // connected
        public static bool IsL2ServoConnected() {
            // The native error path is folded into the same 0 as "no domains found", so callers
            // cannot tell a failed query apart from an empty one.
            return GetSyncDomains() != 0;
        }

        private static UInt32 GetSyncDomains() {
            // This is a local 16, independent of MAX_AVAILABLE_SYNC_DOMAINS, although the two
            // values are equal.
            int MAX_SYNC_DOMAINS = 16;
            
            SyncDomainDescriptor[] SDD = new SyncDomainDescriptor[MAX_SYNC_DOMAINS];
            
            UInt32 n = 0; 
 
            Int32 err = 0;
            // The array is marshalled [In, Out], so the native side fills the descriptors in
            // place, and the count arrives through the ref parameter. The unsigned status is
            // reinterpreted as signed only so it can be compared with 0.
            err = (Int32) spk_get_sync_domains(SDD, (uint) MAX_SYNC_DOMAINS, ref n);

            if(err != 0) {
                // Any count the native side wrote before failing is discarded.
                n = 0;
            }

            return n;
        }

        /// <summary>
        /// The field order and the two inline 80-character strings define the layout the native
        /// side writes. With ByValTStr the SizeConst counts the terminator, so each name holds at
        /// most 79 characters.
        /// </summary>
        public struct SyncDomainDescriptor
        {
            public UInt32 handle;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string name;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string shortname;
        }
    }

    // Convenience class to allow `ref` of `out` parameters to
    // second-level functions.
    public class Ref<T>
    {
        public Ref() { }
        public Ref(T value) { Value = value; }
        public T Value { get; set; }
        /// <summary>
        /// A null Value prints as an empty string instead of throwing.
        /// </summary>
        public override string ToString() { return Value == null ? "" : Value.ToString(); }
        /// <summary>
        /// Converting a null Ref&lt;T&gt; to T dereferences null and throws.
        /// </summary>
        public static implicit operator T(Ref<T> r) { return r.Value; }
        /// <summary>
        /// Each conversion from T builds a new wrapper, so writes to it do not reach the variable
        /// it came from.
        /// </summary>
        public static implicit operator Ref<T>(T value) { return new Ref<T>(value); }
    }

}
