using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using TMEngineManagedAPI;


namespace LorneLor.LxMessageMain
{
    [ComVisible(false)]
    public enum InvokeState
    {
        Completed,
        Timeout,
        InvokeFailed
    };

    [ComVisible(false)]
    public delegate void MessageEventHandler(uint uiPayloadHigh, uint uiPayloadLow);
    [ComVisible(false)]
    public delegate void DataEventHandler(uint uiPayloadHigh, uint uiPayloadLow, string strData);
    [ComVisible(false)]
    public delegate void ConnectionEventHandler(string strName, bool bConnected);

    [Serializable]
    public struct L2_VersionInfo
    {
        public uint FPGA_Version;
        public uint DSP_Version;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string NIOS_Version;
    }

    [Serializable]
    public struct L2_PROBE_BRIDGE_CONFIG_TYPE
    {
        public uint FrameCount;
        public uint ProbeChannelMask;
        public uint TriggerMethod;
        public uint unknown;
    }

    [Serializable]
    public struct L2_DEVICE_DESCRIPTOR
    {
        public uint deviceType;     /**< @brief device identifier, values include TML_SPK_LIB_AXIS_DEVICE_TYPE, TML_SPK_LIB_BRIDGE_DEVICE_TYPE, TML_SPK_LIB_INPUT_DEVICE_TYPE, TML_SPK_LIB_OUTPUT_DEVICE_TYPE @ingroup TmlSpkLib */
        public uint l2_address;     /**< @brief the LX/L2 hardware location for this device @ingroup TmlSpkLib */
        public uint gsbLocation;    /**< @brief the GSB channel that this device lives on @ingroup TmlSpkLib */
    }

    public struct L2_BOARD_STATUS_TYPE
    {
        public uint ErrorStatusCode;        /**< @brief If this value is 0, all is well. Otherwise, this value may have the following values: TML_SPK_LIB_CORE_FAULT_PWM_OVER_TEMPERATURE, TML_SPK_LIB_CORE_FAULT_PWM_UNDER_TEMPERATURE, TML_SPK_LIB_CORE_FAULT_PWM_OVERVOLTAGE, TML_SPK_LIB_CORE_FAULT_PWM_STARTUP and TML_SPK_LIB_CORE_PWM_NO_CARD_PRESENT @ingroup TmlSpkLib */ 
        public uint WarningStatusCode;      /**< @brief If this value is 0, all is well. Otherwise, this value may have the following values: TML_SPK_LIB_CORE_FAULT_PWM_OVER_TEMPERATURE, TML_SPK_LIB_CORE_FAULT_PWM_UNDER_TEMPERATURE, or TML_SPK_LIB_CORE_FAULT_PWM_OVERVOLTAGE @ingroup TmlSpkLib */
        public uint DspState;               /**< @brief This field indicates whether the DSP is running normally or has experienced a fault. Its values can be interpreted as Boolean.  Its form is as follows: 0 - normal operation, 1 - a system fault has occured (such as PWM heartbeat loss and commutation phase failure) @ingroup TmlSpkLib */
        public uint IOStatus;               /**< @brief This field indicates whether the DSP must do filtering (i.e. command smoothing) for the USB or Ethernet I/O or if it is only directly copying the commands through. Its values can be interpreted as Boolean.  Its form is as follows: 1 - USB/Ethernet I/O, 0 - Direct I/O @ingroup TmlSpkLib */
    };


    public class TMSpk
    {

        private const int L2FLASH_TUNE_ADDR = 0x000d0000;  // Tune configuration address

        private LxMessage m_lxMessage;
        /// <summary>
        /// Seconds, passed unchanged to every sendAndGetLxData call.
        /// </summary>
        private uint m_timeout = 10; // in s

        public TMSpk(LxMessage lxMessage)
        {
            m_lxMessage = lxMessage;
        }

        public uint spk_get_tune_config(uint syncDomain, uint gsbLoc, out CONFIG_CNTRL_TYPE config)
        {
            L2Msg2 msg = new L2Msg2();
            msg.gsb_loc = gsbLoc;
            msg.messageType = TMEngineManagedAPI.MessageTypes.SPK_MSG_REQ_SYSTEM_CONFIG;
            msg.functionID = TMEngineManagedAPI.LibSpkRequestTypes.TML_SPK_LIB_SYSTEM_CFG_TUNE_CNTRL;//3

            return SendAndGet<CONFIG_CNTRL_TYPE>(syncDomain, ref msg, out config);
        }

