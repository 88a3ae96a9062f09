/*
 * Joins two shapes across a gap and keeps the per-join bookkeeping in a QC item. JoinTwoShapes
 * handles null inputs and then dispatches on the first shape's type. JoinPolylineWithShape
 * dispatches again on the second shape's type, and JoinPolylineWithPolyline builds the merged
 * polyline. Within the item, the LMD record holds two sides (BLD for the first shape, ALD for the
 * second), each with FLD and ELD end slots. KMD holds a joint record and ILD holds settings.
 * Callers keep two ref bool flags that UpdateResultedData raises and AddResultedData clears after
 * appending a result.
 */
namespace A
{
    using WelveVex.ScanDevice.Base;
    using Ixtador.Framework.Algorithms;
    using Ixtador.Framework.Shapes;
    using System;
    using System.Collections.Generic;

    internal sealed partial class ShapeGapCloser
   {
      /// <summary>
      /// The private constructor stops code outside the class from creating instances, so every
      /// helper shown is called statically.
      /// </summary>
      private ShapeGapCloser()
      {
      }

      /// <summary>
      /// Copies six values from source onto target, each read through a getter chain on source and
      /// written through the matching chain on target: two under QLD and four under ILD. Only the
      /// LLD value goes through RX.A before it is written; the other five are passed as read.
      /// </summary>
      private static void UpdateCurrentShapeElevationAndLaserInfo(QC target, QC source)
      {
         try
         {
            RLD.A(QLD.A(target), SLD.A(QLD.A(source)));
            OLD.A(QLD.A(target), PLD.A(QLD.A(source)));
            MLD.A(ILD.A(target), NLD.A(ILD.A(source)));
            LKD.B(ILD.A(target), RX.A(LLD.A(ILD.A(source))));
            JLD.A(ILD.A(target), KLD.A(ILD.A(source)));
            GLD.A(ILD.A(target), HLD.A(ILD.A(source)));
         }
         catch (Exception ex)
         {
            // Every method here passes the exception and its arguments and locals to a QJ
            // overload, then uses a bare throw, which rethrows the same exception with its
            // original stack trace.
            QJ.D(ex, target, source);
            throw;
         }
      }

      /// <summary>
      /// Clears the same four parts of item that UpdateResultedData reads from its current item:
      /// AMD, YLD, QLD then WLD, and ILD then ULD.
      /// </summary>
      private static void ResetCurrentConflictDataInfo(QC item)
      {
         try
         {
            ZLD.A(AMD.A(item));
            XLD.A(YLD.A(item));
            VLD.A(WLD.A(QLD.A(item)));
            TLD.A(ULD.A(ILD.A(item)));
         }
         catch (Exception ex)
         {
            QJ.A(ex, item);
            throw;
         }
      }

      /// <summary>
      /// Wraps shape in a new SC, stamps both flags on it, appends it through BMD.A and then clears
      /// the flags. Because the flags are ref, the caller's variables are false after a successful
      /// call, so each result carries only the flags raised since the previous append.
      /// </summary>
      private static void AddResultedData(IxtadorShape shape, ref bool firstFlag, ref bool secondFlag, IList<SC> results)
      {
         SC value = default(SC);
         try
         {
            SC created = new SC(shape);
            DMD.A(created, firstFlag);
            CMD.A(created, secondFlag);
            // value is assigned only after both flags are stamped, so a failure in DMD.A or CMD.A
            // reports value as default.
            value = created;
            BMD.A(results, value);
            ShapeGapCloser.ResetResultedData(ref firstFlag, ref secondFlag);
         }
         catch (Exception ex)
         {
            QJ.C(ex, shape, firstFlag, secondFlag, results, value);
            throw;
         }
      }

