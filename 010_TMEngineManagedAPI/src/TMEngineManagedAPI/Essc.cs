using System;

namespace TMEngineManagedAPI
{
    public class Essc
    {
        public const int NUM_APD_TERMS = 4;
        public const int NUM_PROBES = 2;
        public const int NUM_ENCODERS = 2;
        public const int HIST_BUF_SIZE = 64;
        public const int NUM_CUR_FEEDBACKS = 2;

        /// <summary>
        /// TWOPISQ is TWOPI squared, 6.2831855 * 6.2831855 is about 39.478416, so changing one
        /// without the other breaks consistency.
        /// </summary>
        public const float TWOPI = 6.2831855f;
        public const float TWOPISQ = 39.478416f;
        public const float SCALE_DEFAULT = 10.0f;
        public const int TEST_POINT_INDEX_DEFAULT = 12;
        public const int TEST_POINT_ADDREESS_OFFSET = 0;

        // --- input limits ---
        public const int ESSC_INT_MAX = 2147483647;    // max 's32 value for input checking
        /// <summary>
        /// As an int, -1 has every bit set, so a cast to uint gives 4294967295, the unsigned
        /// maximum.
        /// </summary>
        public const int UNSIGNED_MAX = -1;     // max 'unsigned' value for input checking

        // --- data buffer sizes ---
        public const int PRE_CONV_BUF_SIZE = 256;	// # points in (in) LOG_BUF
        public const int POST_CONV_BUF_SIZE = 256;	// # points in (out) LOG_BUF
        public const int RES_CONV_BUF_SIZE = 128;	// # points in Resonance history
        public const int NUM_RESONANCES = 4;	// biquad coefficients per resonance
        public const int NUM_POSITION_STATES = 5;	// # state representations for error signals
        public const int NUM_STATES = 15;
        public const int NUM_INPUTS = 2;	// # command inputs
        public const int NUM_FEEDBACKS = 3;	// # feedback inputs

        // ==== Constants for Signal Processing ===
        public const int NUM_GAIN_COEFFICIENTS = 11;

        public const int NUM_TUNES = 16;	// max number of simulated tunes
        public const int APP_NUM_TUNES = 8;	// max number of built-in tunes
        public const int MAX_FITS = 8;	// max number of fitted functions
        public const int MAX_STIM_AMP = 8;	// number of stim amplitudes

        public const int NUM_PROBE_SCALE = 2;
        public const int NUM_PROBE_TEST_PT = 2;

        // == Adresses to test ==
        public const int ADDRESS_TABLE_SIZE = 255;

        // == Servo States ==
        public const int IDLE = 0;
        public const int INIT = 1;
        public const int ESTIM_START = 2;
        public const int LOOP_START = 3;
        public const int HOME_SEEK = 4;
        public const int HOME_FOUND = 5;
        public const int HOME_RESEEK = 9;
        public const int HOME_AWAY = 10;
        public const int HOME_START = 6;
        public const int LOOP_RESTART = 7;
        public const int ENABLED = 8;

        // ---- error and state flags ----
        public const int CONTROL_ERR = 16;
        public const int FEEDBACK_ERR = 17;
        public const int AMP_TEMP_ERR = 18;
        public const int MOT_TEMP_ERR = 19;
        public const int TORQUE_ERR = 20;
        public const int DSP_EXE_ERR = 21;
        public const int VOLTAGE_ERR = 22;
        public const int HOME_ERR = 23;
        public const int ERROR_MASK = 16;

        // -- Read-Only Flags --
        public const int SERVO_OK = 0x00010;
        public const int SERVO_READY = 0x00008;
        public const int STATE_ACK = 0x00004;
        public const int SATURATED = 0x00002;
        public const int HEARTBEAT = 0x00001;

        // -- DIO bit definitions --
        public const int BIT_OFF = 0;

        // Type Revisions Implemented here
        public const int SYSTEM_TYPE_REV = 0x00;
        public const int TARGET_TYPE_REV = 0x00;
        public const int WNOISE_TYPE_REV = 0x00;
        public const int CNTRL_TYPE_REV = 0x00;
        public const int DRIVER_TYPE_REV = 0x02;
        public const int ENCODER_TYPE_REV = 0x00;
        public const int ANALOG_PD_TYPE_REV = 0x00;
        public const int PROBE_TYPE_REV = 0x00;

        // DSP File Buffer Constants / Limits
        public const int ESSC_FILEBUF_SIZE = 65536;       // high limit (in drv.h), data stored high

    }; // class Essc
}
