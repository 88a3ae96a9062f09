/*
 * Stores ITwoDTreeElement points in a two-dimensional tree whose levels alternate between
 * comparing X and Y, starting with X at the root. AddElement descends by those comparisons and
 * hangs the new node on the last one visited. NearestSet and Nearest load a square box into the
 * x1..y2 fields, let GetNearestSetRecur fill nearestSet with nodes strictly inside it, then copy
 * or pick from that list. The box and the list live in fields, so all queries on one instance
 * share them. InOrderTraversal visits left, node, right until the handler returns true; the
 * enumerator instead yields nodes in pre-order.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Ixtador.Framework.DataStructures
{
    public class TwoDTree
    {
        /// <summary>
        /// Pre-order walk with an explicit stack whose top is the current node; the root is
        /// captured at creation, so nodes added to an empty tree afterwards are not seen.
        /// </summary>
        private class TreeEnumerator : IEnumerator<ITwoDTreeElement>
        {
            private Node root;
            private Stack<Node> stack;
            public TreeEnumerator(Node rootNode)
            {
                stack = new Stack<Node>();
                root = rootNode;
            }
            public void Dispose()
            {
                GC.SuppressFinalize(this);
                stack.Clear();
            }
            public ITwoDTreeElement Current
            {
                get { return stack.Peek().Element; }
            }
            object System.Collections.IEnumerator.Current
            {
                get { return stack.Peek().Element; }
            }
            public bool MoveNext()
            {
                // The first call, or the first after Reset, starts at the root; an empty tree
                // yields nothing.
                if (stack.Count == 0)
                {
                    if (root != null)
                    {
                        stack.Push(root);
                    }
                }
                else
                {
                    // The right child is pushed before the left, so the left subtree comes off the
                    // stack first.
                    Node tmp = stack.Pop();
                    if (tmp.RC != null)
                    {
                        stack.Push(tmp.RC);
                    }
                    if (tmp.LC != null)
                    {
                        stack.Push(tmp.LC);
                    }
                }
                return stack.Count > 0;
            }
            public void Reset()
            {
                // Clearing the stack makes the next MoveNext start again from the root.
                stack.Clear();
            }
        }

        internal class Node
        {
            private Node _r;
            private Node _l;
            private ITwoDTreeElement _e;

            public Node(ITwoDTreeElement element)
            {
                _e = element;
            }
            public ITwoDTreeElement Element
            {
                get { return _e; }
            }
            public Node LC
            {
                get { return _l; }
                set { _l = value; }
            }
            public Node RC
            {
                get { return _r; }
                set { _r = value; }
            }
            public float X
            {
                get { return _e.X; }
            }
            public float Y
            {
                get { return _e.Y; }
            }
        }

        private Node root;
        /// <summary>
        /// Bounds of the current query box, written by NearestSet and Nearest before each search.
        /// </summary>
        private double x1, x2, y1, y2;
        /// <summary>
        /// Collects matches during one search; emptied by NearestSet, and by Nearest when it finds
        /// a node.
        /// </summary>
        private List<Node> nearestSet = new List<Node>();

        public TwoDTree()
        { }

        private void GetNearestSetRecur(Node node, bool compareAd)
        {
            bool bLeft = false, bRight = false;
            if (node == null)
            {
                return;
            }
            // compareAd true means this level splits on X. The left side is searched when node.X >
            // x1 because smaller values go left, and the right side when node.X < x2 because equal
            // or larger values go right.
            if (compareAd == true)
            {
                if (node.X > x1)
                {
                    bLeft = true;
                }
                if (node.X < x2)
                {
                    bRight = true;
                }
            }
            else
            {
                if (node.Y > y1)
                {
                    bLeft = true;
                }
                if (node.Y < y2)
                {
                    bRight = true;
                }
            }
            compareAd = !compareAd;
            if (bLeft)
            {
                GetNearestSetRecur(node.LC, compareAd);
                // A node is a match only if both sides are open and NearestVerify confirms both
                // axes, so results come out in left, node, right order.
                if (bRight)
                {
                    if (NearestVerify(node))
                    {
                        nearestSet.Add(node);
                    }
                }
            }
            if (bRight)
            {
                GetNearestSetRecur(node.RC, compareAd);
            }
        }
        /// <summary>
        /// Box test with strict bounds: x = 5, y = 5, threshold 1 gives (4, 6) on each axis, so a
        /// point at (6, 5) is rejected.
        /// </summary>
        private bool NearestVerify(Node node)
        {
            if (node.X <= x1)
            {
                return false;
            }
            if (node.X >= x2)
            {
                return false;
            }
            if (node.Y <= y1)
            {
                return false;
            }
            if (node.Y >= y2)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns true as soon as the handler does, which stops the rest of the traversal.
        /// </summary>
        private bool RecurFindElement(Node node, TreeInOrderTraversalHandler handler, object argument)
        {
            if (node == null)
                return false;
            if (RecurFindElement(node.LC, handler, argument))
                return true;
            if (handler(node.Element, argument))
                return true;
            if (RecurFindElement(node.RC, handler, argument))
                return true;
            return false;
        }
        public void AddElement(ITwoDTreeElement element)
        {
            // Level parity: true compares X, matching compareAd at the root of a search.
            bool bY = true;
            bool flag = false;
            Node current = root, parent = null;
            while (current != null)
            {
                if (bY)
                {
                    // Ties go right, since only a strictly smaller coordinate goes left.
                    flag = element.X < current.X;
                }
                else
                {
                    flag = element.Y < current.Y;
                }
                bY = !bY;
                parent = current;
                if (flag)
                {
                    current = current.LC;
                }
                else
                {
                    current = current.RC;
                }
            }
            // parent is null only when the tree was empty, so the new node becomes the root.
            if (parent != null)
            {
                Node tmp = new Node(element);
                if (flag)
                {
                    parent.LC = tmp;
                }
                else
                {
                    parent.RC = tmp;
                }
            }
            else
            {
                root = new Node(element);
            }
        }
        public ITwoDTreeElement[] NearestSet(float x, float y, float threshold)
        {
            x1 = x - threshold;
            x2 = x + threshold;
            y1 = y - threshold;
            y2 = y + threshold;
            GetNearestSetRecur(root, true);
            ITwoDTreeElement[] array = new ITwoDTreeElement[nearestSet.Count];
            for (int i = 0; i < nearestSet.Count; ++i)
            {
                array[i] = nearestSet[i].Element;
            }
            nearestSet.Clear();
            return array;
        }
        public ITwoDTreeElement Nearest(float x, float y, float threshold)
        {
            x1 = x - threshold;
            x2 = x + threshold;
            y1 = y - threshold;
            y2 = y + threshold;
            GetNearestSetRecur(root, true);
            // Squared distance is enough to choose the closest; on equal distances the first node
            // in nearestSet wins.
            double delta, dist; Node tar = null;
            delta = double.MaxValue;
            foreach (Node ntmp in nearestSet)
            {
                double tmp1 = x - ntmp.X;
                double tmp2 = y - ntmp.Y;
                dist = tmp1 * tmp1 + tmp2 * tmp2;
                if (dist < delta)
                {
                    delta = dist;
                    tar = ntmp;
                }
            }
            // With no node inside the box, null is returned.
            if (tar != null)
            {
                nearestSet.Clear();
                return tar.Element;
            }
            return null;
        }
        public void InOrderTraversal(TreeInOrderTraversalHandler handler, object argument)
        {
            RecurFindElement(root, handler, argument);
        }
        public IEnumerator<ITwoDTreeElement> GetEnumerator()
        {
            return new TreeEnumerator(root);
        }
    }
}
