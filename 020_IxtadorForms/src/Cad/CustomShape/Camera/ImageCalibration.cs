/*
 * Finds the centers of a grid of black circles in a camera image from four corner points, and
 * saves or loads those centers together with camera format data as XML. CalibrateImage puts the
 * corners in order, then calibrateImage thresholds a copy of the bitmap, walks down the left and
 * right border lines with scanLine to find the two ends of each circle row, and passes each row to
 * calculateCircleCenters. For each circle, findRectangle grows a box until it is ringed by white,
 * and calculateRectXY takes the middle of the black pixels inside it. Errors travel back through a
 * shared ImageCalibrationStatus that findRectangle resets on each call. Centers are appended row
 * by row, left to right, which is the order WriteToXmlFile expects and ReadFromXmlFile gives back.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;


namespace Ixtador.Forms.Cad.CustomShape.Camera
{
	/// <summary>
	/// Static-only helper: every member is static and the private constructor stops instances from
	/// being created.
	/// </summary>
	public sealed class ImageCalibration
	{ 

		private ImageCalibration()
		{ }

		#region Calibration Methods 


		#region calibrateImage

		// Scans the grid between the left border (region[0] - region[2]) and the
		// right border (region[1] - region[3]) row by row and collects the circle centers
		private static IList<Point> calibrateImage(
                                                    Bitmap bmp, 
                                                    Point[] region,
                                                    int threshold,
                                                    out int circleCountXDirection,
                                                    out int circleCountYDirection,
                                                    Ixtador.Forms.CustomShapes.Camera.ImageCalibrationStatus status)
		{
        	// Filled row by row, left to right; the caller checks its count against rows times
        	// columns.
        	List<Point> circleCenterPoints = new List<Point>();
            double slope1, slope2;
            double intercept1 = 0, intercept2 = 0;
            Bitmap bmpRef = null;

			Point point1 = new Point(), point2 = new Point();

			int counter = 0;
			circleCountXDirection = circleCountYDirection = 0;

			try
			{
				// Left border line y = slope*x + intercept through the top-left and bottom-left
				// corners, e.g. (10,20) and (14,220) give slope 50 and intercept 220 - 50*14 =
				// -480, so at y = 120 scanLine reads column (120+480)/50 = 12.
				if (region[2].X != region[0].X)
				{
					slope1 = (double)(region[2].Y - region[0].Y) / 
						(region[2].X - region[0].X);
					intercept1 = region[2].Y - slope1 * region[2].X;
				}
				else
				{
					// For a vertical border, slope 0 marks the case and intercept carries the
					// fixed X, which is how scanLine reads it.
					slope1 = 0;
					intercept1 = region[2].X;
				}

				if (region[3].X != region[1].X)
				{
					slope2 = (double)(region[3].Y - region[1].Y) / 
						(region[3].X - region[1].X);
					intercept2 = region[3].Y - slope2 * region[3].X;
				}
				else
				{
					slope2 = 0;
					intercept2 = region[3].X;
				}


				// The threshold writes into the pixels, so it runs on a copy and the caller's
				// bitmap is left unchanged.
				bmpRef = (Bitmap)bmp.Clone();
                if (bmpRef == null)
                {
                    return null;
                }

				// After this, a pixel counts as black only when all three channels fell below the
				// threshold.
				ImageCalibration.ApplyThreshold(bmpRef, threshold);

				// counter1 and counter3 are the current Y positions on the left and right borders;
				// counter2 and counter4 are where those scans stop.
				int counter1 = region[0].Y;
				int counter2 = region[2].Y;
				int counter3 = region[1].Y;
				int counter4 = region[3].Y;

				// First pass uses the top corners, the middle passes use scanLine, and the pass
				// where both counters sit at the bottom corner Y uses the bottom corners, after
				// which the counters pass the end and the loop stops.
				while((counter1 <= region[2].Y) && (counter3 <= region[3].Y))
				{
					if((counter1 == region[0].Y) && (counter3 == region[1].Y))
					{
						point1 = region[0];
						point2 = region[1];
						counter1++;
						counter3++;
					}
					else if((counter1 == region[2].Y) && (counter3 == region[3].Y))
					{
						point1 = region[2];
						point2 = region[3];
						counter1++;
						counter3++;
					}
					else
					{
						// Each call moves its counter past the run it found, so the next pass
						// looks for the next circle down the border.
						point1 = scanLine(bmpRef, ref counter1, counter2, slope1, intercept1);
						point2 = scanLine(bmpRef, ref counter3, counter4, slope2, intercept2);
						// Both borders must agree: one finding a circle while the other does not
						// means the rows cannot be paired.
						if ((point1.X == -1 && point2.X != -1) || (point1.X != -1 && point2.X == -1))
						{
							throw new Exception(StringResources.InvalidImageCalibration());
						}
					}

					// Both -1 means the borders ran out of circles; nothing is counted and the
					// next pass takes the bottom corners.
					if (point1.X != -1 && point2.X != -1)
					{
						// Overwritten on each row, so the returned X count is that of the last
						// row; CalibrateImage catches rows of different lengths by comparing the
						// total.
						circleCountXDirection = ImageCalibration.calculateCircleCenters(bmpRef, point1, point2, circleCenterPoints, status);
                        if (!status.IsSuccessful())
                        {
                            return null;
                        }

						// Counts rows, which becomes the Y count.
						counter++;							
					}
				}

				circleCountYDirection = counter;
				return circleCenterPoints;
			}
			catch (Exception ex)
			{
				// Every failure, including the mismatch thrown above, reaches the caller as a new
				// Exception with a message from StringResources.
				throw new Exception(StringResources.GetMessage(ex));
			}
		}


		// Walks the row between the left and the right border point, adds the
		// center of every circle found on it and returns the number of circles
		// (-1 when a circle could not be measured)
		private static int calculateCircleCenters(
                                                    Bitmap bmp, 
                                                    Point leftPoint,
                                                    Point rightPoint,
                                                    IList<Point> circleCenter,
                                                    Ixtador.Forms.CustomShapes.Camera.ImageCalibrationStatus status)
		{
			int row, column, counterSave, width, circleCount;
			Rectangle rect;

			Point entering = new Point();
			Point exiting = new Point();
			Point center = new Point();

			entering.X = 0;
			entering.Y = 0;

			// -1 means "not inside a run yet": the black run already in progress at the left
			// corner circle is not counted until a white pixel has been seen.
			counterSave = -1;
			circleCount = 0;

			// Row line through both end points; equal X values would make the divisor zero.
			double slope = (rightPoint.Y - leftPoint.Y) / 
				(double)(rightPoint.X - leftPoint.X);
			double intercept = rightPoint.Y - slope * rightPoint.X;

			// Flags are indexed by absolute column, so the array spans the whole bitmap width and
			// columns outside the row stay 0.
			int[] pixelFlags = ImageCalibration.scanRowPixels(bmp, leftPoint.X, rightPoint.X, slope, intercept);

			for (column = leftPoint.X; column < rightPoint.X; column++)
			{
				row = (int)Math.Floor(slope * column + intercept);

				// a circle touching the first or the last column of the row
				if ((column == leftPoint.X || column == rightPoint.X - 1) && pixelFlags[column] == 1)
				{
					// The end points are corner or border circle centers, so a black end column is
					// taken as a circle directly, with a starting box half-size of 2.
					center.X = column;
					center.Y = (int)(slope * center.X + intercept);

					rect = ImageCalibration.findRectangle(bmp, center, 2, status);
					if (!status.IsSuccessful())
					{
						return -1;
					}

					ImageCalibration.calculateCenterCoordinate(bmp, rect, circleCenter);
					circleCount++;
					continue;
				}

				// counterSave counts the length of the current black run; entering holds its first
				// column.
				if (pixelFlags[column] == 1)
				{
					if (counterSave == 0)
					{
						entering.X = column;
						entering.Y = row;
					}

					if (counterSave != -1)
					{
						counterSave++;
					}
				}
				else
				{
					// The first white column after a run closes it: e.g. entering 100 and exiting
					// 120 give center X 110, and width 120 - 110 + 1 = 11 is the starting box
					// half-size.
					if (counterSave > 0)
					{
						exiting.X = column;
						exiting.Y = row;

						center.X = (entering.X + exiting.X) / 2;
						center.Y = (int)(slope * center.X + intercept);

						width = exiting.X - center.X + 1;

						rect = ImageCalibration.findRectangle(bmp, center, width, status);
						if (!status.IsSuccessful())
						{
							return -1;
						}

						ImageCalibration.calculateCenterCoordinate(bmp, rect, circleCenter);
						circleCount++;
						// Together with the loop increment, skips four columns past the circle
						// just measured.
						column += 3;
					}

					// From here on, the next black column starts a new run.
					counterSave = 0;
				}
			}

			// -1 is returned instead when findRectangle fails; status then holds the reason.
			return circleCount;
		}


		// Marks every column of the row whose pixel (or the pixel above it) is black
		private static int[] scanRowPixels(Bitmap bmp, int startColumn, int endColumn, double slope, double intercept)
		{
			int[] pixelFlags = new int[bmp.Width];

			int row;
			Color pixel, pixelAbove;

			for (int i = startColumn; i < endColumn; i++)
			{
				// Two samples per column, floor(y) and round(y) - 1: y = 50.3 reads rows 50 and
				// 49, while y = 50.7 reads row 50 twice.
				row = (int)Math.Floor(slope * i + intercept);
				pixel = bmp.GetPixel(i, row);

				row = (int)Math.Round(slope * i + intercept) - 1;
				pixelAbove = bmp.GetPixel(i, row);

				if ((pixel.R == 0 && pixel.G == 0 && pixel.B == 0) ||
					(pixelAbove.R == 0 && pixelAbove.G == 0 && pixelAbove.B == 0))
				{
					pixelFlags[i] = 1;
				}
				else
				{
					pixelFlags[i] = 0;
				}
			}

			return pixelFlags;
		}


		private static void checkPixel(Bitmap bmp, ref int pixelX, ref int pixelY)
		{
			// Clamps a coordinate into the bitmap so GetPixel gets a valid position; findRectangle
			// tests the clamped values to see whether a box reached the image edge.
			if (pixelX < 0)
			{
				pixelX = 0;
			}
			else if (pixelX > bmp.Width - 1)
			{
                pixelX = bmp.Width - 1;
			}

			if (pixelY < 0)
			{
				pixelY = 0;
				return;
			}
			else if (pixelY > bmp.Height - 1)
			{
				pixelY = bmp.Height - 1;
			}
		}


		private static void calculateCenterCoordinate(
								Bitmap bmp, 
								Rectangle rect, 
								IList<Point> circleCenter)
		{
			Point point = new Point();

			int rectX = 0, rectY = 0;

			// The crop is in box-local coordinates, so the box origin is added back to get the
			// image position.
			ImageCalibration.calculateRectXY(ImageCalibration.cropImage(bmp, rect), out rectX, out rectY);

			point.X = rect.X + rectX;
			point.Y = rect.Y + rectY;

			// Appending here fixes the order of the result: row by row, left to right within a
			// row.
			circleCenter.Add(point);
		}


		#region supporting ImageCalibration methods

		private static Bitmap cropImage(Bitmap bmp, Rectangle rect)
		{
            Rectangle rectSource = new Rectangle();
            rectSource = new Rectangle(rect.X,
                                                rect.Y,
                                                rect.Width,
                                                rect.Height);

			// The copy is the box size; DrawImage copies the box area of the source to its origin
			// pixel for pixel.
			Bitmap bmpTrimmed = new Bitmap(rectSource.Width, rectSource.Height); 
			Graphics graph = Graphics.FromImage(bmpTrimmed);
			
			graph.DrawImage(bmp, 0, 0, rectSource, GraphicsUnit.Pixel); 
			graph.Dispose();

			return bmpTrimmed;
		}

		// Calculates the center of the black pixels of a given image
		private static void calculateRectXY(Bitmap bmp, out int X, out int Y)
		{
			Color pixel;

			int[] rowPixelFlag = new int[bmp.Width];
			int[] columnPixelFlag = new int[bmp.Height];

			int row, column;
 
			row = 0;
			column = 0; 
			X = 0;
			Y = 0;

			//Run through the pixels to mark the columns and rows holding black pixels
			for(int i = 0; i < bmp.Height; i++)
			{
				for(int j = 0; j < bmp.Width; j++)
				{
					pixel = bmp.GetPixel(j, i);

					if( (pixel.R == 0) && (pixel.G == 0) && (pixel.B == 0))
					{
						// Despite the names, rowPixelFlag marks columns (indexed by x) and
						// columnPixelFlag marks rows (indexed by y).
						rowPixelFlag[j] = 1;
						columnPixelFlag[i] = 1;
					}
				}
			}

			//Find the horizontal center
			for (int i = 0; i < bmp.Width; i++)
			{
				// X counts marked columns; while it is still 0, the current column is recorded as
				// the first marked one.
				if (rowPixelFlag[i] == 1)
				{
					if (X == 0)
					{
						row = i;
					}
					X++;
				}
			}

			// First marked column plus half the number marked, e.g. columns 3 to 9 give 3 + 7/2 =
			// 6; this is the middle only when the marked columns are contiguous, and an image with
			// no black pixels gives 0.
			X = row + X / 2 ;

			//Find the vertical center
			
			for (int i = 0; i < bmp.Height; i++)
			{
				if (columnPixelFlag[i] == 1)
				{
					if (Y == 0)
					{
						column = i;
					}
					Y++;
				}
			}

			// Same rule for rows; with nothing marked both outputs stay 0.
			Y = column + Y / 2 ;
		}


		#endregion

		#endregion

		#endregion

		#region public members

		/// <summary>
		/// Centers the pick on a circle: when the picked pixel is black, it grows a box from
		/// half-size 4, moves coordinatesX and coordinatesY to the middle of the black pixels
		/// inside, and returns the box; otherwise it returns Rectangle.Empty.
		/// </summary>
		public static Rectangle FindRectangle(
                                                Bitmap bmp,
                                                ref int coordinatesX,
                                                ref int coordinatesY,
                                                Ixtador.Forms.CustomShapes.Camera.ImageCalibrationStatus status)
		{
			if (bmp != null)
			{
				Rectangle rect;
				
								
				int rectCoordinateUsingX = 0;
				int rectCoordinateUsingY = 0;

				Color pixel = bmp.GetPixel(coordinatesX, coordinatesY);
				if (pixel.R == 0 && pixel.G == 0 && pixel.B == 0)
				{
                    Point location = new Point();
                    location.X = coordinatesX;
                    location.Y = coordinatesY;

					rect = ImageCalibration.findRectangle(bmp, location, 4, status);
					if (status.IsSuccessful())
					{
						Bitmap bmpTrimmed = ImageCalibration.cropImage(bmp, rect);
						ImageCalibration.calculateRectXY(bmpTrimmed, out rectCoordinateUsingX, out rectCoordinateUsingY);
						coordinatesX = rect.X + rectCoordinateUsingX;
						coordinatesY = rect.Y + rectCoordinateUsingY;
						return rect;
					}
					else
					{
						return Rectangle.Empty;
					}
				}			
				else
				{
                    // A picked pixel that is not black gets a message added to status and an empty
                    // rectangle.
                    status.Append(StringResources.LocationPicked());
					return Rectangle.Empty;
				}
			}
			else
			{
				return Rectangle.Empty;
			}
		}


		// Orders the corners of the grid: the two upper corners first
		// (left, right), then the two lower corners (left, right)
		private static Point[] fourCorners(Point[] corners)
		{
			// Result order is top-left, top-right, bottom-left, bottom-right, which is how
			// calibrateImage indexes the region.
			Point[] corner = new Point[4];
			// Same array, not a copy: the sort below reorders the caller's array in place.
			Point[] regionFound = corners;
			Point temp;
			int smallest;

			// Selection sort by ascending Y; with equal Y the earlier point stays first. The two
			// smallest Y values are taken as the top corners, so the grid must not be tilted so
			// far that a lower corner sits above an upper one.
			for (int i = 0; i < 4; i++)
			{
				smallest = i;
				for (int j = i + 1; j < 4; j++)
				{
					if (regionFound[j].Y < regionFound[smallest].Y)
					{
						smallest = j;
					}
				}
				temp = regionFound[i];
				regionFound[i] = regionFound[smallest];
				regionFound[smallest] = temp;
				corner[i] = regionFound[i];
			}

			// Each pair is then ordered by X, e.g. (10,10),(200,12),(205,208),(12,210) becomes
			// (10,10),(200,12),(12,210),(205,208).
			if (regionFound[0].X > regionFound[1].X)
			{
				corner[0] = regionFound[1];
				corner[1] = regionFound[0];
			}

			if (regionFound[2].X > regionFound[3].X)
			{
				corner[2] = regionFound[3];
				corner[3] = regionFound[2];
			}

			return corner;
		}


        #region scanLine

		// Returns the middle of the next black run along the border line
		private static Point scanLine(Bitmap bmp, ref int counter, int counter2, double slope, double intercept)
		{
			int column;
			// -1 skips a black run already under the start row, such as the rest of the circle
			// just found, until a white pixel has been seen.
			int counterSave = -1;
			Point scanPoint = new Point();
			Point entering = new Point();
			Point exiting = new Point();

                for (int i = counter; i < counter2; i++)
                {
                    // Slope 0 is the vertical case set up by calibrateImage, with the column held
                    // in intercept.
                    if (slope == 0)
                    {
                        column = (int)intercept;
                    }
                    else
                    {
                        // Column on the border line for row i, from x = (y - intercept) / slope.
                        column = (int)((i - intercept) / slope);
                    }

                    Color pixel = bmp.GetPixel(column, i);

                    if (pixel.R == 0 && pixel.G == 0 && pixel.B == 0)
                    {
						if(counterSave == 0)
						{
							//set the entering points here;
							entering.X = column;
							entering.Y = i;
						}

						if(counterSave != -1)
						{
							counterSave++;
						}
                        
                    }
                    else
                    {
						// A run closes only on a white pixel, so a run still black at counter2
						// (the bottom corner circle) is never returned here.
						if(counterSave > 0)
						{
							exiting.X = column;
							exiting.Y = i;
							// Rounded midpoint of the run; Math.Round rounds halves to even, so
							// entering 100 and exiting 117 give 108.
							scanPoint.Y = (int)Math.Round(((double)entering.Y + exiting.Y) / 2);
                            if (slope == 0)
                            {
                                scanPoint.X = (int)intercept;
                            }
                            else
                            {
                                scanPoint.X = (int)((scanPoint.Y - intercept) / slope);
                            }
							// Moves the caller's counter past this run so the next call finds the
							// next circle.
							counter = i + 1; // continue after the last tested pixel
							return scanPoint;
						}

						counterSave = 0;                        
                    }
                }

            // Not found: the counter jumps to the end and X = -1 tells calibrateImage the border
            // has no more circles.
            counter = counter2;
            scanPoint.X = -1;
            return scanPoint;
		}

		#endregion


        #region
        /// <summary>
        /// Grows a box around location, starting with every side counter pixels from it, until a
        /// full pass over all four edges meets no black pixel. The box then encloses the black blob
        /// at location, ringed by white.
        /// </summary>
        private static Rectangle findRectangle(Bitmap bmp, Point location, int counter, Ixtador.Forms.CustomShapes.Camera.ImageCalibrationStatus status)
		{
			Rectangle rect = Rectangle.Empty;

            // Resets status on every call, so a failure reported here replaces the result of any
            // earlier call.
            status.Assign(true);

			Point scanPointX = new Point();

			bool finished = true;
			int pixelX;
            int pixelY;

			// Distances from location to each side; a side grows by 2 each time black is found on
			// it.
			int iterationStepLeft = counter, iterationStepRight = counter,
				iterationStepTop = counter, iterationStepBottom = counter;
			
			// Set true whenever a side grows, which restarts the pass with the larger box; a pass
			// with no black leaves it false and ends the loop.
			while (finished)
			{
				finished = false;

				// A side more than 100 pixels out means the blob is too large or not closed, and
				// this counts as failure.
				if (iterationStepLeft > 100 || iterationStepTop > 100 ||
					iterationStepBottom > 100 || iterationStepRight > 100)
				{
					status.Assign(false);
                    status.Append(StringResources.ImageCalibration_Unknown());
					return rect;
				}


				// upper side, from left to right
				pixelX = location.X - iterationStepLeft;
				pixelY = location.Y - iterationStepTop;

                ImageCalibration.checkPixel(bmp,
                                            ref pixelX,
                                            ref pixelY);
				
				// Top-left corner of the current box, clamped into the image; it becomes the
				// returned rectangle's location.
				scanPointX.X = pixelX;
                scanPointX.Y = pixelY;

				for(int i = 0; i < iterationStepLeft + iterationStepRight; i++)
				{
					ImageCalibration.checkPixel(bmp, 
                                                ref pixelX, 
                                                ref pixelY);

					Color pixel = bmp.GetPixel(pixelX, pixelY);

					if (pixel.R == 0 && pixel.G == 0 && pixel.B == 0)
					{
						// Black on an edge that already sits against the image border cannot be
						// fixed by growing that side, so this fails instead.
						if (pixelY == 0)
						{
							status.Assign(false);
                            status.Append(StringResources.ImageCalibration_Unknown());
							return rect;
						}

						finished = true;
						iterationStepTop += 2;
						break;
					}
					else
					{
						pixelX++;
					}
				}

				if (finished)
				{
					continue;
				}

				// right side, from top to bottom
				pixelX = location.X + iterationStepRight;
                // Right edge from the top row downward; each edge is checked only after the ones
                // before it found no black.
                pixelY = location.Y - iterationStepTop;

				ImageCalibration.checkPixel(bmp, ref pixelX, ref pixelY);

				for(int i = 0; i < iterationStepTop + iterationStepBottom; i++)
				{
                    ImageCalibration.checkPixel(bmp, 
                                                ref pixelX, 
                                                ref pixelY);

					Color pixel = bmp.GetPixel(pixelX, pixelY);
										
					if (pixel.R == 0 && pixel.G == 0 && pixel.B == 0)
					{
						if (pixelX == bmp.Width - 1)
						{
							status.Assign(false);
                            status.Append(StringResources.ImageCalibration_Unknown());
							return rect;
						}

						finished = true;
						iterationStepRight += 2;
						break;
					}
					else
					{
						pixelY++;
					}
				}

				if (finished)
				{
					continue;
				}

				// lower side, from right to left
				pixelX = location.X + iterationStepRight;
				// Bottom edge, walked right to left.
				pixelY = location.Y + iterationStepBottom;

				ImageCalibration.checkPixel(bmp, 
                                            ref pixelX, 
                                            ref pixelY);

				for(int i = 0; i < iterationStepRight + iterationStepLeft; i++)
				{					
					ImageCalibration.checkPixel(bmp, 
                                                ref pixelX, 
                                                ref pixelY);
					Color pixel = bmp.GetPixel(pixelX, pixelY);

					if (pixel.R == 0 && pixel.G == 0 && pixel.B == 0)
					{
						if (pixelY == bmp.Height - 1)
						{
							status.Assign(false);
                            status.Append(StringResources.ImageCalibration_Unknown());
							return rect;
						}

						finished = true;
						iterationStepBottom += 2;
						break;
					}
					else
					{
						pixelX--;
					}
				}

				if (finished)
				{
					continue;
				}

				// left side, from bottom to top
                pixelX = location.X - iterationStepLeft;
				// Left edge, walked bottom to top.
				pixelY = location.Y + iterationStepBottom;

				ImageCalibration.checkPixel(bmp, 
                                            ref pixelX, 
                                            ref pixelY);

				for(int i = 0; i < iterationStepTop + iterationStepBottom; i++)
				{					
					ImageCalibration.checkPixel(bmp, 
                                                ref pixelX, 
                                                ref pixelY);

					Color pixel = bmp.GetPixel(pixelX, pixelY);
										
					if (pixel.R == 0 && pixel.G == 0 && pixel.B == 0)
					{
						if (pixelX == 0)
						{
							status.Assign(false);
                            status.Append(StringResources.ImageCalibration_Unknown());
							return rect;
						}

						finished = true;
						iterationStepLeft += 2;
						break;
					}
					else
					{
						pixelY--;
					}
				}
			}	
			
			// E.g. location (50,60) ending with left 4, right 6, top 6, bottom 4 gives the box
			// (46,54) with size 10 by 10.
			rect = new Rectangle(scanPointX.X, 
                                scanPointX.Y, 
                                iterationStepLeft + iterationStepRight, 
                                iterationStepTop + iterationStepBottom);

            return rect;
		}
		#endregion


        #region
        // This method converts a bitmap into two colors 1, and 0
        // it does this by either returning 255 for a color or 0
        // all the values that are less than threshold become 0 and
        // the values greater than threshold become 255
        // to convert to white. 

        // The reason for this is so that we will have two distinct
        // colors
        
        // Works on the raw 24 bit image data using unsafe pointers
        public static unsafe void ApplyThreshold(Bitmap source, int threshold)
        {
            // Locks the pixels as 24-bit RGB, three bytes per pixel, so each channel is a separate
            // byte below.
            System.Drawing.Imaging.BitmapData bitmapData
                    = source.LockBits(new Rectangle(0, 0, 
                                                    source.Width, 
                                                    source.Height),
                                                    System.Drawing.Imaging.ImageLockMode.ReadWrite, 
                                                    System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            int stride = bitmapData.Stride;
			int valueX;
            byte* currentPixel = (byte*)bitmapData.Scan0.ToPointer();

			// Rows are Stride bytes long, so the bytes past the pixel data in each row are
			// skipped, e.g. width 101 uses 303 bytes, and with stride 304 one byte is skipped.
			int widthInBytesX = stride - source.Width * 3;
			int addWidth = source.Width * 3;

			for(int y = 0; y < source.Height; y++)
			{
				for (int x = 0; x < addWidth; x++)
                {

					// Each byte is one color channel, thresholded on its own: a pixel ends up R =
					// G = B = 0 only when every channel was below the threshold.
					valueX = *currentPixel;

					if(valueX < threshold)
					{
                        valueX = 0;
            		}

					// A value equal to the threshold matches neither test and keeps its original
					// value, so such a pixel is never treated as black.
					if(valueX > threshold)
					{
                        valueX = 255;
					}
					
					*currentPixel = (byte)valueX;
					currentPixel++;
                }
				currentPixel += widthInBytesX;
			}

			// Writes the changed bytes back into the bitmap.
			source.UnlockBits(bitmapData);
        }

        #endregion

		#endregion
		

#region Image Calibration

		/// <summary>
		/// Image Calibration
		/// </summary>
		public static IList<Point> CalibrateImage(
                                                    Bitmap bmp,                                                     
                                                    Point[] region,
                                                    int threshold,
                                                    out int circleCountXDirection,
                                                    out int circleCountYDirection)
		{
			Point[] corners = new Point[4];
			circleCountXDirection = 0;
			circleCountYDirection = 0;

			// The corners are sorted in place, so the caller's region array comes back reordered.
			corners = fourCorners(region);

            // Fresh status for this run; findRectangle resets and sets it as circles are measured.
            Ixtador.Forms.CustomShapes.Camera.ImageCalibrationStatus status = new Ixtador.Forms.CustomShapes.Camera.ImageCalibrationStatus();
			IList<Point> circleCenterPoints = calibrateImage(bmp, 
                                                             corners, 
                                                             threshold,
                                                             out circleCountXDirection,
                                                             out circleCountYDirection,
															 status);

            // A failed circle measurement is shown to the user and gives null instead of an
            // exception.
            if (!status.IsSuccessful())
            {
                MessageBoxOptions options = 0;
                // Right-to-left UI cultures get right-to-left reading and alignment in the message
                // box.
                if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    options = MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign;
                }

                DialogResult result = System.Windows.Forms.MessageBox.Show(status.GetMessage(), 
                                                                           StringResources.ErrorCalibration(),
                                                                           MessageBoxButtons.OK,
                                                                           MessageBoxIcon.Error,
                                                                           MessageBoxDefaultButton.Button1,
                                                                           options);
                return null;
            }

			// A grid needs at least two circles in each direction.
			if (circleCountXDirection < 2 || circleCountYDirection < 2)
			{
				throw new Exception(StringResources.CannotConfigureCamera());
			}

			if(circleCenterPoints != null)
			{
				// Each row must hold the same number of circles: e.g. rows of 5, 5 and 4 give 14
				// points but 4 * 3 = 12, so this throws.
				if(circleCenterPoints.Count == (circleCountXDirection * circleCountYDirection))
				{
					return circleCenterPoints;
				}
			}
			throw new Exception(StringResources.InvalidImageCalibration());
		}
#endregion

		#region Saving and Retrieving Image Calibration Data

		public static bool WriteToXmlFile(
											string fileName, 
											string cameraName,
										 	VideoFormatInfo videoFormat,											 
											float circleGapInMillimeters,											
											int circleCountXDirection,
											int circleCountYDirection,
											IList<Point> centerPoints)
		{
			Point point = new Point();
			XmlTextWriter writer = null;

			// A null point list throws outside the try, so its message is not wrapped again.
			if(centerPoints != null)
			{
				try
				{
					writer = new XmlTextWriter(fileName, null);

							writer.Formatting = System.Xml.Formatting.Indented;
							writer.WriteStartDocument();

							int counter = 0;
							
							// Layout read back by ReadFromXmlFile: Product (camera name and video
							// format), then CircleGap, then both counts, then one Line per row
							// with one Circle each.
							writer.WriteStartElement(Utils.Strings.__ImageCalibration);
							writer.WriteStartElement(Utils.Strings.__Product);
								writer.WriteStartElement(Utils.Strings.__CameraName);					
									writer.WriteString(cameraName);					
								writer.WriteEndElement();

							// This section write the Video Format Info

							writer.WriteStartElement(Utils.Strings.__VideoFormatInfo);
								writer.WriteStartElement(Utils.Strings.__Format);
									writer.WriteString(Convert.ToString(videoFormat.iIndex, Utils.NumberFormats.GenericInvariant));
								writer.WriteEndElement();
								writer.WriteStartElement(Utils.Strings.__Name);
									writer.WriteString(videoFormat.FormatName);
								writer.WriteEndElement();

								writer.WriteStartElement(Utils.Strings.__Device);
									writer.WriteString(Convert.ToString(videoFormat.DeviceIndex, Utils.NumberFormats.GenericInvariant));
								writer.WriteEndElement();

								writer.WriteStartElement(Utils.Strings.__IPLOriginLocation);
									writer.WriteString(Convert.ToString(videoFormat.IplOriginLocation, Utils.NumberFormats.GenericInvariant));
								writer.WriteEndElement();

								writer.WriteStartElement(Utils.Strings.__OpenCVCameraIndex);
									writer.WriteString(Convert.ToString(videoFormat.OpenCVCameraIndex, Utils.NumberFormats.GenericInvariant));
								writer.WriteEndElement();
							
							writer.WriteEndElement();
							writer.WriteEndElement();

									writer.WriteStartElement(Utils.Strings.__CircleGap);
										// Numbers use the invariant culture so the file reads back
										// the same way whatever the locale.
										writer.WriteString(circleGapInMillimeters.ToString(CultureInfo.InvariantCulture));
									writer.WriteEndElement();

											// The element with the X count name holds both the X
											// and the Y counts.
											writer.WriteStartElement(Utils.Strings.__NumberOfCirclesInXDirection);
												writer.WriteStartElement(Utils.Strings.__XDirectionNumberOfCircles);
													writer.WriteString(circleCountXDirection.ToString(CultureInfo.InvariantCulture));
												writer.WriteEndElement();

												writer.WriteStartElement(Utils.Strings.__YDirectionNumberOfCircles);
													writer.WriteString(circleCountYDirection.ToString(CultureInfo.InvariantCulture));
											writer.WriteEndElement();

											writer.WriteEndElement();
									
									// Reads points in list order, X per row for Y rows, so the
									// list must hold at least X * Y points; fewer makes ElementAt
									// throw, which the catch wraps.
									for(int i = 0; i < circleCountYDirection; i++)
									{
										writer.WriteStartElement(Utils.Strings.__Line);

										for(int j = 0; j < circleCountXDirection; j++)
										{
											point = centerPoints.ElementAt(counter++);

											writer.WriteStartElement(Utils.Strings.__Circle);

											writer.WriteStartElement(Utils.Strings.__X);
												writer.WriteString(point.X.ToString(CultureInfo.InvariantCulture));
											writer.WriteEndElement();

											writer.WriteStartElement(Utils.Strings.__Y);
												writer.WriteString(point.Y.ToString(CultureInfo.InvariantCulture));
											writer.WriteEndElement();

											writer.WriteEndElement();
										}		
										writer.WriteEndElement();
									}
							writer.WriteEndElement();

						writer.WriteEndDocument();

					return true;
				}
				catch (Exception ex)
				{
					throw new Exception(StringResources.GetMessage(ex));
				}
				finally
				{
					// Runs whether or not writing succeeded, so the file is flushed and closed in
					// both cases.
					if (writer != null)
					{
						writer.Flush();
						writer.Close();
					}
				}
			}
			else
			{
				throw new Exception(StringResources.NullArgument());
			}
		}


		public static IList<Point> ReadFromXmlFile(
			string fileName,
			out string cameraName,								
			out VideoFormatInfo videoFormat,											 
			out float circleGapInMillimeters,											
			out int circleCountXDirection,
			out int circleCountYDirection)
		{
			List<Point> points = new List<Point>();
			IList<Point> imageCalibrations;

			// Load throws if the file is missing or is not well-formed XML.
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.Load(fileName);
			imageCalibrations = ReadFromXmlFile(xmlDocument,
												out cameraName,
												out videoFormat,
												out circleGapInMillimeters,
												out circleCountXDirection,
												out circleCountYDirection);
			// Copies the result into a new List for the caller.
			points.AddRange(imageCalibrations);

			return points;
		}


		/// <summary>
		/// Parses the layout written by WriteToXmlFile, matching children of the root element by
		/// local name and skipping unknown elements.
		/// </summary>
		public static IList<Point> ReadFromXmlFile(
			XmlDocument xmlDocument,
			out string cameraName,								
			out VideoFormatInfo videoFormat,											 
			out float circleGapInMillimeters,											
			out int circleCountXDirection,
			out int circleCountYDirection)
		{
			videoFormat = new VideoFormatInfo();
			cameraName = string.Empty;
			circleCountXDirection = 0;
			circleCountYDirection = 0;
			// Defaults that stay in place when an element is missing; a null document gives these
			// defaults and an empty list.
			circleGapInMillimeters = 10;
			List<Point> circleCenter = new List<Point> ();

			if (xmlDocument != null)
			{
				// Only direct children of the root are examined, so element order among them does
				// not matter.
				foreach (XmlNode node in xmlDocument.DocumentElement.ChildNodes)
				{
					if (string.Equals(node.LocalName, Utils.Strings.__Product))
					{
						foreach (XmlNode productNode in node.ChildNodes)
						{
							if (string.Equals(productNode.LocalName, Utils.Strings.__CameraName))
							{
								cameraName = productNode.InnerText;
							}
							else if (string.Equals(productNode.LocalName, Utils.Strings.__VideoFormatInfo))
							{
								foreach (XmlNode nodePreset in productNode.ChildNodes)
								{
									if (string.Equals(nodePreset.LocalName, Utils.Strings.__Format))
									{
										videoFormat.iIndex = Utils.Convert.ToInt32(nodePreset.InnerText, Utils.NumberFormats.GenericInvariant);
									}
									else if (string.Equals(nodePreset.LocalName, Utils.Strings.__Name))
									{
										videoFormat.FormatName = nodePreset.InnerText;
									}
									else if (string.Equals(nodePreset.LocalName, Utils.Strings.__Device))
									{
										videoFormat.DeviceIndex = Utils.Convert.ToInt32(nodePreset.InnerText, Utils.NumberFormats.GenericInvariant);
									}
									else if (string.Equals(nodePreset.LocalName, Utils.Strings.__IPLOriginLocation))
									{
										videoFormat.IplOriginLocation = Utils.Convert.ToInt32(nodePreset.InnerText, Utils.NumberFormats.GenericInvariant);
									}
									else if (string.Equals(nodePreset.LocalName, Utils.Strings.__OpenCVCameraIndex))
									{
										videoFormat.OpenCVCameraIndex = Utils.Convert.ToInt32(nodePreset.InnerText, Utils.NumberFormats.GenericInvariant);
									}
								}
							}
						}	
					}
					else if (string.Equals(node.LocalName, Utils.Strings.__CircleGap))
					{
						circleGapInMillimeters = Utils.Convert.ToFloat(node.InnerText, Utils.NumberFormats.GenericInvariant);
					}
					else if (string.Equals(node.LocalName, Utils.Strings.__NumberOfCirclesInXDirection))
					{
						// Both counts are children of the element with the X count name.
						foreach (XmlNode nodeCircleNum in node.ChildNodes)
						{
							if (string.Equals(nodeCircleNum.LocalName, Utils.Strings.__XDirectionNumberOfCircles))
							{
								circleCountXDirection = Utils.Convert.ToInt32(nodeCircleNum.InnerText, Utils.NumberFormats.GenericInvariant);
							}
							else if (string.Equals(nodeCircleNum.LocalName, Utils.Strings.__YDirectionNumberOfCircles))
							{
								circleCountYDirection = Utils.Convert.ToInt32(nodeCircleNum.InnerText, Utils.NumberFormats.GenericInvariant);
							}
						}
					}
					else if (string.Equals(node.LocalName, Utils.Strings.__Line))
					{
						// Circles from every Line are added to one flat list in document order;
						// the total is not checked against the counts read above.
						foreach (XmlNode linesNode in node.ChildNodes)
						{
							if (string.Equals(linesNode.LocalName, Utils.Strings.__Circle))
							{
								// A Circle without an X or Y child keeps 0 for that coordinate.
								Point point = new Point();
								foreach (XmlNode circleNode in linesNode.ChildNodes)
								{
									if (string.Equals(circleNode.LocalName, Utils.Strings.__X))
									{
										point.X = Utils.Convert.ToInt32(circleNode.InnerText, Utils.NumberFormats.GenericInvariant);
									}
									else if (string.Equals(circleNode.LocalName, Utils.Strings.__Y))
									{
										point.Y = Utils.Convert.ToInt32(circleNode.InnerText, Utils.NumberFormats.GenericInvariant);
									}
								}
								circleCenter.Add(point);
							}
						}
					}
				}
			}

			return circleCenter;
		}
#endregion
	}
}
