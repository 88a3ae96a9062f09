using System;
using System.Runtime.InteropServices;
using System.Security;

namespace TMEngineManagedAPI
{
    #region "ENGINE STRUCTURE DEFINITIONS FOR C# BINDING"

    // Translated TMEngine structures to C#.
    // Declared as sequential structure

    [StructLayout(LayoutKind.Sequential)]
    public struct TRAJECTORY_TYPE // Trajectory type
    {
        public float position; // The position to move to, in millimeters
        public float velocity; // Target velocity, units/sec
        public float accel;    // distance units/sec/secAccelerationrate
    }

    /// <summary>
    /// Field order and types must match the native layout exactly; Sequential keeps declaration
    /// order, so reordering or retyping breaks every value passed across.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Target_description_type
    {
        public float x;
        public float y;
        public float z;
        public float angle;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct Vector_laser_entry_type
    {
        public float Velocity;
        public float PWMFrequency;     // in Hertz
        public float PWMWidth;         // fixed-point percentage, 1.0 = 100%
        public float Power;            // fixed-point typically 9.0 for 10 Watt laser.
        /// <summary>
        /// The reserved floats must stay so the struct keeps its native size of eight floats.
        /// </summary>
        public float ResvA, ResvB, ResvC, ResvD;     // For laser switch timings etc
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct Vector_params_type
    {
        /// <summary>
        /// Mode, Acknowledge and AckEvent are ints, not floats; the engine reads them as integers.
        /// </summary>
        public int Mode;
        public float EndVelocity;       // velocity at endpoint
        public float MidVelocity;       // velocity at midpoint
        public float Accel;             // its acceleration rate
        public float MaxRadialError;    // in distance units
        public float VertexSettleTc;    // delay at each vertex (msec)
        /// <summary>
        /// Zero means the link rate falls back to MidVelocity.
        /// </summary>
        public float LinkRate;          // rate for interpolating the links (distance/sec) if not 0, otherwise use MidVelocity
        public float LinkSettleTc;      // settle time at each interpolated point on link (msec) if zero, no settle time is imposed.
        public float MaxAccelRatio;     // Maximum acceleration permitted per segment.
        public int Acknowledge;
        public int AckEvent;
        public float LaserOnAdjust;     // Turning on the laser takes some time, adjust for this
        public float LaserOffAdjust;    // Turning off the laser takes some time, adjust for this
        /// <summary>
        /// Keep these reserved fields even if unused; removing them shrinks the struct and
        /// misaligns anything the engine reads after it.
        /// </summary>
        public float ResvA, ResvB, ResvC, ResvD;     // Development use only
    }

    /// <summary>
    /// Row-major 3x4 affine transform: each row holds three rotation/scale terms then a translation
    /// (Dx, Dy, Dz), so twelve floats in this exact order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Xform_3d_type
    {
        public float Xx;
        public float Yx;
        public float Zx;
        public float Dx;
        public float Xy;
        public float Yy;
        public float Zy;
        public float Dy;
        public float Xz;
        public float Yz;
        public float Zz;
        public float Dz;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct library_version
    {
        public int Major;
        public int Minor;
        public int Revision;
        public int Build;
    }
    #endregion
}
