/*
 * Declares plain value types whose fields mirror the controller's binary records, so that Marshal
 * can convert them to and from raw bytes. None of them sets StructLayout, so C# lays each one out
 * sequentially in declaration order. MarshalAs attributes turn arrays and strings into fixed-size
 * inline blocks. TMSpk turns these structs into bytes with Struct2Bytes and reads them back with
 * SendAndGet, which rejects any reply whose length differs from Marshal.SizeOf of the type.
 * Adding, removing, resizing or reordering a field therefore changes the expected byte count and
 * layout.
 */
using System.Runtime.InteropServices;

namespace TMEngineManagedAPI
{
    public struct ANALOG_PD_STATE_TYPE
    {
        public float position;
        public float agc_voltage;
        public float ia;
        public float ib;
        public float diff_current;
        public float norm_position;
    }

    public struct Analog_servo_params_type
    {
        public float CommandGain;
        public float TrackingDelay;
        public float Damping;
        public float MaxVelocity;
        public float MaxAccel;
        public float ResvA;
        public float ResvB;
        public float ResvC;
        public float ResvD;
    }

    public struct AsyncNotification
    {
        public int notificationType;
        public uint syncDomainHandle;
        public uint l2Address;
        /// <summary>
        /// The text is marshaled as a fixed 80-character inline buffer, so a longer string is cut
        /// off and a shorter one is padded.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string text;
    }

    /// <summary>
    /// Nine uints make this struct 36 bytes. spk_get_data_config treats any reply of a different
    /// length as unexpected.
    /// </summary>
    public struct Bridge_data_config_t
    {
        public uint DataChannelMask;
        public uint WaitA_Mask;
        public uint WaitB_Mask;
        public uint MaxWaitFrames;
        public uint FifoThreshold;
        public uint FifoOutDisable;
        public uint FifoOutPurge;
        public uint HwPurgeEnable;
        public uint ResvA;
    }

    public struct Bridge_status_t
    {
        public uint OutJobCount;
        public uint OutWaiting;
        public uint OutFifoCount;
        public uint InFifoCount;
        public uint WaitingOnEvent;
        public uint HaltStatus;
        public uint HWOutFifoCount;
        public uint WaitAStatus;
        public uint WaitBStatus;
        public uint BoardInfoLocations;
        public uint ResvB;
        public uint ResvC;
    }

    public struct CMD_LIM_TYPE
    {
        public float res_damping;
        public float max_accel;
        public float max_vel;
        public float pre_conv_period;
        public float post_conv_period;
    }

    public struct COIL_EST_PARAM
    {
        public float k_resistance;
        public float k_inductance;
        public float k_torque_const;
        public float k_current;
        public float thresh_volt;
        public float thresh_current;
        public float thresh_velocity;
    }

    public struct COIL_TYPE
    {
        public float resistance;
        public float inductance;
        public float torque_const;
    }

    public struct CONFIG_ANALOG_PD_TYPE
    {
        public uint analog_pd_type_size;
        public uint analog_pd_type_rev;
        public float cmode_current_setpoint;
        public float transresistance;
        public float differential_gain;
        public float agc_nominal_voltage;
        public float gain_vs_agc_voltage;
        public float agc_limit_hi;
        public float agc_limit_lo;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] pd_to_radians;
        public float rad_per_ps_volt;
        public float rad_per_volt;
        public float h11;
    }

    public struct CONFIG_AUTOTUNE_TYPE
    {
        public uint autotune_type_size;
        public uint autotune_type_rev;
        public uint passes;
        public uint fits;
        /// <summary>
        /// The fit array is always marshaled as exactly 8 inline CONFIG_PASS_TYPE entries, whatever
        /// the passes and fits counts hold. The adjust and check fields that follow are full
        /// CONFIG_SYSTEM_TYPE records embedded inline.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public CONFIG_PASS_TYPE[] fit;
        public CONFIG_SYSTEM_TYPE adjust;
        public CONFIG_SYSTEM_TYPE check;
    }

    /// <summary>
    /// spk_get_tune_config sends Marshal.SizeOf of this type as the flash read length, and
    /// spk_set_target serializes it with Struct2Bytes, so its layout defines both transfers.
    /// </summary>
    public struct CONFIG_CNTRL_TYPE
    {
        public uint cntrl_type_size;
        public uint cntrl_type_rev;
        public float dt;
        /// <summary>
        /// The seven fixed arrays, from phi through load_vect, add 225+30+45+45+11+5+5 = 366
        /// floats, which is 1464 bytes, between dt and the nested ack record.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 225)]
        public float[] phi;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)]
        public float[] gamma;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 45)]
        public float[] h;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 45)]
        public float[] k;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 11)]
        public float[] gain;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] ff;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] load_vect;
        /// <summary>
        /// The ack and lim fields are embedded inline rather than referenced, so their own sizes
        /// count toward this struct's total.
        /// </summary>
        public STATE_ACK_TYPE ack;
        public CMD_LIM_TYPE lim;
        public float cmd_offset;
        public float cmd_gain;
        public float kt_over_j_comp;
        public float coil_r_comp;
        public float vel_fb_relative_bw;
    }
}