        public uint spk_get_system_config(uint syncDomain, uint gsbLoc, out CONFIG_SYSTEM_TYPE config)
        {
            L2Msg2 msg = new L2Msg2();
            msg.gsb_loc = gsbLoc;
            msg.messageType = TMEngineManagedAPI.MessageTypes.SPK_MSG_REQ_SYSTEM_CONFIG;
            msg.functionID = TMEngineManagedAPI.LibSpkRequestTypes.TML_SPK_LIB_SYSTEM_CFG_SYSTEM;

            return SendAndGet<CONFIG_SYSTEM_TYPE>(syncDomain, ref msg, out config);
        }

        public uint spk_get_driver_config(uint syncDomain, uint gsbLoc, out CONFIG_DRIVER_TYPE config)
        {
            L2Msg2 msg = new L2Msg2();
            msg.gsb_loc = gsbLoc;
            msg.messageType = TMEngineManagedAPI.MessageTypes.SPK_MSG_REQ_SYSTEM_CONFIG;
            msg.functionID = TMEngineManagedAPI.LibSpkRequestTypes.TML_SPK_LIB_SYSTEM_CFG_DRIVER;

            return SendAndGet<CONFIG_DRIVER_TYPE>(syncDomain, ref msg, out config);
        }


        /*!
             * @brief Gets the current servo status structure from an LSI.
             * LSI will return a pointer to a servo status struct for the 
             * requested LSI
             * @dependency Only works for a connected LSI which is identified
             * by its unique pGsbLoc. The pGsbLoc for a given connected LSI
             * will not change over the life of a StoryBoard connection.
             * Get the pGsbLoc using the API found in the LsiManager doc.
             * A valid TML_SPK_LIB_Handle is required.
             * @param TML_SPK_LIB_Handle Identifies a handle established through a call to ::tml_spk_connect().
             * @return error code returned by the LSI
             */
        public uint spk_get_L2_servo_status(uint syncDomain, uint gsbLoc, out Servo_status_t pStatus)
        {
            L2Msg2 msg = new L2Msg2();
            msg.gsb_loc = gsbLoc;
            msg.messageType = TMEngineManagedAPI.MessageTypes.SPK_MSG_REQ_SYSTEM_CONFIG;
            msg.functionID = TMEngineManagedAPI.LibSpkRequestTypes.TML_SPK_LIB_SYSTEM_CFG_SERVO_STATUS;

            return SendAndGet<Servo_status_t>(syncDomain, ref msg, out pStatus);
        }

        /*!
            * @brief Gets the  controller's firmware revision numbers (FPGA, DSP, NIOS).
            * This function return the controller's current firmware revision numbers.
            * Past and future firmware might be incompatible, consult with your
            * representative regarding specific firmware revisions.
            * @param TML_SPK_LIB_Handle Identifies a handle established through a call to ::tml_spk_connect().
            * @param *info Describes which computer to use, and any supplementary connection information.
            * @return error code returned by the LSI
            */
        public uint spk_get_controller_info(uint syncDomain, out L2_VersionInfo info)
        {
            L2Msg2 msg = new L2Msg2();
            msg.messageType = TMEngineManagedAPI.MessageTypes.SPK_MSG_REQ_SYSTEM_CONFIG;
            msg.functionID = (uint)TMEngineManagedAPI.LibSpkRequestTypes.TML_SPK_LIB_INFO_VERSIONS;

            uint lxError = SendAndGet<L2_VersionInfo>(syncDomain, ref msg, out info);
            // The low 8 bits of the DSP and FPGA words are dropped, e.g. 0x00010200 becomes
            // 0x00000102; applied even when the request failed and info holds zeros.
            info.DSP_Version >>= 8;
            info.FPGA_Version >>= 8;
            return lxError;
        }

        /*!
             * @brief Returns the controller's sync domain name
             * @param TML_SPK_LIB_Handle Identifies a handle established through a call to ::tml_spk_connect().
             * @return error code returned by the LSI
             */
        public uint spk_get_syncDomain_name(uint syncDomain, out string name)
        {
            L2Msg2 msg = new L2Msg2();
            msg.messageType = TMEngineManagedAPI.MessageTypes.SPK_MSG_REQ_SYSTEM_CONFIG;
            msg.functionID = TMEngineManagedAPI.LibSpkRequestTypes.TML_SPK_LIB_INFO_SYNCDOMAIN_NAME;

            return SendAndGet(syncDomain, ref msg, out name);
        }

