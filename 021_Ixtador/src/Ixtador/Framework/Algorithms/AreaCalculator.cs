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
            if (polyline.IsClosedPolyline())
            {
                if (polyline.VertexCount > 1)
                {
                    float num = 0f;
                    int i;
                    // The step of 2 reads vertices in pairs, (0,1), (2,3) and so on, and the
                    // wrap-around term uses vertex 1, not vertex 0.
                    for (i = 0; i < polyline.VertexCount - 2; i += 2)
                    {
                        num += polyline.VertexAt(i).X * polyline.VertexAt(i + 1).Y;
                        num -= polyline.VertexAt(i).Y * polyline.VertexAt(i + 1).X;
                    }
                    num += polyline.VertexAt(i).X * polyline.VertexAt(1).Y;
                    num -= polyline.VertexAt(i).Y * polyline.VertexAt(1).X;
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
            switch (shape.GetShapeType())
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
