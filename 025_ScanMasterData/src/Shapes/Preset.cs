/*
 * Named wrapper around one ImageEnergyProfile, saved and restored as a unit. Writing always uses
 * the version 13.0 format: a float version, an int edit mode, then the profile's own data. Reading
 * also accepts older layouts and turns them into a Bezier profile that keeps only the description.
 * DisplayName is not part of the stream.
 */
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes;
using System.IO;

namespace ScanMaster.Data.Shapes
{
    public class Preset
    {
        #region Constants
        /// <summary>
        /// Format versions compared with the float at the head of the stream. 13.0 is the one
        /// written.
        /// </summary>
        const float Version1000 = 10.0f;       
        const float Version1200 = 12.0f;
        const float Version1300 = 13.0f;
        #endregion
        #region Public Members
        /// <summary>
        /// Gets the latest version.
        /// </summary>
        public static float LatestVersion
        {
            get { return Preset.Version1300; }                      
        }        
        
        #endregion        

        #region Constructor/Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public Preset()
        {
        }
        #endregion


        #region Properties
        /// <summary>
        /// Gets or sets image energy profile
        /// </summary>
        public ImageEnergyProfile EnergyProfile
        { 
            get 
            { 
                return energyProfile; 
            }
            set
            {
                energyProfile = value;
            }
        }

        /// <summary>
        /// Gets or Sets preset display name
        /// </summary>
        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                displayName = value;
            }
        }
        #endregion

        #region ISerializable Members

        /// <summary>
        /// Serializes the currect [Preset] instance to the binary writer.
        /// </summary>
        /// <param name="writer">Target [BinaryWriter]</param>
        public void Serialize(BinaryWriter writer)
        {            
            // energyProfile must be set before this call. The edit mode is written first so
            // Deserialize can create the matching subclass.
            writer.Write(LatestVersion);
            writer.Write((int)this.energyProfile.EnergyProfileEditMode);
            this.energyProfile.Serialize(writer);
        }

        /// <summary>
        /// Deserializer the [Preset] with the current and older versions from a binary reader .
        /// </summary>
        /// <param name="reader">Source [BinaryReader]</param>
        public void Deserialize(BinaryReader reader)
        {
            float version = reader.ReadSingle();

            // From 13.0 on, the stream names its profile kind, and the profile reads its own body
            // with the version passed on.
            if (version >= Preset.Version1300)
            {
                this.energyProfile = ImageEnergyProfile.CreateImageEnergyProfile((EnergyProfileEditMode)reader.ReadInt32());
                this.energyProfile.Deserialize(reader, version);
            }
            else
            {
                // Older layout: a description string, a count of points of three floats each, and
                // from 12.0 on a count of ints. Reading them moves the reader past these fields,
                // and the resulting profile carries only the description. Example: a version 12.0
                // stream with 2 points and 3 ints uses 4 + 24 + 4 + 12 bytes after the
                // description.
                string descriptionStr = SerializeHelper.DeserializeStringAsBytes(reader);

                int count = reader.ReadInt32();
                List<IxtadorPoint> draggedEnergyProfile = new List<IxtadorPoint>();
                for (int i = 0; i < count; i++)
                {
                    IxtadorPoint cpoint = new IxtadorPoint();
                    cpoint.X = reader.ReadSingle();
                    cpoint.Y = reader.ReadSingle();
                    cpoint.Z = reader.ReadSingle();
                    
                    draggedEnergyProfile.Add(cpoint);
                }

                if (version >= Preset.Version1200)
                {
                    int grayLevelCount = reader.ReadInt32();
                    List<int> grayLevelArray = new List<int>();
                    for (int i = 0; i < grayLevelCount; i++)
                    {
                        grayLevelArray.Add(reader.ReadInt32());
                    }
                }

                this.energyProfile = ImageEnergyProfile.CreateImageEnergyProfile(EnergyProfileEditMode.Bezier);
                this.energyProfile.Description = descriptionStr;
            }
        }

        #endregion

        #region private members
        ImageEnergyProfile energyProfile;
        string displayName;
        #endregion
    }
}
