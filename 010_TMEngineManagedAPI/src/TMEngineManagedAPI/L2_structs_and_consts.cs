/*
 * Fixed compile-time limits for device, probe, channel, sync-domain and message sizes, with no
 * logic or state.
 */
namespace TMEngineManagedAPI
{
    public class L2_structs_and_consts
    {
        public const int MAX_AVAILABLE_DEVICES = 256;
        /// <summary>
        /// Sixteen devices per domain times MAX_AVAILABLE_SYNC_DOMAINS (16) gives 256, equal to
        /// MAX_AVAILABLE_DEVICES.
        /// </summary>
        public const int MAX_DEVICES_PER_SYNC_DOMAIN = 16;
        public const int MAX_PROBES_PER_DEVICE = 16;
        public const int MAX_AVAILABLE_PROBES = 64;
        public const int MAX_GSB_PROBE_CHANNELS = 8;
        public const int MAX_GSB_COMMAND_CHANNELS = 8;
        public const int MAX_AVAILABLE_TEST_POINTS = 128;
        public const int MAX_AVAILABLE_SYNC_DOMAINS = 16;
        public const int MAX_PROBE_NAME_LENGTH = 80;

        public const int MAX_MESSAGE_DATA_SIZE = (128 * 1024);  // 128kb 
        /// <summary>
        /// The 512-byte minimum equals L2_USB_PACKET_LENGTH.
        /// </summary>
        public const int MIN_MESSAGE_DATA_SIZE = (512);         // 512
        public const int MAX_RESP_MESSAGE_DATA_SIZE = (4 * 1024);  //4kb   
        public const int SPK_PROBE_BUFFER_SIZE = (64 * 1024);    // 64kb
        public const int MAX_AVAIL_ENABLED_PROBES = 8;
        public const int L2_USB_PACKET_LENGTH = 512;
        public const int SPK_STD_STRING_LEN = 80;
        public const int L2_MESSAGE_HEADER_LENGTH = 20; // 5*4 bytes
        /// <summary>
        /// The response header is one 4-byte word longer than the 20-byte request header.
        /// </summary>
        public const int L2_MESSAGE_RESPONSE_HEADER_LENGTH = 24; // 6*4 bytes
    }
}
