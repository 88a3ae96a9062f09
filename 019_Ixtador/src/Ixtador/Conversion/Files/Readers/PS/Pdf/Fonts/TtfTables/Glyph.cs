using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
namespace Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts.TtfTables
{
    /// <summary>
    /// This class holds the structure of a character (vector of the boundaries). This structure is used to draw the character
    /// and fill the character with the color PDF ask to.
    /// </summary>
    sealed class Glyph
    {
        #region Field(s)
        List<bool> pointsOnCurve;
        List<IxtadorPoint> points = new List<IxtadorPoint>();
        /// <summary>
        /// Each entry is the index of the last point in a contour, so a contour runs from the point
        /// after the previous entry up to this index.
        /// </summary>
        int[] endOfContours;
        int[] boundingBox;
        TransformationMatrix tranformationMatrix;
        #endregion Field(s)

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="boundingBox">Rectangle</param>
        /// <param name="px">Array of X Vectors</param>
        /// <param name="py">Array of Y Vectors</param>
        /// <param name="pointsOnCurve">Array of boolean whether the vectors lies on a curve or not.</param>
        /// <param name="endOfContours"> Number of contours in a character.</param>
        /// <param name="transformationMatrix">Transformation matrix of the glyph.</param>
        public Glyph(int[] boundingBox, int[] px, int[] py, List<bool> pointsOnCurve, int[] endOfContours, TransformationMatrix transformationMatrix)
        {
            this.boundingBox = boundingBox;
            // px and py must be the same length; a shorter py throws. The point and on-curve lists
            // are matched by index.
            for (int i = 0; i < px.Length; i++)
                points.Add(new IxtadorPoint(px[i], py[i]));
            this.pointsOnCurve = pointsOnCurve;
            this.endOfContours = endOfContours;
            tranformationMatrix = transformationMatrix;
        }

        /// <summary>
        /// This method returns the boundingbox of this characters
        /// </summary>
        /// <returns>bouding box of this character</returns>
        public int[] GetBoundingBox()
        {
            return boundingBox;
        }
        /// <summary>
        /// This method returns the transformation matrix 
        /// </summary>
        /// <returns>transformation matrix of this character</returns>
        public TransformationMatrix GetTransformationMatrix()
        {
            return tranformationMatrix;
        }

        #endregion Constructor

        #region Method(s)
        /// <summary>
        /// Method to get a list of vector points that comprises a character
        /// </summary>
        /// <returns>returns an array of points on a character</returns>
        public IList<IxtadorPoint> GetPoints()
        {
            return points;
        }
        /// <summary>
        /// return the list of points on curve.
        /// </summary>
        /// <returns></returns>
        public IList<bool> GetPointsOnCurves()
        {
            return pointsOnCurve;
        }
        /// <summary>
        /// returns the list of end of contours position stored in font file.
        /// </summary>
        /// <returns></returns>
        public int[] GetEndOfContours()
        {
            return endOfContours;
        }
        #endregion Method(s)
    }
}
