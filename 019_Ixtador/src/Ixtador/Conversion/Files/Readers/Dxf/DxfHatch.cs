/*
 * Holds a DXF hatch entity: pattern settings, boundary paths, seed points, pattern definition
 * lines and an extrusion direction. The list fields stay null until the matching Set method stores
 * a caller's list, and the class keeps that list itself rather than a copy. Clone builds a
 * separate hatch from these lists. Explode turns the boundaries selected by HatchStyle into cloned
 * edge shapes. BoundaryPaths must be set before either method is called, and Clone also needs
 * SeedPoints and PatternLines.
 */
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Ixtador.Conversion.Files.Readers.Dxf
{
    internal sealed class DxfHatch : LorderiaDxfShape
    {
        private string patternName;
        private bool solidFillFlag;
        private bool associativity;
        private int numberOfBoundaryPaths;
        private IList<DxfHatchBoundary> boundaryPaths;
        private int noOfSeedPoints;
        private IList<IxtadorPoint> seedPoints;
        /// <summary>
        /// Selects which boundaries Explode uses: 0 takes all of them, 1 only outermost or external
        /// ones, and 2 only external ones; any other value yields no edges.
        /// </summary>
        private int hatchStyle;
        private int patternType;
        private double patternAngle;
        private double patternSpacing;
        private bool fillFlag;
        private int noOfPatternDefinitionLines;
        private IList<DxfHatchPatternData> patLines;
        private IList<HatchPattern> hatchPatternList;
        /// <summary>
        /// ExtrusionX has only a getter; within this class only Clone writes the field.
        /// </summary>
        private double extrusionX;
        private double extrusionY;
        private double extrusionZ;

        public DxfHatch()
            : base()
        {
            SetShapeType(DxfShapeType.Hatch);
        }

        public string PatternName
        {
            get { return patternName; }
            set { patternName = value; }
        }
        public bool SolidFillFlag
        {
            set { solidFillFlag = value; }
        }
        public bool Associativity
        {
            set { associativity = value; }
        }
        public int NumberOfBoundaryPaths
        {
            get { return numberOfBoundaryPaths; }
            set { numberOfBoundaryPaths = value; }
        }
        public IList<DxfHatchBoundary> BoundaryPaths
        {
            get { return boundaryPaths; }
        }
        public int NoOfSeedPoints
        {
            get { return noOfSeedPoints; }
            set { noOfSeedPoints = value; }
        }
        public IList<IxtadorPoint> SeedPoints
        {
            get { return seedPoints; }
        }
        public int HatchStyle
        {
            get { return hatchStyle; }
            set { hatchStyle = value; }
        }
        public int PatternType
        {
            set { patternType = value; }
        }
        public double PatternAngle
        {
            set { patternAngle = value; }
        }
        public double PatternSpacing
        {
            set { patternSpacing = value; }
        }
        public bool FillFlag
        {
            get { return fillFlag; }
            set { fillFlag = value; }
        }
        public int NoOfPatternDefinitionLines
        {
            get { return noOfPatternDefinitionLines; }
            set { noOfPatternDefinitionLines = value; }
        }
        public IList<DxfHatchPatternData> PatternLines
        {
            get { return patLines; }
        }
        public double ExtrusionX
        {
            get { return extrusionX; }
        }
        public double ExtrusionY
        {
            get { return extrusionY; }
            set { extrusionY = value; }
        }
        public double ExtrusionZ
        {
            get { return extrusionZ; }
            set { extrusionZ = value; }
        }
        public IList<HatchPattern> HatchPatternList
        {
            get { return hatchPatternList; }
        }

        /// <summary>
        /// Fills a new list with what Duplicate returns for each boundary, so the clone does not
        /// share this hatch's list object.
        /// </summary>
        private List<DxfHatchBoundary> CloneBoundaryPaths()
        {
            List<DxfHatchBoundary> boundaryPathsClone = new List<DxfHatchBoundary>(boundaryPaths.Count);
            foreach (DxfHatchBoundary boundary in boundaryPaths)
            {
                boundaryPathsClone.Add((DxfHatchBoundary)boundary.Duplicate());
            }
            return boundaryPathsClone;
        }

        /// <summary>
        /// Copies every field except hatchPatternList, which stays null on the new hatch.
        /// Boundaries and seed points are duplicated one by one. Each pattern line is rebuilt field
        /// by field, but its dash length list is passed on as the same object, so both hatches
        /// share it. The result is typed as object.
        /// </summary>
        public object Clone()
        {
            DxfHatch hatch = new DxfHatch();
            hatch.PatternName = this.patternName;
            hatch.solidFillFlag = this.solidFillFlag;
            hatch.Associativity = this.associativity;
            hatch.numberOfBoundaryPaths = this.numberOfBoundaryPaths;
            hatch.boundaryPaths = CloneBoundaryPaths();
            hatch.noOfSeedPoints = this.noOfSeedPoints;
            hatch.seedPoints = new List<IxtadorPoint>();
            for (int i = 0; i < seedPoints.Count; i++)
            {
                hatch.seedPoints.Add(seedPoints[i].Clone());
            }
            hatch.hatchStyle = this.hatchStyle;
            hatch.patternType = this.patternType;
            hatch.patternAngle = this.patternAngle;
            hatch.patternSpacing = this.patternSpacing;
            hatch.fillFlag = this.fillFlag;
            hatch.noOfPatternDefinitionLines = this.noOfPatternDefinitionLines;
            hatch.patLines = new List<DxfHatchPatternData>();
            for (int i = 0; i < patLines.Count; i++)
            {
                DxfHatchPatternData hatchPatternData = new DxfHatchPatternData();
                hatchPatternData.BasePoints = patLines[i].BasePoints.Clone();
                hatchPatternData.SetLDashLength(patLines[i].DashLength);
                hatchPatternData.NumberOfDashLengthItems = patLines[i].NumberOfDashLengthItems;
                hatchPatternData.OffsetX = patLines[i].OffsetX;
                hatchPatternData.OffsetY = patLines[i].OffsetY;
                hatchPatternData.PatternLineAngle = patLines[i].PatternLineAngle;
                hatch.patLines.Add(hatchPatternData);
            }
            hatch.extrusionX = this.extrusionX;
            hatch.ExtrusionY = this.ExtrusionY;
            hatch.extrusionZ = this.extrusionZ;
            return hatch;
        }

        /// <summary>
        /// Walks the boundaries in order and adds edge.Clone() for each edge of a selected
        /// boundary, not the stored edges. Example: with HatchStyle 1 and three boundaries marked
        /// external, outermost and neither, only the edges of the first two are returned.
        /// </summary>
        public IList<LorderiaDxfShape> Explode()
        {
            List<LorderiaDxfShape> shapeList = new List<LorderiaDxfShape>();
            foreach (DxfHatchBoundary boundary in BoundaryPaths)
            {
                if (HatchStyle == 0 || (HatchStyle == 1 &&
                    (boundary.Outermost || boundary.External)) ||
                    (HatchStyle == 2 && boundary.External))
                {
                    foreach (LorderiaDxfShape edge in boundary.Edges)
                    {
                        shapeList.Add(edge.Clone());
                    }
                }
            }
            return shapeList;
        }

        public void SetHatchPatternList(IList<HatchPattern> hatchPatternList)
        {
            this.hatchPatternList = hatchPatternList;
        }

        public void SetPatternLines(IList<DxfHatchPatternData> pattenLines)
        {
            patLines = pattenLines;
        }

        public void SetSeedPoints(IList<IxtadorPoint> seedPoints)
        {
            this.seedPoints = seedPoints;
        }

        /// <summary>
        /// Stores the given list, not a copy; Explode, Clone and GetHatchBoundaryAt read it as it
        /// is, including later changes the caller makes to it.
        /// </summary>
        public void SetBoundaryPaths(IList<DxfHatchBoundary> boundaryPaths)
        {
            this.boundaryPaths = boundaryPaths;
        }

        /// <summary>
        /// Returns null for an index at or beyond Count; a negative index is passed straight to the
        /// list's indexer.
        /// </summary>
        public DxfHatchBoundary GetHatchBoundaryAt(int index)
        {
            if (index < boundaryPaths.Count)
            {
                return boundaryPaths[index];
            }
            return null;
        }
    }
}