        public uint spk_get_cmd_channel(uint syncDomain, uint gsbLoc, uint axis, out uint cmdChan)
        {
            L2Msg2 msg = new L2Msg2();
            msg.gsb_loc = gsbLoc;
            msg.messageType = TMEngineManagedAPI.MessageTypes.SPK_MSG_REQ_SYSTEM_CONFIG;
            msg.functionID = TMEngineManagedAPI.LibSpkRequestTypes.TML_SPK_LIB_SYSTEM_CFG_CMD_CHANNEL;
            msg.subFunctionID = axis;

            return SendAndGet<uint>(syncDomain, ref msg, out cmdChan);
        }

        /*!
         * @brief Read the LSI's current servo parameters
         * This function will return the ServoParams only for the requested model,
         * so the function will fail if the ServoParams do not correspond to the 
         * connected model type.
         * \note This functions cannot be used to differentiate between system wide
         * or drive specific settings that were made during setup.  Such distinctions
         * may not always be relevant.
         * @dependency Only works for a connected LSI which is identified
         * by its unique pGsbLoc. The pGsbLoc for a given connected LSI
         * will not change over the life of a StoryBoard connection.
         * Get the pGsbLoc using the API found in the StoryBoard doc.
         * A valid TML_SPK_LIB_Handle is required.
         * @param TML_SPK_LIB_Handle Identifies a handle established through a call to ::tml_spk_connect().
         * @param ServoParams Structure to receive the servo parameters.
         * @return error code returned by the LSI
         */
        public uint spk_get_servo_params(uint syncDomain, uint gsbLoc, uint tuneID, out Servo_params_type pServoParams)
        {
            L2Msg2 msg = new L2Msg2();
            msg.gsb_loc = gsbLoc;
            msg.messageType = TMEngineManagedAPI.MessageTypes.SPK_MSG_REQ_SYSTEM_CONFIG;
            msg.functionID = TMEngineManagedAPI.LibSpkRequestTypes.TML_SPK_LIB_SYS_CFG_CNTRL_SERVO_PARAMS;
            msg.subFunctionID = tuneID;


            pServoParams = new Servo_params_type();
            Servo_params_wrapper servo_params_wrapper = new Servo_params_wrapper();
            uint lxError = SendAndGet<Servo_params_wrapper>(syncDomain, ref msg, out servo_params_wrapper);
            if (lxError == TMEngineManagedAPI.LSIErrors.SYNCDOMAIN_SUCCESSFUL)
            {
                // The reply carries its own length, which must equal the wrapper's marshalled size
                // or the data is rejected.
                if (servo_params_wrapper.length == Marshal.SizeOf(servo_params_wrapper))
                {
                    pServoParams = servo_params_wrapper.servo_params;
                }
                else
                {
                    lxError = TMEngineManagedAPI.LSIErrors.SYNCDOMAIN_DATA_RETURNED_ERROR;
                }
            }
            return lxError;
        }

        /*!
         * @brief Read the DSP errors
         * Read the DSP's stored error list
         * DSP errors include run time faults such as heartbeat loss, bus voltage anomalies or 
         * over-temperature conditions.
         * @dependency Only works for a connected LSI which is identified
         * by its unique pGsbLoc. The pGsbLoc for a given connected LSI
         * will not change over the life of a PCLink connection.
         * Get the pGsbLoc using the API found in the LibSpk doc.
         * A valid TML_SPK_LIB_Handle is required.
         * @param TML_SPK_LIB_Handle Identifies a handle established through a call to ::tml_spk_connect().
         * @return error code returned by the LSI
         */
        public uint spk_get_dsp_error_codes(uint syncDomain, uint gsbLoc, out List<uint> errorList)
        {
            errorList = new List<uint>();

            L2Msg2 msg = new L2Msg2();
            msg.gsb_loc = gsbLoc;
            msg.messageType = TMEngineManagedAPI.MessageTypes.SPK_MSG_REQ_SYSTEM_CONFIG;
            msg.functionID = TMEngineManagedAPI.LibSpkRequestTypes.TML_SPK_LIB_SYSTEM_CFG_ERRORS;

            uint[] error_array;
            // 65 words: the write index followed by a 64-entry ring.
            uint n = 65; // first entry is the circular write index.
            error_array = new uint[n];


            // The array overload replaces this array with one sized from the reply, so a shorter
            // reply makes the index reads below go out of range.
            uint lxError = SendAndGet<uint>(syncDomain, ref msg, out error_array);
            if (lxError == TMEngineManagedAPI.LSIErrors.SYNCDOMAIN_SUCCESSFUL)
            {
                uint wr_ptr = error_array[0];
                // Once the ring has wrapped, wr_ptr % 64 is the oldest slot; before that it only
                // lists wr_ptr entries. Example: wr_ptr 70 reads slots 6..63 then 0..5.
                uint rd_ptr = (wr_ptr < 64) ? 0 : wr_ptr % 64;   //point to oldest entry in circular buffer
                for (int i = 0; i < Math.Min(wr_ptr, 64); i++)
                {
                    long index = ((long)rd_ptr + (long)i) % (long)64;
                    errorList.Add(error_array[1 + index]);
                }
            }

            return lxError;
        }

