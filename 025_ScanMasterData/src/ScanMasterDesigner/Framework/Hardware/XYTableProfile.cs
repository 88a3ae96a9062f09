using System.Xml.Serialization;

namespace ScanMasterDesigner.Framework.Hardware
{
    [XmlRoot("XYTable")]
    public class XYTableProfile : HardwareProfile
    {

        #region Properties

        //The function for moving an axis.
        public string MoveFunction { get; set; }

        //The function that initializes the XY Table.
        public string InitializeFunction { get; set; }

        //The function that is used to return the location of each axis.
        public string GetLocationFunction { get; set; }
        #endregion

        //This is the type of the hardware profile.
        [XmlIgnore]
        override public HardwareType HardwareType
        {
            get
            {
                return HardwareType.XYTable;
            }
        }

        #region Cloning and Copy

        /// <summary>
        /// Overridden so that cloning an XY table keeps its runtime type and its extra fields.
        /// </summary>
        override public HardwareProfile Clone()
        {
            XYTableProfile newProfile = new XYTableProfile();
            newProfile.Copy(this);
            return newProfile;
        }

        override public void Copy(HardwareProfile profile)
        {
            //First call base class for base class properties.
            base.Copy(profile);

            // Copy all the values to this XYTableProfile class... 
            XYTableProfile xyTableProfile = profile as XYTableProfile;
            this.MoveFunction = xyTableProfile.MoveFunction;
            this.InitializeFunction = xyTableProfile.InitializeFunction;
            this.GetLocationFunction = xyTableProfile.GetLocationFunction;       
        }

        #endregion
    }
}