      /// <summary>
      /// Raises the flags from current and seeds merged. If current's WLD count is 5 and merged's
      /// is 0, firstFlag becomes true and merged receives DAD.A(5, 2). A later current with 7 sets
      /// the flag again but leaves merged alone because it is no longer zero, so the first positive
      /// contributor wins. The ULD pair works the same way with doubles and HMD.A. The flags are
      /// only ever set to true here and never cleared.
      /// </summary>
      private static void UpdateResultedData(QC current, ref bool firstFlag, ref bool secondFlag, QC merged)
      {
         try
         {
            if (CAD.A(WLD.A(QLD.A(current))) > 0L)
            {
               firstFlag = true;
               if (CAD.A(WLD.A(QLD.A(merged))) == 0L)
               {
                  IMD.A(WLD.A(QLD.A(merged)), DAD.A(WLD.A(QLD.A(current)), 2L));
               }
            }

            if (FMD.A(ULD.A(ILD.A(current))) > 0.0)
            {
               secondFlag = true;
               if (FMD.A(ULD.A(ILD.A(merged))) == 0.0)
               {
                  GMD.A(ULD.A(ILD.A(merged)), HMD.A(ULD.A(ILD.A(current)), 2));
               }
            }

            // YLD and AMD data are carried from current into merged only when one of the two
            // values tested above is positive. A current whose values are both zero or negative
            // contributes nothing.
            if (CAD.A(WLD.A(QLD.A(current))) > 0L || FMD.A(ULD.A(ILD.A(current))) > 0.0)
            {
               EMD.A(YLD.A(merged), YLD.A(current));
               RFD.A(AMD.A(merged), AMD.A(current));
            }
         }
         catch (Exception ex)
         {
            QJ.E(ex, current, firstFlag, secondFlag, merged);
            throw;
         }
      }


      /// <summary>
      /// Called after a result is appended and when the joining info is reset, so the next result
      /// starts with both flags false.
      /// </summary>
      private static void ResetResultedData(ref bool firstFlag, ref bool secondFlag)
      {
         try
         {
            firstFlag = false;
            secondFlag = false;
         }
         catch (Exception ex)
         {
            QJ.D(ex, firstFlag, secondFlag);
            throw;
         }
      }

      /// <summary>
      /// Passes false to JMD.A on the KMD joint record. The two UpdateCurrentJoiningInfo methods
      /// test that record through RMD.A before reusing it, so after this call they fall back to
      /// fresh laser parameters.
      /// </summary>
      private static void ResetResultJoiningInfo(QC item, ref bool firstFlag, ref bool secondFlag)
      {
         try
         {
            JMD.A(KMD.A(item), false);
            ShapeGapCloser.ResetResultedData(ref firstFlag, ref secondFlag);
         }
         catch (Exception ex)
         {
            QJ.B(ex, item, firstFlag, secondFlag);
            throw;
         }
      }

