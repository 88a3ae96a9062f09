/*
 * Holds a display name and an energy profile, and writes the profile to a binary stream behind a
 * float version tag that the profile receives again when reading.
 */
using System.IO;

namespace WelveVex.ScanDevice.EC1000
{
        class Preset
        {
                const float Version1000 = 10.0f;

                public static float LatestVersion
                {
                        get { return Version1000; }
                }

                
                BarGraphEnergyProfile _energyProfile;

                internal BarGraphEnergyProfile EnergyProfile
                {
                    get {return _energyProfile;}
                    set {_energyProfile = value;}
                }

                string _displayName;

                public string DisplayName
                {
                    get { return _displayName; }
                    set { _displayName = value;}
                }

                public Preset()
                {
                        // Creating the profile here gives Deserialize an existing instance to fill
                        // in.
                        _energyProfile = new BarGraphEnergyProfile();
                }

                public void Serialize(BinaryWriter writer)
                {
                        // The version goes first because Deserialize reads it back before the
                        // profile, so both methods must keep this order.
                        writer.Write(LatestVersion);
                        _energyProfile.Serialize(writer);
                }

                public void Deserialize(BinaryReader reader)
                {
                        float enumVersion = reader.ReadSingle();
                        // The stored version is passed on, rather than LatestVersion, so the
                        // profile can read data written under an earlier version.
                        _energyProfile.Deserialize(reader, enumVersion);
                }
        }
}