        public uint spk_get_available_devices(uint syncDomain, out DeviceDescriptor[] deviceDescriptors)
        {
            L2Msg2 msg = new L2Msg2();
            msg.messageType = MessageTypes.SPK_MSG_PRO_LX_DATA;
            msg.functionID = (uint)LibSpkRequestTypes.TML_SPK_LIB_PRO_LX_GET_AVAIL_DEVICES;

            // Empty, not null, when the request fails.
            deviceDescriptors = new DeviceDescriptor[0];
            L2_DEVICE_DESCRIPTOR[] l2DeviceDescriptors;
            uint lxError = SendAndGet<L2_DEVICE_DESCRIPTOR>(syncDomain, ref msg, out l2DeviceDescriptors);
            if (lxError == TMEngineManagedAPI.LSIErrors.SYNCDOMAIN_SUCCESSFUL)
            {
                deviceDescriptors = new DeviceDescriptor[l2DeviceDescriptors.Length];
                for (int i = 0; i < l2DeviceDescriptors.Length; i++)
                {
                    deviceDescriptors[i].deviceType = l2DeviceDescriptors[i].deviceType;
                    deviceDescriptors[i].gsbLocation = l2DeviceDescriptors[i].gsbLocation;
                    deviceDescriptors[i].l2_address = l2DeviceDescriptors[i].l2_address;
                }
            }

            return lxError;
        }

        public uint spk_get_probe_trigger_configuration(uint syncDomain, out L2_PROBE_BRIDGE_CONFIG_TYPE triggerConfig)
        {
            L2Msg2 msg = new L2Msg2();
            msg.messageType = TMEngineManagedAPI.MessageTypes.SPK_MSG_PRO_LX_DATA;
            msg.functionID = TMEngineManagedAPI.LibSpkRequestTypes.TML_SPK_LIB_PRO_LX_GET_TRIGGER_CONFIG;

            return SendAndGet<L2_PROBE_BRIDGE_CONFIG_TYPE>(syncDomain, ref msg, out triggerConfig);
        }

        public uint spk_get_data_config(uint syncDomain, out Bridge_data_config_t dataConfig, bool isServoNotLaser = true)
        {
            L2Msg2 msg = new L2Msg2();
            msg.messageType = TMEngineManagedAPI.MessageTypes.SPK_MSG_PRO_LX_DATA;
            msg.functionID = TMEngineManagedAPI.LibSpkRequestTypes.TML_SPK_LIB_PRO_LX_BRIDGE_STATUS;
            msg.subFunctionID = (uint)(isServoNotLaser ? TMEngineManagedAPI.ServoOrLaserControlStatus.SC_SERVO_STATUS : TMEngineManagedAPI.ServoOrLaserControlStatus.SC_LASER_STATUS);

            return SendAndGet<Bridge_data_config_t>(syncDomain, ref msg, out dataConfig);
        }

        /**
         * @brief What is the status and value of the MOF sensor?
         */
        public uint spk_get_mof_status(uint syncDomain, out byte status, out float value)
        {
            status =0; value = 0f;

            L2Msg2 msg = new L2Msg2();
            msg.messageType = TMEngineManagedAPI.MessageTypes.SPK_MSG_PRO_LX_DATA;
            msg.functionID = TMEngineManagedAPI.LibSpkRequestTypes.TML_SPK_LIB_PRO_LX_GET_MOF_STATUS;

            uint result = 0;
            uint lxError = SendAndGet<uint>(syncDomain, ref msg, out result);
            if (lxError == TMEngineManagedAPI.LSIErrors.SYNCDOMAIN_SUCCESSFUL)
            {
                // Top byte is the status flags; low 24 bits are a signed reading.
                status = (byte)(result >> 24);                      // Get 8 most significant bits.
                // Shifting left then arithmetic right sign-extends bit 23, e.g. 0x00FFFFFF gives
                // -1.
                int value32 = (int)result << 8;                     // shift 8 bits to the left.
                value32 >>= 8;                                      // Shift the same number back, with sign extension.
                // Status bit 2 picks the scale: 375000 counts per unit, otherwise 24000000.
                if ((status & (byte)0x04) > 0)
                {
                    // If bit position 2 is ON, then scale based on old format.
                    value = (float)value32 / (float)375000;    //in microns
                    return lxError;
                }

                // If bit position 2 is OFF, then scale based on new format.
                value = ((float)value32) / (float)24000000;// in microns
            }
            return lxError;
        }

