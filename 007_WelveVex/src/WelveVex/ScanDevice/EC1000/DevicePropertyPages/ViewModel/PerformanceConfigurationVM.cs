/*
 * Edits a PerformanceAdjustment through flat float properties that InitializeVM loads and
 * UpdateData writes back, with no unit conversion in either direction. XmlData and SaveToDisk
 * serialize the held model as it stands, whereas SaveCopyToDisk writes the current view values
 * into a fresh PerformanceAdjustment and saves that instead. The property values are meaningful
 * only after InitializeVM has run.
 */
using System.Xml;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.Models;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel
{
    internal class PerformanceConfigurationVM : DeviceConfigurationVM
    {
        public float LaserPower
        {
            get; set;
        }

        public float LaserPowerComp
        {
            get; set;
        }

        public float PulseWidth
        {
            get; set;
        }

        public float Period
        {
            get; set;
        }

        public float MarkSpeed
        {
            get; set;
        }

        public float XOffset
        {
            get; set;
        }

        public float YOffset
        {
            get; set;
        }

        public float ZOffset
        {
            get; set;
        }

        /// <summary>
        /// Copied to and from the model together with the three offsets. This class does not
        /// convert offset values when the unit changes.
        /// </summary>
        public OffsetUnitType OffsetUnitType {
            get; set;
        }

        /// <summary>
        /// The model read by InitializeVM, written by UpdateData and serialized by XmlData. Clones
        /// receive the same reference.
        /// </summary>
        private PerformanceAdjustment performanceAdjustmentData;
        public PerformanceConfigurationVM(PerformanceAdjustment performanceAdjustment)        
        {
            this.performanceAdjustmentData = performanceAdjustment;
        }

        public override ConfigurationCategory ConfigurationCategory
        {
            get { return ConfigurationCategory.PerformanceAdjustments; }
        }

        public override string XmlData
        {
            get { return performanceAdjustmentData.Serialize(); }
        }

        /// <summary>
        /// Overwrites every property with the model's current values, discarding edits made in the
        /// view.
        /// </summary>
        public override void InitializeVM()
        {
            LaserPower = performanceAdjustmentData.LaserPower;
            LaserPowerComp = performanceAdjustmentData.LaserPowerComp;
            PulseWidth = performanceAdjustmentData.PulseWidth;
            Period = performanceAdjustmentData.Period;
            MarkSpeed = performanceAdjustmentData.MarkSpeed;
            XOffset = performanceAdjustmentData.XOffset;
            YOffset = performanceAdjustmentData.YOffset;
            ZOffset = performanceAdjustmentData.ZOffset;
            this.OffsetUnitType = performanceAdjustmentData.OffsetUnitType;
        }

        public override void UpdateData()
        {
            UpdateData(performanceAdjustmentData);

        }
        /// <summary>
        /// Builds a new PerformanceAdjustment from the view values, so the held model is not
        /// modified by saving a copy.
        /// </summary>
        internal override void SaveCopyToDisk(string fileName)
        {
            var savingPerformanceAdjustmentData = new PerformanceAdjustment();        
            UpdateData(savingPerformanceAdjustmentData);
            SaveToDisk(fileName, savingPerformanceAdjustmentData);
        }

        /// <summary>
        /// Writes the held model without calling UpdateData, so pushing unsaved edits first is the
        /// caller's job.
        /// </summary>
        internal override void SaveToDisk(string fileName)
        {
            SaveToDisk(fileName, performanceAdjustmentData);
        }

        /// <summary>
        /// The clone copies the current view values but shares the underlying model. UpdateData on
        /// either instance writes into that one object.
        /// </summary>
        internal override DeviceConfigurationVM Clone()
        {
            return new PerformanceConfigurationVM(this.performanceAdjustmentData)
            {
                LaserPower = this.LaserPower,
                LaserPowerComp = this.LaserPowerComp,
                PulseWidth = this.PulseWidth,
                Period = this.Period,
                MarkSpeed = this.MarkSpeed,
                XOffset = this.XOffset,
                YOffset = this.YOffset,
                ZOffset = this.ZOffset,
                OffsetUnitType = this.OffsetUnitType
            };
        }

        private void UpdateData(PerformanceAdjustment performanceAdjustmentData)
        {
            performanceAdjustmentData.LaserPower = LaserPower;
            performanceAdjustmentData.LaserPowerComp = LaserPowerComp;
            performanceAdjustmentData.PulseWidth = PulseWidth;
            performanceAdjustmentData.Period = Period;
            performanceAdjustmentData.MarkSpeed = MarkSpeed;
            performanceAdjustmentData.XOffset = XOffset;
            performanceAdjustmentData.YOffset = YOffset;
            performanceAdjustmentData.ZOffset = ZOffset;
            performanceAdjustmentData.OffsetUnitType = this.OffsetUnitType;
        }

        /// <summary>
        /// Setting InnerXml parses the serialized string, so malformed output throws XmlException
        /// before anything reaches the file.
        /// </summary>
        private static void SaveToDisk(string fileName, PerformanceAdjustment savingUserConfigData)
        {
            XmlDocument outputDoc = new XmlDocument();
            outputDoc.InnerXml = savingUserConfigData.Serialize();
            TextFieldValidator.WriteXmlDocToFile(fileName, outputDoc);
        }
    }
}
