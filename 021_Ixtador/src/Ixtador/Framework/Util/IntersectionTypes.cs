using System;
namespace Ixtador.Framework.Util
{
    /// <summary>
    /// Classification of a planar geometric intersection which occurs between two entities, A and B
    /// 
    /// NOTE:  Many intersections have a parallel "Outer", "OuterStart" or "OuterEnd" type.
    /// Intersections which are of Inner or Outer type do not depend on location within the arc:
    /// 
    /// An intersection between two lines is always Inner, because any point within one line can be considered "on"
    /// the other line.
    /// 
    /// However, an intersection involving an arc, for instance, is Inner, Outer or can be Start or End also
    /// depending on the section of the arc in which the intersection occurs.  An arc may also intersect a line both
    /// as an Outer and an Inner if two points within the arc are on the inside and outside of the line
    /// 
    /// Essentially: "A contains a portion of B, but not all of it" is vague. Is it the centre of B? Are its ends
    /// on the inside or the out side of A? You could have unions of any or all of these cases in a single intersection,
    /// so being able to distinguish between them is important. Otherwise how do you know that a line is passing
    /// directly through an arc, as opposed to just overlapping the arc at its edge?
    /// </summary>
    [Flags]
    public enum IntersectionTypes
    {
        None = 0,

        /// <summary>
        /// Each base value is its own bit, so one intersection can carry several classifications at
        /// once, such as both Inner and Outer.
        /// </summary>
        InnerA = 0b000_0000_0001,
        InnerB = 0b000_0000_0010,

        /// <summary>
        /// OnStart and OnEnd flag an intersection lying exactly on an endpoint of A or B, kept
        /// apart from the Outer cases.
        /// </summary>
        OnStartA = 0b000_0000_0100,
        OnEndA = 0b000_0000_1000,
        OnStartB = 0b000_0001_0000,
        OnEndB = 0b000_0010_0000,

        OuterStartA = 0b000_0100_0000,
        OuterEndA = 0b000_1000_0000,
        OuterStartB = 0b001_0000_0000,
        OuterEndB = 0b010_0000_0000,

        /// <summary>
        /// Combined values below OR base bits together, so test them with HasFlag or a mask rather
        /// than equality when more bits may be set.
        /// </summary>
        Inner = InnerA | InnerB,
        OuterEnd = OuterEndA | OuterEndB,
        OuterStart = OuterStartA | OuterStartB,
        /// <summary>
        /// Example: InnerAOuterEndB is 0b010_0000_0001, which is InnerA (1) plus OuterEndB (512).
        /// </summary>
        InnerAOuterEndB = InnerA | OuterEndB,
        InnerBOuterEndA = InnerB | OuterEndA
    }
}
