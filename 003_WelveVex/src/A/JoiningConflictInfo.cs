/*
 * Gathers everything recorded about one conflict found while joining shapes. That covers elevation
 * and laser settings, the edges and intersection points involved, the joining info for the shapes
 * being joined, and a ShapeInfo describing the result. The constructor creates every member, so
 * each getter returns a usable object until a setter assigns something else. All members are
 * reference types that are stored and returned by reference. Code that changes an object it got
 * from here therefore changes the state this instance holds, and the reverse is also true.
 */
using System;
using System.Collections.Generic;

using Ixtador.Framework.Shapes;

namespace A
{
    internal class JoiningConflictInfo
    {
        private ElevationPropertyInfo elevationInfo;
        private LaserPropertyInfo laserInfo;
        /// <summary>
        /// Exposed as a concrete List, so callers can add, remove or clear edges directly through
        /// the getter without going through a setter.
        /// </summary>
        private List<IxtadorLine> conflictedShapeEdgeList;
        private List<IxtadorPoint> conflictedIntersectionPointList;
        /// <summary>
        /// Holds the two shapes' per-end data. To take an independent copy of another instance's
        /// values, call CurrentJoiningInfo.CopyFrom rather than assigning through the setter, which
        /// would share the same object.
        /// </summary>
        private ShapeJoiningInfo currentJoiningInfo;
        private ShapeInfo resultJoiningInfo;

        /// <summary>
        /// Builds fresh, empty instances for all six members. Two JoiningConflictInfo objects built
        /// this way share no state.
        /// </summary>
        public JoiningConflictInfo()
        {
            elevationInfo = new ElevationPropertyInfo();
            laserInfo = new LaserPropertyInfo();
            conflictedShapeEdgeList = new List<IxtadorLine>();
            conflictedIntersectionPointList = new List<IxtadorPoint>();
            currentJoiningInfo = new ShapeJoiningInfo();
            // The result side is a single ShapeInfo with a start end and a finish end, whereas the
            // current side holds two ShapeInfo objects, one per shape being joined.
            resultJoiningInfo = new ShapeInfo();
        }

        public ElevationPropertyInfo ElevationInfo
        {
            get
            {
                try
                {
                    return elevationInfo;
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
                    elevationInfo = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public LaserPropertyInfo LaserInfo
        {
            get
            {
                try
                {
                    return laserInfo;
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
                    laserInfo = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public List<IxtadorLine> ConflictedShapeEdgeList
        {
            get
            {
                try
                {
                    return conflictedShapeEdgeList;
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
                    // Assigning here swaps in the caller's list object. Any other holder of the
                    // old list keeps it, and the two no longer stay in step.
                    conflictedShapeEdgeList = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public List<IxtadorPoint> ConflictedIntersectionPointList
        {
            get
            {
                try
                {
                    return conflictedIntersectionPointList;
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
                    conflictedIntersectionPointList = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public ShapeJoiningInfo CurrentJoiningInfo
        {
            get
            {
                try
                {
                    return currentJoiningInfo;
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
                    // This stores the given reference, null included. A later
                    // ShapeJoiningInfo.CopyFrom through this property would then fail on null and
                    // rethrow.
                    currentJoiningInfo = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public ShapeInfo ResultJoiningInfo
        {
            get
            {
                try
                {
                    return resultJoiningInfo;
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
                    resultJoiningInfo = value;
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
