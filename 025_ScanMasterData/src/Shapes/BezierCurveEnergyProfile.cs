/*
 * Holds an energy profile as a list of points and turns it into energy values clamped to the range
 * 0 to 1. Serialize writes the point count, then the points in reverse order, then Description and
 * NonMarkingGrayLevels. Deserialize reads them back in that same order and inserts each point at
 * the front, which undoes the reversed write and restores the original order. Copy builds a
 * point-by-point copy of another profile of this kind, and IsEnergyProfileEquals compares two
 * profiles point by point.
 */
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Util;
using System.Collections.ObjectModel;
using System.IO;

namespace ScanMaster.Data.Shapes
{
    /// <summary>
    /// Image energy profile defined by the control points of a Bezier curve.
    /// </summary>
    public class BezierCurveEnergyProfile : ImageEnergyProfile
    {

        /// <summary>
        /// Gets the energy profile.
        /// </summary>
        public Collection<IxtadorPoint> EnergyProfile { get; private set; }
        public override EnergyProfileEditMode EnergyProfileEditMode { get { return EnergyProfileEditMode.Bezier; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="BezierCurveEnergyProfile"/> class.
        /// </summary>
        public BezierCurveEnergyProfile()
        {
            // Starts empty, so a new profile serializes as a count of 0 followed by no points.
            EnergyProfile = new Collection<IxtadorPoint>();
        }

        public override void Serialize(BinaryWriter writer)
        {
            // Save the Energy Profile settings
            writer.Write(EnergyProfile.Count);
            // Points are written last to first, and Deserialize relies on this by inserting each
            // one at index 0; for example, [A,B,C] is written as C,B,A and read back as [A,B,C].
            for (var i = EnergyProfile.Count - 1; i >= 0; i--)
            {
                EnergyProfile[i].Serialize(writer);
            }
            // The two strings must follow the points, in this order, to match what Deserialize
            // reads.
            SerializeHelper.SerializeStringAsBytes(writer, this.Description);
            SerializeHelper.SerializeStringAsBytes(writer, this.NonMarkingGrayLevels);
        }

        public override void Deserialize(BinaryReader reader, float version)
        {
            // Load the Energy Profile settings
            var numEnergyPoints = reader.ReadInt32();
            // Replaces the existing collection rather than appending to it, so any earlier points
            // are dropped.
            EnergyProfile = new Collection<IxtadorPoint>();
            for (var i = numEnergyPoints - 1; i >= 0; i--)
            {
                var ixtadorPoint = new IxtadorPoint();
                ixtadorPoint.Deserialize(reader);
                EnergyProfile.Insert(0, ixtadorPoint);
            }
            Description = SerializeHelper.DeserializeStringAsBytes(reader);
            NonMarkingGrayLevels = SerializeHelper.DeserializeStringAsBytes(reader);
        }

        public override void Copy(ImageEnergyProfile source)
        {
            base.Copy(source);
            var c = source as BezierCurveEnergyProfile;

            // Copy the EnergyProfile.
            EnergyProfile = new Collection<IxtadorPoint>();
            Collection<IxtadorPoint> newEnergyProfile = new Collection<IxtadorPoint>();
            // Each point is copied into a new IxtadorPoint, so editing this profile's points does not
            // change the source; inserting at the front keeps the source order.
            for (var i = c.EnergyProfile.Count - 1; i >= 0; i--)
            {
                var ixtadorPoint = new IxtadorPoint();
                ixtadorPoint.Copy(c.EnergyProfile[i]);
                newEnergyProfile.Insert(0, ixtadorPoint);
            }
            EnergyProfile = newEnergyProfile;
            Description = source.Description;
            NonMarkingGrayLevels = source.NonMarkingGrayLevels;
        }

        public override float[] GetEnergyValues()
        {
            float[] energyValues = PixelEnergyProfileEditingHelper.ConvertEnergyProfileToPoints(EnergyProfile);
            // Clamps each value into the range 0 to 1; for example, -0.2 becomes 0 and 1.3 becomes
            // 1.
            for (int i = 0; i < energyValues.Length; i++)
            {
                if (energyValues[i] < 0)
                    energyValues[i] = 0;
                else if (energyValues[i] > 1)
                    energyValues[i] = 1;
            }
            return energyValues;
        }
        public void SetEnergyProfile(Collection<IxtadorPoint> energyProfile)
        {
            // Stores the caller's collection itself rather than a copy, so later changes to that
            // collection show in this profile.
            EnergyProfile = energyProfile;
        }

        public override bool IsEnergyProfileEquals(ImageEnergyProfile energyProfile)
        {
            BezierCurveEnergyProfile objectToCompareWith = energyProfile as BezierCurveEnergyProfile;
            // A profile of another kind, or one whose point list is missing, is never equal.
            if (this.EnergyProfile == null || objectToCompareWith == null || objectToCompareWith.EnergyProfile == null)
            {
                return false;
            }

            Collection<IxtadorPoint> thisEnergyProfile = objectToCompareWith.EnergyProfile;
            Collection<IxtadorPoint> otherEnergyProfile = this.EnergyProfile;
            if (otherEnergyProfile.Count != thisEnergyProfile.Count)
            {
                return false;
            }
            // Points are compared by index using EqualXYZ; Description and NonMarkingGrayLevels
            // play no part in the result.
            for (var i = otherEnergyProfile.Count - 1; i >= 0; i--)
            {
                GrayLevelValue pointEquals = new GrayLevelValue();
                if (!otherEnergyProfile[i].EqualXYZ(thisEnergyProfile[i]))
                {
                    return false;
                }
            }

            return true;
        }

    }
}
