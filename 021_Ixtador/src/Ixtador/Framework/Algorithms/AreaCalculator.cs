namespace Ixtador.Framework.Algorithms
{
    using Ixtador.Framework.Shapes;
    using System;

    /// <summary>
    /// Kapalı şekiller için alan hesaplar.
    /// </summary>
    public sealed class AreaCalculator
    {
        #region Constructors

        private AreaCalculator() : base() { }

        #endregion

        #region Methods

        /// <summary>
        /// Returns 0 for an open polyline or one with fewer than two vertices.
        /// </summary>
        private static float AreaOfPolyline(IxtadorPolyline polyline)
        {
            if (polyline.Closed)
            {
                if (polyline.Vertices.Count > 1)
                {
                    float num = 0f;
                    int i;
                    // Each vertex is paired with the next one, and the wrap-around term pairs the
                    // last vertex with vertex 0.
                    for (i = 0; i < polyline.Vertices.Count - 1; i++)
                    {
                        num += polyline.Vertices[i].X * polyline.Vertices[i + 1].Y;
                        num -= polyline.Vertices[i].Y * polyline.Vertices[i + 1].X;
                    }
                    num += polyline.Vertices[i].X * polyline.Vertices[0].Y;
                    num -= polyline.Vertices[i].Y * polyline.Vertices[0].X;
                    // Half of the summed cross products is the signed area, and Abs makes the
                    // result independent of winding direction.
                    num /= 2f;
                    return Math.Abs(num);
                }
            }
            return 0f;
        }

        private static float AreaOfLogo(IxtadorLogo logo)
        {
            // A logo is measured by its bounding rectangle, for example 4 by 3 gives 12.
            return logo.Width * logo.Height;
        }

        /// <summary>
        /// Verilen kapalı şeklin alanını hesaplar.
        /// </summary>
        /// <param name="shape"> Kapalı şekil</param>
        /// <returns>Parametre olarak gönderilen şeklin alan değeri. Hesaplanamaz ise 0 döner.</returns>
        public static float AreaOfShape(IxtadorShape shape)
        {
            switch (shape.ShapeType)
            {
            case IxtadorShapeType.Polyline:
                return AreaOfPolyline((IxtadorPolyline)shape);
            case IxtadorShapeType.Logo:
                return AreaOfLogo((IxtadorLogo)shape);
            // Any shape type not listed here has area 0.
            default:
                return 0f;
            }
        }

        #endregion
    }
}
