using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixtador.Framework.Algorithms
{
  public sealed partial class GapCloser
  {
    #region FUNCIÓN PRIVADA DE CIERRE DEL ESPACIO ENTRE UNA POLILÍNEA Y UNA CURVA DE BEZIER
    /// <summary>
    /// Builds the closed outline between a straight line and a cubic Bézier path. The Bézier point
    /// list is read as P0, C1, C2, P3, C1, C2, P3 and so on, so consecutive segments share an end
    /// point. When the side or closing option matches no branch, the result stays null.
    /// </summary>
    private static IxtadorShape Generate_Polyline_Bezier_Closure(IxtadorLine oLine, IxtadorBezierPath oBezier, ClosureKind eCurveSide, ClosingOption eClosingOption, GapCloserElevationInfo oInfo)
    {
      IxtadorPath oPath = null;


      IList<IxtadorPoint> Points = oBezier.GetPoints(); //Puntos de la curva de Bezier
      // At least four points are needed for one cubic segment. With three or fewer, nothing is
      // built and null is returned.
      if (Points.Count > 3)
      {
        IxtadorPoint P1Control, P2Control, P3End;
        List<IxtadorPoint> ListIxtadorPoints = new List<IxtadorPoint>();

        // For LEFT, the straight part is emitted first and ends exactly at the first Bézier point.
        // The curves can then continue from there without a gap.
        if (ClosureKind.LEFT == eCurveSide)
        {
          // LINE and LINE_X_0 produce the same outline in this routine. No elevation-based attempt
          // is made for a Bézier, unlike the elliptical arc case.
          if (ClosingOption.LINE == eClosingOption || ClosingOption.LINE_X_0 == eClosingOption)
          {
            oPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.PATH);

            // The order is line start, then line end, then Bézier P0. The closing segment
            // therefore runs from the line's end to the curve's start.
            ListIxtadorPoints.Add(oLine.StartPoint.Clone());                                    //Añadimos el punto inicial de la polilíena a la lista
            ListIxtadorPoints.Add(oLine.EndPoint.Clone());                                      //Añadimos el punto final de la polilínea a la lista
            ListIxtadorPoints.Add(Points.ElementAt(0).Clone());                                 //Añadimos el primer punto de la curva de Bezier a la lista

            // The path starts at the line's start point. That is the first vertex of the polyline
            // subpath added next.
            oPath.StartPoint = ListIxtadorPoints.ElementAt(0).Clone();                          //Establecemos el punto inicial de la poligonal cerrada

            PolylineSubpath Poly = ListIxtadorPoints.GetPolyline();                                //La lista de puntos pasa a ser una subpoligonal
            oPath.Subpaths.Add(Poly);                                                     //Lo añadimos como primera subregión de la poligonal

            // The index moves by 3 because each segment reuses the previous end point as its P0.
            // For example, 7 points give segments 0-3 and 3-6, and the loop stops once i reaches
            // 4. Trailing points that do not complete a segment are skipped; with 8 points, index
            // 7 is never used.
            for (int i = 0; i < Points.Count - 3; i += 3)
            {
              IxtadorPoint P0 = Points.ElementAt(i);
              P1Control = Points.ElementAt(i + 1);
              P2Control = Points.ElementAt(i + 2);
              P3End = Points.ElementAt(i + 3);

              BezierSubpath BezierSub = BezierSubpath.GetBezier(P0, P1Control, P2Control, P3End);
              oPath.Subpaths.Add(BezierSub);
            }
          }
          else if (ClosingOption.HORIZONTAL == eClosingOption)
          {
            // For HORIZONTAL, the line's end point is left out. The polyline goes straight from
            // the line's start to the Bézier P0.
            oPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.PATH);

            ListIxtadorPoints.Add(oLine.StartPoint.Clone());                                    //Añadimos el punto inicial de la polilínea a la lista
            ListIxtadorPoints.Add(Points.ElementAt(0).Clone());                                 //Añadimos el primer punto de la curva de Bezier (P0)

            oPath.StartPoint = ListIxtadorPoints.ElementAt(0).Clone();                          //Establecemos el punto inicial de la poligonal cerrada

            PolylineSubpath Poly = (ListIxtadorPoints).GetPolyline();                                //La lista de puntos pasa a ser una subpoligonal
            oPath.Subpaths.Add(Poly);                                                     //Lo añadimos como primera subregión de la poligonal

            for (int i = 0; i < Points.Count - 3; i += 3)
            {
              IxtadorPoint P0 = Points.ElementAt(i);
              P1Control = Points.ElementAt(i + 1);
              P2Control = Points.ElementAt(i + 2);
              P3End = Points.ElementAt(i + 3);

              BezierSubpath BezierSub = BezierSubpath.GetBezier(P0, P1Control, P2Control, P3End);
              oPath.Subpaths.Add(BezierSub);
            }
          }
        }
        else if (ClosureKind.RIGHT == eCurveSide)
        {
          // For RIGHT, the curves come first, so the path starts at Bézier P0. The polyline is
          // appended afterwards, starting from the last Bézier point.
          if (ClosingOption.LINE == eClosingOption || ClosingOption.LINE_X_0 == eClosingOption)
          {
            oPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.PATH);

            for (int i = 0; i < Points.Count - 3; i += 3)
            {
              IxtadorPoint P0 = Points.ElementAt(i);
              P1Control = Points.ElementAt(i + 1);
              P2Control = Points.ElementAt(i + 2);
              P3End = Points.ElementAt(i + 3);

              BezierSubpath BezierSub = BezierSubpath.GetBezier(P0, P1Control, P2Control, P3End);
              oPath.Subpaths.Add(BezierSub);
            }

            // The start point is set after the segments are added. It is the first segment's P0,
            // so the path begins where the first curve begins.
            oPath.StartPoint = Points.ElementAt(0).Clone();                                 //Establecemos el punto inicial de la poligonal cerrada

            // The last point in the list is the end of the final full segment only when the count
            // is 3n+1. Otherwise this point lies beyond the last segment the loop built.
            ListIxtadorPoints.Add(Points.ElementAt(Points.Count - 1).Clone());                  //Añadimos el último punto de la curva de Bezier a la lista
            // The line is walked end first, then start, so the outline runs back toward the
            // curve's start.
            ListIxtadorPoints.Add(oLine.EndPoint.Clone());                                      //Añadimos el punto final de la polilínea a la lista
            ListIxtadorPoints.Add(oLine.StartPoint.Clone());                                    //Añadimos el punto inicial de la polilínea a la lista

            PolylineSubpath Poly = ListIxtadorPoints.GetPolyline();                                //La lista de puntos pasa a ser una subpoligonal
            oPath.Subpaths.Add(Poly);                                                     //Lo añadimos como última subregión de la poligonal
          }
          else if (ClosingOption.HORIZONTAL == eClosingOption)
          {
            oPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.PATH);

            for (int i = 0; i < Points.Count - 3; i += 3)
            {
              IxtadorPoint P0 = Points.ElementAt(i);
              P1Control = Points.ElementAt(i + 1);
              P2Control = Points.ElementAt(i + 2);
              P3End = Points.ElementAt(i + 3);

              BezierSubpath BezierSub = BezierSubpath.GetBezier(P0, P1Control, P2Control, P3End);
              oPath.Subpaths.Add(BezierSub);
            }

            oPath.StartPoint = Points.ElementAt(0).Clone();                                 //Establecemos el punto inicial de la poligonal cerrada

            ListIxtadorPoints.Add(Points.ElementAt(Points.Count - 1).Clone());                  //Añadimos el último punto de la curva de Bezier a la lista
            // HORIZONTAL joins the curve's last point only to the line's start point. The line's
            // end point is not used.
            ListIxtadorPoints.Add(oLine.StartPoint.Clone());                                    //Añadimos el punto inicial de la polilínea a la lista

            PolylineSubpath Poly = ListIxtadorPoints.GetPolyline();                                //La lista de puntos pasa a ser una subpoligonal
            oPath.Subpaths.Add(Poly);                                                     //Lo añadimos como última subregión de la poligonal
          }
        }
        else if (ClosureKind.RIGHT_X_0 == eCurveSide)
        {
          // RIGHT_X_0 uses the LEFT layout, curve after polyline, but walks the line from end to
          // start before reaching Bézier P0.
          if (ClosingOption.LINE == eClosingOption || ClosingOption.LINE_X_0 == eClosingOption)
          {
            oPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.PATH);

            ListIxtadorPoints.Add(oLine.EndPoint.Clone());                                      //Añadimos el punto final de la polilínea a la lista
            ListIxtadorPoints.Add(oLine.StartPoint.Clone());                                    //Añadimos el punto inicial de la polilínea a la lista
            ListIxtadorPoints.Add(Points.ElementAt(0).Clone());                                 //Añadimos el primer punto de la curva de Bezier (P0)

            oPath.StartPoint = ListIxtadorPoints.ElementAt(0).Clone();                          //Establecemos el punto inicial de la poligonal cerrada

            PolylineSubpath Poly = ListIxtadorPoints.GetPolyline();                                //La lista de puntos pasa a ser una subpoligonal
            oPath.Subpaths.Add(Poly);                                                     //Lo añadimos como primera subregión de la poligonal

            for (int i = 0; i < Points.Count - 3; i += 3)
            {
              IxtadorPoint P0 = Points.ElementAt(i);
              P1Control = Points.ElementAt(i + 1);
              P2Control = Points.ElementAt(i + 2);
              P3End = Points.ElementAt(i + 3);

              BezierSubpath BezierSub = BezierSubpath.GetBezier(P0, P1Control, P2Control, P3End);
              oPath.Subpaths.Add(BezierSub);
            }
          }
          else if (ClosingOption.HORIZONTAL == eClosingOption)
          {
            oPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.PATH);

            // HORIZONTAL links only the line's end point to Bézier P0.
            ListIxtadorPoints.Add(oLine.EndPoint.Clone());                                      //Añadimos el punto final de la polilínea a la lista
            ListIxtadorPoints.Add(Points.ElementAt(0).Clone());                                 //Añadimos el primer punto de la curva de Bezier (P0)

            oPath.StartPoint = ListIxtadorPoints.ElementAt(0).Clone();                          //Establecemos el punto inicial de la poligonal cerrada

            PolylineSubpath Poly = ListIxtadorPoints.GetPolyline();                                //La lista de puntos pasa a ser una subpoligonal
            oPath.Subpaths.Add(Poly);                                                     //Lo añadimos como primera subregión de la poligonal

            for (int i = 0; i < Points.Count - 3; i += 3)
            {
              IxtadorPoint P0 = Points.ElementAt(i);
              P1Control = Points.ElementAt(i + 1);
              P2Control = Points.ElementAt(i + 2);
              P3End = Points.ElementAt(i + 3);

              BezierSubpath BezierSub = BezierSubpath.GetBezier(P0, P1Control, P2Control, P3End);
              oPath.Subpaths.Add(BezierSub);
            }
          }
        }
        else if (ClosureKind.RANDOM == eCurveSide)
        {
          // RANDOM uses the RIGHT layout, curves first. The polyline then visits the line's start
          // before its end.
          if (ClosingOption.LINE == eClosingOption || ClosingOption.LINE_X_0 == eClosingOption)
          {
            oPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.PATH);

            for (int i = 0; i < Points.Count - 3; i += 3)
            {
              IxtadorPoint P0 = Points.ElementAt(i);
              P1Control = Points.ElementAt(i + 1);
              P2Control = Points.ElementAt(i + 2);
              P3End = Points.ElementAt(i + 3);

              BezierSubpath BezierSub = BezierSubpath.GetBezier(P0, P1Control, P2Control, P3End);
              oPath.Subpaths.Add(BezierSub);
            }

            oPath.StartPoint = Points.ElementAt(0).Clone();                                 //Establecemos el punto inicial de la poligonal cerrada

            ListIxtadorPoints.Add(Points.ElementAt(Points.Count - 1).Clone());                  //Añadimos el último punto de la curva de Bezier a la lista
            ListIxtadorPoints.Add(oLine.StartPoint.Clone());                                    //Añadimos el punto inicial de la polilínea a la lista
            ListIxtadorPoints.Add(oLine.EndPoint.Clone());                                      //Añadimos el punto final de la polilínea a la lista

            PolylineSubpath Poly = ListIxtadorPoints.GetPolyline();                                //La lista de puntos pasa a ser una subpoligonal
            oPath.Subpaths.Add(Poly);                                                     //Lo añadimos como última subregión de la poligonal
          }
          else if (ClosingOption.HORIZONTAL == eClosingOption)
          {
            oPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.PATH);

            for (int i = 0; i < Points.Count - 3; i += 3)
            {
              IxtadorPoint P0 = Points.ElementAt(i);
              P1Control = Points.ElementAt(i + 1);
              P2Control = Points.ElementAt(i + 2);
              P3End = Points.ElementAt(i + 3);

              BezierSubpath BezierSub = BezierSubpath.GetBezier(P0, P1Control, P2Control, P3End);
              oPath.Subpaths.Add(BezierSub);
            }

            oPath.StartPoint = Points.ElementAt(0).Clone();                                 //Establecemos el punto inicial de la poligonal cerrada

            ListIxtadorPoints.Add(Points.ElementAt(Points.Count - 1).Clone());                  //Añadimos el último punto de la curva de Bezier a la lista
            // HORIZONTAL links the curve's last point only to the line's end point.
            ListIxtadorPoints.Add(oLine.EndPoint.Clone());                                      //Añadimos el punto final de la polilínea a la lista

            PolylineSubpath Poly = ListIxtadorPoints.GetPolyline();                                //La lista de puntos pasa a ser una subpoligonal
            oPath.Subpaths.Add(Poly);                                                     //Lo añadimos como última subregión de la poligonal
          }
        }
      }


      return oPath;

    }
    #endregion

    #region FUNCIÓN PRIVADA DE CIERRE DEL ESPACIO ENTRE UNA POLILÍNEA Y UNA ELÍPTICA
    /// <summary>
    /// Builds the closed outline between a line and an elliptical arc. The arc is always added
    /// reversed, so it is traversed from the sweep end back to the start parameter. The straight
    /// part must therefore meet the arc at Start when it precedes the arc, and leave from End when
    /// it follows.
    /// </summary>
    private static IxtadorShape Generate_Polyline_EllipticalArc_Closure(IxtadorLine oLine, IxtadorEllipticalArc oEllipse, ClosureKind eCurveSide, float fZ, ClosingOption eClosingOption, GapCloserElevationInfo oInfo)
    {
      // Start and End are evaluated at StartParameter and at StartParameter + SweepParameter. They
      // are the arc's own end points before reversal.
      IxtadorPoint Start = GetPoint(oEllipse, oEllipse.StartParameter);
      IxtadorPoint End = GetPoint(oEllipse, oEllipse.StartParameter + oEllipse.SweepParameter);

      IxtadorPath oPath = null;
      List<IxtadorPoint> ListIxtadorPoints = new List<IxtadorPoint>();
      List<Subpath> Subregions = new List<Subpath>();

      // Obtenemos la poligonal
      if (ClosureKind.LEFT == eCurveSide)
      {
        // LINE_X_0 first tries the elevation-aware gap with the matching ConnectionSide value. If that returns
        // null, the next condition falls back to the plain straight-line outline.
        if (ClosingOption.LINE_X_0 == eClosingOption)
        {
          oPath = GenerateGap(oLine, oEllipse, fZ, ConnectionSide.LEFT);
        }

        // This is an if, not an else-if, so a failed LINE_X_0 attempt still reaches the
        // straight-line construction. A successful one skips it, and also skips the HORIZONTAL
        // branch, because the option is not HORIZONTAL.
        if (ClosingOption.LINE == eClosingOption || (null == oPath && ClosingOption.LINE_X_0 == eClosingOption))
        {
          oPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.PATH);

          // The start point matches the polyline's first vertex. The polyline then ends at Start,
          // where the reversed arc is joined.
          oPath.StartPoint = oLine.StartPoint.Clone();                                              //Establecemos el punto inicial de la poligonal cerrada

          ListIxtadorPoints.Add(oLine.StartPoint.Clone());                                              //Añadimos el punto inicial de la polilínea a la lista
          ListIxtadorPoints.Add(oLine.EndPoint.Clone());                                                //Añadimos el punto final de la polilínea a la lista
          ListIxtadorPoints.Add(Start.Clone());

          PolylineSubpath Poly = ListIxtadorPoints.GetPolyline();                                          //La lista de puntos pasa a ser una subpoligonal
          Subregions.Add(Poly);                                                               //Lo añadimos como primera subregión de la poligonal

          // The reversed arc is added after the polyline that ends at Start.
          EllipticalArcSubpath Ellipse = EllipticalArcSubpath.GetEllipticalArc((IxtadorEllipticalArc)oEllipse.GetReversedSubpath());        //Creamos una subpoligonal con la elíptica invertida
          Subregions.Add(Ellipse);                                                            //La añadimos como segunda subregión de la poligonal

          oPath.AddSubpaths(Subregions);                                                      //Establecemos las subregiones de la poligonal
        }
        else if (ClosingOption.HORIZONTAL == eClosingOption)
        {
          oPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.PATH);

          oPath.StartPoint = oLine.StartPoint.Clone();                                              //Establecemos el punto inicial de la poligonal cerrada

          ListIxtadorPoints.Add(oLine.StartPoint.Clone());                                              //Añadimos el punto inicial de la polilínea a la lista
          // HORIZONTAL leaves out the line's end point, so the link goes straight from the line's
          // start to the arc's Start.
          ListIxtadorPoints.Add(Start.Clone());

          PolylineSubpath Poly = ListIxtadorPoints.GetPolyline();                                          //La lista de puntos pasa a ser una subpoligonal
          Subregions.Add(Poly);                                                               //Lo añadimos como primera subregión de la poligonal

          EllipticalArcSubpath Ellipse = EllipticalArcSubpath.GetEllipticalArc((IxtadorEllipticalArc)oEllipse.GetReversedSubpath());        //Creamos una subpoligonal con la elíptica invertida
          Subregions.Add(Ellipse);                                                            //La añadimos como segunda subregión de la poligonal

          oPath.AddSubpaths(Subregions);                                                      //Establecemos las subregiones de la poligonal
        }
      }

      // The side checks are separate ifs. Only one can match, because eCurveSide holds a single
      // value.
      if (ClosureKind.RIGHT == eCurveSide)
      {
        if (ClosingOption.LINE_X_0 == eClosingOption)
        {
          // RIGHT maps to ConnectionSide.RIGHT for the elevation-aware attempt.
          oPath = GenerateGap(oLine, oEllipse, fZ, ConnectionSide.RIGHT);
        }

        if (ClosingOption.LINE == eClosingOption || (null == oPath && ClosingOption.LINE_X_0 == eClosingOption))
        {
          oPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.PATH);

          // With the arc first, the path starts at Start and the polyline follows from End. This
          // keeps the same layout as the Bézier RIGHT case.
          oPath.StartPoint = Start.Clone();                                                         //Establecemos el punto inicial de la poligonal cerrada
          EllipticalArcSubpath Ellipse = EllipticalArcSubpath.GetEllipticalArc((IxtadorEllipticalArc)oEllipse.GetReversedSubpath());        //Creamos una subpoligonal con la elíptica invertida
          Subregions.Add(Ellipse);                                                            //La añadimos como primera subregión de la poligonal

          // The polyline starts at the arc's End point and then visits the line's start and its
          // end.
          ListIxtadorPoints.Add(End.Clone());                                                           //Añadimos el punto final de la elíptica a la lista
          ListIxtadorPoints.Add(oLine.StartPoint.Clone());                                              //Añadimos el punto inicial de la polilínea a la lista
          ListIxtadorPoints.Add(oLine.EndPoint.Clone());                                                //Añadimos el punto final de la polilínea a la lista
          PolylineSubpath Poly = ListIxtadorPoints.GetPolyline();                                          //La lista de puntos pasa a ser una subpoligonal
          Subregions.Add(Poly);                                                               //Lo añadimos como segunda subregión de la poligonal

          oPath.AddSubpaths(Subregions);
        }
        else if (ClosingOption.HORIZONTAL == eClosingOption)
        {
          oPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.PATH);

          oPath.StartPoint = Start.Clone();                                                         //Establecemos el punto inicial de la poligonal cerrada
          EllipticalArcSubpath Ellipse = EllipticalArcSubpath.GetEllipticalArc((IxtadorEllipticalArc)oEllipse.GetReversedSubpath());        //Creamos una subpoligonal con la elíptica invertida
          Subregions.Add(Ellipse);                                                            //La añadimos como primera subregión de la poligonal

          ListIxtadorPoints.Add(End.Clone());                                                           //Añadimos el punto final de la elíptica a la lista
          // HORIZONTAL joins the arc's End only to the line's end point.
          ListIxtadorPoints.Add(oLine.EndPoint.Clone());                                                //Añadimos el punto final de la polilínea a la lista

          PolylineSubpath Poly = ListIxtadorPoints.GetPolyline();                                          //La lista de puntos pasa a ser una subpoligonal
          Subregions.Add(Poly);                                                               //Lo añadimos como segunda subregión de la poligonal

          oPath.AddSubpaths(Subregions);
        }
      }

      if (ClosureKind.RIGHT_X_0 == eCurveSide)
      {
        if (ClosingOption.LINE_X_0 == eClosingOption)
        {
          // RIGHT_X_0 maps to ConnectionSide.LEFT_X_0 here, not to a RIGHT value.
          oPath = GenerateGap(oLine, oEllipse, fZ, ConnectionSide.LEFT_X_0);
        }

        if (ClosingOption.LINE == eClosingOption || (null == oPath && ClosingOption.LINE_X_0 == eClosingOption))
        {
          oPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.PATH);

          oPath.StartPoint = Start.Clone();                                                         //Establecemos el punto inicial de la poligonal cerrada
          EllipticalArcSubpath Ellipse = EllipticalArcSubpath.GetEllipticalArc((IxtadorEllipticalArc)oEllipse.GetReversedSubpath());        //Creamos una subpoligonal con la elíptica invertida
          Subregions.Add(Ellipse);                                                            //La añadimos como primera subregión de la poligonal

          // After End, the line is walked from its end to its start, the reverse of the RIGHT
          // case.
          ListIxtadorPoints.Add(End.Clone());                                                           //Añadimos el punto final de la elíptica a la lista
          ListIxtadorPoints.Add(oLine.EndPoint.Clone());                                                //Añadimos el punto final de la polilínea a la lista
          ListIxtadorPoints.Add(oLine.StartPoint.Clone());                                              //Añadimos el punto inicial de la polilínea a la lista

          PolylineSubpath Poly = ListIxtadorPoints.GetPolyline();                                          //La lista de puntos pasa a ser una subpoligonal
          Subregions.Add(Poly);                                                               //Lo añadimos como segunda subregión de la poligonal

          oPath.AddSubpaths(Subregions);                                                      //Establecemos las subregiones de la poligonal
        }
        else if (ClosingOption.HORIZONTAL == eClosingOption)
        {
          oPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.PATH);

          oPath.StartPoint = Start.Clone();                                                         //Establecemos el punto inicial de la poligonal cerrada
          EllipticalArcSubpath Ellipse = EllipticalArcSubpath.GetEllipticalArc((IxtadorEllipticalArc)oEllipse.GetReversedSubpath());        //Creamos una subpoligonal con la elíptica invertida
          Subregions.Add(Ellipse);                                                            //La añadimos como primera subregión de la poligonal

          ListIxtadorPoints.Add(End.Clone());                                                           //Añadimos el punto final de la elíptica a la lista
          // HORIZONTAL joins the arc's End only to the line's start point.
          ListIxtadorPoints.Add(oLine.StartPoint.Clone());                                              //Añadimos el punto inicial de la polilínea a la lista

          PolylineSubpath Poly = ListIxtadorPoints.GetPolyline();                                          //La lista de puntos pasa a ser una subpoligonal
          Subregions.Add(Poly);                                                               //Lo añadimos como segunda subregión de la poligonal

          oPath.AddSubpaths(Subregions);                                                      //Establecemos las subregiones de la poligonal
        }
      }

      if (ClosureKind.RANDOM == eCurveSide)
      {
        if (ClosingOption.LINE_X_0 == eClosingOption)
        {
          // RANDOM maps to ConnectionSide.RIGHT_X_0 for the elevation-aware attempt.
          oPath = GenerateGap(oLine, oEllipse, fZ, ConnectionSide.RIGHT_X_0);
        }

        if (ClosingOption.LINE == eClosingOption || (null == oPath && ClosingOption.LINE_X_0 == eClosingOption))
        {
          oPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.PATH);

          // RANDOM puts the polyline first, beginning at the line's end. It then passes the line's
          // start and reaches the arc's Start.
          oPath.StartPoint = oLine.EndPoint.Clone();                                                //Establecemos el punto inicial de la poligonal cerrada

          ListIxtadorPoints.Add(oLine.EndPoint.Clone());                                                //Añadimos el punto final de la polilínea a la lista
          ListIxtadorPoints.Add(oLine.StartPoint.Clone());                                              //Añadimos el punto inicial de la polilínea a la lista
          ListIxtadorPoints.Add(Start.Clone());

          PolylineSubpath Poly = ListIxtadorPoints.GetPolyline();                                          //La lista de puntos pasa a ser una subpoligonal
          Subregions.Add(Poly);                                                               //Lo añadimos como primera subregión de la poligonal

          EllipticalArcSubpath Ellipse = EllipticalArcSubpath.GetEllipticalArc((IxtadorEllipticalArc)oEllipse.GetReversedSubpath());        //Creamos una subpoligonal con la elíptica invertida
          Subregions.Add(Ellipse);                                                            //La añadimos como segunda subregión de la poligonal

          oPath.AddSubpaths(Subregions);                                                      //Establecemos las subregiones de la poligonal
        }
        else if (ClosingOption.HORIZONTAL == eClosingOption)
        {
          oPath = (IxtadorPath)IxtadorShape.CreateShape(IxtadorShapeType.PATH);

          oPath.StartPoint = oLine.EndPoint.Clone();                                                //Establecemos el punto inicial de la poligonal cerrada

          ListIxtadorPoints.Add(oLine.EndPoint.Clone());                                                //Añadimos el punto final de la polilínea a la lista
          // HORIZONTAL links only the line's end point to the arc's Start.
          ListIxtadorPoints.Add(Start.Clone());

          PolylineSubpath Poly = ListIxtadorPoints.GetPolyline();                                          //La lista de puntos pasa a ser una subpoligonal
          Subregions.Add(Poly);                                                               //Lo añadimos como primera subregión de la poligonal

          EllipticalArcSubpath Ellipse = EllipticalArcSubpath.GetEllipticalArc((IxtadorEllipticalArc)oEllipse.GetReversedSubpath());        //Creamos una subpoligonal con la elíptica invertida
          Subregions.Add(Ellipse);                                                            //La añadimos como segunda subregión de la poligonal

          oPath.AddSubpaths(Subregions);
        }
      }
      return oPath;
    }
    #endregion

    #region FUNCIÓN LLAMANTE PARA "JUNTAR" UNA POLIGONAL Y RESTO DE ENTIDADES
    /// <summary>
    /// Dispatches on the type of the other shape when the first shape is a path. For line,
    /// polyline, arc and Bézier, the other shape becomes the first argument, so the side is
    /// inverted to keep the same geometric side. Path-to-path keeps the argument order and so
    /// passes the side unchanged. Any other type returns null.
    /// </summary>
    private static IxtadorShape GenerateGap(IxtadorPath oClosure, IxtadorShape oShape, ClosureKind eCurveSide, float fZ, ClosingOption eClosingOption, GapCloserElevationInfo oInfo)
    {
      IxtadorShapeType Type = oShape.Type;
      switch (Type)
      {
        case IxtadorShapeType.LINE:
          return GenerateGap((IxtadorLine)oShape, oClosure, GetInverseCurveSide(eCurveSide), fZ, eClosingOption, oInfo);
        case IxtadorShapeType.POLYLINE:
          return GenerateGap((IxtadorPolyline)oShape, oClosure, GetInverseCurveSide(eCurveSide), fZ, eClosingOption, oInfo);
        case IxtadorShapeType.ELLIPTICAL_ARC:
          return GenerateGap((IxtadorEllipticalArc)oShape, oClosure, GetInverseCurveSide(eCurveSide), fZ, eClosingOption, oInfo);
        case IxtadorShapeType.BEZIER_PATH:
          // The Bézier overload takes no fZ, so the elevation value is not forwarded in this case.
          return GenerateGap((IxtadorBezierPath)oShape, oClosure, GetInverseCurveSide(eCurveSide), eClosingOption, oInfo);
        case IxtadorShapeType.PATH:
          return GeneratePathGap(oClosure, (IxtadorPath)oShape, eCurveSide, fZ, eClosingOption, oInfo);
      }

      return null;
    }
    #endregion

    #region FUNCIÓN PRIVADA DE CIERRE DEL ESPACIO ENTRE DOS POLIGONALES
    /// <summary>
    /// Joins two paths by opening or reversing them and handing the pair to Generate. Both paths
    /// must have at least one subpath; otherwise the result is null.
    /// </summary>
    private static IxtadorShape GeneratePathGap(IxtadorPath oClosure, IxtadorPath oShape, ClosureKind eCurveSide, float fZ, ClosingOption eClosingOption, GapCloserElevationInfo oInfo)
    {
      IxtadorPath oPath = null;
      IList<Subpath> ClosureSubpaths = oClosure.Subpaths;                                     //Obtenemos las subregiones de la poligonal del cierre
      IList<Subpath> ShapeSubpaths = oShape.Subpaths;

      if (ClosureSubpaths.Count > 0)
      {
        if (ShapeSubpaths.Count > 0)
        {
          IxtadorPath oPathOpenPrincipal; ;
          IxtadorPath oPathOpenGap;
          if (ClosureKind.LEFT == eCurveSide)
          {
            // As in the arc routine, LINE_X_0 first tries the elevation-aware gap and falls back
            // when it returns null.
            if (ClosingOption.LINE_X_0 == eClosingOption)
            {
              oPath = GenerateGap(oClosure, oShape, fZ, oInfo, ConnectionSide.LEFT);
            }

            // Unlike the arc routine, HORIZONTAL goes through the same Generate call here.
            // Generate receives the closing option and applies it.
            if (ClosingOption.LINE == eClosingOption || ClosingOption.HORIZONTAL == eClosingOption || (null == oPath && ClosingOption.LINE_X_0 == eClosingOption))
            {
              // For LEFT, the closure path is opened rather than reversed, and the shape path is
              // reversed. The closure is passed first.
              oPathOpenGap = GetOpen(oClosure);                                                  //abrimos la poligonal del cierre
              oPathOpenPrincipal = (IxtadorPath)oShape.GetReversedSubpath();                         //damos la vuelta a la primitiva
              oPath = GapCloser.Generate(oPathOpenGap, oPathOpenPrincipal, eClosingOption);          //Generamos la poligonal cerrada
            }
          }
          else if (ClosureKind.RIGHT == eCurveSide)
          {
            if (ClosingOption.LINE_X_0 == eClosingOption)
            {
              oPath = GenerateGap(oClosure, oShape, fZ, oInfo, ConnectionSide.RIGHT);
            }

            if (ClosingOption.LINE == eClosingOption || ClosingOption.HORIZONTAL == eClosingOption || (null == oPath && ClosingOption.LINE_X_0 == eClosingOption))
            {
              oPathOpenGap = (IxtadorPath)oClosure.GetReversedSubpath();                             //damos la vuelta a la poligonal del cierre
              oPathOpenPrincipal = (IxtadorPath)oShape.GetReversedSubpath();                         //damos la vuelta a la primitiva
              // For RIGHT, both paths are reversed and the argument order is swapped, with the
              // shape first. This is the only side that passes the shape ahead of the closure.
              oPath = GapCloser.Generate(oPathOpenPrincipal, oPathOpenGap, eClosingOption);         //Generamos la poligonal cerrada
            }
          }
          else if (ClosureKind.RIGHT_X_0 == eCurveSide)
          {
            if (ClosingOption.LINE_X_0 == eClosingOption)
            {
              // RIGHT_X_0 maps to ConnectionSide.LEFT_X_0, matching the mapping used for the elliptical arc.
              oPath = GenerateGap(oClosure, oShape, fZ, oInfo, ConnectionSide.LEFT_X_0);
            }

            if (ClosingOption.LINE == eClosingOption || ClosingOption.HORIZONTAL == eClosingOption || (null == oPath && ClosingOption.LINE_X_0 == eClosingOption))
            {
              // RIGHT_X_0 reverses both paths but keeps the closure first, which makes it differ
              // from RIGHT only in argument order.
              oPathOpenGap = (IxtadorPath)oClosure.GetReversedSubpath();                             //damos la vuelta a la poligonal del cierre
              oPathOpenPrincipal = (IxtadorPath)oShape.GetReversedSubpath();                         //damos la vuelta a la primitiva
              oPath = GapCloser.Generate(oPathOpenGap, oPathOpenPrincipal, eClosingOption);      //Generamos la poligonal cerrada
            }
          }
          else if (ClosureKind.RANDOM == eCurveSide)
          {
            if (ClosingOption.LINE_X_0 == eClosingOption)
            {
              oPath = GenerateGap(oClosure, oShape, fZ, oInfo, ConnectionSide.RIGHT_X_0);
            }

            if (ClosingOption.LINE == eClosingOption || ClosingOption.HORIZONTAL == eClosingOption || (null == oPath && ClosingOption.LINE_X_0 == eClosingOption))
            {
              oPathOpenGap = (IxtadorPath)oClosure.GetReversedSubpath();                             //damos la vuelta a la poligonal del cierre
              // For RANDOM, the shape path is opened instead of reversed, while the closure path
              // is reversed.
              oPathOpenPrincipal = GetOpen(oShape);                                              //abrimos la primitiva
              oPath = GapCloser.Generate(oPathOpenGap, oPathOpenPrincipal, eClosingOption);           //Generamos la poligonal cerrada
            }
          }
        }
      }

      return oPath;
    }
    #endregion

    #region FUNCIÓN LLAMANTE PARA "JUNTAR" UNA CURVA DE BEZIER Y RESTO DE ENTIDADES
    /// <summary>
    /// Dispatches on the other shape's type when the first shape is a Bézier path. No elevation
    /// value is taken. For line, polyline and arc, the argument order is swapped and the side
    /// inverted. For path and Bézier, the Bézier stays first and the side is unchanged. Any other
    /// type returns null.
    /// </summary>
    private static IxtadorShape GenerateGap(IxtadorBezierPath oBezier, IxtadorShape oShape, ClosureKind eCurveSide, ClosingOption eClosingOption, GapCloserElevationInfo oInfo)
    {
      IxtadorShapeType Type = oShape.Type;
      switch (Type)
      {
        case IxtadorShapeType.LINE:
          // A line goes straight to the Bézier closure routine, with the line as the first
          // argument and the side inverted.
          return GapCloser.Generate_Polyline_Bezier_Closure((IxtadorLine)oShape, oBezier, GetInverseCurveSide(eCurveSide), eClosingOption, oInfo);
        case IxtadorShapeType.POLYLINE:
          return GenerateGap((IxtadorPolyline)oShape, oBezier, GetInverseCurveSide(eCurveSide), eClosingOption, oInfo);
        case IxtadorShapeType.ELLIPTICAL_ARC:
          return GenerateGap((IxtadorEllipticalArc)oShape, oBezier, GetInverseCurveSide(eCurveSide), eClosingOption, oInfo);
        case IxtadorShapeType.PATH:
          return GenerateGap(oBezier, (IxtadorPath)oShape, eCurveSide, eClosingOption, oInfo);
        case IxtadorShapeType.BEZIER_PATH:
          return GenerateGap(oBezier, (IxtadorBezierPath)oShape, eCurveSide, eClosingOption, oInfo);
      }

      return null;

    }
    #endregion
  }
}
