/*
 * Holds the preview data for one tray cell: an outline polyline, a general shape list, a text
 * shape list, the cell's text, a line size, a mark flag and its cell index. Text placement and
 * text size are not stored. Two delegates assigned by the owner compute them on demand, and each
 * receives a size together with the opaque object set through TextParameters. The internal Set
 * methods replace the outline and the lists as whole references, while the public getters return
 * the stored lists themselves.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Ixtador.Framework.Shapes;

namespace A
{
	internal class TrayCellPreview
	{
		/// <summary>
		/// Signature that GetTextPosition invokes: it receives the requested size and the object
		/// stored through TextParameters.
		/// </summary>
		public delegate IxtadorPoint TextPositionCalculator(float lineSize, object textParameters);

		/// <summary>
		/// Signature that GetTextSize invokes, with the same two arguments as the position
		/// calculator.
		/// </summary>
		public delegate SizeF TextSizeCalculator(float lineSize, object textParams);

		private IxtadorPolyline outline;

		private bool isMarked;

		private List<IxtadorShape> shapes;

		private string text;

		private float lineSize;

		private List<IxtadorShape> textShapes;

		/// <summary>
		/// Passed unchanged to both calculators; this class never reads it.
		/// </summary>
		private object textParameters;

		/// <summary>
		/// Must be assigned through PositionCalculator before GetTextPosition runs, otherwise
		/// invoking the null delegate throws NullReferenceException.
		/// </summary>
		private TextPositionCalculator textPositionCalculator;

		private TextSizeCalculator textSizeCalculator;

		private ScanMaster.Data.Automation.TrayMarking.CellIndex cellIndex;

		public IxtadorPolyline Outline
		{
			get
			{
				try
				{
					return outline;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
		}

		public string Text
		{
			get
			{
				try
				{
					return text;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					text = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Returns the stored list itself, so items a caller adds or removes change this cell's
		/// shapes; SetShapes swaps in a different list instead.
		/// </summary>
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

		public bool IsMarked
		{
			get
			{
				try
				{
					return isMarked;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					isMarked = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public IList<IxtadorShape> TextShapes
		{
			get
			{
				try
				{
					return textShapes;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
		}

		public float LineSize
		{
			get
			{
				try
				{
					return lineSize;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					lineSize = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Write-only; the value is used only as the second argument to the two calculator
		/// delegates.
		/// </summary>
		public object TextParameters
		{
			set
			{
				try
				{
					textParameters = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public TextPositionCalculator PositionCalculator
		{
			set
			{
				try
				{
					textPositionCalculator = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public TextSizeCalculator SizeCalculator
		{
			set
			{
				try
				{
					textSizeCalculator = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		public ScanMaster.Data.Automation.TrayMarking.CellIndex CellIndex
		{
			get
			{
				try
				{
					return cellIndex;
				}
				catch (Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
			set
			{
				try
				{
					cellIndex = value;
				}
				catch (Exception ex)
				{
					QPK.D(ex, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Outline and both lists start as empty objects rather than null, so the getters work
		/// before any Set call; isMarked is true only if ROK.A returns a nonzero value.
		/// </summary>
		public TrayCellPreview()
		{
			outline = new IxtadorPolyline();
			isMarked = ROK.A(126854) != 0;
			shapes = new List<IxtadorShape>();
			textShapes = new List<IxtadorShape>();
		}

		/// <summary>
		/// Stores the reference as given; passing null makes Outline return null afterwards.
		/// </summary>
		internal void SetOutline(IxtadorPolyline value)
		{
			try
			{
				outline = value;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, value);
				throw;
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

		internal void SetTextShapes(List<IxtadorShape> value)
		{
			try
			{
				textShapes = value;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, value);
				throw;
			}
		}

		/// <summary>
		/// Calls the position delegate with the given size and the stored TextParameters object;
		/// throws NullReferenceException if PositionCalculator was never set.
		/// </summary>
		internal IxtadorPoint GetTextPosition(float size)
		{
			try
			{
				return textPositionCalculator(size, textParameters);
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, size);
				throw;
			}
		}

		/// <summary>
		/// Works like GetTextPosition but uses the size delegate, so SizeCalculator must have been
		/// set first.
		/// </summary>
		internal SizeF GetTextSize(float size)
		{
			try
			{
				return textSizeCalculator(size, textParameters);
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, size);
				throw;
			}
		}
	}
}
