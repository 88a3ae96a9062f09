using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;

namespace Ixtador.Sectioning
{
    /*
     * A class that represents a series of horizontal and vertical lines used in dimensioning shapes and bars.
     * This class finds a grid by iterating over the shapeList passed in and finding the lines a shape contains.
     * The class will find the density of these lines and what rows and columns have the most density.
     * The class will also find the density of sections where no lines are present.
     * Higher density means less desirablity, so we want the grid with the lowest density possible.
     * After a series of calculations finds the sections with the lowest densities and at least the minimum width and height.
     */
    public class VariableGridOptimizer
    {
        //Lets us weight how important it is a line intercepts multiple points
        private const float PenaltyForEndpoints = 1f;

        //Penalty for being on something
        private const float Penalty = 1f;

        //We want to let the grid size increments be a certain amount when crossing over multiple lines
        //Our current algorithm decriments the cost depending on the amount of continuity between lines
        private const float PenaltyForConectedPoints = 2f;

        private const float PenaltyForContinuity = 3f;

        //These double arrays hold the density for points where two lines intercept
        // and where no lines intercept
        private float[] columnDensity;
        private float[] rowDensity;

        //Holds the desity for midpoints
        private float[] columnMidDensity;
        private float[] rowMidDendity;

        //The toal number of cuts the grid uses
        private int totalCuts;

        //The two points that hold out farthest extremes
        //This is used if there is not a standard that has a size we can use.
        private IxtadorPoint extremeMaximum;
        private IxtadorPoint extremeMinimum;

        //Holds the columns and rows ran through the algorithm
        private List<float> columns;
        private List<float> rows;

        //Holds the grid that we first used
        private List<float> gridXOriginal;
        private List<float> gridYOriginal;

        //Holds the calculated grid
        private List<float> gridX;
        private List<float> gridY;

        //List of shapes to itterate over
        private List<IxtadorShape> shapeList;

        private float maximumWidth;
        private float minimumWidth;

        private float minimumHeight;
        private float maximumHeight;

        private float[] rowArray;
        private int rowArrayLength;

        //Column arrays
        private float[] columnArray;
        private int columnArrayLength;


        /*
        * Parameterized constructor that takes in a list of shapes, a minimum with, a maximum width, and a maximum height.
        * Creates a VariableGridOptimizer by initializing all the necessary data structures.
        */
        public VariableGridOptimizer(IList<IxtadorShape> shapeList, float maxWidth, float minWidth, float maxHeight)
        {

            extremeMaximum = new IxtadorPoint();
            extremeMinimum = new IxtadorPoint();
           
            rows = new List<float>();
            columns = new List<float>();

            gridXOriginal = new List<float>();
            gridYOriginal = new List<float>();
            gridX = new List<float>();
            gridY = new List<float>();

            

            columnDensity = new float[0];
            rowDensity = new float[0];

            rowMidDendity = new float[0];
            columnMidDensity = new float[0];


            this.shapeList = new List<IxtadorShape>();
            //Copying the shapes over to a new array so we do not update the original one
            this.shapeList.AddRange(shapeList);

            maximumHeight = maxHeight;
            maximumWidth = maxWidth;
            minimumWidth = minWidth;
            minimumHeight = minWidth;

            //This lets other methods know if the array is intiated or not
            columnArrayLength = -1;
            rowArrayLength = -1;
        }


        //Getter to return the grid Y array after the grid has been calculated

        public IList<float> GridY
        {
            get { return gridY; }
        }


        //Getter to return the grid X array after the grid has been calculated

        public IList<float> GridX
        {
            get { return gridX; }
        }


        //Getter for the max extreme point of the shapes passed in

        public IxtadorPoint ExtremeMaximum
        {
            get { return extremeMaximum; }
        }


        //Getter for the min extreme point of the shapes passed in

        public IxtadorPoint ExtremeMinimum
        {
            get { return extremeMinimum; }
        }
        /*
        * This function is used to updates all the data within the VariableGridOptimizer.
        * Sorts the shapes and records the locations of all the points.
        * Also generates the density for all the points and midpoints in the arrays.
        */


