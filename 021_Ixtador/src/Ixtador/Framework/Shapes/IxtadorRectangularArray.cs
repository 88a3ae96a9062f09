/*
 * Lays out copies of a set of basic shapes on a rotated grid of rows and columns, and caches the
 * copies. Every setter that changes the layout marks the cache dirty. Reading ExplodedArrayShapes
 * then rebuilds it: it walks the rows or the columns in the chosen order, clones each basic shape
 * for every cell, and moves each clone by that cell's rotated offset. Both basic and generated
 * shapes get GetArrayShapeScope as their scope callback, and it enumerates the cached list.
 * Serialization writes each basic shape with its type code, then the grid values, and writes the
 * scan directions only from version 3.3 on.
 */
namespace Ixtador.Framework.Shapes
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using Ixtador.Framework.Factory;
	using Ixtador.Framework.Serialize;
	using Ixtador.Framework.Util;

	public class IxtadorRectangularArray : IxtadorShape,
		IBinarySerializable, IDisposable
	{
		#region " Member Variables "

		private float					arrayAngle;
		private int						rowCount;
		private float					rowOffset;
		private int						columnCount;
		private float					columnOffset;

		private IList< IxtadorShape >		basicShapes;
		private List< IxtadorShape >		arrayShapes;
		/// <summary>
		/// This flag is set by every layout setter, AddBasicShapes, InvalidateShape and CopyShape,
		/// and it is cleared only when ExplodedArrayShapes rebuilds the list.
		/// </summary>
		private bool					isDirty;

		private RectangularArrayScanningDirection	arrayScanDirection;
		private RectangularArrayCellScanningDirection	cellScanDirection;

		private bool					disposed;

		#endregion " Member Variables "

		public IxtadorRectangularArray ()
		{
			// Row and column counts start at zero, so the first rebuild gives an empty list until
			// the counts are set. The direction setters below also mark the cache dirty.
			basicShapes = new List< IxtadorShape > ();
			ArrayScanDirection = RectangularArrayScanningDirection.RowWiseBottomToTop;
			CellScanDirection  = RectangularArrayCellScanningDirection.Forward;

			arrayShapes = new List< IxtadorShape > ();
			SetReferencePointStyle (
				ReferencePositionStyle.UpperLeft, false);
		}

		public float ArrayAngle
		{
			get
			{
				return arrayAngle;
			}
			set
			{
				// A change to the angle, the counts, the offsets or the scan directions only sets
				// the dirty flag. The shapes are rebuilt on the next read of ExplodedArrayShapes.
				isDirty = true;
				arrayAngle = value;
			}
		}

		public int RowCount
		{
			get
			{
				return rowCount;
			}
			set
			{
				isDirty = true;
				rowCount = value;
			}
		}

		public float RowOffset
		{
			get
			{
				return rowOffset;
			}
			set
			{
				isDirty = true;
				rowOffset = value;
			}
		}

		public int ColumnCount
		{
			get
			{
				return columnCount;
			}
			set
			{
				isDirty = true;
				columnCount = value;
			}
		}

		public float ColumnOffset
		{
			get
			{
				return columnOffset;
			}
			set
			{
				isDirty = true;
				columnOffset = value;
			}
		}

		public float XSpacing { get { return RowOffset; } set { RowOffset = value; } }
		public float YSpacing { get { return ColumnOffset; } set { ColumnOffset = value; } }
		public float Rotation { get { return ArrayAngle; } set { ArrayAngle = value; } }

		public IList< IxtadorShape > BasicShapeList
		{
			get
			{
				return basicShapes;
			}
		}

		public IEnumerable< IxtadorShape > ExplodedArrayShapes
		{
			get
			{
				// The flag is cleared before the rebuild, and a new list replaces the old one, so
				// an enumeration taken earlier keeps the previous shapes.
				if (isDirty)
				{
					isDirty = false;

					arrayShapes = new List< IxtadorShape > ();

					int i = 0;
					int j = RowCount;
					int k = 0;
					int m = ColumnCount;

					// The row-wise cases pass row bounds and the column-wise cases pass column
					// bounds. A forward range stops before its end, while a backward range runs
					// down to its end and includes it. For example, RowCount 3 scanned top to
					// bottom visits rows 2, 1, 0.
					switch (ArrayScanDirection)
					{
						case RectangularArrayScanningDirection.RowWiseBottomToTop:
							i = 0;
							j = RowCount;

							AddArrayShapesRowByRow (i, j, arrayShapes);
							break;

						case RectangularArrayScanningDirection.RowWiseTopToBottom:
							i = RowCount    - 1;
							j = 0;

							AddArrayShapesRowByRow (i, j, arrayShapes);
							break;

						case RectangularArrayScanningDirection.ColumnWiseLeftToRight:
							k = 0;
							m = ColumnCount;

							AddArrayShapesColumnByColumn (k, m, arrayShapes);
							break;

						case RectangularArrayScanningDirection.ColumnWiseRightToLeft:
							k = ColumnCount - 1;
							m = 0;

							AddArrayShapesColumnByColumn (k, m, arrayShapes);
							break;
					}

					// Each generated shape's scope points back to this array, so it can enumerate
					// its siblings in the cached list.
					foreach (IxtadorShape s in arrayShapes)
					{
						s.GetShapeScope = GetArrayShapeScope;
					}
				}

				return arrayShapes;
			}
		}

		public RectangularArrayScanningDirection ArrayScanDirection
		{
			get
			{
				return arrayScanDirection;
			}
			set
			{
				isDirty = true;
				arrayScanDirection = value;
			}
		}

		public RectangularArrayCellScanningDirection CellScanDirection
		{
			get
			{
				return cellScanDirection;
			}
			set
			{
				isDirty = true;
				cellScanDirection = value;
			}
		}

		private void AddArrayShapesRowByRow (int start, int end, List< IxtadorShape > result)
		{
			int cellStart = 0;
			int cellEnd = 0;
			bool isSerpentined = false;

			// In this walk the cells of a row are its columns, so the cell count is columnCount.
			DetermineCellScanDirection (ref cellStart, ref cellEnd, ref isSerpentined, columnCount);

			bool cellForward = (cellStart < cellEnd);

			int i = start;

			bool rowForward = (start < end);

			// A serpentine walk starts with the opposite of the wanted first direction, because
			// the loop flips the direction before each row. For example, SerpentineForward with 3
			// columns visits 0,1,2, then 2,1,0, then 0,1,2.
			if (isSerpentined)
			{
				cellForward = CellScanDirection == RectangularArrayCellScanningDirection.SerpentineBackward;
			}

			for ( ; (rowForward) ? (i < end) : (i >= end); i = (rowForward) ? i + 1 : i - 1)
			{
				double ry = i * rowOffset;

				if (isSerpentined)
				{
					cellForward = !cellForward;

					GetSiblingCellDirections (ref cellStart, ref cellEnd,
											  columnCount, cellForward);
				}

				for (int j = cellStart; (cellForward) ? (j < cellEnd) : (j >= cellEnd); j = (cellForward) ? j + 1 : j - 1)
				{
					// The offset is rotated by -arrayAngle, and Math.Cos and Math.Sin take that
					// angle in radians. At angle 0, cx equals ry and cy equals -rx. So with
					// rowOffset 10, columnOffset 5, row 2 and column 3, the clones move by (20,
					// -15).
					double rx = j * columnOffset;
					double cx = ry * Math.Cos (-arrayAngle) + rx * Math.Sin (-arrayAngle);
					double cy = ry * Math.Sin (-arrayAngle) - rx * Math.Cos (-arrayAngle);

					// Each cell gets one clone of every basic shape, in list order. The result
					// therefore holds rows times columns times the number of basic shapes.
					for (int k = 0; k < basicShapes.Count; k++)
					{
						IxtadorShape arrayShape = basicShapes [k].Clone ();

						arrayShape.Move ((float) cx, (float) cy);

						result.Add (arrayShape);
					}
				}
			}
		}

		private void AddArrayShapesColumnByColumn (int start, int end, List< IxtadorShape > result)
		{
			int cellStart = 0;
			int cellEnd = 0;
			bool isSerpentined = false;

			// In this walk the cells are rows, counted by rowCount. The offset formula is the same
			// as in the row-wise walk; only the nesting of the loops differs.
			DetermineCellScanDirection (ref cellStart, ref cellEnd, ref isSerpentined, rowCount);

			bool cellForward = (cellStart < cellEnd);

			bool columnForward = (start < end);

			if (isSerpentined)
			{
				cellForward = CellScanDirection == RectangularArrayCellScanningDirection.SerpentineBackward;
			}

			for (int i = start; (columnForward) ? (i < end) : (i >= end); i = (columnForward) ? i + 1 : i - 1)
			{
				double rx = i * columnOffset;

				if (isSerpentined)
				{
					cellForward = !cellForward;

					GetSiblingCellDirections (ref cellStart, ref cellEnd,
											  rowCount, cellForward);
				}

				for (int j = cellStart; (cellForward) ? (j < cellEnd) : (j >= cellEnd); j = (cellForward) ? j + 1 : j - 1)
				{
					double ry = j * rowOffset;
					double cx = ry * Math.Cos (-arrayAngle) + rx * Math.Sin (-arrayAngle);
					double cy = ry * Math.Sin (-arrayAngle) - rx * Math.Cos (-arrayAngle);

					for (int k = 0; k < basicShapes.Count; k++)
					{
						IxtadorShape arrayShape = basicShapes [k].Clone ();

						arrayShape.Move ((float) cx, (float) cy);

						result.Add (arrayShape);
					}
				}
			}
		}

		/// <summary>
		/// Resets the cell bounds for the next row or column, either to the forward range 0 to
		/// count-1 or to the backward range count-1 down to 0.
		/// </summary>
		private static void GetSiblingCellDirections (ref int start,
													  ref int end,
													  		  int count, bool forward)
		{
			if (forward)
			{
				start = 0;
				end   = count;
			}
			else
			{
				start = count - 1;
				end   = 0;
			}
		}

		private void DetermineCellScanDirection (ref int start,
												 ref int end,
												 ref bool isSerpentined, int count)
		{
			// Forward and Backward use one direction for every row or column. The serpentine cases
			// also set isSerpentined, so the caller switches direction each time. A value not
			// listed here leaves start and end at 0 with no serpentine.
			switch (CellScanDirection)
			{
				case RectangularArrayCellScanningDirection.Forward:
					start = 0;
					end = count;
					break;

				case RectangularArrayCellScanningDirection.SerpentineForward:
					start = 0;
					end = count;
					isSerpentined = true;
					break;

				case RectangularArrayCellScanningDirection.SerpentineBackward:
					start = count - 1;
					end = 0;
					isSerpentined = true;
					break;

				case RectangularArrayCellScanningDirection.Backward:
					start = count - 1;
					end = 0;
					break;

				default:
					break;
			}
		}

		public void AddBasicShapes (IEnumerable< IxtadorShape > shapes)
		{
			foreach (IxtadorShape s in shapes)
			{
				// Each added shape gets this array's scope callback before it joins the list. The
				// cache is marked for rebuild once, after all shapes are added.
				s.GetShapeScope = GetArrayShapeScope;

				basicShapes.Add (s);
			}

			isDirty = true;
		}

		/// <summary>
		/// Returns an enumerator over the cached list as it stands, without rebuilding it even when
		/// the dirty flag is set.
		/// </summary>
		public IEnumerator < IxtadorShape > GetArrayShapeScope ()
		{
			return arrayShapes.GetEnumerator ();
		}

		public override void InvalidateShape ()
		{
			isDirty = true;
		}

		public override IxtadorShapeType ShapeType
		{
			get
			{
				return IxtadorShapeType.RectangularArray;
			}
		}

		protected override void CopyShape (IxtadorShape sourceShape)
		{
			IxtadorRectangularArray sourceArray = (IxtadorRectangularArray) sourceShape;

			// These fields are assigned directly, bypassing the setters, so InvalidateShape at the
			// end is what marks the cache dirty.
			arrayAngle   = sourceArray.ArrayAngle;
			columnCount  = sourceArray.ColumnCount;
			columnOffset = sourceArray.ColumnOffset;
			rowCount     = sourceArray.RowCount;
			rowOffset    = sourceArray.RowOffset;
			// The basic shapes come from ShapeUtil.CreateDeepClone and are then rebound, so their
			// scope refers to this array and not to the source.
			basicShapes  = ShapeUtil.CreateDeepClone (sourceArray.BasicShapeList);

			foreach (IxtadorShape shape in basicShapes)
			{
				shape.GetShapeScope = GetArrayShapeScope;
			}

			ArrayScanDirection = sourceArray.ArrayScanDirection;
			CellScanDirection  = sourceArray.CellScanDirection;

			InvalidateShape ();
		}

		#region Implementation of IBinarySerializable

		public override void Serialize (BinaryWriter writer,
                                        float serializeVersion)
		{
			base.Serialize (writer, serializeVersion);

			// The format after the base data is a presence flag and a count. Then, for each shape,
			// an int type code followed by its own data, or 0 with no data for a null entry. Then
			// the angle, row count, row offset, column count and column offset.
			if (basicShapes == null)
			{
				writer.Write (false);
			}
			else
			{
				writer.Write (true);

				writer.Write (basicShapes.Count);

				for (int i = 0; i < basicShapes.Count; i++)
				{
					if (basicShapes [i] == null)
					{
						writer.Write (0);
					}
					else
					{
						writer.Write ((int) basicShapes [i].ShapeType);
						basicShapes [i].Serialize (writer, serializeVersion);
					}
				}
			}

			writer.Write (arrayAngle);
			writer.Write (rowCount);
			writer.Write (rowOffset);
			writer.Write (columnCount);
			writer.Write (columnOffset);
            
			// The scan directions are written only from version 3.3 on. Deserialize uses the same
			// test, so reading an older stream leaves the current directions in place.
			if (serializeVersion >= 3.3f)
				{
				writer.Write ((int) CellScanDirection);
				writer.Write ((int) ArrayScanDirection);
				}
		}

		public override void Deserialize (BinaryReader reader, float deserializeVersion)
		{
			base.Deserialize (reader, deserializeVersion);

			if (reader.ReadBoolean ())
			{
				// Shapes read here are appended to the existing basicShapes list. When the factory
				// returns no shape for a type code, a null entry is added and no shape data is
				// read.
				for (int len = reader.ReadInt32 (), i = 0; i < len; i++)
				{
					IxtadorShape shape = ShapeFactory.CreateShape ((IxtadorShapeType) reader.ReadInt32 ());

					if (shape == null)
					{
						basicShapes.Add (null);
					}
					else
					{
						shape.Deserialize (reader, deserializeVersion);

						shape.GetShapeScope = GetArrayShapeScope;

						basicShapes.Add (shape);
					}
				}
			}
			else
			{
				basicShapes = null;
			}

			// The grid values are assigned to fields directly and do not mark the cache dirty.
			// Only the direction properties read in the 3.3 branch do that.
			arrayAngle   = reader.ReadSingle ();
			rowCount     = reader.ReadInt32 ();
			rowOffset    = reader.ReadSingle ();
			columnCount  = reader.ReadInt32 ();
			columnOffset = reader.ReadSingle ();

			if (deserializeVersion >= 3.3f)
				{
				CellScanDirection  = (RectangularArrayCellScanningDirection) reader.ReadInt32 ();
				ArrayScanDirection = (RectangularArrayScanningDirection)     reader.ReadInt32 ();
				}
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Finalization is suppressed once the shapes have been disposed.
		/// </summary>
		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		protected virtual void Dispose (bool disposing)
		{
			// The disposed flag makes repeat calls do nothing. Only basic shapes that implement
			// IDisposable are disposed; the generated array shapes are not.
			if (!disposed)
			{
				if (basicShapes != null)
				{
					foreach (IxtadorShape s in basicShapes)
					{
						if (s is IDisposable)
						{
							((IDisposable) s).Dispose ();
						}
					}
				}

				disposed = true;
			}
		}

		#endregion
	}
}
