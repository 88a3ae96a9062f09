using System.Collections.Generic;
using System.Drawing;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Automation.TrayMarking;

namespace ScanMaster.Automation.TrayMarking
{
    /// <summary>
    /// A tray cell as it is laid out for marking: its outline, the cross drawn over a cell that is
    /// not marked, the shapes of the scan images placed in it, its sequence text and the shape
    /// inside which a marking algorithm places its image, with the calculators of that image's
    /// place and size.
    /// </summary>
    internal class SentinelArguments
    {
        /// <summary>
        /// Where the image of the algorithm shape starts, for the largest image radius allowed.
        /// </summary>
        public delegate IxtadorPoint AlgorithmShapeCenterPointDelegate(float maximumImageRadius, object algorithmShape);

        /// <summary>
        /// The size the image of the algorithm shape may take, for the largest image radius allowed.
        /// </summary>
        public delegate SizeF AlgorithmShapeDimensionsDelegate(float maximumImageRadius, object algorithmShape);

        private readonly List<IxtadorShape> markingShapes = new List<IxtadorShape>();

        private readonly List<IxtadorShape> shapes = new List<IxtadorShape>();

        /// <summary>
        /// The cell's outline, a closed polyline.
        /// </summary>
        public IxtadorPolyline Outline { get; private set; }

        /// <summary>
        /// The cross over a cell that is not marked.
        /// </summary>
        public IList<IxtadorShape> MarkingShapes
        {
            get { return markingShapes; }
        }

        /// <summary>
        /// The scan images' shapes, moved to the cell's centre and turned with it.
        /// </summary>
        public IList<IxtadorShape> Shapes
        {
            get { return shapes; }
        }

        public bool Marking { get; set; }

        public object AlgorithmShape { get; set; }

        public AlgorithmShapeCenterPointDelegate AlgorithmShapeCenterPointCalculator { get; set; }

        public AlgorithmShapeDimensionsDelegate AlgorithmShapeDimensionsLimitter { get; set; }

        /// <summary>
        /// The cell's sequence number as shown, empty when none is shown, and its angle.
        /// </summary>
        public string Text { get; set; }

        public float TextRadians { get; set; }

        /// <summary>
        /// The cell's row and column in the tray.
        /// </summary>
        public CellIndex Id { get; set; }

        /// <summary>
        /// Where the cell's number is drawn at that text height: inside the first corner of its
        /// outline.
        /// </summary>
        public IxtadorPoint LocalPointToGlobal(float textHeight)
        {
            IxtadorPoint corner = Outline.Vertices[0];
            return new IxtadorPoint(corner.X + textHeight / 4, corner.Y + textHeight / 4);
        }

        /// <summary>
        /// The size of the cell's number at that text height, a height wide for each character.
        /// </summary>
        public SizeF TextSize(float textHeight)
        {
            return new SizeF(textHeight * Text.Length, textHeight);
        }

        public void SetPoints(IxtadorPolyline outline)
        {
            Outline = outline;
        }

        public void AddMarkingShapes(IEnumerable<IxtadorShape> shapesToAdd)
        {
            markingShapes.AddRange(shapesToAdd);
        }

        public void SetInclusionShapes(IEnumerable<IxtadorShape> inclusionShapes)
        {
            shapes.Clear();
            shapes.AddRange(inclusionShapes);
        }

        /// <summary>
        /// The cell's row-major index in the tray's cell list, as text: the key the tray script's
        /// serial update criteria (A.TrayMarkingHelper) look cells up by.
        /// </summary>
        public string Key { get; set; }
    }
}
