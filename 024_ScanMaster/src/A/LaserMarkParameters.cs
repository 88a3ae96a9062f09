/*
 * Wraps a LaserPropertyHolder and exposes its marking settings as read-only properties, mostly
 * passing the holder's values straight through and only sometimes converting them. Every getter
 * works the same way: it reads the value inside a try block, and on any exception it passes the
 * exception and this instance to ErrorHandler.A, then rethrows it. The polyline outline power is
 * the one value kept in this object rather than in the holder, and it is set only at construction.
 * IsMarkShape, WobbleOn and BreakAngle also use ConstantTable lookups.
 */
using System;
using ConstantTable = A.ROK;
using ErrorHandler = A.QPK;
using ScanMaster.ViewModel.WinMarkProConverter;

namespace A
{
    internal class LaserMarkParameters
    {
        /// <summary>
        /// Source of every value except the outline power; each getter reads it on access instead
        /// of caching the value in a field here.
        /// </summary>
        LaserPropertyHolder laserProperties;

        /// <summary>
        /// Backing field for PolylineOutlinePower; it stays 0 when the parameterless constructor is
        /// used.
        /// </summary>
        float polylineOutlinePower;

        public LaserMarkParameters(LaserPropertyHolder laserProperties, float polylineOutlinePower)
        {
            this.laserProperties = laserProperties;
            // Assigns through the private setter, so a failed assignment is reported through
            // ErrorHandler.D together with the value being stored.
            this.PolylineOutlinePower = polylineOutlinePower;
        }

        /// <summary>
        /// Creates a fresh default holder so the getters have something to read, and the outline
        /// power keeps its default of 0. The other constructor stores whatever holder it is given,
        /// including null, and then each holder-backed getter throws and reports the failure.
        /// </summary>
        public LaserMarkParameters() => this.laserProperties = new LaserPropertyHolder();

        public bool IsMarkShape
        {
            get
            {
                try
                {
                    // The result comes only from a table lookup and not from this instance's
                    // holder; any nonzero entry means true.
                    return ConstantTable.A(0x86C3) != 0;
                }
                catch (Exception ex)
                {
                    ErrorHandler.A(ex, this);
                    // The bare throw rethrows the same exception with its original stack trace
                    // after it has been reported, so callers still see the failure.
                    throw;
                }
            }
        }

        public int RepeatCount
        {
            get
            {
                try
                {
                    return this.laserProperties.MarkPasses;
                }
                catch (Exception ex)
                {
                    ErrorHandler.A(ex, this);
                    throw;
                }
            }
        }

        public float MarkPassDelay
        {
            get
            {
                try
                {
                    return this.laserProperties.MarkPassDelay;
                }
                catch (Exception ex)
                {
                    ErrorHandler.A(ex, this);
                    throw;
                }
            }
        }

        public bool WobbleOn
        {
            get
            {
                try
                {
                    // The comparison is strict: a WobbleOn value exactly equal to the looked-up
                    // threshold reads as off.
                    return this.laserProperties.WobbleOn > ConstantTable.esw(0x86C7);
                }
                catch (Exception ex)
                {
                    ErrorHandler.A(ex, this);
                    throw;
                }
            }
        }

        public float WobbleThickness
        {
            get
            {
                try
                {
                    return this.laserProperties.WobbleThickness;
                }
                catch (Exception ex)
                {
                    ErrorHandler.A(ex, this);
                    throw;
                }
            }
        }

        public float WobbleOverlapPercentage
        {
            get
            {
                try
                {
                    // Returns the holder's WobbleStepSize unchanged; no percentage conversion
                    // happens here.
                    return this.laserProperties.WobbleStepSize;
                }
                catch (Exception ex)
                {
                    ErrorHandler.A(ex, this);
                    throw;
                }
            }
        }

        public float MarkingSpeed
        {
            get
            {
                try
                {
                    return this.laserProperties.Velocity;
                }
                catch (Exception ex)
                {
                    ErrorHandler.A(ex, this);
                    throw;
                }
            }
        }

        public float Power
        {
            get
            {
                try
                {
                    return this.laserProperties.Power;
                }
                catch (Exception ex)
                {
                    ErrorHandler.A(ex, this);
                    throw;
                }
            }
        }

        public float ModulationFrequency
        {
            get
            {
                try
                {
                    return this.laserProperties.PWMFrequency;
                }
                catch (Exception ex)
                {
                    ErrorHandler.A(ex, this);
                    throw;
                }
            }
        }

        public int LaserOnDelay
        {
            get
            {
                try
                {
                    // If the holder stores a fractional value, the int cast truncates it toward
                    // zero, so 12.7 becomes 12. MarkDelay, PolyDelay and JumpDelay below narrow
                    // their values the same way.
                    return (int)this.laserProperties.PlineStartDelay;
                }
                catch (Exception ex)
                {
                    ErrorHandler.A(ex, this);
                    throw;
                }
            }
        }

        public int MarkDelay
        {
            get
            {
                try
                {
                    return (int)this.laserProperties.PlineEndDelay;
                }
                catch (Exception ex)
                {
                    ErrorHandler.A(ex, this);
                    throw;
                }
            }
        }

        public int PolyDelay
        {
            get
            {
                try
                {
                    return (int)this.laserProperties.IntersegDelay;
                }
                catch (Exception ex)
                {
                    ErrorHandler.A(ex, this);
                    throw;
                }
            }
        }

        public int JumpDelay
        {
            get
            {
                try
                {
                    return (int)this.laserProperties.OffVectorDelay;
                }
                catch (Exception ex)
                {
                    ErrorHandler.A(ex, this);
                    throw;
                }
            }
        }

        public float BreakAngle
        {
            get
            {
                try
                {
                    // Scales the stored angle by dividing it by one table value and multiplying by
                    // another, then narrows the result to float. For example, a stored angle of 90
                    // with lookups a and b yields 90 / a * b.
                    return (float)(this.laserProperties.IntersegBreakAngle / ConstantTable.esw(0x86CB) * ConstantTable.esx(0x86CF));
                }
                catch (Exception ex)
                {
                    ErrorHandler.A(ex, this);
                    throw;
                }
            }
        }

        public float JumpSpeed
        {
            get
            {
                try
                {
                    return this.laserProperties.OffVectorVelocity;
                }
                catch (Exception ex)
                {
                    ErrorHandler.A(ex, this);
                    throw;
                }
            }
        }

        public float PolylineOutlinePower
        {
            get
            {
                try
                {
                    return this.polylineOutlinePower;
                }
                catch (Exception ex)
                {
                    ErrorHandler.A(ex, this);
                    throw;
                }
            }
            // Private, so only the constructor can change this value. A failure here is reported
            // through ErrorHandler.D, which also receives the value being assigned.
            private set
            {
                try
                {
                    this.polylineOutlinePower = value;
                }
                catch (Exception ex)
                {
                    ErrorHandler.D(ex, this, value);
                    throw;
                }
            }
        }
    }
}