        public void UpdateData()
        {
            // The starting grid always has three columns and three rows, spread across the span
            // between the two extreme points.
            int numberRowsCurrent = 3;
            int numberColumnsCurrent = 3;

            //Calculates the difference between the max and min x and y values
            float diffMaxMinXEdge = extremeMaximum.X - extremeMinimum.X;
            float diffMaxMinYEdge = extremeMaximum.Y - extremeMinimum.Y;

            //If our shapeList does not contain stuff then we start our 
            //initial grid on the largest grid points using
            //-Minimum Y value of shapeList
            //-Minimum X value of shapeList
            //-Maximum X value from shapeList

            int deltaX = (int)Math.Ceiling(diffMaxMinXEdge / numberColumnsCurrent);

            int deltaY = (int)Math.Ceiling(diffMaxMinYEdge / numberRowsCurrent);
            List<float> endpointXList = new List<float>();
            List<float> endpointYList = new List<float>();

            //Representing all the columns/rows corresponding to all possible intercepts in the final grid
            columns.Clear();
            rows.Clear();

            

            gridXOriginal.Clear();
            gridYOriginal.Clear();
            gridX.Clear();
            gridY.Clear();

            //We are using our grid to generate our first for loop using the extreme minimum and Extreme maximum
            for (int i = 0; i < numberColumnsCurrent; i++)
            {
                float initCoord = extremeMinimum.X + (deltaX * i);
                gridXOriginal.Add(initCoord);
                gridX.Add(initCoord);
            }


            //We are using our grid to generate our first for loop using the extreme minimum and Extreme maximum
            for (int i = 0; i < numberRowsCurrent; i++)
            {
                float initCoord = extremeMinimum.Y + (deltaY * i);
                gridYOriginal.Add(initCoord);
                gridY.Add(initCoord);
            }


            //Start of our algorithm to generate Grid points
            //Goes through all of our different shapes to then add 
            //Points that have interceptions to the lines

            //LINE - Adding the start and end points to our x and y coord

            //POLYLINE - Addind all the verticies to our x and y lists

            //ELLIPTICAL ARC - Adding the corners to the line

            foreach (IxtadorShape shape in shapeList)
            {
                //if shape is a line we want to add the x and ypoints sense we never have
                //midpoints on lines and we just want to add
                //the x and y's to a grid
                if (shape.ShapeType == IxtadorShapeType.Line)
                {
                    //We need to find out the x points on the line and the y points on the lines from our 
                    //start points and our endpoints
                    IxtadorLine line = (IxtadorLine)shape;

                    //Taking the x and y of start and end points and adding them in our lists
                    //of x points and y points
                    //We want to find our rows and points that we wnat 
                    //to add to our grid then we can find out where it intercepts using
                    //our rows and columns
                    endpointXList.Add(line.StartPoint.X);
                    endpointXList.Add(line.EndPoint.X);

                    endpointYList.Add(line.StartPoint.Y);
                    endpointYList.Add(line.EndPoint.Y);
                }
                //Polyline is an array so we need to itterater over each of our verticie points
                else if (shape.ShapeType == IxtadorShapeType.Polyline)
                {
                    //We just need to add x and ypoints
                    IxtadorPolyline line = (IxtadorPolyline)shape;
                    foreach (IxtadorPoint vert in line.Vertices)
                    {
                        endpointXList.Add(vert.X);
                        endpointYList.Add(vert.Y);
                    }
                }
                

                else if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
                {
                    IxtadorEllipticalArc ELiArc = (IxtadorEllipticalArc)shape;
                    IxtadorRectangle eliceBounds = new IxtadorRectangle();
                    // Both corners of the arc's bounding rectangle are collected. The penalty pass
                    // later searches columnArray and rowArray for these same values, so they must
                    // already be present.
                    bool objectBondedRectangle = shape.Boundary(eliceBounds);
                    endpointXList.Add(eliceBounds.LowerLeftPoint.X);
                    endpointXList.Add(eliceBounds.UpperRightPoint.X);

                    endpointYList.Add(eliceBounds.LowerLeftPoint.Y);
                    endpointYList.Add(eliceBounds.UpperRightPoint.Y);

                    //If our sweep angle is not a full circle we know we need to find points of the start and endpoints
                    //of the ellipctical arc
                    if (ELiArc.SweepAngle != 2 * (float)Math.PI)
                    {
                        float eliceSweepAngle = 0;
                        // The minor length is the ratio times the major length. Example: a ratio
                        // of 0.5 with a major length of 10 gives 5.
                        float ratioMaxMinor = ELiArc.RatioMinorMajor * ELiArc.MajorLength;
                        IxtadorPoint eliceLeftEdge = FindPointOnEllipticalArc(ELiArc.StartAngle, ELiArc.AxisAngle, ELiArc.MajorLength,
                                                    ratioMaxMinor, ELiArc.CenterPoint);


                        // The end of the arc lies at the start angle plus the sweep, so a negative
                        // sweep gives an end angle before the start.
                        eliceSweepAngle = ELiArc.SweepAngle + ELiArc.StartAngle;

                        IxtadorPoint eliceRightEdge = FindPointOnEllipticalArc(eliceSweepAngle, ELiArc.AxisAngle, ELiArc.MajorLength,
                                                    ratioMaxMinor, ELiArc.CenterPoint);
                        // These end points come from the same function and inputs that
                        // AddPenaltyForElilpticalArc uses. That makes the later binary searches
                        // find exact matches.
                        endpointXList.Add(eliceLeftEdge.X);
                        endpointYList.Add(eliceLeftEdge.Y);

                        endpointXList.Add(eliceRightEdge.X);
                        endpointYList.Add(eliceRightEdge.Y);

                    }
                }
            }


            //Just in case our shape does not contain anything we need to return

            if(endpointXList.Count == 0)
            {
                return;
            }

            //Sorting our x and y points
            endpointXList.Sort();
            endpointYList.Sort();

            //Adding our first point to our columns

            columns.Add(endpointXList[0]);
            // Each value is kept only when it differs from the one before it, using exact float
            // equality. Example: [1, 1, 2, 5, 5] becomes [1, 2, 5]. The result is sorted and
            // distinct, which Array.BinarySearch needs.
            for (int i = 0; i < endpointXList.Count - 1; i++)
            {
                float coord = endpointXList[i];
                if (!coord.Equals(endpointXList[i + 1]))
                {
                    columns.Add(endpointXList[i + 1]);
                }
            }


            //Adding our first point to our rows
            rows.Add(endpointYList[0]);
            for (int i = 0; i < endpointYList.Count - 1; i++)
            {
                float coord = endpointYList[i];
                if (!coord.Equals(endpointYList[i + 1]))
                {
                    rows.Add(endpointYList[i + 1]);
                }
            }

            //Calling the set function of our rowArray
            //Will become the same as our row and column list after we sort it and get rid of all the 
            //duplicates in our lists.

            rowArray = rows.ToArray();
            rowArrayLength = rowArray.Length;


            //Column array should only be the same exact size of our row lengths

            columnArray = columns.ToArray();
            columnArrayLength = columnArray.Length;

            //Initalizing our density, so they are the same size as our rows array
            rowDensity = new float[rowArrayLength];
            //Initalizing our density, so they are the same size as our columns array
            columnDensity = new float[columnArrayLength];

            //Initalizing our density to store our mid points which is row array length - 1
            columnMidDensity = new float[columnArrayLength - 1];

            //Initalizing our density our our mid points 
            rowMidDendity = new float[rowArrayLength - 1];

            // The arrays were rebuilt from scratch just above, so each shape's penalty is counted
            // once per call.
            foreach (IxtadorShape shape in shapeList)
            {
                //if it is a line then we need to find density by
                //  A) finding our start has an interception
                //  B) finding our start has no interception
                //  B) finding our end has an interception
                //  C) finding our end has no interception
                //  D) finding our midpoints
                if (shape.ShapeType == IxtadorShapeType.Line)
                {
                    AddPenaltyForLine((IxtadorLine)shape);   
                }

                //Using our line add penalty but just iterating over each of our verticies 
                else if (shape.ShapeType == IxtadorShapeType.Polyline)
                {
                    //Calling AddPenaltyForPolyline helper method to add penalty
                    AddPenaltyForPolyline((IxtadorPolyline)shape);
                }
                //Elipctical arc

                //If sweep angle does not equal 2 * PI then we need to go over values of striaght lines and elipctical arc and geerate penalty
                //Other wise we just need to fin the corners on the ellipse and do our algorihms on finiding the penalty
                else if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
                {
                    AddPenaltyForElilpticalArc((IxtadorEllipticalArc)shape);
                }
                else
                {
                    // Any shape type other than line, polyline or elliptical arc stops the whole
                    // update with an exception.
                    throw new NotImplementedException(Resources.ERROR_UNKNOWN + shape.ShapeType.ToString());
                }

            }
        }

