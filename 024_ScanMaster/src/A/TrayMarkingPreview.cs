/*
 * Groups the cell previews of a whole tray with shapes that belong to the tray rather than to any
 * single cell. Both lists start empty and are replaced as whole references by SetCells and
 * SetShapes, while the getters return the stored lists themselves.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace A
{
	internal class TrayMarkingPreview
	{
		private List<TrayCellPreview> cells = new List<TrayCellPreview>();

		private List<IxtadorShape> shapes = new List<IxtadorShape>();

		internal IList<TrayCellPreview> Cells
		{
			get
			{
				try
				{
					return cells;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
		}

		public TrayMarkingPreview()
		{
		}

		/// <summary>
		/// Replaces the list reference; the previous list is not cleared or copied.
		/// </summary>
		internal void SetCells(List<TrayCellPreview> value)
		{
			try
			{
				cells = value;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, value);
				throw;
			}
		}

		public IList<IxtadorShape> Shapes
		{
			get
			{
				try
				{
					return shapes;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
		}

		internal void SetShapes(List<IxtadorShape> value)
		{
			try
			{
				shapes = value;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, value);
				throw;
			}
		}
	}
}
