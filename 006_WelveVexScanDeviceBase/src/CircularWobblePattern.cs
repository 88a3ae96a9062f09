using System;
using System.Linq;
using System.IO;

using Ixtador.Framework;

using Newtonsoft.Json;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Base class for the CircularWobblePattern
    /// </summary>
    [Serializable]
    public abstract class CircularWobblePattern : WobblePattern
    {
        /// <summary>
        /// Thickness of Circular Wobble Patterns
        /// </summary>
        [JsonProperty(PropertyName = "thickness")]
        public float Thickness { get; set; }

        ///<summary>
        /// Type of the Wobble pattern. It can be Circular or linear 
        /// if it is circualr, subtype can be  Constant fluenece, overlap,period
        ///</summary>
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

         /// <summary>
        /// Name of the  used Distance Unit. Used during Serialization and Deserialize methods
        /// </summary>
        [JsonProperty(PropertyName = "distance_unit_name")]
        public string DistanceUnitName
        {
            // The getter yields the enum name, which the setter below does not accept back.
            get
            {
                return distanceUnit.ToString(); ;
            }
            set
            {

                // Null, empty or unrecognised names leave the current unit unchanged instead of
                // throwing.
                if (!string.IsNullOrEmpty(value))
                {
                    if (value.Equals("Millimeters", StringComparison.InvariantCultureIgnoreCase))
                    {
                        distanceUnit = UnitType.Millimeter;
                    }
                    else if (value.Equals("Inches", StringComparison.InvariantCultureIgnoreCase))
                    {
                        distanceUnit = UnitType.Inch;
                    }
                    else if (value.Equals("Centimeters", StringComparison.InvariantCultureIgnoreCase))
                    {
                        distanceUnit = UnitType.Centimeter;
                    }
                }

            }
        }

        /// <summary>
        /// Sets the unit tag only; Thickness keeps its value. Use ConvertToUnits to rescale.
        /// </summary>
        public void SetDistanceUnits(UnitType disUnit)
        {
            distanceUnit = disUnit;
        }
        /// <summary>
        /// Sub Type of the circular training pattern
        /// </summary>
       
        public CircularWobbleSubType CircularWobbleSubType { get; set; }
        /// <summary>
        ///Scaling up or down the value only if different from target | Moves from  THICKNESS to THICKNESS*scale factor
        /// </summary>
       
        public void ConvertToUnits(Ixtador.Framework.UnitType targetUnitType)
        {
            // Millimetre, centimetre and inch pairs scale; any other pair keeps the scaler at 1 but still
            // retags the unit. For example 0.5 inch becomes 12.7 millimetres.
            if (distanceUnit != targetUnitType)
            {
                float toUnitScaler = 1;
                if (targetUnitType == Ixtador.Framework.UnitType.Millimeter && distanceUnit == Ixtador.Framework.UnitType.Inch)
                {
                    toUnitScaler = 25.4f;
                }
                else if (targetUnitType == Ixtador.Framework.UnitType.Inch && distanceUnit == Ixtador.Framework.UnitType.Millimeter)
                {
                    // This is 1 / 25.4, so 10 millimetres becomes about 0.3937 inch.
                    toUnitScaler = 0.03937008f;
                }
                else if (targetUnitType == Ixtador.Framework.UnitType.Millimeter && distanceUnit == Ixtador.Framework.UnitType.Centimeter)
                {
                    toUnitScaler = 10f;
                }
                else if (targetUnitType == Ixtador.Framework.UnitType.Centimeter && distanceUnit == Ixtador.Framework.UnitType.Millimeter)
                {
                    toUnitScaler = 0.1f;
                }
                else if (targetUnitType == Ixtador.Framework.UnitType.Inch && distanceUnit == Ixtador.Framework.UnitType.Centimeter)
                {
                    toUnitScaler = 0.3937008f;
                }
                else if (targetUnitType == Ixtador.Framework.UnitType.Centimeter && distanceUnit == Ixtador.Framework.UnitType.Inch)
                {
                    toUnitScaler = 2.54f;
                }

                Thickness *= toUnitScaler;
                // The unit is updated after scaling, so calling again with the same target leaves
                // Thickness as it is.
                distanceUnit = targetUnitType;
            }
        }

        /// <summary>
        /// MemberwiseClone is a shallow copy; reference members are shared with the clone.
        /// </summary>
        public override object Clone()
        {
            return this.MemberwiseClone();
        }

        public void Copy(CircularWobblePattern sourceCircularWobble)
        {
            
        }

        public override void Serialize(BinaryWriter writer)
        {
            
        }

        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
          
        }
    }
}
