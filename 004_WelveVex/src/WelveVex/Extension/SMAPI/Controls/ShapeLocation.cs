/*
 * Finds where a given ScanShape sits inside a ShapeDocument, as the shape-set index plus the index
 * within that set's Shapes list. Find simply forwards to Locate.
 */
using WelveVex.ScanDevice;
using System.Collections.Generic;

namespace WelveVex.Extension.SMAPI.Controls
{
	internal class ShapeLocation
	{
		private int m_shapeSetIndex;

		private int m_shapeIndex;

		public int ShapeSetIndex
		{
			get
			{
				return this.m_shapeSetIndex;
			}
			set
			{
				this.m_shapeSetIndex = value;
			}
		}

		public int ShapeIndex
		{
			get
			{
				return this.m_shapeIndex;
			}
			set
			{
				this.m_shapeIndex = value;
			}
		}

		/// <summary>
		/// Compares by reference and scans every set. Break leaves only the inner loop, so if the
		/// same instance is in several sets, the last one wins. Returns null when the shape is
		/// absent, including for an empty document.
		/// </summary>
		private static ShapeLocation Locate(ScanShape shape, ShapeDocument document)
		{
			ShapeLocation location = null;
			int i = 0;
			while (i < document._shapesets.Count)
			{
				IList<ScanShape> shapes = document._shapesets[i].Shapes;
				int j = 0;
				while (j < shapes.Count)
				{
					if (ReferenceEquals(shapes[j], shape))
					{
						location = new ShapeLocation();
						location.ShapeIndex = j;
						location.ShapeSetIndex = i;
						break;
					}
					j++;
				}
				i++;
			}
			return location;
		}

		public static ShapeLocation Find(ScanShape shape, ShapeDocument document)
		{
			return ShapeLocation.Locate(shape, document);
		}
	}
}