        /*
        * A method that recalculates the optimized data structure by call the helper methods
        * that go over and calculates the best gridX and gridY.
        */
        public void RecalculateOptimizedGrid()
        {
            // totalCuts is the sum of the cut counts from both axes.
            totalCuts = 0;
            totalCuts = CalculateGridX();
            totalCuts += CalculateGridY();
        }

        /*
        * A method we use to find a generate a point on an elliptical arc depending on 
        * the properties of the ellipctical arc.
        * Such as the angle to find the point, the axis angle, the major length,
        * the minor length, and the center point of the ellipctical arc. We use this point to add penalty
        * for when shape has an eliptical arc.
        */
        public static IxtadorPoint FindPointOnEllipticalArc(float angleToFindPoint, float axisAngle, float majorLength,
                                                        float minorLength, IxtadorPoint centerPoint)
        {

            IxtadorPoint retPoint = new IxtadorPoint();
            // This is the parametric point (major · cos t, minor · sin t) rotated by axisAngle and
            // shifted to the center. Example: with t = 0 and axisAngle = 0 the point is the center
            // plus (majorLength, 0).
            retPoint.X = centerPoint.X + majorLength * (float)(Math.Cos(angleToFindPoint)) * (float)(Math.Cos(axisAngle));
            retPoint.X -= minorLength * (float)(Math.Sin(angleToFindPoint)) * (float)(Math.Sin(axisAngle));

            retPoint.Y = centerPoint.Y + majorLength * (float)(Math.Cos(angleToFindPoint)) * (float)(Math.Sin(axisAngle));
            retPoint.Y += minorLength * (float)(Math.Sin(angleToFindPoint)) * (float)(Math.Cos(axisAngle));

            return retPoint;
        }