        public uint spk_get_laser_control(uint syncDomain, out uint lcode)
        {
            L2Msg2 msg = new L2Msg2();
            msg.messageType = MessageTypes.SPK_MSG_PRO_LX_DATA;
            msg.functionID = (uint)LibSpkRequestTypes.TML_SPK_LIB_PRO_LX_GET_LASER_CONTROL;
            return SendAndGet<uint>(syncDomain, ref msg, out lcode);
        }


        /*
         * Read TM flash from L2 tm configuration memory - must be in fixture mode
         * This is a SW only functionality for configuring the LX8190/90 TM
         * for a connected output servo device, for example the QX200AR...
         * Only used in the new 8.10 TweakWorkbench, not availeble in 8.08.
         * Should be used by all TM vendors? however must be in fixture mode
         * to perform write to TM coil pre-amp  - OK that's hardware...
         */
        public uint spk_read_DSP(uint syncDomain, uint gsbLoc, uint address, uint axisID, out uint pValue)
        {
            L2Msg2 msg = new L2Msg2();
            msg.gsb_loc = gsbLoc;
            msg.messageType = MessageTypes.SPK_MSG_RD_IO; //3
            msg.functionID = address; // FUNCTION_ID: e.g. Read_1ParValue=0x8505
            // The axis goes in the upper 16 bits, e.g. axis 2 gives 0x00020000.
            msg.subFunctionID = axisID << 16; // SubFunction: e.g. AxisID = 2<<16
            // Asks for one 32-bit word, matching the uint reply size check.
            msg.dataLength = 4; // 1 float expected

            return SendAndGet<uint>(syncDomain, ref msg, out pValue);
        }

        /*
         * Read flash from L2 controller
         * @brief Read the specified data from the controller's flash memory.
         *	This function is used to reach parameters stored in flash memory. These parameters might include:
         *	sinechannel/encoder calibrations, step sets, serial numbers, etc.  
         * @dependency Only valid for a connected LSI which is identified
         * by its unique pGsbLoc. The pGsbLoc for a given connected LSI
         * will not change over the life of a StoryBoard connection.
         * Get the pGsbLoc for a device using the API found in the LsiManager doc.
         * A valid TML_SPK_LIB_Handle is required.
         * @param TML_SPK_LIB_Handle Identifies a handle established through a call to ::tml_spk_connect().
         * @param address Specifies the specific parameter to receive using addresses from @ref Flash_memory_map.
	     * @param length Specifies the amount of memory to read in bytes.
	     * @param data Outputs the requested data.
         * @return error code returned by the LSI
        */
        public uint spk_read_flash(uint syncDomain, uint gsbLoc, uint address, uint length, out byte[] data)
        {
            L2Msg2 msg = new L2Msg2();
            msg.gsb_loc = gsbLoc;
            msg.messageType = MessageTypes.SPK_MSG_RD_FLASH;
            msg.functionID = address;
            msg.dataLength = length;

            // Any byte count is accepted, since byte has size 1.
            return SendAndGet<byte>(syncDomain, ref msg, out data);
        }

        public uint spk_get_tune_config(uint syncDomain, uint gsbLoc, int tuneId, out CONFIG_CNTRL_TYPE config)
        {
            // Each tune occupies a 4096-byte slot from L2FLASH_TUNE_ADDR, e.g. tune 2 is
            // 0x000D2000.
            int addressInFlash = L2FLASH_TUNE_ADDR + (4096*tuneId);

            L2Msg2 msg = new L2Msg2();
            msg.gsb_loc = gsbLoc;
            msg.messageType = MessageTypes.SPK_MSG_RD_FLASH;
            msg.functionID = (uint)addressInFlash;
            msg.dataLength = (uint)Marshal.SizeOf(typeof(CONFIG_CNTRL_TYPE));

            return SendAndGet<CONFIG_CNTRL_TYPE>(syncDomain, ref msg, out config);
        }

        #region "set controller"