      /// <summary>
      /// Copies the two joint ends into KMD according to the join type and reads laser parameters
      /// from the other end of each side. An unlisted join type leaves KMD untouched and both
      /// parameters null, and SetShapeLaserParameters still runs with a null selection.
      /// </summary>
      private static void UpdateConflictedLaserInfo(IxtadorShape shape, QC item, ShapesClosestType joinType, bool enabled)
      {
         LaserParameters firstParameters = default(LaserParameters);
         LaserParameters secondParameters = default(LaserParameters);
         OC settings = default(OC);
         bool equal = default(bool);
         LaserParameters selected = default(LaserParameters);
         try
         {
            if (shape != null)
            {
               switch (joinType)
               {
                  // For A, both ends copied into KMD are ELD slots, so both parameter reads use
                  // the FLD slots. D is the mirror image and reads both ELD slots, while B and C
                  // mix one of each.
                  case ShapesClosestType.A:
                     JMD.A(KMD.A(item), true);
                     FLD.A(KMD.A(item)).A(ELD.A(BLD.A(LMD.A(item))));
                     ELD.A(KMD.A(item)).A(ELD.A(ALD.A(LMD.A(item))));
                     firstParameters = VKD.A(FLD.A(BLD.A(LMD.A(item))));
                     secondParameters = VKD.A(FLD.A(ALD.A(LMD.A(item))));
                     break;
                  case ShapesClosestType.B:
                     JMD.A(KMD.A(item), true);
                     FLD.A(KMD.A(item)).A(ELD.A(BLD.A(LMD.A(item))));
                     ELD.A(KMD.A(item)).A(FLD.A(ALD.A(LMD.A(item))));
                     firstParameters = VKD.A(FLD.A(BLD.A(LMD.A(item))));
                     secondParameters = VKD.A(ELD.A(ALD.A(LMD.A(item))));
                     break;
                  case ShapesClosestType.C:
                     JMD.A(KMD.A(item), true);
                     FLD.A(KMD.A(item)).A(FLD.A(BLD.A(LMD.A(item))));
                     ELD.A(KMD.A(item)).A(ELD.A(ALD.A(LMD.A(item))));
                     firstParameters = VKD.A(ELD.A(BLD.A(LMD.A(item))));
                     secondParameters = VKD.A(FLD.A(ALD.A(LMD.A(item))));
                     break;
                  case ShapesClosestType.D:
                     JMD.A(KMD.A(item), true);
                     FLD.A(KMD.A(item)).A(FLD.A(BLD.A(LMD.A(item))));
                     ELD.A(KMD.A(item)).A(FLD.A(ALD.A(LMD.A(item))));
                     firstParameters = VKD.A(ELD.A(BLD.A(LMD.A(item))));
                     secondParameters = VKD.A(ELD.A(ALD.A(LMD.A(item))));
                     break;
               }

               settings = ILD.A(item);
               equal = false;
               // Equality is tested only when both sides have parameters. If either is null, equal
               // stays false.
               if (firstParameters != null && secondParameters != null)
               {
                  equal = G.eis(firstParameters, secondParameters);
               }

               // The first side's parameters are always the ones applied; the second side only
               // feeds the equality test. When the two differ and the settings' ULD value is still
               // zero, that value is filled from RX.A(selected). When they are equal, the settings
               // are left unchanged.
               selected = firstParameters;
               if (!equal && selected != null)
               {
                  if (FMD.A(ULD.A(settings)) == 0.0)
                  {
                     GMD.A(ULD.A(settings), RX.A(selected));
                  }
               }

               ShapeGapCloser.SetShapeLaserParameters(shape, selected, enabled);
            }
         }
         catch (Exception ex)
         {
            QJ.E(ex, shape, item, joinType, enabled, firstParameters, secondParameters, settings, equal, selected);
            throw;
         }
      }

      /// <summary>
      /// Returns null when both shapes are null, and MMD.A of the other shape when only one is
      /// null. Otherwise it dispatches on the first shape's type, and an unlisted type returns
      /// null. joinType is passed by ref only on the polyline branch, where it may be rewritten
      /// before the caller sees it. The BezierPath overload takes no distance.
      /// </summary>
      private static IxtadorShape JoinTwoShapes(IxtadorShape first, IxtadorShape second, bool flag, ref ShapesClosestType joinType, float distance, ClosingOption closingOption, QC item)
      {
         IxtadorShape result = default(IxtadorShape);
         IxtadorShapeType shapeType = default(IxtadorShapeType);
         try
         {
            if (first == null && second == null)
            {
               return null;
            }
            else if (first == null)
            {
               return MMD.A(second);
            }
            else if (second == null)
            {
               return MMD.A(first);
            }

            result = null;
            shapeType = XAB.A(first);
            switch (shapeType)
            {
               case IxtadorShapeType.Line:
                  result = ShapeGapCloser.JoinLineWithShape((IxtadorLine)first, second, joinType, distance, closingOption, item);
                  break;
               case IxtadorShapeType.Polyline:
                  result = ShapeGapCloser.JoinPolylineWithShape((IxtadorPolyline)first, second, ref joinType, distance, closingOption, item);
                  break;
               case IxtadorShapeType.EllipticalArc:
                  result = ShapeGapCloser.JoinEllipticalArcWithShape((IxtadorEllipticalArc)first, second, joinType, distance, closingOption, item);
                  break;
               case IxtadorShapeType.BezierPath:
                  result = ShapeGapCloser.JoinBezierpathWithShape((IxtadorBezierPath)first, second, joinType, closingOption, item);
                  break;
               case IxtadorShapeType.Path:
                  result = ShapeGapCloser.JoinPathWithShape((IxtadorPath)first, second, joinType, distance, closingOption, item);
                  break;
            }

            return result;
         }
         catch (Exception ex)
         {
            QJ.E(ex, first, second, flag, joinType, distance, closingOption, item, result, shapeType);
            throw;
         }
      }

