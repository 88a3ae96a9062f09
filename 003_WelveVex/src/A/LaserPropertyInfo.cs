/*
 * Holds the laser settings used while joining shapes. These are an override flag, one shared
 * LaserParameters set, a list of LaserParameters, a flag allowing a check against parent laser
 * properties, and a ScanImageInfo. The constructor creates the shared parameters and an empty
 * list, but leaves ScanImage null and both flags false. Every accessor uses the same try/catch
 * wrapper, passing the exception to QJ.A on read or QJ.D with the value on write, then rethrowing.
 * Values are stored and returned by reference, so a LaserParameters object obtained from
 * CommonLaserProperties and then changed alters this instance.
 */
using System;
using System.Collections.Generic;

using WelveVex.ScanDevice.Base;

namespace A
{
    internal class LaserPropertyInfo
    {
        private bool overrideLaserProperties;
        /// <summary>
        /// Starts as a new LaserParameters so it is never null after construction. A setter call
        /// can still make it null.
        /// </summary>
        private LaserParameters commonLaserProperties;
        /// <summary>
        /// Starts empty and typed as IList, so any IList implementation can be assigned, and the
        /// list is not copied.
        /// </summary>
        private IList<LaserParameters> currentLaserPropertyList;
        private bool canCheckForParentLaserProperties;
        /// <summary>
        /// No default is created for this one, so ScanImage reads as null until it is set.
        /// </summary>
        private ScanImageInfo scanImage;

        public LaserPropertyInfo()
        {
            commonLaserProperties = new LaserParameters();
            currentLaserPropertyList = new List<LaserParameters>();
        }

        public bool OverrideLaserProperties
        {
            get
            {
                try
                {
                    return overrideLaserProperties;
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
                    overrideLaserProperties = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public LaserParameters CommonLaserProperties
        {
            get
            {
                try
                {
                    return commonLaserProperties;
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
                    // This stores the caller's object rather than copying it.
                    // ShapeEndInfo.CopyFrom shows the copying pattern when an independent instance
                    // is needed.
                    commonLaserProperties = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public IList<LaserParameters> CurrentLaserPropertyList
        {
            get
            {
                try
                {
                    return currentLaserPropertyList;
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
                    currentLaserPropertyList = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool CanCheckForParentLaserProperties
        {
            get
            {
                try
                {
                    return canCheckForParentLaserProperties;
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
                    // This is a plain flag with no effect inside this class; it only records the
                    // caller's choice.
                    canCheckForParentLaserProperties = value;
                }
                catch (Exception ex)
                {
                    QJ.D(ex, this, value);
                    throw;
                }
            }
        }

        public ScanImageInfo ScanImage
        {
            get
            {
                try
                {
                    return scanImage;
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
                    scanImage = value;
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
