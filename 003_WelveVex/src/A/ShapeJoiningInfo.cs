/*
 * Pairs the ShapeInfo of the first and second shape taking part in a join. CopyFrom passes down
 * three levels, through ShapeInfo.CopyFrom to ShapeEndInfo.CopyFrom. It ends by copying each of
 * the four ends' elevation and giving each end its own LaserParameters object. The
 * IsShapeInfoExist flags are not carried by that chain.
 */
using System;

namespace A
{
    internal class ShapeJoiningInfo
    {
        private ShapeInfo firstShapeInfo;
        private ShapeInfo secondShapeInfo;

        public ShapeJoiningInfo()
        {
            // Both sides are created up front because CopyFrom writes into these instances and
            // needs them to be non-null.
            firstShapeInfo = new ShapeInfo();
            secondShapeInfo = new ShapeInfo();
        }

        public ShapeInfo FirstShapeInfo
        {
            get
            {
                try
                {
                    return firstShapeInfo;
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
                    firstShapeInfo = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public ShapeInfo SecondShapeInfo
        {
            get
            {
                try
                {
                    return secondShapeInfo;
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
                    secondShapeInfo = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public void CopyFrom(ShapeJoiningInfo source)
        {
            try
            {
                // The first shape is copied fully before the second is started. A failure on the
                // second side leaves the first already updated when the exception is rethrown.
                FirstShapeInfo.CopyFrom(source.FirstShapeInfo);
                SecondShapeInfo.CopyFrom(source.SecondShapeInfo);
            }
            catch (Exception ex)
            {
                QJ.D(ex, this, source);
                throw;
            }
        }
    }
}
