/*
 * A round tray cell that adds a radius to the shared cell fields and carries it through copying,
 * scaling and the binary stream.
 */
using System.IO;

using Ixtador.Framework.Shapes;

namespace ScanMaster.Data.Automation.TrayMarking
{
    public class CircularCell : CellBase
    {
        public float Radius { get; set; }

        public override CellType CellContainerType { get { return CellType.Circular; } }

        public override CellBase  Clone()
        {
            CircularCell circularCell = new CircularCell();

            circularCell.Copy(this);

            return circularCell;
        }

        /// <summary>
        /// The radius scales with the position, so a factor of 2 turns the default radius of 5 into
        /// 10.
        /// </summary>
        public override void Scale(float scaleFactor)
        {
            base.Scale(scaleFactor);
            Radius *= scaleFactor;
        }

        /// <summary>
        /// Radius is written after all base fields, and Deserialize reads it last to match.
        /// </summary>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);

            writer.Write(Radius);
        }

        public override void Deserialize(BinaryReader reader, float serializeVersion)
        {
            base.Deserialize(reader, serializeVersion);
            Radius = reader.ReadSingle();
        }

        /// <summary>
        /// Expects a CircularCell source, because Radius is read from the result of the as cast.
        /// </summary>
        public override void Copy(CellBase source)
        {
            base.Copy(source);
            CircularCell circularCell = source as CircularCell;
            Radius = circularCell.Radius;
        }

        public CircularCell()
        {
            CenterPoint = new IxtadorPoint(0, 0);
            Marking = true;
            Radius = 5.0f;
        }
    }
}
