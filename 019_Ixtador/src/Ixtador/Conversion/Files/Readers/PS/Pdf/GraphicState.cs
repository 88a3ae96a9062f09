/*
 * Holds drawing settings for PDF content: a transformation matrix, line width, cap, join, miter
 * limit, dash array and phase, intent, flatness and a dictionary name. A new state starts with a
 * fresh TransformationMatrix and a line width of 0. CloneGraphicState gives an independent copy,
 * so a saved state keeps its matrix when the working state's matrix is later changed. Only
 * GraphicMatrix and LineWidth can be read back; the remaining properties are write-only.
 */
using System;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf
{
    internal sealed class GraphicState
    {
        private TransformationMatrix graphicMatrix;

        public TransformationMatrix GraphicMatrix
        {
            get { return graphicMatrix; }
            set { graphicMatrix = value; }
        }
        private double lineCap;
        private double lineWidth = 0;
        private int lineJoin;
        private double miterLimit;
        private String dashArray;
        private String dashPhase;
        private String intent;
        private double flatness;
        private String dictName;


        public double LineWidth
        {
            get { return lineWidth; }
            set { lineWidth = value; }
        }

        public double LineCap
        {
            set { lineCap = value; }
        }

        public int LineJoin
        {
            set { lineJoin = value; }
        }
        public double MiterLimit
        {
            set { miterLimit = value; }
        }
        public String DashArray
        {
            set { dashArray = value; }
        }
        public String DashPhase
        {
            set { dashPhase = value; }
        }
        public String Intent
        {
            set { intent = value; }
        }
        public double Flatness
        {
            set { flatness = value; }
        }
        public String DictName
        {
            set { dictName = value; }
        }


        public GraphicState()
        {
            GraphicMatrix = new TransformationMatrix();
        }

        /// <summary>
        /// Copies all ten fields. The matrix is rebuilt from its A, B, C, D, XShift and YShift
        /// values, so the copy does not share the matrix instance with its source. The string
        /// fields can share references because strings are immutable. The initializer replaces the
        /// default matrix that the constructor creates.
        /// </summary>
        public GraphicState CloneGraphicState()
        {
            return new GraphicState()
            {
                graphicMatrix = new TransformationMatrix(this.graphicMatrix.A, this.graphicMatrix.B, this.graphicMatrix.C, this.graphicMatrix.D,
                                                         this.graphicMatrix.XShift, this.graphicMatrix.YShift),
                lineCap = this.lineCap,
                lineWidth = this.lineWidth,
                lineJoin = this.lineJoin,
                miterLimit = this.miterLimit,
                dashArray = this.dashArray,
                dashPhase = this.dashPhase,
                intent = this.intent,
                flatness = this.flatness,
                dictName = this.dictName,
            };
        }
    }
}