        /*
        * This function calculates our X-Axis dimension lines required to minimize the penalty by taking
        * into account the amount of shapes intercepting the grid points, and lines crossing though grid points
        * using the variable maxWidht and minWidth for the grid points to satisfy the width restrictions.
        * This function converts the grid by using variable max/min width, then applies this to the
        * grid by adding the positions where there should be lines.
        * It also calculates and returns the amount of cuts being been made.
        */
        private int CalculateGridX()
        {
            //Initializing the values for later calculations
            int k = 0;
            int startIndex = 0;
            int finishIndex = 0;
            int nextID = 0;
            float currentPointX = 0;
            float afterPointX = 0;
            float penalty = 0;
            float minPenalty;
            float preIndexArray;
            // The X layout is a shortest-path search over the sorted, distinct column positions.
            // penaltyArray[i] holds the lowest total penalty found so far for a chain of cuts that
            // starts at column 0 and ends with a cut on column i. connectionArray[i] holds the
            // column before i on that chain. Both arrays are indexed like columnArray.
            int[] connectionArray = new int[columnArrayLength];
            float[] penaltyArray = new float[columnArrayLength];
            List<int> nextRowList = new List<int>();
            List<int> currentRowList;
            int lastIndexAdded = 0;

            //Calculating Grdi Based on numHorz of points and maxWidthMM
            //Used to find our optimal route through all the points 
            //Helps us get our grid which minimize our penalites and has the most amount of intercepts.
            //We want to make sure our penalty array is the same length as our 
            //column array

            nextRowList.Add(0);

            // With no columns there is nothing to lay out. In that case 0 cuts are returned and
            // gridX keeps whatever it held before.
            if (columnArrayLength == 0)
            {
                return 0;
            }

            //We want to itterate over our whole penalityArray and adding 
            //MAX value to cost
            for (int i = 0; i < penaltyArray.Length; i++)
            {
                // Infinity marks columns that no chain has reached yet. Any real penalty replaces
                // it on the first relaxation.
                penaltyArray[i] = float.PositiveInfinity;
            }
            //Inializing our first array to be equal to our columnDensity
            penaltyArray[0] = columnDensity[0];

            //As long as we have rows that we want to itterate over we will
            //Iterate over them using our density calulations
            while (nextRowList.Count > 0)
            {
                lastIndexAdded = columnArrayLength;
                currentRowList = nextRowList;
                nextRowList = new List<int>();

                //Iterating over our current column list
                foreach (int currentRow in currentRowList)
                {
                    minPenalty = 0;
                    //Goes through all rows (excludes the first and last one) and calculates the minPenalty for the next rows
                    currentPointX = columnArray[currentRow];
                    afterPointX = currentPointX;
                    while (true)
                    {
                        //We want to take our current point and our after point and add our min and 
                        //max width so we get our boundary of the grid
                        currentPointX += minimumWidth;
                        afterPointX += maximumWidth;
                        //If after adding the minWidth to the currentPoint results in a number that isn't in ColumnArray, returns the location that the missing number would be if inserted into array
                        startIndex = Array.BinarySearch(columnArray, currentPointX);

                        if (startIndex < 0)
                        {

                            //if your x does not exist then you will explort on a negtive index so invert will help
                            //with finding out the negtive index
                            startIndex = ~startIndex;
                        }

                        //If after adding the maxWidth to the afterPoint results in a number that isn't in ColumnArray, returns the location that the missing number would be if inserted into array
                        // - 1 to return bounds to inside of range, instead of exlusively just barely outside the range.
                        finishIndex = Array.BinarySearch(columnArray, afterPointX);
                        if (finishIndex < 0)
                        {
                            // The complement of a miss is the index of the first larger element.
                            // Subtracting 1 gives the last column at or below afterPointX, so
                            // finishIndex never points past the window.
                            finishIndex = ~finishIndex - 1;
                        }

                        //if startindex is less then the columnarray - 1 (which represents if ColumnArray[0] = gridArray[0] and
                        //the potenial column width was less then the minWidth [shouldn't be able to exist?])
                        //Calculate the Penalties between the starting and beginning point
                        //so we know how many lines intercept and how many mid points we have between the
                        //start and end point
                        if (startIndex != finishIndex + 1 || startIndex >= columnArrayLength - 1)
                        {
                            break;
                        }
                        minPenalty += columnMidDensity[startIndex];
                    }

                    //if something is within scope for max width
                    if (finishIndex >= columnArrayLength - 1)
                    {
                        // The last column is relaxed with its density scaled by Penalty plus any
                        // mid density accumulated while widening the window.
                        float totalPenalty = penaltyArray[currentRow] + (columnDensity[columnArrayLength - 1] * Penalty) + minPenalty;
                        //if the total penalty is an improvement to replace it within penalty array and update connections array
                        if (penaltyArray[columnArrayLength - 1] > totalPenalty)
                        {
                            penaltyArray[columnArrayLength - 1] = totalPenalty;
                            connectionArray[columnArrayLength - 1] = currentRow;
                        }
                        finishIndex = columnArrayLength - 2;

                        //Skip last index
                    }
                    //while the ending of our array is in scope, loop calculates optimization of our 
                    //columns
                    while (startIndex <= finishIndex)
                    {
                        penalty = penaltyArray[currentRow] + (columnDensity[finishIndex] * Penalty) + minPenalty;
                        // Only columns strictly below afterPointX are relaxed, so a column lying
                        // exactly at the maximum reach is not taken from this start.
                        if (columnArray[finishIndex] < afterPointX)
                        {

                            //We store the finishIndex in nextRowList if its not equal to the column array and 
                            //the fisniedIndex is not at the end of the column arra - 1
                            //we also keep track of our last index added to the nextRowList
                            //in a RowList variable, so we are not adding duplicates to our nextRowList variable

                            if (finishIndex < columnArrayLength - 1 && finishIndex < lastIndexAdded)
                            {
                                nextRowList.Add(finishIndex);
                                lastIndexAdded = finishIndex;
                            }

                            if (penaltyArray[finishIndex] > penalty)
                            {
                                penaltyArray[finishIndex] = penalty;
                                connectionArray[finishIndex] = currentRow;
                            }
                        }
                        finishIndex--;
                    }
                }
            }

            //Start of recording values back into the grid
            //This is what initalizes the values in the grid
            gridX.Clear();
            // The chain is read backwards from the last column through connectionArray until index
            // 0 is reached. Entries that were never relaxed keep their default of 0, so the walk
            // always ends at the first column.
            nextID = columnArrayLength - 1;

            //Using nextID as our index, we insert the last column into our grid
            //Represents the startingpoint in our grid 
            //Represents last value
            gridX.Insert(0, columnArray[nextID]);


            //Itterates through our connectionArray which contains all of our 
            //connections in between our table
            //Calculate all the cuts from 2 adjacant grids, we add the last indext

            while (nextID != 0)
            {
                nextID = connectionArray[nextID];
                preIndexArray = columnArray[nextID];
                afterPointX = gridX[0];
                //The gridX is always referring to our last index, 
                //which is columnArrayLength - 1
                //We use this to find what our starting point is
                if (afterPointX - preIndexArray > maximumWidth)
                {
                    //Number of holes between the points from 2 indices
                    int numberHolesBetween = (int)Math.Ceiling((afterPointX - preIndexArray) / maximumWidth);
                    //Calculates the difference bewteen our potential grid spacings
                    float spacingBetween = (afterPointX - preIndexArray) / numberHolesBetween;

                    if (spacingBetween < minimumWidth)
                    {
                        //Invalid Difference, recalculate numHolesBetween and spacingBetween.
                        //Sometimes there is not a large amount of difference between from 2 adjacant indices ie [0, 0.5], [1.8, 5.4]
                        //So we need to recalculate numHolesBetween and space between to fit the grid.
                        spacingBetween = minimumWidth;
                        numberHolesBetween = (int)Math.Ceiling((afterPointX - preIndexArray) / spacingBetween);
                    }


                    //Itterate to add grid cuts in between 2 indices using spacingBetween and the numHolesBetween 
                    //between index range
                    //We look for the index to match our difference between from 2 adjacant indices ie [0, 0.5], [1.8, 5.4]
                    for (int i = 0; i < numberHolesBetween - 1; i++)
                    {
                        //Cuts are just added, the point indicies do not necessarily written into array (they will be set in next iteration, but will need to account for adding them correctly)
                        if (spacingBetween > minimumWidth)
                        {
                            //The grid that we need to add cuts to
                            int el = Array.BinarySearch(columnArray, gridX[0]);

                            //Add another cut to the array
                            float insertNew = preIndexArray + ((i + 1) * spacingBetween);
                            gridX.Insert(0, insertNew);

                            //For every cut, if you intersect a line, your grid width crosses a line
                            //At that point, you need to reevaluate the number of lines crossed.
                            //Check to see if we are crossing through any lines or not
                            if (el >= 0)
                            {
                                //THis is in case we are exactly on a line
                                k += (int)columnDensity[el];
                            }

                            //More/less than all the actual galy points (ex, if a point is outside the first point, array returns -1)
                            else if (el == -1)
                            {
                                k += (int)columnMidDensity[0];
                            }

                            else
                            {
                                k += (int)columnMidDensity[~el - 1];
                            }
                        }
                    }
                }
                gridX.Insert(0, preIndexArray);

                //We add the density of our pre point to our cut count
                k += (int)columnDensity[nextID];
            }


            //We want to make sure if our first point is not there we will need to insert it into gridx again
            //this is our last point
            if (!gridX.Contains(columnArray[0]))
            {
                gridX.Insert(0, columnArray[0]);
                k += (int)columnDensity[0];
            }

            //Sorting our grid so its sorted smallest to largest
            gridX.Sort();

            return k;
        }


