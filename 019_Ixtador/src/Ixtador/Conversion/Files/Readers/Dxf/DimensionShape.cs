using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.Readers.Dxf
{
    /// <summary>
    /// Dimension entity: its definition point, the block that draws it and its text layout values.
    /// </summary>
    internal sealed class DimensionShape : LorderiaDxfShape
    {
        private IxtadorPoint definitionPoint;
        private string blockName;
        private double leaderLength;
        private double rotation;
        private double lineSpacingFactor;
        private double horizontalDirection;

        public DimensionShape()
        {
            SetShapeType(DxfShapeType.Dimension);
            definitionPoint = new IxtadorPoint();
        }

        // definition point, filled in place
        public IxtadorPoint DefinitionPoint => definitionPoint;

        public string BlockName
        {
            get { return blockName; }
            set { blockName = value; }
        }

        public double LeaderLength
        {
            get { return leaderLength; }
            set { leaderLength = value; }
        }

        public double Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }

        public double LineSpacingFactor
        {
            get { return lineSpacingFactor; }
            set { lineSpacingFactor = value; }
        }

        public double HorizontalDirection
        {
            get { return horizontalDirection; }
            set { horizontalDirection = value; }
        }
    }
}
