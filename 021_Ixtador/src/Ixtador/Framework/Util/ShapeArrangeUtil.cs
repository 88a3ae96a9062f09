/*
 * Computes, without moving anything itself, the offsets and scale factors that align, evenly
 * distribute or equalise the size of a list of shapes. It appends one ShapeArrangeDetails per
 * affected shape to a list the caller supplies. Align, Distribute and MakeSameSize are the entry
 * points; the last two dispatch on a style value to private helpers that read each shape's edges,
 * centre, width or height through its Get methods. The distribute helpers sort a ShapeDistance
 * list and walk its inner entries, writing each new position back so that later gaps are measured
 * from neighbours already shifted. The size helpers scale shapes toward the first shape in the
 * list, and some failures are reported to the user through a message box instead of a return
 * value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Globalization;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// This class provides some methods to arrange shapes.
    /// </summary>
    public class ShapeArrangeUtil
    {
        /// <summary>
        /// All other members are static, so an instance carries no state.
        /// </summary>
        public ShapeArrangeUtil()
        {
        }

        /// <summary>
        /// distribute shapes horizontally.
        /// </summary>
        /// <param name="shapeList">shapes to be distributed.</param>
        /// <param name="shapeDetails">the shapes to be undo.</param>
        private static void DistributeHorizontallyFromLeftEdge(IList<IxtadorShape> shapeList, IList<ShapeArrangeDetails> shapeDetails)
        {
            // Receives each shape's left edge through GetLeft; shapes for which GetLeft returns
            // false are left out of the distribution and get no entry in shapeDetails.
            float actualWidth = 0;

            ShapeDistance shapeBestDis;
            

            float shapeDis = 0;
            float interval = 0;

            List<ShapeDistance> shapeDisList = new List<ShapeDistance>();

            for(int i=0;i<shapeList.Count;i++)
            {
                IxtadorShape curShape=shapeList[i];

                ShapeDistance currentDis = new ShapeDistance();

                if(curShape.GetLeft(ref actualWidth))
                {
                    currentDis.CurrentShape = curShape;
                    currentDis.Horizontal = actualWidth;
                    shapeDisList.Add(currentDis);
                }
            }
            // The code below treats index 0 and the last index as the outermost shapes, so it
            // needs ShapeDistance to sort by its Horizontal value in ascending order.
            shapeDisList.Sort();

            // With two or fewer measured shapes there is no inner shape to move, so nothing is
            // recorded.
            if(shapeDisList.Count>2)
            {
                // Target spacing between neighbouring left edges, with the first and last entries
                // kept in place. Example: left edges 0, 5, 12 and 60 with four shapes give an
                // interval of 60 / 3 = 20. The divisor comes from shapeList, so it also counts
                // shapes whose GetLeft failed.
                interval = (shapeDisList[shapeDisList.Count - 1].Horizontal - shapeDisList[0].Horizontal) / (shapeList.Count - 1);

                for (int i = 1; i < shapeDisList.Count-1; i++)
                {
                    IxtadorShape currentShape = shapeDisList[i].CurrentShape;
                    
                    // Shift that puts this shape one interval past the already adjusted previous
                    // entry. Continuing the example, i = 1 gives 20 - (5 - 0) = 15, moving 5 to
                    // 20, and i = 2 gives 20 - (12 - 20) = 28, moving 12 to 40, while 60 is left
                    // alone.
                    shapeDis = interval - (shapeDisList[i].Horizontal - shapeDisList[i - 1].Horizontal);
                    // The entry is copied out, shifted and put back at the same index so that the
                    // next iteration measures its gap from this shape's new position, not its old
                    // one.
                    shapeBestDis = shapeDisList[i];
                    shapeBestDis.Horizontal+=shapeDis;
                    shapeDisList.RemoveAt(i);
                    shapeDisList.Insert(i, shapeBestDis);
                    // Only the horizontal offset is recorded here; the shape itself is not moved.
                    shapeDetails.Add(new ShapeArrangeDetails(currentShape, shapeDis, 0));
                }
            }
        }

        /// <summary>
        /// distribute shapes horizontally.
        /// </summary>
        /// <param name="shapeList">shapes to be distributed.</param>
        /// <param name="shapeDetails">the shapes to be undo.</param>
        private static void DistributeHorizontallyFromRightEdge(IList<IxtadorShape> shapeList, IList<ShapeArrangeDetails> shapeDetails)
        {
            // Uses the same algorithm as the left-edge version, but measures right edges from
            // GetRight, so the equal spacing falls between right edges.
            float actualWidth = 0;
            ShapeDistance shapeBestDis;

            float shapeDis = 0;
            float interval = 0;

            List<ShapeDistance> shapeDisList = new List<ShapeDistance>();

             for(int i=0;i<shapeList.Count;i++)
            {
                IxtadorShape curShape=shapeList[i];

                ShapeDistance currentDis = new ShapeDistance();

                if(curShape.GetRight(ref actualWidth))
                {
                    currentDis.CurrentShape=curShape;
                    currentDis.Horizontal=actualWidth;
                    shapeDisList.Add(currentDis);
                }
            }
             shapeDisList.Sort();

             if(shapeDisList.Count>2)
             {
                 // Example: right edges 10, 30 and 70 give (70 - 10) / 2 = 30, so the middle shape
                 // is shifted by 30 - (30 - 10) = 10 and its right edge ends at 40.
                 interval = (shapeDisList[shapeDisList.Count - 1].Horizontal - shapeDisList[0].Horizontal) / (shapeList.Count - 1);

                 for (int i = 1; i < shapeDisList.Count - 1; i++)
                 {
                     IxtadorShape currentShape = shapeDisList[i].CurrentShape;

                     shapeDis = interval - (shapeDisList[i].Horizontal - shapeDisList[i - 1].Horizontal);
                     shapeBestDis = shapeDisList[i];
                     shapeBestDis.Horizontal += shapeDis;
                     shapeDisList.RemoveAt(i);
                     shapeDisList.Insert(i, shapeBestDis);
                     shapeDetails.Add(new ShapeArrangeDetails(currentShape, shapeDis, 0));
                 }
             }
        }

        /// <summary>
        /// distribute shapes horizontally.
        /// </summary>
        /// <param name="shapeList">shapes to be distributed.</param>
        /// <param name="shapeDetails">the shapes to be undo.</param>
        private static void DistributeHorizontallyFormCenter(IList<IxtadorShape> shapeList, IList<ShapeArrangeDetails> shapeDetails)
        {
            // A single rectangle is reused for every shape; GetBoundRect fills it, and only shapes
            // for which it returns true take part.
            IxtadorRectangle r=new IxtadorRectangle();
            ShapeDistance shapeBestDis;
            
            float shapeDis = 0;
            float interval = 0;

            List<ShapeDistance> shapeDisList;

            shapeDisList = new List<ShapeDistance>();

            for(int i=0;i<shapeList.Count;i++)
            {
                IxtadorShape curShape=shapeList[i];

                ShapeDistance currentDis = new ShapeDistance();
                if(curShape.GetBoundRect(r))
                {
                    currentDis.CurrentShape=curShape;
                    // Distributes by bounding-box centres, so shapes of different widths end up
                    // with equally spaced midpoints rather than equal gaps.
                    currentDis.Horizontal=r.CenterX();
                    shapeDisList.Add(currentDis);
                }
            }
            shapeDisList.Sort();

            if(shapeDisList.Count>2)
            {
                interval = (shapeDisList[shapeDisList.Count - 1].Horizontal - shapeDisList[0].Horizontal) / (shapeList.Count - 1);

                for (int i = 1; i < shapeDisList.Count - 1; i++)
                {
                    IxtadorShape currentShape = shapeDisList[i].CurrentShape;

                    shapeDis = interval - (shapeDisList[i].Horizontal - shapeDisList[i - 1].Horizontal);
                    shapeBestDis = shapeDisList[i];
                    shapeBestDis.Horizontal += shapeDis;
                    shapeDisList.RemoveAt(i);
                    shapeDisList.Insert(i, shapeBestDis);
                    // The offset goes in the x slot of ShapeArrangeDetails; the vertical helpers
                    // put theirs in the y slot.
                    shapeDetails.Add(new ShapeArrangeDetails(currentShape, shapeDis, 0));
                }
            }
        }

        /// <summary>
        /// Spaces shapes so that the empty gaps between neighbouring shapes are equal, keeping the
        /// outermost shapes in place. It measures the span from the smallest left edge to the
        /// largest right edge, subtracts every shape's width to get the free space, and splits that
        /// over shapeList.Count - 1 gaps. If the free space is not above MinLimitWidth, it shows a
        /// message box and records nothing.
        /// </summary>
        private static void DistributeHorizontally(IList<IxtadorShape> shapeList, IList<ShapeArrangeDetails> shapeDetails)
        {
            // Smallest free horizontal space, in shape coordinates, that is accepted for
            // distribution.
            const float MinLimitWidth = 0.1f;
            float actualWidth = 0;
            float actualHeight = 0;
            ShapeDistance shapeBestDis;
            

            float shapeDisleft = 0;
            float shapeDisRight = 0;
            float interval = 0;
            List<ShapeDistance> shapeDisList, shapeDisListRight;
            shapeDisList = new List<ShapeDistance>();
            shapeDisListRight = new List<ShapeDistance>();

            for (int i = 0; i < shapeList.Count; i++)
            {
                IxtadorShape curShape = shapeList[i];

                ShapeDistance currentDis = new ShapeDistance();
                ShapeDistance currentDisRight = new ShapeDistance();
                // actualWidth receives the left edge and actualHeight the right edge. A shape
                // enters both lists only when both edges can be read, so the two lists always hold
                // the same number of entries.
                if (curShape.GetLeft(ref actualWidth) && curShape.GetRight(ref actualHeight))
                {
                    currentDis.CurrentShape = curShape;
                    currentDis.Horizontal = actualWidth;
                    shapeDisList.Add(currentDis);
                    currentDisRight.CurrentShape = curShape;
                    currentDisRight.Horizontal = actualHeight;
                    shapeDisListRight.Add(currentDisRight);
                }
            }
            shapeDisList.Sort();
            // The lists are sorted independently, so the last right-edge entry is the largest
            // right edge and need not belong to the last shape in the left-edge list.
            shapeDisListRight.Sort();
            //here, at least there are 3 shapes be selected!
            if (shapeDisList.Count > 2)
            {
                if (shapeDisListRight.Count > 2)
                {
                    float interval1 = shapeDisListRight[shapeDisListRight.Count - 1].Horizontal - shapeDisList[0].Horizontal;// The distance between the leftmost shape and the rightmost shape

                    //Determine the width of Selected Shape and the Interval between the shape
                    interval = interval1;
                    // Subtracts each shape's width, taken as right edge minus left edge, leaving
                    // the total free space between shapes. Example: shapes spanning 0-10, 12-22
                    // and 50-60 give 60 - 30 = 30.
                    for (int i = 0; i < shapeDisList.Count; i++)
                    {
                        shapeDisList[i].CurrentShape.GetRight(ref actualHeight);
                        interval -= actualHeight - shapeDisList[i].Horizontal;
                    }

                    // Free space at or below MinLimitWidth goes to the message box branch,
                    // including negative totals from overlapping shapes.
                    if (interval > MinLimitWidth)
                    {
                        //Adjust the distance between Shape
                        shapeDisleft = interval / (shapeList.Count - 1);
                        float previousRight = MinLimitWidth;
                        for (int i = 1; i < shapeDisList.Count - 1; i++)
                        {
                            IxtadorShape current = shapeDisList[i].CurrentShape;
                            // The previous right edge is the moved left edge the list holds for
                            // that shape plus its width, as moves are only recorded in
                            // shapeDetails here and not yet applied to the shapes.
                            shapeDisList[i - 1].CurrentShape.GetWidth(ref previousRight);
                            previousRight += shapeDisList[i - 1].Horizontal;
                            // Shift that leaves exactly one gap between the previous shape's right
                            // edge and this shape's left edge. Example: with a gap of 30 / 2 = 15,
                            // the middle shape at 12-22 follows a right edge at 10, so it moves by
                            // 15 - (12 - 10) = 13 to 25-35, which leaves 15 before the last shape
                            // at 50.
                            shapeDisRight = shapeDisleft - (shapeDisList[i].Horizontal - previousRight);
                            shapeBestDis = shapeDisList[i];
                            shapeBestDis.Horizontal += shapeDisRight;
                            shapeDisList.RemoveAt(i);
                            shapeDisList.Insert(i, shapeBestDis);
                            shapeDetails.Add(new ShapeArrangeDetails(current, shapeDisRight, 0));
                        }
                    }
                    else
                    {
                        // Right-aligns the message text when the current UI culture reads right to
                        // left; otherwise no options are passed.
                        System.Windows.Forms.MessageBoxOptions dlgInfo = (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? System.Windows.Forms.MessageBoxOptions.RightAlign : 0);
                        // Tells the user the free width is too small; the dialog result is not
                        // acted on and no offsets are recorded.
                        DialogResult dres = MessageBox.Show(StringResource.Strings.MSG_HorWidthIsLowMinus, Ixtador.Framework.Util.IxtadorMessageBox.DefaultSolfwareTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, dlgInfo);
                    }
                }
            }
        }

        /// <summary>
        /// align the shapes vertically from the top edge.
        /// </summary>
        /// <param name="shapeList">the shapes to be aligned.</param>
        /// <param name="shapeDetails">the shapes to be undo.</param>
        private static void DistributeVerticallyFormTop(IList<IxtadorShape> shapeList, IList<ShapeArrangeDetails> shapeDetails)
        {
            // Receives each shape's top edge from GetTop; the Horizontal field of ShapeDistance
            // holds this vertical coordinate.
            float actualHeight = 0;

            ShapeDistance shapeBestDis;
            

            float shapeDis = 0;
            float interval = 0;

            List<ShapeDistance> shapeDisList = new List<ShapeDistance>();

            for (int i = 0; i < shapeList.Count; i++)
            {
                IxtadorShape curShape = shapeList[i];

                ShapeDistance currentDis = new ShapeDistance();

                if (curShape.GetTop(ref actualHeight))
                {
                    currentDis.CurrentShape = curShape;
                    currentDis.Horizontal = actualHeight;

                    shapeDisList.Add(currentDis);
                }
            }
            shapeDisList.Sort();

            if (shapeDisList.Count > 2)
            {
                // Example: top edges 0, 30 and 40 give (40 - 0) / 2 = 20, so the middle shape is
                // shifted by 20 - (30 - 0) = -10.
                interval = (shapeDisList[shapeDisList.Count - 1].Horizontal - shapeDisList[0].Horizontal) / (shapeList.Count - 1);

                for (int i = 1; i < shapeDisList.Count - 1; i++)
                {
                    IxtadorShape currentShape = shapeDisList[i].CurrentShape;

                    shapeDis = interval - (shapeDisList[i].Horizontal - shapeDisList[i - 1].Horizontal);
                    shapeBestDis = shapeDisList[i];
                    shapeBestDis.Horizontal += shapeDis;

                    shapeDisList.RemoveAt(i);
                    shapeDisList.Insert(i, shapeBestDis);

                    // The vertical offset goes in the y slot, with zero horizontal movement.
                    shapeDetails.Add(new ShapeArrangeDetails(currentShape, 0, shapeDis));
                }
            }
        }

        /// <summary>
        /// align the shapes vertically from the bottom edge.
        /// </summary>
        /// <param name="shapeList">the shapes to be aligned.</param>
        /// <param name="shapeDetails">the shapes to be undo.</param>
        private static void DistributeVerticallyFormBottom(IList<IxtadorShape> shapeList, IList<ShapeArrangeDetails> shapeDetails)
        {
            // Uses the same spacing algorithm as the top-edge version, applied to bottom edges
            // from GetBottom.
            float actualHeight = 0;

            ShapeDistance shapeBestDis;
            

            float shapeDis = 0;
            float interval = 0;

            List<ShapeDistance> shapeDisList = new List<ShapeDistance>();

            for (int i = 0; i < shapeList.Count; i++)
            {
                IxtadorShape curShape = shapeList[i];

                ShapeDistance currentDis = new ShapeDistance();

                if (curShape.GetBottom(ref actualHeight))
                {
                    currentDis.CurrentShape = curShape;
                    currentDis.Horizontal = actualHeight;

                    shapeDisList.Add(currentDis);
                }
            }
            shapeDisList.Sort();

            if (shapeDisList.Count > 2)
            {
                // Example: bottom edges 10, 12 and 50 give (50 - 10) / 2 = 20, so the middle shape
                // moves by 20 - (12 - 10) = 18 and its bottom lands on 30.
                interval = (shapeDisList[shapeDisList.Count - 1].Horizontal - shapeDisList[0].Horizontal) / (shapeList.Count - 1);

                for (int i = 1; i < shapeDisList.Count - 1; i++)
                {
                    IxtadorShape currentShape = shapeDisList[i].CurrentShape;

                    shapeDis = interval - (shapeDisList[i].Horizontal - shapeDisList[i - 1].Horizontal);
                    shapeBestDis = shapeDisList[i];
                    shapeBestDis.Horizontal += shapeDis;

                    shapeDisList.RemoveAt(i);
                    shapeDisList.Insert(i, shapeBestDis);

                    shapeDetails.Add(new ShapeArrangeDetails(currentShape, 0, shapeDis));
                }
            }
        }

        /// <summary>
        /// align the shapes from the Center.
        /// </summary>
        /// <param name="shapeList">the shapes to be aligned.</param>
        /// <param name="shapeDetails">the shapes to be undo.</param>
        private static void DistributeVerticallyFormCenter(IList<IxtadorShape> shapeList, IList<ShapeArrangeDetails> shapeDetails)
        {
            // Uses the vertical centre of each bounding rectangle and reuses one rectangle object
            // for every GetBoundRect call.
            IxtadorRectangle r=new IxtadorRectangle();
            ShapeDistance shapeBestDis;
            

            float shapeDis = 0;
            float interval = 0;

            List<ShapeDistance> shapeDisList = new List<ShapeDistance>();

            for (int i = 0; i < shapeList.Count; i++)
            {
                IxtadorShape curShape = shapeList[i];
                ShapeDistance currentDis = new ShapeDistance();

                if (curShape.GetBoundRect(r))
                {
                    currentDis.CurrentShape = curShape;
                    currentDis.Horizontal = r.CenterY();
                    shapeDisList.Add(currentDis);
                }
            }
            shapeDisList.Sort();

            if (shapeDisList.Count > 2)
            {
                // Example: centres 5, 6 and 25 give (25 - 5) / 2 = 10, so the middle shape is
                // shifted by 10 - (6 - 5) = 9 and its centre lands on 15.
                interval = (shapeDisList[shapeDisList.Count - 1].Horizontal - shapeDisList[0].Horizontal) / (shapeList.Count - 1);

                for (int i = 1; i < shapeDisList.Count - 1; i++)
                {
                    IxtadorShape currentShape = shapeDisList[i].CurrentShape;

                    shapeDis = interval - (shapeDisList[i].Horizontal - shapeDisList[i - 1].Horizontal);
                    shapeBestDis = shapeDisList[i];
                    shapeBestDis.Horizontal += shapeDis;

                    shapeDisList.RemoveAt(i);
                    shapeDisList.Insert(i, shapeBestDis);

                    shapeDetails.Add(new ShapeArrangeDetails(currentShape, 0, shapeDis));
                }
            }
        }

        /// <summary>
        /// distribute the shapes vertically with equal gaps between them.
        /// </summary>
        /// <param name="shapeList">the shapes to be distributed.</param>
        /// <param name="shapeDetails">the shapes to be undo.</param>
        private static void DistributeVertically(IList<IxtadorShape> shapeList, IList<ShapeArrangeDetails> shapeDetails)
        {
            // Smallest free vertical space accepted before distribution is refused with a message
            // box.
            const float MinLimitHeight = 0.1f;

            float actualBottom = 0;
            float actualTop = 0;
            ShapeDistance shapeBestDis;
            
            

            float shapeDisTop=0;
            float shapeDisBottom=0;
            float interval = 0;
            List<ShapeDistance> shapeDisList, shapeDisTopList;
            shapeDisList = new List<ShapeDistance>();
            shapeDisTopList = new List<ShapeDistance>();

            for (int i = 0; i < shapeList.Count; i++)
            {
                IxtadorShape curShape = shapeList[i];
                ShapeDistance currentBottomDis = new ShapeDistance();
                ShapeDistance currentTopDis = new ShapeDistance();

                // A shape takes part only when both its bottom and its top can be read;
                // shapeDisList holds bottoms and shapeDisTopList holds tops.
                if (curShape.GetBottom(ref actualBottom))
                {
                    if (curShape.GetTop(ref actualTop))
                    {
                        currentBottomDis.CurrentShape = curShape;
                        currentBottomDis.Horizontal = actualBottom;
                        shapeDisList.Add(currentBottomDis);

                        currentTopDis.CurrentShape = curShape;
                        currentTopDis.Horizontal = actualTop;
                        shapeDisTopList.Add(currentTopDis);
                    }
                }
            }
            // The lists are sorted separately; the code below takes the smallest bottom from one
            // and the largest top from the other, treating top values as greater than bottom
            // values.
            shapeDisList.Sort();
            shapeDisTopList.Sort();
            //here, at least there are 3 shapes be selected!
            if (shapeDisList.Count > 2 && shapeDisTopList.Count > 2)
            {
                // The distance between the lowest shape and the highest shape
                interval = shapeDisTopList[shapeDisTopList.Count - 1].Horizontal - shapeDisList[0].Horizontal;

                //Determine the height of Selected Shape and the Interval between the shape
                for (int i = 0; i < shapeDisList.Count; i++)
                {
                    // Subtracts each shape's height, top minus bottom, leaving the total free
                    // vertical space. Example: shapes from 0 to 10, 12 to 22 and 50 to 60 give 60
                    // - 30 = 30.
                    shapeDisList[i].CurrentShape.GetTop(ref actualTop);
                    interval -= actualTop - shapeDisList[i].Horizontal;
                }

                // Free space at or below MinLimitHeight, including negative totals from
                // overlapping shapes, records nothing and shows a message instead.
                if (interval > MinLimitHeight)
                {
                    //Adjust the distance between Shape
                    shapeDisTop = interval / (shapeList.Count - 1);
                    float previousTop = MinLimitHeight;

                    for (int i = 1; i < shapeDisList.Count - 1; i++)
                    {
                        IxtadorShape currentShape = shapeDisList[i].CurrentShape;

                        // The previous top is the moved bottom the list holds for that shape
                        // plus its height, as moves are only recorded, not yet applied.
                        shapeDisList[i - 1].CurrentShape.GetHeight(ref previousTop);
                        previousTop += shapeDisList[i - 1].Horizontal;
                        // Shift that leaves one gap above the previous shape's top. Continuing the
                        // example, a gap of 15 moves the middle shape by 15 - (12 - 10) = 13, so
                        // it spans 25 to 35.
                        shapeDisBottom = shapeDisTop - (shapeDisList[i].Horizontal - previousTop);
                        shapeBestDis = shapeDisList[i];
                        shapeBestDis.Horizontal += shapeDisBottom;

                        shapeDisList.RemoveAt(i);
                        shapeDisList.Insert(i, shapeBestDis);
                        shapeDetails.Add(new ShapeArrangeDetails(currentShape, 0, shapeDisBottom));
                    }
                }
                else
                {
                    // Right-aligns the message for right-to-left UI cultures.
                    System.Windows.Forms.MessageBoxOptions dlgInfo = (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? System.Windows.Forms.MessageBoxOptions.RightAlign : 0);
                    DialogResult dres = MessageBox.Show(StringResource.Strings.MSG_VerHightIsLowMinus, Ixtador.Framework.Util.IxtadorMessageBox.DefaultSolfwareTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, dlgInfo);
                }
            }
        }

        /// <summary>
        /// Records a horizontal scale factor for each shape after the first, so that its width
        /// would match the first shape's width. Nothing is recorded when the list has fewer than
        /// two shapes or the first shape's width is zero. Nothing is recorded either when the
        /// smallest ratio falls outside the open range from minScaleFact to 10.
        /// </summary>
        private static bool DistributeWidth(IList<IxtadorShape> shapeList, IList<ShapeArrangeDetails> shapeDetails)
        {
            bool resultnow = true;
            float maxUniformWidth = 0.0f;
            IxtadorPoint centerPt2 = new IxtadorPoint();
            if (shapeList.Count > 1)
            {
                IxtadorShape baseShape = shapeList[0];
                float baseShapeWidth = 0.0f;

                bool getwidth = baseShape.GetWidth(ref baseShapeWidth);
                if (baseShapeWidth != 0)
                {
                    // Smallest ratio of the base width to any other shape's width; if every other
                    // width is zero it stays float.MaxValue and fails the upper bound. Example: a
                    // base width of 20 against widths of 40 and 5 gives ratios 0.5 and 4, so the
                    // minimum is 0.5.
                    maxUniformWidth = Math.Abs(GetMinScaleFactorW(baseShapeWidth, shapeList));

                    // Only the smallest ratio is checked, so one shape that needs too large a
                    // shrink blocks the whole operation. A width of 400 against a base of 20 gives
                    // 0.05, and then no shape is resized.
                    if ((maxUniformWidth > minScaleFact) && (maxUniformWidth < 10))
                    {
                        resultnow = true;
                        for (int i = 1; i < shapeList.Count; i++)
                        {
                            IxtadorShape currentShape = shapeList[i];
                            // GetCenter fills centerPt2 with this shape's centre, which is passed
                            // into its details entry along with the factors.
                            bool getuniformsize = currentShape.GetCenter(centerPt2);
                            float currentShapeW = 0.0f;
                            currentShape.GetWidth(ref currentShapeW);
                            if (currentShapeW != 0)
                            {
                                // Example: a base width of 20 and a shape width of 40 give 0.5.
                                // The second factor slot is passed as zero here, and
                                // DistributeHight does the reverse.
                                float scaleFactX = baseShapeWidth / currentShapeW;
                                shapeDetails.Add(new ShapeArrangeDetails(currentShape, scaleFactX, 0.0f, centerPt2));
                            }
                        }
                    }
                }

            }
            return resultnow;
        }

        /// <summary>
        /// Height counterpart of DistributeWidth. Each shape after the first gets a vertical factor
        /// of base height over its own height, provided the smallest such ratio lies strictly
        /// between minScaleFact and 10.
        /// </summary>
        private static bool DistributeHight(IList<IxtadorShape> shapeList, IList<ShapeArrangeDetails> shapeDetails)
        {
            bool resultnow = true;

            float maxUniformHight = 0.0f;
            IxtadorPoint centerPt1 = new IxtadorPoint();

            if (shapeList.Count > 1)
            {
                IxtadorShape baseShape = shapeList[0];
                float baseShapeHeight = 0.0f;

                bool getheight = baseShape.GetHeight(ref baseShapeHeight);
                if (baseShapeHeight != 0)
                {
                    // GetMinScaleFactorH measures heights as top minus bottom, while the base
                    // height comes from GetHeight. Example: a base height of 30 against heights 10
                    // and 60 gives ratios 3 and 0.5, a minimum of 0.5, which passes the range
                    // check.
                    maxUniformHight = Math.Abs(GetMinScaleFactorH(baseShapeHeight, shapeList));

                    if ((maxUniformHight > minScaleFact) && (maxUniformHight < 10))
                    {
                        resultnow = true;

                        for (int i = 1; i < shapeList.Count; i++)
                        {
                            IxtadorShape currentShape = shapeList[i];
                            bool getuniformsize = currentShape.GetCenter(centerPt1);

                            float currentShapeH = 0.0f;
                            currentShape.GetHeight(ref currentShapeH);

                            if (currentShapeH != 0)
                            {
                                // Example: a base height of 30 and a shape height of 60 give a
                                // factor of 0.5 in the y slot, with zero in the x slot.
                                float scaleFactY = baseShapeHeight / currentShapeH;
                                shapeDetails.Add(new ShapeArrangeDetails(currentShape, 0.0f, scaleFactY, centerPt1));
                            }
                        }
                    }
                }

            }
            return resultnow;
        }       

        /// <summary>
        /// Scales each shape after the first so that its width and height would match the first
        /// shape's. isCanceled is set when GetMinScaleFactorWH finds a circle-like shape that could
        /// only match by stretching unevenly. In that case this method shows its own message box,
        /// and the flag lets MakeSameSize skip its own.
        /// </summary>
        static bool DistributeSize(IList<IxtadorShape> shapeList, IList<ShapeArrangeDetails> shapeDetails, out bool isCanceled)
        {
            isCanceled = false;
            bool result = true;
            float maxUniformWidth = 0.0f;
            float Xscalefactor, Yscalefactor;
            IxtadorPoint centerPt2 = new IxtadorPoint();

            if (shapeList.Count > 1)
            {
                IxtadorShape baseShape = shapeList[0];
                float baseShapeHeight = 0.0f;
                float baseShapeWidth = 0.0f;

                baseShape.GetHeight(ref baseShapeHeight);
                bool getwidthh = baseShape.GetWidth(ref baseShapeWidth);
                if (baseShapeWidth != 0)
                {
                    if (baseShapeHeight != 0)
                    {
                        // Fails for circles, symmetric polygons and circular arcs whose width and
                        // height ratios differ; otherwise it yields the smallest ratio over both
                        // axes of all other shapes.
                        if (GetMinScaleFactorWH(baseShapeWidth, baseShapeHeight, shapeList, out maxUniformWidth))
                        {
                            // As in the single-axis helpers, a minimum out of range records
                            // nothing for any shape. Example: a base of 20 by 10 against a shape
                            // of 10 by 200 gives ratios 2 and 0.05, so nothing is resized.
                            if ((maxUniformWidth > minScaleFact) && (maxUniformWidth < 10))
                            {
                                result = true;
                                for (int i = 1; i < shapeList.Count; i++)
                                {
                                    IxtadorShape currentShape = shapeList[i];
                                    bool getuniformsize = currentShape.GetCenter(centerPt2);
                                    float currentShapeH = 0.0f, currentShapeW = 0.0f;
                                    currentShape.GetWidth(ref currentShapeW);
                                    currentShape.GetHeight(ref currentShapeH);

                                    if (currentShapeW != 0)
                                    {
                                        if (currentShapeH != 0)
                                        {
                                            // Yscalefactor holds the width ratio and Xscalefactor
                                            // the height ratio; they go in the same slots that
                                            // DistributeWidth and DistributeHight use for their
                                            // width and height factors.
                                            Yscalefactor = baseShapeWidth / currentShapeW;
                                            Xscalefactor = baseShapeHeight / currentShapeH;

                                            // Circle-like shapes get the width ratio on both axes
                                            // so that they keep their proportions;
                                            // GetMinScaleFactorWH has already required their two
                                            // ratios to match under MathUtil.FloatEq.
                                            if (currentShape.Manipulator.ManipulatorType == IxtadorManipulatorType.Circle ||
                                                currentShape.Manipulator.ManipulatorType == IxtadorManipulatorType.SymmetricPolygon ||
                                                currentShape.Manipulator.ManipulatorType == IxtadorManipulatorType.CircularArc)
                                            {
                                                float UnitScale = Yscalefactor;
                                                shapeDetails.Add(new ShapeArrangeDetails(currentShape, UnitScale, UnitScale, centerPt2));
                                            }
                                            else
                                            {
                                                shapeDetails.Add(new ShapeArrangeDetails(currentShape, Yscalefactor, Xscalefactor, centerPt2));
                                            }

                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Marks the operation as cancelled before showing the message, so that
                            // MakeSameSize does not show one of its own; nothing is recorded for
                            // any shape.
                            isCanceled = true;
                            System.Windows.Forms.MessageBoxOptions dlgInfo = (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? System.Windows.Forms.MessageBoxOptions.RightAlign : 0);
                            DialogResult dres = MessageBox.Show(StringResource.Strings.MSG_CannotUnisizeWH, Ixtador.Framework.Util.IxtadorMessageBox.DefaultSolfwareTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, dlgInfo);

                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Finds the smallest ratio of base width or base height to the matching size of any shape
        /// after the first, and checks that circle-like shapes need the same ratio on both axes.
        /// Returns false at the first circle, symmetric polygon or circular arc whose ratios are
        /// not equal by MathUtil.FloatEq, leaving Minfactor at the minimum found so far. Shapes
        /// with zero width or height are skipped, and if none remain Minfactor stays
        /// float.MaxValue.
        /// </summary>
        static bool GetMinScaleFactorWH(float width, float Height, IList<IxtadorShape> shapeList, out float Minfactor)
        {
            bool resultnow = true;
            Minfactor = float.MaxValue;
            float testStretW, testStretH;
            float shapeWidth, shapeHeight;
            float shapeBottom = 0.0f, shapeTop = 0.0f;
            float shapeLeft = 0.0f, shapeRight = 0.0f;

            for (int i = 1; i < shapeList.Count; i++)
            {
                IxtadorShape currentShape = shapeList[i];
                currentShape.GetRight(ref shapeRight);
                currentShape.GetLeft(ref shapeLeft);
                currentShape.GetTop(ref shapeTop);
                currentShape.GetBottom(ref shapeBottom);

                // Sizes come from edge differences, with height as top minus bottom. Example: a
                // base of 20 by 10 and a shape of 40 by 5 give ratios 0.5 and 2, so Minfactor
                // becomes 0.5.
                shapeWidth = shapeRight - shapeLeft;
                shapeHeight = shapeTop - shapeBottom;

                if (shapeHeight != 0)
                {
                    if (shapeWidth != 0)
                    {
                        testStretW = width / shapeWidth;
                        testStretH = Height / shapeHeight;

                        if (Minfactor > testStretW)
                        {
                            Minfactor = testStretW;
                        }
                        if (Minfactor > testStretH)
                        {
                            Minfactor = testStretH;
                        }

                        // Other shape types count toward the minimum but skip the equal-ratio
                        // check.
                        if (currentShape.Manipulator.ManipulatorType != IxtadorManipulatorType.Circle &&
                            currentShape.Manipulator.ManipulatorType != IxtadorManipulatorType.SymmetricPolygon &&
                            currentShape.Manipulator.ManipulatorType != IxtadorManipulatorType.CircularArc
                            )
                        {
                            continue;
                        }

                        // Third argument to MathUtil.FloatEq, ten times the width ratio.
                        float ss2 = testStretW * 10;

                        if (!MathUtil.FloatEq(testStretW, testStretH, ss2))
                        {
                            // Stops at the first mismatch, so later shapes are not examined.
                            resultnow = false;
                            break;
                        }
                    }
                }

            }
            return resultnow;
        }

        /// <summary>
        /// Returns the smallest ratio of width to any later shape's width, measured as right minus
        /// left. shapeList[0] is skipped as the base, and zero widths are ignored, so
        /// float.MaxValue comes back when none remain.
        /// </summary>
        static float GetMinScaleFactorW(float width, IList<IxtadorShape> shapeList)
        {
            float Minfactor = float.MaxValue;
            float test, testWidth;
            float actualLeft = 0.0f, actualRight = 0.0f;

            for (int i = 1; i < shapeList.Count; i++)
            {
                IxtadorShape currentShape = shapeList[i];
                currentShape.GetRight(ref actualRight);
                currentShape.GetLeft(ref actualLeft);

                testWidth = actualRight - actualLeft;
                if (testWidth != 0)
                {
                    test = width / testWidth;

                    if (Minfactor > test)
                    {
                        Minfactor = test;
                    }
                }
            }
            return Minfactor;
        }

        /// <summary>
        /// Returns the smallest ratio of height to any later shape's height, skipping shapeList[0]
        /// and shapes of zero height, or float.MaxValue when none remain.
        /// </summary>
        static float GetMinScaleFactorH(float height, IList<IxtadorShape> shapeList)
        {
            float Minfactor = float.MaxValue;
            float test, testHeight;
            float actualBottom = 0.0f, actualTop = 0.0f;

            for (int i = 1; i < shapeList.Count; i++)
            {
                IxtadorShape currentShape = shapeList[i];
                currentShape.GetTop(ref actualTop);
                currentShape.GetBottom(ref actualBottom);

                // Height is top minus bottom, so a shape whose top value is below its bottom gives
                // a negative ratio; the caller applies Math.Abs to the minimum.
                testHeight = actualTop - actualBottom;
                if (testHeight != 0)
                {
                    test = height / testHeight;

                    if (Minfactor > test)
                    {
                        Minfactor = test;
                    }
                }
            }
            return Minfactor;
        }



        /// <summary>
        /// Records one offset for each shape that has a bounding rectangle, so that its edge or
        /// centre lines up with a reference rectangle for the chosen style. The reference is the
        /// bounding rectangle of the first shape in the list that yields one, not a union of all
        /// shapes, so that shape itself receives a zero offset. Unknown styles record nothing.
        /// </summary>
        public static void Align(IList<IxtadorShape> shapeList, AlignStyle alignStyle, IList<ShapeArrangeDetails> shapeDetails)
        {
            IxtadorRectangle allShapesRect = new IxtadorRectangle();
            IxtadorRectangle shapeRect = new IxtadorRectangle();
            bool hasSelectedShape = false;

            for (int i = 0; i < shapeList.Count; i++)
            {
                // Stops at the first shape whose GetBoundRect succeeds; if none does, there is
                // nothing to align against and the method returns.
                if (shapeList[i].GetBoundRect(allShapesRect))
                {
                    hasSelectedShape = true;
                    break;
                }
            }
            if (!hasSelectedShape)
                return;



            for (int i = 0; i < shapeList.Count; i++)
            {
                IxtadorShape currentShape = shapeList[i];
                // Shapes without a bounding rectangle get no entry in shapeDetails.
                if (!currentShape.GetBoundRect(shapeRect))
                    continue;

                float deltaX = 0, deltaY = 0;

                switch (alignStyle)
                {
                    case AlignStyle.LeftEdge:
                        deltaX = allShapesRect.Left - shapeRect.Left;
                        break;
                    case AlignStyle.CentersHorizontal:
                        // Lines up vertical midpoints, so only deltaY changes. Example: a
                        // reference top of 40 and bottom of 20 against a shape with top 100 and
                        // bottom 80 gives (40 + 20 - 100 - 80) / 2 = -60, bringing the midpoint
                        // from 90 to 30.
                        deltaY = (allShapesRect.Top + allShapesRect.Bottom - shapeRect.Top - shapeRect.Bottom) / 2;
                        break;
                    case AlignStyle.RightEdge:
                        deltaX = allShapesRect.Right - shapeRect.Right;
                        break;
                    case AlignStyle.TopEdge:
                        deltaY = allShapesRect.Top - shapeRect.Top;
                        break;
                    case AlignStyle.CentersVertical:
                        // Lines up horizontal midpoints through deltaX. Example: a reference left
                        // of 10 and right of 30 against a shape from 40 to 50 gives (10 + 30 - 40
                        // - 50) / 2 = -25, moving its centre from 45 to 20.
                        deltaX = (allShapesRect.Left + allShapesRect.Right - shapeRect.Left - shapeRect.Right) / 2;
                        break;
                    case AlignStyle.BottomEdge:
                        deltaY = allShapesRect.Bottom - shapeRect.Bottom;
                        break;
                    case AlignStyle.CentersHorizontalAndVertical:
                        deltaX = (allShapesRect.Left + allShapesRect.Right - shapeRect.Left - shapeRect.Right) / 2;
                        deltaY = (allShapesRect.Top + allShapesRect.Bottom - shapeRect.Top - shapeRect.Bottom) / 2;
                        break;
                    default:
                        // An unknown style skips the add, so no entry is recorded for that shape.
                        continue;
                }
                shapeDetails.Add(new ShapeArrangeDetails(currentShape, deltaX, deltaY));
            }
        }

        /// <summary>
        /// Dispatches to the helper for the chosen style; each helper appends offsets to
        /// shapeDetails and needs more than two measurable shapes to record anything. Styles not
        /// listed do nothing.
        /// </summary>
        public static void Distribute(IList<IxtadorShape> shapeList, DistributeStyle distributeStyle, IList<ShapeArrangeDetails> shapeDetails)
        {

            switch (distributeStyle)
            {
                case DistributeStyle.RightEdgesHorizontally:
                    DistributeHorizontallyFromRightEdge(shapeList, shapeDetails);
                    break;
                case DistributeStyle.LeftEdgesHorizontally:
                    DistributeHorizontallyFromLeftEdge(shapeList, shapeDetails);
                    break;
                case DistributeStyle.CenterHorizontally:
                    DistributeHorizontallyFormCenter(shapeList, shapeDetails);
                    break;
                case DistributeStyle.Horizontally:
                    DistributeHorizontally(shapeList, shapeDetails);
                    break;
                case DistributeStyle.TopEdgesVertically:
                    DistributeVerticallyFormTop(shapeList, shapeDetails);
                    break;
                case DistributeStyle.BottomEdgesVertically:
                    DistributeVerticallyFormBottom(shapeList, shapeDetails);
                    break;
                case DistributeStyle.CenterVertically:
                    DistributeVerticallyFormCenter(shapeList, shapeDetails);
                    break;
                case DistributeStyle.Vertically:
                    DistributeVertically(shapeList, shapeDetails);
                    break;

            }


        }

        /// <summary>
        /// Dispatches to the size helper for the chosen style and shows a message box when the
        /// helper returns false, unless DistributeSize has already reported a cancellation itself.
        /// </summary>
        public static void MakeSameSize(IList<IxtadorShape> shapeList, MakeSameSizeStyle sizeStyle, IList<ShapeArrangeDetails> shapeDetails)
        {
            bool isCanceled = false;
            string errorMessage = string.Empty;
            switch (sizeStyle)
            {
                case MakeSameSizeStyle.SameHeight:
                    if (!DistributeHight(shapeList, shapeDetails))
                    {
                        errorMessage = Ixtador.Framework.StringResource.Strings.MSG_CannotUnisizeH;
                    }
                    break;
                case MakeSameSizeStyle.SameWidth:
                    if (!DistributeWidth(shapeList, shapeDetails))
                    {
                        errorMessage = Ixtador.Framework.StringResource.Strings.MSG_CannotUnisizeW;
                    }
                    break;
                case MakeSameSizeStyle.SameSize:
                    if (!DistributeSize(shapeList, shapeDetails, out isCanceled))
                    {
                        errorMessage = Ixtador.Framework.StringResource.Strings.MSG_CannotUnisizeWH;
                    }
                    break;
                default:
                    break;
            }

            
            // isCanceled can only be set by DistributeSize, which shows MSG_CannotUnisizeWH on its
            // own, so checking it keeps that message from being shown again here.
            if (!String.IsNullOrEmpty(errorMessage) && !isCanceled)
            {
                System.Windows.Forms.MessageBoxOptions dlgInfo = (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? System.Windows.Forms.MessageBoxOptions.RightAlign : 0);
                DialogResult dres = MessageBox.Show(errorMessage, Ixtador.Framework.Util.IxtadorMessageBox.DefaultSolfwareTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, dlgInfo);
            }
        }
        /// <summary>
        /// Exclusive lower bound on the smallest scale ratio that the make-same-size helpers
        /// accept; the upper bound of 10 is written inline in each of them.
        /// </summary>
        private static float minScaleFact = 0.1f;

    }
}
