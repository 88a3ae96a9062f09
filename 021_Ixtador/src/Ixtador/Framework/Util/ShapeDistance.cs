/*
 * Pairs a shape with one float measure, and orders pairs by that measure so a sorted list runs
 * from smallest to largest.
 */
using System;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Util
{
    public class ShapeDistance : IComparable<ShapeDistance>
    {
        public ShapeDistance()
        {
        }

        public IxtadorShape Shape { get; set; }
        public float Distance { get; set; }
        /// <summary>
        /// ShapeArrangeUtil's names for Shape and Distance (a shape's edge or centre position).
        /// </summary>
        public IxtadorShape CurrentShape { get { return Shape; } set { Shape = value; } }
        public float Horizontal { get { return Distance; } set { Distance = value; } }
        /// <summary>
        /// float.CompareTo puts NaN before every number, so NaN distances sort first.
        /// </summary>
        public int CompareTo(ShapeDistance other) { return this.Distance.CompareTo(other.Distance); }
        /// <summary>
        /// Calls Shape.ToString, so Shape must be set first.
        /// </summary>
        public override string ToString() { return this.Shape.ToString() + " - " + this.Distance.ToString(); }
    }
}
