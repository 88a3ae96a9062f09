/*
 * Bundles what a shape needs for its lead-in and lead-out: start and end path parameters, the
 * user's settings and the computed lead shape, registered as property type 20018. The binary form
 * puts a presence flag before each of the four parts. The computed shape is polymorphic, so an int
 * LILOType written ahead of it lets Deserialize and Copy pick LILOLineInfo or LILOArcInfo through
 * CreateShapeInfo. Copy and Clone build fresh child objects, so a clone shares no children with
 * its source.
 */
using System;
using IxtadorFramework=Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Serialize;
using System.Windows.Forms;
using System.Globalization;

namespace ScanMaster.Data.LILO
{
    public class LILOProperties : IPropertyType, IBinarySerializable, ICloneable
    {
        #region Private Members

        public const int LILOPropertyType = 20018;

        /// <summary>
        /// The name a shape's extender keeps its lead-in and lead-out under.
        /// </summary>
        public const string LILOPropertyName = "LILO Information";

        LILOParameter startParameter;
        LILOParameter endParameter;
        LILOUserInputInfo userInputData; 
        /// <summary>
        /// Starts null and is filled only by the setter, Deserialize or Copy. The constructor does
        /// not create it.
        /// </summary>
        LILOShapeInfo resultLeadInOutData; 

        #endregion

        #region Public Members
        public LILOParameter StartParameter
        {
            get { return this.startParameter; }
            set { startParameter = value; }
        }

        public LILOParameter EndParameter
        {
            get { return this.endParameter; }
            set { endParameter = value; }
        }

        /// <summary>
        /// Reads through to UserInputData. When that is null, it shows a modal error box
        /// (right-to-left when the UI culture is) and falls back to Inner, so a getter call can
        /// wait on the user.
        /// </summary>
        public LILODirectionMode LeadInOutDirectionMode
        {
            get
            {
                if (UserInputData != null)
                {
                    return this.UserInputData.LeadInOutDirectionMode;
                }

                MessageBox.Show("UserInputData is null", Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft == true) ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : 0);
                return LILODirectionMode.Inner;
            }
        }

