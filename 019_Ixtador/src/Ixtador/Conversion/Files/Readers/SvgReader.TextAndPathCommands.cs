/*
 * Builds drawing shapes from parsed SVG text runs, path commands and style attributes for the
 * SvgReader. The text methods turn one run of character settings into several text shapes when
 * more than one x/y or dx/dy value is given, with one character per position and the last position
 * taking all remaining characters. They then move the caller's position forward by the width of
 * the last shape. ApplyPathCommand appends each command's segments to the last path in the shape
 * list, keeps straight segments in the shared polyline and turns curves into Bezier or arc
 * subpaths, passing the current point back by ref. CreateTextShape either builds RTF at once or
 * queues the text for later layout, and it clears the deferTextLayout flag on every call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using App.Fonts;
using Ixtador.Conversion.Files.Algorithms;
using Ixtador.Conversion.Files.Writers.Svg;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;

namespace Ixtador.Conversion.Files.Readers
{
	public sealed partial class SvgReader : FileReader, IDisposable
	{
		/// <summary>
		/// Changes x and y in place: an empty list gets one default entry, and once the last shape
		/// is measured both lists are replaced by one entry, the next pen position. For example,
		/// x=[10,20,30], y=[5] and four settings give shapes at (10,5) with setting 0, at (20,5)
		/// with setting 1, and at (30,5) with settings 2 and 3; a final width of 12 leaves x=[42],
		/// y=[5]. The loop reads the settings for indexes up to xycount-2, so the run needs at
		/// least xycount-1 settings.
		/// </summary>
		private IList<IxtadorShape> CreateAbsoluteTextShapes(IList<float> x, IList<float> y, IList<CharacterSetting> currentCharacterSettingCollection)
		{
			List<IxtadorShape> lstShape = new List<IxtadorShape>();
			// Holds the position of the last shape that was created, which the width step at the
			// end uses.
			IxtadorPoint textLocation = new IxtadorPoint();
			IList<CharacterSetting> oneCharacterSettingCollection = new List<CharacterSetting>();
			IxtadorText text1 = null;
			IxtadorRectangle startSizeText = new IxtadorRectangle();

			if (x.Count == 0)
			{
				x.Add(0);
			}

			if (y.Count == 0)
			{
				y.Add(Negate(0));
			}

			if (x.Count > 1 || y.Count > 1)
			{
				// The longer list sets how many positions there are; past the end of the shorter
				// list, its last value is used again.
				int xycount = x.Count > y.Count ? x.Count : y.Count;

				int i = 0;
				// Stops one position early so the final position can take every remaining
				// character, not just one.
				while (i < xycount - 1)
				{
					if (i < x.Count)
					{
						textLocation.X = x[i];
					}
					else
					{
						textLocation.X = x[x.Count - 1];
					}

					if (i < y.Count)
					{
						textLocation.Y = y[i];
					}
					else
					{
						textLocation.Y = y[y.Count - 1];
					}
					oneCharacterSettingCollection.Clear();
					oneCharacterSettingCollection.Add(currentCharacterSettingCollection[i]);
					var text = CreateTextShape(textLocation.X, textLocation.Y, oneCharacterSettingCollection);
					if (text != null)
					{
						lstShape.Add(text);
					}

					i += 1;
				}

				oneCharacterSettingCollection.Clear();
				for (int j = i; j < currentCharacterSettingCollection.Count; j++)
				{
					oneCharacterSettingCollection.Add(currentCharacterSettingCollection[j]);
				}

				if (i < x.Count)
				{
					textLocation.X = x[i];
				}
				else
				{
					textLocation.X = x[x.Count - 1];
				}

				if (i < y.Count)
				{
					textLocation.Y = y[i];
				}
				else
				{
					textLocation.Y = y[y.Count - 1];
				}
				text1 = CreateTextShape(textLocation.X, textLocation.Y, oneCharacterSettingCollection);
				if (text1 != null)
				{
					lstShape.Add(text1);
				}
			}
			else
			{
				textLocation = new IxtadorPoint(x[0], y[0]);
				text1 = CreateTextShape(textLocation.X, textLocation.Y, currentCharacterSettingCollection);
				if (text1 != null)
				{
					lstShape.Add(text1);
				}
			}

			// Only the final shape is measured; the single-character shapes made in the loop do
			// not move the pen.
			if (text1 != null)
			{
				// Boundary fills startSizeText; when it returns false, x and y keep the values
				// they already had.
				if (text1.Boundary(startSizeText))
				{
					x.Clear();
					y.Clear();
					x.Add(textLocation.X + startSizeText.Width);
					y.Add(textLocation.Y);
				}
			}

			return lstShape;
		}

		/// <summary>
		/// Works like the absolute version, but adds each dx to the running base point and
		/// subtracts each dy. For example, base (0,0), dx=[5,5], dy=[2] and three settings give
		/// setting 0 at (5,-2), then settings 1 and 2 at (10,-4). Past the end of dy, its last
		/// value is applied again. At the end, the base point moves right by the measured width of
		/// the last shape.
		/// </summary>
		private IList<IxtadorShape> CreateRelativeTextShapes(IxtadorPoint basePt, IList<float> dx, IList<float> dy, IList<CharacterSetting> currentCharacterSettingCollection)
		{
			List<IxtadorShape> lstShape = new List<IxtadorShape>();
			IList<CharacterSetting> oneCharacterSettingCollection = new List<CharacterSetting>();
			IxtadorText text1 = null;
			IxtadorRectangle startSizeText = new IxtadorRectangle();

			if (dx.Count == 0)
			{
				dx.Add(0);
			}

			if (dy.Count == 0)
			{
				dy.Add(Negate(0));
			}

			if (dx.Count > 1 || dy.Count > 1)
			{
				int xycount = dx.Count > dy.Count ? dx.Count : dy.Count;

				int i = 0;
				while (i < xycount - 1)
				{
					if (i < dx.Count)
					{
						basePt.X += dx[i];
					}
					else
					{
						basePt.X += dx[dx.Count - 1];
					}

					if (i < dy.Count)
					{
						basePt.Y -= dy[i];
					}
					else
					{
						basePt.Y -= dy[dy.Count - 1];
					}
					oneCharacterSettingCollection.Clear();
					oneCharacterSettingCollection.Add(currentCharacterSettingCollection[i]);
					var text = CreateTextShape(basePt.X, basePt.Y, oneCharacterSettingCollection);
					if (text != null)
					{
						lstShape.Add(text);
					}

					i += 1;
				}

				oneCharacterSettingCollection.Clear();
				for (int j = i; j < currentCharacterSettingCollection.Count; j++)
				{
					oneCharacterSettingCollection.Add(currentCharacterSettingCollection[j]);
				}

				// The final offset uses the same rule as the loop: use the entry at i, or reuse
				// the last entry when i is past the end.
				basePt.X += i < dx.Count ? dx[i] : dx[dx.Count - 1];
				basePt.Y -= i < dy.Count ? dy[i] : dy[dy.Count - 1];

				text1 = CreateTextShape(basePt.X, basePt.Y, oneCharacterSettingCollection);
				if (text1 != null)
				{
					lstShape.Add(text1);
				}
			}
			else
			{
				basePt.X += dx[0];
				basePt.Y -= dy[0];

				text1 = CreateTextShape(basePt.X, basePt.Y, currentCharacterSettingCollection);
				if (text1 != null)
				{
					lstShape.Add(text1);
				}
			}

			if (text1 != null)
			{
				if (text1.Boundary(startSizeText))
				{
					basePt.X += startSizeText.Width;
				}
			}

			return lstShape;
		}

		/// <summary>
		/// Returns false only for an unrecognised command, after logging it; all other commands
		/// return true. The target path is the last shape in the list, and a new path is created
		/// when the list is empty.
		/// </summary>
		private bool ApplyPathCommand(IList<IxtadorShape> lstShape, ref IxtadorPolyline polyline, string elementType, IList<float> drawingPoint, ref IxtadorPoint currentPoint, ref bool IsNewPath, int currentCount)
		{
			bool isContinue = true;
			int shapeCount = lstShape.Count;
			IxtadorPath path;

			if (shapeCount > 0)
			{
				var lastShapeInList = lstShape[lstShape.Count - 1];
				path = lastShapeInList as IxtadorPath;
			}
			else
			{
				path = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
				lstShape.Add(path);
			}

			// When the last shape is not a path, it is removed and the shape before it is tried.
			// path stays null if that shape is not a path either, or if the list is now empty.
			if (path == null)
			{
				lstShape.RemoveAt(lstShape.Count - 1);

				shapeCount = lstShape.Count;
				if (shapeCount > 0)
				{
					var lastShapeInList = lstShape[lstShape.Count - 1];
					path = lastShapeInList as IxtadorPath;
				}
			}

			switch (elementType)
			{
				// These commands go to ApplyLineCommand, which works on the polyline and the shape
				// list rather than on path.
				case string command when command == StringTable.A(9780) || command == StringTable.A(7721)
					|| command == StringTable.A(6214) || command == StringTable.A(7703)
					|| command == StringTable.A(5644) || command == StringTable.A(9935)
					|| command == StringTable.A(7712) || command == StringTable.A(7709):
					{
						ApplyLineCommand(ref polyline, elementType, drawingPoint, ref currentPoint, lstShape, ref IsNewPath);
						break;
					}

				case "H":
				case "h":
					{
						// Each non-line case calls FinishCurrentSubpath on the polyline and path
						// before appending its own segment.
						FinishCurrentSubpath(ref polyline, path);
						// For "h", this call also rewrites the last two drawingPoints into
						// absolute values, and the current point below is read from those values.
						var ixtadorShape = CreateShapeForCommand(elementType, currentPoint, drawingPoint);
						if (ixtadorShape == null)
						{
							break;
						}

						if (ixtadorShape.ShapeType == IxtadorShapeType.EllipticalArc)
						{
							path.SubpathList.Add(new EllipticalArcSubpath((IxtadorEllipticalArc)ixtadorShape));
							// The new current point is the arc's end: the last two values, with
							// the Y value passed through Negate.
							currentPoint = new IxtadorPoint(drawingPoint[drawingPoint.Count - 2], Negate(drawingPoint[drawingPoint.Count - 1]));
						}
						else
						{
							// Any result other than an arc is handled as a line, and both of its
							// endpoints go into the polyline.
							var line = (IxtadorLine)ixtadorShape;
							polyline.Vertices.Add(line.StartPoint);
							currentPoint = line.EndPoint;
						}

						polyline.Vertices.Add(currentPoint);

						break;
					}

				case "C":
				case "c":
					{
						FinishCurrentSubpath(ref polyline, path);
						var curve = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
						// The conversion can return several curves; the current point moves to the
						// last control point of each non-empty one.
						var bezierPathCollection = ConvertPathToCurve(currentPoint, ref curve, elementType, drawingPoint, true);

						foreach (IxtadorBezierPath item in bezierPathCollection)
						{
							if (item != null && item.ControlPoints.Count > 0)
							{
								path.SubpathList.Add(new BezierSubpath(item));
								currentPoint = item.ControlPoints[item.ControlPoints.Count - 1];
							}
						}

						polyline.Vertices.Add(currentPoint);
						break;
					}

				case "S":
				case "s":
					{
						FinishCurrentSubpath(ref polyline, path);

						// get previous curve
						IxtadorPath currentPath = path;
						// When the previous subpath is a Bezier, the point it starts from is found
						// first: the path's start point if it is the first subpath, otherwise the
						// end of the subpath before it. A clone of that curve is then passed by
						// ref, so the stored subpath is not changed by the conversion.
						if (currentPath.SubpathList.Count > 0 && currentPath.SubpathList[currentPath.SubpathList.Count - 1].SubpathType == SubpathType.BezierPath)
						{
							currentPoint = currentPath.StartPointOfPath;
							int pathCount = currentPath.SubpathList.Count;
							if (pathCount > 1)
							{
								currentPoint = currentPath.SubpathList[pathCount - 2].SubpathEndPoint;
							}

							Subpath beizerPath = currentPath.SubpathList[pathCount - 1];
							var curve = (IxtadorBezierPath)beizerPath.GetShape(currentPoint).Clone();

							var bezierPathCollection = ConvertPathToCurve(currentPoint, ref curve, elementType, drawingPoint, true);

							foreach (IxtadorBezierPath item in bezierPathCollection)
							{
								if (item != null && item.ControlPoints.Count > 0)
								{
									if (currentPath != null)
									{
										currentPath.SubpathList.Add(new BezierSubpath(item));
									}

									currentPoint = item.ControlPoints[item.ControlPoints.Count - 1];
								}
							}
						}
						else
						{
							// With no Bezier before it, the command starts from a new, empty
							// curve.
							var curve = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
							var bezierPathCollection = ConvertPathToCurve(currentPoint, ref curve, elementType, drawingPoint, true);

							foreach (IxtadorBezierPath item in bezierPathCollection)
							{
								if (item != null && item.ControlPoints.Count > 0)
								{
									path.SubpathList.Add(new BezierSubpath(item));
									currentPoint = item.ControlPoints[item.ControlPoints.Count - 1];
								}
							}
						}

						polyline.Vertices.Add(currentPoint);
						break;
					}

				// These commands each give one curve through ConvertQuadraticToCubicBezier. Unlike
				// the other curve cases, a polyline vertex is added here only when the curve is
				// non-empty.
				case string command when command == StringTable.A(9789) || command == StringTable.A(9021):
					{
						FinishCurrentSubpath(ref polyline, path);
						var curve = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
						ConvertQuadraticToCubicBezier(currentPoint, elementType, ref curve, drawingPoint, true);
						if (curve != null && curve.ControlPoints.Count > 0)
						{
							path.SubpathList.Add(new BezierSubpath(curve));
							currentPoint = curve.ControlPoints[curve.ControlPoints.Count - 1];
							polyline.Vertices.Add(currentPoint);
						}

						break;
					}

				case "T":
				case "t":
					{
						FinishCurrentSubpath(ref polyline, path);

						IxtadorPath currentPath = path;
						// Finds the previous Bezier and its start point the same way as the "S"
						// case above.
						if (currentPath.SubpathList.Count > 0 && currentPath.SubpathList[currentPath.SubpathList.Count - 1].SubpathType == SubpathType.BezierPath)
						{
							currentPoint = currentPath.StartPointOfPath;
							int pathCount = currentPath.SubpathList.Count;
							if (pathCount > 1)
							{
								currentPoint = currentPath.SubpathList[pathCount - 2].SubpathEndPoint;
							}

							Subpath beizerPath = currentPath.SubpathList[pathCount - 1];
							var curve = (IxtadorBezierPath)beizerPath.GetShape(currentPoint).Clone();

							ConvertQuadraticToCubicBezier(currentPoint, elementType, ref curve, drawingPoint, true);
							if (curve != null)
							{
								if (curve.ControlPoints.Count > 0)
								{
									currentPath.SubpathList.Add(new BezierSubpath(curve));
									currentPoint = curve.ControlPoints[curve.ControlPoints.Count - 1];
								}
							}
						}
						else
						{
							var curve = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
							ConvertQuadraticToCubicBezier(currentPoint, elementType, ref curve, drawingPoint, true);
							if (curve != null)
							{
								if (curve.ControlPoints.Count > 0)
								{
									path.SubpathList.Add(new BezierSubpath(curve));
									currentPoint = curve.ControlPoints[curve.ControlPoints.Count - 1];
								}
							}
						}

						polyline.Vertices.Add(currentPoint);
						break;
					}

				case "Z":
				case "z":
					{
						FinishCurrentSubpath(ref polyline, path);

						// After the path is marked closed, a new empty path is appended so the
						// next command's lookup finds it as the last shape. IsNewPath reports this
						// to the caller.
						path.Closed = true;

						var newPath = (IxtadorPath)ShapeFactory.CreateShape(IxtadorShapeType.Path);
						lstShape.Add(newPath);

						IsNewPath = true;

						break;
					}

				default:
					isContinue = false;
					// The log entry records the element count and the command text.
					var message = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_AttributeFormatIncorrect, currentCount, elementType, StringTable.A(16262));
					var args = ErrorInformationInstance;
					args.ErrorInformation.Add(message);
					break;
			}

			return isContinue;
		}

		/// <summary>
		/// For "h", the last two values are shifted by the current point in place, X by X and Y by
		/// Negate(Y), before the arc is built. Any type other than "H" or "h" returns null.
		/// </summary>
		private static IxtadorShape CreateShapeForCommand(string type, IxtadorPoint currentPoint, IList<float> drawingPoints)
		{
			IxtadorShape ixtadorShape = null;
			switch (type)
			{
				case "H":
					ixtadorShape = CreateSvgArc(currentPoint, drawingPoints);
					break;

				case "h":
					drawingPoints[drawingPoints.Count - 2] = drawingPoints[drawingPoints.Count - 2] + currentPoint.X;
					drawingPoints[drawingPoints.Count - 1] = drawingPoints[drawingPoints.Count - 1] + Negate(currentPoint.Y);
					ixtadorShape = CreateSvgArc(currentPoint, drawingPoints);
					break;
			}

			return ixtadorShape;
		}

		/// <summary>
		/// Reflects endPoint through cPoint. For example, endPoint (1,2) and cPoint (3,3) give
		/// (5,4).
		/// </summary>
		private static IxtadorPoint ReflectControlPoint(IxtadorPoint endPoint, IxtadorPoint cPoint)
		{
			var controlPoint = new IxtadorPoint();
			controlPoint.X = 2 * cPoint.X - endPoint.X;
			controlPoint.Y = 2 * cPoint.Y - endPoint.Y;
			return controlPoint;
		}

		/// <summary>
		/// attRaw is a flat list of name/value entries read two at a time. An "rgb" fill uses five
		/// entries (name, "rgb" and three components): index += 3 plus the loop's += 2 skips all
		/// five. A component that fails to parse keeps its earlier value, which is 0 at the start
		/// and may come from an earlier fill in the same call.
		/// </summary>
		private void ApplyStyleAttributes(IList<ValueInfo> attRaw, IxtadorShape shape, int elementCount)
		{
			string strR;
			string strG;
			string strB;
			string color;
			int t;

			int R = 0;
			int G = 0;
			int B = 0;

			for (int index = 0; index < attRaw.Count - 1; index += 2)
			{
				ValueInfo valueInfo = attRaw[index];

				switch (valueInfo.AttributeValue)
				{
					case "fill":
						if (attRaw[index + 1].AttributeValue == "rgb")
						{
							ValueInfo valueInfo1 = attRaw[index + 2];
							strR = valueInfo1.AttributeValue;
							ValueInfo valueInfo2 = attRaw[index + 3];
							strG = valueInfo2.AttributeValue;
							ValueInfo valueInfo3 = attRaw[index + 4];
							strB = valueInfo3.AttributeValue;
							if (int.TryParse(strR, out t))
							{
								R = t;
							}

							if (int.TryParse(strG, out t))
							{
								G = t;
							}

							if (int.TryParse(strB, out t))
							{
								B = t;
							}

							var colorInfo = Color.FromArgb(R, G, B);
							color = ColorTranslator.ToHtml(colorInfo);
							index += 3;
						}
						else
						{
							ValueInfo valueInfo1 = attRaw[index + 1];
							color = valueInfo1.AttributeValue;
						}

						// Colour strings that ColorTranslator cannot parse are logged instead of
						// stopping the loop.
						try
						{
							shape.Color = ColorTranslator.FromHtml(color).ToArgb();
						}
						catch (Exception)
						{
							string message = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_StyleFormatIncorrect, elementCount, StringTable.A(16271), attRaw[index].AttributeValue);
							ErrorInformationInstance.ErrorInformation.Add(message);
						}

						break;

					// Shifts the measured text left by half its width for "middle" and by its full
					// width for "end". For example, X=100 and width 40 give 80 for "middle".
					// "start", non-text shapes and a failed measurement leave the location
					// unchanged.
					case "text-anchor":
						var startSizeText = new IxtadorRectangle();
						if (shape.ShapeType == IxtadorShapeType.Text)
						{
							var text = (IxtadorText)shape;
							if (text.Boundary(startSizeText))
							{
								ValueInfo valueInfo1 = attRaw[index + 1];
								switch (valueInfo1.AttributeValue)
								{
									case "start":
										break;
									case "middle":
										text.SetLocation(new IxtadorPoint(text.Location.X - (startSizeText.Width / 2), text.Location.Y));
										break;
									case "end":
										text.SetLocation(new IxtadorPoint(text.Location.X - startSizeText.Width, text.Location.Y));
										break;
								}
							}
						}

						break;
				}
			}
		}

		/// <summary>
		/// Converts degrees to radians and flips the sign; 90 becomes about -1.5708.
		/// </summary>
		private static float ToNegativeRadians(float num)
		{
			float rads = (float)(-((num * Math.PI) / 180));
			return rads;
		}

		/// <summary>
		/// When deferTextLayout is set, the shape is returned without text and is queued with its
		/// settings in unprocessedTexts. The flag is then cleared, so a deferral covers only the
		/// next shape created.
		/// </summary>
		private IxtadorText CreateTextShape(float x, float y, IList<CharacterSetting> characterSettings)
		{
			RtfGenerator gen = new RtfGenerator();
			var text = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);
			text.SetLocation(new IxtadorPoint(x, y));

			if (!deferTextLayout)
			{
				text.Text = gen.GenerateRtf(characterSettings);
			}
			else
			{
				var unprocessedText = new UnprocessedText(text, characterSettings);
				unprocessedTexts.Add(unprocessedText);
			}

			deferTextLayout = false;
			return text;
		}
	}
}
