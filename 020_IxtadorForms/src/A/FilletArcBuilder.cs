/*
 * Builds a circle-shaped fillet of a given radius that touches two picked shapes, each a line, a
 * polyline or an elliptical arc. CreateFillet dispatches on the first shape's type, and each
 * CreateFilletFrom method dispatches on the second shape's type. A picked polyline is reduced to a
 * temporary line built from its segment nearest the pick point. Line pairs go through a bisector
 * and quadratic search for the center. Pairs that involve an arc offset both curves by the radius
 * and intersect them, and the reference shape decides which candidate center is kept. Every method
 * is static and no state is shared; a failed search returns false and leaves the fillet null.
 */
namespace A {
internal sealed class FilletArcBuilder {

		/// <summary>
		/// Dispatches on the type of the second shape. The reference is cast to IxtadorLine for a
		/// line pair and to IxtadorPolyline for an arc, so the caller must pass the kind that
		/// matches; an incompatible non-null reference throws InvalidCastException. A shape type
		/// outside the three cases leaves created false and fillet null. Only the polyline branch
		/// uses otherPick.
		/// </summary>
		private static bool CreateFilletFromLine(
			Ixtador.Framework.Shapes.IxtadorLine line,
			Ixtador.Framework.Shapes.IxtadorShape other,
			Ixtador.Framework.Shapes.IxtadorPoint otherPick,
			float radius,
			Ixtador.Framework.Shapes.IxtadorShape reference,
			out Ixtador.Framework.Shapes.IxtadorEllipticalArc fillet) {
			bool created = false;
			fillet = null;
			switch (XR.A(other)) {
				case Ixtador.Framework.Shapes.IxtadorShapeType.Line: {
						Ixtador.Framework.Shapes.IxtadorLine otherLine =
							(Ixtador.Framework.Shapes.IxtadorLine)other;
						created = CreateLineLineFillet(line, otherLine, radius,
							(Ixtador.Framework.Shapes.IxtadorLine)reference,
							out fillet);
					} break;
				case Ixtador.Framework.Shapes.IxtadorShapeType.Polyline: {
						Ixtador.Framework.Shapes.IxtadorPolyline polyline =
							(Ixtador.Framework.Shapes.IxtadorPolyline)other;
						created = CreateLinePolylineFillet(line, polyline, otherPick, radius,
							reference,
							out fillet);
					} break;
				// The arc becomes the first argument here, so the same arc-line code serves both
				// orders of selection.
				case Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc: {
						created = CreateArcLineFillet(
							(Ixtador.Framework.Shapes.IxtadorEllipticalArc)other,
							line, radius,
							(Ixtador.Framework.Shapes.IxtadorPolyline)reference,
							out fillet);
					}
					break;
			}

			return created;
		}

		/// <summary>
		/// Returns true only when a center was found, and only then creates the fillet. The fillet
		/// is a new elliptical arc that is filled through the same fixed series of calls as in
		/// BuildArcLineFillet and BuildArcArcFillet, passing 0, 2π, 1, the center and the radius.
		/// </summary>
		private static bool CreateLineLineFillet(
			Ixtador.Framework.Shapes.IxtadorLine first,
			Ixtador.Framework.Shapes.IxtadorLine second,
			float radius,
			Ixtador.Framework.Shapes.IxtadorLine reference,
			out Ixtador.Framework.Shapes.IxtadorEllipticalArc fillet) {
			bool created = false;
			fillet = null;
			Ixtador.Framework.Shapes.IxtadorPoint center = FindLineLineFilletCenter(first, second, radius, reference);
			// The cast to object makes this a reference comparison with null, so no == operator
			// that IxtadorPoint may define is involved.
			if((object)center != null) {
				created = true;
				fillet = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)
					KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc);
				VUD.A(fillet, RSD.A(
					Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc));
				XUD.A(fillet, 1f);
				WSD.A(fillet, 0f);
				VSD.A(fillet, (float)System.Math.PI * 2f);
				KXD.A(fillet, BPC.A(center));
				YUD.A(fillet, radius);
			}

