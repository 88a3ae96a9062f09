/*
 * Presents one GrayLevelValue as a data-grid row and converts its stored energy to and from a volt
 * range taken from BarGraphManipulatorServices. Both GrayLevelValue and
 * BarGraphManipulatorServices must be set before any grid property is read or written, because
 * they are dereferenced without checks. Each edit writes through to the GrayLevelValue and then
 * calls InvalidateMagickImage.
 */
using System;
using System.Linq;

using Ixtador.Framework;

using ScanMaster;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer;

namespace ScanMaster.PropertyViewer.RasterImageEnergyProfileEditor
{
    public class GrayLevelVM
    {
        private GrayLevelValue m_GrayLevelValue = null;
        private ScanMaster.PropertyViewer.BarGraphManipulatorServices m_barGraphManipulatorServices = null;

        #region Constructors

        public GrayLevelVM()
        {
        }

        #endregion Constructors

        #region Properties

        public GrayLevelValue GrayLevelValue
        {
            get
            {
                return this.m_GrayLevelValue;
            }
            set
            {
                this.m_GrayLevelValue = value;
            }
        }

        internal BarGraphManipulatorServices BarGraphManipulatorServices
        {
            get
            {
                return this.m_barGraphManipulatorServices;
            }
            set
            {
                this.m_barGraphManipulatorServices = value;
            }
        }

        public float EnergyValueForDataGrid
        {
            get
            {
                // Scales the stored energy by the volt span, rounds it to 8 decimals and floors it
                // at 1e-8. For example, with Max 10, Min 0 and energy 0.25 the result is 2.5,
                // while an energy of 0 displays as 0.00000001.
                return (float)(Math.Max(Math.Round((this.m_barGraphManipulatorServices.MaxVoltApplicable - this.m_barGraphManipulatorServices.MinVoltApplicable) * this.m_GrayLevelValue.EnergyValue, 8), 0.00000001));
            }
            set
            {
                // Outside editable mode an entered value is silently ignored, and the grid keeps
                // showing the stored energy.
                if (this.m_barGraphManipulatorServices.IsEditableMode() == true)
                {
                    // This is the inverse of the getter: with Max 10 and Min 0, an entry of 2.5
                    // stores 2.5 / 10 = 0.25.
                    this.m_GrayLevelValue.EnergyValue = (float)(value / (this.m_barGraphManipulatorServices.MaxVoltApplicable - this.m_barGraphManipulatorServices.MinVoltApplicable));

                    this.m_GrayLevelValue.OverlapEnabled = ((Convert.ToBoolean(this.OverlapEnabledValueForDataGrid) == false) ? false : true);

                    this.m_barGraphManipulatorServices.InvalidateMagickImage();
                }
            }
        }

        public bool OverlapEnabledValueForDataGrid
        {
            get
            {
                return this.m_GrayLevelValue.OverlapEnabled;
            }
            set
            {
                // Unlike the energy setter, this one writes without checking IsEditableMode.
                this.m_GrayLevelValue.OverlapEnabled = value;
                this.m_barGraphManipulatorServices.InvalidateMagickImage();
            }
        }

        /// <summary>
        /// There is no setter, so the grid cannot change the intensity.
        /// </summary>
        public Int32 IntensityValue
        {
            get
            {
                return this.m_GrayLevelValue.IntensityValue;
            }
        }

        #endregion Properties
    }
}