        public uint spk_set_system_config(uint syncDomain, uint gsbLoc, CONFIG_SYSTEM_TYPE config)
        {
            L2Msg2 msg = new L2Msg2();
            msg.gsb_loc = gsbLoc;
            msg.messageType = TMEngineManagedAPI.MessageTypes.SPK_MSG_WR_SYSTEM_CONFIG;
            msg.functionID = TMEngineManagedAPI.LibSpkRequestTypes.TML_SPK_LIB_SYSTEM_CFG_SYSTEM;
            msg.dataLength = (uint)Marshal.SizeOf(config);
            msg.data = Struct2Bytes(config);

            L2MsgResponse2 resp;
            return SendAndNoData(syncDomain, ref msg, out resp);
        }

        public uint spk_set_driver_config(uint syncDomain, uint gsbLoc, CONFIG_DRIVER_TYPE config)
        {
            L2Msg2 msg = new L2Msg2();
            msg.gsb_loc = gsbLoc;
            msg.messageType = TMEngineManagedAPI.MessageTypes.SPK_MSG_WR_SYSTEM_CONFIG;
            msg.functionID = TMEngineManagedAPI.LibSpkRequestTypes.TML_SPK_LIB_SYSTEM_CFG_DRIVER;
            msg.dataLength = (uint)Marshal.SizeOf(config);
            msg.data = Struct2Bytes(config);

            L2MsgResponse2 resp;
            return SendAndNoData(syncDomain, ref msg, out resp);
        }

        public uint spk_set_target(uint syncDomain, uint gsbLoc, uint tuneID, CONFIG_CNTRL_TYPE tune)
        {

            L2Msg2 msg = new L2Msg2();
            msg.gsb_loc = gsbLoc;
            msg.messageType = TMEngineManagedAPI.MessageTypes.SPK_MSG_WR_SYSTEM_CONFIG;
            msg.functionID = TMEngineManagedAPI.LibSpkRequestTypes.TML_SPK_LIB_SYSTEM_CFG_TUNE_CNTRL;
            msg.subFunctionID = (uint)tuneID;
            msg.dataLength = (uint)Marshal.SizeOf(tune);
            msg.data = Struct2Bytes(tune);

            L2MsgResponse2 resp;
            uint lxError = SendAndNoData(syncDomain, ref msg, out resp);
            return lxError;
        }

        /// <summary>
        /// Gets the tuning and sets the system to use that tuning.
        /// </summary>
        public uint spk_switch_tune(uint syncDomain, uint gsbLoc, uint tuneID)
        {
            CONFIG_CNTRL_TYPE config;
            uint lxError = spk_get_tune_config(syncDomain, gsbLoc, (int)tuneID, out config);
            if (lxError == TMEngineManagedAPI.LSIErrors.SYNCDOMAIN_SUCCESSFUL)
            {
                // Writes the stored tune into slot 0, the one this method treats as active.
                lxError = spk_set_target(syncDomain, gsbLoc, 0, config);
            }
            return lxError;
        }

        /** 
        * @brief Sets the sync domain name
        */
        public uint spk_set_syncDomain_name(uint syncDomain, string name)
        {
            L2Msg2 msg = new L2Msg2();
            msg.messageType = TMEngineManagedAPI.MessageTypes.SPK_MSG_WR_SYSTEM_CONFIG;
            msg.functionID = (uint)TMEngineManagedAPI.LibSpkRequestTypes.TML_SPK_LIB_INFO_SYNCDOMAIN_NAME;
            // Length is the character count; non-ASCII characters become '?' and keep the count
            // equal to the byte count.
            msg.data = Encoding.ASCII.GetBytes(name);
            msg.dataLength = (uint)name.Length;


            L2MsgResponse2 resp;
            return SendAndNoData(syncDomain, ref msg, out resp);
        }

        /*
     * Configure trigger channel using
     * a) number of frames to capture
     * b) a channel selection mask for the probe bridge inputs
     * c) trigger mode method, (normally positive trigger))
     * @brief Establishes the probe bridge configuration.
     * @param TML_SPK_LIB_Handle Identifies a handle established through a call to ::tml_spk_connect().
     * @param trigger_mode Sets the trigger sense of the required result vs. the probe position.
     * @param num_frames_per_trigger Sets the number of probe samples.
     * The following constants are valid for trigger_mode:
     * - 1: positive_trigger  - normal
     * - 2: negative_trigger  - per the trigger error message
     * - 3: start_start       - no Z edge required to use probe, 'sort of' as
     * soon as enabled. Neither trigger edge required.
     * TRIGGER_MODE_POSITIVE = 1;
     * TRIGGER_MODE_NEGATIVE = 2;
     * TRIGGER_MODE_START_START = 3;
     *
     *
     */

