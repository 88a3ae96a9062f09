/*
 * Copies the layers of a ShapeDocument by building new layers, copying their fields, cloning each
 * extender and cloning every shape. CloneShapeDocument returns a new document,
 * UpdateShapeDocumentClone swaps a document's layers for copies of themselves, and
 * CopyShapeDocument replaces a destination's layers with copies of a source's. Both in-place
 * methods build the full list of copies before clearing any list. SectionedCellContent holds the
 * shapes of one cell.
 */
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using System.Collections.Generic;

namespace ScanMaster.Data.Util
{
	/// <summary>
	/// Provides method for tiling, for instance clone the source shape document to another shape
	/// document.
	/// </summary>
	public class TilingSupportiveFunctions
	{
		/// <summary>
		/// Clones the shape document.
		/// </summary>
		/// <param name="sourceDocument">The source document.</param>
		public static ShapeDocument CloneShapeDocument(ShapeDocument sourceDocument)
		{
			var tempShapeDoc = new ShapeDocument();
			// Cleared only when the source has layers; for an empty source the new document keeps
			// whatever layers its constructor created.
			if (sourceDocument.LayerList.Count > 0)
			{
				tempShapeDoc.LayerList.Clear();
			}
			// The copy gets a new Unit built from the source's UnitType alone.
			tempShapeDoc.Units = new Unit(sourceDocument.Units.UnitType); 

			for (var iLayer = 0; iLayer < sourceDocument.LayerList.Count; iLayer++)
			{
				var tempLayer = new IxtadorLayer();
				var sourceLayer = sourceDocument.LayerList[iLayer];
				tempLayer.Angle = sourceLayer.Angle;
				tempLayer.LayerFlag = sourceLayer.LayerFlag;
				tempLayer.OffsetX = sourceLayer.OffsetX;
				tempLayer.OffsetY = sourceLayer.OffsetY;
				tempLayer.LayerName = sourceLayer.LayerName;
				tempLayer.Color = sourceLayer.Color;
				tempLayer.Thickness = sourceLayer.Thickness;
				// A null extender stays null in the copy.
				if (sourceLayer.Extender != null)
				{
					tempLayer.Extender = sourceLayer.Extender.Clone();
				}
				else
				{
					tempLayer.Extender = null;
				}

				tempShapeDoc.LayerList.Add(tempLayer);

				for (var iShape = 0; iShape < sourceLayer.ShapeList.Count; iShape++)
				{
					// Shapes are added as Clone results in source order.
					tempLayer.ShapeList.Add(sourceLayer.ShapeList[iShape].Clone());
				}
			}

			return tempShapeDoc;
		}

		/// <summary>
		/// Updates the content of the shape document.
		/// </summary>
		/// <param name="sourceDocument">The source document.</param>
		public static void UpdateShapeDocumentClone(ShapeDocument sourceDocument)
		{
			var layersToBeAdded = new List<IxtadorLayer>();

			// Copies are built before the list is cleared because this loop reads from that same
			// list; clearing first would leave nothing to copy.
			for (var iLayer = 0; iLayer < sourceDocument.LayerList.Count; iLayer++)
			{
				var tempLayer = new IxtadorLayer();
				var sourceLayer = sourceDocument.LayerList[iLayer];
				tempLayer.Angle = sourceLayer.Angle;
				tempLayer.LayerFlag = sourceLayer.LayerFlag;
				tempLayer.OffsetX = sourceLayer.OffsetX;
				tempLayer.OffsetY = sourceLayer.OffsetY;
				tempLayer.LayerName = sourceLayer.LayerName;
				tempLayer.Color = sourceLayer.Color;
				tempLayer.Thickness = sourceLayer.Thickness;
				if (sourceLayer.Extender != null)
				{
					tempLayer.Extender = sourceLayer.Extender.Clone();
				}
				else
				{
					tempLayer.Extender = null;
				}

				layersToBeAdded.Add(tempLayer);

				for (var iShape = 0; iShape < sourceLayer.ShapeList.Count; iShape++)
				{
					tempLayer.ShapeList.Add(sourceLayer.ShapeList[iShape].Clone());
				}
			}

			if (sourceDocument.LayerList.Count > 0)
			{
				// Afterwards every layer in the document is a new object, so references held
				// elsewhere to the old layers no longer point into it.
				sourceDocument.LayerList.Clear();
			}

			for (var iLayer = 0; iLayer < layersToBeAdded.Count; iLayer++)
			{
				sourceDocument.LayerList.Add(layersToBeAdded[iLayer]);
			}
		}

		/// <summary>
		/// Replaces the destination's layers with copies of the source's; the destination's Units
		/// are left as they were. Passing one document as both arguments works, since copies are
		/// built before clearing.
		/// </summary>
		public static void CopyShapeDocument(ShapeDocument destinationDocument, ShapeDocument sourceDocument)
		{
			var layersToBeAdded = new List<IxtadorLayer>();

			for (var iLayer = 0; iLayer < sourceDocument.LayerList.Count; iLayer++)
			{
				var tempLayer = new IxtadorLayer();
				var sourceLayer = sourceDocument.LayerList[iLayer];
				tempLayer.Angle = sourceLayer.Angle;
				tempLayer.LayerFlag = sourceLayer.LayerFlag;
				tempLayer.OffsetX = sourceLayer.OffsetX;
				tempLayer.OffsetY = sourceLayer.OffsetY;
				tempLayer.LayerName = sourceLayer.LayerName;
				tempLayer.Color = sourceLayer.Color;
				tempLayer.Thickness = sourceLayer.Thickness;
				if (sourceLayer.Extender != null)
				{
					tempLayer.Extender = sourceLayer.Extender.Clone();
				}
				else
				{
					tempLayer.Extender = null;
				}

				layersToBeAdded.Add(tempLayer);

				for (var iShape = 0; iShape < sourceLayer.ShapeList.Count; iShape++)
				{
					tempLayer.ShapeList.Add(sourceLayer.ShapeList[iShape].Clone());
				}
			}

			if (destinationDocument.LayerList.Count > 0)
			{
				destinationDocument.LayerList.Clear();
			}

			for (var iLayer = 0; iLayer < layersToBeAdded.Count; iLayer++)
			{
				destinationDocument.LayerList.Add(layersToBeAdded[iLayer]);
			}
		}

		/// <summary>
		/// Content of the cell for sectioned scaning.
		/// </summary>
		internal class SectionedCellContent
		{
			/// <summary>
			/// List of Shapes in the cell.
			/// </summary>
			private readonly List<IxtadorShape> shapes;

			/// <summary>
			/// Initializes a new instance of the SectionedCellContent class.
			/// </summary>
			public SectionedCellContent()
			{
				// Shapes returns this same list, so callers add and remove shapes through it
				// directly.
				shapes = new List<IxtadorShape>();
			}

			/// <summary>
			/// Gets list of Shapes in the cell.
			/// </summary>
			public List<IxtadorShape> Shapes
			{
				get
				{
					return shapes;
				}
			}
		}
	}
}
