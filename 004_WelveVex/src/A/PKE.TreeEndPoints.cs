/*
 * Nested types of PKE. NKE carries the X and Y of one point together with the shape it came from
 * and a kind, exposes the coordinates a two-d tree element needs, and can be chained through Next
 * and flagged through Visited. OKE is a read-only record that pairs two shapes with a relation, a
 * distance, a reversal flag and an NKE. Four small enums sit beside them; LKE types OKE's relation
 * and MKE types NKE's kind.
 */
using Ixtador.Framework.DataStructures;
using Ixtador.Framework.Shapes;

namespace A;

internal sealed partial class PKE
{
    private partial class NKE : ITwoDTreeElement
    {
        /// <summary>
        /// The point's Z is dropped, so only X and Y reach the tree.
        /// </summary>
        public NKE(IxtadorPoint point, IxtadorShape shape, MKE kind)
        {
            pz = point.X;
            this.B = point.Y;
            pw = shape;
            py = kind;
        }

        public NKE Next
        {
            get
            {
                return px;
            }
            set
            {
                px = value;
            }
        }

        public IxtadorShape Shape => pw;

        public MKE Kind => py;

        public bool Visited
        {
            get
            {
                return qa;
            }
            set
            {
                qa = value;
            }
        }

        public float X => pz;

        public float Y => B;
    }

    private struct OKE
    {
        private IxtadorShape first;
        private IxtadorShape second;
        private LKE relation;
        private bool reversed;
        private float distance;
        private NKE element;

        /// <summary>
        /// All values are fixed here, and the properties only read them back.
        /// </summary>
        public OKE(IxtadorShape first, IxtadorShape second, NKE element, LKE relation, float distance, bool reversed)
        {
            this.first = first;
            this.second = second;
            this.relation = relation;
            this.reversed = reversed;
            this.distance = distance;
            this.element = element;
        }

        public IxtadorShape First => first;

        public IxtadorShape Second => second;

        public LKE Relation => relation;

        public bool IsReversed => reversed;

        public float Distance => distance;

        public NKE Element => element;
    }

    private enum JKE
    {
        A,
        B,
        C
    }

    private enum KKE
    {
        A,
        B,
        C,
        D
    }

    private enum LKE
    {
        A,
        B,
        C,
        D
    }

    private enum MKE
    {
        A,
        B
    }
}
