/*
 * Pairs a ShapeDocument with a LaserParameters set behind getter-only properties over readonly
 * fields. The class offers no way to change either value after construction. Each getter wraps its
 * read in the same try/catch that passes the exception to QJ.A and rethrows.
 */
using System;

using Ixtador.Framework.Shapes;

using WelveVex.ScanDevice.Base;

namespace A
{
    internal class ScanImageInfo
    {
        private readonly ShapeDocument shapeDocument;
        private readonly LaserParameters laserParameters;

        public ScanImageInfo()
        {
        }

        public ShapeDocument ShapeDocument
        {
            get
            {
                try
                {
                    return shapeDocument;
                }
                catch (Exception ex)
                {
                    QJ.A(ex, this);
                    throw;
                }
            }
        }

        public LaserParameters LaserParameters
        {
            get
            {
                try
                {
                    return laserParameters;
                }
                catch (Exception ex)
                {
                    QJ.A(ex, this);
                    throw;
                }
            }
        }
    }
}
