/*
 * Given two shapes that should meet at a corner, these routines pick the trimmed joining path that
 * changes the shapes least: a polyline and an elliptical arc, two elliptical arcs, or a line and
 * an existing path. The two searching methods walk a list of arc parameters, build one candidate
 * path per parameter that lands within tolerance of the chosen ends, and score it with
 * ChangedLengthOfShapes. A candidate is kept only if EllipticalArcModificationCanBeAccepted passes
 * and its score is strictly lower than the best so far. The line-and-path method picks the end
 * subpath of a path by corner and hands it to a line-polyline or line-arc helper, then splices the
 * result back in. Each method passes its arguments and locals to QJ on failure and rethrows.
 */
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;

namespace A
{
	internal sealed partial class ShapeGapCloser
	{
		/// <summary>
		/// Returns null unless the polyline has more points than the RI.A(23240) limit and at least
		/// one parameter yields an accepted candidate. The corner value chooses both which pair of
		/// polyline points builds the helper line and which of the four loop branches runs. If
		/// corner matches none of the branch constants, the loop still runs but builds no
		/// candidate.
		/// </summary>
		private static IxtadorPath FindPathShapeOfPolylineEllipticalArcExtendTrimOption(IxtadorPolyline polyline, IxtadorEllipticalArc arc, float tolerance, GapClosingTypeOfLineArc corner)
		{
			// Every local is declared and defaulted before the try because C# only lets the catch
			// block read variables declared outside the try, and the catch reports them all.
			List<IxtadorPoint> points = null;
			IxtadorPath bestPath = null;
			List<float> parameters = null;
			IxtadorLine line = null;
			float arcDistance = 0f;
			IxtadorPoint arcPoint = default(IxtadorPoint);
			IxtadorEllipticalArc trimmedArc = null;
			List<IxtadorPoint> candidatePoints = null;
			float bestScore = 0f;
			int index = 0;
			float parameter = 0f;
			IxtadorPoint intersection = default(IxtadorPoint);
			IxtadorPath path = null;
			IxtadorPolyline trimmedPolyline1 = null;
			PolylineSubpath polylineSubpath1 = null;
			EllipticalArcSubpath arcSubpath1 = null;
			float score1 = 0f;
			IxtadorPolyline trimmedPolyline2 = null;
			PolylineSubpath polylineSubpath2 = null;
			EllipticalArcSubpath arcSubpath2 = null;
			float score2 = 0f;
			IxtadorPolyline trimmedPolyline3 = null;
			PolylineSubpath polylineSubpath3 = null;
			EllipticalArcSubpath arcSubpath3 = null;
			float score3 = 0f;
			IxtadorPolyline trimmedPolyline4 = null;
			PolylineSubpath polylineSubpath4 = null;
			EllipticalArcSubpath arcSubpath4 = null;
			float score4 = 0f;
			try
			{
				points = LW.A(polyline);
				bestPath = null;
				// If the polyline has too few points, the method skips the whole search and
				// returns the null in bestPath.
				if (IX.A(points) > RI.A(23240))
				{
					parameters = NAD.A();
					// The helper line is built from two polyline points. Corner 0 and the
					// RI.A(23248) corner take fixed indices from the front of the list. The other
					// two corner values count back from IX.A(points), so they use the tail.
					line = (IxtadorLine)SW.A((IxtadorShapeType)RI.A(23244));
					if (corner == 0 || (int)corner == RI.A(23248))
					{
						PND.A(MZ.A(line), KW.A(points, RI.A(23252)));
						PND.A(KZ.A(line), KW.A(points, RI.A(23256)));
					} else if ((int)corner == RI.A(23260) || (int)corner == RI.A(23264))
					{
						PND.A(MZ.A(line), KW.A(points, IX.A(points) - RI.A(23268)));
						PND.A(KZ.A(line), KW.A(points, IX.A(points) - RI.A(23272)));
					}
					// parameters goes to ShapeGapCloser.A together with the arc and the helper
					// line, and the loop below reads each entry it holds afterward, so an empty
					// list means no candidates and a null result.
					ShapeGapCloser.A(arc, line, parameters);
					candidatePoints = HND.A();
					// Scores only win when strictly below bestScore, so a lower score means a
					// smaller change, and on a tie the earlier parameter is kept.
					bestScore = RI.eiu(23276);
					index = RI.A(23280);
					// index advances by RI.A(23376) each pass. The count is re-read from KAD.A on
					// every test.
					while (index < KAD.A(parameters))
					{
						parameter = JAD.A(parameters, index);
						intersection = ShapeGapCloser.GetPointOfEllipticalArc(arc, parameter);
						// candidatePoints is reassigned from TMD.A(points) at the top of each
						// pass, before any branch edits it, so each parameter's candidate starts
						// from the polyline's points.
						ZLD.A(candidatePoints);
						candidatePoints = TMD.A(points);
						// Corner 0 measures the intersection against the arc point at ZZ.A(arc)
						// and against the helper line's MZ.A end. Later branches change one or
						// both of those reference points.
						if (corner == 0)
						{
							arcPoint = ShapeGapCloser.GetPointOfEllipticalArc(arc, ZZ.A(arc));
							arcDistance = ACB.A(intersection, arcPoint);
							// Both distances must be strictly below tolerance. A distance equal to
							// tolerance rejects the candidate.
							if (ACB.A(intersection, MZ.A(line)) < tolerance && arcDistance < tolerance)
							{
								path = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(23284));
								// This branch applies UMD.A at a fixed index and then VMD.A before
								// adding the intersection. The KZ.A branches apply UMD.A at an
								// index counted back from the list length and skip VMD.A.
								UMD.A(candidatePoints, RI.A(23288));
								VMD.A(candidatePoints);
								QW.A(candidatePoints, WBB.A(intersection));
								// The path starts at the first candidate point. Then the polyline
								// subpath and the arc subpath are appended in that order, so the
								// path runs polyline first, arc second.
								DND.A(path, WBB.A(KW.A(candidatePoints, RI.A(23292))));
								trimmedPolyline1 = (IxtadorPolyline)SW.A((IxtadorShapeType)RI.A(23296));
								RFD.A(LW.A(trimmedPolyline1), candidatePoints);
								polylineSubpath1 = WND.A(trimmedPolyline1);
								WMD.A(XMD.A(path), polylineSubpath1);
								// The arc is cut at the intersection's own parameter, so the arc
								// piece and the polyline's new point share that location.
								trimmedArc = ShapeGapCloser.A(arc, parameter, RI.A(23300) != 0);
								arcSubpath1 = LND.A(trimmedArc);
								WMD.A(XMD.A(path), arcSubpath1);
								// The score compares each trimmed shape with its original, not
								// with the other candidates.
								score1 = ShapeGapCloser.ChangedLengthOfShapes(polyline, arc, trimmedPolyline1, trimmedArc);
								// The acceptance check only looks at the arc. The trimmed polyline
								// is judged by its score alone.
								if (ShapeGapCloser.EllipticalArcModificationCanBeAccepted(arc, trimmedArc) && score1 < bestScore)
								{
									bestScore = score1;
									// The stored best is the result of MMD.A(path), so the next
									// pass assigning a new path to path does not change bestPath.
									bestPath = (IxtadorPath)MMD.A(path);
								}
							}
						} else if ((int)corner == RI.A(23304))
						{
							arcPoint = ShapeGapCloser.GetPointOfEllipticalArc(arc, ZZ.A(arc));
							arcDistance = ACB.A(intersection, arcPoint);
							// The RI.A(23304) branch keeps the arc reference point at ZZ.A(arc)
							// but measures against the line's KZ.A end instead of MZ.A.
							if (ACB.A(intersection, KZ.A(line)) < tolerance && arcDistance < tolerance)
							{
								path = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(23308));
								// Here the UMD.A index is counted back from the list length, and
								// no VMD.A call follows, unlike the MZ.A branches.
								UMD.A(candidatePoints, IX.A(candidatePoints) - RI.A(23312));
								QW.A(candidatePoints, WBB.A(intersection));
								DND.A(path, WBB.A(KW.A(candidatePoints, RI.A(23316))));
								trimmedPolyline2 = (IxtadorPolyline)SW.A((IxtadorShapeType)RI.A(23320));
								RFD.A(LW.A(trimmedPolyline2), candidatePoints);
								polylineSubpath2 = WND.A(trimmedPolyline2);
								WMD.A(XMD.A(path), polylineSubpath2);
								trimmedArc = ShapeGapCloser.A(arc, parameter, RI.A(23324) != 0);
								arcSubpath2 = LND.A(trimmedArc);
								WMD.A(XMD.A(path), arcSubpath2);
								score2 = ShapeGapCloser.ChangedLengthOfShapes(polyline, arc, trimmedPolyline2, trimmedArc);
								if (ShapeGapCloser.EllipticalArcModificationCanBeAccepted(arc, trimmedArc) && score2 < bestScore)
								{
									bestScore = score2;
									bestPath = (IxtadorPath)MMD.A(path);
								}
							}
						} else if ((int)corner == RI.A(23328))
						{
							// This branch and the RI.A(23352) one measure against the arc point at
							// ZZ.A(arc) + XZ.A(arc) rather than at ZZ.A(arc).
							arcPoint = ShapeGapCloser.GetPointOfEllipticalArc(arc, ZZ.A(arc) + XZ.A(arc));
							arcDistance = ACB.A(intersection, arcPoint);
							if (ACB.A(intersection, MZ.A(line)) < tolerance && arcDistance < tolerance)
							{
								path = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(23332));
								UMD.A(candidatePoints, RI.A(23336));
								VMD.A(candidatePoints);
								QW.A(candidatePoints, WBB.A(intersection));
								DND.A(path, WBB.A(KW.A(candidatePoints, RI.A(23340))));
								trimmedPolyline3 = (IxtadorPolyline)SW.A((IxtadorShapeType)RI.A(23344));
								RFD.A(LW.A(trimmedPolyline3), candidatePoints);
								polylineSubpath3 = WND.A(trimmedPolyline3);
								WMD.A(XMD.A(path), polylineSubpath3);
								trimmedArc = ShapeGapCloser.A(arc, parameter, RI.A(23348) != 0);
								arcSubpath3 = LND.A(trimmedArc);
								WMD.A(XMD.A(path), arcSubpath3);
								score3 = ShapeGapCloser.ChangedLengthOfShapes(polyline, arc, trimmedPolyline3, trimmedArc);
								if (ShapeGapCloser.EllipticalArcModificationCanBeAccepted(arc, trimmedArc) && score3 < bestScore)
								{
									bestScore = score3;
									bestPath = (IxtadorPath)MMD.A(path);
								}
							}
						} else if ((int)corner == RI.A(23352))
						{
							arcPoint = ShapeGapCloser.GetPointOfEllipticalArc(arc, ZZ.A(arc) + XZ.A(arc));
							arcDistance = ACB.A(intersection, arcPoint);
							if (ACB.A(intersection, KZ.A(line)) < tolerance && arcDistance < tolerance)
							{
								path = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(23356));
								UMD.A(candidatePoints, IX.A(candidatePoints) - RI.A(23360));
								QW.A(candidatePoints, WBB.A(intersection));
								DND.A(path, WBB.A(KW.A(candidatePoints, RI.A(23364))));
								trimmedPolyline4 = (IxtadorPolyline)SW.A((IxtadorShapeType)RI.A(23368));
								RFD.A(LW.A(trimmedPolyline4), candidatePoints);
								polylineSubpath4 = WND.A(trimmedPolyline4);
								WMD.A(XMD.A(path), polylineSubpath4);
								trimmedArc = ShapeGapCloser.A(arc, parameter, RI.A(23372) != 0);
								arcSubpath4 = LND.A(trimmedArc);
								WMD.A(XMD.A(path), arcSubpath4);
								score4 = ShapeGapCloser.ChangedLengthOfShapes(polyline, arc, trimmedPolyline4, trimmedArc);
								if (ShapeGapCloser.EllipticalArcModificationCanBeAccepted(arc, trimmedArc) && score4 < bestScore)
								{
									bestScore = score4;
									bestPath = (IxtadorPath)MMD.A(path);
								}
							}
						}
						index += RI.A(23376);
					}
				}
				// Null here means one of three things: too few polyline points, no parameters, or
				// no candidate within tolerance that both passed the arc check and beat the
				// starting bestScore.
				return bestPath;
			}
			catch (Exception ex)
			{
				// The array holds every argument and local as it stood when the exception was
				// thrown. Locals not reached yet still hold the defaults set above.
				object[] values = new object[RI.A(23380)];
				values[RI.A(23384)] = polyline;
				values[RI.A(23388)] = arc;
				values[RI.A(23392)] = tolerance;
				values[RI.A(23396)] = corner;
				values[RI.A(23400)] = points;
				values[RI.A(23404)] = bestPath;
				values[RI.A(23408)] = parameters;
				values[RI.A(23412)] = line;
				values[RI.A(23416)] = arcDistance;
				values[RI.A(23420)] = arcPoint;
				values[RI.A(23424)] = trimmedArc;
				values[RI.A(23428)] = candidatePoints;
				values[RI.A(23432)] = bestScore;
				values[RI.A(23436)] = index;
				values[RI.A(23440)] = parameter;
				values[RI.A(23444)] = intersection;
				values[RI.A(23448)] = path;
				values[RI.A(23452)] = trimmedPolyline1;
				values[RI.A(23456)] = polylineSubpath1;
				values[RI.A(23460)] = arcSubpath1;
				values[RI.A(23464)] = score1;
				values[RI.A(23468)] = trimmedPolyline2;
				values[RI.A(23472)] = polylineSubpath2;
				values[RI.A(23476)] = arcSubpath2;
				values[RI.A(23480)] = score2;
				values[RI.A(23484)] = trimmedPolyline3;
				values[RI.A(23488)] = polylineSubpath3;
				values[RI.A(23492)] = arcSubpath3;
				values[RI.A(23496)] = score3;
				values[RI.A(23500)] = trimmedPolyline4;
				values[RI.A(23504)] = polylineSubpath4;
				values[RI.A(23508)] = arcSubpath4;
				values[RI.A(23512)] = score4;
				QJ.A(ex, values);
				// A bare throw rethrows the same exception with its original stack trace after
				// QJ.A has received the values.
				throw;
			}
		}

		/// <summary>
		/// Joins two arcs at the corner. For each parameter on firstArc it gets a matching
		/// parameter on secondArc through ShapeGapCloser.B, trims both arcs, and keeps the lowest-scoring path
		/// whose arcs both pass the sweep check. Returns null if none qualifies.
		/// </summary>
		private static IxtadorPath FindPathShapeOfEllipticalArcEllipticalArcExtendTrimOption(IxtadorEllipticalArc firstArc, IxtadorEllipticalArc secondArc, float tolerance, GapClosingTypeOfLineArc corner)
		{
			// As in the polyline-arc search, locals live outside the try so the catch block can
			// hand them to QJ.A.
			List<float> parameters = null;
			float firstDistance = 0f;
			IxtadorPoint firstPoint = default(IxtadorPoint);
			IxtadorPoint secondPoint = default(IxtadorPoint);
			IxtadorEllipticalArc trimmedFirst = null;
			IxtadorPath bestPath = null;
			float bestScore = 0f;
			int index = 0;
			float parameter = 0f;
			IxtadorPoint intersection = default(IxtadorPoint);
			float secondParameter = 0f;
			IxtadorPath path = null;
			IxtadorEllipticalArc reversedFirst = null;
			IxtadorEllipticalArc trimmedSecond = null;
			EllipticalArcSubpath firstSubpath1 = null;
			EllipticalArcSubpath secondSubpath1 = null;
			float score1 = 0f;
			EllipticalArcSubpath firstSubpath2 = null;
			EllipticalArcSubpath secondSubpath2 = null;
			float score2 = 0f;
			EllipticalArcSubpath firstSubpath3 = null;
			EllipticalArcSubpath secondSubpath3 = null;
			float score3 = 0f;
			EllipticalArcSubpath firstSubpath4 = null;
			EllipticalArcSubpath secondSubpath4 = null;
			float score4 = 0f;
			try
			{
				parameters = NAD.A();
				// parameters goes to ShapeGapCloser.A with both arcs. The loop then uses each
				// entry as a parameter on firstArc only.
				ShapeGapCloser.A(firstArc, secondArc, parameters);
				bestPath = null;
				bestScore = RI.eiu(23516);
				index = RI.A(23520);
				while (index < KAD.A(parameters))
				{
					parameter = JAD.A(parameters, index);
					intersection = ShapeGapCloser.GetPointOfEllipticalArc(firstArc, parameter);
					// secondParameter comes from the intersection point, so both arcs are trimmed
					// at the same location.
					secondParameter = ShapeGapCloser.B(secondArc, intersection);
					// The four branches differ only in which reference points they use. Corner 0
					// uses ZZ.A on both arcs. RI.A(23536) uses ZZ.A + XZ.A on firstArc.
					// RI.A(23552) uses ZZ.A + XZ.A on secondArc. RI.A(23568) uses ZZ.A + XZ.A on
					// both.
					if (corner == 0)
					{
						firstPoint = ShapeGapCloser.GetPointOfEllipticalArc(firstArc, ZZ.A(firstArc));
						secondPoint = ShapeGapCloser.GetPointOfEllipticalArc(secondArc, ZZ.A(secondArc));
						firstDistance = ACB.A(intersection, firstPoint);
						// The intersection must lie strictly within tolerance of both chosen arc
						// points, or the parameter is skipped.
						if (ACB.A(intersection, secondPoint) < tolerance && firstDistance < tolerance)
						{
							path = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(23524));
							trimmedFirst = ShapeGapCloser.A(firstArc, parameter, RI.A(23528) != 0);
							// reversedFirst starts as MMD.A of trimmedFirst. COB.A then gets
							// trimmedFirst's ZZ.A + XZ.A and BPB.A its negated XZ.A. For example,
							// ZZ.A 30 and XZ.A 60 give 90 and -60.
							reversedFirst = (IxtadorEllipticalArc)MMD.A(trimmedFirst);
							COB.A(reversedFirst, ZZ.A(trimmedFirst) + XZ.A(trimmedFirst));
							BPB.A(reversedFirst, -XZ.A(trimmedFirst));
							// The path begins at reversedFirst's point at its own ZZ.A, then
							// appends the first-arc subpath and then the second-arc subpath.
							DND.A(path, WBB.A(ShapeGapCloser.GetPointOfEllipticalArc(reversedFirst, ZZ.A(reversedFirst))));
							firstSubpath1 = LND.A(reversedFirst);
							WMD.A(XMD.A(path), firstSubpath1);
							trimmedSecond = ShapeGapCloser.A(secondArc, secondParameter, RI.A(23532) != 0);
							secondSubpath1 = LND.A(trimmedSecond);
							WMD.A(XMD.A(path), secondSubpath1);
							// The score compares firstArc with reversedFirst and secondArc with
							// trimmedSecond.
							score1 = ShapeGapCloser.ChangedLengthOfShapes(firstArc, secondArc, reversedFirst, trimmedSecond);
							// Both arcs must pass the check and the score must beat bestScore.
							// This branch nests the tests, while the RI.A(23552) branch joins them
							// with &&, which gives the same outcome.
							if (ShapeGapCloser.EllipticalArcModificationCanBeAccepted(firstArc, reversedFirst))
							{
								if (ShapeGapCloser.EllipticalArcModificationCanBeAccepted(secondArc, trimmedSecond) && score1 < bestScore)
								{
									bestScore = score1;
									bestPath = (IxtadorPath)MMD.A(path);
								}
							}
						}
					} else if ((int)corner == RI.A(23536))
					{
						firstPoint = ShapeGapCloser.GetPointOfEllipticalArc(firstArc, ZZ.A(firstArc) + XZ.A(firstArc));
						secondPoint = ShapeGapCloser.GetPointOfEllipticalArc(secondArc, ZZ.A(secondArc));
						firstDistance = ACB.A(intersection, firstPoint);
						if (ACB.A(intersection, secondPoint) < tolerance && firstDistance < tolerance)
						{
							path = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(23540));
							trimmedFirst = ShapeGapCloser.A(firstArc, parameter, RI.A(23544) != 0);
							reversedFirst = (IxtadorEllipticalArc)MMD.A(trimmedFirst);
							COB.A(reversedFirst, ZZ.A(trimmedFirst) + XZ.A(trimmedFirst));
							BPB.A(reversedFirst, -XZ.A(trimmedFirst));
							DND.A(path, WBB.A(ShapeGapCloser.GetPointOfEllipticalArc(reversedFirst, ZZ.A(reversedFirst))));
							firstSubpath2 = LND.A(reversedFirst);
							WMD.A(XMD.A(path), firstSubpath2);
							trimmedSecond = ShapeGapCloser.A(secondArc, secondParameter, RI.A(23548) != 0);
							secondSubpath2 = LND.A(trimmedSecond);
							WMD.A(XMD.A(path), secondSubpath2);
							score2 = ShapeGapCloser.ChangedLengthOfShapes(firstArc, secondArc, reversedFirst, trimmedSecond);
							if (ShapeGapCloser.EllipticalArcModificationCanBeAccepted(firstArc, reversedFirst))
							{
								if (ShapeGapCloser.EllipticalArcModificationCanBeAccepted(secondArc, trimmedSecond) && score2 < bestScore)
								{
									bestScore = score2;
									bestPath = (IxtadorPath)MMD.A(path);
								}
							}
						}
					} else if ((int)corner == RI.A(23552))
					{
						firstPoint = ShapeGapCloser.GetPointOfEllipticalArc(firstArc, ZZ.A(firstArc));
						secondPoint = ShapeGapCloser.GetPointOfEllipticalArc(secondArc, ZZ.A(secondArc) + XZ.A(secondArc));
						firstDistance = ACB.A(intersection, firstPoint);
						if (ACB.A(intersection, secondPoint) < tolerance && firstDistance < tolerance)
						{
							path = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(23556));
							trimmedFirst = ShapeGapCloser.A(firstArc, parameter, RI.A(23560) != 0);
							reversedFirst = (IxtadorEllipticalArc)MMD.A(trimmedFirst);
							COB.A(reversedFirst, ZZ.A(trimmedFirst) + XZ.A(trimmedFirst));
							BPB.A(reversedFirst, -XZ.A(trimmedFirst));
							DND.A(path, WBB.A(ShapeGapCloser.GetPointOfEllipticalArc(reversedFirst, ZZ.A(reversedFirst))));
							firstSubpath3 = LND.A(reversedFirst);
							WMD.A(XMD.A(path), firstSubpath3);
							trimmedSecond = ShapeGapCloser.A(secondArc, secondParameter, RI.A(23564) != 0);
							secondSubpath3 = LND.A(trimmedSecond);
							WMD.A(XMD.A(path), secondSubpath3);
							score3 = ShapeGapCloser.ChangedLengthOfShapes(firstArc, secondArc, reversedFirst, trimmedSecond);
							if (ShapeGapCloser.EllipticalArcModificationCanBeAccepted(firstArc, reversedFirst) && ShapeGapCloser.EllipticalArcModificationCanBeAccepted(secondArc, trimmedSecond) && score3 < bestScore)
							{
								bestScore = score3;
								bestPath = (IxtadorPath)MMD.A(path);
							}
						}
					} else if ((int)corner == RI.A(23568))
					{
						firstPoint = ShapeGapCloser.GetPointOfEllipticalArc(firstArc, ZZ.A(firstArc) + XZ.A(firstArc));
						secondPoint = ShapeGapCloser.GetPointOfEllipticalArc(secondArc, ZZ.A(secondArc) + XZ.A(secondArc));
						firstDistance = ACB.A(intersection, firstPoint);
						if (ACB.A(intersection, secondPoint) < tolerance && firstDistance < tolerance)
						{
							path = (IxtadorPath)SW.A((IxtadorShapeType)RI.A(23572));
							trimmedFirst = ShapeGapCloser.A(firstArc, parameter, RI.A(23576) != 0);
							reversedFirst = (IxtadorEllipticalArc)MMD.A(trimmedFirst);
							COB.A(reversedFirst, ZZ.A(trimmedFirst) + XZ.A(trimmedFirst));
							BPB.A(reversedFirst, -XZ.A(trimmedFirst));
							DND.A(path, WBB.A(ShapeGapCloser.GetPointOfEllipticalArc(reversedFirst, ZZ.A(reversedFirst))));
							firstSubpath4 = LND.A(reversedFirst);
							WMD.A(XMD.A(path), firstSubpath4);
							trimmedSecond = ShapeGapCloser.A(secondArc, secondParameter, RI.A(23580) != 0);
							secondSubpath4 = LND.A(trimmedSecond);
							WMD.A(XMD.A(path), secondSubpath4);
							score4 = ShapeGapCloser.ChangedLengthOfShapes(firstArc, secondArc, reversedFirst, trimmedSecond);
							if (ShapeGapCloser.EllipticalArcModificationCanBeAccepted(firstArc, reversedFirst))
							{
								if (ShapeGapCloser.EllipticalArcModificationCanBeAccepted(secondArc, trimmedSecond) && score4 < bestScore)
								{
									bestScore = score4;
									bestPath = (IxtadorPath)MMD.A(path);
								}
							}
						}
					}
					// On return, bestPath is null if parameters was empty or no candidate passed
					// both arc checks with a lower score.
					index += RI.A(23584);
				}
				return bestPath;
			}
			catch (Exception ex)
			{
				object[] values = new object[RI.A(23588)];
				values[RI.A(23592)] = firstArc;
				values[RI.A(23596)] = secondArc;
				values[RI.A(23600)] = tolerance;
				values[RI.A(23604)] = corner;
				values[RI.A(23608)] = parameters;
				values[RI.A(23612)] = firstDistance;
				values[RI.A(23616)] = firstPoint;
				values[RI.A(23620)] = secondPoint;
				values[RI.A(23624)] = trimmedFirst;
				values[RI.A(23628)] = bestPath;
				values[RI.A(23632)] = bestScore;
				values[RI.A(23636)] = index;
				values[RI.A(23640)] = parameter;
				values[RI.A(23644)] = intersection;
				values[RI.A(23648)] = secondParameter;
				values[RI.A(23652)] = path;
				values[RI.A(23656)] = reversedFirst;
				values[RI.A(23660)] = trimmedSecond;
				values[RI.A(23664)] = firstSubpath1;
				values[RI.A(23668)] = secondSubpath1;
				values[RI.A(23672)] = score1;
				values[RI.A(23676)] = firstSubpath2;
				values[RI.A(23680)] = secondSubpath2;
				values[RI.A(23684)] = score2;
				values[RI.A(23688)] = firstSubpath3;
				values[RI.A(23692)] = secondSubpath3;
				values[RI.A(23696)] = score3;
				values[RI.A(23700)] = firstSubpath4;
				values[RI.A(23704)] = secondSubpath4;
				values[RI.A(23708)] = score4;
				QJ.A(ex, values);
				throw;
			}
		}

		/// <summary>
		/// The score is ZN.A of the XND.A difference between original and trimmed for each pair,
		/// summed. For example, XND.A values 10 and 7 for the first pair and 5 and 5 for the second
		/// give ZN.A(3) + ZN.A(0).
		/// </summary>
		private static float ChangedLengthOfShapes(IxtadorShape original1, IxtadorShape original2, IxtadorShape trimmed1, IxtadorShape trimmed2)
		{
			float trimmedSize1 = 0f;
			float originalSize2 = 0f;
			float trimmedSize2 = 0f;
			try
			{
				float originalSize1 = XND.A(original1);
				trimmedSize1 = XND.A(trimmed1);
				originalSize2 = XND.A(original2);
				trimmedSize2 = XND.A(trimmed2);
				return (float)ZN.A(originalSize1 - trimmedSize1) + (float)ZN.A(originalSize2 - trimmedSize2);
			}
			catch (Exception ex)
			{
				// Only the three later sizes are passed, because originalSize1 is declared inside
				// the try and is out of scope in the catch.
				QJ.D(ex, (object)original1, (object)original2, (object)trimmed1, (object)trimmed2, (object)trimmedSize1, (object)originalSize2, (object)trimmedSize2);
				throw;
			}
		}

		/// <summary>
		/// The result starts as the RI.A(23712) flag and switches to the RI.A(23740) flag only when
		/// ZN.A of the sweep difference exceeds RI.eiv(23732).
		/// </summary>
		private static bool EllipticalArcModificationCanBeAccepted(IxtadorEllipticalArc original, IxtadorEllipticalArc trimmed)
		{
			bool result = false;
			float sweepDelta = 0f;
			try
			{
				result = RI.A(23712) != 0;
				// Each XZ.A value is compared with its own RI.eiu lookup. The two arcs count as
				// matching only when both are at or above their lookups, or both are below.
				bool sameDirection = (XZ.A(original) >= RI.eiu(23716) && XZ.A(trimmed) >= RI.eiu(23720))
					|| (XZ.A(original) < RI.eiu(23724) && XZ.A(trimmed) < RI.eiu(23728));
				if (sameDirection)
				{
					// When they match, the values are subtracted: original 90 and trimmed 60 give
					// -30.
					sweepDelta = XZ.A(trimmed) - XZ.A(original);
				} else
				{
					// When they do not match, the values are added: original 90 and trimmed -60
					// give 30, the same size as in the matching case.
					sweepDelta = XZ.A(trimmed) + XZ.A(original);
				}
				if (ZN.A(sweepDelta) > RI.eiv(23732))
				{
					result = RI.A(23740) != 0;
				}
				return result;
			}
			catch (Exception ex)
			{
				QJ.E(ex, (object)original, (object)trimmed, (object)result, (object)sweepDelta);
				throw;
			}
		}

		/// <summary>
		/// Returns null unless the path has more subpaths than RI.A(23744) and the end subpath
		/// chosen by corner has CND.A equal to 0 or to the branch's constant. Corner 0 and
		/// RI.A(23848) work on a front subpath, and the other two values on a subpath counted back
		/// from BND.A(subpaths). mode is only passed to the polyline helper.
		/// </summary>
		private static IxtadorPath FindPathShapeOfLinePathExtendTrimOption(IxtadorLine line, IxtadorPath path, float tolerance, QC mode, GapClosingTypeOfLineArc corner)
		{
			IxtadorPath result = null;
			IList<Subpath> subpaths = null;
			IxtadorPolyline sourcePolyline1 = null;
			IxtadorPolyline joinedPolyline1 = null;
			IxtadorEllipticalArc sourceArc1 = null;
			IxtadorPath joinedPath1 = null;
			IxtadorPolyline sourcePolyline2 = null;
			IxtadorPolyline joinedPolyline2 = null;
			IxtadorEllipticalArc sourceArc2 = null;
			IxtadorPath joinedPath2 = null;
			IxtadorPolyline sourcePolyline3 = null;
			IxtadorPolyline joinedPolyline3 = null;
			IxtadorEllipticalArc sourceArc3 = null;
			IxtadorPath joinedPath3 = null;
			IxtadorPolyline sourcePolyline4 = null;
			IxtadorPolyline joinedPolyline4 = null;
			IxtadorEllipticalArc sourceArc4 = null;
			IxtadorPath joinedPath4 = null;
			try
			{
				result = null;
				subpaths = XMD.A(path);
				if (BND.A(subpaths) > RI.A(23744))
				{
					if (corner == 0)
					{
						// A CND.A of 0 sends the subpath to the line-polyline helper. The branch's
						// RI constant sends it to the line-arc helper, and any other value leaves
						// result null.
						if (CND.A(AND.A(subpaths, RI.A(23748))) == 0)
						{
							sourcePolyline1 = (IxtadorPolyline)emm(path, RI.A(23752));
							// The corner given to the helper is a fixed constant cast to
							// GapClosingTypeOfLineArc, not the caller's corner value.
							joinedPolyline1 = ShapeGapCloser.FindPolylineShapeOfLinePolylineExtendTrimOption(line, sourcePolyline1, tolerance, mode, (GapClosingTypeOfLineArc)RI.A(23756));
							if (joinedPolyline1 != null)
							{
								// A joined polyline is only used if it has more points than
								// RI.A(23760). Otherwise result stays null.
								if (IX.A(LW.A(joinedPolyline1)) > RI.A(23760))
								{
									// Front branches start from MMD.A(path), back branches from
									// ShapeGapCloser.D(path). Either way, the joined polyline's
									// point at a fixed index sets the start through DND.A and goes
									// in through ZMD.A on one subpath.
									result = (IxtadorPath)MMD.A(path);
									DND.A(result, WBB.A(KW.A(LW.A(joinedPolyline1), RI.A(23764))));
									ZMD.A(AND.A(XMD.A(result), RI.A(23768)), joinedPolyline1);
								}
							}
						} else if ((int)CND.A(AND.A(subpaths, RI.A(23772))) == RI.A(23776))
						{
							sourceArc1 = (IxtadorEllipticalArc)emm(path, RI.A(23780));
							joinedPath1 = ShapeGapCloser.FindPathShapeOfLineEllipticalArcExtendTrimOption(line, sourceArc1, tolerance, (GapClosingTypeOfLineArc)RI.A(23784));
							if (joinedPath1 != null)
							{
								result = (IxtadorPath)MMD.A(path);
								// In front branches the subpath is handled with ZND.A before DND.A
								// sets the start from GND.A(joinedPath1). YND.A then places
								// joinedPath1's subpaths at a fixed index.
								ZND.A(XMD.A(result), RI.A(23788));
								DND.A(result, WBB.A(GND.A(joinedPath1)));
								YND.A(result, RI.A(23792), XMD.A(joinedPath1));
							}
						}
					} else if ((int)corner == RI.A(23796))
					{
						if (CND.A(AND.A(subpaths, BND.A(subpaths) - RI.A(23800))) == 0)
						{
							sourcePolyline2 = (IxtadorPolyline)emm(path, BND.A(subpaths) - RI.A(23804));
							joinedPolyline2 = ShapeGapCloser.FindPolylineShapeOfLinePolylineExtendTrimOption(line, sourcePolyline2, tolerance, mode, (GapClosingTypeOfLineArc)RI.A(23808));
							if (joinedPolyline2 != null)
							{
								if (IX.A(LW.A(joinedPolyline2)) > RI.A(23812))
								{
									result = ShapeGapCloser.D(path);
									DND.A(result, WBB.A(KW.A(LW.A(joinedPolyline2), RI.A(23816))));
									ZMD.A(AND.A(XMD.A(result), RI.A(23820)), joinedPolyline2);
								}
							}
						} else if ((int)CND.A(AND.A(subpaths, BND.A(subpaths) - RI.A(23824))) == RI.A(23828))
						{
							sourceArc2 = (IxtadorEllipticalArc)emm(path, BND.A(subpaths) - RI.A(23832));
							joinedPath2 = ShapeGapCloser.FindPathShapeOfLineEllipticalArcExtendTrimOption(line, sourceArc2, tolerance, (GapClosingTypeOfLineArc)RI.A(23836));
							if (joinedPath2 != null)
							{
								result = ShapeGapCloser.D(path);
								// In back branches DND.A runs before ZND.A, the reverse of the
								// front-branch order.
								DND.A(result, WBB.A(GND.A(joinedPath2)));
								ZND.A(XMD.A(result), RI.A(23840));
								YND.A(result, RI.A(23844), XMD.A(joinedPath2));
							}
						}
					} else if ((int)corner == RI.A(23848))
					{
						if (CND.A(AND.A(subpaths, RI.A(23852))) == 0)
						{
							sourcePolyline3 = (IxtadorPolyline)emm(path, RI.A(23856));
							joinedPolyline3 = ShapeGapCloser.FindPolylineShapeOfLinePolylineExtendTrimOption(line, sourcePolyline3, tolerance, mode, (GapClosingTypeOfLineArc)RI.A(23860));
							if (joinedPolyline3 != null)
							{
								if (IX.A(LW.A(joinedPolyline3)) > RI.A(23864))
								{
									result = (IxtadorPath)MMD.A(path);
									DND.A(result, WBB.A(KW.A(LW.A(joinedPolyline3), RI.A(23868))));
									ZMD.A(AND.A(XMD.A(result), RI.A(23872)), joinedPolyline3);
								}
							}
						} else if ((int)CND.A(AND.A(subpaths, RI.A(23876))) == RI.A(23880))
						{
							sourceArc3 = (IxtadorEllipticalArc)emm(path, RI.A(23884));
							joinedPath3 = ShapeGapCloser.FindPathShapeOfLineEllipticalArcExtendTrimOption(line, sourceArc3, tolerance, (GapClosingTypeOfLineArc)RI.A(23888));
							if (joinedPath3 != null)
							{
								result = (IxtadorPath)MMD.A(path);
								ZND.A(XMD.A(result), RI.A(23892));
								DND.A(result, WBB.A(GND.A(joinedPath3)));
								YND.A(result, RI.A(23896), XMD.A(joinedPath3));
							}
						}
					} else if ((int)corner == RI.A(23900))
					{
						if (CND.A(AND.A(subpaths, BND.A(subpaths) - RI.A(23904))) == 0)
						{
							sourcePolyline4 = (IxtadorPolyline)emm(path, BND.A(subpaths) - RI.A(23908));
							joinedPolyline4 = ShapeGapCloser.FindPolylineShapeOfLinePolylineExtendTrimOption(line, sourcePolyline4, tolerance, mode, (GapClosingTypeOfLineArc)RI.A(23912));
							if (joinedPolyline4 != null)
							{
								if (IX.A(LW.A(joinedPolyline4)) > RI.A(23916))
								{
									result = ShapeGapCloser.D(path);
									DND.A(result, WBB.A(KW.A(LW.A(joinedPolyline4), RI.A(23920))));
									ZMD.A(AND.A(XMD.A(result), RI.A(23924)), joinedPolyline4);
								}
							}
						} else if ((int)CND.A(AND.A(subpaths, BND.A(subpaths) - RI.A(23928))) == RI.A(23932))
						{
							sourceArc4 = (IxtadorEllipticalArc)emm(path, BND.A(subpaths) - RI.A(23936));
							joinedPath4 = ShapeGapCloser.FindPathShapeOfLineEllipticalArcExtendTrimOption(line, sourceArc4, tolerance, (GapClosingTypeOfLineArc)RI.A(23940));
							if (joinedPath4 != null)
							{
								result = ShapeGapCloser.D(path);
								DND.A(result, WBB.A(GND.A(joinedPath4)));
								ZND.A(XMD.A(result), RI.A(23944));
								YND.A(result, RI.A(23948), XMD.A(joinedPath4));
							}
						}
					}
				}
				// result stays null when the subpath count is too low, corner matches no branch,
				// the subpath kind is neither case, or the helper result is null or too short.
				return result;
			}
			catch (Exception ex)
			{
				// Like the other methods, the catch gathers arguments and locals for QJ.A and
				// rethrows the original exception.
				object[] values = new object[RI.A(23952)];
				values[RI.A(23956)] = line;
				values[RI.A(23960)] = path;
				values[RI.A(23964)] = tolerance;
				values[RI.A(23968)] = mode;
				values[RI.A(23972)] = corner;
				values[RI.A(23976)] = result;
				values[RI.A(23980)] = subpaths;
				values[RI.A(23984)] = sourcePolyline1;
				values[RI.A(23988)] = joinedPolyline1;
				values[RI.A(23992)] = sourceArc1;
				values[RI.A(23996)] = joinedPath1;
				values[RI.A(24000)] = sourcePolyline2;
				values[RI.A(24004)] = joinedPolyline2;
				values[RI.A(24008)] = sourceArc2;
				values[RI.A(24012)] = joinedPath2;
				values[RI.A(24016)] = sourcePolyline3;
				values[RI.A(24020)] = joinedPolyline3;
				values[RI.A(24024)] = sourceArc3;
				values[RI.A(24028)] = joinedPath3;
				values[RI.A(24032)] = sourcePolyline4;
				values[RI.A(24036)] = joinedPolyline4;
				values[RI.A(24040)] = sourceArc4;
				values[RI.A(24044)] = joinedPath4;
				QJ.A(ex, values);
				throw;
			}
		}
	}
}
