using System;
using System.Runtime.CompilerServices;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.CustomShape
{
    /// <summary>
    /// A node on an ant's path, holding the grid point reached,
    /// the cost of the path and the edge taken.
    /// </summary>
    [Serializable]
    public class PathNode : IComparable<PathNode>
    {
        private GridPoint node;
        private double cost;
        private Edge edge;

        /// <summary>
        /// Creates a path node.
        /// </summary>
        /// <param name="node">The grid point of the node.</param>
        /// <param name="cost">The cost of the path.</param>
        /// <param name="edge">The edge belonging to the node.</param>
        public PathNode(GridPoint node, double cost, Edge edge)
        {
            this.node = node;
            this.cost = cost;
            this.edge = edge;
        }

        /// <summary>
        /// The grid point for this path node.
        /// </summary>
        public GridPoint Node
        {
            get { return this.node; }
            set { this.node = value; }
        }

        /// <summary>
        /// The path's cost from start to end.
        /// </summary>
        public double Cost
        {
            get { return this.cost; }
            set { this.cost = value; }
        }

        /// <summary>
        /// The edge belonging to this path node.
        /// </summary>
        public Edge Edge
        {
            get { return this.edge; }
            set { this.edge = value; }
        }

        /// <summary>
        /// Determines whether this instance and another
        /// specified PathNode object refer to the same grid point. 
        /// </summary>
        /// <param name="obj">The PathNode to compare to.</param>
        /// <returns>True if both path nodes have the same grid point; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // obj must be a PathNode, because any other type throws on the cast. Two nodes are
            // equal only when they hold the very same GridPoint instance, not one with equal
            // coordinates.
            if ((object)((PathNode)obj).Node == (object)this.Node)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns a hash code for the PathNode.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            // The hash comes from the identity of Node, matching Equals, so two PathNodes that
            // Equals calls equal hash alike.
            return RuntimeHelpers.GetHashCode(this.Node);
        }

        /// <summary>
        /// A string representation of the PathNode.
        /// </summary>
        public override string ToString()
        {
            return String.Format(System.Globalization.CultureInfo.CurrentCulture, Strings.Cad_IncrementSectionerPathNodeToString, this.Node.X, this.Node.Y);
        }

        /// <summary>
        /// Returns the PathNode as a IxtadorPoint.
        /// </summary>
        public IxtadorPoint ToPoint()
        {
            return this.Node.ToPoint();
        }

        /// <summary>
        /// Equals for PathNodes.
        /// </summary>
        public static bool operator ==(PathNode node1, PathNode node2)
        {
            // Object.Equals returns true for two nulls and false for one null before it calls the
            // overridden Equals.
            return Object.Equals(node1, node2);
        }

        /// <summary>
        /// Not equals for PathNodes.
        /// </summary>
        public static bool operator !=(PathNode node1, PathNode node2)
        {
            return !Object.Equals(node1, node2);
        }

        /// <summary>
        /// Less than for PathNodes.
        /// </summary>
        public static bool operator <(PathNode node1, PathNode node2)
        {
            // node1 must be non-null, since CompareTo is called on it directly.
            return node1.CompareTo(node2) < 0;
        }

        /// <summary>
        /// Greater than for PathNodes.
        /// </summary>
        public static bool operator >(PathNode node1, PathNode node2)
        {
            // node1 must be non-null. Like the other comparisons, this looks only at columns.
            return node1.CompareTo(node2) > 0;
        }

        /// <summary>
        /// Determines the order in which two PathNodes appear,
        /// by the column of their grid points.
        /// </summary>
        /// <param name="pathNode">PathNode to compare this one against.</param>
        /// <returns>
        /// A signed number indicating the relative values of this instance and pathNode.
        /// Zero indicates the instances are equal.
        /// A positive number indicates this instance to be the greater than pathNode.
        /// A negative number indicates this instance to be the lesser than pathNode.
        /// </returns>
        public int CompareTo(PathNode pathNode)
        {
            // Columns are less than
            if (pathNode.Node.Col < this.Node.Col)
            {
                return 1;
            }

            // Columns are greater than
            if (pathNode.Node.Col > this.Node.Col)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Compares the column of this grid point to another.
        /// </summary>
        /// <param name="pathNode">
        /// PathNode to compare this grid point against.
        /// </param>
        /// <returns>
        /// A positive value indicates this grid point is
        /// greater than the other, a negative value indicates this
        /// grid point is less than the other, a 0 value indicates
        /// the two grid points are equal.
        /// </returns>
        public int CompareColumn(PathNode pathNode)
        {
            // Columns are less than
            if (pathNode.Node.Col < this.Node.Col)
            {
                return 1;
            }

            // Columns are greater than
            if (pathNode.Node.Col > this.Node.Col)
            {
                return -1;
            }

            // Columns are equal
            return 0;
        }

        /// <summary>
        /// Compares the row of this grid point to another.
        /// </summary>
        /// <param name="pathNode">
        /// PathNode to compare this grid point's row against.
        /// </param>
        /// <returns>
        /// A positive value indicates this grid point is
        /// greater than the other, a negative value indicates this
        /// grid point is less than the other, a 0 value indicates
        /// the two grid points are equal.
        /// </returns>
        public int CompareRow(PathNode pathNode)
        {
            // Rows are less than
            if (pathNode.Node.Row < this.Node.Row)
            {
                return 1;
            }

            // Rows are greater than
            if (pathNode.Node.Row > this.Node.Row)
            {
                return -1;
            }

            // Rows are the same
            return 0;
        }
    }
}