        /// <param name="channelMask">Used to establish the data selection masks to be used in the probe bridge</param>
        public uint spk_set_trigger(uint syncDomain, uint trigger_mode, uint num_frames_per_trigger, uint channelMask = 0)
        {
            L2_PROBE_BRIDGE_CONFIG_TYPE pBridgeConfig2 = new L2_PROBE_BRIDGE_CONFIG_TYPE();
            pBridgeConfig2.FrameCount = num_frames_per_trigger;
            pBridgeConfig2.ProbeChannelMask = channelMask;
            pBridgeConfig2.TriggerMethod = trigger_mode;

            L2Msg2 msg = new L2Msg2();
            // Raw message type number; the function id is shared with the read of the trigger
            // configuration.
            msg.messageType = 11;
            msg.functionID = (uint)TMEngineManagedAPI.LibSpkRequestTypes.TML_SPK_LIB_PRO_LX_GET_TRIGGER_CONFIG;
            msg.dataLength = (uint)Marshal.SizeOf(pBridgeConfig2);
            msg.data = Struct2Bytes(pBridgeConfig2);

            L2MsgResponse2 resp;
            return SendAndNoData(syncDomain, ref msg, out resp);
        }
        #endregion

        /*!
            * @brief Restarts the DSP.
            * This function forces the controller to exit the servo loop
            * reload the firmware and re-connect.
            * @param TML_SPK_LIB_Handle Identifies a handle established through a call to ::tml_spk_connect().
            * @param gsbLoc The LX/L2 hardware  target for the command.
            * @return error code returned by the LSI
            */
        public uint spk_restart_dsp(uint syncDomain, uint gsbLoc)
        {
            L2Msg2 msg = new L2Msg2();
            msg.gsb_loc = gsbLoc;
            msg.messageType = TMEngineManagedAPI.MessageTypes.SPK_MSG_DSP_RESTART;

            L2MsgResponse2 resp;
            return SendAndNoData(syncDomain, ref msg, out resp);
        }

        private bool Bytes2Struct<T>(byte[] bytes, out T t) where T : struct
        {
            bool bChainge = false;
            // Pins the byte array so PtrToStructure reads from a fixed address; the caller checks
            // the length first.
            GCHandle h = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                t = (T)Marshal.PtrToStructure(h.AddrOfPinnedObject(), typeof(T));
                bChainge = true;
            }
            finally
            {
                h.Free();
            }
            return bChainge;
        }

        private bool Bytes2Struct<T>(byte[] bytes, out T[] ts) where T : struct
        {
            bool bChainge = false;
            // Bytes past the last whole element are not given array slots, but Copy still copies
            // bytes.Length bytes, so the input must be a whole multiple of size.
            int size = Marshal.SizeOf(default(T));
            int len = bytes.Length/size;
            ts = new T[len];
            // The copy is a raw byte copy into the pinned element array, so this only suits
            // blittable element types.
            GCHandle h = GCHandle.Alloc(ts, GCHandleType.Pinned);
            try
            {
                Marshal.Copy(bytes, 0, h.AddrOfPinnedObject(), bytes.Length);
                bChainge = true;
            }
            finally
            {
                h.Free();
            }
            return bChainge;
        }

        /// <summary>
        /// Must use directly the string encoding option for messages from the Ethernet...
        /// Build the Get data message, send it and return the returned data as a string.
        /// </summary>
        /// <param name="sdh">Sync Domain Handle.</param>
        /// <param name="s">The string data to return</param>
        /// <returns>Error code</returns>
        private uint SendAndGet(uint sdh, ref L2Msg2 msg, out string s)
        {
            s = "";
            uint lxError = TMEngineManagedAPI.LSIErrors.SYNCDOMAIN_CONNECTION_ERROR;
            if (m_lxMessage.SessionActive)
            {
                L2MsgResponse2 resp = new L2MsgResponse2();
                lxError = m_lxMessage.sendAndGetLxData(ref msg, out resp, m_timeout);
                if (lxError == TMEngineManagedAPI.LSIErrors.SYNCDOMAIN_SUCCESSFUL)
                {
                    if (resp.L2Error != 0)
                    {
                        lxError = resp.L2Error;
                    }
                    else
                    {
                        if (resp.dataLength > 0)
                        {
                            uint n = Math.Min(resp.dataLength, 4096);
                            // Stops at the first NUL byte to trim padding; a NUL at index 0 is
                            // ignored and the full length is decoded.
                            int index = Array.IndexOf(resp.data, (byte)0);
                            if (index > 0 && index < n) n = (uint)index;
                            s = Encoding.ASCII.GetString(resp.data, 0, (int)n);
                        }

                    }
                }
            }
            return lxError;
        }

