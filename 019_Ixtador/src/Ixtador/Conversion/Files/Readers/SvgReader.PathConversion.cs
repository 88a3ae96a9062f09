/*
 * Turns tokenized SVG path data into the program's shape objects and adjusts shapes after they are
 * read. ConvertPathToPath walks the value tokens, gathers the numbers of each command letter and
 * hands each finished command to ApplyPathCommand; a running polyline, the last point and a
 * first-command flag are shared with it through ref parameters. The Bezier helpers build
 * control-point lists from c/C/s/S and q/Q/t/T token runs, passing Y values through Negate.
 * InvertShapes applies Negate to Y per shape type. ExtractShapes finds an element by id, and
 * ParseStyleAttribute applies colour, nested styles, class references and text anchoring from a
 * CSS class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Shapes;
using Ixtador.Conversion.Files.Writers.Svg;
using Ixtador.Conversion.Files.Readers.Svg;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Framework.Factory;
using System.Globalization;
using System.Drawing;
using ImageMagick;
using System.Drawing.Imaging;
using System.Windows.Forms;
using App.Fonts;

namespace Ixtador.Conversion.Files.Readers
{
	public sealed partial class SvgReader : FileReader, IDisposable
	{
		#region Methods 


		// Private Methods 

		private IList<IxtadorShape> ConvertPathToPath(SvgAttribute pathAttribute, int l)
		{
			// The list starts with one empty path. ApplyPathCommand gets the list and may add to
			// it, and the last entry is the one finished after the loop.
			IList<IxtadorShape> pathsList = new List<IxtadorShape>();
			pathsList.Add((IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path));

			// Collects straight-line vertices across commands; it is passed by ref, so
			// ApplyPathCommand can replace it with a new polyline.
			IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

			string currentNumberType;
			string attributeValue = string.Empty;
			float number;
			// Stays false until the first command letter, so numbers that come before any letter
			// are never flushed as a command; that letter then replaces the list unless it is S or
			// s.
			bool isFirstValue = false;
			bool success = false;
			bool isFirstCommand = true;
			IList<float> numberList = new List<float>();
			// Carries the end point of one applied command into the next through ref.
			IxtadorPoint lastPorintOfPrevShape = new IxtadorPoint();
			int position = 0;
			for (int k = 0; k < pathAttribute.Values.Count; ++k)
			{
				ValueInfo valueInfo = pathAttribute.Values[k];
				currentNumberType = valueInfo.AttributeValue;
				if (SvgReader.IsCommand(currentNumberType))
				{
					if (isFirstValue)
					{
						// A new letter ends the previous command, so that command is applied now
						// with the numbers gathered since it. On failure the last path is dropped;
						// the Count check avoids RemoveAt(-1) once the list is empty.
						success = this.ApplyPathCommand(pathsList, ref polyline, attributeValue, numberList,
														ref lastPorintOfPrevShape, ref isFirstCommand, l);
						if (!success)
						{
							if (pathsList.Count > 0)
							{
								pathsList.RemoveAt(pathsList.Count - 1);
							}
						}
					}

					attributeValue = currentNumberType;
					position = 0;
					// For S and s the list is kept, so their numbers are appended after whatever
					// the earlier command, or ApplyPathCommand, left in it.
					if (attributeValue != SvgConstants.RelativeSMove_s)
					{
						if (attributeValue != SvgConstants.AbsoluteSMove_S)
						{
							numberList = new List<float>();
						}
					}
					isFirstValue = true;
				}
				else
				{
					// H, V and A numbers are parsed one by one. For other commands position
					// alternates 0 and 1 over the numbers and is reset at each letter; both
					// branches parse the same way.
					if (attributeValue == SvgConstants.HorizontalLineTo_H ||
						attributeValue == SvgConstants.HorizontalLineTo_h)
					{
						bool parseFloat = Single.TryParse(pathAttribute.Values[k].AttributeValue, out number);
					}
					else if (attributeValue == SvgConstants.VerticalLineTo_V ||
						attributeValue == SvgConstants.VerticalLineTo_v)
					{
						bool parseFloat = Single.TryParse(pathAttribute.Values[k].AttributeValue, out number);
					}
					else if (attributeValue == SvgConstants.ArcTo_A ||
						attributeValue == SvgConstants.ArcTo_a)
					{
						bool parseFloat = Single.TryParse(pathAttribute.Values[k].AttributeValue, out number);
					}
					else
					{
						if (position == 0)
						{
							bool parseFloat = Single.TryParse(pathAttribute.Values[k].AttributeValue, out number);
							++position;
						}
						else
						{
							bool parseFloat = Single.TryParse(pathAttribute.Values[k].AttributeValue, out number);
							position = 0;
						}
					}

					// Single.TryParse sets number to 0 when it fails, so a token that cannot be
					// parsed adds 0 to the list.
					numberList.Add(number);
				}
			}

			// The last command has no following letter to trigger it, so it is applied here; an
			// empty attributeValue means no command letter was ever seen.
			if (!String.IsNullOrEmpty(attributeValue))
			{
				success = this.ApplyPathCommand(pathsList, ref polyline, attributeValue, numberList,
												ref lastPorintOfPrevShape, ref isFirstCommand, l);
				if (!success)
				{
					// As in the loop, the failed command drops the last path, with its pending
					// points.
					pathsList.RemoveAt(pathsList.Count - 1);
					return pathsList;
				}
			}

			// Append polylines to pathsList
			if (polyline.Vertices.Count > 1)
			{
				Subpath subPath = new PolylineSubpath();
				subPath.SetShape(polyline);

				((IxtadorPath)pathsList[pathsList.Count - 1]).SubpathList.Add(subPath);
			}

			// A last path without subpaths is removed, so input that yields no segments can return
			// an empty list.
			if (((IxtadorPath)pathsList[pathsList.Count - 1]).SubpathList.Count == 0)
			{
				pathsList.RemoveAt(pathsList.Count - 1);
			}

			return pathsList;
		}

		private IxtadorShape ConvertPathToLine(SvgAttribute lineAttribute)
		{
			IxtadorShape retLine;
			IxtadorPoint startPoint = new IxtadorPoint();
			List<float> coordinatesList = new List<float>();

			float parsedFloat;
			string previousCommand = string.Empty;

			// Handles only exactly 11 tokens, read as a move letter with two numbers, an arc
			// letter at index 3 and seven arc numbers at indexes 4 to 10. Any other count leaves
			// previousCommand empty and the list empty for CreateShapeForCommand.
			if (lineAttribute.Values.Count == 11)
			{
				if (lineAttribute.Values[0].AttributeValue == SvgConstants.AbsoluteMoveto_M ||
					lineAttribute.Values[0].AttributeValue == SvgConstants.RelativeMovetTo_m)
				{
					startPoint.X = this.GetValueInPoints(lineAttribute.Values[1], Justify.Left);
					startPoint.Y = SvgReader.Negate(this.GetValueInPoints(lineAttribute.Values[2], Justify.Center));
				}

				if (lineAttribute.Values[3].AttributeValue == SvgConstants.ArcTo_a ||
					lineAttribute.Values[3].AttributeValue == SvgConstants.ArcTo_A)
				{
					previousCommand = lineAttribute.Values[3].AttributeValue;

					for (int k = 4; k < lineAttribute.Values.Count; ++k)
					{
						parsedFloat = this.GetValueInPoints(lineAttribute.Values[k], Justify.Right);
						coordinatesList.Add(parsedFloat);
					}
				}
			}

			// When the token at index 3 is not a or A, previousCommand stays empty even if a start
			// point was read.
			retLine = SvgReader.CreateShapeForCommand(previousCommand, startPoint, coordinatesList);
			return retLine;
		}

		/// <summary>
		/// Handles c, C, s and S. The c case uses the numbers as given; the C case adds them to
		/// startPoint, removing Negate from its Y before adding and applying it again after.
		/// FileConversionUtil.ConvertQuadraticToCubicBezier is given cp1 and cp2, which are then
		/// appended with the end point.
		/// </summary>
		private static void ConvertQuadraticToCubicBezier(IxtadorPoint startPoint, string currentCommand, ref IxtadorBezierPath bezierPath, IList<float> coordinates, bool isRelative)
		{
			IxtadorPoint secondPoint = new IxtadorPoint(), thirdPoint;
			IxtadorPoint cp1 = new IxtadorPoint(), cp2 = new IxtadorPoint(), endPoint = new IxtadorPoint();
			IxtadorBezierPath newBezier;
			IxtadorPoint absolutePaired;
			int k, l;
			switch (currentCommand)
			{
				case SvgConstants.RelativeCMove_c:
					{
						thirdPoint = new IxtadorPoint(coordinates[0], SvgReader.Negate(coordinates[1]));
						secondPoint = new IxtadorPoint(coordinates[2], SvgReader.Negate(coordinates[3]));

						FileConversionUtil.ConvertQuadraticToCubicBezier(startPoint, thirdPoint, secondPoint, cp1, cp2);

						// The start point is added only while the path has fewer than four points.
						// An empty path gets start, cp1, cp2 and end (4 points); a second call on
						// those 4 adds only 3, giving 7, as the previous end point starts the new
						// segment.
						if (bezierPath.ControlPoints.Count < 4)
						{
							bezierPath.ControlPoints.Add(startPoint);
						}

						bezierPath.ControlPoints.Add(cp1);
						bezierPath.ControlPoints.Add(cp2);
						bezierPath.ControlPoints.Add(secondPoint);
					} break;
				case SvgConstants.AbsoluteCMove_C:
					{
						thirdPoint = new IxtadorPoint(startPoint.X + coordinates[0],
												  SvgReader.Negate(SvgReader.Negate(startPoint.Y) + coordinates[1]));
						secondPoint = new IxtadorPoint(startPoint.X + coordinates[2],
												   SvgReader.Negate(SvgReader.Negate(startPoint.Y) + coordinates[3]));

						FileConversionUtil.ConvertQuadraticToCubicBezier(startPoint, thirdPoint, secondPoint, cp1, cp2);

						if (bezierPath.ControlPoints.Count < 4)
						{
							bezierPath.ControlPoints.Add(startPoint);
						}

						bezierPath.ControlPoints.Add(cp1);
						bezierPath.ControlPoints.Add(cp2);
						bezierPath.ControlPoints.Add(secondPoint);
					} break;
				case SvgConstants.RelativeSMove_s:
					{
						// The copy keeps the original start, because startPoint is reassigned in
						// the loop. Numbers 0 to 3 only seed thirdPoint and secondPoint; segments
						// are drawn for each later pair, each with a control point reflected about
						// the previous end. With 8 numbers the loop runs for l = 4 and 6, and with
						// only 4 numbers it draws nothing.
						IxtadorPoint temporaryStartPointHolder = startPoint.Clone();
						thirdPoint = new IxtadorPoint(coordinates[0], SvgReader.Negate(coordinates[1]));
						secondPoint = new IxtadorPoint(coordinates[2], SvgReader.Negate(coordinates[3]));

						for (l = 4; l < (coordinates.Count - 1); l += 2)
						{
							thirdPoint = SvgReader.ReflectControlPoint(thirdPoint, secondPoint);

							// Writes the reflected control point back into slots 0 and 1 of the
							// caller's list, so it is there for a following call.
							coordinates[0] = thirdPoint.X;
							coordinates[1] = SvgReader.Negate(thirdPoint.Y);

							startPoint = secondPoint.Clone();
							secondPoint.X = coordinates[l];
							secondPoint.Y = SvgReader.Negate(coordinates[l + 1]);

							FileConversionUtil.ConvertQuadraticToCubicBezier(startPoint, thirdPoint, secondPoint, cp1, cp2);

							// With isRelative each segment goes into a new four-point path. Its
							// first point is index 3 of the previous path, which for a four-point
							// path is its end point.
							if (isRelative == true)
							{
								// This hack helps to draw a new curve shape for each relative operation,
								// in order not to connect different curve shapes
								IxtadorBezierPath newPath = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
								if (bezierPath.ControlPoints.Count == 0)
								{
									newPath.ControlPoints.Add(temporaryStartPointHolder);
								}
								else
								{
									newPath.ControlPoints.Add(bezierPath.ControlPoints[3]);
								}

								newPath.ControlPoints.Add(cp1);
								newPath.ControlPoints.Add(cp2);
								newPath.ControlPoints.Add(secondPoint);
								bezierPath = newPath;
							}
							else
							{
								if (bezierPath.ControlPoints.Count == 0)
								{
									bezierPath.ControlPoints.Add(temporaryStartPointHolder);
								}

								bezierPath.ControlPoints.Add(cp1);
								bezierPath.ControlPoints.Add(cp2);
								bezierPath.ControlPoints.Add(secondPoint);
							}                            
						}

						// The last end point is stored in slots 2 and 3 and everything after index
						// 3 is removed. The caller's list is changed in place and is left with
						// four numbers: the last reflected control point and the last end point.
						coordinates[2] = secondPoint.X;
						coordinates[3] = SvgReader.Negate(secondPoint.Y);

						while (coordinates.Count > 4)
						{
							coordinates.RemoveAt(4);
						}

						break;
					}
				case SvgConstants.AbsoluteSMove_S:
					// A copy of the start with Negate applied to its Y, used as the base that the
					// S offsets are added to before Negate is applied again.
					IxtadorPoint currentStartPoint = startPoint.Clone();
					currentStartPoint.Y = SvgReader.Negate(currentStartPoint.Y);
					thirdPoint = new IxtadorPoint(currentStartPoint.X + coordinates[0],
											  SvgReader.Negate(currentStartPoint.Y + coordinates[1]));
					secondPoint = new IxtadorPoint(currentStartPoint.X + coordinates[2],
											   SvgReader.Negate(currentStartPoint.Y + coordinates[3]));

					for (k = 4; k < (coordinates.Count - 1); k += 2)
					{
						thirdPoint = SvgReader.ReflectControlPoint(thirdPoint, secondPoint);

						coordinates[0] = thirdPoint.X;
						coordinates[1] = SvgReader.Negate(thirdPoint.Y);

						startPoint = secondPoint.Clone();
						absolutePaired = startPoint.Clone();
						absolutePaired.Y = SvgReader.Negate(absolutePaired.Y);
						secondPoint.X = absolutePaired.X + coordinates[k];
						secondPoint.Y = SvgReader.Negate(absolutePaired.Y + coordinates[k + 1]);

						FileConversionUtil.ConvertQuadraticToCubicBezier(startPoint, thirdPoint, secondPoint, cp1, cp2);

						if (isRelative == true)
						{
							newBezier = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
							// Reads index 3 of the current path, so with isRelative the path must
							// already hold at least four points.
							newBezier.ControlPoints.Add(bezierPath.ControlPoints[3]);
							newBezier.ControlPoints.Add(cp1);
							newBezier.ControlPoints.Add(cp2);
							newBezier.ControlPoints.Add(secondPoint);
							bezierPath = newBezier;
						}
						else
						{
							bezierPath.ControlPoints.Add(cp1);
							bezierPath.ControlPoints.Add(cp2);
							bezierPath.ControlPoints.Add(secondPoint);
						}
					}

					coordinates[2] = secondPoint.X;
					coordinates[3] = SvgReader.Negate(secondPoint.Y);

					while (coordinates.Count > 4)
					{
						coordinates.RemoveAt(4);
					}
					break;
			}
		}

		/// <summary>
		/// Walks the tokens of an element that may hold only m, M, c, C, s and S. A curve letter
		/// ends the previous command: after a move, its first two numbers become startPoint; after
		/// a curve, the static overload extends bezierPath and startPoint becomes a copy of its
		/// last point.
		/// </summary>
		private void ConvertQuadraticToCubicBezier(IxtadorBezierPath bezierPath, SvgAttribute lineAttribute, SvgElement lineElement)
		{
			List<float> coordinatesList = new List<float>();
			string currentCommand = string.Empty;
			string attributeValue;
			bool success = true;
			bool isFirstCommand = true;

			float parsedFloat;
			IxtadorPoint startPoint = new IxtadorPoint();
			int positionNumber = 0;
			int k;
			for (k = 0; k < lineAttribute.Values.Count; k++)
			{
				attributeValue = lineAttribute.Values[k].AttributeValue;
				if (SvgReader.IsCommand(attributeValue))
				{
					if (attributeValue == SvgConstants.AbsoluteMoveto_M ||
						attributeValue == SvgConstants.RelativeMovetTo_m)
					{
						currentCommand = attributeValue;
						positionNumber = 0;
						isFirstCommand = true;
					}
					else if (attributeValue == SvgConstants.RelativeCMove_c ||
							 attributeValue == SvgConstants.AbsoluteCMove_C ||
							 attributeValue == SvgConstants.RelativeSMove_s ||
							 attributeValue == SvgConstants.AbsoluteSMove_S)
					{
						if (isFirstCommand)
						{
							if (currentCommand == SvgConstants.AbsoluteMoveto_M ||
								currentCommand == SvgConstants.RelativeMovetTo_m)
							{
								// The move's numbers are read at indexes 0 and 1, so a move
								// followed directly by a curve letter with fewer than two numbers
								// throws.
								startPoint.X = coordinatesList[0];
								startPoint.Y = SvgReader.Negate(coordinatesList[1]);
								coordinatesList = new List<float>();
							}
							else
							{
								SvgReader.ConvertQuadraticToCubicBezier(startPoint, currentCommand, ref bezierPath, coordinatesList, false);
								// The list is replaced only when the previous command was none of
								// c, C, s or S, for example still empty. Otherwise the numbers
								// stay, so an s or S can continue from the four the static
								// overload left.
								if (currentCommand != SvgConstants.RelativeCMove_c &&
									currentCommand != SvgConstants.AbsoluteCMove_C &&
									currentCommand != SvgConstants.RelativeSMove_s &&
									currentCommand != SvgConstants.AbsoluteSMove_S)
								{
									coordinatesList = new List<float>();
								}

								if (bezierPath.ControlPoints.Count > 0)
								{
									startPoint = bezierPath.ControlPoints[bezierPath.ControlPoints.Count - 1].Clone();
								}
							}
						}

						currentCommand = attributeValue;
						positionNumber = 0;
						isFirstCommand = true;
					}
					else
					{
						// Any other letter is logged with the element's line number and clears
						// success. The loop goes on, but the final command is then not applied.
						string errLog = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_AttributeFormatIncorrect,
													  lineElement.LineNo, lineAttribute.Name, lineElement.Name);
						ErrorInformationInstance.ErrorInformation.Add(errLog);
						success = false;
					}
				}
				else
				{
					// Even-indexed numbers of a command use Justify.Left and odd ones
					// Justify.Center, matching x and y of each pair; the count is reset at each
					// letter.
					if (positionNumber == 0)
					{
						parsedFloat = this.GetValueInPoints(lineAttribute.Values[k], Justify.Left);
						++positionNumber;
					}
					else
					{
						parsedFloat = this.GetValueInPoints(lineAttribute.Values[k], Justify.Center);
						positionNumber = 0;
					}
					
					coordinatesList.Add(parsedFloat);
				}
			}

			// The last command has no following letter to flush it, so it is applied here, but
			// only when no unsupported letter was seen.
			if (success)
			{
				if (isFirstCommand)
				{
					SvgReader.ConvertQuadraticToCubicBezier(startPoint, currentCommand, ref bezierPath, coordinatesList, false);
				}
			}
		}

		/// <summary>
		/// Checks if a string is command or a number.
		/// </summary>
		/// <param name="character"></param>
		/// <returns>True is string is a command, otherwise false.</returns>
		private static bool IsCommand(string character)
		{
			bool retValue = false;

			// A token counts as a command when its first character is a letter. An empty string
			// makes Substring throw, and null throws too.
			Char ch = Convert.ToChar(character.Substring(0, 1), CultureInfo.CurrentCulture);
			if (Char.IsLetter(ch))
			{
				retValue = true;
			}

			return retValue;
		}

		/// <summary>
		/// Handles Q, q, T and t and returns each path it extended or created, so one call may
		/// return several paths. Pairs are read while an index plus one is in range, so an odd
		/// trailing number is ignored, and T and t use groups of four.
		/// </summary>
		private static IList<IxtadorBezierPath> ConvertPathToCurve(IxtadorPoint editingPoint, ref IxtadorBezierPath editingCurve, string curveToString, IList<float> coordinateList, bool isRelative)
		{
			IxtadorPoint secondPoint, thirdPoint;
			int i, j, l, k, p;
			List<IxtadorBezierPath> bezierPathList = new List<IxtadorBezierPath>();
			switch (curveToString)
			{
				// Q adds editingPoint as the start only while the curve has fewer than four
				// points, then adds each number pair as a point, with one Cusp mode for the start
				// and one for the end.
				case SvgConstants.AbsoluteQMove_Q:
					if (editingCurve.ControlPoints.Count < 4)
					{
						editingCurve.ControlPoints.Add(editingPoint);
						editingCurve.ConnectionModes.Add(BezierConnectionMode.Cusp);
					}

					for (i = 0; i < coordinateList.Count - 1; i += 2)
					{
						secondPoint = new IxtadorPoint(coordinateList[i], SvgReader.Negate(coordinateList[i + 1]));
						editingCurve.ControlPoints.Add(secondPoint);
					}

					editingCurve.ConnectionModes.Add(BezierConnectionMode.Cusp);

					bezierPathList.Add(editingCurve);
					break;
				case SvgConstants.RelativeQMove_q:
					if (editingCurve.ControlPoints.Count < 4)
					{
						editingCurve.ControlPoints.Add(editingPoint);
						editingCurve.ConnectionModes.Add(BezierConnectionMode.Cusp);
					}

					// For q, Negate is applied to editingPoint's Y to form the base, each pair is
					// added to it, and Negate is applied again to the result.
					thirdPoint = editingPoint.Clone();
					thirdPoint.Y = SvgReader.Negate(thirdPoint.Y);
					for (j = 0; j < coordinateList.Count - 1; j += 2)
					{
						secondPoint = new IxtadorPoint(thirdPoint.X + coordinateList[j],
												   SvgReader.Negate(thirdPoint.Y + coordinateList[j + 1]));
						editingCurve.ControlPoints.Add(secondPoint);
					}

					editingCurve.ConnectionModes.Add(BezierConnectionMode.Cusp);

					bezierPathList.Add(editingCurve);
					break;
				case SvgConstants.AbsoluteTMove_T:
					// An empty curve gets editingPoint twice, so there is a previous point to
					// reflect about; a curve holding a single point leaves through the next check.
					if (editingCurve.ControlPoints.Count == 0)
					{
						editingCurve.ControlPoints.Add(editingPoint);
						editingCurve.ControlPoints.Add(editingPoint);
						editingCurve.ConnectionModes.Add(BezierConnectionMode.Cusp);
					}

					if (editingCurve.ControlPoints.Count < 2)
					{
						break;
					}

					if (isRelative)
					{
						// Each group of four numbers becomes a new four-point path: a copy of the
						// last point, the reflection of the previous control point, then two
						// pairs. With 8 numbers the loop runs for l = 0 and 4; with 6 only l = 0,
						// and the last pair is dropped.
						for (l = 0; l < coordinateList.Count - 3; l += 4)
						{
							// Append shape.
							IxtadorBezierPath newPath = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
							newPath.ControlPoints.Add(editingCurve.ControlPoints[editingCurve.ControlPoints.Count - 1].Clone());
							newPath.ConnectionModes.Add(BezierConnectionMode.Cusp);

							thirdPoint = SvgReader.ReflectControlPoint(editingCurve.ControlPoints[editingCurve.ControlPoints.Count - 2],
																	   editingCurve.ControlPoints[editingCurve.ControlPoints.Count - 1]);
							newPath.ControlPoints.Add(thirdPoint);

							secondPoint = new IxtadorPoint(coordinateList[l], SvgReader.Negate(coordinateList[l + 1]));
							newPath.ControlPoints.Add(secondPoint);
							secondPoint = new IxtadorPoint(coordinateList[l + 2], SvgReader.Negate(coordinateList[l + 3]));
							newPath.ControlPoints.Add(secondPoint);
							newPath.ConnectionModes.Add(BezierConnectionMode.Cusp);

							// editingCurve becomes a clone of the new path, so the next reflection
							// uses its last two points while the list keeps the original object.
							editingCurve = (IxtadorBezierPath)newPath.Clone();
							bezierPathList.Add(newPath);
						}
					}
					else
					{
						for (k = 0; k < coordinateList.Count - 3; k += 4)
						{
							// Without isRelative the points go into editingCurve itself,
							// reflecting about its last two points each time.
							i = editingCurve.ControlPoints.Count;
							thirdPoint = SvgReader.ReflectControlPoint(editingCurve.ControlPoints[i - 2],
																	   editingCurve.ControlPoints[i - 1]);
							editingCurve.ControlPoints.Add(thirdPoint);
							secondPoint = new IxtadorPoint(coordinateList[k], SvgReader.Negate(coordinateList[k + 1]));
							editingCurve.ControlPoints.Add(secondPoint);
							secondPoint = new IxtadorPoint(coordinateList[k + 2], SvgReader.Negate(coordinateList[k + 3]));
							editingCurve.ControlPoints.Add(secondPoint);
							editingCurve.ConnectionModes.Add(BezierConnectionMode.Cusp);
						}
						bezierPathList.Add(editingCurve);
					}
					break;
				case SvgConstants.RelativeTMove_t:
					if (editingCurve.ControlPoints.Count == 0)
					{
						editingCurve.ControlPoints.Add(editingPoint);
						editingCurve.ControlPoints.Add(editingPoint);
						editingCurve.ConnectionModes.Add(BezierConnectionMode.Cusp);
					}

					if (editingCurve.ControlPoints.Count < 2)
					{
						break;
					}

					if (isRelative)
					{
						for (p = 0; p < coordinateList.Count - 3; p += 4)
						{
							IxtadorBezierPath newPath = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
							// Uses fixed indexes 2 and 3, so the curve must hold at least four
							// points. After the first group, editingCurve is a four-point clone,
							// so index 3 is its end point.
							newPath.ControlPoints.Add(editingCurve.ControlPoints[3].Clone());
							newPath.ConnectionModes.Add(BezierConnectionMode.Cusp);

							thirdPoint = editingCurve.ControlPoints[3].Clone();
							thirdPoint.Y = SvgReader.Negate(thirdPoint.Y);
							secondPoint = SvgReader.ReflectControlPoint(editingCurve.ControlPoints[2],
																		editingCurve.ControlPoints[3]);

							newPath.ControlPoints.Add(secondPoint);
							secondPoint = new IxtadorPoint(thirdPoint.X + coordinateList[p], SvgReader.Negate(thirdPoint.Y + coordinateList[p + 1]));
							newPath.ControlPoints.Add(secondPoint);
							secondPoint = new IxtadorPoint(thirdPoint.X + coordinateList[p + 2], SvgReader.Negate(thirdPoint.Y + coordinateList[p + 3]));
							newPath.ControlPoints.Add(secondPoint);
							newPath.ConnectionModes.Add(BezierConnectionMode.Cusp);

							editingCurve = (IxtadorBezierPath)newPath.Clone();
							bezierPathList.Add(newPath);
						}
					}
					else
					{
						for (p = 0; p < coordinateList.Count - 3; p += 4)
						{
							i = editingCurve.ControlPoints.Count;
							// The base for the offsets is the last point with Negate applied to
							// its Y; each pair is added to it and Negate is applied again.
							thirdPoint = editingCurve.ControlPoints[i - 1].Clone();
							thirdPoint.Y = SvgReader.Negate(thirdPoint.Y);
							secondPoint = SvgReader.ReflectControlPoint(editingCurve.ControlPoints[i - 2],
																		editingCurve.ControlPoints[i - 1]);
							editingCurve.ControlPoints.Add(secondPoint);
							secondPoint = new IxtadorPoint(thirdPoint.X + coordinateList[p], SvgReader.Negate(thirdPoint.Y + coordinateList[p + 1]));
							editingCurve.ControlPoints.Add(secondPoint);
							secondPoint = new IxtadorPoint(thirdPoint.X + coordinateList[p + 2], SvgReader.Negate(thirdPoint.Y + coordinateList[p + 3]));
							editingCurve.ControlPoints.Add(secondPoint);
							editingCurve.ConnectionModes.Add(BezierConnectionMode.Cusp);
							// The same editingCurve object is added once per group, so the result
							// can hold it several times.
							bezierPathList.Add(editingCurve);
						}
					}
					break;
			}

			return bezierPathList;
		}

		/// <summary>
		/// Depth-first search for the element with the given id; children are searched in order and
		/// the first non-empty result wins. A matching element that converts to no shapes returns
		/// an empty list, so the search continues in its siblings.
		/// </summary>
		private IList<IxtadorShape> ExtractShapes(SvgElement lineElement, string elementId)
		{
			IList<IxtadorShape> returnList = new List<IxtadorShape>();
			if (lineElement.Id == elementId)
			{
				returnList = ConvertElement(lineElement);
			}
			else
			{
				// Then check all inner elements for given id.
				if (lineElement.ElementList.Count > 0)
				{
					foreach (SvgElement el in lineElement.ElementList)
					{
						returnList = this.ExtractShapes(el, elementId);
						if (returnList.Count > 0)
						{
							break;
						}
					}
				}
			}

			return returnList;
		}

		/// <summary>
		/// Most types are changed in place. Bezier paths and paths are moved as a whole by
		/// Negate(yOld) minus yOld, so their reference point's Y ends at Negate(yOld). A group is
		/// rebuilt as a new group, so callers must use the return value; other types come back
		/// unchanged.
		/// </summary>
		private IxtadorShape InvertShapes(IxtadorShape inverter)
		{
			float yAlign, yOld, differance;
			switch (inverter.ShapeType)
			{
				case IxtadorShapeType.Polyline:
					IxtadorPolyline polyLine = (IxtadorPolyline)inverter;
					SvgReader.InvertYAlgin(polyLine.Vertices);

					break;
				case IxtadorShapeType.EllipticalArc:
					IxtadorEllipticalArc circleElip = (IxtadorEllipticalArc)inverter;
					circleElip.CenterPoint.Y = SvgReader.Negate(circleElip.CenterPoint.Y);

					break;
				case IxtadorShapeType.Line:
					IxtadorLine line = (IxtadorLine)inverter;
					line.StartPoint.Y = SvgReader.Negate(line.StartPoint.Y);
					line.EndPoint.Y = SvgReader.Negate(line.EndPoint.Y);

					break;
				case IxtadorShapeType.BezierPath:
					IxtadorBezierPath bezierPath = (IxtadorBezierPath)inverter;
					// A Bezier path with no control points is returned without being moved.
					if (bezierPath.ControlPoints.Count > 0)
					{
						yOld = inverter.BasePoint.Y;
						yAlign = SvgReader.Negate(yOld);

						differance = yAlign - yOld;
						inverter.Move(0, differance);
					}

					break;
				case IxtadorShapeType.Path:
					yOld = ((IxtadorPath)inverter).StartPointOfPath.Y;
					yAlign = SvgReader.Negate(yOld);

					differance = yAlign - yOld;
					inverter.Move(0, differance);

					break;
				case IxtadorShapeType.Group:
					IxtadorGroup newGroup = (IxtadorGroup)ShapeFactory.CreateShape(IxtadorShapeType.Group);
					foreach (IxtadorShape shape in ((IxtadorGroup)inverter).ShapeList)
					{
						newGroup.ShapeList.Add(this.InvertShapes(shape));
					}

					inverter = newGroup;

					break;
				case IxtadorShapeType.Text:
					IxtadorText textm = (IxtadorText)inverter;
					textm.SetLocation(new IxtadorPoint(textm.Location.X, SvgReader.Negate(textm.Location.Y)));

					break;
				case IxtadorShapeType.Image:
					IxtadorImage image = (IxtadorImage)inverter;
					image.Location.Y = SvgReader.Negate(image.Location.Y);

					break;
			}

			return inverter;
		}

		/// <summary>
		/// Changes the points in the given list in place.
		/// </summary>
		private static void InvertYAlgin(IList<IxtadorPoint> pointList)
		{
			foreach (IxtadorPoint point in pointList)
			{
				point.Y = SvgReader.Negate(point.Y);
			}
		}

		/// <summary>
		/// A group passes the class to each child, then falls through so the same properties are
		/// also applied to the group itself.
		/// </summary>
		private void ParseStyleAttribute(CssClass cssClass, IxtadorShape ixtadorShape, int lineNo)
		{
			if (ixtadorShape.ShapeType == IxtadorShapeType.Group)
			{
				foreach (IxtadorShape shp in ((IxtadorGroup)ixtadorShape).ShapeList)
				{
					this.ParseStyleAttribute(cssClass, shp, lineNo);
				}
			}

			int R, G, B, parsed;
			R = G = B = 0;
			int i;
			for (i = 0; i < cssClass.Properties.Count; ++i)
			{
				switch (cssClass.Properties[i].Name)
				{
					case SvgConstants.FillName_Style:
						// For the rgb form, indexes 1 to 3 must exist. A channel that fails to
						// parse stays 0, and a value outside 0 to 255 makes Color.FromArgb throw.
						if (cssClass.Properties[i].Values[0].AttributeValue == SvgConstants.RGBName_Style)
						{
							string red = cssClass.Properties[i].Values[1].AttributeValue;
							string green = cssClass.Properties[i].Values[2].AttributeValue;
							string blue = cssClass.Properties[i].Values[3].AttributeValue;

							if (Int32.TryParse(red, out parsed))
							{
								R = parsed;
							}
							if (Int32.TryParse(green, out parsed))
							{
								G = parsed;
							}
							if (Int32.TryParse(blue, out parsed))
							{
								B = parsed;
							}

							ixtadorShape.Color = ColorTranslator.FromHtml(ColorTranslator.ToHtml(Color.FromArgb(R, G, B))).ToArgb();
						}
						else
						{
							string attrValue = cssClass.Properties[i].Values[0].AttributeValue;
							try
							{
								// hsl, hwb and lab values are skipped, leaving the colour
								// unchanged; any other value goes to ColorTranslator.FromHtml.
								switch (attrValue)
								{
									case SvgConstants.HSLName_Style:
									case SvgConstants.HWBName_Style:
									case SvgConstants.LABName_Style:
										break;
									default:
										ixtadorShape.Color = ColorTranslator.FromHtml(attrValue).ToArgb();
										break;
								}
							}
							catch (FormatException)
							{
								// A FormatException from FromHtml is logged with the line number,
								// property and class name, and the colour stays unchanged.
								string errLog = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_StyleFormatIncorrect,
															  lineNo, cssClass.Properties[i].Name, cssClass.Name);
								ErrorInformationInstance.ErrorInformation.Add(errLog);
							}
						}
						break;
					case SvgConstants.GlobalCommand_Style:
						this.ApplyStyleAttributes(cssClass.Properties[i].Values, ixtadorShape, lineNo);
						break;
					case SvgConstants.CorrespondingCssSelector_Style:
						int k;
						// Applies the first style-sheet class whose trimmed name matches the
						// referenced name, recursing with the same shape and line number; with no
						// match nothing happens.
						for (k = 0; k < this.styleSheet.CssClasses.Count; k++)
						{
							if (this.styleSheet.CssClasses[k].Name.Trim() ==
							    cssClass.Properties[i].Values[0].AttributeValue.Trim()) {
								CssClass css = this.styleSheet.CssClasses[k];
								this.ParseStyleAttribute(css, ixtadorShape, lineNo);
								break;
							}
						}

						break;
					case SvgConstants.AnchorAttributeName_Style:
						IxtadorRectangle rect = new IxtadorRectangle();
						// Anchoring applies only to text whose boundary can be measured. Middle
						// moves it left by half the width and end by the full width: at X 100 with
						// width 40, middle gives 80 and end gives 60. Other values leave it in
						// place.
						if (ixtadorShape.ShapeType == IxtadorShapeType.Text)
						{

							IxtadorText textShape = (IxtadorText) ixtadorShape;
							if (textShape.Boundary(rect))
							{
								switch (cssClass.Properties[i].Values[0].AttributeValue)
								{
									case SvgConstants.MiddleName:
										textShape.SetLocation(new IxtadorPoint(textShape.Location.X - rect.Width / 2,
																		   textShape.Location.Y));
										break;
									case SvgConstants.EndName:
										textShape.SetLocation(new IxtadorPoint(textShape.Location.X - rect.Width,
																		   textShape.Location.Y));
										break;
								}
							}
						}
						break;
				}
			}
		}

		#endregion Methods 
	}
}
