/*
 * Describes one end of a shape as an elevation plus a set of laser parameters. The constructor
 * starts with a new LaserParameters. CopyFrom takes another end's values without sharing its
 * LaserParameters object. ShapeInfo.CopyFrom calls this for each of its two ends.
 */
using System;

using WelveVex.ScanDevice.Base;

namespace A
{
    internal class ShapeEndInfo
    {
        private float elevation;
        private LaserParameters shapeLaserProperties;

        public ShapeEndInfo() => shapeLaserProperties = new LaserParameters();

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
                    QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public LaserParameters ShapeLaserProperties
        {
            get
            {
                try
                {
                    return shapeLaserProperties;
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
                    shapeLaserProperties = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public void CopyFrom(ShapeEndInfo source)
        {
            try
            {
                // Elevation is a float, so it is copied by value and later changes to source do
                // not affect this end.
                Elevation = source.Elevation;
                // The null case is mirrored: if the source has no laser parameters, this end is
                // set to null as well rather than keeping its old object.
                if (source.ShapeLaserProperties != null)
                {
                    // A fresh LaserParameters is created before Mappers.Map, so this end never
                    // holds the source's instance and later edits to either side stay separate.
                    ShapeLaserProperties = new LaserParameters();
                    Mappers.Map(ShapeLaserProperties, source.ShapeLaserProperties);
                }
                else
                    ShapeLaserProperties = null;
            }
            catch (Exception ex)
            {
                // A null source fails on the first line here. That failure, or one from
                // Mappers.Map, is handed to QJ.D with the source and rethrown, and any elevation
                // already copied stays in place.
                QJ.D(ex, this, source);
                throw;
            }
        }
    }
}