        /*
        * This function calculates our Y-Axis dimension lines required to minimize the penalty by taking
        * into account the amount of shapes intercepting the grid points, and lines crossing though grid points
        * using the variable maxWidht and minWidth for the grid points to satisfy the width restrictions.
        * This function converts the grid by using variable max/min width, then applies this to the
        * grid by adding the positions where there should be lines.
        * It also calculates and retursn the amount of cuts being been made.
        */
        private int CalculateGridY()
        {
            int k = 0;
            int startIndex = 0;
            int finishIndex = 0;
            int nextID = 0;
            float currentPointY = 0;
            float afterPointY = 0;
            float penalty = 0;
            float minPenalty;
            int[] prevID = new int[rowArrayLength];
            // cost and prevID play the same roles for rows as penaltyArray and connectionArray do
            // for columns. Index i is the lowest penalty found for a chain ending on row i, and
            // the row before it on that chain.
            float[] cost = new float[rowArrayLength];
            List<int> nextRowList = new List<int>();
            List<int> currentRowList;
            int lastIndexAdded = 0;


            //Calculating Grdi Based on numVert of points and maxHeightMM
            //Used to find our optimal route through all the points 
            //Helps us get our grid which minimize our penalites and has the most amount of intercepts.

            //We want to make sure our cost array is the same length as our 
            //row array 
            for(int i =0; i < cost.Length; i++)
            {
                cost[i] = float.PositiveInfinity;
            }

            // Row 0 is always the starting cut. Unlike the X pass, this reads rowDensity[0]
            // without first checking for an empty array.
            cost[0] = rowDensity[0];
            nextRowList.Add(0);

            //As long as we have rows that we want to itterate over we will
            //Iterate over them using our density calulations
            while (nextRowList.Count > 0)
            {
                lastIndexAdded = rowArrayLength;

                currentRowList = nextRowList;
                nextRowList = new List<int>();

                //Itterating over our current column list
                foreach (int currentRow in currentRowList)
                {

                    minPenalty = 0;
                    //Goes through all rows (excludes the first and last one) and calculates the minPenalty for the next rows
                    currentPointY = rowArray[currentRow];
                    afterPointY = currentPointY;

                    //Itterate over min/max bounds to calculate cross over penalty
                    while (true)
                    {
                        currentPointY += minimumHeight;
                        afterPointY += maximumHeight;

                        //if rows dont intersect
                        startIndex = Array.BinarySearch(rowArray, currentPointY);

                        if (startIndex < 0)
                        {

                            //if your x does not exist then you will explort on a negtive index so invert will help

                            //with finding out the negtive index
                            startIndex = ~startIndex;
                        }


                        //if after adding the mac width to the afterPoint results in a number that isn't in rowArray, returns the location that the missing number would be if insertin into array
                        // - 1 to return bounds to inside of range, instead of exlusively just barely outside the range
                        finishIndex = Array.BinarySearch(rowArray, afterPointY);
                        if (finishIndex < 0)
                        {
                            // The complement minus 1 gives the last row at or below afterPointY.
                            finishIndex = ~finishIndex - 1;
                        }

                        //if startindex is less then the columnarray - 1 (which represents if ColumnArray[0] = gridArray[0] and
                        //the potenial column width was less then the minWidth [shouldn't be able to exist?])
                        if (finishIndex + 1 != startIndex || startIndex >= rowArrayLength - 1)
                        {
                            break;
                        }
                        minPenalty += rowMidDendity[startIndex];
                    }

                    // Reaching the last row is handled apart from the others. finishIndex then
                    // drops to rowArrayLength - 2, so the last row is never queued again.
                    if (finishIndex >= rowArrayLength - 1)
                    {
                        float totalPenalty = cost[currentRow] + rowDensity[finishIndex] + minPenalty;
                        if (cost[rowArrayLength - 1] > totalPenalty)
                        {
                            cost[rowArrayLength - 1] = totalPenalty;
                            prevID[rowArrayLength - 1] = currentRow;
                        }
                        finishIndex = rowArrayLength - 2;
                        //Skip last index
                    }

                    while (startIndex <= finishIndex)
                    {
                        penalty = cost[currentRow] + minPenalty + rowDensity[finishIndex];
                        // Only rows strictly below the maximum reach are relaxed from this start.
                        if (rowArray[finishIndex] < afterPointY)
                        {
                            // lastIndexAdded resets for every layer and only accepts smaller
                            // indices within it, so each row is queued at most once per layer.
                            if (finishIndex < rowArrayLength - 1 && finishIndex < lastIndexAdded)
                            {
                                nextRowList.Add(finishIndex);
                                lastIndexAdded = finishIndex;
                            }

                            if (cost[finishIndex] > penalty)
                            {
                                cost[finishIndex] = penalty;
                                prevID[finishIndex] = currentRow;
                            }
                        }
                        finishIndex--;
                    }
                }
            }


            //Start of recording values back into the grid
            //This is what initalizes the values in the grid
            gridY.Clear();
            // The chain is rebuilt backwards from the last row through prevID. Default entries of
            // 0 guarantee that the walk ends.
            nextID = rowArrayLength - 1;

            gridY.Insert(0, rowArray[nextID]);


            currentPointY = 0f;
            afterPointY = 0f;

            while (nextID != 0)
            {
                nextID = prevID[nextID];
                currentPointY = rowArray[nextID];
                afterPointY = gridY[0];

                if (afterPointY - currentPointY > maximumHeight)
                {
                    // A step taller than maximumHeight is divided evenly. Example: a gap of 12
                    // with maximumHeight 5 gives 3 pieces of spacing 4.
                    int numberholesBetween = (int)Math.Ceiling((afterPointY - currentPointY) / maximumHeight);
                    float spaceBetween = (afterPointY - currentPointY) / numberholesBetween;

                    //Check to see if spacing is too narrow between grid points, adjust

                    if (spaceBetween < minimumWidth)
                    {
                        spaceBetween = minimumWidth;
                        numberholesBetween = (int)Math.Ceiling((afterPointY - currentPointY) / spaceBetween);
                    }
                    
                    for (int i = 0; i < numberholesBetween - 1; i++)
                    {
                        //Cuts are just added, the point indicies do not necessarily written into array (they will be set in next iteration, but will need to account for adding them correctly)
                        if (spaceBetween > minimumWidth)
                        {
                            //Check to see if we are crossing through any lines or not
                            int el = rows.BinarySearch(gridY[0]);
                            gridY.Insert(0, currentPointY + ((i + 1) * spaceBetween));
                            if (el >= 0)// if el is < 0 it is in between 2 grids, not lines, so no need to update the indicies
                            {
                                //For every cut, if you intersect a line, your grid width crosses a line
                                //At that point, you need to reevaluate the number of lines crossed.

                                k += (int)rowDensity[el];
                            }

                            //More/less than all the actual galy points (ex, if a point is outside the first point, array returns -1)
                            else if (el == -1)
                            {
                                k += (int)rowMidDendity[0];
                            }

                            else
                            {
                                k += (int)rowMidDendity[~el - 1];
                            }
                                
                        }

                    }
                }
                gridY.Insert(0, currentPointY);
                // The integer part of each chosen row's density is added to the cut count.
                k += (int)rowDensity[nextID];
            }


            //We want to make sure if our first point is not there we will need to insert it into gridx again
            //this is our last point
            if (!gridY.Contains(rowArray[0]))
            {
                gridY.Insert(0, rowArray[0]);
                k += (int)rowDensity[0];
            }

            //Sorting our grid so its sorted smallest to largest
            gridY.Sort();

            return k;

        }

