/*
 * Groups the start and end of a shape as two ShapeEndInfo objects, plus a flag recording whether
 * shape info exists. The constructor creates both ends, so CopyFrom can write into them straight
 * away. CopyFrom copies end by end through ShapeEndInfo.CopyFrom, which means this object's two
 * end instances are reused rather than replaced.
 */
using System;

namespace A
{
    internal class ShapeInfo
    {
        private ShapeEndInfo startEndInfo;
        private ShapeEndInfo endEndInfo;
        /// <summary>
        /// This is a plain flag that defaults to false. CopyFrom leaves it unchanged, so callers
        /// copying a ShapeInfo must set it themselves if needed.
        /// </summary>
        private bool isShapeInfoExist;

        public ShapeInfo()
        {
            startEndInfo = new ShapeEndInfo();
            endEndInfo = new ShapeEndInfo();
        }

        public ShapeEndInfo StartEndInfo
        {
            get
            {
                try
                {
                    return startEndInfo;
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
                    // Assigning null here is allowed, but a later CopyFrom would then throw when
                    // it calls CopyFrom on the null end.
                    startEndInfo = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public ShapeEndInfo EndEndInfo
        {
            get
            {
                try
                {
                    return endEndInfo;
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
                    endEndInfo = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool IsShapeInfoExist
        {
            get
            {
                try
                {
                    return isShapeInfoExist;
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
                    isShapeInfoExist = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The values are copied into the existing end objects, so any outside reference to
        /// StartEndInfo or EndEndInfo sees the new values.
        /// </summary>
        public void CopyFrom(ShapeInfo source)
        {
            try
            {
                StartEndInfo.CopyFrom(source.StartEndInfo);
                // The end is copied after the start, so if copying the end throws, the start has
                // already been overwritten and the object is left half updated before the rethrow.
                EndEndInfo.CopyFrom(source.EndEndInfo);
            }
            catch (Exception ex)
            {
                QJ.D(ex, this, source);
                throw;
            }
        }
    }
}
