using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Threading;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;

namespace Ixtador.Framework.Util
{
	/// <summary>
	/// Do the magic for the Logo format.
	/// </summary>
	public sealed partial class LogoUtil
	{
		/// <summary>
		/// Logo command to move to a new location.
		/// </summary>
		public const int LogoMove = 0x28;

		/// <summary>
		/// Logo command to draw a line.
		/// </summary>
		public const int LogoDraw = 0x29;

		/// <summary>
		/// Logo command to draw a point.
		/// </summary>
		public const int LogoPoint = 0x1d2;

		/// <summary>
		/// Logo command to draw an arc.
		/// </summary>
		public const int LogoArc = 0x2a;

		/// <summary>
		/// Prevent instantiation.
		/// </summary>
		private LogoUtil()
		{
		}

		/// <summary>
		/// Checks an array of string data for a transform line.
		/// </summary>
		/// <param name="logoData">array to be checked.</param>
		/// <returns>true if no transform is found, false if one is found.</returns>
		private static bool ValidTokens(string[] logoData)
		{
			bool result = true;
			// Only every second token is checked, so "trans" is caught at index 0, 2 or 4. A token
			// starting with a control character or a space is skipped.
			for (int i = 0; i < logoData.Length; i += 2)
			{
				// The check on the first character skips empty or whitespace-led tokens before
				// lowering case.
				if (logoData[i].Length > 0 && logoData[i][0] > ' ')
				{
					string currentCommand = logoData[i].ToLower(CultureInfo.CurrentCulture);
					if (string.Compare(currentCommand, "trans", StringComparison.Ordinal) == 0 ||
					    string.Compare(currentCommand, "transform", StringComparison.Ordinal) == 0 ||
					    string.Compare(currentCommand, "xform", StringComparison.Ordinal) == 0)
					{
						// We found a transform line; Relative display not well supported
						// by our shapes.
						result = false;
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Checks to see if a point is larger or smaller than min and max points, and resets them
		/// appropriately if so.
		/// </summary>
		/// <param name="point">point to check against min and max.</param>
		/// <param name="min">min point to update.</param>
		/// <param name="max">max point to update.</param>
		private static void Boundary(Ixtador.Framework.Shapes.IxtadorPoint point, Ixtador.Framework.Shapes.IxtadorPoint min, Ixtador.Framework.Shapes.IxtadorPoint max)
		{
			if (point.X > max.X)
			{
				max.X = point.X;
			}

			if (point.X < min.X)
			{
				min.X = point.X;
			}

			if (point.Y > max.Y)
			{
				max.Y = point.Y;
			}

			if (point.Y < min.Y)
			{
				min.Y = point.Y;
			}
		}

		/// <summary>
		/// Checks to see if x and y are larger or smaller than min and max points, and resets them
		/// appropriately if so.
		/// </summary>
		/// <param name="x">x coordinate to check against min and max.</param>
		/// <param name="y">y coordinate to check against min and max.</param>
		/// <param name="min">min point to update.</param>
		/// <param name="max">max point to update.</param>
		private static void Boundary(float x, float y, Ixtador.Framework.Shapes.IxtadorPoint min, Ixtador.Framework.Shapes.IxtadorPoint max)
		{
			if (x > max.X)
			{
				max.X = x;
			}

			if (x < min.X)
			{
				min.X = x;
			}

			if (y > max.Y)
			{
				max.Y = y;
			}

			if (y < min.Y)
			{
				min.Y = y;
			}
		}

		/// <summary>
		/// Creates a Ixtador elliptical arc from the data.
		/// </summary>
		/// <param name="tokens">tokens to convert.</param>
		/// <param name="currentLocation">current location to update.</param>
		/// <returns>IxtadorEllipticalArc.</returns>
		private static IxtadorEllipticalArc Arc(string[] tokens, Ixtador.Framework.Shapes.IxtadorPoint currentLocation)
		{
			IxtadorEllipticalArc currentArc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
			currentArc.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.EllipticalArc);

			float endX = Convert.ToSingle(tokens[1], CultureInfo.CurrentCulture);
			float endY = Convert.ToSingle(tokens[2], CultureInfo.CurrentCulture);
			float centerX = Convert.ToSingle(tokens[3], CultureInfo.CurrentCulture);
			float centerY = Convert.ToSingle(tokens[4], CultureInfo.CurrentCulture);

			Ixtador.Framework.Shapes.IxtadorPoint center = new IxtadorPoint(currentLocation.X + centerX, currentLocation.Y + centerY);

			double startAngle = Math.PI;
			double endAngle = (double)0.0f;

			currentArc.Center = center;
			currentArc.MajorLength = (float)Math.Sqrt(Math.Pow(centerX, 2.0) + Math.Pow(centerY, 2.0));

			// The first argument is the start relative to the centre, which is the negated centre
			// offset. The second is the end relative to the centre.
			LogoArcDirection direction = ArcDirection(-centerX, -centerY, endX - centerX, endY - centerY);
			switch (direction)
			{
				case LogoArcDirection.Clockwise:
					startAngle = Math.Atan2(-centerY, -centerX);
					// The start angle is normalised into [0, 2pi), because Atan2 returns values in
					// (-pi, pi].
					while (startAngle < 0.0f)
					{
						startAngle += 2.0f * Math.PI;
					}

					endAngle = Math.Atan2(endY - centerY, endX - centerX);
					// The first loop lifts endAngle above startAngle, then the second lowers it by
					// one full turn. This leaves endAngle in (startAngle - 2pi, startAngle], so
					// the clockwise sweep is negative or zero.
					while (startAngle > endAngle)
					{
						endAngle += 2.0f * Math.PI;
					}

					while (startAngle < endAngle)
					{
						endAngle -= 2.0f * Math.PI;
					}

					currentArc.StartAngle = (float)startAngle;
					currentArc.SweepAngle = (float)(endAngle - startAngle);
					break;
				case LogoArcDirection.Counterclockwise:
					startAngle = Math.Atan2(-centerY, -centerX);
					while (startAngle < 0.0f)
					{
						startAngle += 2.0f * Math.PI;
					}

					endAngle = Math.Atan2(endY - centerY, endX - centerX);
					// For counterclockwise arcs, endAngle is raised until it is at least
					// startAngle, which gives a sweep in [0, 2pi).
					while (endAngle < startAngle)
					{
						endAngle += 2.0f * Math.PI;
					}

					currentArc.StartAngle = (float)startAngle;
					currentArc.SweepAngle = (float)(endAngle - startAngle);
					break;
				case LogoArcDirection.Circle:
					// endX == startX and endY == startY, so it's a full circle
					return null;
				case LogoArcDirection.Error:
				default:
					return null;
			}

			// The pen moves to the arc's end only when an arc is built. On a Circle, Error or
			// Unknown result the location is left unchanged, so later relative commands do not
			// include that arc's offset.
			currentLocation.X += endX;
			currentLocation.Y += endY;

			return currentArc;
		}

		/// <summary>
		/// Creates a Ixtador line from the data.
		/// </summary>
		/// <param name="tokens">tokens to convert.</param>
		/// <param name="currentLocation">current location to update.</param>
		/// <returns>IxtadorLine.</returns>
		private static IxtadorLine Line(string[] tokens, Ixtador.Framework.Shapes.IxtadorPoint currentLocation)
		{
			IxtadorLine line = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
			line.StartPoint.X = currentLocation.X;
			line.StartPoint.Y = currentLocation.Y;

			currentLocation.X += float.Parse(tokens[1], CultureInfo.CurrentCulture);
			currentLocation.Y += float.Parse(tokens[2], CultureInfo.CurrentCulture);

			line.EndPoint.X = currentLocation.X;
			line.EndPoint.Y = currentLocation.Y;

			return line;
		}

		/// <summary>
		/// Reads a line from the input stream.
		/// </summary>
		/// <param name="stream">stream to read.</param>
		/// <returns>line that was read.</returns>
		private static string ReadTrimmedLine (StreamReader stream)
		{
			string input = String.Empty;
			// Null at end of stream is passed through and ends the callers' read loops. Only
			// leading whitespace is trimmed.
			input = stream.ReadLine();
			if (input != null)
			{
				input = input.TrimStart();
			}

			return input;
		}

		/// <summary>
		/// Reads the logo data from a stream and places it into a list.
		/// </summary>
		/// <param name="inputStream">stream to read from.</param>
		/// <param name="shapeList">List to put the data in.</param>
		/// <returns>true if a transform is found, false if not.</returns>
		private static bool ReadLogoFile(StreamReader inputStream, IList<IxtadorShape> shapeList)
		{
			bool result = false;
			IxtadorShape prevShape = null;
			// This tolerance is used both for joining a draw onto the previous end point and for
			// detecting a closed polyline.
			double colinearityCriterion = 0.0005;
			string[] tokens = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
			string readBuffer = null;
			IxtadorPoint currentLocation = new IxtadorPoint();

			while ((readBuffer = ReadTrimmedLine(inputStream)) != null)
			{
				ParseCommand(readBuffer, tokens);

				// Once a transform line is found, reading stops and the shapes read so far are
				// kept. The return value reports this.
				if (ValidTokens(tokens))
				{
					string currentCommand = tokens[0].ToLower(CultureInfo.CurrentCulture);

					switch (currentCommand)
					{
						case "move":
						{
							// Add the shape only if the previous shape isn't null
							if (prevShape != null)
							{
								shapeList.Add(prevShape);
								if (prevShape.ShapeType == IxtadorShapeType.Polyline)
								{
									IxtadorPolyline polyline = (IxtadorPolyline)prevShape;
									// A polyline here always has at least three points, since one
									// is only created from a line plus one more draw.
									IxtadorPoint p1 = polyline.Points[0];
									// The last element is compared because the closing
									// draw has already added the final point. If it equals the
									// first point, the list is treated as a closed loop and that
									// duplicate is removed.
									IxtadorPoint p2 = polyline.Points[polyline.Points.Count - 1];
									if (MathUtil.DoubleEq(p1.X, p2.X, colinearityCriterion))
									{
										if (MathUtil.DoubleEq(p1.Y, p2.Y, colinearityCriterion))
										{
											bool bRemovedLine = polyline.Points.Remove(p2);
											polyline.Closed = true;
										}
									}
								}

								prevShape = null;
							}

							// Advance currentLocation so it points at the new beginning point of the drawing.
							currentLocation.X += Convert.ToSingle(tokens[1], CultureInfo.CurrentCulture);
							currentLocation.Y += Convert.ToSingle(tokens[2], CultureInfo.CurrentCulture);
							break;
						}

						case "draw":
						{
							if (prevShape != null)
							{
								if (prevShape.ShapeType == IxtadorShapeType.Line)
								{
									IxtadorLine line = (IxtadorLine)prevShape;
									// A draw extends the previous line into a polyline only when
									// that line ends at the current location. After a move the
									// location differs, so a separate line starts instead.
									if (MathUtil.DoubleEq(line.EndPoint.X, currentLocation.X, colinearityCriterion) &&
									    MathUtil.DoubleEq(line.EndPoint.Y, currentLocation.Y, colinearityCriterion))
									{
										IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
										IxtadorPoint first = new IxtadorPoint();
										IxtadorPoint second = new IxtadorPoint();
										IxtadorPoint third = new IxtadorPoint();
										first.X = line.StartPoint.X;
										first.Y = line.StartPoint.Y;
										second.X = line.EndPoint.X;
										second.Y = line.EndPoint.Y;
										currentLocation.X += Convert.ToSingle(tokens[1], CultureInfo.CurrentCulture);
										third.X = currentLocation.X;
										currentLocation.Y += Convert.ToSingle(tokens[2], CultureInfo.CurrentCulture);
										third.Y = currentLocation.Y;
										polyline.Points.Add(first);
										polyline.Points.Add(second);
										polyline.Points.Add(third);
										prevShape = polyline;
									}
									else
									{
										prevShape = Line(tokens, currentLocation);
									}
								}
								else if (prevShape.ShapeType == IxtadorShapeType.Polyline)
								{
									IxtadorPolyline polyline = (IxtadorPolyline)prevShape;
									IxtadorPoint p = new IxtadorPoint();
									currentLocation.X += Convert.ToSingle(tokens[1], CultureInfo.CurrentCulture);
									p.X = currentLocation.X;
									currentLocation.Y += Convert.ToSingle(tokens[2], CultureInfo.CurrentCulture);
									p.Y = currentLocation.Y;
									polyline.Points.Add(p);
								}
								else
								{
									shapeList.Add(prevShape);
									// An arc is always flushed before the new line starts, so arcs
									// never join into polylines.
									prevShape = Line(tokens, currentLocation);
								}
							}
							else
							{
								prevShape = Line(tokens, currentLocation);
							}

							break;
						}

						case "arc":
						{
							// Add the shape only if the previous shape isn't null
							if (prevShape != null)
							{
								shapeList.Add(prevShape);
							}

							// A null is stored here when the arc is a circle or is rejected. The
							// next command's null check then skips adding anything.
							prevShape = Arc(tokens, currentLocation);
							break;
						}

						case "point":
						{
							// Add the shape only if the previous shape isn't null
							if (prevShape != null)
							{
								shapeList.Add(prevShape);
							}

							prevShape = ShapeFactory.CreateShape(IxtadorShapeType.Dot);
							currentLocation.X += Convert.ToSingle(tokens[1], CultureInfo.CurrentCulture);
							currentLocation.Y += Convert.ToSingle(tokens[2], CultureInfo.CurrentCulture);
							IxtadorDot dot = (IxtadorDot)prevShape;
							dot.X = currentLocation.X;
							dot.Y = currentLocation.Y;
							break;
						}
					}
				}
				else
				{
					result = true;
					break;
				}
			}

			// The last pending shape is not flushed by any command, so it is added here, with the
			// same closing rule as for "move".
			if (prevShape != null)
			{
				shapeList.Add(prevShape);
				if (prevShape.ShapeType == IxtadorShapeType.Polyline)
				{
					IxtadorPolyline polyline = (IxtadorPolyline)prevShape;
					IxtadorPoint p1 = polyline.Points[0];
					IxtadorPoint p2 = polyline.Points[polyline.Points.Count - 1];
					if (MathUtil.DoubleEq(p1.X, p2.X, colinearityCriterion))
					{
						if (MathUtil.DoubleEq(p1.Y, p2.Y, colinearityCriterion))
						{
							bool bRemovedLine = polyline.Points.Remove(p2);
							polyline.Closed = true;
						}
					}
				}

				prevShape = null;
			}

			return result;
		}

		/// <summary>
		/// Reads the logo data from a stream and places it into a list.
		/// </summary>
		/// <param name="inputStream">stream to read from.</param>
		/// <param name="shapes">list of shapes to update.</param>
		/// <param name="boundary">bounding rectangle.</param>
		/// <returns>true if a transform is found, false if not.</returns>
		private static bool ReadLogoFile(StreamReader inputStream, out float[] shapes, IxtadorRectangle boundary)
		{
			bool result = false;
			IxtadorShape prevShape = null;
			// The boundary's own corner points are updated in place, so the caller's rectangle
			// receives the extent of the drawing.
			IxtadorPoint minXY = boundary.LowerLeft;
			IxtadorPoint maxXY = boundary.UpperRight;
			// The extremes start inverted, so the first point sets both the minimum and the
			// maximum. If there are no draws, points or arcs, the rectangle is left at MaxValue
			// and MinValue.
			minXY.X = float.MaxValue;
			minXY.Y = float.MaxValue;
			maxXY.X = float.MinValue;
			maxXY.Y = float.MinValue;
			IxtadorRectangle shapeRectangle = new IxtadorRectangle();
			string[] tokens = new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
			string readBuffer = null;
			IxtadorPoint currentLocation = new IxtadorPoint();
			List<float> shapeList = new List<float>();

			while ((readBuffer = ReadTrimmedLine(inputStream)) != null)
			{
				ParseCommand(readBuffer, tokens);

				if (ValidTokens(tokens))
				{
					string currentCommand = tokens[0].ToLower(CultureInfo.CurrentCulture);

					switch (currentCommand)
					{
						case "move":
						{
							float x = Convert.ToSingle(tokens[1], CultureInfo.CurrentCulture);
							float y = Convert.ToSingle(tokens[2], CultureInfo.CurrentCulture);
							shapeList.Add(LogoMove);
							shapeList.Add(x);
							shapeList.Add(y);
							currentLocation.X += x;
							currentLocation.Y += y;
							break;
						}

						case "draw":
						{
							// Both ends of a draw are included, so a drawing that opens with a
							// move still counts the start of each stroke.
							Boundary(currentLocation, minXY, maxXY);
							shapeList.Add(LogoDraw);
							float x = Convert.ToSingle(tokens[1], CultureInfo.CurrentCulture);
							float y = Convert.ToSingle(tokens[2], CultureInfo.CurrentCulture);
							shapeList.Add(x);
							shapeList.Add(y);
							currentLocation.X += x;
							currentLocation.Y += y;
							Boundary(currentLocation, minXY, maxXY);
							break;
						}

						case "arc":
						{
							shapeList.Add(LogoArc);
							float deltaX = Convert.ToSingle(tokens[1], CultureInfo.CurrentCulture);
							float deltaY = Convert.ToSingle(tokens[2], CultureInfo.CurrentCulture);
							float centerX = Convert.ToSingle(tokens[3], CultureInfo.CurrentCulture);
							float centerY = Convert.ToSingle(tokens[4], CultureInfo.CurrentCulture);
							shapeList.Add(deltaX);
							shapeList.Add(deltaY);
							shapeList.Add(centerX);
							shapeList.Add(centerY);
							// Arc also advances currentLocation, so the separate += used by the
							// other commands is not needed here.
							prevShape = Arc(tokens, currentLocation);
							if (prevShape != null)
							{
								prevShape.Boundary(shapeRectangle);
								Boundary(shapeRectangle.LowerLeft, minXY, maxXY);
								Boundary(shapeRectangle.UpperRight, minXY, maxXY);
							}

							break;
						}

						case "point":
						{
							shapeList.Add(LogoPoint);
							float x = Convert.ToSingle(tokens[1], CultureInfo.CurrentCulture);
							float y = Convert.ToSingle(tokens[2], CultureInfo.CurrentCulture);
							shapeList.Add(x);
							shapeList.Add(y);
							currentLocation.X += x;
							currentLocation.Y += y;
							Boundary(currentLocation, minXY, maxXY);
							break;
						}
					}
				}
				else
				{
					result = true;
					break;
				}
			}

			// This array has three slots for move, draw and point, and five for arc, which is the
			// layout that Boundary and the converters walk.
			shapes = shapeList.ToArray();

			return result;
		}

		/// <summary>
		/// Reads a Logo file into a collection.
		/// </summary>
		/// <param name="fileName">source of data.</param>
		/// <param name="shapeList">array to update.</param>
		/// <returns>true if the file is read, false if not.</returns>
		public static bool ReadLogoFile(string fileName, IList<IxtadorShape> shapeList)
		{
			bool result = false;
			StreamReader inputStream = null;

			try
			{
				if (string.IsNullOrWhiteSpace(fileName))
				{
					result = false;
				}
				else
				{
					if (File.Exists(fileName))
					{
						inputStream = File.OpenText(fileName);
						CultureInfo ci = CultureInfo.CurrentCulture;
						CultureInfo invariant = CultureInfo.GetCultureInfo("");
						// The thread culture is switched to invariant so that the CurrentCulture
						// parses inside read numbers with "." as the decimal point. It is restored
						// also when a parse exception escapes, which is not caught here.
						Thread.CurrentThread.CurrentCulture = invariant;
						try
						{
							ReadLogoFile(inputStream, shapeList);
						}
						finally
						{
							Thread.CurrentThread.CurrentCulture = ci;
						}

						// True means only that the file was opened and read. A transform stopping
						// the read early does not change this result.
						result = true;
					}
					else
					{
						result = false;
					}
				}
			}
			catch (IOException)
			{
				result = false;
			}
			finally
			{
				if (inputStream != null)
				{
					inputStream.Close();
				}
			}

			return result;
		}

		/// <summary>
		/// Writes the logo file.
		/// </summary>
		/// <param name="fileName">name of file to generate.</param>
		/// <param name="cbnData">data to convert.</param>
		/// <param name="scale">scale to apply.</param>
		/// <param name="writingAccuracy">amount of accuracy to write.</param>
		/// <param name="suppressFirstMove">if true, no initial movement step is allowed.</param>
		/// <returns>true if the file is written, false if not.</returns>
		public static bool WriteLogoFile(string fileName, float[] cbnData, float scale, int writingAccuracy, bool suppressFirstMove)
		{
			StreamWriter textWriter = File.CreateText(fileName);
			// The writer is closed only if Process returns. An exception leaves the file open.
			new Worker(textWriter, cbnData, scale, writingAccuracy, suppressFirstMove).Process();
			textWriter.Close();

			return true;
		}

		/// <summary>
		/// Reads a logo file into a list.
		/// </summary>
		/// <param name="fileName">name of logo file.</param>
		/// <param name="cbnData">data read from file.</param>
		/// <param name="boundary">bounding rectangle.</param>
		/// <returns>true if the data is read, false if not.</returns>
		public static bool ReadLogoFile(string fileName, out float[] cbnData, IxtadorRectangle boundary)
		{
			bool result = false;
			StreamReader inputStream = null;

			try
			{
				if (string.IsNullOrWhiteSpace(fileName))
				{
					cbnData = new float[0];
					result = false;
				}
				else if (File.Exists(fileName))
				{
					inputStream = File.OpenText(fileName);
					CultureInfo ci = CultureInfo.CurrentCulture;
					CultureInfo invariant = CultureInfo.GetCultureInfo("");
					Thread.CurrentThread.CurrentCulture = invariant;
					try
					{
						bool transformFound = ReadLogoFile(inputStream, out cbnData, boundary);
					}
					finally
					{
						Thread.CurrentThread.CurrentCulture = ci;
					}

					result = true;
				}
				else
				{
					cbnData = new float[0];
					result = false;
				}
			}
			catch (IOException)
			{
				cbnData = new float[0];
				result = false;
			}
			finally
			{
				if (inputStream != null)
				{
					inputStream.Close();
				}
			}

			return result;
		}

		/// <summary>
		/// Determines the boundary for the data.
		/// </summary>
		/// <param name="cbnData">data to use.</param>
		/// <param name="lowerLeft">lower left point of boundary.</param>
		/// <param name="upperRight">upper right point of boundary.</param>
		/// <returns>true if valid data calculations were performed, false if not.</returns>
		public static bool Boundary(float[] cbnData, IxtadorPoint lowerLeft, IxtadorPoint upperRight)
		{
			IxtadorPoint minXY = new IxtadorPoint();
			IxtadorPoint maxXY = new IxtadorPoint();
			minXY.X = float.MaxValue;
			minXY.Y = float.MaxValue;
			maxXY.X = float.MinValue;
			maxXY.Y = float.MinValue;
			float currentX = 0.0f;
			float currentY = 0.0f;
			IxtadorRectangle rectangle = new IxtadorRectangle();
			bool validBoundingBox = false;

			if (cbnData != null)
			{
				for (int i = 0; i < cbnData.Length; i += 3)
				{
					// The float command code is truncated to an int. Any other code falls through
					// and is skipped as a three-slot record.
					int cmd = (int)cbnData[i];
					switch (cmd)
					{
						case LogoMove:
						{
							currentX += cbnData[i + 1];
							currentY += cbnData[i + 2];
							break;
						}

						case LogoPoint:
						{
							currentX += cbnData[i + 1];
							currentY += cbnData[i + 2];
							Boundary(currentX, currentY, minXY, maxXY);
							validBoundingBox = true;
							break;
						}

						case LogoDraw:
						{
							// The current point is included before advancing, so a draw's start
							// point counts even when no earlier point was recorded.
							Boundary(currentX, currentY, minXY, maxXY);
							currentX += cbnData[i + 1];
							currentY += cbnData[i + 2];
							Boundary(currentX, currentY, minXY, maxXY);
							validBoundingBox = true;
							break;
						}

						case LogoArc:
						{
							IxtadorEllipticalArc arc = ArcFromCbn(currentX, currentY, cbnData[i + 1], cbnData[i + 2], cbnData[i + 3], cbnData[i + 4]);
							if (arc != null)
							{
								bool returnValue = arc.Boundary(rectangle);
								Boundary(rectangle.LowerLeft, minXY, maxXY);
								Boundary(rectangle.UpperRight, minXY, maxXY);
								validBoundingBox = true;
							}

							currentX += cbnData[i + 1];
							currentY += cbnData[i + 2];
							// Together with the loop's += 3, this skips the five-slot arc record.
							// Any other command is assumed to take exactly three slots.
							i += 2;
						}

						break;
					}
				}

				// The outputs are written only when some drawn geometry exists. Moves alone leave
				// lowerLeft and upperRight untouched and return false.
				if (validBoundingBox)
				{
					IxtadorPoint.Assign(lowerLeft, minXY);
					IxtadorPoint.Assign(upperRight, maxXY);
				}
			}

			return validBoundingBox;
		}

		/// <summary>
		/// Determines the boundary for the data.
		/// </summary>
		/// <param name="cbnData">data to use.</param>
		/// <param name="lowerLeft">lower left point of boundary.</param>
		/// <param name="upperRight">upper right point of boundary.</param>
		/// <returns>true if valid data calculations were performed, false if not.</returns>
		public static bool Boundary(int[] cbnData, IxtadorPoint lowerLeft, IxtadorPoint upperRight)
		{
			IxtadorPoint minXY = new IxtadorPoint();
			IxtadorPoint maxXY = new IxtadorPoint();
			minXY.X = float.MaxValue;
			minXY.Y = float.MaxValue;
			maxXY.X = float.MinValue;
			maxXY.Y = float.MinValue;
			float currentX = 0.0f;
			float currentY = 0.0f;
			bool validBoundingBox = false;
			IxtadorRectangle rectangle = new IxtadorRectangle();

			// Unlike the float overload, a null array throws here.
			for (int i = 0; i < cbnData.Length; i += 3)
			{
				int cmd = cbnData[i];
				switch (cmd)
				{
					case LogoMove:
					{
						currentX += cbnData[i + 1];
						currentY += cbnData[i + 2];
						break;
					}

					case LogoPoint:
					{
						currentX += cbnData[i + 1];
						currentY += cbnData[i + 2];
						Boundary(currentX, currentY, minXY, maxXY);
						validBoundingBox = true;
						break;
					}

					case LogoDraw:
					{
						Boundary(currentX, currentY, minXY, maxXY);
						currentX += cbnData[i + 1];
						currentY += cbnData[i + 2];
						Boundary(currentX, currentY, minXY, maxXY);
						validBoundingBox = true;
						break;
					}

					case LogoArc:
					{
						IxtadorEllipticalArc arc = ArcFromCbn(currentX, currentY, cbnData[i + 1], cbnData[i + 2], cbnData[i + 3], cbnData[i + 4]);
						if (arc != null)
						{
							bool returnValue = arc.Boundary(rectangle);
							Boundary(rectangle.LowerLeft, minXY, maxXY);
							Boundary(rectangle.UpperRight, minXY, maxXY);
							validBoundingBox = true;
						}

						currentX += cbnData[i + 1];
						currentY += cbnData[i + 2];
						i += 2;
					}

					break;
				}
			}

			if (validBoundingBox)
			{
				IxtadorPoint.Assign(lowerLeft, minXY);
				IxtadorPoint.Assign(upperRight, maxXY);
			}

			return validBoundingBox;
		}

		/// <summary>
		/// Creates an arc from a CBN command.
		/// </summary>
		/// <param name="currentX">current X coordinate.</param>
		/// <param name="currentY">current Y coordinate.</param>
		/// <param name="relativeEndX">relative end X coordinate.</param>
		/// <param name="relativeEndY">relative end Y coordinate.</param>
		/// <param name="relativeCenterX">relative center X coordinate.</param>
		/// <param name="relativeCenterY">relative center Y coordinate.</param>
		/// <returns>IxtadorEllipticalArc.</returns>
		public static IxtadorEllipticalArc ArcFromCbn(float currentX, float currentY, float relativeEndX, float relativeEndY, float relativeCenterX, float relativeCenterY)
		{
			IxtadorEllipticalArc currentArc = null;
			LogoArcDirection direction = ArcDirection(-relativeCenterX, -relativeCenterY, relativeEndX - relativeCenterX, relativeEndY - relativeCenterY);

			if (direction == LogoArcDirection.Clockwise || direction == LogoArcDirection.Counterclockwise)
			{
				currentArc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
				// The centre is absolute: the current pen position plus the relative centre
				// offset. The radius is the length of that offset, because the arc starts at the
				// pen.
				currentArc.Center.Set(currentX + relativeCenterX, currentY + relativeCenterY);
				currentArc.MajorLength = (float)Math.Sqrt((relativeCenterX * relativeCenterX) + (relativeCenterY * relativeCenterY));
				currentArc.AxisAngle = 0.0f;
				currentArc.RatioMinorMajor = 1.0f;

				if (direction == LogoArcDirection.Clockwise)
				{
					currentArc.StartAngle = (float)Math.Atan2(-relativeCenterY, -relativeCenterX);
					float endAngle = (float)Math.Atan2(relativeEndY - relativeCenterY, relativeEndX - relativeCenterX);
					// Same bracketing as in Arc, but done in float and without normalising
					// StartAngle, so StartAngle stays in (-pi, pi]. The clockwise sweep ends in
					// (-2pi, 0].
					while (endAngle < currentArc.StartAngle)
					{
						endAngle += 2.0f * (float)Math.PI;
					}

					while (endAngle > currentArc.StartAngle)
					{
						endAngle -= 2.0f * (float)Math.PI;
					}

					currentArc.SweepAngle = endAngle - currentArc.StartAngle;
				}
				else if (direction == LogoArcDirection.Counterclockwise)
				{
					currentArc.StartAngle = (float)Math.Atan2(-relativeCenterY, -relativeCenterX);
					float endAngle = (float)Math.Atan2(relativeEndY - relativeCenterY, relativeEndX - relativeCenterX);
					// For counterclockwise arcs the end angle is brought to the first value at or
					// above StartAngle, giving a sweep in [0, 2pi).
					while (endAngle > currentArc.StartAngle)
					{
						endAngle -= 2.0f * (float)Math.PI;
					}

					while (endAngle < currentArc.StartAngle)
					{
						endAngle += 2.0f * (float)Math.PI;
					}

					currentArc.SweepAngle = endAngle - currentArc.StartAngle;
				}
			}

			return currentArc;
		}

		/// <summary>
		/// Creates an arc from a CBN command.
		/// </summary>
		/// <param name="currentX">current X coordinate.</param>
		/// <param name="currentY">current Y coordinate.</param>
		/// <param name="currentZ">current Z coordinate.</param>
		/// <param name="relativeEndX">relative end X coordinate.</param>
		/// <param name="relativeEndY">relative end Y coordinate.</param>
		/// <param name="relativeCenterX">relative center X coordinate.</param>
		/// <param name="relativeCenterY">relative center Y coordinate.</param>
		/// <param name="relativeCenterZ">relative center Z coordinate.</param>
		/// <returns>IxtadorEllipticalArc.</returns>
		public static IxtadorEllipticalArc ArcFromCbn(float currentX, float currentY, float currentZ, float relativeEndX, float relativeEndY, float relativeCenterX, float relativeCenterY, float relativeCenterZ)
		{
			IxtadorEllipticalArc currentArc = null;
			LogoArcDirection direction = ArcDirection(-relativeCenterX, -relativeCenterY, relativeEndX - relativeCenterX, relativeEndY - relativeCenterY);

			if (direction == LogoArcDirection.Clockwise || direction == LogoArcDirection.Counterclockwise)
			{
				currentArc = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
				// Z is offset only for the centre. The direction, radius and angles use X and Y
				// only.
				currentArc.Center.Set(currentX + relativeCenterX, currentY + relativeCenterY, currentZ + relativeCenterZ);
				currentArc.MajorLength = (float)Math.Sqrt((relativeCenterX * relativeCenterX) + (relativeCenterY * relativeCenterY));
				currentArc.AxisAngle = 0.0f;
				currentArc.RatioMinorMajor = 1.0f;

				if (direction == LogoArcDirection.Clockwise)
				{
					currentArc.StartAngle = (float)Math.Atan2(-relativeCenterY, -relativeCenterX);
					float endAngle = (float)Math.Atan2(relativeEndY - relativeCenterY, relativeEndX - relativeCenterX);
					while (endAngle < currentArc.StartAngle)
					{
						endAngle += 2.0f * (float)Math.PI;
					}

					while (endAngle > currentArc.StartAngle)
					{
						endAngle -= 2.0f * (float)Math.PI;
					}

					currentArc.SweepAngle = endAngle - currentArc.StartAngle;
				}
				else if (direction == LogoArcDirection.Counterclockwise)
				{
					currentArc.StartAngle = (float)Math.Atan2(-relativeCenterY, -relativeCenterX);
					float endAngle = (float)Math.Atan2(relativeEndY - relativeCenterY, relativeEndX - relativeCenterX);
					while (endAngle > currentArc.StartAngle)
					{
						endAngle -= 2.0f * (float)Math.PI;
					}

					while (endAngle < currentArc.StartAngle)
					{
						endAngle += 2.0f * (float)Math.PI;
					}

					currentArc.SweepAngle = endAngle - currentArc.StartAngle;
				}
			}

			return currentArc;
		}

		/// <summary>
		/// Converts Cbn to a list of points.
		/// </summary>
		/// <param name="cbnData">data to convert.</param>
		/// <param name="matrix">transformation matrix to apply.</param>
		/// <param name="dots">dots.</param>
		/// <returns>array of points.</returns>
		public static PointF[] ConvertCbnToPoints (float[] cbnData, Matrix matrix, out PointF[] dots)
		{
			float currentX = 0.0f;
			float currentY = 0.0f;
			float sx = matrix.Elements[0];
			float sy = matrix.Elements[1];
			float syx = matrix.Elements[2];
			float syy = matrix.Elements[3];
			float tx = matrix.Elements[4];
			float ty = matrix.Elements[5];
			List<PointF> pointList = new List<PointF>();
			List<PointF> dotList = new List<PointF>();

			for (int i = 0; i < cbnData.Length; i += 3)
			{
				// Draws add independent start and end pairs, so consecutive strokes repeat their
				// shared point. Consumers read the list as segment pairs.
				if (cbnData[i] == LogoDraw)
				{
					// The affine transform uses the Matrix element order (m11, m12, m21, m22, dx,
					// dy): x' = x*m11 + y*m21 + dx.
					float x = (currentX * sx) + (currentY * syx) + tx;
					float y = (currentX * sy) + (currentY * syy) + ty;
					pointList.Add(new PointF(x, y));
					currentX += cbnData[i + 1];
					currentY += cbnData[i + 2];
					x = (currentX * sx) + (currentY * syx) + tx;
					y = (currentX * sy) + (currentY * syy) + ty;
					pointList.Add(new PointF(x, y));
				}
				else if (cbnData[i] == LogoMove)
				{
					currentX += cbnData[i + 1];
					currentY += cbnData[i + 2];
				}
				else if (cbnData[i] == LogoPoint)
				{
					currentX += cbnData[i + 1];
					currentY += cbnData[i + 2];
					float x = (currentX * sx) + (currentY * syx) + tx;
					float y = (currentX * sy) + (currentY * syy) + ty;
					dotList.Add(new PointF(x, y));
				}
				else if (cbnData[i] == LogoArc)
				{
					IxtadorEllipticalArc currentArc = ArcFromCbn(currentX, currentY, cbnData[i + 1], cbnData[i + 2], cbnData[i + 3], cbnData[i + 4]);
					currentX += cbnData[i + 1];
					currentY += cbnData[i + 2];
					if (currentArc != null)
					{
						// Samples the arc at about eight steps per full turn plus one, doubled
						// because j advances by 2 and each pass emits a start and an end point.
						// For a sweep of pi: ceil(0.5 * 8) = 4, plus 1 is 5, times 2 is 10, so
						// five segments.
						int steps = ((int)Math.Ceiling(Math.Abs(currentArc.SweepAngle / (2.0 * Math.PI) * 8.0)) + 1) * 2;
						for (int j = 0; j < steps; j += 2)
						{
							// Each segment runs from fraction j/steps to (j+2)/steps of the sweep,
							// so the last segment ends exactly at StartAngle + Sweep.
							float x1 = currentArc.Center.X + (currentArc.MajorLength * (float)Math.Cos(currentArc.StartAngle + (currentArc.SweepAngle * j / steps)));
							float y1 = currentArc.Center.Y + (currentArc.MajorLength * currentArc.RatioMinorMajor * (float)Math.Sin(currentArc.StartAngle + (currentArc.SweepAngle * j / steps)));
							float xx1 = (x1 * sx) + (y1 * syx) + tx;
							float yy1 = (x1 * sy) + (y1 * syy) + ty;
							pointList.Add(new PointF(xx1, yy1));
							float x2 = currentArc.Center.X + (currentArc.MajorLength * (float)Math.Cos(currentArc.StartAngle + (currentArc.SweepAngle * (j + 2) / steps)));
							float y2 = currentArc.Center.Y + (currentArc.MajorLength * currentArc.RatioMinorMajor * (float)Math.Sin(currentArc.StartAngle + (currentArc.SweepAngle * (j + 2) / steps)));
							float xx2 = (x2 * sx) + (y2 * syx) + tx;
							float yy2 = (x2 * sy) + (y2 * syy) + ty;
							pointList.Add(new PointF(xx2, yy2));
						}
					}

					// Arcs take five slots, so two more are skipped beyond the loop's three.
					i += 2;
				}
			}

			PointF[] points = pointList.ToArray();
			dots = dotList.ToArray();
			return points;
		}

		/// <summary>
		/// Converts cbn to logo data so the Bn tool can write text files based upon the data.
		/// </summary>
		/// <param name="cbnData">data to convert.</param>
		/// <param name="writingAccuracy">accuracy to use.</param>
		/// <param name="textWriter">writer to use.</param>
		public static void ConvertCbnToLogo(float[] cbnData, int writingAccuracy, TextWriter textWriter)
		{
			// "F" plus the accuracy gives fixed-point output with that many decimals, for example
			// "F3" turns 1.5 into "1.500". The invariant culture decides the decimal separator.
			string writingFormat = "F" + writingAccuracy.ToString(CultureInfo.CurrentCulture);
			for (int i = 0; i < cbnData.Length; i += 3)
			{
				if (cbnData[i] == LogoMove)
				{
					textWriter.WriteLine("move " + cbnData[i + 1].ToString(writingFormat, CultureInfo.InvariantCulture) + " " + cbnData[i + 2].ToString(writingFormat, CultureInfo.InvariantCulture));
				}
				else if (cbnData[i] == LogoDraw)
				{
					textWriter.WriteLine("draw " + cbnData[i + 1].ToString(writingFormat, CultureInfo.InvariantCulture) + " " + cbnData[i + 2].ToString(writingFormat, CultureInfo.InvariantCulture));
				}
				else if (cbnData[i] == LogoPoint)
				{
					textWriter.WriteLine("point " + cbnData[i + 1].ToString(writingFormat, CultureInfo.InvariantCulture) + " " + cbnData[i + 2].ToString(writingFormat, CultureInfo.InvariantCulture));
				}
				else if (cbnData[i] == LogoArc)
				{
					// This writes "draw" rather than "arc" on purpose to flatten arcs for this
					// output.
					textWriter.WriteLine("draw " + cbnData[i + 1].ToString(writingFormat, CultureInfo.InvariantCulture) + " " + cbnData[i + 2].ToString(writingFormat, CultureInfo.InvariantCulture));
					// The arc is written as a straight draw to its end point, so the pen position
					// stays correct but the curve and its centre are lost.
					i += 2;
				}
			}
		}

		/// <summary>
		/// Converts cbn to logo data so the Bn tool can write text files based upon the data.
		/// </summary>
		/// <param name="cbnData">data to convert.</param>
		/// <param name="writingAccuracy">accuracy to use.</param>
		/// <param name="textWriter">writer to use.</param>
		public static void ConvertCbnToLogo(int[] cbnData, int writingAccuracy, TextWriter textWriter)
		{
			string writingFormat = "F" + writingAccuracy.ToString(CultureInfo.CurrentCulture);
			for (int i = 0; i < cbnData.Length; i += 3)
			{
				if (cbnData[i] == LogoMove)
				{
					// For int data the F format still pads with zeros, so 5 with accuracy 2 is
					// written as "5.00".
					textWriter.WriteLine("move " + cbnData[i + 1].ToString(writingFormat, CultureInfo.InvariantCulture) + " " + cbnData[i + 2].ToString(writingFormat, CultureInfo.InvariantCulture));
				}
				else if (cbnData[i] == LogoDraw)
				{
					textWriter.WriteLine("draw " + cbnData[i + 1].ToString(writingFormat, CultureInfo.InvariantCulture) + " " + cbnData[i + 2].ToString(writingFormat, CultureInfo.InvariantCulture));
				}
				else if (cbnData[i] == LogoPoint)
				{
					textWriter.WriteLine("point " + cbnData[i + 1].ToString(writingFormat, CultureInfo.InvariantCulture) + " " + cbnData[i + 2].ToString(writingFormat, CultureInfo.InvariantCulture));
				}
				else if (cbnData[i] == LogoArc)
				{
					textWriter.WriteLine("draw " + cbnData[i + 1].ToString(writingFormat, CultureInfo.InvariantCulture) + " " + cbnData[i + 2].ToString(writingFormat, CultureInfo.InvariantCulture));
					i += 2;
				}
			}
		}

		/// <summary>
		/// Determines the direction of arc.
		/// </summary>
		/// <param name="startX">starting X position.</param>
		/// <param name="startY">starting Y position.</param>
		/// <param name="endX">ending X position.</param>
		/// <param name="endY">ending Y position.</param>
		/// <returns>LogoArcDirection.</returns>
		public static LogoArcDirection ArcDirection(double startX, double startY, double endX, double endY)
		{
			LogoArcDirection direction = LogoArcDirection.Unknown;

			// The tests run on the start and end vectors measured from the centre. The first group
			// covers both vectors lying in the left half-plane, where falling Y means clockwise.
			// The right half-plane below reverses this.
			if ((startX <= 0.0f && endX < 0.0f) || (startX < 0.0f && endX <= 0.0f))
			{
				if (startY > endY)
				{
					direction = LogoArcDirection.Clockwise;
				}
				else if (startY < endY)
				{
					direction = LogoArcDirection.Counterclockwise;
				}
				else if (startX < endX)
				{
					if (startY > 0.0f)
					{
						direction = LogoArcDirection.BottomRightToTopLeft;
					}
					else if (startY < 0.0f)
					{
						direction = LogoArcDirection.TopRightToBottomLeft;
					}
					else
					{
						direction = LogoArcDirection.TopToBottom;
					}
				}
				else if (startX > endX)
				{
					if (startY > 0.0f)
					{
						direction = LogoArcDirection.TopLeftToBottomRight;
					}
					else if (startY < 0.0f)
					{
						direction = LogoArcDirection.BottomLeftToTopRight;
					}
					else
					{
						direction = LogoArcDirection.BottomToTop;
					}
				}
				else if (startX == endX)
				{
					// Equal start and end vectors mean the arc returns to its start point, which
					// is reported as a full circle. Callers treat a full circle as producing no
					// arc.
					direction = LogoArcDirection.Circle;
				}
				else
				{
					direction = LogoArcDirection.Error;
				}

				return direction;
			}

			if ((startX > 0.0f && endX >= 0.0f) || (startX >= 0.0f && endX > 0.0f))
			{
				if (startY > endY)
				{
					direction = LogoArcDirection.Counterclockwise;
				}
				else if (startY < endY)
				{
					direction = LogoArcDirection.Clockwise;
				}
				else if (startX < endX)
				{
					if (startY > 0.0f)
					{
						direction = LogoArcDirection.BottomLeftToTopRight;
					}
					else if (startY < 0.0f)
					{
						direction = LogoArcDirection.TopLeftToBottomRight;
					}
					else
					{
						direction = LogoArcDirection.TopToBottom;
					}
				}
				else if (startX > endX)
				{
					if (startY > 0.0f)
					{
						direction = LogoArcDirection.TopRightToBottomLeft;
					}
					else if (startY < 0.0f)
					{
						direction = LogoArcDirection.BottomRightToTopLeft;
					}
					else
					{
						direction = LogoArcDirection.BottomToTop;
					}
				}
				else if (startX == endX)
				{
					direction = LogoArcDirection.Circle;
				}
				else
				{
					direction = LogoArcDirection.Error;
				}

				return direction;
			}

			// This group is reached only when the two vectors straddle the Y axis. It decides by
			// the upper or lower half-plane instead, where the X ordering gives the direction.
			if ((startY > 0.0f && endY >= 0.0f) || (startY >= 0.0f && endY > 0.0f))
			{
				if (startX > endX)
				{
					direction = LogoArcDirection.Clockwise;
				}
				else if (startX < endX)
				{
					direction = LogoArcDirection.Counterclockwise;
				}
				else if (startY < endY)
				{
					if (startX > 0.0f)
					{
						direction = LogoArcDirection.TopLeftToBottomRight;
					}
					else if (startX < 0.0f)
					{
						direction = LogoArcDirection.BottomRightToTopLeft;
					}
					else
					{
						direction = LogoArcDirection.RightToLeft;
					}
				}
				else if (startY > endY)
				{
					if (startX > 0.0f)
					{
						direction = LogoArcDirection.BottomRightToTopLeft;
					}
					else if (startX < 0.0f)
					{
						direction = LogoArcDirection.TopLeftToBottomRight;
					}
					else
					{
						direction = LogoArcDirection.LeftToRight;
					}
				}
				else if (startY == endY)
				{
					direction = LogoArcDirection.Circle;
				}
				else
				{
					direction = LogoArcDirection.Error;
				}

				return direction;
			}

			if ((startY <= 0.0f && endY < 0.0f) || (startY < 0.0f && endY <= 0.0f))
			{
				if (startX > endX)
				{
					direction = LogoArcDirection.Clockwise;
				}
				else if (startX < endX)
				{
					direction = LogoArcDirection.Counterclockwise;
				}
				else if (startY < endY)
				{
					if (startX > 0.0f)
					{
						direction = LogoArcDirection.TopRightToBottomLeft;
					}
					else if (startX < 0.0f)
					{
						direction = LogoArcDirection.BottomLeftToTopRight;
					}
					else
					{
						direction = LogoArcDirection.RightToLeft;
					}
				}
				else if (startY > endY)
				{
					if (startX > 0.0f)
					{
						direction = LogoArcDirection.BottomLeftToTopRight;
					}
					else if (startX < 0.0f)
					{
						direction = LogoArcDirection.TopRightToBottomLeft;
					}
					else
					{
						direction = LogoArcDirection.LeftToRight;
					}
				}
				else if (startY == endY)
				{
					direction = LogoArcDirection.Circle;
				}
				else
				{
					direction = LogoArcDirection.Error;
				}

				return direction;
			}

			// The remaining cases have vectors in opposite quadrants. Their signs are reduced to
			// -1, 0 or 1 so that diagonal crossings can be recognised.
			int startCompareX = 0;
			int endCompareX = 0;
			int startCompareY = 0;
			int endCompareY = 0;

			if (startX < 0.0f)
			{
				startCompareX = -1;
			}
			else if (startX > 0.0f)
			{
				startCompareX = 1;
			}
			else
			{
				startCompareX = 0;
			}

			if (endX < 0.0f)
			{
				endCompareX = -1;
			}
			else if (endX > 0.0f)
			{
				endCompareX = 1;
			}
			else
			{
				endCompareX = 0;
			}

			if (startY < 0.0f)
			{
				startCompareY = -1;
			}
			else if (startY > 0.0f)
			{
				startCompareY = 1;
			}
			else
			{
				startCompareY = 0;
			}

			if (endY < 0.0f)
			{
				endCompareY = -1;
			}
			else if (endY > 0.0f)
			{
				endCompareY = 1;
			}
			else
			{
				endCompareY = 0;
			}

			// For diagonally opposite quadrants, the sign of the summed vector shows which side
			// the shorter arc passes. If no branch fires, the result stays Unknown, which callers
			// reject the same way as Error.
			if (startCompareX != endCompareX && startCompareY != endCompareY)
			{
				if (startX + endX > 0.0f)
				{
					if (startY < endY)
					{
						direction = LogoArcDirection.Counterclockwise;
					}
					else if (startY > endY)
					{
						direction = LogoArcDirection.Clockwise;
					}
					else
					{
						direction = LogoArcDirection.RightToLeft;
					}
				}
				else if (startX + endX < 0.0f)
				{
					if (startY < endY)
					{
						direction = LogoArcDirection.Clockwise;
					}
					else if (startY > endY)
					{
						direction = LogoArcDirection.Counterclockwise;
					}
					else
					{
						direction = LogoArcDirection.LeftToRight;
					}
				}
				else if (startY + endY > 0.0f)
				{
					if (startX < endX)
					{
						direction = LogoArcDirection.Clockwise;
					}
					else if (startX > endX)
					{
						direction = LogoArcDirection.Counterclockwise;
					}
					else
					{
						direction = LogoArcDirection.TopToBottom;
					}
				}
				else if (startY + endY < 0.0f)
				{
					if (startX < endX)
					{
						direction = LogoArcDirection.Counterclockwise;
					}
					else if (startX > endX)
					{
						direction = LogoArcDirection.Clockwise;
					}
					else
					{
						direction = LogoArcDirection.BottomToTop;
					}
				}
			}

			return direction;
		}

		/// <summary>
		/// Converts data from CBN format to a series of shapes.
		/// </summary>
		/// <param name="cbnData">data to convert.</param>
		/// <param name="matrix">transformation matrix to apply.</param>
		/// <returns>list of shapes.</returns>
		public static List<IxtadorShape> ConvertCbnToShapes(float[] cbnData, Matrix matrix)
		{
			float currentX = 0.0f;
			float currentY = 0.0f;
			float sx = matrix.Elements[0];
			float sy = matrix.Elements[1];
			float syx = matrix.Elements[2];
			float syy = matrix.Elements[3];
			float tx = matrix.Elements[4];
			float ty = matrix.Elements[5];
			List<IxtadorShape> shapes = new List<IxtadorShape>();
			IxtadorPolyline polyline = null;

			for (int i = 0; i < cbnData.Length; i += 3)
			{
				if (cbnData[i] == LogoDraw)
				{
					// Consecutive draws share one polyline. A move, arc or point sets it back to
					// null, so the next draw starts a new one with its transformed start point.
					if (polyline == null)
					{
						polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
						polyline.Closed = false;
						shapes.Add(polyline);
						float x = (currentX * sx) + (currentY * syx) + tx;
						float y = (currentX * sy) + (currentY * syy) + ty;
						polyline.Points.Add(new IxtadorPoint(x, y));
					}

					currentX += cbnData[i + 1];
					currentY += cbnData[i + 2];
					float x1 = (currentX * sx) + (currentY * syx) + tx;
					float y1 = (currentX * sy) + (currentY * syy) + ty;
					polyline.Points.Add(new IxtadorPoint(x1, y1));
				}
				else if (cbnData[i] == LogoMove)
				{
					polyline = null;
					currentX += cbnData[i + 1];
					currentY += cbnData[i + 2];
				}
				else if (cbnData[i] == LogoArc)
				{
					polyline = null;
					IxtadorEllipticalArc currentArc = ArcFromCbn(currentX, currentY, cbnData[i + 1], cbnData[i + 2], cbnData[i + 3], cbnData[i + 4]);
					currentX += cbnData[i + 1];
					currentY += cbnData[i + 2];
					if (currentArc != null)
					{
						// Arcs are transformed as shapes, not sampled into points, unlike
						// ConvertCbnToPoints.
						IxtadorShape shape = currentArc.Transform(sx, syx, sy, syy, tx, ty);
						shapes.Add(shape);
					}

					i += 2;
				}
				else if (cbnData[i] == LogoPoint)
				{
					polyline = null;
					currentX += cbnData[i + 1];
					currentY += cbnData[i + 2];
					IxtadorDot dot = (IxtadorDot)ShapeFactory.CreateShape(IxtadorShapeType.Dot);
					float x = (currentX * sx) + (currentY * syx) + tx;
					float y = (currentX * sy) + (currentY * syy) + ty;
					dot.X = x;
					dot.Y = y;
					shapes.Add(dot);
				}
			}

			return shapes;
		}

		/// <summary>
		/// Used to perform an Logo write conversion from CBN data.
		/// </summary>
		private class Worker
		{
			/// <summary>
			/// Current Y value.
			/// </summary>
			private float currentY;

			/// <summary>
			/// Current X value.
			/// </summary>
			private float currentX;

			/// <summary>
			/// Writer to use.
			/// </summary>
			private TextWriter writer;

			/// <summary>
			/// Accuracy of write operations.
			/// </summary>
			private int writingAccuracy;

			/// <summary>
			/// Cbn data to process.
			/// </summary>
			private float[] cbn;

			/// <summary>
			/// Scale to apply.
			/// </summary>
			private float cbnScale;

			/// <summary>
			/// Format to use. Sets the scientific notation.
			/// </summary>
			private NumberFormatInfo writingFormat;

			/// <summary>
			/// true if more movement is suppressed, false if it's okay to keep going.
			/// </summary>
			private bool suppressFirstMove;

			/// <summary>
			/// Initializes a new instance of the Worker class.
			/// </summary>
			/// <param name="textWriter">Writer for output of text lines.</param>
			/// <param name="cbnData">BN data to process.</param>
			/// <param name="scale">Scale to apply to cbn.</param>
			/// <param name="accuracy">accuracy of the writing process.</param>
			/// <param name="suppressMove">prevents the use of an initial move command.</param>
			public Worker(TextWriter textWriter, float[] cbnData, float scale, int accuracy, bool suppressMove)
			{
				writer = textWriter;
				cbn = cbnData;
				cbnScale = scale;
				suppressFirstMove = suppressMove;
				writingAccuracy = accuracy;
				// A fixed culture is used so the decimal separator does not depend on the
				// machine's culture.
				writingFormat = NumberFormatInfo.GetInstance(new CultureInfo("en-AU"));
				MathUtil.SetupNumberFormatInformation(writingFormat, accuracy);
			}

			/// <summary>
			/// Processes the request.
			/// </summary>
			public void Process()
			{
				// Process the CBN file into a logo file.
				int i = 0;
				while (i < cbn.Length)
				{
					if (this.cbn[i] == LogoMove)
					{
						this.MoveToLogoText(this.cbn[i + 1], this.cbn[i + 2], this.cbnScale);
						i += 3;
					}
					else if (this.cbn[i] == LogoDraw)
					{
						this.DrawToLogoText(this.cbn[i + 1], this.cbn[i + 2], this.cbnScale);
						i += 3;
					}
					else if (this.cbn[i] == LogoPoint)
					{
						this.PointToLogoText(this.cbn[i + 1], this.cbn[i + 2], this.cbnScale);
						i += 3;
					}
					else if (this.cbn[i] == LogoArc)
					{
						// Arcs are written with all four values scaled but unrounded, and they do
						// not touch the carried rounding error, so error from earlier lines is not
						// folded into an arc.
						writer.WriteLine("arc " + (this.cbn[i + 1] * this.cbnScale).ToString(writingFormat) + " " + (this.cbn[i + 2] * this.cbnScale).ToString(writingFormat) + " " + (this.cbn[i + 3] * this.cbnScale).ToString(writingFormat) + " " + (this.cbn[i + 4] * this.cbnScale).ToString(writingFormat));
						// An arc record takes five slots (command, end dx, end dy, centre dx,
						// centre dy), where the other commands take three.
						i += 5;
					}
					else
					{
						// An unknown command word ends processing, because its record length is
						// unknown and the reader cannot resynchronise.
						break;
					}
				}
			}

			/// <summary>
			/// Writes a move command.
			/// </summary>
			/// <param name="newX">new X position.</param>
			/// <param name="newY">new Y position.</param>
			/// <param name="scale">scale to apply.</param>
			private void MoveToLogoText(float newX, float newY, float scale)
			{
				// While the flag is set, moves produce no output at all. The flag is cleared by
				// the first draw or point, so only the moves before that are dropped.
				if (!suppressFirstMove)
				{
					// The CBN values are relative steps, and currentX holds only the leftover
					// rounding error, not an absolute position. The subtraction therefore applies
					// the error correction; it is not converting an absolute position to a delta.
					float deltaX = (newX * scale) - currentX;
					float deltaY = (newY * scale) - currentY;

					// The values are compared after rounding to the written precision, so a step
					// that would print as zero is dropped rather than emitted.
					if ((Math.Round(deltaX, writingAccuracy) == 0.0) && (Math.Round(deltaY, writingAccuracy) == 0.0))
					{
						// When both rounded deltas are zero nothing is written, and the carried
						// remainder becomes the negated delta so the skipped distance is still
						// subtracted from the next delta.
						currentX = -deltaX;
						currentY = -deltaY;
						return;
					}

					float roundedX = (float)Math.Round(deltaX, writingAccuracy);
					float roundedY = (float)Math.Round(deltaY, writingAccuracy);

					writer.WriteLine("move " + roundedX.ToString(writingFormat) + " " + roundedY.ToString(writingFormat));
					// The carried value is the rounding error just committed, roundedX - deltaX,
					// which is subtracted from the next delta. For example, a delta of 1.2345
					// written with accuracy 2 becomes 1.23, carrying -0.0045, so the next delta
					// grows by 0.0045.
					currentX = roundedX - deltaX;
					currentY = roundedY - deltaY;
				}
			}

			/// <summary>
			/// Writes a draw command.
			/// </summary>
			/// <param name="newX">new X position.</param>
			/// <param name="newY">new Y position.</param>
			/// <param name="scale">scale to apply.</param>
			private void DrawToLogoText(float newX, float newY, float scale)
			{
				// The first draw or point ends the suppression, so moves after it are written.
				if (suppressFirstMove == true)
				{
					suppressFirstMove = false;
				}

				float deltaX = (newX * scale) - currentX;
				float deltaY = (newY * scale) - currentY;

				if ((Math.Round(deltaX, writingAccuracy) == 0.0) && (Math.Round(deltaY, writingAccuracy) == 0.0))
				{
					currentX = -deltaX;
					currentY = -deltaY;
					return;
				}

				float roundedX = (float)Math.Round(deltaX, writingAccuracy);
				float roundedY = (float)Math.Round(deltaY, writingAccuracy);

				writer.WriteLine("draw " + roundedX.ToString(writingFormat) + " " + roundedY.ToString(writingFormat));
				currentX = roundedX - deltaX;
				currentY = roundedY - deltaY;
			}

			/// <summary>
			/// Writes a point command.
			/// </summary>
			/// <param name="newX">new X position.</param>
			/// <param name="newY">new Y position.</param>
			/// <param name="scale">scale to apply.</param>
			private void PointToLogoText(float newX, float newY, float scale)
			{
				if (suppressFirstMove == true)
				{
					suppressFirstMove = false;
				}

				float deltaX = (newX * scale) - currentX;
				float deltaY = (newY * scale) - currentY;

				if ((Math.Round(deltaX, writingAccuracy) == 0.0) && (Math.Round(deltaY, writingAccuracy) == 0.0))
				{
					currentX = -deltaX;
					currentY = -deltaY;
					return;
				}

				float roundedX = (float)Math.Round(deltaX, writingAccuracy);
				float roundedY = (float)Math.Round(deltaY, writingAccuracy);

				writer.WriteLine("point " + roundedX.ToString(writingFormat) + " " + roundedY.ToString(writingFormat));
				currentX = roundedX - deltaX;
				currentY = roundedY - deltaY;
			}
		}
	}
}
