/*
 * Carries one shape produced by a join together with two flags: one marks a conflict in laser
 * properties and the other a conflict in elevation. The constructor fixes the shape and the flags
 * start false. A caller raises the flags later through their setters, and the shape can also be
 * replaced. Accessors use the same try/catch-and-rethrow wrapper as the other classes here.
 */
using System;

using Ixtador.Framework.Shapes;

namespace A
{
    internal class JoinedShapeResult
    {
        private IxtadorShape resultShape;
        private bool isLaserPropertyConflicted;
        private bool isElevationConflicted;

        /// <summary>
        /// The shape is stored exactly as passed, including null, and no copy is made. Changes the
        /// caller makes to that shape object are therefore visible through ResultShape.
        /// </summary>
        public JoinedShapeResult(IxtadorShape resultShape)
        {
            this.resultShape = resultShape;
        }

        public IxtadorShape ResultShape
        {
            get
            {
                try
                {
                    return resultShape;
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
                    // Replaces the stored reference only. The previously held shape object is not
                    // changed.
                    resultShape = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool IsLaserPropertyConflicted
        {
            get
            {
                try
                {
                    return isLaserPropertyConflicted;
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
                    isLaserPropertyConflicted = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool IsElevationConflicted
        {
            get
            {
                try
                {
                    return isElevationConflicted;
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
                    isElevationConflicted = value;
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
