using System;
using System.Runtime.InteropServices;

namespace TMEngineManagedAPI
{
    public class DomainConfigTypes
    {
        // DEVICE_TELDENO_TYPE (outpin) definitions
        public const int SWITCH = 0x10; // enable bit

        // DOMAIN_IO_CONFIG_TYPE:Bridge subtypes
        [Serializable]
        public struct HSCI_CONFIG_TYPE
        {
            /// <summary>
            /// Field order and types follow the native layout, so reordering or retyping any field
            /// shifts every later offset in the marshalled block.
            /// </summary>
            private UInt32 BridgeDevice;
            private UInt32 HeadDevice;
            private UInt32 TailDevice;
            private UInt32 CMDInputChan0;
            private UInt32 CMDInputChan1;
            /// <summary>
            /// ByValArray inlines exactly two STATUS_CONFIG_TYPE elements; the managed array must
            /// hold exactly SizeConst elements when marshalled.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            private STATUS_CONFIG_TYPE[] Status;
        };

        /// <summary>
        /// Each element is two UInt32 fields plus four inline BIT_CONFIG_TYPE entries of 8 bytes
        /// each, 8 + 32 = 40 bytes.
        /// </summary>
        [Serializable]
        public struct STATUS_CONFIG_TYPE
        {
            private UInt32 Enable;
            private UInt32 Channel;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            private BIT_CONFIG_TYPE[] BitCfg;
        }

        [Serializable]
        public struct BIT_CONFIG_TYPE
        {
            private UInt32 Select;
            private UInt32 Polarity;
        } // sizeof == 8

        /// <summary>
        /// Twelve UInt32 fields, so this block is 48 bytes and contributes that much to
        /// DOMAIN_IO_CONFIG_TYPE.
        /// </summary>
        [Serializable]
        public struct BRIDGE_CONFIG_TYPE
        {
            private UInt32 WaitAEn;	// enable bit in bit-0
            private UInt32 WaitAMask;	// event 'mask bit = event to respond
            private UInt32 WaitBEn;	// enable bit in bit-0
            private UInt32 WaitBMask;	// event 'mask bit = event to respond
            private UInt32 MaxWait;
            private UInt32 CmdChanMask;	        // one bit per enabled command channel
            private UInt32 AvailCmdChanMask;	// one bit per enabled command channel
            private UInt32 StatChanMask;
            private UInt32 AvailStatChanMask;
            private UInt32 StatFrameCount;		// number of bits time between status frames
            private UInt32 ControlRegSet;        // t509 CONTROL register
            private UInt32 ControlRegClr;        // t509 CONTROL register, clear teldeno
        }

        [Serializable]
        public struct DEVICE_CONFIG_TYPE
        {
            private HSCI_CONFIG_TYPE HSCI;
            /// <summary>
            /// Four output pin entries are inlined, 4 * 8 = 32 bytes, and must be filled to exactly
            /// that count before marshalling.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            private BIT_CONFIG_TYPE[] OutPin;
            private UInt32 InPinConfig;
            private UInt32 SPIConfig;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            private UInt32[] ConfigReset;
            private UInt32 MOFOffset;
        }

        /// <summary>
        /// Size, Rev and DomainID occupy bytes 0 to 11, so Bridge starts at offset 12 and the two
        /// end configs follow it at 16 bytes each.
        /// </summary>
        [Serializable]
        public struct DOMAIN_IO_CONFIG_TYPE
        {
            private UInt32 Size;						// 0 - 3
            private UInt32 Rev;						    // 4 - 7
            private UInt32 DomainID;					// 8 - 11
            private BRIDGE_CONFIG_TYPE Bridge;		// Bridge specific config
            private END_CONFIG_TYPE HeadDeviceConfig;
            private END_CONFIG_TYPE TailDeviceConfig;
            /// <summary>
            /// Sixteen device slots are always inlined, matching
            /// L2_structs_and_consts.MAX_DEVICES_PER_SYNC_DOMAIN; unused slots still take space.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            private DEVICE_CONFIG_TYPE[] Device;     // Slave device configs
        }

        /// <summary>
        /// Four UInt32 fields, 16 bytes; which of LoopClock or LockStrobe applies depends on
        /// whether this is the head or tail device.
        /// </summary>
        [Serializable]
        public struct END_CONFIG_TYPE
        {
            private UInt32 LoopClock;		// bit-0 is enable bit - 1 if head device
            private UInt32 LockStrobe;		// bit0 == lock; bit1 == strobe - 1 if tail device
            private UInt32 ClockFrequency;
            private UInt32 Channels;
        } // sizeof == 16

    }; // class DomainConfigTypes 
}
