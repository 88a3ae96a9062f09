/*
 * Converts CBN drawing data between relative offsets and absolute coordinates, turns absolute CBN
 * into transformed line-segment points, and measures its bounding box. Each array is a run of
 * records. Each record starts with a CbnCommand code. Move, PenDown and ArcUp carry one X,Y pair.
 * ArcDown carries two pairs and, with its extra index step, spans six slots. ConvertToAbsoluteCbn
 * builds absolute data by adding each offset to a running position. ConvertToCbn goes back by
 * subtracting the previous absolute point. ConvertAbsoluteCbnToPoints and Boundary both read
 * absolute data and rebuild arcs through IxtadorEllipticalArc. The float and int overloads follow
 * the same steps.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;

namespace Ixtador.Framework.Util
{
    /// <summary>
    /// 携帯絶対座標をもったCBNを扱うユーティリティメソッドを集めたクラスです。
    /// </summary>
    public sealed class AbsoluteCbnUtil
    {
        /// <summary>
        /// The class has only static members, and this private constructor stops it from being
        /// created from outside.
        /// </summary>
        private AbsoluteCbnUtil() { }

        ///<overloads>
        ///<summary>絶対座標CBNデータに変換するメソッドのオーバーロードです。</summary>
        ///</overloads>
        #region float

        ///<remarks>始点座標を指定して変換します。</remarks>
        ///<include file='DocComments.xml' path='docs/members[@name="AbsoluteCbnUtil"]/ConvertToAbsoluteCbn/*'/>
        public static float[] ConvertToAbsoluteCbn(float[] cbnData, float startX, float startY)
        {
            // Relative CBN is walked three slots at a time, matching the three values that Move,
            // PenDown and ArcUp read.
            List<float> absoluteCbnData = new List<float>();
            // The running absolute position starts at the given start point. Every record's offset
            // is added to it, so each output coordinate is the sum of all offsets so far.
            float currentX = startX;
            float currentY = startY;
            // This is true only right after a PenDown. Move, ArcUp and ArcDown clear it, so the
            // next PenDown may insert a Move first.
            bool penDown = false;

            for (int i = 0; i < cbnData.Length; i += 3)
            {
                // The command code is stored as a float like the coordinates, so it is cast back
                // to int to match the CbnCommand cases. Codes that match no case are skipped three
                // slots at a time.
                int cbnCommand = (int)cbnData[i];

                switch (cbnCommand)
                {
                    case (int)CbnCommand.Move:
                        // With start (10,20), the records Move 5,0 and then Move 0,3 give the
                        // absolute records Move 15,20 and Move 15,23.
                        currentX += cbnData[i + 1];
                        currentY += cbnData[i + 2];
                        absoluteCbnData.Add((int)CbnCommand.Move);
                        absoluteCbnData.Add(currentX);
                        absoluteCbnData.Add(currentY);
                        penDown = false;
                        break;

                    case (int)CbnCommand.PenDown:
                        // 一つ前の位置がなければ、始点をセットする
                        if (!penDown)
                        {
                            // A Move is inserted only when the start point passed in is non-zero.
                            // With start (10,20), a first record PenDown 5,0 becomes Move 10,20
                            // and then PenDown 15,20. With start (0,0), no Move is added. This
                            // also happens after a Move, which writes a second Move at the same
                            // point.
                            if (startX != 0 || startY != 0)
                            {
                                absoluteCbnData.Add((int)CbnCommand.Move);
                                absoluteCbnData.Add(currentX);
                                absoluteCbnData.Add(currentY);
                            }
                        }

                        currentX += cbnData[i + 1];
                        currentY += cbnData[i + 2];
                        absoluteCbnData.Add((int)CbnCommand.PenDown);
                        absoluteCbnData.Add(currentX);
                        absoluteCbnData.Add(currentY);
                        penDown = true;
                        break;

                    // ArcUp takes its offset from slots i+1 and i+2. It writes no
                    // leading Move here, unlike the int overload.
                    case (int)CbnCommand.ArcUp:
                        currentX += cbnData[i + 1];
                        currentY += cbnData[i + 2];

                        absoluteCbnData.Add((int)CbnCommand.ArcUp);
                        absoluteCbnData.Add(currentX);
                        absoluteCbnData.Add(currentY);
                        penDown = false;
                        break;

                    case (int)CbnCommand.ArcDown:
                        {
                            // Both arc offsets are measured from the position before the arc, not
                            // chained. From (10,10), a middle offset (5,5) and an end offset
                            // (10,0) give middle (15,15) and end (20,10). The output writes the
                            // end point before the middle point.
                            float middleX = currentX + cbnData[i + 1];
                            float middleY = currentY + cbnData[i + 2];
                            currentX += cbnData[i + 3];
                            currentY += cbnData[i + 4];

                            absoluteCbnData.Add((int)CbnCommand.ArcDown);
                            absoluteCbnData.Add(currentX);
                            absoluteCbnData.Add(currentY);
                            absoluteCbnData.Add(middleX);
                            absoluteCbnData.Add(middleY);
                            // Together with the loop's own step, this moves six slots past the
                            // ArcDown command before the next record is read.
                            i += 3;		// 配列を３つ進める
                            penDown = false;
                            break;
                        }
                }
            }

            // The result can be longer than the input because of inserted Moves. For ArcDown it
            // writes five values in place of the six slots it read.
            return absoluteCbnData.ToArray();
        }

        /// <summary>
        /// 絶対座標をもったCBNを通常のCBNに変換するメソッドです。
        /// </summary>
        /// <param name="absoluteCbnData">絶対座標をもったCBNデータを表す配列</param>
        ///<remarks>
        ///変換後はCbnCommandでプロセス分けする必要はありません。Move命令→回転命令の順で配列を処理してください。
        /// また、元のCBNで最初に現れるコマンド命令にMoveも回転命令も設定されていない場合、コマンド命令への数値は無視してください。
        ///<br />
        ///変換アルゴリズムは一意に定まるのに対し、逆変換アルゴリズムは複数あり得ます。
        /// ConvertToCbnで変換したデータを再度このメソッドで変換すると元データを完全に再現できない可能性がありますのでご注意ください。
        /// 再現には、元データの作成時と同じ開始点座標データが必要です。
        ///</remarks>
        public static float[] ConvertToCbn(float[] absoluteCbnData)
        {
            // The output has exactly the input's length and slot layout, and any slot no case
            // writes stays 0. Moves that ConvertToAbsoluteCbn inserted stay here as extra relative
            // Move records.
            float[] cbnData = new float[absoluteCbnData.Length];

            // The first offset is measured from the default start point, so the data is only
            // restored when it was built from that same start point.
            float prevX = IxtadorDefine.DefaultCbnStartPointX;
            float prevY = IxtadorDefine.DefaultCbnStartPointY;

            // This walks the same record layout as ConvertToAbsoluteCbn, three slots per step plus
            // three more for ArcDown.
            for (int i = 0; i < cbnData.Length; i += 3)
            {
                int cbnCommand = (int)absoluteCbnData[i];

                switch (cbnCommand)
                {
                    case (int)CbnCommand.Move:
                        cbnData[i] = (int)CbnCommand.Move;
                        // Each offset is the difference from the previous absolute point. After a
                        // point at (15,20), a Move to (15,23) becomes Move 0,3.
                        cbnData[i + 1] = absoluteCbnData[i + 1] - prevX;
                        cbnData[i + 2] = absoluteCbnData[i + 2] - prevY;
                        prevX = absoluteCbnData[i + 1];
                        prevY = absoluteCbnData[i + 2];
                        break;

                    case (int)CbnCommand.PenDown:
                        cbnData[i] = (int)CbnCommand.PenDown;
                        cbnData[i + 1] = absoluteCbnData[i + 1] - prevX;
                        cbnData[i + 2] = absoluteCbnData[i + 2] - prevY;
                        prevX = absoluteCbnData[i + 1];
                        prevY = absoluteCbnData[i + 2];
                        break;

                    case (int)CbnCommand.ArcUp:
                        cbnData[i] = (int)CbnCommand.ArcUp;
                        cbnData[i + 1] = absoluteCbnData[i + 1] - prevX;
                        cbnData[i + 2] = absoluteCbnData[i + 2] - prevY;
                        prevX = absoluteCbnData[i + 1];
                        prevY = absoluteCbnData[i + 2];
                        break;

                    case (int)CbnCommand.ArcDown:
                        cbnData[i] = (int)CbnCommand.ArcDown;

                        // The absolute record stores the end point and then the middle point,
                        // while relative CBN stores the middle offset and then the end offset. So
                        // the slots are swapped back here, with both offsets taken from the point
                        // before the arc.
                        cbnData[i + 1] = absoluteCbnData[i + 3] - prevX;
                        cbnData[i + 2] = absoluteCbnData[i + 4] - prevY;
                        cbnData[i + 3] = absoluteCbnData[i + 1] - prevX;
                        cbnData[i + 4] = absoluteCbnData[i + 2] - prevY;
                        // The next offset is measured from the arc's end point, which is slots i+1
                        // and i+2 of the absolute record.
                        prevX = absoluteCbnData[i + 1];
                        prevY = absoluteCbnData[i + 2];
                        i += 3;		// 配列を３つ進める
                        break;
                }
            }

            return cbnData;
        }

        #endregion

        #region int

        ///<overloads>
        ///<summary>絶対座標CBNデータに変換するメソッドのオーバーロードです。</summary>
        ///</overloads>
        ///<remarks>
        /// 始点座標(0,0)として変換します。
        /// </remarks>
        ///<include file='DocComments.xml' path='docs/members[@name="AbsoluteCbnUtil"]/ConvertToAbsoluteCbn/*'/>
        public static int[] ConvertToAbsoluteCbn(int[] cbnData)
        {
            // Because the start point is (0,0), the start-point checks in the three-argument
            // overload never insert a leading Move.
            return ConvertToAbsoluteCbn(cbnData, 0, 0);
        }

        ///<remarks>始点座標を指定して変換します。</remarks>
        ///<include file='DocComments.xml' path='docs/members[@name="AbsoluteCbnUtil"]/ConvertToAbsoluteCbn/*'/>
        public static int[] ConvertToAbsoluteCbn(int[] cbnData, int startX, int startY)
        {
            // Same walk as the float overload, but ArcUp and ArcDown also insert a leading Move
            // when the pen is not down and the start point is non-zero.
            List<int> absoluteCbnData = new List<int>();
            int currentX = startX;
            int currentY = startY;
            bool penDown = false;

            for (int i = 0; i < cbnData.Length; i += 3)
            {
                int cbnCommand = cbnData[i];

                switch (cbnCommand)
                {
                    case (int)CbnCommand.Move:
                        currentX += cbnData[i + 1];
                        currentY += cbnData[i + 2];
                        absoluteCbnData.Add((int)CbnCommand.Move);
                        absoluteCbnData.Add((int)currentX);
                        absoluteCbnData.Add((int)currentY);
                        penDown = false;
                        break;

                    case (int)CbnCommand.PenDown:
                        // 一つ前の位置がなければ、始点をセットする
                        if (!penDown)
                        {
                            // With start (3,4), the records Move 1,1 and then PenDown 2,0 give
                            // Move 4,5, Move 4,5 and PenDown 6,5, because the Move cleared
                            // penDown.
                            if (startX != 0 || startY != 0)
                            {
                                absoluteCbnData.Add((int)CbnCommand.Move);
                                absoluteCbnData.Add(currentX);
                                absoluteCbnData.Add(currentY);
                            }
                        }
                        currentX += cbnData[i + 1];
                        currentY += cbnData[i + 2];
                        absoluteCbnData.Add((int)CbnCommand.PenDown);
                        absoluteCbnData.Add((int)currentX);
                        absoluteCbnData.Add((int)currentY);
                        penDown = true;
                        break;

                    case (int)CbnCommand.ArcUp:
                        // 一つ前の位置がなければ、始点をセットする
                        if (!penDown)
                        {
                            if (startX != 0 || startY != 0)
                            {
                                absoluteCbnData.Add((int)CbnCommand.Move);
                                absoluteCbnData.Add(currentX);
                                absoluteCbnData.Add(currentY);
                            }
                        }
                        // This ArcUp offset is added after the optional leading Move, so that Move
                        // carries the position before the ArcUp.
                        currentX += cbnData[i + 1];
                        currentY += cbnData[i + 2];

                        absoluteCbnData.Add((int)CbnCommand.ArcUp);
                        absoluteCbnData.Add((int)currentX);
                        absoluteCbnData.Add((int)currentY);
                        penDown = false;
                        break;

                    case (int)CbnCommand.ArcDown:
                        {
                            // 一つ前の位置がなければ、始点をセットする
                            if (!penDown)
                            {
                                if (startX != 0 || startY != 0)
                                {
                                    absoluteCbnData.Add((int)CbnCommand.Move);
                                    absoluteCbnData.Add(currentX);
                                    absoluteCbnData.Add(currentY);
                                }
                            }
                            // As in the float overload, the middle and end points are both offsets
                            // from the position before the arc, and the end point is written first
                            // in the output.
                            int middleX = (int)(currentX + cbnData[i + 1]);
                            int middleY = (int)(currentY + cbnData[i + 2]);
                            currentX += cbnData[i + 3];
                            currentY += cbnData[i + 4];

                            absoluteCbnData.Add((int)CbnCommand.ArcDown);
                            absoluteCbnData.Add((int)currentX);
                            absoluteCbnData.Add((int)currentY);
                            absoluteCbnData.Add(middleX);
                            absoluteCbnData.Add(middleY);
                            // Together with the loop step, six input slots are used, while five
                            // values are appended to the output.
                            i += 3;		// 配列を３つ進める
                            penDown = false;
                            break;
                        }
                }
            }
            return absoluteCbnData.ToArray();
        }

        ///<summary>絶対座標をもったCBNを通常のCBNに変換するメソッドです。</summary>
        ///<param name="absoluteCbnData">絶対座標をもったCBNデータを表す配列</param>
        ///<remarks>
        /// <para>変換後はCbnCommandでプロセス分けする必要はありません。Move命令→回転命令の順で配列を処理してください。
        /// また、元のCBNで最初に現れるコマンド命令にMoveも回転命令も設定されていない場合、コマンド命令への数値は無視してください。</para>
        /// 変換アルゴリズムは一意に定まるのに対し、逆変換アルゴリズムは複数あり得ます。
        /// ConvertToCbnで変換したデータを再度このメソッドで変換すると元データを完全に再現できない可能性がありますのでご注意ください。
        /// 再現には、元データの作成時と同じ開始点座標データが必要です。
        ///</remarks>
        public static int[] ConvertToCbn(int[] absoluteCbnData)
        {
            // Same algorithm as the float ConvertToCbn: the output is the same length, and the
            // offsets are measured from the previous absolute point, starting at the default start
            // point.
            int[] cbnData = new int[absoluteCbnData.Length];

            int prevX = IxtadorDefine.DefaultCbnStartPointX;
            int prevY = IxtadorDefine.DefaultCbnStartPointY;

            for (int i = 0; i < cbnData.Length; i += 3)
            {
                int cbnCommand = absoluteCbnData[i];

                switch (cbnCommand)
                {
                    case (int)CbnCommand.Move:
                        cbnData[i] = (int)CbnCommand.Move;
                        cbnData[i + 1] = absoluteCbnData[i + 1] - prevX;
                        cbnData[i + 2] = absoluteCbnData[i + 2] - prevY;
                        prevX = absoluteCbnData[i + 1];
                        prevY = absoluteCbnData[i + 2];
                        break;

                    case (int)CbnCommand.PenDown:
                        cbnData[i] = (int)CbnCommand.PenDown;
                        cbnData[i + 1] = absoluteCbnData[i + 1] - prevX;
                        cbnData[i + 2] = absoluteCbnData[i + 2] - prevY;
                        prevX = absoluteCbnData[i + 1];
                        prevY = absoluteCbnData[i + 2];
                        break;

                    case (int)CbnCommand.ArcUp:
                        cbnData[i] = (int)CbnCommand.ArcUp;
                        cbnData[i + 1] = (int)(absoluteCbnData[i + 1] - prevX);
                        cbnData[i + 2] = (int)(absoluteCbnData[i + 2] - prevY);
                        prevX = absoluteCbnData[i + 1];
                        prevY = absoluteCbnData[i + 2];
                        break;

                    case (int)CbnCommand.ArcDown:
                        cbnData[i] = (int)CbnCommand.ArcDown;

                        // The end and middle points are swapped back into relative order, with
                        // middle first, as in the float overload.
                        cbnData[i + 1] = (int)(absoluteCbnData[i + 3] - prevX);
                        cbnData[i + 2] = (int)(absoluteCbnData[i + 4] - prevY);
                        cbnData[i + 3] = (int)(absoluteCbnData[i + 1] - prevX);
                        cbnData[i + 4] = (int)(absoluteCbnData[i + 2] - prevY);
                        prevX = absoluteCbnData[i + 1];
                        prevY = absoluteCbnData[i + 2];
                        i += 3;     // 配列を３つ進める
                        break;
                }
            }
            return cbnData;
        }

        #endregion	// int

        ///<summary>絶対座標CBNデータに変換して返すメソッドです。</summary>
        ///<param name="matrix">System.Drawing.Drawing2D.Matrix絶対座標CBNデータを各点に適用する行列</param>
        ///<param name="absoluteCbnData">Cbn命令コードと点データが格納されたint配列</param>
        ///<param name="dots">バーの外側を構成する点の座標を格納したSystem.Drawing.PointFのオブジェクトの配列</param>
        ///<returns>Cbnデータを格納したSystem.Drawing.PointF配列</returns>
        /// <remarks><paramref name="dots"/> に対しては曲線近似が省略され、外周点のみ返されるのでご注意ください。</remarks>
        public static PointF[] ConvertAbsoluteCbnToPoints(float[] absoluteCbnData, Matrix matrix, out PointF[] dots)
        {
            // The first Move's segment begins at the default start point, because no earlier point
            // exists.
            float currentX = IxtadorDefine.DefaultCbnStartPointX;
            float currentY = IxtadorDefine.DefaultCbnStartPointY;
            // Matrix.Elements is laid out as [m11, m12, m21, m22, dx, dy]. Each point maps to x' =
            // x*m00 + y*m10 + dx and y' = x*m01 + y*m11 + dy. A plain translation by (10,5) maps
            // (2,3) to (12,8).
            float m00 = matrix.Elements[0], m01 = matrix.Elements[1];
            float m10 = matrix.Elements[2], m11 = matrix.Elements[3];
            float dx = matrix.Elements[4], dy = matrix.Elements[5];
            List<PointF> cbnAry = new List<PointF>();
            // cbnAry gets points in pairs, each pair being one segment. dotList gets single ArcUp
            // points, which are not joined into segments.
            List<PointF> dotList = new List<PointF>();

            for (int i = 0; i < absoluteCbnData.Length; i += 3)
            {
                if (absoluteCbnData[i] == (int)CbnCommand.Move)
                {
                    // A Move adds a segment from the old position to the new one, both
                    // transformed, so Moves are what appear as lines in cbnAry.
                    float x = (currentX * m00) + (currentY * m10) + dx;
                    float y = (currentX * m01) + (currentY * m11) + dy;
                    cbnAry.Add(new PointF(x, y));

                    currentX = absoluteCbnData[i + 1];
                    currentY = absoluteCbnData[i + 2];
                    x = (currentX * m00) + (currentY * m10) + dx;
                    y = (currentX * m01) + (currentY * m11) + dy;
                    cbnAry.Add(new PointF(x, y));
                }
                else if (absoluteCbnData[i] == (int)CbnCommand.PenDown)
                {
                    // PenDown only updates the position and adds no point, so the next Move or
                    // ArcDown starts from here.
                    currentX = absoluteCbnData[i + 1];
                    currentY = absoluteCbnData[i + 2];
                }
                else if (absoluteCbnData[i] == (int)CbnCommand.ArcUp)
                {
                    currentX = absoluteCbnData[i + 1];
                    currentY = absoluteCbnData[i + 2];
                    float x = (currentX * m00) + (currentY * m10) + dx;
                    float y = (currentX * m01) + (currentY * m11) + dy;
                    // Each ArcUp end point is transformed and added to dots. No curve is built for
                    // it.
                    dotList.Add(new PointF(x, y));
                }
                else if (absoluteCbnData[i] == (int)CbnCommand.ArcDown)
                {
                    // GetArc receives the end and middle points as offsets from the current point.
                    // The end point in slots i+1 and i+2 becomes the new position.
                    IxtadorEllipticalArc arc = IxtadorEllipticalArc.GetArc(currentX, currentY,
                        absoluteCbnData[i + 1] - currentX, absoluteCbnData[i + 2] - currentY,
                        absoluteCbnData[i + 3] - currentX, absoluteCbnData[i + 4] - currentY);

                    // The position moves to the arc's end even when GetArc returns null, so later
                    // records still start from the correct point.
                    currentX = absoluteCbnData[i + 1];
                    currentY = absoluteCbnData[i + 2];

                    // When no arc can be built, this record adds no segments.
                    if (arc != null)
                    {
                        float circleDegree = arc.GetNearestCircleDegree(45);
                        ShapeExplodeResult result = arc.Explode(ExplodeOption.Radius, false, circleDegree);

                        List<IxtadorPoint> points = new List<IxtadorPoint>();
                        // Points from every polyline piece are joined into one list, and any other
                        // shape type in the explode result is ignored. Where there are several
                        // polylines, the last point of one and the first of the next also form a
                        // segment.
                        for (int j = 0; j < result.Shapes.Length; j++)
                        {
                            if (result.Shapes[j].ShapeType == ShapeType.Polyline)
                            {
                                IxtadorPolyline part = result.Shapes[j] as IxtadorPolyline;
                                points.AddRange(part.Points);
                            }
                        }

                        // Consecutive points are paired (j-1, j), so every pair of flattened
                        // points becomes a segment. This matches the pairwise segment
                        // layout of cbnAry.
                        for (int j = 1; j < points.Count; j++)
                        {
                            float x = (points[j - 1].CurrentX * m00) + (points[j - 1].CurrentY * m10) + dx;
                            float y = (points[j - 1].CurrentX * m01) + (points[j - 1].CurrentY * m11) + dy;
                            cbnAry.Add(new PointF(x, y));

                            x = (points[j].CurrentX * m00) + (points[j].CurrentY * m10) + dx;
                            y = (points[j].CurrentX * m01) + (points[j].CurrentY * m11) + dy;
                            cbnAry.Add(new PointF(x, y));
                        }
                    }

                    // Skips the arc's extra slots so the loop steps six slots past the ArcDown
                    // command.
                    i += 3;		// 配列を３つ進める
                }
            }

            dots = dotList.ToArray();
            return cbnAry.ToArray();
        }

        ///<summary>絶対座標CBNデータに変換して返すメソッドです。</summary>
        ///<param name="matrix">絶対座標CBNデータを変換するSystem.Drawing.Drawing2D.Matrix</param>
        ///<param name="absoluteCbnData">Cbn命令コードと点データが格納されたint配列</param>
        ///<param name="dots">バーの外側を構成する点の座標を格納したSystem.Drawing.PointFのオブジェクトの配列</param>
        ///<returns>Cbnデータを格納したSystem.Drawing.PointF配列</returns>
        /// <remarks><paramref name="dots"/> に対しては曲線近似が省略され、外周点のみ返されるのでご注意ください。</remarks>
        public static PointF[] ConvertAbsoluteCbnToPoints(int[] absoluteCbnData, Matrix matrix, out PointF[] dots)
        {
            // Same algorithm as the float overload. The int coordinates are widened to float
            // before the transform.
            float currentX = IxtadorDefine.DefaultCbnStartPointX;
            float currentY = IxtadorDefine.DefaultCbnStartPointY;

            // The matrix layout and the point formula are the same as in the float overload: x' =
            // x*m00 + y*m10 + dx and y' = x*m01 + y*m11 + dy.
            float m00 = matrix.Elements[0], m01 = matrix.Elements[1];
            float m10 = matrix.Elements[2], m11 = matrix.Elements[3];
            float dx = matrix.Elements[4], dy = matrix.Elements[5];

            List<PointF> cbnAry = new List<PointF>();
            List<PointF> dotList = new List<PointF>();

            for (int i = 0; i < absoluteCbnData.Length; i += 3)
            {
                // A Move emits a transformed segment from the previous position to the new point.
                // PenDown emits nothing.
                if (absoluteCbnData[i] == (int)CbnCommand.Move)
                {
                    float x = (currentX * m00) + (currentY * m10) + dx;
                    float y = (currentX * m01) + (currentY * m11) + dy;
                    cbnAry.Add(new PointF(x, y));

                    currentX = absoluteCbnData[i + 1];
                    currentY = absoluteCbnData[i + 2];
                    x = (currentX * m00) + (currentY * m10) + dx;
                    y = (currentX * m01) + (currentY * m11) + dy;
                    cbnAry.Add(new PointF(x, y));
                }
                else if (absoluteCbnData[i] == (int)CbnCommand.PenDown)
                {
                    currentX = absoluteCbnData[i + 1];
                    currentY = absoluteCbnData[i + 2];
                }
                else if (absoluteCbnData[i] == (int)CbnCommand.ArcUp)
                {
                    currentX = absoluteCbnData[i + 1];
                    currentY = absoluteCbnData[i + 2];

                    float x = (currentX * m00) + (currentY * m10) + dx;
                    float y = (currentX * m01) + (currentY * m11) + dy;
                    dotList.Add(new PointF(x, y));
                }
                else if (absoluteCbnData[i] == (int)CbnCommand.ArcDown)
                {
                    // The end point and the middle point are given to GetArc as offsets from the
                    // current position, as in the float overload.
                    IxtadorEllipticalArc arc = IxtadorEllipticalArc.GetArc(currentX, currentY,
                        absoluteCbnData[i + 1] - currentX, absoluteCbnData[i + 2] - currentY,
                        absoluteCbnData[i + 3] - currentX, absoluteCbnData[i + 4] - currentY);
                    currentX = absoluteCbnData[i + 1];
                    currentY = absoluteCbnData[i + 2];

                    // When GetArc returns null, no segments are added, but the position has
                    // already moved to the arc's end.
                    if (arc != null)
                    {
                        float circleDegree = arc.GetNearestCircleDegree(45);
                        ShapeExplodeResult result = arc.Explode(ExplodeOption.Radius, false, circleDegree);

                        List<IxtadorPoint> points = new List<IxtadorPoint>();
                        for (int j = 0; j < result.Shapes.Length; j++)
                        {
                            if (result.Shapes[j].ShapeType == ShapeType.Polyline)
                            {
                                IxtadorPolyline part = result.Shapes[j] as IxtadorPolyline;
                                points.AddRange(part.Points);
                            }
                        }

                        // Consecutive flattened points are paired into segments, matching the
                        // two-point layout used by Move.
                        for (int j = 1; j < points.Count; j++)
                        {
                            float x = (points[j - 1].CurrentX * m00) + (points[j - 1].CurrentY * m10) + dx;
                            float y = (points[j - 1].CurrentX * m01) + (points[j - 1].CurrentY * m11) + dy;
                            cbnAry.Add(new PointF(x, y));

                            x = (points[j].CurrentX * m00) + (points[j].CurrentY * m10) + dx;
                            y = (points[j].CurrentX * m01) + (points[j].CurrentY * m11) + dy;
                            cbnAry.Add(new PointF(x, y));
                        }
                    }

                    i += 3;     // 配列を３つ進める
                }
            }
            // dots holds only the transformed ArcUp end points, in the order they occur.
            dots = dotList.ToArray();
            return cbnAry.ToArray();
        }

        ///<summary>絶対座標CBNデータからバーの大きさを算出して返すメソッドです。</summary>
        /// <param name="absoluteCbnData">絶対座標CBNデータを表す配列</param>
        /// <param name="cbnBoundary">算出されたバーの大きさを格納するGsiRectangeオブジェクト</param>
        public static void Boundary(int[] absoluteCbnData, IxtadorRectangle cbnBoundary)
        {
            // Writes the result into the rectangle's own LowerLeft and UpperRight points.
            Boundary(absoluteCbnData, cbnBoundary.LowerLeft, cbnBoundary.UpperRight);
        }

        ///<summary>絶対座標CBNデータからバーの大きさを算出して返すメソッドです。</summary>
        ///<param name="absoluteCbnData">絶対座標CBNデータを表す配列</param>
        ///<param name="lowerLeft">算出された左下座標を格納するGsiPointオブジェクト</param>
        ///<param name="upperRight">算出された右上座標を格納するGsiPointオブジェクト</param>
        public static void Boundary(int[] absoluteCbnData, IxtadorPoint lowerLeft, IxtadorPoint upperRight)
        {
            // The corners start at ±999999 so the first compared point replaces them. If nothing
            // is compared, for example with empty data or only Moves, these values are left as
            // they are.
            lowerLeft.CurrentX = 999999;
            lowerLeft.CurrentY = 999999;
            upperRight.CurrentX = -999999;
            upperRight.CurrentY = -999999;

            // This one rectangle is reused for every arc, and GetBoundary fills it before its
            // corners are compared.
            IxtadorRectangle arcBoundary = new IxtadorRectangle();
            float currentX = IxtadorDefine.DefaultCbnStartPointX;
            float currentY = IxtadorDefine.DefaultCbnStartPointY;

            for (int i = 0; i < absoluteCbnData.Length; i += 3)
            {
                switch ((CbnCommand)absoluteCbnData[i])
                {
                    case CbnCommand.Move:
                        // Moves change only the position and do not widen the box.
                        currentX = absoluteCbnData[i + 1];
                        currentY = absoluteCbnData[i + 2];
                        break;

                    case CbnCommand.PenDown:
                        // Both ends of a PenDown line are included, so the point before the line
                        // counts even when it was reached by a Move.
                        Compare(currentX, currentY, lowerLeft, upperRight);
                        currentX = absoluteCbnData[i + 1];
                        currentY = absoluteCbnData[i + 2];
                        Compare(currentX, currentY, lowerLeft, upperRight);
                        break;

                    case CbnCommand.ArcUp:
                        // Only the ArcUp end point is included.
                        currentX = absoluteCbnData[i + 1];
                        currentY = absoluteCbnData[i + 2];
                        Compare(currentX, currentY, lowerLeft, upperRight);
                        break;

                    case CbnCommand.ArcDown:
                        {
                            // The arc's end point is not compared on its own, only the corners of
                            // the box that GetBoundary returns. If GetArc returns null, the arc
                            // adds nothing to the bounds.
                            IxtadorEllipticalArc arc = IxtadorEllipticalArc.GetArc(currentX, currentY,
                                absoluteCbnData[i + 1] - currentX, absoluteCbnData[i + 2] - currentY,
                                absoluteCbnData[i + 3] - currentX, absoluteCbnData[i + 4] - currentY);

                            if (arc != null)
                            {
                                arc.GetBoundary(arcBoundary);
                                // Comparing both corners is enough, because each corner widens the
                                // box on its own axes.
                                Compare(arcBoundary.UpperRight, lowerLeft, upperRight);
                                Compare(arcBoundary.LowerLeft, lowerLeft, upperRight);
                            }

                            // The end point becomes the next start, whether or not an arc was
                            // built.
                            currentX = absoluteCbnData[i + 1];
                            currentY = absoluteCbnData[i + 2];

                            i += 3; // 配列を３つ進める
                        }
                        break;
                }
            }
        }

        #region 境界点サーチ

        /// <summary>
        /// Widens the box only on the sides where the point lies outside. With a box from (0,0) to
        /// (10,10), the point (12,-3) moves UpperRight.X to 12 and LowerLeft.Y to -3.
        /// </summary>
        private static void Compare(IxtadorPoint point, IxtadorPoint lowerLeft, IxtadorPoint upperRight)
        {
            if (point.CurrentX > upperRight.CurrentX) { upperRight.CurrentX = point.CurrentX; }
            if (point.CurrentX < lowerLeft.CurrentX) { lowerLeft.CurrentX = point.CurrentX; }

            if (point.CurrentY > upperRight.CurrentY) { upperRight.CurrentY = point.CurrentY; }
            if (point.CurrentY < lowerLeft.CurrentY) { lowerLeft.CurrentY = point.CurrentY; }
        }

        /// <summary>
        /// Same rule as the IxtadorPoint overload, but for a raw X,Y pair.
        /// </summary>
        private static void Compare(float x, float y, IxtadorPoint lowerLeft, IxtadorPoint upperRight)
        {
            if (x > upperRight.CurrentX) { upperRight.CurrentX = x; }
            if (x < lowerLeft.CurrentX) { lowerLeft.CurrentX = x; }

            if (y > upperRight.CurrentY) { upperRight.CurrentY = y; }
            if (y < lowerLeft.CurrentY) { lowerLeft.CurrentY = y; }
        }

        #endregion 境界点サーチ
    }
}
