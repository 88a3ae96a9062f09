/*
 * Bar-graph form of an image energy profile: a collection of gray-level/energy pairs. It
 * serializes, copies and compares that collection, and turns it into a 256-entry energy table
 * indexed by gray level for users of ImageEnergyProfile.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using Ixtador.Framework.Serialize;

namespace ScanMaster.Data.Shapes
{
    public class BarGraphEnergyProfile : ImageEnergyProfile
    {
        public Collection<GrayLevelValue> EnergyProfile
        {
            get;
            private set;
        }

        public override EnergyProfileEditMode EnergyProfileEditMode
        {
            get
            {
                return EnergyProfileEditMode.Bar;
            }
        }

        public BarGraphEnergyProfile()
            : base()
        {
            this.EnergyProfile = new Collection<GrayLevelValue>();
        }

        public bool IsManualEdit
        {
            get;
            set;
        }

        /// <summary>
        /// Writes the count, then the entries from last to first, then Description and
        /// NonMarkingGrayLevels. Deserialize undoes the reversal.
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            writer.Write(this.EnergyProfile.Count);
            for (int i = this.EnergyProfile.Count - 1; i >= 0; i--)
            {
                this.EnergyProfile[i].Serialize(writer);
            }
            SerializeHelper.SerializeStringAsBytes(writer, this.Description);
            SerializeHelper.SerializeStringAsBytes(writer, this.NonMarkingGrayLevels);
        }

        /// <summary>
        /// Inserts each entry at index 0, which restores the original order. Example: [A,B,C] is
        /// written as C,B,A, and inserting C, then B, then A at the front yields [A,B,C]. The
        /// version argument is not used.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float version)
        {
            int gvCount = reader.ReadInt32();
            this.EnergyProfile.Clear();
            for (int i = gvCount - 1; i >= 0; i--)
            {
                GrayLevelValue gv = new GrayLevelValue();
                gv.Deserialize(reader);
                this.EnergyProfile.Insert(0, gv);
            }

            this.Description = SerializeHelper.DeserializeStringAsBytes(reader);
            this.NonMarkingGrayLevels = SerializeHelper.DeserializeStringAsBytes(reader);
        }

        /// <summary>
        /// Builds new GrayLevelValue objects instead of sharing the source's. It keeps their order
        /// with the same pattern of looping backwards and inserting at the front.
        /// </summary>
        public override void Copy(ImageEnergyProfile source)
        {
            base.Copy(source);
            BarGraphEnergyProfile locSource = source as BarGraphEnergyProfile;
            this.EnergyProfile.Clear();

            for (int i = locSource.EnergyProfile.Count - 1; i >= 0; i--)
            {
                GrayLevelValue gv = new GrayLevelValue();
                gv.Copy(locSource.EnergyProfile[i]);
                this.EnergyProfile.Insert(0, gv);
            }
        }

        /// <summary>
        /// Each IntensityValue must lie in 0..255, or the index throws. Gray levels with no entry
        /// stay 0, and negative energies are clamped to 0. With duplicate gray levels the entry
        /// with the lowest index wins, because it is written last: entries [10→3, 10→5] give
        /// table[10] = 3.
        /// </summary>
        public override float[] GetEnergyValues()
        {
            float[] energyProfile = new float[256];
            for (int i = this.EnergyProfile.Count - 1; i >= 0; i--)
            {
                energyProfile[this.EnergyProfile[i].IntensityValue] = (float)Math.Max(this.EnergyProfile[i].EnergyValue, 0.0);
            }
            return energyProfile;
        }

        /// <summary>
        /// Equal only to another bar-graph profile with the same count and equal entries at the
        /// same positions, so order matters.
        /// </summary>
        public override bool IsEnergyProfileEquals(ImageEnergyProfile energyProfile)
        {
            BarGraphEnergyProfile compareTo = energyProfile as BarGraphEnergyProfile;
            if (this.EnergyProfile == null || compareTo == null || compareTo.EnergyProfile == null)
            {
                return false;
            }

            Collection<GrayLevelValue> profile1 = compareTo.EnergyProfile;
            Collection<GrayLevelValue> profile2 = this.EnergyProfile;

            if (profile2.Count != profile1.Count)
            {
                return false;
            }

            for (int i = profile2.Count - 1; i >= 0; i--)
            {
                if (!profile2[i].Equals(profile1[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
