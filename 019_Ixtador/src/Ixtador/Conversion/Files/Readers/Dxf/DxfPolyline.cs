/*
 * Holds a DXF polyline's flags, widths and vertex list, and turns the vertices into framework
 * shapes. A reader fills Vertices and Flag. ConstructShapeList then scales OCS points through
 * ConvertToWCS and walks consecutive vertex pairs. It gathers straight runs into IxtadorPolyline
 * objects and hands the other segments to DxfLwPolyline.CreateArc. The results collect in one
 * list, returned by both ShapeList and Shapes, and shapeListConstructed stops a later call from
 * building that list again.
 */
using Ixtador.Conversion.Files.Misc;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;

namespace Ixtador.Conversion.Files.Readers.Dxf
{
    internal sealed class PolylineEdge : LorderiaDxfShape
    {
        private int flag;
        private double startingWidth;
        private double endingWidth;
        private int curveType;
        /// <summary>
        /// Vertex entries in file order; ConvertToWCS may scale their Location values in place.
        /// </summary>
        private IList<DxfGroupValue> vertices;

        /// <summary>
        /// Set to true once ConstructShapeList has filled shapeList. Setting it back to false
        /// through ShapeListConstructed lets a later call run again, and that call appends to the
        /// same list.
        /// </summary>
        private bool shapeListConstructed;
        private List<IxtadorShape> shapeList;

        public int Flag
        {
            get { return flag; }
            set { flag = value; }
        }

        public double StartingWidth
        {
            get { return startingWidth; }
            set { startingWidth = value; }
        }

        public double EndingWidth
        {
            get { return endingWidth; }
            set { endingWidth = value; }
        }

        public int CurveType
        {
            set { curveType = value; }
        }

        /// <summary>
        /// Returns the live list, so a reader adds vertices through it.
        /// </summary>
        public IList<DxfGroupValue> Vertices
        {
            get
            {
                if (vertices != null)
                {
                    return vertices;
                }
                return null;
            }
        }

        public bool ShapeListConstructed
        {
            set { shapeListConstructed = value; }
        }

        /// <summary>
        /// Same list object as Shapes; only ConstructShapeList fills it.
        /// </summary>
        public List<IxtadorShape> ShapeList => shapeList;

        /// <summary>
        /// Default constrcutor.
        /// </summary>
        public PolylineEdge()
        {
            vertices = new List<DxfGroupValue>();
            shapeList = new List<IxtadorShape>();
            SetShapeType(DxfShapeType.Polyline);
        }

        #region Convert to WCS method

        /// <summary>
        /// When the points are relative to the OCS, multiplies each vertex's X and Y by the factors
        /// FileConversionUtil derives from Extrusion. It changes the stored locations themselves,
        /// and Z is not touched. Factors of exactly 1 on both axes skip the loop.
        /// </summary>
        internal void ConvertToWCS()
        {
            if (this.PointsRelativeToOcs)
            {
                float xConversionFactor = 1.0f;
                float yConversionFactor = 1.0f;
                float[] xyFactors = FileConversionUtil.CalculateConversionFactorsForOCSToWCS(this.Extrusion);
                xConversionFactor = xyFactors[0];
                yConversionFactor = xyFactors[1];
                if (xConversionFactor != 1.0f || yConversionFactor != 1.0f)
                {
                    for (int i = 0; i < vertices.Count; i++)
                    {
                        vertices[i].Location.X = vertices[i].Location.X * xConversionFactor;
                        vertices[i].Location.Y = vertices[i].Location.Y * yConversionFactor;
                    }
                }
            }
        }
        #endregion

        #region ConstructShapeList Method

        /// <summary>
        /// gets the polyline runs and arcs ConstructShapeList made of the vertices
        /// </summary>
        public IList<IxtadorShape> Shapes
        {
            get { return shapeList; }
        }

        /// <summary>
        /// Each vertex for which IsNearZero holds starts or extends a straight run. Any other
        /// vertex ends the current run at itself and adds the arc CreateArc returns from it to the
        /// next vertex, when that arc is not null. Vertices whose Flag is 16 are left out. For A,
        /// B, C, D where only B fails IsNearZero, the result is run [A, B], arc B to C, then run
        /// [C, D] at the end.
        /// </summary>
        public void ConstructShapeList()
        {
            IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            int verticesCount = vertices.Count;
            //Convert to WCS
            ConvertToWCS();
            if (!shapeListConstructed)
            {
                // The loop stops one short of the end because each step pairs a vertex with the
                // next one; the steps below add the last vertex.
                for (int i = 0; i < verticesCount - 1; i++)
                {
                    DxfGroupValue vertex1 = vertices[i];
                    DxfGroupValue vertex2 = vertices[i + 1];
                    if (vertex1.Flag != 16)
                    {
                        if (IsNearZero(vertex1))
                        {
                            polyline.Vertices.Add(vertex1.Location.Clone());
                        }
                        else
                        {
                            if (polyline.Vertices.Count != 0)
                            {
                                polyline.Vertices.Add(vertex1.Location.Clone());
                                shapeList.Add(polyline);
                                polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                            }
                            var arc = DxfLwPolyline.CreateArc(vertex1, vertex2);
                            if (arc != null)
                            {
                                shapeList.Add(arc);
                            }
                        }
                    }
                }

                // A set Closed flag adds the closing segment, whether alone or combined
                // with other bits.
                if ((flag & (int)DxfPolylineFlag.Closed) != 0 && verticesCount > 0)
                {
                    // Closing joins the last vertex back to the first. A straight closing edge
                    // finishes the run as [.., last, first]. Otherwise any open run ends at the
                    // last vertex, and an arc from last to first follows.
                    DxfGroupValue lastVertexData = vertices[verticesCount - 1];
                    DxfGroupValue firstVertexData = vertices[0];
                    if (IsNearZero(lastVertexData))
                    {
                        polyline.Vertices.Add(lastVertexData.Location.Clone());
                        polyline.Vertices.Add(firstVertexData.Location.Clone());
                        shapeList.Add(polyline);
                    }
                    else
                    {
                        if (polyline.Vertices.Count > 0)
                        {
                            polyline.Vertices.Add(lastVertexData.Location.Clone());
                            shapeList.Add(polyline);
                        }
                        var arc = DxfLwPolyline.CreateArc(lastVertexData, firstVertexData);
                        if (arc != null)
                        {
                            shapeList.Add(arc);
                        }
                    }
                }
                else if (polyline.Vertices.Count > 0)
                {
                    // An open polyline ends its pending run at the last vertex; with no pending
                    // run, nothing more is added.
                    polyline.Vertices.Add(vertices[verticesCount - 1].Location.Clone());
                    shapeList.Add(polyline);
                }

                shapeListConstructed = true;
            }
        }

        #endregion
    }
}