      /// <summary>
      /// Returns true when the first or any later shape passes the IsShapeSpecificLaserExist test, or when two shapes
      /// resolve to different composite indices. Zero or one shape gives false, as does a first
      /// shape with no composite index.
      /// </summary>
      private static bool IsNeedToConsiderLaserProperties(IList<IxtadorShape> shapes, OC settings)
      {
         bool result = default(bool);
         IxtadorShape first = default(IxtadorShape);
         ShapeCompositeIndexSearcher value = default(ShapeCompositeIndexSearcher);
         CompositeIndex compositeIndex = default(CompositeIndex);
         int firstIndex = default(int);
         IEnumerator<IxtadorShape> enumerator = default(IEnumerator<IxtadorShape>);
         int currentIndex = default(int);
         try
         {
            result = false;
            if (shapes.Count > 1)
            {
               first = shapes[0];
               if (!ShapeGapCloser.IsShapeSpecificLaserExist(first))
               {
                  // The searcher is built once from settings and reused for every shape in the
                  // loop.
                  value = PMD.A(QMD.A(HLD.A(settings)));
                  compositeIndex = OMD.A(value, first);
                  if (compositeIndex != null)
                  {
                     firstIndex = NMD.A(compositeIndex);
                     enumerator = YX.A(shapes);
                     try
                     {
                        // Example: composite indices 3, 3, 5 give true at the third shape, and 3,
                        // none, 3 give false. A shape passing IsShapeSpecificLaserExist ends the
                        // loop with true whatever its index.
                        while (enumerator.MoveNext())
                        {
                           IxtadorShape current = enumerator.Current;
                           if (!ShapeGapCloser.IsShapeSpecificLaserExist(current))
                           {
                              CompositeIndex currentComposite = OMD.A(value, current);
                              if (currentComposite == null)
                              {
                                 // A later shape with no composite index is skipped, not counted
                                 // as different.
                                 continue;
                              }

                              currentIndex = NMD.A(currentComposite);
                              if (firstIndex != currentIndex)
                              {
                                 result = true;
                                 break;
                              }
                           }
                           else
                           {
                              result = true;
                              break;
                           }
                        }
                     }
                     finally
                     {
                        // Disposing the enumerator in finally matches what foreach would do, so it
                        // is released on break and on exceptions alike.
                        if (enumerator != null)
                        {
                           enumerator.Dispose();
                        }
                     }
                  }
               }
               else
               {
                  result = true;
               }
            }

            return result;
         }
         catch (Exception ex)
         {
            QJ.E(ex, shapes, settings, result, first, value, compositeIndex, firstIndex, enumerator, currentIndex);
            throw;
         }
      }

      /// <summary>
      /// Returns true only when KX.A(shape) is non-null and MX.A on it with global::A.E.bs returns
      /// true. Any other combination returns false.
      /// </summary>
      private static bool IsShapeSpecificLaserExist(IxtadorShape shape)
      {
         try
         {
            if (KX.A(shape) != null)
            {
               if (MX.A(KX.A(shape), global::A.E.bs))
               {
                  return true;
               }
            }

            return false;
         }
         catch (Exception ex)
         {
            QJ.A(ex, shape);
            throw;
         }
      }

