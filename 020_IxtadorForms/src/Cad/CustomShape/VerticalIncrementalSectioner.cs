/*
 * Searches a grid of GridPoint cells for a set of top-to-bottom paths with an ant colony method,
 * scoring each set by the summed ValueFunction of its nodes. Initialize stores the grid, widths
 * and colony parameters. IterateAnts then runs rounds in which every ant builds a full set with
 * MultipleWidthVerticalPathList: a first path, then paths from Get_ANewPath, each kept within
 * column bounds derived from the previous path by DetectAllTheMaxAndMinColPoints. Each round
 * records the best set and a sorted list of the cheapest sets, then updates pheromones on the
 * grid.
 */
using Ixtador.Framework.Shapes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Ixtador.Forms.Cad.CustomShape
{
    [Serializable]
    partial class VerticalIncrementalSectioner
    {
        //Vertical Ant Colony System Implementation     
        List<List<PathNode>> verticalPathListToDraw = new List<List<PathNode>>();
        /// <summary>
        /// The lowest-cost set of paths found so far; it is the same list object that the ant
        /// produced, not a copy.
        /// </summary>
        List<List<PathNode>> bestVerticalPathList = new List<List<PathNode>>();
        /// <summary>
        /// Cheapest sets keyed by cost plus a small random offset; SortedList rejects duplicate
        /// keys, so the offset lets equal costs coexist, and the last key is always the most
        /// expensive kept set.
        /// </summary>
        SortedList<double, List<List<PathNode>>> setOfBestVerticalPathLists = new SortedList<double, List<List<PathNode>>>();

        int solutionCountVerticalGenerated = 0;
        /// <summary>
        /// Initialize and InitializeAntColonyAlgorithm replace this with positive infinity; if
        /// neither runs first, only sets costing less than 5000 can become best.
        /// </summary>
        double bestVerticalCost = 5000;
        /// <summary>
        /// Taken from dimension 0 of the grid, which the path code treats as rows (top to bottom).
        /// </summary>
        int rowCount;
        int colCount;
        /// <summary>
        /// Grid step used to turn minWidth and maxWidth into column counts, e.g. 30 / 1.5 gives 20
        /// columns.
        /// </summary>
        float increment;
        double evaporationRate;
        int antCount;

        double alpha;
        double beta;
        double cost;
        double minWidth;
        double maxWidth;
        GridPoint[,] grid;
        TimeSpan totalTime;
        /// <summary>
        /// Passed by reference to Utilities.UpdatePheromones, so its value can change after every
        /// round.
        /// </summary>
        double maximumPheromone = 255;
        /// <summary>
        /// Raised with null event data whenever an ant beats the best cost.
        /// </summary>
        public event EventHandler SolutionFound;

        /// <summary>
        /// The set built by the most recent ant; it is replaced for every ant, so it is not
        /// necessarily the best one.
        /// </summary>
        public List<List<PathNode>> LastVerticalPathList
        {
            get { return verticalPathListToDraw; }
            set { verticalPathListToDraw = value; }
        }
        public double MaximumPheromone
        {
            get { return maximumPheromone; }
            set { maximumPheromone = value; }
        }
        public double EvaporationRate
        {
            get { return evaporationRate; }
            set { evaporationRate = value; }
        }
        public int AntCount
        {
            get { return antCount; }
            set { antCount = value; }
        }
        public double Alpha
        {
            get { return alpha; }
            set { alpha = value; }
        }
        public double Beta
        {
            get { return beta; }
            set { beta = value; }
        }
        public double BestVerticalCost
        {
            get { return bestVerticalCost; }
        }

        public int SolutionCountGenerated
        {
            get { return solutionCountVerticalGenerated; }
            set { solutionCountVerticalGenerated = value; }
        }
        public List<List<PathNode>> BestVerticalPathList
        {
            get { return bestVerticalPathList; }
            set { bestVerticalPathList = value; }
        }
        public GridPoint[,] Grid
        {
            get { return grid; }
        }
        public float Increment
        {
            get { return increment; }
        }

        /// <summary>
        /// Runs one colony round: up to antCount ants each build and score a set, best and top-N
        /// bookkeeping follows, and pheromones on gridref are updated once after all ants finish;
        /// an empty grid skips the round and the update.
        /// </summary>
        private void MultipleWidthIncremental(GridPoint[,] gridref, int setofSolutionSize)
        {
            if (gridref.GetLength(0) == 0 || gridref.GetLength(1) == 0)
            {
                return;
            }

            TimeSpan elapsedTime;
            // Stops early once a zero-cost set has been found, since no later ant can improve on
            // it.
            for (int i = 0; i < antCount && this.bestVerticalCost != 0; i++)
            {
                DateTime startTime = DateTime.Now;
                this.verticalPathListToDraw = MultipleWidthVerticalPathList();
                cost = 0;

                // Cost is the sum of ValueFunction over every node of every path in the set.
                foreach (List<PathNode> thischunk in this.verticalPathListToDraw)
                {
                    foreach (PathNode step in thischunk)
                    {
                        cost = cost + step.ValueFunction;
                    }
                }
                // Strictly lower cost only, so a tie keeps the earlier set and raises no event.
                if (this.bestVerticalCost > cost)
                {
                    this.bestVerticalPathList = this.verticalPathListToDraw;
                    this.bestVerticalCost = cost;
                    if (SolutionFound != null)
                    {
                        SolutionFound(this, null);
                    }
                }
                var ran = Helpers.ThreadSafeRandom.ThisThreadsRandom;
                // With sets already stored, a new one is inserted only if it beats the most
                // expensive kept set.
                if (setOfBestVerticalPathLists.Count > 0)
                {
                    if (setOfBestVerticalPathLists.Keys[setOfBestVerticalPathLists.Count - 1] > cost)
                    {
                        // Offset below 0.0001 keeps the key unique; e.g. cost 12.5 may be stored
                        // as 12.50003, and the loop redraws until no stored key matches.
                        double temp = cost + ran.NextDouble() * 0.0001;
                        while (setOfBestVerticalPathLists.ContainsKey(temp))
                        {
                            temp = cost + ran.NextDouble() * 0.0001;
                        }

                        setOfBestVerticalPathLists.Add(temp, this.verticalPathListToDraw);
                        // Dropping the last entry removes the most expensive set, keeping at most
                        // setofSolutionSize entries.
                        if (setOfBestVerticalPathLists.Count > setofSolutionSize)
                        {
                            setOfBestVerticalPathLists.RemoveAt(setOfBestVerticalPathLists.Count - 1);
                        }
                    }
                }
                else
                {
                    // The first stored set gets an offset below 1, larger than later offsets.
                    double temp = cost + ran.NextDouble();
                    while (setOfBestVerticalPathLists.ContainsKey(temp))
                    {
                        temp = cost + ran.NextDouble();
                    }
                    setOfBestVerticalPathLists.Add(temp, this.verticalPathListToDraw);
                }
                this.verticalPathListToDraw.Add(cost);

                for (int j = 0; j < setOfBestVerticalPathLists.Count; j++)
                {
                    (this.setOfBestVerticalPathLists.Values[j]).Add(setOfBestVerticalPathLists.Keys[j]);
                }
                elapsedTime = DateTime.Now - startTime;
                // Time and count are accumulated only while no zero-cost set exists, so the ant
                // that reaches zero is not counted.
                if (this.bestVerticalCost != 0)
                {
                    this.solutionCountVerticalGenerated++;
                    this.totalTime = this.totalTime.Add(elapsedTime);
                }
            }
            // Pheromone update applies to the grid passed in, while path building reads the grid
            // stored by Initialize.
            Utilities.UpdatePheromones(gridref, evaporationRate, ref maximumPheromone);
        }

        /// <summary>
        /// Builds one ant's full set: a first path, then each further path from the previous one;
        /// at least one path is always returned.
        /// </summary>
        private List<List<PathNode>> MultipleWidthVerticalPathList()
        {
            List<List<PathNode>> collectionOfVerticalPaths = new List<List<PathNode>>();
            List<PathNode> thePath = Get_ANewPathOf3Chunks();
            collectionOfVerticalPaths.Add(thePath);
            bool moveOn = ContinuePlacingVerticalChunks(thePath);
            // The new path is added after the check, so the path that ends the loop is still part
            // of the set.
            while (moveOn)
            {
                thePath = Get_ANewPath(thePath);
                moveOn = ContinuePlacingVerticalChunks(thePath);
                collectionOfVerticalPaths.Add(thePath);
            }
            return collectionOfVerticalPaths;
        }

        /// <summary>
        /// Returns true while any node of the path lies left of the last maxWidth-worth of columns;
        /// e.g. colCount 100, maxWidth 30, increment 1.5 gives minCol 80, so a node in column 79
        /// means another path is needed.
        /// </summary>
        private bool ContinuePlacingVerticalChunks(List<PathNode> thepath)
        {
            int minCol = colCount - (int)(maxWidth / increment);

            foreach (PathNode step in thepath)
            {
                if (step.Col.ColIndex < minCol)
                {
                    return true;
                }
            }

            return false;

        }

        /// <summary>
        /// Builds the next path downward through the grid, starting at row 0 and moving right, down
        /// or left within the per-row column bounds, until it reaches the last row; the returned
        /// list is the chosen nodes in visit order.
        /// </summary>
        private List<PathNode> Get_ANewPath(List<PathNode> currentpath)
        {
            //Heuristic for Vertical placemements Pheromone is Area of the chunk          
            List<double> auxiliarMatrix = new List<double>();
            List<PathNode> auxiliarMatrixElement = new List<PathNode>();
            GridPoint currentNode;
            PathNode nextNode;
            int colSearchIndex = 0;
            List<PathNode> hardlinks = new List<PathNode>();
            // Widths converted to column counts by truncation, e.g. minWidth 3 and increment 1
            // give 3 columns.
            int minColOfcurrentPath = (int)(minWidth / increment);
            int maxColOfcurrentPath = (int)(maxWidth / increment);
            int minSearchColOfcurrentPath = (int)(minWidth / increment);
            int maxSearchColOfcurrentPath = (int)(maxWidth / increment);
            List<int> listOfMaxColPoints = new List<int>();
            List<int> listOfMinColPoints = new List<int>();

            // Fills one max and one min column bound per row of the previous path, plus a repeated
            // final pair.
            DetectAllTheMaxAndMinColPoints(currentpath, maxColOfcurrentPath, minColOfcurrentPath, listOfMaxColPoints,
                                           listOfMinColPoints);

            maxSearchColOfcurrentPath = listOfMaxColPoints[colSearchIndex];
            minSearchColOfcurrentPath = listOfMinColPoints[colSearchIndex];
            var ran = Helpers.ThreadSafeRandom.ThisThreadsRandom;

            // Candidates for the start are the row 0 columns inside the first pair of bounds,
            // weighted by their pheromone through AncoFormula.
            for (int j = minSearchColOfcurrentPath; j <= maxSearchColOfcurrentPath; j++)
            {
                auxiliarMatrix.Add(Utilities.AncoFormula(grid[0, j].Pheromone, alpha, beta));
                auxiliarMatrixElement.Add(PathNode.GridToPathNode(grid[1, j], 0, grid[0, j].Pheromone));
            }

            // The picked index is an offset from the lowest candidate column, so the start column
            // is minSearchColOfcurrentPath + pick.
            int pick = Utilities.RandomNextMember(auxiliarMatrix, ran);
            int newcol = minSearchColOfcurrentPath + pick;

            // The path always begins with two nodes in the chosen column: row 0, valued by the
            // square root of its pheromone, and row 1, taken from the candidate list with value 0.
            currentNode = grid[colSearchIndex, newcol];
            nextNode = PathNode.GridToPathNode(currentNode, Math.Sqrt(currentNode.Pheromone),
                                               currentNode.Pheromone);
            hardlinks.Add(nextNode);
            colSearchIndex++;
            currentNode = grid[colSearchIndex, newcol];
            nextNode = PathNode.GridToPathNode(currentNode,
                                               Math.Sqrt(nextNode.Chunk.AreaOfChunk),
                                               nextNode.Chunk.AreaOfChunk);
            hardlinks.Add(auxiliarMatrixElement[pick]);

            // Despite their names, colSearchIndex holds the current row and rowSearchIndex the
            // current column; bounds for the next move are read at index row + 1.
            colSearchIndex = currentNode.RowIndex;
            int rowSearchIndex = currentNode.ColIndex;
            maxSearchColOfcurrentPath = listOfMaxColPoints[colSearchIndex + 1];
            minSearchColOfcurrentPath = listOfMinColPoints[colSearchIndex + 1];

            pick = 0;
            // Each pass lists up to three neighbours of the current node, picks one with
            // RandomNextMember and appends it; reaching the last row ends the loop without a pick.
            while (true)
            {
                // Begin to search a max link from current active node
                auxiliarMatrixElement.Clear();
                auxiliarMatrix.Clear();
                // Right neighbour is allowed only while the column is below the row's max bound;
                // its weight comes from the current node's chunk area.
                if (rowSearchIndex < maxSearchColOfcurrentPath)
                {
                    nextNode = PathNode.GridToPathNode(grid[currentNode.RowIndex, currentNode.ColIndex + 1],
                                                       Math.Sqrt(currentNode.Chunk.AreaOfChunk),
                                                       currentNode.Chunk.AreaOfChunk);
                    auxiliarMatrixElement.Add(nextNode);
                    auxiliarMatrix.Add(Utilities.AncoFormula(currentNode.Chunk.AreaOfChunk, alpha, beta));
                }
                // Down and left moves, and the pick itself, happen only above the last row.
                if (colSearchIndex < rowCount - 1)
                {
                    // Down is allowed only while the column lies inside the bounds, using the same
                    // area-based weight as the right move.
                    if (rowSearchIndex >= minSearchColOfcurrentPath && rowSearchIndex <= maxSearchColOfcurrentPath)
                    {
                        nextNode = PathNode.GridToPathNode(grid[currentNode.RowIndex + 1, currentNode.ColIndex],
                                                           Math.Sqrt(currentNode.Chunk.AreaOfChunk),
                                                           currentNode.Chunk.AreaOfChunk);
                        auxiliarMatrixElement.Add(nextNode);
                        auxiliarMatrix.Add(Utilities.AncoFormula(currentNode.Chunk.AreaOfChunk, alpha, beta));
                    }
                    // Left is allowed only above the min bound; its value is sqrt(p*p), i.e. the
                    // magnitude of the left cell's pheromone p, and its weight comes from that
                    // pheromone.
                    if (rowSearchIndex > minSearchColOfcurrentPath)
                    {
                        nextNode =
                            PathNode.GridToPathNode(
                                grid[currentNode.RowIndex, currentNode.ColIndex - 1],
                                Math.Sqrt(grid[currentNode.RowIndex, currentNode.ColIndex - 1].Pheromone * grid[currentNode.RowIndex, currentNode.ColIndex - 1].Pheromone), grid[currentNode.RowIndex, currentNode.ColIndex - 1].Pheromone);
                        auxiliarMatrixElement.Add(nextNode);
                        auxiliarMatrix.Add(
                            Utilities.AncoFormula(grid[currentNode.RowIndex, currentNode.ColIndex - 1].Pheromone, alpha,
                                                  beta));
                    }
                    // currentNode moves to the chosen cell, and the bounds for its next move are
                    // read again.
                    pick = Utilities.RandomNextMember(auxiliarMatrix, ran);
                    currentNode = auxiliarMatrixElement[pick].Chunk;

                    colSearchIndex = currentNode.RowIndex;
                    rowSearchIndex = currentNode.ColIndex;
                    maxSearchColOfcurrentPath = listOfMaxColPoints[colSearchIndex + 1];
                    minSearchColOfcurrentPath = listOfMinColPoints[colSearchIndex + 1];
                }
                else
                {
                    break;
                }
                // A pick already in the path means the ant stepped back onto its own trail, e.g.
                // right then left.
                int linkIndex = hardlinks.LastIndexOf(auxiliarMatrixElement[pick]);
                if (linkIndex >= 0)
                {
                    if (!RemoveCoveredNonCircCyclesInPath(auxiliarMatrixElement, currentNode.RowIndex, hardlinks, pick, linkIndex))
                    {
                        hardlinks.Add(auxiliarMatrixElement[pick]);
                    }
                    // The path is cut so nothing follows the earlier occurrence at linkIndex,
                    // removing the loop the ant just made.
                    hardlinks.RemoveRange(linkIndex + 1, hardlinks.Count - linkIndex - 1);
                }
                else
                {
                    hardlinks.Add(auxiliarMatrixElement[pick]);
                }
            }
            return hardlinks;
        }

        /// <summary>
        /// For the previous path, records per-row column windows for the next one: entries are
        /// added for the top node and each time a node reaches a deeper row than any before.
        /// </summary>
        private void DetectAllTheMaxAndMinColPoints(List<PathNode> currentpath, int maxColOfcurrentPath, int minColOfcurrentPath,
                                                    List<int> listOfMaxColPoints,
                                                    List<int> listOfMinColPoints)
        {
            // Despite the names, this loop leaves maxColOfMiddleChunk at the smallest column of
            // the path and minColOfMiddleChunk at the largest.
            int maxColOfMiddleChunk = int.MaxValue;
            int minColOfMiddleChunk = int.MinValue;
            foreach (PathNode currentNode in currentpath)
            {
                if (currentNode.Chunk.ColIndex < maxColOfMiddleChunk)
                {
                    maxColOfMiddleChunk = currentNode.Chunk.ColIndex;
                }
                if (currentNode.Chunk.ColIndex > minColOfMiddleChunk)
                {
                    minColOfMiddleChunk = currentNode.Chunk.ColIndex;
                }
            }
            // Overall window: at most maxCols past the path's leftmost column and at least minCols
            // past its rightmost, both capped at colCount - 1.
            maxColOfMiddleChunk = Math.Min(maxColOfMiddleChunk + maxColOfcurrentPath, colCount - 1);
            minColOfMiddleChunk = Math.Min(minColOfMiddleChunk + minColOfcurrentPath,
                                           colCount - 1);
            int minRow = 0;
            PathNode top = currentpath[0];
            minRow = top.Chunk.RowIndex;
            // Per row, the max bound is column + maxCols capped by the overall limit, and the min
            // bound is column + minCols raised to the overall minimum; e.g. columns 10, 11, 10
            // with minCols 3 and maxCols 6 give 16 and 14 for every row.
            int currentNodeMax = Math.Min(top.Chunk.ColIndex + maxColOfcurrentPath, colCount - 1);
            currentNodeMax = Math.Min(currentNodeMax, maxColOfMiddleChunk);
            listOfMaxColPoints.Add(currentNodeMax);

            int currentNodeMin = Math.Min(top.Chunk.ColIndex + minColOfcurrentPath, colCount - 1);
            currentNodeMin = Math.Max(currentNodeMin, minColOfMiddleChunk);
            listOfMinColPoints.Add(currentNodeMin);

            // Only the first node to reach a new deeper row sets that row's bounds.
            foreach (PathNode step in currentpath)
            {
                if (step.Chunk.RowIndex > minRow)
                {
                    minRow = step.Chunk.RowIndex;
                    currentNodeMax = Math.Min(step.Chunk.ColIndex + maxColOfcurrentPath,
                                              colCount - 1);
                    currentNodeMax = Math.Min(currentNodeMax, maxColOfMiddleChunk);
                    listOfMaxColPoints.Add(currentNodeMax);
                    currentNodeMin = Math.Min(step.Chunk.ColIndex + minColOfcurrentPath,
                                              colCount - 1);
                    currentNodeMin = Math.Max(currentNodeMin, minColOfMiddleChunk);
                    listOfMinColPoints.Add(currentNodeMin);
                }
            }
            // The last pair is repeated so a lookup at row + 1 for the final row still finds an
            // entry.
            listOfMaxColPoints.Add(currentNodeMax);
            listOfMinColPoints.Add(currentNodeMin);

        }

        /// <summary>
        /// Looks for the picked chunk among nodes of the same row around index j, scanning
        /// backward, then forward; on a match it drops everything after the match and returns true,
        /// otherwise leaves the list unchanged and returns false.
        /// </summary>
        private static bool RemoveCoveredNonCircCyclesInPath(List<PathNode> auxiliarMatrixElement, int auxrow, List<PathNode> hardlinks,
                                                             int pick, int j)
        {
            int i = j;
            bool firstfound = false;
            while ((i >= 0) && (hardlinks[i].Chunk.RowIndex == auxrow))
            {
                if (hardlinks[i].Chunk == auxiliarMatrixElement[pick].Chunk)
                {
                    hardlinks.RemoveRange(i + 1, hardlinks.Count - i - 1);
                    firstfound = true;
                    break;
                }
                i--;
            }
            if (!firstfound)
            {
                i = j;
                while ((i < hardlinks.Count) && (hardlinks[i].Chunk.RowIndex == auxrow))
                {
                    if (hardlinks[i].Chunk == auxiliarMatrixElement[pick].Chunk)
                    {
                        hardlinks.RemoveRange(i + 1, hardlinks.Count - i - 1);
                        firstfound = true;
                        break;
                    }
                    i++;
                }
            }
            return firstfound;
        }

        /// <summary>
        /// Must run before IterateAnts: it stores the grid, its sizes, widths and colony
        /// parameters, and resets all results.
        /// </summary>
        public void Initialize(float minwidth, float maxwidth, float increm, GridPoint[,] Gridref, 
            int ants, double alph, double bet, double evaporate)
        {
            rowCount = Gridref.GetLength(0);
            colCount = Gridref.GetLength(1);
            grid = Gridref;
            minWidth = minwidth;
            maxWidth = maxwidth;
            antCount = ants;
            alpha = alph;
            beta = bet;
            increment = increm;
            evaporationRate = evaporate;

            // Positive infinity lets the first ant with any finite cost become best.
            bestVerticalCost = double.PositiveInfinity;
            this.solutionCountVerticalGenerated = 0;
            this.verticalPathListToDraw = new List<List<PathNode>>();
            this.bestVerticalPathList = new List<List<PathNode>>();
            setOfBestVerticalPathLists = new SortedList<double, List<List<PathNode>>>();
        }

        /// <summary>
        /// Runs iters colony rounds in a row; the set size limits how many cheapest sets are kept.
        /// </summary>
        public void IterateAnts(GridPoint[,] gridref, int setSize, int iters)
        {
            for (int i = 0; i < iters; i++)
            {
                MultipleWidthIncremental(gridref, setSize);
            }
        }
        /// <summary>
        /// Clears results and counters while keeping the grid and parameters, so a new search can
        /// start on the same setup.
        /// </summary>
        public void InitializeAntColonyAlgorithm()
        {
            this.bestVerticalCost = double.PositiveInfinity;
            this.solutionCountVerticalGenerated = 0;
            this.verticalPathListToDraw = new List<List<PathNode>>();
            this.bestVerticalPathList = new List<List<PathNode>>();
            setOfBestVerticalPathLists = new SortedList<double, List<List<PathNode>>>();
        }
    }
}
