using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace Ixtador.Forms.Cad.CustomShape
{
    /// <summary>
    /// Sealed helper class to support the IncrementSectionAlgorithm.
    /// </summary>
    public sealed class IncrementSectionHelper
    {
        IncrementSectionHelper()
        {
        }

        /// <summary>
        /// Updates the grid with the cuts of the initial cutting pattern.
        /// </summary>
        public static void UpdateGridForCuts(GridPoint[,] grid, IList<IxtadorShape> shapeList)
        {
            IxtadorPoint p1 = new IxtadorPoint();
            IxtadorPoint p2 = new IxtadorPoint();
            IxtadorPoint temp = new IxtadorPoint();

            // GetUpperBound returns the last index. Stopping at upper bound minus 1 keeps the i +
            // 1 and j + 1 lookups inside the array.
            int rowUpperBounds = grid.GetUpperBound(0);
            int columnUpperBounds = grid.GetUpperBound(1);
            for (int i = 0; i < rowUpperBounds; i++)
            {
                for (int j = 0; j < columnUpperBounds; j++)
                {
                    p1.X = grid[i, j].X;
                    p1.Y = grid[i, j].Y;
                    p2.X = grid[i, j + 1].X;
                    // p2 takes the Y of p1, which makes the tested segment horizontal toward the
                    // next column.
                    p2.Y = grid[i, j].Y;

                    for (int w = 0; w < shapeList.Count; w++)
                    {
                        // Each shape in the list is used as a IxtadorLine.
                        IxtadorLine line = shapeList[w] as IxtadorLine;
                        if (IxtadorLine.Intersect(line.From, line.To, p1, p2, temp) == IntersectionTypes.Intersection)
                        {
                            Edge edge = grid[i, j].RightEdge;

                            double count = edge.Cuts;
                            // Each intersecting line adds one cut, so two crossing lines leave
                            // Cuts at 2.
                            edge.Cuts = count + 1;
                        }
                    }

                    // p2 now lies in the same column, one row over, which makes the segment
                    // vertical for the top edge.
                    p2.X = grid[i, j].X;
                    p2.Y = grid[i + 1, j].Y;

                    for (int w = 0; w < shapeList.Count; w++)
                    {
                        IxtadorLine line = shapeList[w] as IxtadorLine;
                        if (IxtadorLine.Intersect(line.From, line.To, p1, p2, temp) == IntersectionTypes.Intersection)
                        {
                            Edge edge = grid[i, j].TopEdge;

                            double count = edge.Cuts;
                            edge.Cuts = count + 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called at the end of a successful ant path generation.
        /// Updates the pheromone levels of each edge belonging
        /// to the path inversely to the cost of the path.
        /// </summary>
        /// <param name="pathList"> List of all paths. </param>
        /// <param name="cost"> Cost of the path. </param>
        public static void UpdatePheromone(List<List<PathNode>> pathList, double cost)
        {
            double pheromone = 1.0;
            if (cost != 0.0)
            {
                // The deposit shrinks as cost grows: a cost of 2 adds 0.05 to each edge on the
                // path, and a cost of 0 adds 1.0.
                pheromone = 0.1 / cost;
            }

            foreach (List<PathNode> path in pathList)
            {
                foreach (PathNode node in path)
                {
                    Edge edge = node.Edge;
                    // The setter caps each edge at 1.0, so repeated deposits never exceed it.
                    edge.Pheromone = edge.Pheromone + pheromone;
                }
            }
        }

        /// <summary>
        /// Resets all the edges of the grid to default values. Used when
        /// a different increment is being tried so that the ants have
        /// an unbiased chance to try paths.
        /// </summary>
        /// <param name="grid"> Grid containing all edges. </param>
        /// <param name="maximumPheromone">Maximum pheromone on a given edge.</param>
        public static void ResetPheromone(GridPoint[,] grid, ref double maximumPheromone)
        {
            int rowUpperBounds = grid.GetUpperBound(0);
            int columnUpperBounds = grid.GetUpperBound(1);
            for (int i = 0; i < rowUpperBounds; i++)
            {
                for (int j = 0; j < columnUpperBounds; j++)
                {
                    grid[i, j].TopEdge.Pheromone = Edge.DefaultPheromoneLevel;
                    grid[i, j].RightEdge.Pheromone = Edge.DefaultPheromoneLevel;
                }
            }
            // The tracked maximum goes back to the default so it matches the reset grid.
            maximumPheromone = Edge.DefaultPheromoneLevel;
        }

        /// <summary>
        /// Evaporates the pheromone at the given rate.
        /// </summary>
        /// <param name="grid">Grid.</param>
        /// <param name="evaporationRate">Evaporation rate.</param>
        /// <param name="maximumPheromone">Maximum pheromone on a given edge.</param>
        public static void Evaporate(
            GridPoint[,] grid,
            double evaporationRate,
            ref double maximumPheromone)
        {
            int rowUpperBounds = grid.GetUpperBound(0);
            int columnUpperBounds = grid.GetUpperBound(1);

            // The maximum is rebuilt from the evaporated edges, not carried over from before.
            maximumPheromone = 0;
            for (int i = 0; i < rowUpperBounds; i++)
            {
                for (int j = 0; j < columnUpperBounds; j++)
                {
                    grid[i, j].Evaporate(evaporationRate);
                    maximumPheromone = Math.Max(
                        maximumPheromone,
                        Math.Max(grid[i, j].TopEdge.Pheromone, grid[i, j].RightEdge.Pheromone));
                }
            }
        }

        /// <summary>
        /// Probability of an ant taking an uncut edge in it's walk.
        /// </summary>
        public static double ArcProbability(Edge edge, double alpha, double beta)
        {
            double attractive = 1;

            if (edge.Cuts > 0)
            {
                // Cut edges are less attractive. With 2 cuts and beta 1, attractive is 0.1 / 2 =
                // 0.05. An uncut edge keeps 1.
                attractive = Math.Pow(0.1 / edge.Cuts, beta);
            }

            double numerator;
            // Skips Math.Pow in the common case of alpha equal to 1.
            if (alpha == 1.0)
            {
                numerator = edge.Pheromone;
            }
            else
            {
                numerator = Math.Pow(edge.Pheromone, alpha);
            }

            double arcProbability = numerator * attractive;
            return arcProbability;
        }

        /// <summary>
        /// Picks an index at random, weighted by the probability numerators,
        /// after raising the numerators that are very small.
        /// </summary>
        public static int FindIndex(List<double> probabilityNumerators, Random random)
        {
            double D = 20;
            double total = 0;

            foreach (var num in probabilityNumerators)
            {
                total += num;
            }

            // Numerators below one twentieth of the total are raised. With a total of 20, Z is 1.
            double Z = total / D;

            for (int i = 0; i < probabilityNumerators.Count; ++i)
            {
                if (probabilityNumerators[i] < Z)
                {
                    // Each raise also grows the total, so later items are tested against the same
                    // Z but are added the larger total / D.
                    probabilityNumerators[i] += (total / D);
                    total += (total / D);
                }
            }

            // The draw is scaled by the updated total, so the raised numerators take part in the
            // weighting.
            double random_value = random.NextDouble() * total;

            double sum = 0;
            for (int i = 0; i < probabilityNumerators.Count; ++i)
            {
                sum += probabilityNumerators[i];
                if (sum >= random_value)
                {
                    return i;
                }
            }
            // Reached only when no running sum reaches the draw, including when the list is empty.
            return 0;
        }
    }
}