      /// <summary>
      /// When flag is false and RMD.A reports the KMD joint record as set, the first side (BLD) is
      /// taken from that record instead of being recomputed. Otherwise both of its end slots get
      /// first's parameters passed through RX.A. The second side (ALD) always gets both end slots
      /// from second's parameters, whatever the branch.
      /// </summary>
      private static void UpdateCurrentJoiningInfo(IxtadorShape first, IxtadorShape second, bool flag, QC item)
      {
         LaserParameters secondParameters = default(LaserParameters);
         LaserParameters firstParameters = default(LaserParameters);
         try
         {
            if (!flag && RMD.A(KMD.A(item)))
            {
               BLD.A(LMD.A(item)).A(KMD.A(item));
            }
            else
            {
               firstParameters = RX.A(ShapeGapCloser.GetLaserParameters(first, ILD.A(item)));
               UKD.B(FLD.A(BLD.A(LMD.A(item))), firstParameters);
               UKD.B(ELD.A(BLD.A(LMD.A(item))), firstParameters);
            }

            secondParameters = RX.A(ShapeGapCloser.GetLaserParameters(second, ILD.A(item)));
            UKD.B(FLD.A(ALD.A(LMD.A(item))), secondParameters);
            UKD.B(ELD.A(ALD.A(LMD.A(item))), secondParameters);
         }
         catch (Exception ex)
         {
            QJ.F(ex, first, second, flag, item, secondParameters, firstParameters);
            throw;
         }
      }


      /// <summary>
      /// The self-join variant of UpdateCurrentJoiningInfo, where one shape is both sides. With
      /// closing option A, a set joint record is copied into both sides when flag is false.
      /// Otherwise all four end slots get the shape's parameters. Any other closing option sets all
      /// four slots to null, so no laser parameters are carried for that join.
      /// </summary>
      private static void UpdateCurrentJoiningInfoForSelfJoin(IxtadorShape shape, bool flag, ClosingOption closingOption, QC item)
      {
         LaserParameters laserParameters = default(LaserParameters);
         try
         {
            if (closingOption == ClosingOption.A)
            {
               if (!flag && RMD.A(KMD.A(item)))
               {
                  BLD.A(LMD.A(item)).A(KMD.A(item));
                  ALD.A(LMD.A(item)).A(KMD.A(item));
               }
               else
               {
                  laserParameters = RX.A(ShapeGapCloser.GetLaserParameters(shape, ILD.A(item)));
                  UKD.B(FLD.A(BLD.A(LMD.A(item))), laserParameters);
                  UKD.B(ELD.A(BLD.A(LMD.A(item))), laserParameters);
                  UKD.B(FLD.A(ALD.A(LMD.A(item))), laserParameters);
                  UKD.B(ELD.A(ALD.A(LMD.A(item))), laserParameters);
               }
            }
            else
            {
               UKD.B(FLD.A(BLD.A(LMD.A(item))), null);
               UKD.B(ELD.A(BLD.A(LMD.A(item))), null);
               UKD.B(FLD.A(ALD.A(LMD.A(item))), null);
               UKD.B(ELD.A(ALD.A(LMD.A(item))), null);
            }
         }
         catch (Exception ex)
         {
            QJ.C(ex, shape, flag, closingOption, item, laserParameters);
            throw;
         }
      }

      /// <summary>
      /// Swaps the two sides through a temporary VC. The first side goes into the temporary, the
      /// second into the first, then the temporary into the second. Doing the steps in another
      /// order would leave both sides holding the same data.
      /// </summary>
      private static void ReverseCurrentJoiningInfo(QC item)
      {
         VC value = default(VC);
         try
         {
            value = new VC();
            value.A(BLD.A(LMD.A(item)));
            BLD.A(LMD.A(item)).A(ALD.A(LMD.A(item)));
            ALD.A(LMD.A(item)).A(value);
         }
         catch (Exception ex)
         {
            QJ.D(ex, item, value);
            throw;
         }
      }

