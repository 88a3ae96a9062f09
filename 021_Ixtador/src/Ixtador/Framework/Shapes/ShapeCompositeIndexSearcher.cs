/*
 * Finds the layer index and shape index of a shape in a ShapeDocument, matching by reference. It
 * remembers where the last match was. The first lookup scans the whole document. Later lookups
 * resume from the last match and fall back to a full scan when nothing is found ahead of it, which
 * makes lookups in document order cheap. A shape that is not in the document yields null.
 */
using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Shapes;

public class ShapeCompositeIndexSearcher
{
	private int selectedLayerIndex;

	private int selectedShapeIndex;

	private ShapeDocument refDocument;

	private bool isSearchFirstTime;

	public ShapeCompositeIndexSearcher(ShapeDocument document)
	{
		refDocument = document;
		isSearchFirstTime = true;
	}

	private bool FindShapeIndexFromCurrentLocation(IxtadorShape shape, int layerStartIndex, int shapeStartIndex, out CompositeIndex compositeIndex)
	{
		compositeIndex = null;
		bool result = false;
		for (int i = layerStartIndex; i < refDocument.LayerList.Count; i++)
		{
			IList<IxtadorShape> documentShapes = refDocument.LayerList[i].ShapeList;
			// Only the layer of the last match starts at the remembered shape index; later layers
			// start at 0. Because the start index itself is included, looking up the same shape
			// twice matches right away.
			for (int j = ((i == selectedLayerIndex) ? shapeStartIndex : 0); j < documentShapes.Count; j++)
			{
				if (documentShapes[j] != shape)
				{
					continue;
				}
				selectedLayerIndex = i;
				selectedShapeIndex = j;
				compositeIndex = new CompositeIndex();
				compositeIndex.ShapeIndex = selectedShapeIndex;
				compositeIndex.LayerIndex = selectedLayerIndex;
				result = true;
				// The break only leaves the inner loop, so later layers are still scanned. If the
				// same object also appears in a later layer, that later position is the one
				// returned.
				break;
			}
		}
		return result;
	}

	private bool FindShapeIndexForWholeDocument(IxtadorShape shape, out CompositeIndex compositeIndex)
	{
		compositeIndex = null;
		bool result = false;
		// Both counters start at -1 because they are incremented before each use, which makes the
		// first layer and the first shape index 0.
		int num = -1;
		int num2 = -1;
		foreach (IxtadorLayer ixtadorLayer in refDocument.LayerList)
		{
			num++;
			num2 = -1;
			foreach (IxtadorShape documentShape in ixtadorLayer.ShapeList)
			{
				num2++;
				if (documentShape == shape)
				{
					selectedLayerIndex = num;
					selectedShapeIndex = num2;
					compositeIndex = new CompositeIndex();
					compositeIndex.ShapeIndex = selectedShapeIndex;
					compositeIndex.LayerIndex = selectedLayerIndex;
					result = true;
					break;
				}
			}
		}
		return result;
	}

	public CompositeIndex FindShapeIndex(IxtadorShape shape)
	{
		CompositeIndex compositeIndex = null;
		if (isSearchFirstTime)
		{
			FindShapeIndexForWholeDocument(shape, out compositeIndex);
			isSearchFirstTime = false;
		}
		else if (!FindShapeIndexFromCurrentLocation(shape, selectedLayerIndex, selectedShapeIndex, out compositeIndex))
		{
			FindShapeIndexForWholeDocument(shape, out compositeIndex);
		}
		return compositeIndex;
	}
}