        /*
        * This function is used to find the penalites for a line shape passed in.
        * We want to find the interceptions our line has with a column, and the interceptions it has with a row.
        * This will allow us to update their density values, so we can have an optimized grid.
        * Updates the rowDensity, rowMidDensity, columnDensity, and columnMidDensity.
        */
        private void AddPenaltyForLine(IxtadorLine line)
        {
            //Find the index of the x of the first point that is also part of column array
            //Find the index of the x of the second point that is also part of column array

            int xStartPointIndex = Array.BinarySearch(columnArray, line.StartPoint.X);
            int xEndPointIndex = Array.BinarySearch(columnArray, line.EndPoint.X);

            //Sort from smallest to largest
            if (xStartPointIndex > xEndPointIndex)
            {
                int temp = xEndPointIndex;
                xEndPointIndex = xStartPointIndex;
                xStartPointIndex = temp;
            }

            //if the points arent the same
            if (xStartPointIndex != xEndPointIndex)
            {
                //increment x start indext penalty and any values between xstartpoint and the mid points
                columnMidDensity[xStartPointIndex] += PenaltyForContinuity;
            }

            //increment the column density based all the intercepts we have
            columnDensity[xStartPointIndex] += 1;
            columnDensity[xEndPointIndex] += 1;

            //inrement our xstartpoint
            xStartPointIndex++;

            //as long as we are on for loop so we have not iterted over all the columns we continue
            //on
            for (; xStartPointIndex < xEndPointIndex; xStartPointIndex++)
            {
                //increment column density penalty based on lines
                columnDensity[xStartPointIndex] += PenaltyForContinuity;

                //increment column mid density based on midpoints penalty
                columnMidDensity[xStartPointIndex]++;
            }

            //Find the index of the y of the first point that is also part of row array
            //Find the index of the y of the second point that is also part of row array

            int yStartPointIndex = Array.BinarySearch(rowArray, line.StartPoint.Y);
            int yEndPointIndex = Array.BinarySearch(rowArray, line.EndPoint.Y);


            //Sort from smallest to largest
            if (yStartPointIndex > yEndPointIndex)
            {
                int temp = yEndPointIndex;
                yEndPointIndex = yStartPointIndex;
                yStartPointIndex = temp;
            }

            //icrement both our start and end points and row desntites
            rowDensity[yStartPointIndex]++;
            rowDensity[yEndPointIndex]++;

            //increment yStart Index beacuae we already updated the density for it
            yStartPointIndex++;

            // For rows, the line adds a plain 1 to each row it crosses and to the gap after it,
            // with no continuity weighting.
            for (; yStartPointIndex < yEndPointIndex; yStartPointIndex++)
            {

                rowDensity[yStartPointIndex]++;
                //incrementing mid point density
                rowMidDendity[yStartPointIndex]++;
            }

        }

        /*
        * This function is used to find the penalites for a polyline shape passed in.
        * We want to find the interceptions our polyline has with a column, and the interceptions it has with a row.
        * This will allow us to update their density values, so we can have an optimized grid.
        * Also checks to see if the polyline is closed, since the line only has two vertices
        * and a shape might have a polyline where it contains more than two vertices and to have the 
        * proper penalty from that shape we will need to make sure we find the correct penalities.
        * Updates the rowDensity, rowMidDensity, columnDensity, and columnMidDensity for a polyline.
        */
        private void AddPenaltyForPolyline(IxtadorPolyline polyline)
        {
            List<IxtadorPoint> vertexList = polyline.Vertices;
            // Vertices were collected into the arrays during UpdateData, so a negative index here
            // means a vertex value did not match exactly. The loop below throws in that case.
            int xStartPointIndex = Array.BinarySearch(columnArray, vertexList[0].X);
            int yStartPointIndex = Array.BinarySearch(rowArray, vertexList[0].Y);

            //there is nothing closing this
            //if shape is closed we add more penaltity between the start and end index
            if (!polyline.Closed)
            {
                columnDensity[xStartPointIndex]++;
                rowDensity[yStartPointIndex]++;
            }
            else
            {
                //we increment for first point already and for the last point
                //which comes back to this point
                columnDensity[xStartPointIndex] += 2;
                rowDensity[yStartPointIndex] += 2;
            }

            for (int i = 1; i < vertexList.Count; i++)
            {
                int xNextPointIndex = Array.BinarySearch(columnArray, vertexList[i].X);
                int yNextPointIndex = Array.BinarySearch(rowArray, vertexList[i].Y);
                if (xStartPointIndex < 0 || yStartPointIndex < 0)
                {
                    throw new ArgumentException(Resources.ERROR_INDEX_OUT_OF_BOUNDS);
                }

                //checking to see if the next point is smaller
                if (xStartPointIndex < xNextPointIndex)
                {
                    columnMidDensity[xStartPointIndex] += PenaltyForContinuity;
                    for (int j = xStartPointIndex + 1; j < xNextPointIndex; j++)
                    {

                        columnDensity[j] += PenaltyForContinuity;
                        columnMidDensity[j] += PenaltyForContinuity;
                    }
                }

                //checking to see if the next point is greater
                else if (xStartPointIndex > xNextPointIndex)
                {
                    columnMidDensity[xNextPointIndex] += PenaltyForContinuity;
                    for (int j = xNextPointIndex + 1; j < xStartPointIndex; j++)
                    {
                        columnDensity[j] += PenaltyForContinuity;
                        columnMidDensity[j] += PenaltyForContinuity;
                    }
                }

                //if the polyline does not have a vertice that snaps to the gridpoint 
                //we need a penality for intercept calculations
                //first check if smaller
                if (yStartPointIndex < yNextPointIndex)
                {

                    for (int j = yStartPointIndex + 1; j < yNextPointIndex; j++)
                    {
                        rowMidDendity[j] += PenaltyForConectedPoints;
                        rowDensity[j] += PenaltyForContinuity;
                    }

                    rowMidDendity[yStartPointIndex] += PenaltyForConectedPoints;
                }
                //check if larger
                if (yNextPointIndex < yStartPointIndex)
                {

                    for (int j = yNextPointIndex + 1; j < yStartPointIndex; j++)
                    {
                        rowMidDendity[j] += PenaltyForContinuity;
                        rowDensity[j] += PenaltyForContinuity;
                    }
                    rowMidDendity[yNextPointIndex] += PenaltyForConectedPoints;
                }
                


                //checks if we are on the last vertice we can just reset our y and x points
                if (i != vertexList.Count - 1)
                {
                    columnDensity[xNextPointIndex] += PenaltyForConectedPoints;
                    rowDensity[yNextPointIndex] += PenaltyForConectedPoints;

                    yStartPointIndex = yNextPointIndex;
                    xStartPointIndex = xNextPointIndex;
                }
                //we need to reset our points and adding 1 for that penalty
                else
                {
                    //if the shape is close we have to add more penatilty
                    //because we have another additional polyline from the 
                    //last point to the first, so we need to reset our cords
                    //basically the same code as before when we generated
                    //the first point on our polyline
                    //where find our x and ypoints
                    //Find the index of the x of the first point that is also part of column array
                    //Find the index of the y of the first point that is also part of row array
                    if (!polyline.Closed)
                    {
                        columnDensity[xNextPointIndex]++;
                        rowDensity[yNextPointIndex]++;
                    }
                    else
                    {
                        // The first vertex is looked up again because xStartPointIndex and
                        // yStartPointIndex now hold the previous vertex.
                        xStartPointIndex = Array.BinarySearch(columnArray, vertexList[0].X);
                        yStartPointIndex = Array.BinarySearch(rowArray, vertexList[0].Y);

                        //Adding our penality now to our x index and the column mid deity
                        if (xStartPointIndex < xNextPointIndex)
                        {
                            columnMidDensity[xStartPointIndex] += PenaltyForContinuity;
                            for (int j = xStartPointIndex + 1; j < xNextPointIndex; j++)
                            {
                                columnMidDensity[j] += PenaltyForContinuity;
                                columnDensity[j] += PenaltyForContinuity;
                            }
                        }
                        else if (xStartPointIndex > xNextPointIndex)
                        {
                            columnMidDensity[xNextPointIndex] += PenaltyForContinuity;
                            for (int j = xNextPointIndex + 1; j < xStartPointIndex; j++)
                            {
                                columnMidDensity[j] += PenaltyForContinuity;
                                columnDensity[j] += PenaltyForContinuity;
                            }
                        }


                        if (yStartPointIndex < yNextPointIndex)
                        {
                            rowMidDendity[yStartPointIndex] += PenaltyForContinuity;

                            for (int j = yStartPointIndex + 1; j < yNextPointIndex; j++)
                            {
                                rowMidDendity[j] += PenaltyForContinuity;
                                rowDensity[j] += PenaltyForContinuity;
                            }
                        }
                        else if (yStartPointIndex > yNextPointIndex)
                        {

                            rowMidDendity[yNextPointIndex] += PenaltyForContinuity;

                            for (int j = yNextPointIndex + 1; j < yStartPointIndex; j++)
                            {
                                rowMidDendity[j] += PenaltyForContinuity;
                                rowDensity[j] += PenaltyForContinuity;
                            }
                        }
                    }
                }
            }
        }

