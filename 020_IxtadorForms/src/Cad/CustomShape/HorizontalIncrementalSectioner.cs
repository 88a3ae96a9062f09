/*
 * Builds sets of left-to-right paths across a grid of GridPoint levels with an ant-colony style
 * search and keeps the cheapest set found. RunSolver calls ExecuteIterativeAnts n times, and each
 * call lets antCount ants build a path set and then evaporates pheromones once. FindPathList
 * starts with FindInitialPath and keeps adding planPath results, each bounded by limits taken from
 * the previous path, until CheckPathNodesColumnLViolation finds no node below its threshold row.
 * Set costs are summed, the best set is announced through SolutionFounded, and a sorted list holds
 * the lowest-cost sets. InitializeTauAmount must run first because it creates the collections and
 * sets the grid size and search parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Ixtador.Forms.Cad.CustomShape
{
    [Serializable]
    class HorizontalIncrementalSectioner
    {

        #region Fields
        /// <summary>
        /// Latest set built by an ant; once costed it is also stored by reference in
        /// setOfBestHorizontalPathLists, so later changes to it show in both places.
        /// </summary>
        private List<List<PathNode>> horizontalPathListToDraw;
        private List<List<PathNode>> bestHorizontalPathList;
        /// <summary>
        /// Keys are cost plus a small random offset because SortedList rejects duplicate keys;
        /// after the first entry, the list holds at most listLag sets, the cheapest first.
        /// </summary>
        private SortedList<double, List<List<PathNode>>> setOfBestHorizontalPathLists;
        /// <summary>
        /// Starts at positive infinity so the first costed set always wins; once it reaches 0 the
        /// ant loop stops early and the counters stop advancing.
        /// </summary>
        private double bestHorizontalCost;
        private int solutionCountHorizontalGenerated;

        /// <summary>
        /// Grid dimensions; a row index acts as a height level, found by dividing a height by
        /// increment.
        /// </summary>
        private int rowCount, colCount;
        private float increment;
        private double evaporationRate;
        private int antCount;
        private double alpha;
        private double beta;
        private double cost;
        private double minHeight;
        private double maxHeight;

        /// <summary>
        /// Passed by ref to the evaporation step after each batch of ants, so that step can change
        /// this value.
        /// </summary>
        private double maximumPheromone = 255.0;

        private GridPoint[,] grid;

        private TimeSpan totalTime;

        /// <summary>
        /// Backing delegate for SolutionFounded; it is invoked directly when a cheaper set is
        /// found.
        /// </summary>
        private EventHandler SolutionFound;
        #endregion

        #region Event

        /// <summary>
        /// Custom accessors that update the backing delegate without a lock.
        /// </summary>
        public event EventHandler SolutionFounded
        {
            add
            {
                EventHandler handler2;
                EventHandler handler = this.SolutionFound;
                // Build the combined delegate from the value last read, then store it only if the
                // field still holds that value; if another thread changed it, retry with the newer
                // value so no subscriber is lost.
                do
                {
                    handler2 = handler;
                    EventHandler handler3 = (EventHandler)Delegate.Combine(handler2, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this.SolutionFound, handler3, handler2);
                }
                while (handler != handler2);
            }
            remove
            {
                EventHandler handler2;
                EventHandler handler = this.SolutionFound;
                // Same compare-and-retry loop as add, using Delegate.Remove instead of Combine.
                do
                {
                    handler2 = handler;
                    EventHandler handler3 = (EventHandler)Delegate.Remove(handler2, value);
                    handler = Interlocked.CompareExchange<EventHandler>(ref this.SolutionFound, handler3, handler2);
                }
                while (handler != handler2);
            }
        }
        #endregion

        #region Properties

        public float Increment
        {
            get { return this.increment; }
        }

        public GridPoint[,] Grid
        {
            get { return this.grid; }
        }

        public List<List<PathNode>> LastHorizontalPathList
        {
            get { return this.horizontalPathListToDraw; }
            set { this.horizontalPathListToDraw = value; }
        }

        public double MaximumPheromone
        {
            get { return this.maximumPheromone; }
            set { this.maximumPheromone = value; }
        }

        public double EvaporationRate
        {
            get { return this.evaporationRate; }
            set { this.evaporationRate = value; }
        }

        public int AntCount
        {
            get { return this.antCount; }
            set { this.antCount = value; }
        }

        public double Alpha
        {
            get { return this.alpha; }
            set { this.alpha = value; }
        }

        public double Beta
        {
            get { return this.beta; }
            set { this.beta = value; }
        }

        public double BestHorizontalCost
        {
            get { return this.bestHorizontalCost; }
        }

        public int SolutionCountGenerated
        {
            get { return this.solutionCountHorizontalGenerated; }
            set { this.solutionCountHorizontalGenerated = value; }
        }

        public List<List<PathNode>> BestHorizontalPathList
        {
            get { return this.bestHorizontalPathList; }
            set { this.bestHorizontalPathList = value; }
        }
        #endregion

        #region Methods

        // method to conduct solution seeking
        private void ExecuteIterativeAnts(GridPoint[,] g, int listLag)
        {
            // An empty grid produces no ants and no evaporation; the method returns with all state
            // unchanged.
            if (g.GetLength(0) == 0 || g.GetLength(1) == 0)
            {
                return;
            }

            // generate the number of solution paths
            for (int i = 0; i < antCount && this.bestHorizontalCost != 0; i++)
            {
                // One pass is one ant; its elapsed time is added to totalTime only while the best
                // cost is nonzero.
                DateTime startTime = DateTime.Now;
                // generate a solution    
                horizontalPathListToDraw = this.FindPathList(g);

                // calculate the cost
                cost = 0;
                // Set cost is the sum of GetCost over every node of every path, e.g. two paths
                // with node costs 1, 2 and 3, 4 give 10.
                foreach (List<PathNode> p in horizontalPathListToDraw)
                {
                    foreach (PathNode pn in p)
                    {
                        cost = cost + pn.GetCost();
                    }
                }

                // check for fitness
                if (this.BestHorizontalCost > cost)
                {
                    // Only a strictly lower cost replaces the best, so ties keep the earlier set;
                    // handlers receive null event arguments.
                    this.bestHorizontalPathList = horizontalPathListToDraw;
                    this.bestHorizontalCost = cost;
                    if (this.SolutionFound != null)
                    {
                        this.SolutionFound(this, null);
                    }
                }

                Random rg = new Random();

                if (setOfBestHorizontalPathLists.Count > 0)
                {
                    // Keys are ascending, so the last key is the largest; a set is inserted only
                    // if it beats that. Example with listLag 3 and keys 10.00002, 12.00005,
                    // 15.00001: cost 11 adds about 11.00003, count becomes 4 and 15.00001 is
                    // dropped.
                    if (((IList<double>)setOfBestHorizontalPathLists.Keys)[setOfBestHorizontalPathLists.Count - 1] > cost)
                    {
                        double newKey = cost + rg.NextDouble() * 0.0001;

                        // Redraw the offset until the key is unused, because Add throws on a
                        // duplicate key.
                        while (setOfBestHorizontalPathLists.ContainsKey(newKey))
                        {
                            newKey = cost + rg.NextDouble() * 0.0001;
                        }

                        setOfBestHorizontalPathLists.Add(newKey, horizontalPathListToDraw);
                        if (setOfBestHorizontalPathLists.Count > listLag)
                        {
                            setOfBestHorizontalPathLists.RemoveAt(setOfBestHorizontalPathLists.Count - 1);
                        }
                    }
                }
                else
                {
                    // The first entry is stored with an offset of up to 1 and is not trimmed
                    // against listLag.
                    double newKey = cost + rg.NextDouble();

                    while (setOfBestHorizontalPathLists.ContainsKey(newKey))
                    {
                        newKey = cost + rg.NextDouble();
                    }

                    setOfBestHorizontalPathLists.Add(newKey, horizontalPathListToDraw);

                }



                // Passes the raw cost to Add on the set just stored, so the stored entry receives
                // it as well.
                horizontalPathListToDraw.Add(cost);

                // Every stored set then receives its key times the number of stored sets, e.g. key
                // 11.00003 with 3 sets gives 33.00009; sets kept over several ants receive another
                // value on every ant.
                for (int l = 0; l < setOfBestHorizontalPathLists.Count; l++)
                {
                    ((IList<List<List<PathNode>>>)setOfBestHorizontalPathLists.Values)[l].Add(
                        ((IList<double>)setOfBestHorizontalPathLists.Keys)[l] * setOfBestHorizontalPathLists.Count);
                }
                


                TimeSpan span = DateTime.Now - startTime;

                // The counter and total time advance only while the best cost is nonzero; a zero
                // best also ends the ant loop.
                if (this.BestHorizontalCost != 0)
                {
                    this.solutionCountHorizontalGenerated++;
                    this.totalTime = this.totalTime.Add(span);
                }
            }            

            // Evaporation runs once per call, after all ants, not once per ant.
            g.gridPointArrayPheromonesEvaporation(this.evaporationRate, ref this.maximumPheromone);
        }

        private List<List<PathNode>> FindPathList(GridPoint[,] g)
        {
            // The first path is built freely; each later one is planned inside bands derived from
            // the path before it.
            List<List<PathNode>> pl = new List<List<PathNode>>();
            // find the first point considering eta and tau (pheromone)
            List<PathNode> path = this.FindInitialPath(g);
            pl.Add(path);

            // Keep adding paths while the last one still has a node below the threshold row;
            // planPath receives the previous path, so the bands shift from path to path.
            while (( this.CheckPathNodesColumnLViolation(path)))
            {
                path = planPath(path, g);
                pl.Add(path);

            }
            return pl;
        }

        private bool CheckPathNodesColumnLViolation (List<PathNode> path)
        {
            // Threshold is rowCount minus the number of levels in maxHeight, e.g. rowCount 20,
            // maxHeight 5, increment 1 gives 15, so any node in rows 0 to 14 means another path is
            // needed.
            int minLevel = this.rowCount - ((int)Math.Floor(this.maxHeight / this.increment));
            foreach (PathNode gp in path)
            {
                if (gp.GetPoint().GetRow() < minLevel)
                {
                   
                    return true;
                }
            }
            return false;
        }

        private List<PathNode> FindInitialPath(GridPoint[,] g)
        {
            // wz holds candidate weights and pathTemp holds the candidate nodes at the same
            // indexes, so the index picked from wz selects the node.
            List<double> wz = new List<double>();
            List<PathNode> pathTemp = new List<PathNode>();
            GridPoint gp_;
            PathNode pn;
            List<PathNode> path = new List<PathNode>();

            // Height limits become row limits clamped to the last row, e.g. minHeight 2, maxHeight
            // 4.5, increment 0.5 gives rows 4 to 9.
            int minLevel = (int)Math.Min(Math.Ceiling(minHeight / increment), rowCount - 1);
            int maxLevel = (int)Math.Min(Math.Floor(maxHeight / increment), rowCount - 1);
            Random rg = new Random();

            // Find the probabilites of each row of this column of points in grid
            for (int i = minLevel; i <= maxLevel; i++)
            {
                // The start row is weighted by column 0 pheromone raised to alpha plus beta, while
                // the matching candidate node lies in column 1 of the same row.
                wz.Add(Math.Pow(g[i, 0].GetPheromonesLevel(), (alpha + beta)));
                pathTemp.Add(new PathNode(g[i, 1], 0, g[i, 0].GetPheromonesLevel()));
            }

            // select a particular row (they are not equal as of now...)
            int activeRow = wz.roulette(rg);

            // activeRow counts from minLevel, so adding minLevel turns it back into a grid row.
            int l = minLevel + activeRow;
            int k = 0;

            // pick the point
            gp_ = g[l, k];

            // The start node in column 0 gets the initial pheromone level; the column 1 node from
            // pathTemp follows it.
            pn = new PathNode(gp_, 0, PathNode.GetInitialPheromonesLevel());
            path.Add(pn);
            k++;
            gp_ = g[l, k];
            pn = new PathNode(gp_, PathNode.GetAngle(pn.GetPoint().GetPheromonesLevel()), pn.GetPoint().GetPheromonesLevel());

            path.Add(pathTemp[activeRow]);

            l = gp_.GetRow();
            k = gp_.GetCol();

            // From the current point the ant may move up if below maxLevel, right if not in the
            // last column, or down if above minLevel; the loop ends once the current point is in
            // the last column.
            while (true)
            {
                pathTemp.Clear();
                wz.Clear();

                if (l < maxLevel)
                {
                    // An upward move is weighted by the current point's vertical pheromone, and a
                    // downward move by the vertical pheromone of the point below.
                    pn = new PathNode(g[gp_.GetRow() + 1, gp_.GetCol()], PathNode.GetAngle(gp_.GetVerticalPheromonesLevel()), gp_.GetVerticalPheromonesLevel());

                    pathTemp.Add(pn);
                    wz.Add(Math.Pow(gp_.GetVerticalPheromonesLevel(), (alpha + beta)));
                }
                if (k >= colCount - 1)
                {
                    break;
                }

                PathNode pn1 = new PathNode(g[gp_.GetRow(), gp_.GetCol() + 1], PathNode.GetAngle(gp_.GetPheromonesLevel()), gp_.GetPheromonesLevel());

                pathTemp.Add(pn1);
                wz.Add(Math.Pow(gp_.GetPheromonesLevel(), (alpha + beta)));

                if (l > minLevel)
                {
                    GridPoint below = g[gp_.GetRow() - 1, gp_.GetCol()];
                    PathNode pn2 = new PathNode(below, PathNode.GetAngle(below.GetVerticalPheromonesLevel()), below.GetVerticalPheromonesLevel());

                    pathTemp.Add(pn2);
                    wz.Add(Math.Pow(below.GetVerticalPheromonesLevel(), (alpha + beta)));
                }

                // The returned index addresses both wz and pathTemp, whose order is up, right,
                // down minus any moves not allowed.
                activeRow = wz.roulette(rg);

                gp_ = pathTemp[activeRow].GetPoint();

                // coordinates of the selected point
                l = gp_.GetRow();
                k = gp_.GetCol();

                // check for the repeatance in the path
                int oldPointIndex = path.IndexOf(pathTemp[activeRow]);

                // if the point is found, it should not be added to the list
                // instead the old occurance is deleted
                if (oldPointIndex >= 0)
                {
                    // If an equal node is already in this column's run, the path is cut back to it
                    // and the new node is not appended; otherwise it is appended.
                    if (CheckPathForPresenceAndDelete(pathTemp, k, path, activeRow, oldPointIndex) == false)
                    {
                        path.Add(pathTemp[activeRow]);
                    }
                    
                }
                else
                {
                    path.Add(pathTemp[activeRow]);
                }

            }

            return path;
        }

        /// <summary>
        /// Builds the next path like FindInitialPath, but each column's allowed rows come from
        /// bands derived from the previous path.
        /// </summary>
        private List<PathNode> planPath(List<PathNode> path, GridPoint[,] g)
        {
            List<double> wz = new List<double>();
            List<PathNode> pathTemp = new List<PathNode>();
            GridPoint gp_;
            PathNode pn;
            int oldPointIndex = 0;

            // New path to be constructed
            List<PathNode> newPath = new List<PathNode>();

            // find the minimum level
            int minLevel = (int)Math.Ceiling(minHeight / increment);
            int maxLevel = (int)Math.Floor(maxHeight / increment);

            int minTrimmed = (int)Math.Ceiling(minHeight / increment);
            int maxTrimmed = (int)Math.Floor(maxHeight / increment);

            List<int> trimmedLevelsUp = new List<int>();
            List<int> trimmedLevelsDown = new List<int>();
            // extract the minimum and maximum points from the first path
            GetUpperAndLowerLimitForEachColumnInPath(path, maxLevel, minLevel, trimmedLevelsUp, trimmedLevelsDown);

            // Start rows are restricted to the band computed for column 0.
            maxTrimmed = trimmedLevelsUp[oldPointIndex];
            minTrimmed = trimmedLevelsDown[oldPointIndex]; 


            Random rg = new Random();
            for (int i = minTrimmed; i <= maxTrimmed; i++)
            {
                wz.Add(Math.Pow(g[i, 0].GetPheromonesLevel(), (alpha + beta)));
                pathTemp.Add(new PathNode(g[i, 1], 0, g[i, 0].GetPheromonesLevel()));
            }

            int activeRow = wz.roulette(rg);
            // activeRow counts from the lower bound of the column 0 band, so adding it gives the
            // grid row.
            int l = trimmedLevelsDown[oldPointIndex] + activeRow;
            int k = 0;

            gp_ = g[l, k];

            pn = new PathNode(gp_, 0, PathNode.GetInitialPheromonesLevel());
            newPath.Add(pn);
            k++;
            gp_ = g[l, k];
            pn = new PathNode(gp_, PathNode.GetAngle(pn.GetPoint().GetPheromonesLevel()), pn.GetPoint().GetPheromonesLevel());

            newPath.Add(pathTemp[activeRow]);

            l = gp_.GetRow();
            k = gp_.GetCol();

            // extract the minimum and maximum points from the first path
            maxTrimmed = trimmedLevelsUp[k + 1];
            // Bands are looked up for column k+1, the column a step right would enter; both the
            // vertical moves and the right step are limited by that band.
            minTrimmed = trimmedLevelsDown[k + 1];
            while (true)
            {
                pathTemp.Clear();
                wz.Clear();

                if (l < maxTrimmed)
                {
                    pn = new PathNode(g[gp_.GetRow() + 1, gp_.GetCol()], PathNode.GetAngle(gp_.GetVerticalPheromonesLevel()), gp_.GetVerticalPheromonesLevel());

                    pathTemp.Add(pn);
                    wz.Add(Math.Pow(gp_.GetVerticalPheromonesLevel(), (alpha + beta)));
                }
                if (k >= colCount - 1)
                {
                    break;
                }
                // A step right is offered only when the current row lies inside the next column's
                // band; above the band only down is allowed and below it only up, so the ant is
                // first steered into the band.
                if (l >= minTrimmed && l <= maxTrimmed)
                {
                    PathNode pn1 = new PathNode(g[gp_.GetRow(), gp_.GetCol() + 1], PathNode.GetAngle(gp_.GetPheromonesLevel()), gp_.GetPheromonesLevel());

                    pathTemp.Add(pn1);
                    wz.Add(Math.Pow(gp_.GetPheromonesLevel(), (alpha + beta)));
                }
                if (l > minTrimmed)
                {
                    PathNode pn1 = new PathNode(g[gp_.GetRow() - 1, gp_.GetCol()], PathNode.GetAngle(g[gp_.GetRow() - 1, gp_.GetCol()].GetVerticalPheromonesLevel()), g[gp_.GetRow() - 1, gp_.GetCol()].GetVerticalPheromonesLevel());

                    pathTemp.Add(pn1);
                    wz.Add(Math.Pow(g[gp_.GetRow() - 1, gp_.GetCol()].GetVerticalPheromonesLevel(), (alpha + beta)));
                }

                activeRow = wz.roulette(rg);

                gp_ = pathTemp[activeRow].GetPoint();

                l = gp_.GetRow();
                k = gp_.GetCol();

                // When k reaches the last column, k+1 reads the extra trailing band entry, and the
                // loop ends on the next pass.
                maxTrimmed = trimmedLevelsUp[k + 1];
                minTrimmed = trimmedLevelsDown[k + 1];


                oldPointIndex = newPath.IndexOf(pathTemp[activeRow]);
                if (oldPointIndex >= 0)
                {
                    if (CheckPathForPresenceAndDelete(pathTemp, k, newPath, activeRow, oldPointIndex) == false)
                    {
                        newPath.Add(pathTemp[activeRow]);
                        
                    }
                }
                else
                {
                    newPath.Add(pathTemp[activeRow]);
                }
            }

            return newPath;
        }

        /// <summary>
        /// Removes a vertical loop: scanning back, then forward, from oldPointIndex within the run
        /// of nodes in column col, it looks for a node on the same GridPoint and drops everything
        /// after it. Example: path A(row 2), B(row 3), C(row 4) in one column with the ant at C
        /// stepping down to B; B matches at index 1, C is removed, and true tells the caller not to
        /// append B again.
        /// </summary>
        private static bool CheckPathForPresenceAndDelete(List<PathNode> pathTemp, int col, List<PathNode> path, int activeRow, int oldPointIndex)
        {
            int i = oldPointIndex;
            bool isDeleted = false;
            while (i >= 0 && path[i].GetPoint().GetCol() == col)
            {
                if (path[i].GetPoint() == pathTemp[activeRow].GetPoint())
                {
                    path.RemoveRange(i + 1, path.Count - (i + 1));
                    isDeleted = true;
                    break;
                }
                i--;
            }
            if (!isDeleted)
            {
                i = oldPointIndex;
                while (i < path.Count && path[i].GetPoint().GetCol() == col)
                {
                    if (path[i].GetPoint() == pathTemp[activeRow].GetPoint())
                    {
                        path.RemoveRange(i + 1, path.Count - (i + 1));
                        isDeleted = true;
                        break;

                    }
                    i++;
                }
            }

            return isDeleted;
        }

        /// <summary>
        /// Fills one upper and one lower band row per column reached by the path, plus a trailing
        /// copy of the last pair, so column j maps to index j.
        /// </summary>
        private void GetUpperAndLowerLimitForEachColumnInPath(List<PathNode> path, int maxLevel, int minLevel, List<int> trimmedLevelsUp, List<int> trimmedLevelsDown)
        {
            int minOverallLevel = int.MaxValue;
            int maxOverallLevel = int.MinValue;
            // find the point earliest in column direction in the first path
            foreach (PathNode pn in path)
            {
                if (pn.GetPoint().GetRow() < minOverallLevel)
                {
                    minOverallLevel = pn.GetPoint().GetRow();
                }
                if (pn.GetPoint().GetRow() > maxOverallLevel)
                {
                    maxOverallLevel = pn.GetPoint().GetRow();
                }
            }

            // Overall limits offset the path's lowest and highest rows. Example: maxLevel 5,
            // minLevel 2, rowCount 20, path rows 3 to 6 give 8 and 8, so a node at row 4 gets
            // upper min(9, 8) = 8 and lower max(6, 8) = 8.
            minOverallLevel = Math.Min(minOverallLevel + maxLevel, rowCount - 1);
            maxOverallLevel = Math.Min(maxOverallLevel + minLevel, rowCount - 1);


            int oldPointIndex = 0;
            PathNode pn2 = path[0];
            oldPointIndex = pn2.GetPoint().GetCol();
            int upperTrimmed = Math.Min(pn2.GetPoint().GetRow() + maxLevel, rowCount - 1);
            upperTrimmed = Math.Min(upperTrimmed, minOverallLevel);
            trimmedLevelsUp.Add(upperTrimmed);

            int lowerTrimmed = Math.Min(pn2.GetPoint().GetRow() + minLevel, rowCount - 1);
            lowerTrimmed = Math.Max(lowerTrimmed, maxOverallLevel);
            trimmedLevelsDown.Add(lowerTrimmed);

            // go to the next node
            for (int i = 1; i < path.Count; i++)
            {
                pn2 = path[i];
                // Path columns never decrease, so a new band pair is added only when a node enters
                // a new column, and vertical steps within a column are skipped.
                if (pn2.GetPoint().GetCol() > oldPointIndex)
                {
                    oldPointIndex = pn2.GetPoint().GetCol();
                    upperTrimmed = Math.Min(pn2.GetPoint().GetRow() + maxLevel, rowCount - 1);
                    upperTrimmed = Math.Min(upperTrimmed, minOverallLevel);
                    trimmedLevelsUp.Add(upperTrimmed);

                    lowerTrimmed = Math.Min(pn2.GetPoint().GetRow() + minLevel, rowCount - 1);
                    lowerTrimmed = Math.Max(lowerTrimmed, maxOverallLevel);
                    trimmedLevelsDown.Add(lowerTrimmed);
                }
            }
            // Add the last node
            trimmedLevelsUp.Add(upperTrimmed);
            // The trailing copy makes index colCount valid for planPath's lookups at k+1 when k is
            // the last column.
            trimmedLevelsDown.Add(lowerTrimmed);
        }

        // Method to initialize the Tau amount of pheromones to all the gridpoints
        public void InitializeTauAmount(float minHeight, float maxHeight, float increment, GridPoint[,] grid, int CycleCount, double alpha, double beta, double evaporationRate)
        {         
            // Stores the grid size and search parameters, sets the best cost to positive infinity
            // and creates empty result collections; CycleCount becomes the number of ants per
            // solver pass.
            this.rowCount = grid.GetLength(0);
            this.colCount = grid.GetLength(1);
            this.grid = grid;
            this.minHeight = minHeight;
            this.maxHeight = maxHeight;
            this.antCount = CycleCount;
            this.alpha = alpha;
            this.beta = beta;
            this.increment = increment;
            this.evaporationRate = evaporationRate;
            this.bestHorizontalCost = Double.PositiveInfinity;
            this.solutionCountHorizontalGenerated = 0;
            this.horizontalPathListToDraw = new List<List<PathNode>>();
            this.bestHorizontalPathList = new List<List<PathNode>>();
            setOfBestHorizontalPathLists = new SortedList<double, List<List<PathNode>>>();

        }
        

        // Method to initiate solution seeking iterations
        public void RunSolver(GridPoint[,] g, int lagOfTheList, int n)
        {
            // iterate the solution
            for (int i = 0; i < n; i++)
            {
                // Each pass runs antCount ants and then one evaporation, so n passes build up to n
                // times antCount path sets.
                this.ExecuteIterativeAnts(g, lagOfTheList);

            }

        }

        /// <summary>
        /// Clears results and counters but keeps the grid, parameters, pheromone maximum and
        /// accumulated totalTime.
        /// </summary>
        public void ResetSections()
        {
            this.bestHorizontalCost = Double.PositiveInfinity;
            this.solutionCountHorizontalGenerated = 0;
            this.horizontalPathListToDraw = new List<List<PathNode>>();
            this.bestHorizontalPathList = new List<List<PathNode>>();
            setOfBestHorizontalPathLists = new SortedList<double, List<List<PathNode>>>();
        }

        #endregion
    }
}