        /// <summary>
        /// Reports the shape type of the user settings' LeadInOutData. It uses the same error box
        /// as the property above but falls back to Line.
        /// </summary>
        public LILOType LeadInOutType
        {
            get
            {
                if (UserInputData != null)
                {
                    return this.UserInputData.LeadInOutData.ShapeType;
                }

                MessageBox.Show("UserInputData is null", Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft == true) ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : 0);
                return LILOType.Line;
            }
        }

        public LILOShapeInfo ResultLeadInOutData
        {
            get { return resultLeadInOutData; }
            set { resultLeadInOutData = value; }
        }

        public LILOUserInputInfo UserInputData
        {
            get { return userInputData; }
            set { userInputData = value; }
        }

        /// <summary>
        /// Written as an int at the head of every serialized instance and handed, as a float, to
        /// each child serializer.
        /// </summary>
        internal static int LatestVersion
        {
            get { return Version2300; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the user settings and both parameters, so a new instance serializes with its
        /// first three presence flags set.
        /// </summary>
        public LILOProperties()
        {
            this.userInputData = new LILOUserInputInfo();
            this.startParameter = new LILOParameter();
            this.endParameter = new LILOParameter();
        }

        #endregion

        #region IPropertyType Members

        public int PropertyType
        {
            get { return LILOPropertyType; }
        }

        #endregion
                       
        #region IBinarySerializable Members

        const int Version2300 = 2300;

        /// <summary>
        /// Layout: an int version, then a bool flag for each of the start parameter, end parameter,
        /// user settings and result shape, with the part's data after each true flag. The result
        /// shape adds an int LILOType tag before its data. Example: a fresh instance writes 2300,
        /// true plus 13 bytes, true plus 13 bytes, true plus the user data, then false. The
        /// incoming serializeVersion is not used.
        /// </summary>
        public void Serialize(System.IO.BinaryWriter writer, float serializeVersion)
        {
            writer.Write(LatestVersion);

            if (this.startParameter != null)
            {
                writer.Write(true);
                startParameter.Serialize(writer, LatestVersion);
            }
            else
            {
                writer.Write(false);
            }
            
            if (this.endParameter != null)
            {
                writer.Write(true);
                endParameter.Serialize(writer, LatestVersion);
            }
            else
            {
                writer.Write(false);
            }
            
            if (this.userInputData != null)
            {
                writer.Write(true);
                this.userInputData.Serialize(writer, LatestVersion);
            }
            else
            {
                writer.Write(false);
            }

            if (this.resultLeadInOutData != null)
            {
                writer.Write(true);
                writer.Write((int)this.resultLeadInOutData.ShapeType);
                this.resultLeadInOutData.Serialize(writer, LatestVersion);
            }
            else
            {
                writer.Write(false);
            }
        }

        /// <summary>
        /// Mirrors Serialize. When a flag is false, the matching field keeps its current value
        /// rather than becoming null. The version read from the stream, not deserializeVersion, is
        /// passed to the children.
        /// </summary>
        public void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
        {
            int version = reader.ReadInt32(); 

            if (reader.ReadBoolean() == true)
            {
                this.startParameter = new LILOParameter();
                this.startParameter.Deserialize(reader, version);
            }
            
            if (reader.ReadBoolean() == true)
            {
                this.endParameter = new LILOParameter();
                this.endParameter.Deserialize(reader, version);
            }

            if (reader.ReadBoolean() == true)
            {
                this.userInputData = new LILOUserInputInfo();
                this.userInputData.Deserialize(reader,version);
            }

            if (reader.ReadBoolean() == true)
            {
                // The tag selects the concrete class. CreateShapeInfo maps Line and Arc and
                // returns null for any other value.
                LILOType type = (LILOType)reader.ReadInt32();
                this.resultLeadInOutData = CreateShapeInfo(type);
                this.resultLeadInOutData.Deserialize(reader, version);
            }
        }

        #endregion

        #region Public Methods

        public static void UpdateLILOProperties()
        {
           
        }

        /// <summary>
        /// Deep-copies each part that is non-null in source. A null part in source leaves this
        /// instance's part as it was. The result shape is rebuilt from the source's ShapeType so
        /// that the typed Copy cast succeeds.
        /// </summary>
        public void Copy(LILOProperties source)
        {
            if (source.startParameter != null)
            {
                this.startParameter = new LILOParameter();
                this.startParameter.Copy(source.startParameter);
            }

            if (source.endParameter != null)
            {
                this.endParameter = new LILOParameter();
                this.endParameter.Copy(source.endParameter);
            }

            if (source.userInputData != null)
            {
                this.userInputData = new LILOUserInputInfo();
                this.userInputData.Copy(source.userInputData);
            }

            if (source.resultLeadInOutData != null)
            {
                this.resultLeadInOutData = LILOProperties.CreateShapeInfo(source.resultLeadInOutData.ShapeType);
                this.resultLeadInOutData.Copy(source.resultLeadInOutData);
            }            
        }

        private static LILOShapeInfo CreateShapeInfo(LILOType type)
        {
            LILOShapeInfo newInfo = null;
            switch (type)
            {
                case LILOType.Line:
                    {
                        newInfo = new LILOLineInfo();
                        break;
                    }

                case LILOType.Arc:
                    {
                        newInfo = new LILOArcInfo();
                        break;
                    }
            }

            return newInfo;
        }

        /// <summary>
        /// Copy overwrites the constructor's defaults wherever the source has a part. The result
        /// shape stays null if the source's is null.
        /// </summary>
        public object Clone()
        {
            LILOProperties newProperty = new LILOProperties();
            newProperty.Copy(this);

            return newProperty;
        }

        #endregion
    }
}
