/*
 * A rectangular tray cell that adds width and height to the shared cell fields and keeps them
 * through copying, scaling and the binary stream.
 */
using System.IO;

using Ixtador.Framework.Shapes;

namespace ScanMaster.Data.Automation.TrayMarking
{
    public class RectangularCell : CellBase
    {
        /// <summary>
        /// New cells start centered at the origin, marked, and 10 by 10.
        /// </summary>
        public RectangularCell()
        {
            CenterPoint = new IxtadorPoint(0, 0);
            Marking = true;
            Width = 10.0f;
            Height = 10.0f;
        }

        public float Width { get; set; }
        public float Height { get; set; }

        public override CellType CellContainerType { get { return CellType.Rectangular; } }

        /// <summary>
        /// Expects a RectangularCell source, because its size is read from the result of the as
        /// cast.
        /// </summary>
        public override void Copy(CellBase source)
        {
            base.Copy(source);
            RectangularCell rectangular = source as RectangularCell;
            Height = rectangular.Height;
            Width = rectangular.Width;
        }

        public override CellBase Clone()
        {
            RectangularCell rectangularCell = new RectangularCell();

            rectangularCell.Copy(this);

            return rectangularCell;
        }

        /// <summary>
        /// Width and height scale with the position, so a factor of 0.5 turns 10 by 10 into 5 by 5.
        /// </summary>
        public override void Scale(float scaleFactor)
        {
            base.Scale(scaleFactor);

            Width *= scaleFactor;
            Height *= scaleFactor;
        }

        /// <summary>
        /// Width and Height follow the base fields in that order, and Deserialize reads them back
        /// the same way.
        /// </summary>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);

            writer.Write(Width);
            writer.Write(Height);
        }

        public override void Deserialize(BinaryReader reader, float serializeVersion)
        {
            base.Deserialize(reader, serializeVersion);
            Width = reader.ReadSingle();
            Height = reader.ReadSingle();
        }
    }
}