        private uint SendAndGet<T>(uint sdh, ref L2Msg2 msg, out T t) where T : struct
        {
            t = new T();
            uint lxError = TMEngineManagedAPI.LSIErrors.SYNCDOMAIN_CONNECTION_ERROR;
            if (m_lxMessage.SessionActive)
            {
                L2MsgResponse2 resp= new L2MsgResponse2();
                lxError = m_lxMessage.sendAndGetLxData(ref msg, out resp, m_timeout);
                if (lxError == TMEngineManagedAPI.LSIErrors.SYNCDOMAIN_SUCCESSFUL)
                {
                    if (resp.L2Error != 0)
                    {
                        lxError = resp.L2Error;
                    }
                    else if (resp.dataLength != Marshal.SizeOf(t))
                    {
                        lxError = TMEngineManagedAPI.LSIErrors.SYNCDOMAIN_UNEXPECTED;
                    }
                    else if (!Bytes2Struct<T>(resp.data, out t))
                    {
                        lxError = TMEngineManagedAPI.LSIErrors.SYNCDOMAIN_DATA_RETURNED_ERROR;
                    }
                }
            }
            return lxError;
        }

        private uint SendAndGet<T>(uint sdh, ref L2Msg2 msg, out T[] ts) where T : struct
        {
            ts = new T[0];
            uint lxError = TMEngineManagedAPI.LSIErrors.SYNCDOMAIN_CONNECTION_ERROR;
            if (m_lxMessage.SessionActive)
            {
                L2MsgResponse2 resp = new L2MsgResponse2();
                lxError = m_lxMessage.sendAndGetLxData(ref msg, out resp, m_timeout);
                if (lxError == TMEngineManagedAPI.LSIErrors.SYNCDOMAIN_SUCCESSFUL)
                {
                    int vectorSize = Marshal.SizeOf(default(T));
                    // Integer division; the check below rejects a length that is not a whole
                    // number of elements.
                    int numVectors = (int)resp.dataLength / vectorSize;
                    if (resp.L2Error != 0)
                    {
                        lxError = resp.L2Error;
                    }
                    else if (resp.dataLength != numVectors * vectorSize)
                    {
                        lxError = TMEngineManagedAPI.LSIErrors.SYNCDOMAIN_DATA_RETURNED_ERROR;
                    }
                    else if (!Bytes2Struct(resp.data, out ts))
                    {
                        lxError = TMEngineManagedAPI.LSIErrors.SYNCDOMAIN_DATA_RETURNED_ERROR;
                    }
                }
            }
            return lxError;
        }

        /// <summary>
        /// Send a message and return the response.
        /// Tread carefully since this function does not do any message checking before sending.
        /// Some messages are critical and won't tollerate this approach such as 0x0 and 0x3.
        /// </summary>
        /// <param name="sdh"></param>
        /// <param name="msg"></param>
        /// <param name="resp"></param>
        /// <returns></returns>
        private uint SendAndNoData(uint sdh, ref L2Msg2 msg, out L2MsgResponse2 resp)
        {
            resp = new L2MsgResponse2();
            // Callers see the connection error in resp too when no session is active.
            resp.L2Error = TMEngineManagedAPI.LSIErrors.SYNCDOMAIN_CONNECTION_ERROR;
            uint lxError = TMEngineManagedAPI.LSIErrors.SYNCDOMAIN_CONNECTION_ERROR;
            if (m_lxMessage.SessionActive)
            {
                lxError = m_lxMessage.sendAndGetLxData(ref msg, out resp, m_timeout);
                if (lxError == TMEngineManagedAPI.LSIErrors.SYNCDOMAIN_SUCCESSFUL && resp.L2Error != 0)
                {
                    lxError = resp.L2Error;
                }
            }
            return lxError;
        }

        private byte[] Struct2Bytes(object t)
        {
            int size = Marshal.SizeOf(t);
            byte[] bytes = new byte[size];

            IntPtr ptr = Marshal.AllocHGlobal(size);
            // true frees the fields at ptr before writing, though that memory was just allocated
            // and holds nothing yet.
            Marshal.StructureToPtr(t, ptr, true);
            Marshal.Copy(ptr, bytes, 0, size);
            Marshal.FreeHGlobal(ptr);
            return bytes;
        }

    }//end TMSpk
}
