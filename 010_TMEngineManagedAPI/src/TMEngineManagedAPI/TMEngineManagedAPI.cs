/*
 * Declares the managed mirror of a native engine's data: value-type structs that the interop
 * marshaller copies field by field in declaration order, plus enums whose integer values are
 * shared with native code. No struct carries a StructLayout attribute, so each uses C#'s default
 * sequential layout and field order alone fixes every offset; reordering, inserting or retyping a
 * field moves every later one. Fixed arrays and strings are embedded inline through MarshalAs
 * ByValArray and ByValTStr with a SizeConst, so their element counts are part of the layout.
 * Several structs nest others by value (CONFIG_PASS_TYPE holds a CONFIG_SYSTEM_TYPE, which holds
 * four RESONANCE_TYPE), so changing an inner struct resizes every outer one.
 */
using System;
using System.Runtime.InteropServices;
namespace TMEngineManagedAPI {
    /// <summary>
    /// Every field is 4 bytes wide, so the marshalled size follows from the list with no padding:
    /// 16 scalars (64 bytes), the nested TEMP_EST_PARAM (44), four more floats (16) and two 2-float
    /// arrays (16) give 140 bytes.
    /// </summary>
    public struct CONFIG_DRIVER_TYPE {
        public uint driver_type_size;
        public uint driver_type_rev;
        public float dt;
        public float stop_voltage;
        public float start_voltage;
        public float max_voltage;
        public float nominal_voltage;
        public float derate_temp;
        public float max_temp;
        public float warning_coil_temp;
        public float max_coil_temp;
        public float max_dist;
        public float max_angle;
        public float min_angle;
        public float max_current;
        public uint control_db;
        public TEMP_EST_PARAM temp_estim;
        public float deadband_time;
        public float bridge_capacitance;
        public float cur_sense_crossover_gain;
        public float cur_sense_crossover_offset;
        /// <summary>
        /// Marshalled as exactly two inline floats. default(CONFIG_DRIVER_TYPE) leaves this and
        /// every other ByValArray field null, so code that fills one in allocates each array at its
        /// SizeConst length, e.g. new float[2].
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] cur_sense_gain_match;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] cur_feedback_comp;
    }

    /// <summary>
    /// Matches CONFIG_DRIVER_TYPE field for field through max_current, the first 60 bytes, then
    /// diverges: the uint at offset 60 is control_retries here and control_db there, and what
    /// follows are the coil and kt_over_j blocks instead of temp_estim and the current-sense
    /// fields.
    /// </summary>
    public struct CONFIG_DRIVER_TYPE_OLD {
        public uint driver_type_size;
        public uint driver_type_rev;
        public float dt;
        public float stop_voltage;
        public float start_voltage;
        public float max_voltage;
        public float nominal_voltage;
        public float derate_temp;
        public float max_temp;
        public float warning_coil_temp;
        public float max_coil_temp;
        public float max_dist;
        public float max_angle;
        public float min_angle;
        public float max_current;
        public uint control_retries;
        public COIL_EST_PARAM coil;
        public KT_OVER_J_EST_PARAM kt_over_j;
    }

    /// <summary>
    /// The scalars, the six 2-element arrays and the trailing floats add up to 108 bytes. led and
    /// lr_value are uint arrays among float ones; both are 4 bytes per element, so swapping their
    /// types would keep offsets but change how the bits are read.
    /// </summary>
    public struct CONFIG_ENCODER_TYPE {
        public uint encoder_type_size;
        public uint encoder_type_rev;
        public float lines;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] nominal_pha_offset;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] nominal_pha_gain;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] nominal_phb_offset;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] nominal_phb_gain;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public uint[] led;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public uint[] lr_value;
        public float harmonic;
        public float posk;
        public float velk;
        public float offsetk;
        public float magk;
        public float phasek;
        public float harmk;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] zero_phase;
        public float max_discrepancy;
        public float max_delta;
        public float vel_prop;
    }

    public struct CONFIG_ESTIM_OVERRIDE {
        public float k_4_2;
        public int use_override_value;
    }

    /// <summary>
    /// Size works out to 180 bytes: 12 bytes of counters, 32 for the eight stim_amplitude floats,
    /// 16 for the two pairs, 16 for the four scalars, then the 104-byte range block.
    /// </summary>
    public struct CONFIG_PASS_TYPE {
        public int stim_length;
        public int stim_loop_count;
        public uint bode_type;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public float[] stim_amplitude;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] probe_scale;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public uint[] probe_test_point;
        public uint fit_iteration_count;
        public float quench_factor;
        public float min_freq;
        public float max_freq;
        /// <summary>
        /// Embedded by value: the whole CONFIG_SYSTEM_TYPE, including its res array, is copied
        /// inline, so that inner array also needs allocating before this struct is marshalled.
        /// </summary>
        public CONFIG_SYSTEM_TYPE range;
    }

    /// <summary>
    /// Two leading uints and five 2-element arrays take 48 bytes, followed by the pointer pair
    /// whose width depends on the process.
    /// </summary>
    public struct CONFIG_PROBE_TYPE {
        public uint probe_type_size;
        public uint probe_type_rev;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public uint[] wrap;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] scale;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] offset;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public uint[] index;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public uint[] indexed_address_offset;
        /// <summary>
        /// Each element is a native pointer, so this array takes 8 bytes in a 32-bit process and 16
        /// in a 64-bit one, making the struct 56 or 64 bytes. Only the pointer values are copied,
        /// not the floats they point at, and the pointer type needs the project to allow unsafe
        /// code.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public unsafe float*[] address;
    }

    /// <summary>
    /// Ten 4-byte scalars (40 bytes), four RESONANCE_TYPE entries of three floats (48 bytes) and
    /// four trailing floats (16 bytes) give 104 bytes, the size that CONFIG_PASS_TYPE embeds.
    /// </summary>
    public struct CONFIG_SYSTEM_TYPE {
        public uint system_type_size;
        public uint system_type_rev;
        public float resistance;
        public float inductance;
        public float torque_const;
        public float resistance_e;
        public float inductance_e;
        public float torque_const_e;
        public float inertia;
        public float damping;
        /// <summary>
        /// Starts at offset 40. A different SizeConst here changes the size of this struct and of
        /// CONFIG_PASS_TYPE, which contains it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public RESONANCE_TYPE[] res;
        public float tc_offset;
        public float tc_gain;
        public float tc_rolloff;
        public float spring_const;
    }

    /// <summary>
    /// Size totals 152 bytes: six scalars, feedforward (5), the two resonance arrays (4 each),
    /// eight floats, the 8-byte ack block, three floats, load_vect (5) and vel_fb_relative_bw.
    /// </summary>
    public struct CONFIG_TARGET_TYPE {
        public uint tune_type_size;
        public uint tune_type_rev;
        public float bandwidth;
        public float damping;
        public float integrator_bw;
        public float torque_cancel;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] feedforward;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] resonance_damp;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] resonance_phase;
        public float cmd_gain;
        public float cmd_offset;
        public float noise_control;
        public float accel_control;
        public float vel_control;
        public float cur_loop_relative_bw;
        public float pre_lim_filt_freq;
        public float post_lim_filt_freq;
        /// <summary>
        /// STATE_ACK_TYPE is nested by value, so its two floats sit inline at offset 108.
        /// </summary>
        public STATE_ACK_TYPE ack;
        public float res_damping;
        public float kt_over_j_comp;
        public float coil_r_comp;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] load_vect;
        public float vel_fb_relative_bw;
    }

    /// <summary>
    /// Eight 4-byte scalars and the four-entry res_rms array make 48 bytes.
    /// </summary>
    public struct CONFIG_WNOISE_TYPE {
        public uint wnoise_type_size;
        public uint wnoise_type_rev;
        public float pos_rms;
        public float vel_rms;
        public float current_rms;
        public float dist_rms;
        public float volt_rms;
        public float ioff_rms;
        /// <summary>
        /// Four entries, the same count as CONFIG_SYSTEM_TYPE.res and MOTOR_STATE_TYPE.res_pos.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] res_rms;
    }

    /// <summary>
    /// Twenty fields, all 4-byte ints or floats, make 80 bytes. RevsPerCircle is an int and
    /// FRevsPerCircle a float; both occupy their own slots.
    /// </summary>
    public struct Circle_params_type {
        public int mode;
        public float MinRadius;
        public float MaxRadius;
        public float DeltaRadius;
        public float MaxVelocity;
        public float MaxAccelRatio;
        public float MaxFreqRatio;
        public int RevsPerCircle;
        public float CircleLinkRate;
        public float CircleSettleTc;
        public float LinkRate;
        public float LinkError;
        public float LinkSettleTc;
        public int Acknowledge;
        public int AckEvent;
        public float DeltaZ;
        public float StartAngle;
        public float FRevsPerCircle;
        public float LaserOnAdjust;
        public float LaserOffAdjust;
    }

    /// <summary>
    /// Twenty-two 4-byte fields make 88 bytes. ObsoleteA still holds a slot, so dropping it would
    /// shift every later field by 4 bytes.
    /// </summary>
    public struct Correct_3d_control_type {
        public int Xenable;
        public int Yenable;
        public int Zenable;
        public float MeasErrorX;
        public float MeasErrorY;
        public float MeasErrorZ;
        public int MaxPolyOrderXY;
        public int MaxPolyOrderZ;
        public int ObsoleteA;
        public int XOutSize;
        public int YOutSize;
        public int ZOutSize;
        public float XOutStart;
        public float YOutStart;
        public float ZOutStart;
        public float XOutEnd;
        public float YOutEnd;
        public float ZOutEnd;
        public float ResvA;
        public float ResvB;
        public float ResvC;
        public float ResvD;
    }

    /// <summary>
    /// Sequential layout aligns the double to 8 bytes, so 4 bytes of padding follow pointNum,
    /// stdeps sits at offset 8 and the struct is 16 bytes.
    /// </summary>
    public struct Correct_3d_outlier {
        public int pointNum;
        public double stdeps;
    }

    /// <summary>
    /// The two leading ints end exactly at offset 8, so the doubles need no padding; Dimension
    /// starts at 32, the Resv floats at 40 and the six 16-byte outliers at 48, giving 144 bytes.
    /// </summary>
    public struct Correct_3d_report_type {
        public int PolyOrderXY;
        public int PolyOrderZ;
        public double modelFitX;
        public double modelFitY;
        public double modelFitZ;
        public int Dimension;
        public int Anomalies;
        public float ResvA;
        public float ResvB;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Correct_3d_outlier[] outliers;
    }

    /// <summary>
    /// Three Point_3d_type values of 12 bytes each, 36 bytes inline.
    /// </summary>
    public struct Curve_type {
        public Point_3d_type Start;
        public Point_3d_type Control;
        public Point_3d_type End;
    }

    /// <summary>
    /// Double-precision counterpart of Point_3d_type: 24 bytes against 12, so the two are not
    /// layout-compatible.
    /// </summary>
    public struct DPoint_3d_type {
        public double x;
        public double y;
        public double z;
    }

    /// <summary>
    /// Four uints, 16 bytes per device.
    /// </summary>
    public struct DeviceDescriptor {
        public uint l2_address;
        public uint deviceType;
        public uint deviceSerialNumber;
        public uint gsbLocation;
    }

    /// <summary>
    /// Always 256 slots, 4096 bytes, whatever number are filled; the struct holds no count of its
    /// own.
    /// </summary>
    public struct DeviceDescriptorStruct {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public DeviceDescriptor[] Devices;
    }

    /// <summary>
    /// Twenty-one 2-element float arrays (168 bytes) and two floats make 176 bytes; every array
    /// needs allocating at length 2 before marshalling out.
    /// </summary>
    public struct ENCODER_STATE_TYPE {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] position;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] velocity;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] pha_offset;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] phb_offset;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] pha_mag;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] phb_mag;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] phase_error;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] harmonic_mag;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] pha_expected;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] phb_expected;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] pha_error;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] phb_error;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] delta;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] pha_fund;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] phb_fund;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] pha_slope;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] phb_slope;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] pha_harm;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] phb_harm;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] pha_adj_pos;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] phb_adj_pos;
        public float index;
        public float encoder_difference;
    }

    /// <summary>
    /// Members count up implicitly from ERROR_OK = 0 to INDEX_OUT_OF_RANGE = 9, so inserting one
    /// shifts every later value.
    /// </summary>
    public enum ESSC_ERROR {
        ERROR_OK, VALUE_OUT_OF_RANGE, FILE_NOT_AVAILABLE, NOT_ENOUGH_DATA_READ, INCONSISTENT_DATA_LENGTH, INCONSISTENT_FILE_REVISION, CANNOT_OPEN_FILE, PROBE_INDEX_OUT_OF_RANGE, PROBE_CHANNEL_NOT_FOUND, INDEX_OUT_OF_RANGE
    }

    /// <summary>
    /// Values are powers of two but the enum has no Flags attribute, so ENCOD_QUADRATURE | TIMER is
    /// 5 and ToString prints "5" rather than both names.
    /// </summary>
    public enum EVENT_MODE {
        EVENT_OFF = 0x0, ENCOD_QUADRATURE = 0x1, ENCOD_SINGLE = 0x2, TIMER = 0x4, AUTOTRIGGER = 0x8
    }

    public struct FEEDBACK_TYPE {
        public float position;
        public float velocity;
        public float current;
    }

    /// <summary>
    /// Bits combine, so FLIP_X | FLIP_Z is 5. NO_FLIP is 0, which makes HasFlag(NO_FLIP) true for
    /// any value.
    /// </summary>
    public enum FLIP {
        NO_FLIP = 0x0, FLIP_X = 0x1, FLIP_Y = 0x2, FLIP_Z = 0x4
    }

    /// <summary>
    /// Enable is an int followed by seven floats, 32 bytes in all.
    /// </summary>
    public struct First_pulse_params_type {
        /// <summary>
        /// This field takes the first 4 bytes of the layout and is marshalled.
        /// </summary>
        public int Enable;
        /// <summary>
        /// Delay, Width and Reset sit at offsets 4, 8 and 12, and the four Resv fields take offsets
        /// 16 to 28.
        /// </summary>
        public float Delay;
        public float Width;
        public float Reset;
        public float ResvA;
        public float ResvB;
        public float ResvC;
        public float ResvD;
    }

    /// <summary>
    /// Three signed coordinates and one unsigned word, 16 bytes.
    /// </summary>
    public struct HSCIFrame {
        public int iX;
        public int iY;
        public int iZ;
        public uint uiLaser;
    }

    /// <summary>
    /// Six floats, 24 bytes, nested inline in CONFIG_DRIVER_TYPE_OLD.
    /// </summary>
    public struct KT_OVER_J_EST_PARAM {
        public float k_kt_over_j;
        public float k_velocity;
        public float k_velocity_track;
        public float thresh_current;
        public float thresh_velocity;
        public float thresh_velocity_track;
    }

    /// <summary>
    /// Five uint header fields (20 bytes) then an inline text payload.
    /// </summary>
    public struct L2Msg {
        public uint messageType;
        public uint gsb_loc;
        public uint functionID;
        public uint subFunctionID;
        public uint dataLength;
        /// <summary>
        /// With the default ANSI marshalling this reserves 131072 bytes inline; the marshaller
        /// keeps at most 131071 characters plus a null, and reading back stops at the first null
        /// byte.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128 * 1024)]
        public string data;
    }

    /// <summary>
    /// Same header as L2Msg but the payload is raw bytes, so embedded zero bytes survive; the
    /// struct is 131092 bytes.
    /// </summary>
    [Serializable]
    public struct L2Msg2 {
        public uint messageType;
        public uint gsb_loc;
        public uint functionID;
        public uint subFunctionID;
        public uint dataLength;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128 * 1024)]
        public byte[] data;
    }

    /// <summary>
    /// L2Error comes first and reserved takes the slot where requests carry gsb_loc, so the header
    /// is six uints, 24 bytes, before the 4096-character text payload.
    /// </summary>
    public struct L2MsgResponse {
        public uint L2Error;
        public uint messageType;
        public uint reserved;
        public uint functionID;
        public uint subFunctionID;
        public uint dataLength;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4096)]
        public string data;
    }

    /// <summary>
    /// Byte-array form of L2MsgResponse, 4120 bytes, keeping zero bytes that the string form would
    /// cut off.
    /// </summary>
    [Serializable]
    public struct L2MsgResponse2 {
        public uint L2Error;
        public uint messageType;
        public uint reserved;
        public uint functionID;
        public uint subFunctionID;
        public uint dataLength;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4096)]
        public byte[] data;
    }

    /// <summary>
    /// Same five-uint header as L2Msg with a 512-character payload, which holds at most 511
    /// characters plus the null.
    /// </summary>
    [Serializable]
    public struct L2MsgSmall {
        public uint messageType;
        public uint gsb_loc;
        public uint functionID;
        public uint subFunctionID;
        public uint dataLength;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string data;
    }

    public enum L2_PULSE_TYPE {
        PulseA, PulseB
    }

    /// <summary>
    /// Two inline 80-character strings, each truncated to 79 characters, then a uint. A TEST_POINT
    /// value has to be cast to uint to go into a uint field such as this, e.g.
    /// (uint)TEST_POINT.MOTOR_POSITION is 0x0c0003.
    /// </summary>
    public struct L2_test_point_descriptor_type {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string Name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string ShortName;
        public uint probe_code;
    }

    /// <summary>
    /// ENABLE_LASER_CTRL is 0, so default(LASER_CTRL) and an uninitialised field both mean enable.
    /// </summary>
    public enum LASER_CTRL {
        ENABLE_LASER_CTRL, DISABLE_LASER_CTRL
    }

    /// <summary>
    /// Six nested TRAJECTORY_TYPE blocks lead, followed by nine inline arrays of 3, 128 and 256
    /// elements, so this struct runs to several kilobytes.
    /// </summary>
    public struct LIMITER_STATE_TYPE {
        public TRAJECTORY_TYPE cmd;
        public TRAJECTORY_TYPE cmd_filt;
        public TRAJECTORY_TYPE cmd_del;
        public TRAJECTORY_TYPE cmd_lim;
        public TRAJECTORY_TYPE cmd_raw;
        public TRAJECTORY_TYPE cmd_res_filt;
        public uint pre_conv_wr_point;
        public uint pre_conv_rd_point;
        public uint pre_conv_period;
        public uint desired_pre_conv_period;
        public uint post_conv_wr_point;
        public uint post_conv_rd_point;
        public uint post_conv_period;
        public uint desired_post_conv_period;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] res_coeff;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public uint[] res_index;
        public float ResPeriodF;
        public int ResPeriodN;
        /// <summary>
        /// Position buffers here and in pre_cmd_buf hold ints, whereas res_cmd_buf_position holds
        /// floats; both are 4 bytes, so only interpretation differs.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public int[] post_cmd_buf_position;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public float[] post_cmd_buf_velocity;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public float[] post_cmd_buf_accel;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public float[] res_cmd_buf_position;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public float[] res_cmd_buf_velocity;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public float[] res_cmd_buf_accel;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public int[] pre_cmd_buf;
        public int cmd_res_filt_position_int;
        public int cmd_filt_position_sum;
        public float cmd_filt_velocity_sum;
        public float cmd_filt_accel_sum;
        public int cmd_data_sum;
        public float cmd_data_filt;
    }

    /// <summary>
    /// Seven floats, 28 bytes.
    /// </summary>
    public struct Laser_params_type {
        public float OutRiseTime;
        public float OutFallTime;
        public float PowerSetup;
        public float ResvA;
        public float ResvB;
        public float ResvC;
        public float ResvD;
    }

    /// <summary>
    /// Seven floats, 28 bytes, same shape as Laser_params_type but separate fields.
    /// </summary>
    public struct Laser_setting_type {
        public float PWMFrequency;
        public float PWMWidth;
        public float Power;
        public float ResvA;
        public float ResvB;
        public float ResvC;
        public float ResvD;
    }

    /// <summary>
    /// The key is inlined at 1020 characters; the marshaller fills it up to 1019 characters plus a
    /// null regardless of what size holds.
    /// </summary>
    public struct License_key {
        public int size;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255 * 4)]
        public string key;
    }

    public struct Linesegment_type {
        public Point_3d_type Start;
        public Point_3d_type End;
    }

    /// <summary>
    /// Nineteen floats, 76 bytes; res_pos and res_vel each need a 4-element array.
    /// </summary>
    public struct MOTOR_STATE_TYPE {
        public float current;
        public float eddy_current;
        public float disturbance;
        public float position;
        public float velocity;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] res_pos;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public float[] res_vel;
        public float integrated_error;
        public float current_sense_offset;
        public float load;
        public float position_error;
        public float velocity_error;
        public float current_sense_offset_n;
    }

    /// <summary>
    /// SYNC_DOMAIN_CHANGE is implicitly 0 and SYNC_DOMAIN_ADDED is explicitly 0, so both names
    /// share one value and the rest count on from it: SYNC_DOMAIN_COMM_LOSS is 1 and
    /// DEVICE_LIST_CHANGED is 6. A switch cannot tell the first two apart.
    /// </summary>
    public enum Notification_type {
        SYNC_DOMAIN_CHANGE, SYNC_DOMAIN_ADDED = 0, SYNC_DOMAIN_COMM_LOSS, ERROR_PRESENT, NEW_STATUS, FIFO_LEVELS, SYNC_DOMAIN_LOST, DEVICE_LIST_CHANGED
    }

    /// <summary>
    /// Implicit values from NO_ACK = 0 to SOFTWARE_ACKNOWLEDGE = 4.
    /// </summary>
    public enum Op_ack {
        NO_ACK, FIRST_ELEMENT_ONLY, FIRST_PULSE_EACH_TABLE, ALL_PULSES, SOFTWARE_ACKNOWLEDGE
    }

    /// <summary>
    /// PROBE_ONE is 0, so these are zero-based indexes.
    /// </summary>
    public enum PROBE_INDEX {
        PROBE_ONE, PROBE_TWO, PROBE_THREE
    }

    public struct Point_3d_type {
        public float x;
        public float y;
        public float z;
    }

    /// <summary>
    /// Fourteen 4-byte fields, 56 bytes; BiasMode is a plain int.
    /// </summary>
    public struct Point_params_type {
        public int Mode;
        public float LinkRate;
        public float LinkError;
        public float LinkSettleTc;
        public int Acknowledge;
        public int AckEvent;
        public float Velocity;
        public int BiasMode;
        public float BiasValue;
        public float LaserOnAdj;
        public float ResvA;
        public float ResvB;
        public float ResvC;
        public float ResvD;
    }

    /// <summary>
    /// Five 4-byte fields, 20 bytes.
    /// </summary>
    public struct ProbeConfig {
        public float scale;
        public float offset;
        public uint test_point_index;
        public uint test_point_offset;
        public uint wrap;
    }

    /// <summary>
    /// Three uints and a float, 16 bytes.
    /// </summary>
    public struct ProbeHeader {
        public uint number_of_probes;
        public uint number_of_frames;
        public uint type_of_probe_buffer;
        public float sample_rate;
    }

    /// <summary>
    /// No member is 0, so default(Probe_Buffer_Type) has no name.
    /// </summary>
    public enum Probe_Buffer_Type {
        BEGIN_OF_TRANSFER = 1, END_OF_TRANSFER = 2
    }

    /// <summary>
    /// Thirteen 4-byte fields, 52 bytes. address is a 32-bit uint here, unlike the pointer-sized
    /// entries in CONFIG_PROBE_TYPE.address.
    /// </summary>
    public struct Probe_exhaustive_setting_t {
        public uint l2_address;
        public uint gsb_location;
        public uint axisIndex;
        public uint probeIndex;
        public uint test_point_code;
        public float scale;
        public float offset;
        public uint wrap;
        public uint fixedProbe;
        public uint enable;
        public uint chan;
        public uint address;
        public uint buf_pos;
    }

    /// <summary>
    /// Twelve 4-byte fields, 48 bytes.
    /// </summary>
    public struct Probe_setting_t {
        public uint gsb_location;
        public uint axis_index;
        public uint probe_index;
        public uint enable;
        public uint test_point_code;
        public float scale;
        public float offset;
        public uint chan;
        public float ResvA;
        public float ResvB;
        public float ResvC;
        public float ResvD;
    }

    /// <summary>
    /// Eight 4-byte fields, 32 bytes, with Count the only int.
    /// </summary>
    public struct Pulse_laser_entry_type {
        public float Dwell;
        public float Width;
        public float Power;
        public int Count;
        public float ResvA;
        public float ResvB;
        public float ResvC;
        public float ResvD;
    }

    /// <summary>
    /// Three floats, 12 bytes.
    /// </summary>
    public struct RESONANCE_TYPE {
        public float pole;
        public float zero;
        public float q;
    }

    /// <summary>
    /// X_AXIS is 0, Y_AXIS 1, Z_AXIS 2.
    /// </summary>
    public enum SERVO_ID {
        X_AXIS, Y_AXIS, Z_AXIS
    }

    public enum SET_BIAS_MODE_SELECT {
        AUTOMATIC_BIAS, SPECIFIED_BIAS
    }

    /// <summary>
    /// WAIT_A is 0, so a bit test cannot detect it; compare for equality instead.
    /// </summary>
    public enum SET_WAIT_SELECT {
        WAIT_A = 0x00, WAIT_B = 0x01, LAST_DATA = 0x02, SOFTWARE = 0x04
    }

    /// <summary>
    /// The only member is 1, so a mode field left at 0 matches no name.
    /// </summary>
    public enum SPIRAL_MODES {
        ENCLOSING_CIRCLE = 1
    }

    public struct STATE_ACK_TYPE {
        public float position;
        public float velocity;
    }

    public struct Scalar_field_type {
        public Point_3d_type Start;
        public float value;
    }

    /// <summary>
    /// Fourteen floats, 56 bytes.
    /// </summary>
    public struct Servo_params_type {
        public float CommandGain;
        public float BandWidthHz;
        public float Damping;
        public float IntegratorBandWidthHz;
        public float PositionFF;
        public float VelocityFF;
        public float AccelFF;
        public float FilterTimeSec;
        public float MaxVelocity;
        public float MaxAccel;
        public float ResvA;
        public float ResvB;
        public float ResvC;
        public float ResvD;
    }

    /// <summary>
    /// Two uints lead, so servo_params starts at offset 8 and the whole is 64 bytes.
    /// </summary>
    public struct Servo_params_wrapper {
        public uint length;
        public uint version;
        public Servo_params_type servo_params;
    }

    /// <summary>
    /// Four uints, 16 bytes.
    /// </summary>
    public struct Servo_status_t {
        public uint ErrorStatusCode;
        public uint WarningStatusCode;
        public uint ServoState;
        public uint ResvA;
    }

    /// <summary>
    /// Nineteen 4-byte fields, 76 bytes; Direction is a float and NumStarts a uint.
    /// </summary>
    public struct Spiral_params_type {
        public int mode;
        public float MinRadius;
        public float MaxRadius;
        public float StartAngle;
        public float Direction;
        public uint NumStarts;
        public float DeltaRadius;
        public float MaxVelocity;
        public float MaxAccelRatio;
        public float MaxFreqRatio;
        public float LinkRate;
        public float LinkError;
        public float LinkSettleTc;
        public int Acknowledge;
        public int AckEvent;
        public float LaserOnAdjust;
        public float LaserOffAdjust;
        public float EnclosingCirVel;
        public float ResvD;
    }

    /// <summary>
    /// Values run 0 to 2, NONE_PENDING first.
    /// </summary>
    public enum Streaming_Data_Status {
        NONE_PENDING, WAITING_FOR_TRIGGER, STREAMING
    }

    /// <summary>
    /// A uint handle and two 80-character strings, 164 bytes with ANSI marshalling.
    /// </summary>
    public struct SyncDomainDescriptor {
        public uint handle;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string name;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string shortname;
    }

    /// <summary>
    /// Five floats, 20 bytes.
    /// </summary>
    public struct System_params_type {
        public float timePeriod;
        public float ResvA;
        public float ResvB;
        public float ResvC;
        public float ResvD;
    }

    /// <summary>
    /// Holds a COIL_TYPE by value between two floats, so its size depends on that type.
    /// </summary>
    public struct TEMP_ESTIM_STATE_TYPE {
        public float coil_temperature;
        public COIL_TYPE coil;
        public float poweraccumulator;
        public float coil_current;
        public float coil_error;
        public float power_in;
        public float power_out;
        public float rotor_temperature;
    }

    /// <summary>
    /// Eleven floats, 44 bytes, nested at offset 64 in CONFIG_DRIVER_TYPE.
    /// </summary>
    public struct TEMP_EST_PARAM {
        public float k_resistance;
        public float k_current;
        public float thresh_current;
        public float resistance_thermal;
        public float capacity_heat;
        public float temp_ambient;
        public float temp_coeff_r;
        public float temp_coeff_l;
        public float temp_coeff_kt;
        public float temp_coeff_mod;
        public float rotor_thermal_time_const;
    }

    /// <summary>
    /// Values are explicit and not in declaration order; Enum.GetValues returns them sorted by
    /// value, so iteration order differs from source order.
    /// </summary>
    public enum TEST_POINT {
        NULL_TEST_POINT = 0,

        // Profile generator
        CMD_PRE_FILT = 0x150000,
        CMD_PRE_FILT_VELOCITY = 0x150001,       // read_float
        CMD_PRE_FILT_ACCEL = 0x150002,      // read_float

        CMD_POST_FILT = 0x160000,
        CMD_POST_FILT_VELOCITY = 0x160001,      // read_float
        CMD_POST_FILT_ACCEL = 0x160002,     // read_float

        // Motor state
        MOTOR_CURRENT = 0x0c0000,
        MOTOR_POSITION = 0x0c0003,
        MOTOR_VELOCITY = 0x0c0004,

        MOTOR_RES1_POSITION = 0x0c0005,
        MOTOR_RES2_POSITION = 0x0c0006,
        MOTOR_RES3_POSITION = 0x0c0007,
        MOTOR_RES4_POSITION = 0x0c0008,

        MOTOR_RES1_VELOCITY = 0x0c0009,
        MOTOR_RES2_VELOCITY = 0x0c000a,
        MOTOR_RES3_VELOCITY = 0x0c000b,
        MOTOR_RES4_VELOCITY = 0x0c000c,

        MOTOR_POSITION_INTEG_ERROR = 0x0c000d,
        /// <summary>
        /// Values 0x0c0002 and 0x0c0001 follow 0x0c000d in the source, so look members up by value,
        /// not by position.
        /// </summary>
        MOTOR_DISTURBANCE = 0x0c0002,
        MOTOR_EDDY_CURRENT = 0x0c0001,

        MOTOR_CURRENT_OFFSET = 0x0c000e,
        MOTOR_LOAD = 0x0c000f,
        MOTOR_POSITION_ERROR = 0x0c0010,
        MOTOR_VELOCITY_ERROR = 0x0c0011,

        MOTOR_CURRENT_OFFSET_P = 0x0c0012,
        MOTOR_CURRENT_OFFSET_N = 0x0c0013,

        // Voltage Out
        VOLTAGE_OUT = 0x0d0000,

        // Feedback 
        FEEDBACK_POSITION = 0x0e0000,
        FEEDBACK_VELOCITY = 0x0e0001,
        FEEDBACK_CURRENT = 0x0e0002,
        FEEDBACK_CURRENT_P = 0x0e0003,
        FEEDBACK_CURRENT_N = 0x0e0004,

        EXPECTED_FEEDBACK_POSITION = 0x0f0000,
        EXPECTED_FEEDBACK_VELOCITY = 0x0f0001,
        EXPECTED_FEEDBACK_CURRENT = 0x0f0002,

        DRIVER_TEMP = 0x100000,
        BUS_VOLTAGE = 0x110000,

        ENCODER_POSITION_ZERO = 0x120000,
        ENCODER_POSITION_ONE = 0x120001,

        ENCODER_DELTA_ZERO = 0x120018,
        ENCODER_DELTA_ONE = 0x120019,

        ENCODER_PHA_EXPECTED_ZERO = 0x120010,
        ENCODER_PHA_EXPECTED_ONE = 0x120011,
        ENCODER_PHB_EXPECTED_ZERO = 0x120012,
        ENCODER_PHB_EXPECTED_ONE = 0x120013,

        PHASE_A_ZERO = 0x130000,
        PHASE_B_ZERO = 0x140000,
        PHASE_A_ONE = 0x130001,
        PHASE_B_ONE = 0x140001,

        /// <summary>
        /// INDEX and ENCODER_DIFFERENCE share the 0x12 upper part with the encoder entries above.
        /// </summary>
        INDEX = 0x12002A,
        ENCODER_DIFFERENCE = 0x12002B,

        // OP_SIM_R2_TEMPERATURE_ESTIM
        COIL_TEMP = 0x170000,
        COIL_RESISTANCE = 0x170001,
        COIL_INDUCTANCE = 0x170002,
        COIL_TORQUE_CONSTANT = 0x170003,
        /// <summary>
        /// Listed with the temperature entries, but its value 0x0B0015 has a different upper part
        /// from its 0x17 neighbours.
        /// </summary>
        AMBIENT_TEMP = 0x0B0015,
        MOTOR_POWER_IN = 0x170007,
        MOTOR_POWER_OUT = 0x170008,
        ROTOR_TEMP = 0x170009,
        COIL_TEMP_ESTIM_CURRENT = 0x170005,

        // Acknowledge
        SERVO_ACKNOWLEDGE = 0x180000,

        CMD_RAW = 0x190000,
        CMD_RAW_VELOCITY = 0x190001,

        CMD_PRE_FILT_LIMITED = 0x1a0000,
        CMD_PRE_FILT_LIMITED_VEL = 0x1a0001,
        CMD_PRE_FILT_LIMITED_ACCLE = 0x1a0002,

        DESIRED_ACCEL = 0x1B0000,

        PD_AGC_VOLTAGE = 0x1c0001,
        PD_A_CURRENT = 0x1c0002,
        PD_B_CURRENT = 0x1c0003,
        PD_DIFF_CURRENT = 0x1c0004,

        CAL_ENCODER = 0x1d0000,

        AUX_UNIPOLAR = 0x1e0000,
        AUX_BIPOLAR = 0x1f0000,

        /// <summary>
        /// ANALOG_IN_* and COMMAND_* run 0xFE0000 to 0xFE0005, so COMMAND_X equals ANALOG_IN_X plus
        /// 3.
        /// </summary>
        ANALOG_IN_X = 0xFE0000,
        ANALOG_IN_Y = 0xFE0001,
        ANALOG_IN_Z = 0xFE0002,

        COMMAND_X = 0xFE0003,
        COMMAND_Y = 0xFE0004,
        COMMAND_Z = 0xFE0005
    }
}