			return created;
		}

		/// <summary>
		/// Finds the center from the angle between the two lines and the line equation built from
		/// the reference. It returns null when no candidate lies on the positive side of the
		/// reference as BKC.A measures it.
		/// </summary>
		private static Ixtador.Framework.Shapes.IxtadorPoint FindLineLineFilletCenter(
			Ixtador.Framework.Shapes.IxtadorLine first,
			Ixtador.Framework.Shapes.IxtadorLine second,
			float radius,
			Ixtador.Framework.Shapes.IxtadorLine reference) {
			Ixtador.Framework.Shapes.IxtadorPoint corner = BPC.A(JS.A(reference));
			float firstAngle = YKC.A(JS.A(first), GS.A(first));
			float secondAngle = YKC.A(JS.A(second), GS.A(second));
			Ixtador.Framework.Shapes.IxtadorPoint firstPoint = PYC.A(JS.A(first), firstAngle, GS.A(reference));
			Ixtador.Framework.Shapes.IxtadorPoint secondPoint = PYC.A(JS.A(second), secondAngle, GS.A(reference));
			Ixtador.Framework.Shapes.IxtadorPoint center = null;
			// The first vector points from firstPoint to the corner and the second from the corner
			// to secondPoint, so both follow the path through the corner.
			float firstDx = LK.A(corner) - LK.A(firstPoint);
			float firstDy = KK.A(corner) - KK.A(firstPoint);
			float secondDx = LK.A(secondPoint) - LK.A(corner);
			float secondDy = KK.A(secondPoint) - KK.A(corner);
			double firstLength = UJC.A(firstDx * firstDx + firstDy * firstDy);
			double secondLength = UJC.A(secondDx * secondDx + secondDy * secondDy);
			// This is the normalized dot product of the two vectors. For (1,0) and (0,1) it is 0,
			// and for parallel vectors pointing the same way it is 1. A zero-length vector makes
			// the double division yield NaN or infinity, and no exception is thrown.
			double cosine = (firstDx * secondDx + firstDy * secondDy) / (firstLength * secondLength);
			double angle = System.Math.PI - NRC.A(cosine);

			// This value becomes the radius of the circle around the corner that
			// FindFilletCenterCandidates intersects with the line equation.
			double distance = radius / WL.A(angle / 2.0);
			Ixtador.Framework.DataStructures.LineEquation bisector = AZD.A(reference);
			System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> candidates = null;
			candidates = CPC.A();
			candidates = FindFilletCenterCandidates(first, second, radius, bisector, corner, (float)distance);
			// Candidates are tested in the order the roots came back, and the first one that BKC.A
			// scores strictly above zero against the reference wins. A score of exactly zero is
			// rejected.
			for(int k = 0; k < ZIC.A(candidates); k++) {
				if(BKC.A(DKC.A(candidates, k), JS.A(reference), GS.A(reference)) > 0f) {
					center = BPC.A(DKC.A(candidates, k));
					break;
				}
			}

			return center;
		}

		/// <summary>
		/// Returns up to one point per real root. A point is kept only if its KZD.A distance to
		/// either input line is within 0.001 of the radius. An empty list means no center.
		/// </summary>
		private static System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> FindFilletCenterCandidates(
			Ixtador.Framework.Shapes.IxtadorLine first,
			Ixtador.Framework.Shapes.IxtadorLine second,
			float radius,
			Ixtador.Framework.DataStructures.LineEquation line,
			Ixtador.Framework.Shapes.IxtadorPoint corner,
			float distance) {
			double offset = 0.0;
			double quadraticA = 0.0;
			double quadraticB = 0.0;
			double quadraticC = 0.0;
			double cornerX = LK.A(corner);
			double cornerY = KK.A(corner);
			System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> points = null;
			points = CPC.A();
			// Points on the bisector are intersected with a circle of the given distance around
			// the corner, which gives a quadratic in x.
			// A line with a zero x coefficient is solved with the two coordinates exchanged.
			bool swapAxes = XYD.A(line) == 0.0;
			// The line is handled as lineU·u + lineV·v + YYD = 0, and v, the coordinate paired
			// with cornerV, is the unknown of the quadratic. When both line coefficients are zero,
			// quadraticA and quadraticB both come out zero, so the guard below skips solving and
			// the list stays empty.
			double lineU = swapAxes ? ZYD.A(line) : XYD.A(line);
			double lineV = swapAxes ? XYD.A(line) : ZYD.A(line);
			double cornerU = swapAxes ? cornerY : cornerX;
			double cornerV = swapAxes ? cornerX : cornerY;
			// Substituting u = (−lineV·v − YYD)/lineU into the circle equation and multiplying by
			// lineU² gives these three coefficients. For example, with lineU 1, lineV −1, YYD 0,
			// the corner at the origin and a distance of √2: offset 0, A 2, B 0, C −2, so v = ±1
			// and u = v, which gives the points (1,1) and (−1,−1).
			offset = YYD.A(line) + lineU * cornerU;
			quadraticA = lineU * lineU + lineV * lineV;
			quadraticB = (-2.0) * lineU * lineU * cornerV + 2.0 * lineV * offset;

			quadraticC = lineU * lineU * cornerV * cornerV +
				offset * offset - lineU * lineU * distance * distance;

			double[] coefficients = new double[3] {
				quadraticA,
				quadraticB,
				quadraticC
			};

			// Solving is skipped only when both leading coefficients are exactly zero, since
			// nothing remains to solve for.
			if(quadraticA != 0.0 || quadraticB != 0.0) {
				Ixtador.Framework.Util.ComplexNumber[] roots = XJC.A(coefficients);
				for(int k = 0; k < roots.Length; k++) {
					// This is an exact comparison with zero and uses no tolerance, so any root for
					// which WJC.A is not exactly 0.0 produces no point.
					if(WJC.A(ref roots[k]) == 0.0) {
						Ixtador.Framework.Shapes.IxtadorPoint point = OM.A();
						double rootValue = VJC.A(ref roots[k]);
						double otherValue = (-lineV * rootValue - YYD.A(line)) / lineU;
						FS.A(point, (float)(swapAxes ? otherValue : rootValue));
						// The remaining coordinate is recovered from the line equation by dividing
						// by the coefficient chosen above.
						IS.A(point, (float)(swapAxes ? rootValue : otherValue));
						float firstAngle = YKC.A(JS.A(first), GS.A(first));
						float firstDistance = KZD.A(JS.A(first), firstAngle, point);

						float secondAngle = YKC.A(JS.A(second), GS.A(second));
						float secondDistance = KZD.A(JS.A(second), secondAngle, point);
						// The second line is checked only when the first one fails, so each root
						// adds its point at most once.
						if(VIC.A(firstDistance, radius, 0.001f)) {
							APC.A(points, point);
						}
						else {
							if(VIC.A(secondDistance, radius, 0.001f)) {
								APC.A(points, point);
							}
						}
					}
				}
			}

			return points;
		}

		/// <summary>
		/// Builds a temporary line from the polyline segment closest to the pick point and hands
		/// the pair to the line-line path. The indices wrap modulo the vertex count: with 4
		/// vertices, segment 3 runs from vertex 3 to vertex 0. The reference must be an
		/// IxtadorLine.
		/// </summary>
		private static bool CreateLinePolylineFillet(
			Ixtador.Framework.Shapes.IxtadorLine line,
			Ixtador.Framework.Shapes.IxtadorPolyline polyline,
			Ixtador.Framework.Shapes.IxtadorPoint pick,
			float radius,
			Ixtador.Framework.Shapes.IxtadorShape reference,
			out Ixtador.Framework.Shapes.IxtadorEllipticalArc fillet) {
			fillet = null;
			int segment = 0;
			segment = FindNearestSegmentIndex(polyline, pick);
			Ixtador.Framework.Shapes.IxtadorLine segmentLine = (Ixtador.Framework.Shapes.IxtadorLine)
				KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.Line);
			MM.A(JS.A(segmentLine),
				DKC.A(GKC.A(polyline), segment % ZIC.A(GKC.A(polyline))));
			MM.A(GS.A(segmentLine),
				DKC.A(GKC.A(polyline), (segment + 1) % ZIC.A(GKC.A(polyline))));
			return CreateLineLineFillet(line, segmentLine, radius,
				(Ixtador.Framework.Shapes.IxtadorLine)reference, out fillet);
		}

		/// <summary>
		/// The pick belongs to this polyline and otherPick to the other shape. A line partner needs
		/// no pick of its own. The reference is cast to IxtadorLine for polyline pairs and to
		/// IxtadorPolyline for an arc partner.
		/// </summary>
		private static bool CreateFilletFromPolyline(
			Ixtador.Framework.Shapes.IxtadorPolyline polyline,
			Ixtador.Framework.Shapes.IxtadorShape other,
			Ixtador.Framework.Shapes.IxtadorPoint pick,
			Ixtador.Framework.Shapes.IxtadorPoint otherPick,
			float radius,
			Ixtador.Framework.Shapes.IxtadorShape reference,
			out Ixtador.Framework.Shapes.IxtadorEllipticalArc fillet) {
			bool created = false;
			fillet = null;

			switch (XR.A(other)) {
				case Ixtador.Framework.Shapes.IxtadorShapeType.Line: {
						created = CreateLinePolylineFillet(
							(Ixtador.Framework.Shapes.IxtadorLine)other,
							polyline, pick, radius,
							reference, out fillet);
					} break;
				case Ixtador.Framework.Shapes.IxtadorShapeType.Polyline: {
						Ixtador.Framework.Shapes.IxtadorPolyline otherPolyline =
							(Ixtador.Framework.Shapes.IxtadorPolyline)other;
						created = CreatePolylinePolylineFillet(polyline, otherPolyline, pick, otherPick, radius,
							(Ixtador.Framework.Shapes.IxtadorLine)reference, out fillet);
					} break;
				case Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc: {
						created = CreateArcPolylineFillet(
							(Ixtador.Framework.Shapes.IxtadorEllipticalArc)other,
							polyline, pick, radius,
							(Ixtador.Framework.Shapes.IxtadorPolyline)reference, out fillet);
					}
					break;
			}

			return created;
		}

		/// <summary>
		/// Fillets two polyline segments through the line-line path. If both picks fall on the same
		/// segment of the same polyline object, nothing is created and the result is false. Picks
		/// on segments 1 and 2 of one polyline, or on any two different polylines, go ahead.
		/// </summary>
		private static bool CreatePolylinePolylineFillet(
			Ixtador.Framework.Shapes.IxtadorPolyline first,
			Ixtador.Framework.Shapes.IxtadorPolyline second,
			Ixtador.Framework.Shapes.IxtadorPoint firstPick,
			Ixtador.Framework.Shapes.IxtadorPoint secondPick,
			float radius,
			Ixtador.Framework.Shapes.IxtadorLine reference,
			out Ixtador.Framework.Shapes.IxtadorEllipticalArc fillet) {
			bool created = false;
			bool differentSegments = false;
			fillet = null;
			int firstSegment = 0;
			int secondSegment = 0;
			firstSegment = FindNearestSegmentIndex(first, firstPick);
			secondSegment = FindNearestSegmentIndex(second, secondPick);
			// Identity is decided by reference, so two distinct polylines with equal vertices
			// still count as different.
			if((object)first == (object)second) {
				if(firstSegment != secondSegment) {
					differentSegments = true;
				}
			}
			else {
				differentSegments = true;
			}

			if(differentSegments) {
				Ixtador.Framework.Shapes.IxtadorLine firstLine = (Ixtador.Framework.Shapes.IxtadorLine)
					KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.Line);
				MM.A(JS.A(firstLine),
					DKC.A(GKC.A(first), firstSegment % ZIC.A(GKC.A(first))));
				MM.A(GS.A(firstLine),
					DKC.A(GKC.A(first), (firstSegment + 1) % ZIC.A(GKC.A(first))));
				Ixtador.Framework.Shapes.IxtadorLine secondLine = (Ixtador.Framework.Shapes.IxtadorLine)
					KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.Line);
				MM.A(JS.A(secondLine),
					DKC.A(GKC.A(second), secondSegment % ZIC.A(GKC.A(second))));
				MM.A(GS.A(secondLine),
					DKC.A(GKC.A(second), (secondSegment + 1) % ZIC.A(GKC.A(second))));
				created = CreateLineLineFillet(firstLine, secondLine, radius, reference, out fillet);
			}

			return created;
		}

		/// <summary>
		/// The reference is already typed as a polyline, because each path that starts from an arc
		/// reads its vertices to choose sides.
		/// </summary>
		private static bool CreateFilletFromArc(
			Ixtador.Framework.Shapes.IxtadorEllipticalArc arc,
			Ixtador.Framework.Shapes.IxtadorShape other,
			Ixtador.Framework.Shapes.IxtadorPoint otherPick,
			float radius,
			Ixtador.Framework.Shapes.IxtadorPolyline reference,
			out Ixtador.Framework.Shapes.IxtadorEllipticalArc fillet) {
			bool created = false;
			fillet = null;

			switch (XR.A(other)) {
				case Ixtador.Framework.Shapes.IxtadorShapeType.Line: {
						Ixtador.Framework.Shapes.IxtadorLine line =
							(Ixtador.Framework.Shapes.IxtadorLine)other;
						created = CreateArcLineFillet(arc, line, radius, reference,
							out fillet);
					} break;
				case Ixtador.Framework.Shapes.IxtadorShapeType.Polyline: {
						Ixtador.Framework.Shapes.IxtadorPolyline polyline =
							(Ixtador.Framework.Shapes.IxtadorPolyline)other;
						created = CreateArcPolylineFillet(arc, polyline, otherPick, radius, reference,
							out fillet);
					} break;
				case Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc: {
						Ixtador.Framework.Shapes.IxtadorEllipticalArc otherArc =
							(Ixtador.Framework.Shapes.IxtadorEllipticalArc)other;
						created = CreateArcArcFillet(arc, otherArc, radius,
							reference,
							out fillet);
					} break;
			}

			return created;
		}

		/// <summary>
		/// Passes straight through to ComputeArcLineFillet, so the arc-line case behaves the same
		/// whichever shape was picked first.
		/// </summary>
		private static bool CreateArcLineFillet(
			Ixtador.Framework.Shapes.IxtadorEllipticalArc arc,
			Ixtador.Framework.Shapes.IxtadorLine line,
			float radius,
			Ixtador.Framework.Shapes.IxtadorPolyline reference,
			out Ixtador.Framework.Shapes.IxtadorEllipticalArc fillet) {
			fillet = null;
			return ComputeArcLineFillet(arc, line, radius, reference, out fillet);
		}

		/// <summary>
		/// Uses the segment nearest the pick point as a temporary line, with indices wrapping as in
		/// CreateLinePolylineFillet. FindNearestSegmentIndex starts at 0 and only raises the index,
		/// so the check below always passes.
		/// </summary>
		private static bool CreateArcPolylineFillet(
			Ixtador.Framework.Shapes.IxtadorEllipticalArc arc,
			Ixtador.Framework.Shapes.IxtadorPolyline polyline,
			Ixtador.Framework.Shapes.IxtadorPoint pick,
			float radius,
			Ixtador.Framework.Shapes.IxtadorPolyline reference,
			out Ixtador.Framework.Shapes.IxtadorEllipticalArc fillet) {
			bool created = false;
			int segment = 0;
			fillet = null;

			segment = FindNearestSegmentIndex(polyline, pick);
			if(segment >= 0) {
				Ixtador.Framework.Shapes.IxtadorLine segmentLine = (Ixtador.Framework.Shapes.IxtadorLine)
					KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.Line);
				MM.A(JS.A(segmentLine),
					DKC.A(GKC.A(polyline), segment % ZIC.A(GKC.A(polyline))));
				MM.A(GS.A(segmentLine),
					DKC.A(GKC.A(polyline), (segment + 1) % ZIC.A(GKC.A(polyline))));
				created = ComputeArcLineFillet(arc, segmentLine, radius, reference, out fillet);
			}

			return created;
		}

		/// <summary>
		/// Chooses the offset sides from vertex 1 of the reference polyline, then builds the
		/// fillet. A reference with fewer than two vertices gives false.
		/// </summary>
		private static bool ComputeArcLineFillet(
			Ixtador.Framework.Shapes.IxtadorEllipticalArc arc,
			Ixtador.Framework.Shapes.IxtadorLine line,
			float radius,
			Ixtador.Framework.Shapes.IxtadorPolyline reference,
			out Ixtador.Framework.Shapes.IxtadorEllipticalArc fillet) {
			ArcLineOffsetSides sides = new ArcLineOffsetSides();
			bool created = false;
			fillet = null;
			float centerDistance = 0f;
			double lineSide = 0.0;
			if(ZIC.A(GKC.A(reference)) >= 2) {
				// The arc is offset outward only when this TIB.A result is strictly greater than
				// SJC.A(arc). An equal value counts as inside.
				centerDistance = TIB.A(YXC.A(DKC.A(GKC.A(reference), 1), QJC.A(arc)));

				lineSide = GZD.A(line, DKC.A(GKC.A(reference), 1));

				if(centerDistance > SJC.A(arc)) {
					sides.ArcOutside = true;
				}
				else {
					sides.ArcOutside = false;
				}

				// LinePositive is true when the sign of lineSide and the sign of the YKC.A result
				// agree. lineSide ≥ 0 with an angle > 0 gives true, and lineSide < 0 with an angle
				// ≤ 0 gives true; the two mixed cases give false. Zero counts as non-negative for
				// lineSide and as non-positive for the angle.
				if(lineSide >= 0.0) {
					if(YKC.A(JS.A(line), GS.A(line)) > 0f) {
						sides.LinePositive = true;
					}
					else {
						sides.LinePositive = false;
					}
				}
				else {
					if(YKC.A(JS.A(line), GS.A(line)) > 0f) {
						sides.LinePositive = false;
					}
					else {
						sides.LinePositive = true;
					}
				}

				created = BuildArcLineFillet(arc, line, reference, sides, radius, out fillet);
			}

			return created;
		}

		/// <summary>
		/// Intersects an offset of the arc with an offset of the line to get candidate centers. It
		/// keeps the first candidate on the same side of the DZD.A line as reference vertex 0, and
		/// then checks it with IsPointOnValidSide.
		/// </summary>
		private static bool BuildArcLineFillet(
			Ixtador.Framework.Shapes.IxtadorEllipticalArc arc,
			Ixtador.Framework.Shapes.IxtadorLine line,
			Ixtador.Framework.Shapes.IxtadorPolyline reference,
			ArcLineOffsetSides sides,
			float radius,
			out Ixtador.Framework.Shapes.IxtadorEllipticalArc fillet) {
			bool created = false;
			fillet = null;

			float lineAngle = 0f;
			lineAngle = YKC.A(JS.A(line), GS.A(line));

			// The edits below are made on the objects that LKC.A returns for the arc and the line.
			Ixtador.Framework.Shapes.IxtadorEllipticalArc offsetArc =
				(Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(arc);
			Ixtador.Framework.Shapes.IxtadorLine offsetLine =
				(Ixtador.Framework.Shapes.IxtadorLine)LKC.A(line);
			WSD.A(offsetArc, 0f);
			VSD.A(offsetArc, (float)System.Math.PI * 2f);
			VUD.A(offsetArc, RSD.A(
				Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc));
			// For an SJC.A value of 10 and a radius of 2, the offset value is 12 outside and 8
			// inside. A radius above SJC.A(arc) makes the inside value negative, and it is passed
			// on as it stands.
			if(sides.ArcOutside) {
				YUD.A(offsetArc, SJC.A(arc) + radius);
			}
			else {
				YUD.A(offsetArc, SJC.A(arc) - radius);
			}

			// Both endpoints move by the same vector, so offsetLine keeps the direction and length
			// of the line. LinePositive only flips the sign of that vector.
			if(sides.LinePositive) {
				IS.A(JS.A(offsetLine), (float)(LK.A(JS.A(line)) + radius * WL.A(lineAngle)));
				IS.A(GS.A(offsetLine), (float)(LK.A(GS.A(line)) + radius * WL.A(lineAngle)));

				FS.A(JS.A(offsetLine), (float)(KK.A(JS.A(line)) - radius * XL.A(lineAngle)));
				FS.A(GS.A(offsetLine), (float)(KK.A(GS.A(line)) - radius * XL.A(lineAngle)));
			}
			else {
				IS.A(JS.A(offsetLine), (float)(LK.A(JS.A(line)) - radius * WL.A(lineAngle)));
				IS.A(GS.A(offsetLine), (float)(LK.A(GS.A(line)) - radius * WL.A(lineAngle)));
				FS.A(JS.A(offsetLine), (float)(KK.A(JS.A(line)) + radius * XL.A(lineAngle)));
				FS.A(GS.A(offsetLine), (float)(KK.A(GS.A(line)) + radius * XL.A(lineAngle)));
			}

			System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> intersections = null;
			intersections = CPC.A();
			IntersectArcWithLine(offsetArc, offsetLine, intersections);
			if(ZIC.A(intersections) > 0) {
				Ixtador.Framework.DataStructures.LineEquation radial = DZD.A(line, QJC.A(arc));
				int found = -1;
				// Vertex 0 of the reference sets which side of the radial line is wanted. A
				// product > 0 needs both values nonzero with the same sign, so a point with a side
				// value of 0 is never chosen. For example, with referenceSide 3, a point at −1
				// gives −3 and is skipped, while a point at 2 gives 6 and is taken.
				double referenceSide = BZD.A(radial, DKC.A(GKC.A(reference), 0));

				for(int k = 0; k < ZIC.A(intersections); k++) {
					if(BZD.A(radial, DKC.A(intersections, k)) * referenceSide > 0.0) {
						found = k;
						break;
					}
				}

				if(found >= 0) {
					created = IsPointOnValidSide(DKC.A(intersections, found), reference);
					if(created) {
						Ixtador.Framework.Shapes.IxtadorPoint center = BPC.A(DKC.A(intersections, found));

						fillet = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)
							KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc);
						VUD.A(fillet, RSD.A(
							Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc));
						XUD.A(fillet, 1f);
						WSD.A(fillet, 0f);
						VSD.A(fillet, (float)System.Math.PI * 2f);
						KXD.A(fillet, BPC.A(center));
						YUD.A(fillet, radius);
					}
				}
			}

			return created;
		}

		/// <summary>
		/// Appends to points the places where the line meets the ellipse of the arc, after applying
		/// the same KKC.A adjustment to both. Points come from the unadjusted line's endpoints, and
		/// roots outside 0..1 are kept, so intersections beyond the segment's ends are included.
		/// </summary>
		private static void IntersectArcWithLine(
			Ixtador.Framework.Shapes.IxtadorEllipticalArc arc,
			Ixtador.Framework.Shapes.IxtadorLine line,
			System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> points) {
			double lineDx = 0.0;
			double lineDy = 0.0;
			double startDx = 0.0;
			double startDy = 0.0;
			double quadraticA = 0.0;
			double quadraticB = 0.0;
			double quadraticC = 0.0;
			double radiusX = 0.0;
			double radiusY = 0.0;
			Ixtador.Framework.Shapes.IxtadorLine rotatedLine =
				(Ixtador.Framework.Shapes.IxtadorLine)LKC.A(line);
			KKC.A(rotatedLine, (-IKC.A(arc)));

			Ixtador.Framework.Shapes.IxtadorEllipticalArc rotatedArc =
				(Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(arc);
			KKC.A(rotatedArc, (-IKC.A(arc)));

			// radiusY is RJC.A times radiusX. The code below substitutes start + t·(lineDx,
			// lineDy) into ry²·x² + rx²·y² = rx²·ry², taken relative to the arc center, and this
			// gives the quadratic in t.
			radiusX = SJC.A(rotatedArc);
			radiusY = RJC.A(rotatedArc) * radiusX;
			lineDx = LK.A(GS.A(rotatedLine)) - LK.A(JS.A(rotatedLine));

			lineDy = KK.A(GS.A(rotatedLine)) - KK.A(JS.A(rotatedLine));
			startDx = LK.A(JS.A(rotatedLine)) - LK.A(QJC.A(rotatedArc));
			startDy = KK.A(JS.A(rotatedLine)) - KK.A(QJC.A(rotatedArc));
			// Worked case: rx = ry = 5, center at the origin, line from (−10,0) to (10,0). This
			// gives A 10000, B −10000, C 1875, so t is 0.25 or 0.75, and the points are (−5,0) and
			// (5,0).
			quadraticA = radiusY * radiusY * lineDx * lineDx + radiusX * radiusX * lineDy * lineDy;
			quadraticB = radiusY * radiusY * 2.0 * lineDx * startDx + radiusX * radiusX * 2.0 * lineDy * startDy;

			quadraticC = radiusY * radiusY * startDx * startDx + radiusX * radiusX * startDy * startDy -
				radiusX * radiusX * radiusY * radiusY;
			double[] coefficients = new double[3]
				{
					quadraticA,
					quadraticB,
					quadraticC
				};
			// When the line's start and end coincide, A and B are both zero and no points are
			// added.
			if(quadraticA != 0.0 || quadraticB != 0.0) {
				Ixtador.Framework.Util.ComplexNumber[] roots = XJC.A(coefficients);
				for(int k = 0; k < roots.Length; k++) {
					if(WJC.A(ref roots[k]) == 0.0) {
						// The root is a position along the line, and it is applied to the original
						// line and not to the adjusted one.
						Ixtador.Framework.Shapes.IxtadorPoint point =
							Interpolate((float)VJC.A(ref roots[k]), JS.A(line), GS.A(line));

						APC.A(points, point);
					}
				}
			}
		}

		/// <summary>
		/// Decides, for each arc separately, whether vertex 1 of the reference lies strictly beyond
		/// SJC.A of that arc; that sets whether the arc's offset grows or shrinks. A reference with
		/// one vertex or none gives false.
		/// </summary>
		private static bool CreateArcArcFillet(
			Ixtador.Framework.Shapes.IxtadorEllipticalArc first,
			Ixtador.Framework.Shapes.IxtadorEllipticalArc second,
			float radius,
			Ixtador.Framework.Shapes.IxtadorPolyline reference,
			out Ixtador.Framework.Shapes.IxtadorEllipticalArc fillet) {
			bool created = false;
			fillet = null;

			ArcArcOffsetSides sides = new ArcArcOffsetSides();
			if(ZIC.A(GKC.A(reference)) > 1) {
				float firstDistance = TIB.A(YXC.A(DKC.A(GKC.A(reference), 1), QJC.A(first)));

				float secondDistance = TIB.A(YXC.A(DKC.A(GKC.A(reference), 1), QJC.A(second)));

				if(firstDistance > SJC.A(first)) {
					sides.FirstOutside = true;
				}
				else {
					sides.FirstOutside = false;
				}

				if(secondDistance > SJC.A(second)) {
					sides.SecondOutside = true;
				}
				else {
					sides.SecondOutside = false;
				}

				created = BuildArcArcFillet(first, second, sides, radius, reference, out fillet);
			}

			return created;
		}

		/// <summary>
		/// Offsets both arcs by the radius and intersects them. A candidate is used only when at
		/// least two intersections exist, because the first two define the chord that separates the
		/// candidates. The first intersection on the same side of the chord as reference vertex 0
		/// is then confirmed with IsPointOnValidSide.
		/// </summary>
		private static bool BuildArcArcFillet(
			Ixtador.Framework.Shapes.IxtadorEllipticalArc first,
			Ixtador.Framework.Shapes.IxtadorEllipticalArc second,
			ArcArcOffsetSides sides,
			float radius,
			Ixtador.Framework.Shapes.IxtadorPolyline reference,
			out Ixtador.Framework.Shapes.IxtadorEllipticalArc fillet) {
			bool created = false;
			fillet = null;
			int found = -1;
			float tolerance = 0.00001f;
			Ixtador.Framework.Shapes.IxtadorEllipticalArc offsetFirst =
				(Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(first);
			Ixtador.Framework.Shapes.IxtadorEllipticalArc offsetSecond =
				(Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(second);
			WSD.A(offsetFirst, 0f);
			VSD.A(offsetFirst, (float)System.Math.PI * 2f);
			VUD.A(offsetFirst, RSD.A(
				Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc));
			WSD.A(offsetSecond, 0f);
			VSD.A(offsetSecond, (float)System.Math.PI * 2f);
			VUD.A(offsetSecond, RSD.A(
				Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc));
			// Each offset value follows the same rule as in BuildArcLineFillet: SJC.A plus the
			// radius when outside, minus the radius when inside.
			if(sides.FirstOutside) {
				YUD.A(offsetFirst, SJC.A(first) + radius);
			}
			else {
				YUD.A(offsetFirst, SJC.A(first) - radius);
			}

			if(sides.SecondOutside) {
				YUD.A(offsetSecond, SJC.A(second) + radius);
			}
			else {
				YUD.A(offsetSecond, SJC.A(second) - radius);
			}

			System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> intersections = null;
			intersections = CPC.A();
			IntersectArcs(offsetFirst, offsetSecond, intersections);
			if(ZIC.A(intersections) > 1) {
				Ixtador.Framework.DataStructures.LineEquation chord =
					IZD.A(
					DKC.A(intersections, 0),
					DKC.A(intersections, 1),
					ZXC.A(DKC.A(intersections, 0), DKC.A(intersections, 1)));

				// The tolerance test applies to referenceSide, which is the same for every k. A
				// reference vertex within 0.00001 of the chord therefore rejects every candidate.
				double referenceSide = BZD.A(chord, DKC.A(GKC.A(reference), 0));
				for(int k = 0; k < ZIC.A(intersections); k++) {
					if(BZD.A(chord, DKC.A(intersections, k)) * referenceSide > 0.0 &&
						!VIC.A((float)referenceSide, 0f, tolerance)) {
						found = k;
						break;
					}
				}

				if(found >= 0) {
					created = IsPointOnValidSide(DKC.A(intersections, found), reference);
					if(created) {
						Ixtador.Framework.Shapes.IxtadorPoint center = BPC.A(DKC.A(intersections, found));

						fillet = (Ixtador.Framework.Shapes.IxtadorEllipticalArc)
							KS.A(Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc);
						VUD.A(fillet, RSD.A(
							Ixtador.Framework.Shapes.Manipulator.IxtadorManipulatorType.EllipticalArc));
						XUD.A(fillet, 1f);
						WSD.A(fillet, 0f);
						VSD.A(fillet, (float)System.Math.PI * 2f);
						KXD.A(fillet, BPC.A(center));
						YUD.A(fillet, radius);
					}
				}
			}

			return created;
		}

		/// <summary>
		/// Appends to points the intersections of two elliptical arcs. It applies KKC.A with
		/// −IKC.A(first) to both, builds a quartic in a parameter, and checks each real root by
		/// mapping its point through the second arc's frame. Passing the same object twice returns
		/// no points.
		/// </summary>
		private static void IntersectArcs(
			Ixtador.Framework.Shapes.IxtadorEllipticalArc first,
			Ixtador.Framework.Shapes.IxtadorEllipticalArc second,
			System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> points) {
			float tolerance = 0.000001f;
			if((object)first != (object)second) {

				Ixtador.Framework.Shapes.IxtadorEllipticalArc rotatedSecond =
					(Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(second);
				KKC.A(rotatedSecond, (-IKC.A(first)));

				Ixtador.Framework.Shapes.IxtadorEllipticalArc rotatedFirst =
					(Ixtador.Framework.Shapes.IxtadorEllipticalArc)LKC.A(first);
				KKC.A(rotatedFirst, (-IKC.A(first)));

				float firstRadiusX = SJC.A(rotatedFirst);
				float firstRadiusY = RJC.A(rotatedFirst) * firstRadiusX;
				float secondRadiusX = SJC.A(rotatedSecond);
				float secondRadiusY = RJC.A(rotatedSecond) * secondRadiusX;
				double cosRotation = XL.A(IKC.A(rotatedSecond));
				double sinRotation = WL.A(IKC.A(rotatedSecond));
				double firstCenterX = LK.A(QJC.A(rotatedFirst));
				double firstCenterY = KK.A(QJC.A(rotatedFirst));
				double secondCenterX = LK.A(QJC.A(rotatedSecond));
				double secondCenterY = KK.A(QJC.A(rotatedSecond));

				double termA = 0.0;
				double termU = 0.0;
				double termV = 0.0;
				double termW = 0.0;
				double weightX = 0.0;
				double weightY = 0.0;
				double radiusProduct = 0.0;
				double crossTerm = 0.0;
				double centerDx = 0.0;
				double centerDy = 0.0;
				double termD = 0.0;
				double constantTerm = 0.0;
				double coefficient0 = 0.0;
				double coefficient1 = 0.0;
				double coefficient2 = 0.0;
				double coefficient3 = 0.0;
				double coefficient4 = 0.0;
				// radiusProduct, crossTerm, weightX and weightY depend only on the second arc.
				// centerDx and centerDy are measured from the second center to the first.
				radiusProduct = secondRadiusX * secondRadiusX * secondRadiusY * secondRadiusY *
					(cosRotation * cosRotation + sinRotation * sinRotation) *
					(cosRotation * cosRotation + sinRotation * sinRotation);

				crossTerm = 2.0 * cosRotation * sinRotation *
					(secondRadiusY * secondRadiusY - secondRadiusX * secondRadiusX);

				centerDx = firstCenterX - secondCenterX;
				centerDy = firstCenterY - secondCenterY;
				weightX = secondRadiusY * secondRadiusY * cosRotation * cosRotation +
					secondRadiusX * secondRadiusX * sinRotation * sinRotation;
				weightY = secondRadiusY * secondRadiusY * sinRotation * sinRotation +
					secondRadiusX * secondRadiusX * cosRotation * cosRotation;
				termA = weightX * firstRadiusX * firstRadiusX;
				termD = weightY * firstRadiusY * firstRadiusY;
				termU = 2.0 * centerDx * weightX * firstRadiusX +
					crossTerm * centerDy * firstRadiusX;

				termV = 2.0 * centerDy * weightY * firstRadiusY +
					crossTerm * centerDx * firstRadiusY;

				termW = crossTerm * firstRadiusX * firstRadiusY;
				constantTerm = weightX * centerDx * centerDx + weightY * centerDy * centerDy +
					crossTerm * centerDx * centerDy - radiusProduct;

				// The five coefficients are built in pairs: coefficient0 and coefficient4 differ
				// only in the sign of termU, and coefficient1 and coefficient3 only in the sign of
				// termW. HKC.A receives them as floats, so some double precision is lost.
				coefficient0 = termA + constantTerm - termU;
				coefficient1 = 2.0 * termV - 2.0 * termW;
				coefficient2 = 4.0 * termD + 2.0 * constantTerm - 2.0 * termA;

				coefficient3 = 2.0 * termV + 2.0 * termW;
				coefficient4 = termA + constantTerm + termU;
				float[] coefficients = new float[5]
					{
						(float)coefficient0,
						(float)coefficient1,
						(float)coefficient2,
						(float)coefficient3,
						(float)coefficient4
					};
				// Solving is skipped only when the first four coefficients are all exactly zero;
				// coefficient4 is not tested.
				if(coefficient0 != 0.0 || coefficient1 != 0.0 || coefficient2 != 0.0 || coefficient3 != 0.0) {
					Ixtador.Framework.Util.ComplexNumber[] roots = HKC.A(coefficients);
					for(int k = 0; k < roots.Length; k++) {
						if(WJC.A(ref roots[k]) == 0.0) {
							// Each real root gives an angle of 2·CLC.A(root) and a second angle π
							// further on, and both are passed through EJC.A. At most one of the
							// two adds a point.
							double angle = 2.0 * CLC.A((double)VJC.A(ref roots[k]));

							double oppositeAngle = angle + System.Math.PI;

							angle = EJC.A((float)angle);

							oppositeAngle = EJC.A((float)oppositeAngle);

							Ixtador.Framework.Shapes.IxtadorPoint candidate = OM.A();
							double projectedV = 0.0;
							double projectedU = 0.0;
							Ixtador.Framework.Shapes.IxtadorPoint mapped = OM.A();
							bool yMatches = false;
							// projectedU and projectedV express the candidate's offset from the
							// second center in the second arc's axes, scaled by its radii. Mapping
							// them back gives the point that must equal the candidate if it lies
							// on both curves.
							projectedV = (-secondRadiusX * sinRotation * (centerDx + firstRadiusX * XL.A(angle)) +
								secondRadiusX * cosRotation * (centerDy + firstRadiusY * WL.A(angle))) /
								(secondRadiusY * secondRadiusX * (sinRotation * sinRotation + cosRotation * cosRotation));

							projectedU = (secondRadiusY * cosRotation * (centerDx + firstRadiusX * XL.A(angle)) +
								secondRadiusY * sinRotation * (centerDy + firstRadiusY * WL.A(angle))) /
								(secondRadiusY * secondRadiusX * (sinRotation * sinRotation + cosRotation * cosRotation));

							IS.A(candidate, (float)(firstCenterX + firstRadiusX * XL.A(angle)));

							FS.A(candidate, (float)(firstCenterY + firstRadiusY * WL.A(angle)));

							IS.A(mapped, (float)(secondCenterX + secondRadiusX * cosRotation * projectedU -
								secondRadiusY * sinRotation * projectedV));

							FS.A(mapped, (float)(secondCenterY + secondRadiusX * sinRotation * projectedU +
								secondRadiusY * cosRotation * projectedV));

							// Both coordinates must match within 0.000001. The & evaluates both
							// sides, but each side is already a computed boolean.
							bool xMatches = VIC.A(LK.A(candidate), LK.A(mapped), tolerance);

							yMatches = VIC.A(KK.A(candidate), KK.A(mapped), tolerance);

							if(xMatches & yMatches) {
								APC.A(points, BPC.A(candidate));
							}
							else {
								IS.A(candidate, (float)(firstCenterX + firstRadiusX * XL.A(oppositeAngle)));

								FS.A(candidate, (float)(firstCenterY + firstRadiusY * WL.A(oppositeAngle)));

								// The same inverse rotation as the forward check above is used;
								// this branch runs only when the direct angle failed to match.
								projectedV = (-secondRadiusX * sinRotation * (centerDx + firstRadiusX * XL.A(oppositeAngle)) +
									secondRadiusX * cosRotation * (centerDy + firstRadiusY * WL.A(oppositeAngle))) /
									(secondRadiusY * secondRadiusX * (sinRotation * sinRotation + cosRotation * cosRotation));

								projectedU = (secondRadiusY * cosRotation * (centerDx + firstRadiusX * XL.A(oppositeAngle)) +
									secondRadiusY * sinRotation * (centerDy + firstRadiusY * WL.A(oppositeAngle))) /
									(secondRadiusY * secondRadiusX * (sinRotation * sinRotation + cosRotation * cosRotation));

								IS.A(mapped, (float)(secondCenterX + secondRadiusX * cosRotation * projectedU -
									secondRadiusY * sinRotation * projectedV));

								FS.A(mapped, (float)(secondCenterY + secondRadiusX * sinRotation * projectedU +
									secondRadiusY * cosRotation * projectedV));

								bool xMatchesOpposite = VIC.A(LK.A(candidate), LK.A(mapped), tolerance);

								yMatches = VIC.A(KK.A(candidate), KK.A(mapped), tolerance);

								if(xMatchesOpposite & yMatches) {
									APC.A(points, BPC.A(candidate));
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Finds the segment of the polyline nearest the point and applies the side rule for that
		/// segment. The loop covers only segments between consecutive vertices and has no closing
		/// segment, and a tie keeps the earlier segment. A polyline with fewer than two vertices
		/// leaves segment at −1, so the result is false.
		/// </summary>
		private static bool IsPointOnValidSide(
			Ixtador.Framework.Shapes.IxtadorPoint point,
			Ixtador.Framework.Shapes.IxtadorPolyline polyline) {
			bool valid = false;
			System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> vertices = GKC.A(polyline);
			float nearest = System.Single.MaxValue;
			int segment = -1;
			float distance = 0f;
			for(int k = 1; k < ZIC.A(vertices); k++) {
				distance = TIB.A(TWD.A(point, DKC.A(vertices, k - 1), DKC.A(vertices, k)));

				if(distance < nearest) {
					nearest = distance;
					segment = k - 1;
				}
			}

			if(segment >= 0) {
				valid = IsPointOnSegmentSide(point, polyline, segment);
			}

			return valid;
		}

		/// <summary>
		/// Only the first segment (0) and the last segment (vertex count − 2) constrain the point,
		/// which must get a BKC.A result ≥ 0 against that segment. With 4 vertices, segments 0 and
		/// 2 are checked and segment 1 always passes.
		/// </summary>
		private static bool IsPointOnSegmentSide(
			Ixtador.Framework.Shapes.IxtadorPoint point,
			Ixtador.Framework.Shapes.IxtadorPolyline polyline,
			int segment) {
			bool valid = false;
			System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> vertices = GKC.A(polyline);
			if(segment == ZIC.A(GKC.A(polyline)) - 2 || segment == 0) {
				if(BKC.A(point, DKC.A(vertices, segment), DKC.A(vertices, segment + 1)) >= 0f) {
					valid = true;
				}
				else {
					valid = false;
				}
			}
			else {
				valid = true;
			}

			return valid;
		}

		/// <summary>
		/// Expects at least two vertices, since vertices 0 and 1 are read first. A tie keeps the
		/// lower index because the comparison is strict.
		/// </summary>
		private static int FindNearestSegmentIndex(
			Ixtador.Framework.Shapes.IxtadorPolyline polyline,
			Ixtador.Framework.Shapes.IxtadorPoint point) {
			float distance = 0f;
			int nearestIndex = 0;
			System.Collections.Generic.List<Ixtador.Framework.Shapes.IxtadorPoint> vertices = GKC.A(polyline);
			float nearest = TWD.A(point, DKC.A(vertices, 0), DKC.A(vertices, 1));

			nearestIndex = 0;
			// When FKC.A is true, the loop runs one step further so that it includes the segment
			// from the last vertex back to vertex 0. With 4 vertices, this covers segments 0 to 3,
			// and segment 3 uses vertices 3 and 4 % 4 = 0; without it, only segments 0 to 2 are
			// covered.
			int limit = FKC.A(polyline) ?
				ZIC.A(vertices) + 1 :
				ZIC.A(vertices);

			for(int k = 2; k < limit; k++) {
				distance = TWD.A(point,
					DKC.A(vertices, (k - 1) % ZIC.A(vertices)),
					DKC.A(vertices, k % ZIC.A(vertices)));

				if(distance < nearest) {
					nearest = distance;
					nearestIndex = k - 1;
				}
			}

			return nearestIndex;
		}

		/// <summary>
		/// A ratio of 0 gives start, 1 gives end, and values outside 0..1 extend beyond them. A
		/// ratio of 0.25 from (−10,0) to (10,0) gives (−5,0).
		/// </summary>
		private static Ixtador.Framework.Shapes.IxtadorPoint Interpolate(
			float ratio,
			Ixtador.Framework.Shapes.IxtadorPoint start,
			Ixtador.Framework.Shapes.IxtadorPoint end) {
			Ixtador.Framework.Shapes.IxtadorPoint point = OM.A();
			IS.A(point,
				ratio * (LK.A(end) - LK.A(start)) + LK.A(start));
			FS.A(point,
				ratio * (KK.A(end) - KK.A(start)) + KK.A(start));
			return point;
		}

		/// <summary>
		/// Public entry point that dispatches on the first shape's type. firstPick is used only
		/// when the first shape is a polyline, while secondPick is passed on for the second shape.
		/// When the first shape is an arc, the reference is cast to IxtadorPolyline here; for a
		/// line, the cast depends on the second shape. An unhandled type returns false with fillet
		/// null.
		/// </summary>
		public static bool CreateFillet(
			Ixtador.Framework.Shapes.IxtadorShape first,
			Ixtador.Framework.Shapes.IxtadorShape second,
			Ixtador.Framework.Shapes.IxtadorPoint firstPick,
			Ixtador.Framework.Shapes.IxtadorPoint secondPick,
			float radius,
			Ixtador.Framework.Shapes.IxtadorShape reference,
			out Ixtador.Framework.Shapes.IxtadorEllipticalArc fillet) {
			bool created = false;
			fillet = null;

			switch (XR.A(first)) {
				case Ixtador.Framework.Shapes.IxtadorShapeType.Line: {
						Ixtador.Framework.Shapes.IxtadorLine line =
							(Ixtador.Framework.Shapes.IxtadorLine)first;
						created = CreateFilletFromLine(line, second, secondPick, radius,
							reference, out fillet);
					} break;
				case Ixtador.Framework.Shapes.IxtadorShapeType.Polyline: {
						Ixtador.Framework.Shapes.IxtadorPolyline polyline =
							(Ixtador.Framework.Shapes.IxtadorPolyline)first;
						created = CreateFilletFromPolyline(polyline, second, firstPick, secondPick,
							radius, reference, out fillet);
					} break;
				case Ixtador.Framework.Shapes.IxtadorShapeType.EllipticalArc: {
						Ixtador.Framework.Shapes.IxtadorEllipticalArc arc =
							(Ixtador.Framework.Shapes.IxtadorEllipticalArc)first;
						created = CreateFilletFromArc(arc, second, secondPick,
							radius,
							(Ixtador.Framework.Shapes.IxtadorPolyline)reference, out fillet);
					} break;
			}

			return created;
		}

		/// <summary>
		/// Holds the two side flags that CreateArcArcFillet sets and BuildArcArcFillet reads. A
		/// true flag makes that arc's offset SJC.A plus the radius, and false makes it SJC.A minus
		/// the radius.
		/// </summary>
		private class ArcArcOffsetSides {

			private bool firstOutside;
			private bool secondOutside;

			public ArcArcOffsetSides() {
			}

			public bool FirstOutside {
				get {
					return firstOutside;
				}
				set {
					firstOutside = value;
				}
			}

			public bool SecondOutside {
				get {
					return secondOutside;
				}
				set {
					secondOutside = value;
				}
			}
		}

		/// <summary>
		/// Holds the side choices for the arc-line path: ArcOutside sets whether the arc offset
		/// grows or shrinks, and LinePositive sets the sign of the line's shift. Both
		/// auto-properties default to false until ComputeArcLineFillet sets them.
		/// </summary>
		private class ArcLineOffsetSides {

			public ArcLineOffsetSides() {
			}

			public bool ArcOutside {
				get;
				set;
			}

			public bool LinePositive {
				get;
				set;
			}
		}
	}
}
