using System;
using System.Collections.Generic;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using System.Windows.Forms;

namespace Ixtador.Conversion.Files.Readers.Dxf
{
    /// <summary>
    /// An <see cref="LorderiaDxfShape"/> that maps to the MLine entity in dxf.
    /// </summary>
    internal sealed class DxfMline : LorderiaDxfShape
    {
        private string lineStyle;
        private int justification, flag;
        private double scaleFactor;
        private int linesCount, verticesCount;
        private List<DxfMlineVertex> vertices;
        private IxtadorPolyline bottomPolyline, topPolyline;

        /// <summary>
        /// Set lineStyle.
        /// </summary>
        public string LineStyle
        {
            set { lineStyle = value; }
        }

        /// <summary>
        /// Set scale.
        /// </summary>
        public double Scale
        {
            set { scaleFactor = value; }
        }

        /// <summary>
        /// Gets or sets vertices count.
        /// </summary>
        public int VerticesCount
        {
            get { return verticesCount; }
            set { verticesCount = value; }
        }

        /// <summary>
        /// Gets dxf mline vertices.
        /// </summary>
        public IList<DxfMlineVertex> Vertices
        {
            get { return vertices; }
        }

        /// <summary>
        /// Gets or sets lines count.
        /// </summary>
        public int LinesCount
        {
            get { return linesCount; }
            set { linesCount = value; }
        }

        /// <summary>
        /// Set justification.
        /// </summary>
        public int Justification
        {
            set { justification = value; }
        }

        /// <summary>
        /// Gets or sets flag.
        /// </summary>
        public int Flag
        {
            get { return flag; }
            set { flag = value; }
        }

        /// <summary>
        /// Gets top layer polyline.
        /// </summary>
        public IxtadorPolyline TopPolyline
        {
            get
            {
                // The polylines are built on first read while they are still empty. One run fills
                // the bottom polyline from the first offset pair and the top polyline from every
                // later pair.
                if (topPolyline.Vertices.Count == 0 && bottomPolyline.Vertices.Count == 0)
                {
                    ProcessMline(this);
                }
                return topPolyline;
            }
        }

        /// <summary>
        /// Gets bottom layer polyline.
        /// </summary>
        public IxtadorPolyline BottomPolyline
        {
            get
            {
                if (bottomPolyline.Vertices.Count == 0)
                {
                    ProcessMline(this);
                }
                return bottomPolyline;
            }
        }

        /// <summary>
        /// Initialize an <see cref="DxfMline"/> instance.
        /// </summary>
        public DxfMline()
        {
            SetShapeType(DxfShapeType.Mline);
            vertices = new List<DxfMlineVertex>();
            bottomPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
            topPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
        }

        /// <summary>
        /// Constructs top and bottom ixtador polyline.
        /// </summary>
        /// <param name="mline">Current dxf mline shape.</param>
        private void ProcessMline(DxfMline mline)
        {
            int verticesCount = mline.VerticesCount;
            //linesCount is half of the total line number
            int totalLinesCount = 2 * mline.LinesCount;
            try
            {
                for (int k = 0; k <= (totalLinesCount - 1); k = k + 2)
                {
                    // Each pass covers the segment from vertex i - 1 to i. With fewer than two
                    // vertices no points are added.
                    for (int i = 1; i < verticesCount; i++)
                    {

                        double x1 = 0, y1 = 0, x2 = 0, y2 = 0, z1 = 0, z2 = 0;

                        IxtadorPoint p1 = new IxtadorPoint();
                        IxtadorPoint p2 = new IxtadorPoint();
                        /*the direction of the miter and segment*/
                        double miterDirection1 = Math.Atan2(mline.Vertices[i - 1].MiterDirectionY, mline.Vertices[i - 1].MiterDirectionX);
                        // Atan2 reduces the stored direction vectors to angles, so their length
                        // does not change the offset. Example: miter (0, 2) with offset 0.5 moves
                        // the point by (0, 0.5).
                        double miterDirection2 = Math.Atan2(mline.Vertices[i].MiterDirectionY, mline.Vertices[i].MiterDirectionX);
                        double segmentDirection1 = Math.Atan2(mline.Vertices[i - 1].SegmentDirectionY, mline.Vertices[i - 1].SegmentDirectionX);
                        /*BaseX, BaseY, BaseZ are the vertex coordinates*/
                        /*calculate the top layer*/
                        x1 = mline.Vertices[i - 1].BaseX + mline.Vertices[i - 1].Offsets[k] * Math.Cos(miterDirection1);
                        y1 = mline.Vertices[i - 1].BaseY + mline.Vertices[i - 1].Offsets[k] * Math.Sin(miterDirection1);
                        z1 = mline.Vertices[i - 1].BaseZ;
                        p1.X = (float)x1;
                        p1.Y = (float)y1;
                        p1.Z = (float)z1;

                        x2 = mline.Vertices[i].BaseX + mline.Vertices[i].Offsets[k] * Math.Cos(miterDirection2);
                        y2 = mline.Vertices[i].BaseY + mline.Vertices[i].Offsets[k] * Math.Sin(miterDirection2);
                        z2 = mline.Vertices[i].BaseZ;
                        p2.X = (float)x2;
                        p2.Y = (float)y2;
                        p2.Z = (float)z2;
                        /*if k==0, it's the bottom layer*/
                        if (k == 0)
                        {
                            // Each segment adds only its start point, and the last segment also
                            // adds its end. So each pass adds n points for n vertices.
                            if (i == verticesCount - 1)
                            {
                                bottomPolyline.Vertices.Add(p1);
                                bottomPolyline.Vertices.Add(p2);
                            }
                            else
                            {
                                bottomPolyline.Vertices.Add(p1);
                            }
                        }
                        //top layer
                        else
                        {
                            if (i == verticesCount - 1)
                            {
                                topPolyline.Vertices.Add(p1);
                                topPolyline.Vertices.Add(p2);
                            }
                            else
                            {
                                topPolyline.Vertices.Add(p1);
                            }
                        }
                        /*calculate the critical point if the offset value not equal zero*/
                        if ((mline.Vertices[i - 1].Offsets[k + 1] != 0) || (i == 1))
                        {
                            x1 = x1 + mline.Vertices[i - 1].Offsets[k + 1] * Math.Cos(segmentDirection1);
                            y1 = y1 + mline.Vertices[i - 1].Offsets[k + 1] * Math.Sin(segmentDirection1);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            //closed
            if ((Flag & 2) != 0)
            {
                // This is reached when the closed bit of Flag is set, and then both polylines are
                // marked closed.
                topPolyline.Closed = true;
                bottomPolyline.Closed = true;
            }
        }

    }
}