      /// <summary>
      /// Dispatches on the other shape's type, and an unlisted type returns null. Only the line
      /// case changes order, so only that case touches item's sides and joinType before joining.
      /// </summary>
      private static IxtadorShape JoinPolylineWithShape(IxtadorPolyline polyline, IxtadorShape other, ref ShapesClosestType joinType, float distance, ClosingOption closingOption, QC item)
      {
         IxtadorShapeType ixtadorShapeType = default(IxtadorShapeType);
         try
         {
            ixtadorShapeType = XAB.A(other);
            switch (ixtadorShapeType)
            {
               case IxtadorShapeType.Line:
                  ShapeGapCloser.ReverseCurrentJoiningInfo(item);
                  // The line overload receives the line first and the polyline second. The end
                  // slots are swapped and joinType is remapped by ShapeGapCloser.E to match that reversed
                  // order. joinType is ref, so the caller sees the remapped value.
                  joinType = ShapeGapCloser.E(joinType);
                  return ShapeGapCloser.JoinLineWithPolyline((IxtadorLine)other, polyline, joinType, distance, closingOption, item);
               case IxtadorShapeType.Polyline:
                  return ShapeGapCloser.JoinPolylineWithPolyline(polyline, (IxtadorPolyline)other, joinType, distance, closingOption, item);
               case IxtadorShapeType.EllipticalArc:
                  return ShapeGapCloser.JoinPolylineWithEllipticalArc(polyline, (IxtadorEllipticalArc)other, joinType, distance, closingOption, item);
               case IxtadorShapeType.BezierPath:
                  return ShapeGapCloser.JoinPolylineWithBezierPath(polyline, (IxtadorBezierPath)other, joinType, closingOption, item);
               case IxtadorShapeType.Path:
                  return ShapeGapCloser.JoinPolylineWithPath(polyline, (IxtadorPath)other, joinType, distance, closingOption, item);
               default:
                  return null;
            }
         }
         catch (Exception ex)
         {
            QJ.D(ex, polyline, other, joinType, distance, closingOption, item, ixtadorShapeType);
            throw;
         }
      }

