/*
 * Holds the elevation settings used while joining shapes: one elevation value, a flag for whether
 * it overrides, and a list of elevations. Each accessor wraps its field access in a try/catch that
 * hands any exception to QJ with this instance, adds the incoming value on set, and then rethrows
 * it.
 */
using System;
using System.Collections.Generic;

namespace A
{
    internal class ElevationPropertyInfo
    {
        private float elevation;
        private bool overrideElevation;
        /// <summary>
        /// The constructor sets this to an empty List, so callers can add to it right away. The
        /// setter accepts any IList, including null, and does not check it.
        /// </summary>
        private IList<float> currentElevationList;

        public ElevationPropertyInfo() => currentElevationList = new List<float>();

        public float Elevation
        {
            get
            {
                try
                {
                    return elevation;
                }
                catch (Exception ex)
                {
                    QJ.A(ex, this);
                    // A bare throw rethrows the same exception object with its original stack
                    // trace, so callers see the failure as if no handler were here.
                    throw;
                }
            }
            set
            {
                try
                {
                    elevation = value;
                }
                catch (Exception ex)
                {
                    // Setters differ from getters only in also passing the rejected value along to
                    // QJ.D before rethrowing.
                    QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool OverrideElevation
        {
            get
            {
                try
                {
                    return overrideElevation;
                }
                catch (Exception ex)
                {
                    QJ.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    overrideElevation = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public IList<float> CurrentElevationList
        {
            get
            {
                try
                {
                    return currentElevationList;
                }
                catch (Exception ex)
                {
                    QJ.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    currentElevationList = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, this, value);
                    throw;
                }
            }
        }
    }
}
