using System.Collections.Generic;
using Ixtador.Conversion.Files.Readers.Dxf;
using Ixtador.Framework.Hatch;
namespace App.Fonts
{
	/// <summary>
	/// Hatch entity read from a drawing exchange file. It holds the pattern name, fill and style
	/// flags, boundary loops, seed points and pattern definition lines, and the prepared hatch
	/// lines set later through SetPlotPatternList.
	/// </summary>
	internal sealed class HatchShape : LorderiaDxfShape
	{
		#region Other fields and properties
		// patten name
		private string sHatchName = "";

		// solid fill, Enables you to specify whether the hatch is filled as a solid region, or as a gradient region.
		//
		//false	Filled with pattern
		//true	Filled with solid
		//Hatches with no fill contain no data for this parameter
		private bool bSolidFill = false;

		// Enables you to specify whether the hatch and the associated object are related or independent. In associative hatch, when the related object is resized, the hatch is automatically redrawn to account for the new geometry. Editing the hatch has no effect on the related object
		// false	Not associative 
		// true		Associative
		// Hatches with no fill contain no data for this parameter
		private bool bAssociativeHatch = false;

		// Enables you to specify the hatch style to be used. Options are
		// Hatching is achieved by continuing to "draw" lines in the
		// desired hatch pattern until they connect to other objects.
		// 1	Hatching is limited to the the area within the border.
		// 2	Hatching is limited to the outer part of the drawing. Hatching begins at the
		// outermost boundary and hatches inward toward the center of the drawing.
		//  Hatching stops at the second boundary encountered. This option is
		// useful for hiding lines of stair steps.
		// 0	Hatching begins at the outermost boundary and hatches inward
		// toward the center of the drawing. Continues till it meets the boundaries
		private int iHatchStyle = 0;

		// to store boundary of the hatch
		private IList<DxfHatchBoundary> m_arrHatchBoundaryList = null;

		// Number of boundary paths (loops) in the hatch
		// BOUNDARIES COUNT
		private int iPatternType = 0;

		// seed points of the hatch
		private IList<Ixtador.Framework.Shapes.IxtadorPoint> m_arrSeedPoints = null;

		// hatch pattern type
		private int iHatchPatternType = 0;

		private bool m_bBoundaryLinesConstructed = false;

		// to store number of lines in pattern definition
		private int iPatternDefinitionLineCount = 0;

		private double dPatternAngle = 0.0;
		private double dPatternScale = 0.0;
		private int iPatternLineCount = 0;

		// lines of the pattern definition
		private IList<HatchPatternLine2> m_arrRawPatternDefinationLines = null;

		// prepared hatch lines
		private IList<HatchPattern> m_arrPlotPatternList = null;

		private double patternAngle = 0.0;
		private double patternScale = 0.0;
		private int iSeedPointCount = 0;
		private bool bPatternDouble = false;
		private double dOpacity = 0.0;
		#endregion