      /// <summary>
      /// Returns null unless both polylines have more than two points and HZ.A is false for both.
      /// An unlisted joinType also returns null.
      /// </summary>
      private static IxtadorShape JoinPolylineWithPolyline(IxtadorPolyline first, IxtadorPolyline second, ShapesClosestType joinType, float distance, ClosingOption closingOption, QC item)
      {
         IxtadorPoint firstEnd = default(IxtadorPoint);
         IxtadorPoint secondStart = default(IxtadorPoint);
         IxtadorPoint secondEnd = default(IxtadorPoint);
         float startToStart = default(float);
         float startToEnd = default(float);
         float endToStart = default(float);
         float endToEnd = default(float);
         IxtadorPolyline ixtadorPolyline = default(IxtadorPolyline);
         List<IxtadorPoint> list = default(List<IxtadorPoint>);
         List<IxtadorPoint> list2 = default(List<IxtadorPoint>);
         try
         {
            if (IX.A(LW.A(first)) > 2 && IX.A(LW.A(second)) > 2)
            {
               if (!HZ.A(first))
               {
                  if (!HZ.A(second))
                  {
                     IxtadorPoint firstStart = KW.A(LW.A(first), 0);
                     firstEnd = KW.A(LW.A(first), IX.A(LW.A(first)) - 1);
                     secondStart = KW.A(LW.A(second), 0);
                     secondEnd = KW.A(LW.A(second), IX.A(LW.A(second)) - 1);
                     // All four end-to-end distances are computed, but each join type checks only
                     // its own pair against exactly 0f: A uses startToStart, B startToEnd, C
                     // endToStart and D endToEnd. A tiny nonzero gap therefore keeps both points.
                     startToStart = ACB.A(firstStart, secondStart);
                     startToEnd = ACB.A(firstStart, secondEnd);
                     endToStart = ACB.A(firstEnd, secondStart);
                     endToEnd = ACB.A(firstEnd, secondEnd);
                     ixtadorPolyline = null;
                     if (joinType == ShapesClosestType.A)
                     {
                        // Option A keeps whatever FindPolylineShapeOfPolylinePolylineExtendTrimOption builds, null included. Options B and D
                        // concatenate and drop the joint point only when the ends touch exactly.
                        // Option C always drops it. Any other option returns null.
                        if (closingOption == ClosingOption.A)
                        {
                           ixtadorPolyline = ShapeGapCloser.FindPolylineShapeOfPolylinePolylineExtendTrimOption(first, second, distance, item, GapClosingTypeOfLineArc.A);
                        }

                        // With option D the concatenation runs only as a fallback, when the
                        // extend-and-trim search above returned null.
                        if (closingOption == ClosingOption.B || (ixtadorPolyline == null && closingOption == ClosingOption.D))
                        {
                           ixtadorPolyline = (IxtadorPolyline)SW.A(IxtadorShapeType.Polyline);
                           RFD.A(LW.A(ixtadorPolyline), TMD.A(LW.A(first)));
                           VMD.A(LW.A(ixtadorPolyline));
                           if (startToStart == 0f)
                           {
                              // Example for A: if the two starts coincide, the last point of the
                              // processed first list is removed before second's points are
                              // appended, so the shared point appears once. Option C below removes
                              // it without checking the distance.
                              UMD.A(LW.A(ixtadorPolyline), IX.A(LW.A(ixtadorPolyline)) - 1);
                           }

                           RFD.A(LW.A(ixtadorPolyline), TMD.A(LW.A(second)));
                        }
                        else if (closingOption == ClosingOption.C)
                        {
                           ixtadorPolyline = (IxtadorPolyline)SW.A(IxtadorShapeType.Polyline);
                           RFD.A(LW.A(ixtadorPolyline), TMD.A(LW.A(first)));
                           VMD.A(LW.A(ixtadorPolyline));
                           UMD.A(LW.A(ixtadorPolyline), IX.A(LW.A(ixtadorPolyline)) - 1);
                           RFD.A(LW.A(ixtadorPolyline), TMD.A(LW.A(second)));
                        }
                     }
                     else if (joinType == ShapesClosestType.B)
                     {
                        if (closingOption == ClosingOption.A)
                        {
                           ixtadorPolyline = ShapeGapCloser.FindPolylineShapeOfPolylinePolylineExtendTrimOption(first, second, distance, item, GapClosingTypeOfLineArc.B);
                        }

                        if (closingOption == ClosingOption.B || (ixtadorPolyline == null && closingOption == ClosingOption.D))
                        {
                           ixtadorPolyline = (IxtadorPolyline)SW.A(IxtadorShapeType.Polyline);
                           RFD.A(LW.A(ixtadorPolyline), TMD.A(LW.A(first)));
                           VMD.A(LW.A(ixtadorPolyline));
                           if (startToEnd == 0f)
                           {
                              UMD.A(LW.A(ixtadorPolyline), IX.A(LW.A(ixtadorPolyline)) - 1);
                           }

                           // For B, second's points are copied into a separate list and VMD.A is
                           // applied to that copy before it is appended, so second's own point
                           // list is not passed to VMD.A.
                           list = TMD.A(LW.A(second));
                           VMD.A(list);
                           RFD.A(LW.A(ixtadorPolyline), list);
                        }
                        else if (closingOption == ClosingOption.C)
                        {
                           ixtadorPolyline = (IxtadorPolyline)SW.A(IxtadorShapeType.Polyline);
                           RFD.A(LW.A(ixtadorPolyline), TMD.A(LW.A(first)));
                           VMD.A(LW.A(ixtadorPolyline));
                           UMD.A(LW.A(ixtadorPolyline), IX.A(LW.A(ixtadorPolyline)) - 1);
                           list2 = TMD.A(LW.A(second));
                           VMD.A(list2);
                           RFD.A(LW.A(ixtadorPolyline), list2);
                        }
                     }
                     else if (joinType == ShapesClosestType.C)
                     {
                        if (closingOption == ClosingOption.A)
                        {
                           ixtadorPolyline = ShapeGapCloser.FindPolylineShapeOfPolylinePolylineExtendTrimOption(first, second, distance, item, GapClosingTypeOfLineArc.C);
                        }

                        if (closingOption == ClosingOption.B || (ixtadorPolyline == null && closingOption == ClosingOption.D))
                        {
                           // Unlike A, B and D, type C appends first's points without applying
                           // VMD.A.
                           ixtadorPolyline = (IxtadorPolyline)SW.A(IxtadorShapeType.Polyline);
                           RFD.A(LW.A(ixtadorPolyline), TMD.A(LW.A(first)));
                           if (endToStart == 0f)
                           {
                              UMD.A(LW.A(ixtadorPolyline), IX.A(LW.A(ixtadorPolyline)) - 1);
                           }

                           RFD.A(LW.A(ixtadorPolyline), TMD.A(LW.A(second)));
                        }
                        else if (closingOption == ClosingOption.C)
                        {
                           ixtadorPolyline = (IxtadorPolyline)SW.A(IxtadorShapeType.Polyline);
                           RFD.A(LW.A(ixtadorPolyline), TMD.A(LW.A(first)));
                           UMD.A(LW.A(ixtadorPolyline), IX.A(LW.A(ixtadorPolyline)) - 1);
                           RFD.A(LW.A(ixtadorPolyline), TMD.A(LW.A(second)));
                        }
                     }
                     else if (joinType == ShapesClosestType.D)
                     {
                        if (closingOption == ClosingOption.A)
                        {
                           ixtadorPolyline = ShapeGapCloser.FindPolylineShapeOfPolylinePolylineExtendTrimOption(first, second, distance, item, GapClosingTypeOfLineArc.D);
                        }

                        if (closingOption == ClosingOption.B || (ixtadorPolyline == null && closingOption == ClosingOption.D))
                        {
                           ixtadorPolyline = (IxtadorPolyline)SW.A(IxtadorShapeType.Polyline);
                           RFD.A(LW.A(ixtadorPolyline), TMD.A(LW.A(first)));
                           VMD.A(LW.A(ixtadorPolyline));
                           if (endToEnd == 0f)
                           {
                              // For D, the point removed is at index 0, and second's points are
                              // inserted at the front through SMD.A instead of being appended, so
                              // second's points come before first's.
                              UMD.A(LW.A(ixtadorPolyline), 0);
                           }

                           SMD.A(LW.A(ixtadorPolyline), 0, TMD.A(LW.A(second)));
                        }
                        else if (closingOption == ClosingOption.C)
                        {
                           ixtadorPolyline = (IxtadorPolyline)SW.A(IxtadorShapeType.Polyline);
                           RFD.A(LW.A(ixtadorPolyline), TMD.A(LW.A(first)));
                           VMD.A(LW.A(ixtadorPolyline));
                           UMD.A(LW.A(ixtadorPolyline), 0);
                           SMD.A(LW.A(ixtadorPolyline), 0, TMD.A(LW.A(second)));
                        }
                     }

                     return ixtadorPolyline;
                  }
               }
            }

            return null;
         }
         catch (Exception ex)
         {
            // The failure report includes the computed end points, distances and intermediate
            // lists, so it shows how far the join got before it failed.
            QJ.A(ex, new object[]
            {
               first, second, joinType, distance, closingOption, item, firstEnd, secondStart, secondEnd,
               startToStart, startToEnd, endToStart, endToEnd, ixtadorPolyline, list, list2
            });
            throw;
         }
      }
   }
}