        /*
        * This function is used to find the penalites for a Elipctical Arc shape passed in.
        * We want to find the interceptions our elipctical arc has with a column, and the interceptions it has with a row.
        * This will allow us to update their density values, so we can have an optimized grid.
        * Also checks to see if its a closed or not, if it is a closed shape we do not need to update
        * the densities as much.
        * Updates the rowDensity, rowMidDensity, columnDensity, and columnMidDensity for elipctical arc.
        */
        private void AddPenaltyForElilpticalArc(IxtadorEllipticalArc elipticalArc)
        {
            //finding the indices of x and y for left and right points
            //If sweep angle equals 2 * PI, we want to find add lines between leftpoint ,center, and rightpoint, using rectangle bounds

            //First calc for no ellipctical arc
            if (elipticalArc.SweepAngle == 2 * (float)Math.PI)
            {
                //Find indices for the left and right for the x and y axis
                //finding indeicies for left and right points
                IxtadorRectangle eliceBounds = new IxtadorRectangle();
                // These corners were added to the arrays in UpdateData, so the searches below
                // match them exactly.
                bool objectBondedRectangle = elipticalArc.Boundary(eliceBounds);
                //Find the index of the x of bounding rectangle
                //Find the index of the y of the bounding rectangle
                int xLeftIndex = Array.BinarySearch(columnArray, eliceBounds.LowerLeftPoint.X);
                int yLeftIndex = Array.BinarySearch(rowArray, eliceBounds.LowerLeftPoint.Y);
                //Find the index of the x and y of the upper right of the bounding rectangle
                int xRightIndex = Array.BinarySearch(columnArray, eliceBounds.UpperRightPoint.X);
                int yRightIndex = Array.BinarySearch(rowArray, eliceBounds.UpperRightPoint.Y);

                for (int i = xLeftIndex + 1; i < xRightIndex; i++)
                {
                    columnDensity[i] += (2 * PenaltyForContinuity);
                    columnMidDensity[i] += (2 * PenaltyForContinuity);
                }

                //Add penality our y axis between our our left and our right corners
                for (int i = yLeftIndex + 1; i < yRightIndex; i++)
                {
                    rowDensity[i] += (2 * PenaltyForContinuity);
                    rowMidDendity[i] += (2 * PenaltyForContinuity);
                }
            }
            else
            {
                //Calculating values for start and end point
                //Ratio with minor length and major length (Spins elliptical arc)
                //We need to calculate the center point for the elipticical arc
                //Center + Radius * Cos(angle) * Cos(axis angle) - minor * sin(startAngle) * sin(axisAngle) for x)
                //Cente +  Major * Cos(stratt angle so sin(startAngle) *.......... ylist
                float ratioMaxMinor = elipticalArc.RatioMinorMajor * elipticalArc.MajorLength;
                IxtadorPoint eliceLeftEdge = FindPointOnEllipticalArc(elipticalArc.StartAngle, elipticalArc.AxisAngle, elipticalArc.MajorLength, ratioMaxMinor, elipticalArc.CenterPoint);


                float eliceSweepAngle = elipticalArc.SweepAngle + elipticalArc.StartAngle;
                IxtadorPoint eliceRightEdge = FindPointOnEllipticalArc(eliceSweepAngle, elipticalArc.AxisAngle, elipticalArc.MajorLength, ratioMaxMinor, elipticalArc.CenterPoint);

                //Bounding rectangel
                IxtadorRectangle eliceBounds = new IxtadorRectangle();
                bool found = elipticalArc.Boundary(eliceBounds);


                //Finding the indices for left and edge eliceptical arc edges
                int xLeftEdgeIndex = Array.BinarySearch(columnArray, eliceLeftEdge.X);
                int yLeftEdgeIndex = Array.BinarySearch(rowArray, eliceLeftEdge.Y);
                int xRightEdgeIndex = Array.BinarySearch(columnArray, eliceRightEdge.X);
                int yRightEdgeIndex = Array.BinarySearch(rowArray, eliceRightEdge.Y);


                //Finding the indices for left and eight bounding rectangle
                int xBoundaryLeftIndex = Array.BinarySearch(columnArray, eliceBounds.LowerLeftPoint.X);
                int yBoundaryLeftIndex = Array.BinarySearch(rowArray, eliceBounds.LowerLeftPoint.Y);
                int xBoundaryRightIndex = Array.BinarySearch(columnArray, eliceBounds.UpperRightPoint.X);
                int yBoundaryRightIndex = Array.BinarySearch(rowArray, eliceBounds.UpperRightPoint.Y);


                // The sign of the sweep decides which end point is paired with which side of the
                // bounding box. A positive sweep spans from the left bound to the end point and
                // from the start point to the right bound. Otherwise the pairing is reversed.
                if (elipticalArc.SweepAngle > 0)
                {
                    if (xBoundaryLeftIndex < xRightEdgeIndex)
                    {
                        columnMidDensity[xBoundaryLeftIndex] += PenaltyForContinuity;
                        for (int i = xBoundaryLeftIndex + 1; i < xRightEdgeIndex; i++)
                        {
                            columnMidDensity[i] += PenaltyForContinuity;
                            columnDensity[i] += PenaltyForContinuity;
                        }
                    }

                    // The whole bounding span is penalised as well, on top of the two partial
                    // spans above and below. Places covered by both therefore collect the penalty
                    // twice.
                    if (xBoundaryLeftIndex < xBoundaryRightIndex)
                    {
                        columnMidDensity[xBoundaryLeftIndex] += PenaltyForContinuity;
                        for (int i = xBoundaryLeftIndex + 1; i < xBoundaryRightIndex; i++)
                        {
                            columnMidDensity[i] += PenaltyForContinuity;
                            columnDensity[i] += PenaltyForContinuity;
                        }
                    }

                    if (xLeftEdgeIndex < xBoundaryRightIndex)
                    {
                        columnMidDensity[xLeftEdgeIndex] += PenaltyForContinuity;
                        for (int i = xLeftEdgeIndex + 1; i < xBoundaryRightIndex; i++)
                        {
                            columnMidDensity[i] += PenaltyForContinuity;
                            columnDensity[i] += PenaltyForContinuity;
                        }
                    }

                    if (yBoundaryLeftIndex < yRightEdgeIndex)
                    {
                        rowMidDendity[yBoundaryLeftIndex] += PenaltyForContinuity;
                        for (int i = yBoundaryLeftIndex + 1; i < yRightEdgeIndex; i++)
                        {
                            rowMidDendity[i] += PenaltyForContinuity;
                            rowDensity[i] += PenaltyForContinuity;
                        }
                    }

                    if (yBoundaryLeftIndex < yBoundaryRightIndex)
                    {
                        rowMidDendity[yBoundaryLeftIndex] += PenaltyForContinuity;
                        for (int i = yBoundaryLeftIndex + 1; i < yBoundaryRightIndex; i++)
                        {
                            rowMidDendity[i] += PenaltyForContinuity;
                            rowDensity[i] += PenaltyForContinuity;
                        }
                    }
                    if (yLeftEdgeIndex < yBoundaryRightIndex)
                    {
                        rowMidDendity[yLeftEdgeIndex] += PenaltyForContinuity;
                        for (int i = yLeftEdgeIndex + 1; i < yBoundaryRightIndex; i++)
                        {
                            rowMidDendity[i] += PenaltyForContinuity;
                            rowDensity[i] += PenaltyForContinuity;
                        }
                    }
                }
                else
                {

                    // With a zero or negative sweep, the left bound is paired with the start point
                    // and the end point with the right bound.
                    if (xBoundaryLeftIndex < xLeftEdgeIndex)
                    {
                        columnMidDensity[xBoundaryLeftIndex] += PenaltyForContinuity;
                        for (int i = xBoundaryLeftIndex + 1; i < xLeftEdgeIndex; i++)
                        {
                            columnMidDensity[i] += PenaltyForContinuity;
                            columnDensity[i] += PenaltyForContinuity;
                        }
                    }

                    if (xBoundaryLeftIndex < xBoundaryRightIndex)
                    {
                        columnMidDensity[xBoundaryLeftIndex] += PenaltyForContinuity;
                        for (int i = xBoundaryLeftIndex + 1; i < xBoundaryRightIndex; i++)
                        {
                            columnMidDensity[i] += PenaltyForContinuity;
                            columnDensity[i] += PenaltyForContinuity;
                        }
                    }

                    if (xRightEdgeIndex < xBoundaryRightIndex)
                    {
                        columnMidDensity[xRightEdgeIndex] += PenaltyForContinuity;
                        for (int i = xRightEdgeIndex + 1; i < xBoundaryRightIndex; i++)
                        {
                            columnDensity[i] += PenaltyForContinuity;
                            columnMidDensity[i] += PenaltyForContinuity;
                        }
                    }

                    if (yBoundaryLeftIndex < yLeftEdgeIndex)
                    {
                        rowMidDendity[yBoundaryLeftIndex] += PenaltyForContinuity;
                        for (int i = yBoundaryLeftIndex + 1; i < yLeftEdgeIndex; i++)
                        {
                            rowMidDendity[i] += PenaltyForContinuity;
                            rowDensity[i] += PenaltyForContinuity;
                        }
                    }

                    if (yBoundaryLeftIndex < yBoundaryRightIndex)
                    {
                        rowMidDendity[yBoundaryLeftIndex] += PenaltyForContinuity;
                        for (int i = yBoundaryLeftIndex + 1; i < yBoundaryRightIndex; i++)
                        {
                            rowMidDendity[i] += PenaltyForContinuity;
                            rowDensity[i] += PenaltyForContinuity;
                        }
                    }

                    if (yRightEdgeIndex < yBoundaryRightIndex)
                    {
                        rowMidDendity[yRightEdgeIndex] += PenaltyForContinuity;
                        for (int i = yRightEdgeIndex + 1; i < yBoundaryRightIndex; i++)
                        {
                            rowMidDendity[i] += PenaltyForContinuity;
                            rowDensity[i] += PenaltyForContinuity;
                        }
                    }
                    
                }
            }
        }
    }   
}