		#region Constructor
		// Constructor to initialize
		// Set type of shape
		public HatchShape()
		{
			// Tags the shape so code that switches on the shape type treats it as a hatch.
			SetShapeType(DxfShapeType.Hatch);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets and sets the pattern name.
		/// </summary>
		public string HatchName
		{
			get
			{
				return sHatchName;
			}
			set
			{
				sHatchName = value;
			}
		}

		/// <summary>
		/// Sets the associativity of hatch with the bonding geometry.
		/// </summary>
		public bool AssociativeHatch
		{
			set
			{
				bAssociativeHatch = value;
			}
			get
			{
				return bAssociativeHatch;
			}
		}

		/// <summary>
		/// Sets whether legacy hatch is filled or not.
		/// </summary>
		public bool NonSolidLegacyHatch
		{
			set
			{
				bSolidFill = value;
			}
		}

		/// <summary>
		/// Gets and sets pixel size of hatch
		/// </summary>
		public int PixelSize
		{
			get
			{
				return iHatchStyle;
			}
			set
			{
				iHatchStyle = value;
			}
		}

		/// <summary>
		/// Gets hatch boundary list.
		/// </summary>
		public IList<DxfHatchBoundary> HatchBoundaryList
		{
			get
			{
				return m_arrHatchBoundaryList;
			}
		}

		/// <summary>
		/// Gets and sets number of hatch boundaries
		/// </summary>
		public int HatchBoundaryCount
		{
			get
			{
				return iPatternType;
			}
			set
			{
				iPatternType = value;
			}
		}

		/// <summary>
		/// Gets and sets the number of seed points the file announces.
		/// </summary>
		public int SeedPointCount
		{
			get
			{
				return iSeedPointCount;
			}
			set
			{
				iSeedPointCount = value;
			}
		}

		/// <summary>
		/// Sets whether the pattern is doubled (crossed).
		/// </summary>
		public bool IsPatternDouble
		{
			set
			{
				bPatternDouble = value;
			}
		}

		/// <summary>
		/// Gets seed points.
		/// </summary>
		public IList<Ixtador.Framework.Shapes.IxtadorPoint> SeedPoints
		{
			get
			{
				return m_arrSeedPoints;
			}
		}

		/// <summary>
		/// Gets and sets the hatch pattern type.
		/// </summary>
		public int HatchPatternType
		{
			get
			{
				return iHatchPatternType;
			}
			set
			{
				iHatchPatternType = value;
			}
		}

		/// <summary>
		/// Sets and gets number of lines in pattern.
		/// </summary>
		public int PatternDefinitionLineCount
		{
			set
			{
				iPatternDefinitionLineCount = value;
			}
			get
			{
				return iPatternDefinitionLineCount;
			}
		}

		/// <summary>
		/// Gets and sets pattern angle.
		/// </summary>
		public double PatternAngle
		{
			set
			{
				dPatternAngle = value;
			}
			get
			{
				return dPatternAngle;
			}
		}

		/// <summary>
		/// Gets and sets pattern scale.
		/// </summary>
		public double PatternScale
		{
			set
			{
				dPatternScale = value;
			}
			get
			{
				return dPatternScale;
			}
		}

		/// <summary>
		/// Gets raw pattern defining line list.
		/// </summary>
		public IList<HatchPatternLine2> RawPatternDefinationLines
		{
			get
			{
				return m_arrRawPatternDefinationLines;
			}
		}

		/// <summary>
		/// Gets and sets hatch opacity.
		/// </summary>
		public double Opacity
		{
			get
			{
				return dOpacity;
			}
			set
			{
				dOpacity = value;
			}
		}

		/// <summary>
		/// Gets prepared hatch lines list.
		/// </summary>
		public IList<HatchPattern> PlotPatternList
		{
			get
			{
				return m_arrPlotPatternList;
			}
		}

		#endregion

		#region Private & Protected Functions
		/// <summary>
		/// Clones each boundary of the hatch.
		/// </summary>
		/// <returns>List of cloned boundaries</returns>
		private List<DxfHatchBoundary> cloneHatchBoundaryArray()
		{
			// Needs SetBoundaries to have been called first; a null boundary list throws here.
			List<DxfHatchBoundary> arrHatchBoundaryListClone = new List<DxfHatchBoundary>(m_arrHatchBoundaryList.Count);

			foreach (DxfHatchBoundary dxfHatchBoundary in m_arrHatchBoundaryList)
			{
				// Each boundary is copied through DxfHatchBoundary.Duplicate, which carries over
				// the boundary type and edge count but not the edges themselves.
				arrHatchBoundaryListClone.Add((DxfHatchBoundary)dxfHatchBoundary.Duplicate());
			}

			return arrHatchBoundaryListClone;
		}
		/// <summary>
		/// Used to clone the hatch shape and sets all the specified property.
		/// This function explicitly clones each property of the hatch shape,
		/// its seed points and its pattern definition lines.
		/// </summary>
		/// <returns>Copy of this stored hatch shape</returns>
		public object Duplicate()
		{
			// Needs the boundary list, seed points and raw pattern lines to be set, because all
			// three are read here. The copy gets new seed point and pattern line lists before
			// they are filled.
			HatchShape tempHatch = new HatchShape();
			tempHatch.HatchName = sHatchName;
			tempHatch.bSolidFill = bSolidFill;
			tempHatch.AssociativeHatch = bAssociativeHatch;
			tempHatch.iHatchStyle = iHatchStyle;
			tempHatch.m_arrHatchBoundaryList = cloneHatchBoundaryArray();

			tempHatch.iPatternType = iPatternType;
			tempHatch.SetSeedPoints(new List<Ixtador.Framework.Shapes.IxtadorPoint>(SeedPoints.Count));
			for (int i = 0; i < SeedPoints.Count; i++)
			{
				tempHatch.SeedPoints.Add(SeedPoints[i].Clone());
			}

			tempHatch.HatchPatternType = HatchPatternType;
			tempHatch.dPatternAngle = dPatternAngle;
			tempHatch.dPatternScale = dPatternScale;
			tempHatch.m_bBoundaryLinesConstructed = m_bBoundaryLinesConstructed;
			tempHatch.iPatternDefinitionLineCount = iPatternDefinitionLineCount;
			tempHatch.iPatternLineCount = iPatternLineCount;
			tempHatch.SetRawPatternDefinationLines(new List<HatchPatternLine2>(RawPatternDefinationLines.Count));

			foreach (HatchPatternLine2 line in RawPatternDefinationLines)
			{
				// Each pattern line gets a new object and a cloned base point, but the dash length
				// list is shared with the source line.
				HatchPatternLine2 cloneLine = new HatchPatternLine2();
				cloneLine.BasePoint = line.BasePoint.Clone();
				cloneLine.SetDashLengths(line.DashLengths);
				cloneLine.Angle = line.Angle;
				cloneLine.OffsetX = line.OffsetX;
				cloneLine.OffsetY = line.OffsetY;
				cloneLine.DashLengthCount = line.DashLengthCount;
				tempHatch.RawPatternDefinationLines.Add(cloneLine);
			}
			tempHatch.patternAngle = this.patternAngle;
			tempHatch.PatternScale = PatternScale;
			tempHatch.Opacity = Opacity;
			return tempHatch;
		}

		/// <summary>
		/// Collects clones of the edges of the boundaries selected by the hatch pattern type.
		/// </summary>
		/// <returns>List of boundary edges</returns>
		public IList<LorderiaDxfShape> GetBoundaryEdges()
		{
			// Edges are cloned, so callers can change the returned shapes without touching this
			// hatch's boundaries.
			List<LorderiaDxfShape> hatchEdgesList = new List<LorderiaDxfShape>();

			foreach (DxfHatchBoundary hatchBoundary in this.HatchBoundaryList)
			{
				// Pattern type 0 takes every boundary. Type 1 takes only boundaries flagged
				// outermost or external. Type 2 takes only external ones. Any other value gives an
				// empty list.
				if ((0 == HatchPatternType)
					|| ((1 == HatchPatternType) && (hatchBoundary.Outermost || hatchBoundary.External))
					|| ((2 == HatchPatternType) && hatchBoundary.External))
				{
					// The cast holds because DxfHatchBoundary.Edges always builds a new List.
					List<LorderiaDxfShape> boundaryEdgesList = (List<LorderiaDxfShape>)hatchBoundary.Edges;
					foreach (LorderiaDxfShape edgeShape in boundaryEdgesList)
					{
						hatchEdgesList.Add(edgeShape.Clone());
					}
				}
			}
			
			return hatchEdgesList;
		}
		#endregion

		#region Public Functions
		/// <summary>
		/// Sets the list of prepared hatch lines.
		/// </summary>
		/// <param name="arrPlotPatternList">List of hatch patterns</param>
		public void SetPlotPatternList(IList<HatchPattern> arrPlotPatternList)
		{
			m_arrPlotPatternList = arrPlotPatternList;
		}

		/// <summary>
		/// Sets the lines of the pattern definition.
		/// </summary>
		/// <param name="arrRawPatternDefinationLines">List of pattern definition lines</param>
		public void SetRawPatternDefinationLines(IList<HatchPatternLine2> arrRawPatternDefinationLines)
		{
			m_arrRawPatternDefinationLines = arrRawPatternDefinationLines;
		}

		/// <summary>
		/// Sets the seed points of the hatch.
		/// </summary>
		/// <param name="arrSeedPoints">List of seed points</param>
		public void SetSeedPoints(IList<Ixtador.Framework.Shapes.IxtadorPoint> arrSeedPoints)
		{
			m_arrSeedPoints = arrSeedPoints;
		}

		/// <summary>
		/// Sets the hatch boundary array m_arrHatchBoundaryList as that specified
		/// in the argument.
		/// </summary>
		/// <param name="arrHatchBoundaryList">Array of boundary to be set in the
		/// hatch as the boundary</param>
		/// <returns>None
		/// </returns>
		public void SetBoundaries(IList<DxfHatchBoundary> arrHatchBoundaryList)
		{
			m_arrHatchBoundaryList = arrHatchBoundaryList;
		}

		/// <summary>
		/// This function is used to get the hatch boundary represented by the 
		/// element passed as an argument. This function retrieves the 
		/// corresponding DxfHatchBoundary object for the index.
		/// </summary>
		/// <param name="pos">position of the hatch boundary to be got</param>
		/// <returns>DxfHatchBoundary object corresponding to the position</returns>
		public DxfHatchBoundary GetBoundary(int pos)
		{
			// An index at or past the count returns null instead of throwing.
			if (pos < m_arrHatchBoundaryList.Count)
			{
				return m_arrHatchBoundaryList[pos];
			}
			else
			{
				return null;
			}
		}
		#endregion
	}
}
