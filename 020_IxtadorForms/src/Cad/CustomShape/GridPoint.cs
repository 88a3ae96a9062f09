using System;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.CustomShape
{
    /// <summary>
    /// A grid point is the grid parent of an edge. Controls data such
    /// as pheromone levels and cuts.
    /// </summary>
    [Serializable]
    public class GridPoint
    {
        /// <summary>
        /// Each point owns only its right and top edges, so every grid connection is stored once,
        /// on its lower-left point.
        /// </summary>
        private Edge rightEdge;
        private Edge topEdge;

        private float x;
        private float y;

        private int row;
        private int col;

        /// <summary>
        /// Instantiates Edges and sets the positions and indices of the grid point
        /// to those given.
        /// </summary>
        /// <param name="x"> x-position of the point. </param>
        /// <param name="y"> y-position of the point. </param>
        /// <param name="row"> grid row in which the point is in. </param>
        /// <param name="col"> grid column in which the point is in,</param>
        public GridPoint(float x, float y, int row, int col)
        {
            // New edges start at Edge.DefaultPheromoneLevel through the Edge constructor.
            this.rightEdge = new Edge();
            this.topEdge = new Edge();

            this.x = x;
            this.y = y;
            this.row = row;
            this.col = col;
        }

        /// <summary>
        /// The right edge belonging to this grid point.
        /// </summary>
        public Edge RightEdge
        {
            get { return this.rightEdge; }
            set { this.rightEdge = value; }
        }

        /// <summary>
        /// The top edge belonging to this grid point.
        /// </summary>
        public Edge TopEdge
        {
            get { return this.topEdge; }
            set { this.topEdge = value; }
        }

        /// <summary>
        /// The x-position of this grid point in ixtador units.
        /// </summary>
        public float X
        {
            get { return this.x; }
            set { this.x = value; }
        }

        /// <summary>
        /// The y-position of this grid point in ixtador units.
        /// </summary>
        public float Y
        {
            get { return this.y; }
            set { this.y = value; }
        }

        /// <summary>
        /// The row index of this grid point.
        /// </summary>
        public int Row
        {
            get { return this.row; }
            set { this.row = value; }
        }

        /// <summary>
        /// The column index of this grid point.
        /// </summary>
        public int Col
        {
            get { return this.col; }
            set { this.col = value; }
        }

        /// <summary>
        /// String representation of the pheromone levels of the
        /// right and top edges of the grid point.
        /// </summary>
        public override string ToString()
        {
            String pointAsString = "(";
            // The "N" format follows the current culture's separators and defaults to two
            // decimals, so 0.01 shows as "0.01".
            pointAsString += this.RightEdge.Pheromone.ToString("N", System.Globalization.CultureInfo.CurrentCulture);
            pointAsString += ", ";
            pointAsString += this.TopEdge.Pheromone.ToString("N", System.Globalization.CultureInfo.CurrentCulture);
            pointAsString += ")";

            return pointAsString;
        }

        /// <summary>
        /// Scales the pheromone of both edges by the evaporation rate.
        /// </summary>
        /// <param name="evaporationRate">Factor applied to the pheromone.</param>
        public void Evaporate(double evaporationRate)
        {
            Edge rightEdge = this.RightEdge;
            // The rate is a multiplier, so 0.9 keeps 90% of the pheromone, turning 0.5 into 0.45.
            // The Pheromone setter caps the result at 1.0.
            rightEdge.Pheromone = rightEdge.Pheromone * evaporationRate;
            Edge topEdge = this.TopEdge;
            topEdge.Pheromone = topEdge.Pheromone * evaporationRate;
        }

        /// <summary>
        /// Converts this grid point to a IxtadorPoint.
        /// </summary>
        public IxtadorPoint ToPoint()
        {
            return new IxtadorPoint(this.X, this.Y);
        }
    }
}
