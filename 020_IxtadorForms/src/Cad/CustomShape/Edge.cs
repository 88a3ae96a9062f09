using System;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.CustomShape
{
    /// <summary>
    /// An edge is a connection of two grid points which is either a
    /// column connection or row connection. Controls cost bases of
    /// the algorithm as well as the physical environment.
    /// </summary>
    [Serializable]
    public class Edge
    {
        private double cuts;
        private double pheromone;

        /// <summary>
        /// Initializes an edge and sets the pheromone to default value.
        /// </summary>
        public Edge()
        {
            // Goes through the setter so the cap on the value applies here too.
            this.Pheromone = DefaultPheromoneLevel;
        }

        /// <summary>
        /// The default value which the pheromone starts at.
        /// </summary>
        public static double DefaultPheromoneLevel
        {
            get { return 0.01; }
        }

        /// <summary>
        /// Number of cuts the edge encounters in the sectioning
        /// process.
        /// </summary>
        public double Cuts
        {
            get { return cuts; }
            set { cuts = value; }
        }

        /// <summary>
        /// The informational layer for ants. Determines
        /// the likelyhood of whether or not an ant will
        /// search down that edge.
        /// </summary>
        public double Pheromone
        {
            get
            {
                return this.pheromone;
            }
            set
            {
                // Values above 1.0 are clamped to 1.0. There is no lower bound, so zero or
                // negative values are stored as given.
                if (value > 1.0)
                {
                    this.pheromone = 1.0;
                }
                else
                {
                    this.pheromone = value;
                }
            }
        }
    }
}
