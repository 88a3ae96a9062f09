/*
 * Polyline is a shape made of an ordered list of Point3D vertices plus a flag, a float and a
 * direction used for cutter compensation. Move, Rotate and Scale apply their change to every
 * vertex in index order. The hit tests walk consecutive vertex pairs as segments, and the starting
 * pair differs when KEC.A(this) is true. GenerateCutterCompensationResult configures a Hatch from
 * this shape, explodes it and passes a value derived from one vertex to each produced Polyline or
 * Dot. Serialize and Deserialize share one field order that must stay in step.
 */
namespace WelveVex.Extension.Shapes
{
    using WelveVex.Extension.Controls.Canvas;
    using WelveVex.ScanDevice.Base;
    using Ixtador.Framework.Algorithms;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using A;

    [DebuggerDisplay("Vertices Count = { Vertices.Count }, Closed = { Closed }")]
    public class Polyline : ShapeBase
    {
        private IList<Point3D> _vertices;
        private bool _closed;
        private float _cutterCompensationWidth;
        private CutterCompensationDirection _cutterCompensationDirection;

        /// <summary>
        /// Each new Polyline gets its own List instance here, so no two fresh shapes share a vertex
        /// list.
        /// </summary>
        public Polyline()
        {
            OSB.B(this, new List<Point3D>());
            AEC.A(this, (CutterCompensationDirection)RI.A(5852));
        }

        /// <summary>
        /// 顶点列表
        /// </summary>
        public IList<Point3D> Vertices
        {
            get
            {
                return _vertices;
            }
            set
            {
                _vertices = value;
            }
        }

        /// <summary>
        /// 是否首尾闭合
        /// </summary>
        public bool Closed
        {
            get
            {
                return _closed;
            }
            set
            {
                _closed = value;
            }
        }

        /// <summary>
        /// 图元类型
        /// </summary>
        public override ShapeType ShapeType
        {
            get
            {
                return ShapeType.Polyline;
            }
        }

        /// <summary>
        /// 切偿宽度
        /// </summary>
        public float CutterCompensationWidth
        {
            get
            {
                return _cutterCompensationWidth;
            }
            set
            {
                _cutterCompensationWidth = value;
            }
        }

        /// <summary>
        /// 切偿方向
        /// </summary>
        public CutterCompensationDirection DirectionOfCutterCompensation
        {
            get
            {
                return _cutterCompensationDirection;
            }
            set
            {
                _cutterCompensationDirection = value;
            }
        }

        public IList<ShapeBase> GenerateCutterCompensationResult()
        {
            List<ShapeBase> cutterCompensatedResult = null;
            // Returns null when the IEC.A value is not above the RI.eiu(5556) constant. A NaN
            // value also returns null, since every comparison with NaN is false.
            if (!(IEC.A(this) > RI.eiu(5556)))
            {
                return cutterCompensatedResult;
            }
            // A false KEC.A(this) also returns null, before any hatch is built.
            if (!KEC.A(this))
            {
                return cutterCompensatedResult;
            }
            cutterCompensatedResult = DTB.A();
            Hatch hatch = GAC.A();
            // Direction 0 passes IEC.A(this) as the first float to HEC.A, and the RI.A(5580)
            // direction passes it as the third. Any other direction leaves the hatch as GAC.A
            // created it.
            if (JEC.A(this) == (CutterCompensationDirection)0)
            {
                HEC.A(hatch, IEC.A(this), RI.A(5560), RI.eiu(5564), RI.A(5568), (HatchOffsetAlgorithm)RI.A(5572), (HatchCornerStyle)RI.A(5576));
            }
            else if ((int)JEC.A(this) == RI.A(5580))
            {
                HEC.A(hatch, RI.eiu(5584), RI.A(5588), IEC.A(this), RI.A(5592), (HatchOffsetAlgorithm)RI.A(5596), (HatchCornerStyle)RI.A(5600));
            }
            GEC.A(hatch, this);
            BoundingBox bounding = XTB.A();
            // If WTB.A fills no bounds for the hatch, the list from DTB.A is returned unexploded.
            if (WTB.A(hatch, bounding))
            {
                // PBB.A receives the sum of the squares of FEC.A and EEC.A, and its result is
                // scaled by a constant. For example, sides 3 and 4 give PBB.A(25) before scaling.
                // A value equal to the RI.eiu(5608) constant is swapped for another before hatch.A
                // gets it.
                float num = (float)PBB.A((FEC.A(bounding) * FEC.A(bounding)) + (EEC.A(bounding) * EEC.A(bounding))) * RI.eiu(5604);
                num = num == RI.eiu(5608) ? RI.eiu(5612) : num;
                cutterCompensatedResult = hatch.A((ExplodeOption)RI.A(5616), num);
                float num2 = RI.eiu(5620);
                // num2 keeps its default unless the list has more than RI.A(5624) vertices. In
                // that case EO.A of the vertex at index RI.A(5628) supplies it.
                if (SXB.A(MTB.B(this)) > RI.A(5624))
                {
                    num2 = EO.A(OWB.A(MTB.B(this), RI.A(5628)));
                }
                List<ShapeBase>.Enumerator enumerator = DEC.A(cutterCompensatedResult);
                try
                {
                    while (BEC.A(ref enumerator))
                    {
                        ShapeBase item = CEC.A(ref enumerator);
                        // Items with this OTB.A code are treated as Polyline and have DO.A applied
                        // to every vertex with num2. The continue disposes enumerator2 as it
                        // leaves the using block and skips the Dot check.
                        if ((int)OTB.A(item) == RI.A(5632))
                        {
                            using (IEnumerator<Point3D> enumerator2 = LBB.A(MTB.A(item as Polyline)))
                            {
                                while (KM.A(enumerator2))
                                {
                                    DO.A(KBB.A(enumerator2), num2);
                                }
                                continue;
                            }
                        }
                        // Items with the second code are treated as Dot and get num2 through
                        // EYB.B. Any other item is left as hatch.A returned it.
                        if ((int)OTB.A(item) == RI.A(5636))
                        {
                            EYB.B(item as Dot, num2);
                        }
                    }
                }
                finally
                {
                    // The struct enumerator is disposed even if a vertex update throws.
                    enumerator.Dispose();
                }
                return cutterCompensatedResult;
            }
            return cutterCompensatedResult;
        }

        protected override void CopyShape(ShapeBase sourceShape)
        {
            // A non-null sourceShape of another type makes this cast throw InvalidCastException.
            Polyline polyline = (Polyline)sourceShape;
            // ToList always builds a new List, so adding or removing vertices on the copy leaves
            // the source's list unchanged.
            OSB.B(this, ((IEnumerable<Point3D>)MEC.A(MTB.A(polyline))).ToList());
            MSB.B(this, KEC.B(polyline));
            LEC.A(this, IEC.B(polyline));
            AEC.A(this, JEC.B(polyline));
        }

        /// <summary>
        /// 克隆方法
        /// </summary>
        /// <returns></returns>
        public override ShapeBase Clone()
        {
            // PSB.A supplies the instance and TUB.A fills it from this shape.
            Polyline polyline = PSB.A();
            TUB.A(polyline, this);
            return polyline;
        }

        /// <summary>
        /// 沿X和Y轴移动图形
        /// </summary>
        /// <param name="dx">x的偏移量</param>
        /// <param name="dy">y的偏移量</param>
        /// <param name="dz">z的偏移量</param>
        public override void Move(float dx, float dy, float dz)
        {
            // Every vertex is passed to USB.A with the same three offsets.
            for (int i = RI.A(5640); i < SXB.A(MTB.B(this)); i += RI.A(5644))
            {
                USB.A(OWB.A(MTB.B(this), i), dx, dy, dz);
            }
        }

        /// <summary>
        /// 旋转指定角度
        /// </summary>
        /// <param name="angle">角度</param>
        /// <param name="refPointX">指定的参考点的X坐标</param>
        /// <param name="refPointY">指定的参考点的Y坐标</param>
        public override void Rotate(float angle, float refPointX, float refPointY)
        {
            int i = RI.A(5648);
            while (i < SXB.A(MTB.B(this)))
            {
                VSB.A(OWB.A(MTB.B(this), i), angle, refPointX, refPointY);
                i = i + RI.A(5652);
            }
        }

        /// <summary>
        /// 旋转指定角度
        /// </summary>
        /// <param name="angle">角度</param>
        public override void Rotate(float angle)
        {
            // The pivot is the Point3D from IK.A() unless WTB.A fills the box. In that case RYB.A
            // of the box is used.
            BoundingBox bounding = XTB.A();
            Point3D center = IK.A();
            if (WTB.A(this, bounding))
            {
                center = RYB.A(bounding);
            }
            float refPointX = HK.A(center);
            float refPointY = FK.A(center);
            int i = RI.A(5656);
            while (i < SXB.A(MTB.B(this)))
            {
                VSB.A(OWB.A(MTB.B(this), i), angle, refPointX, refPointY);
                i = i + RI.A(5660);
            }
        }

        /// <summary>
        /// 按指定比例因子缩放图形
        /// </summary>
        /// <param name="scaleFactor">比例因子</param>
        public override void Scale(float scaleFactor)
        {
            int i = RI.A(5664);
            while (i < SXB.A(MTB.B(this)))
            {
                VUB.A(OWB.A(MTB.B(this), i), scaleFactor);
                i = i + RI.A(5668);
            }
            // The IEC.A value is multiplied by the same factor as the vertices, so 0.5 with
            // scaleFactor 2 becomes 1.0.
            LEC.A(this, IEC.A(this) * scaleFactor);
        }

        /// <summary>
        /// 与此图形不相交且距输入点最短的距离
        /// </summary>
        /// <param name="point">输入点</param>
        /// <returns>最短距离</returns>
        public override float ShortestDistanceFromPoint(Point3D point)
        {
            float shortestDistance = RI.eiu(5672);
            int startOfSegment = RI.A(5676);
            int endOfSegment = RI.A(5680);
            // With KEC.A(this) true, the start index is the vertex count minus a constant, so the
            // first pair joins a vertex counted back from the end with the one at RI.A(5688).
            // Otherwise both indices are constants.
            if (KEC.A(this))
            {
                startOfSegment = SXB.A(MTB.B(this)) - RI.A(5684);
                endOfSegment = RI.A(5688);
            }
            else
            {
                startOfSegment = RI.A(5692);
                endOfSegment = RI.A(5696);
            }
            // A start index below RI.A(5700), which a short list can produce on the KEC.A branch,
            // or equal indices, returns a fixed value without measuring.
            if (!(startOfSegment >= RI.A(5700) && startOfSegment != endOfSegment))
            {
                return RI.eiu(5704);
            }
            // Each pass measures the point against the segment between the two indexed vertices
            // through XDC.A. The old end then becomes the next start, so neighbouring segments
            // share a vertex. The loop stops once the end index reaches the vertex count.
            while (endOfSegment < SXB.A(MTB.B(this)))
            {
                float distance = XDC.A(point, OWB.A(MTB.B(this), startOfSegment), OWB.A(MTB.B(this), endOfSegment));
                if (distance < shortestDistance)
                {
                    shortestDistance = distance;
                }
                int num = endOfSegment;
                endOfSegment = num + RI.A(5708);
                startOfSegment = num;
            }
            if (shortestDistance == RI.eiu(5712))
            {
                shortestDistance = RI.eiu(5716);
            }
            return shortestDistance;
        }

        /// <summary>
        /// 绘图方法
        /// </summary>
        /// <param name="graphics">绘图接口</param>
        public override void Draw(ICanvasDraw graphics)
        {
            NEC.A(graphics, MTB.B(this), KEC.A(this));
        }

        /// <summary>
        /// 查询图形是否跨区域
        /// </summary>
        /// <param name="rect">区域</param>
        /// <returns>是否跨区域</returns>
        public override bool CrossesRectangle(BoundingBox rect)
        {
            int startOfSegment = RI.A(5720);
            int endOfSegment = RI.A(5724);
            if (KEC.A(this))
            {
                startOfSegment = SXB.A(MTB.B(this)) - RI.A(5728);
                endOfSegment = RI.A(5732);
            }
            else
            {
                startOfSegment = RI.A(5736);
                endOfSegment = RI.A(5740);
            }
            // Uses the same index setup and early exit as ShortestDistanceFromPoint.
            if (!(startOfSegment >= RI.A(5744) && startOfSegment != endOfSegment))
            {
                return RI.A(5748) != 0;
            }
            // Walks the same shared-vertex segments, and the first one ZDC.A reports against rect
            // ends the walk with the RI.A(5752) flag.
            while (endOfSegment < SXB.A(MTB.B(this)))
            {
                if (ZDC.A(rect, HK.A(OWB.A(MTB.B(this), startOfSegment)), FK.A(OWB.A(MTB.B(this), startOfSegment)), HK.A(OWB.A(MTB.B(this), endOfSegment)), FK.A(OWB.A(MTB.B(this), endOfSegment))))
                {
                    return RI.A(5752) != 0;
                }
                int num = endOfSegment;
                endOfSegment = num + RI.A(5756);
                startOfSegment = num;
            }
            return RI.A(5760) != 0;
        }

        /// <summary>
        /// 查询图形是否在区域内
        /// </summary>
        /// <param name="rect">区域</param>
        /// <returns>是否在区域内</returns>
        public override bool InsideRectangle(BoundingBox rect)
        {
            int i = RI.A(5764);
            while (i < SXB.A(MTB.B(this)))
            {
                // A vertex counts as inside only if both its HK.A and FK.A values lie between
                // those of SBB.A and TBB.A, bounds included. The first vertex outside returns at
                // once, and an empty list goes straight to the final return.
                bool inside = HK.A(OWB.A(MTB.B(this), i)) >= HK.A(SBB.A(rect))
                    && HK.A(OWB.A(MTB.B(this), i)) <= HK.A(TBB.A(rect))
                    && FK.A(OWB.A(MTB.B(this), i)) >= FK.A(SBB.A(rect))
                    && FK.A(OWB.A(MTB.B(this), i)) <= FK.A(TBB.A(rect));
                if (!inside)
                {
                    return RI.A(5768) != 0;
                }
                i = i + RI.A(5772);
            }
            return RI.A(5776) != 0;
        }

        /// <summary>
        /// 查询图形是否相交或在区域内
        /// </summary>
        /// <param name="rect">区域</param>
        /// <returns>是否相交或在区域内</returns>
        public override bool CrossesOrInsideRectangle(BoundingBox rect)
        {
            // CVB.A is consulted only when DVB.A is false.
            if (!DVB.A(this, rect))
            {
                return CVB.A(this, rect);
            }
            return RI.A(5780) != 0;
        }

        /// <summary>
        /// 得到图形的边界点坐标
        /// </summary>
        /// <param name="shapeBoundary">边界的坐标</param>
        public override bool Boundary(BoundingBox shapeBoundary)
        {
            // When the count is not above RI.A(5784), the box is left untouched and a different
            // flag is returned.
            if (SXB.A(MTB.B(this)) > RI.A(5784))
            {
                // Both corners are reset to constants first, so a reused BoundingBox keeps no old
                // extents.
                GK.A(TBB.A(shapeBoundary), RI.eiu(5788));
                CK.A(TBB.A(shapeBoundary), RI.eiu(5792));
                GK.A(SBB.A(shapeBoundary), RI.eiu(5796));
                CK.A(SBB.A(shapeBoundary), RI.eiu(5800));
                // SBB.A only moves down and TBB.A only moves up on each coordinate. For example,
                // vertices (1,5) and (3,2) leave SBB at (1,2) and TBB at (3,5), as long as the
                // starting constants lie outside that range.
                for (int i = RI.A(5804); i < SXB.A(MTB.B(this)); i = i + RI.A(5808))
                {
                    if (HK.A(OWB.A(MTB.B(this), i)) < HK.A(SBB.A(shapeBoundary)))
                    {
                        GK.A(SBB.A(shapeBoundary), HK.A(OWB.A(MTB.B(this), i)));
                    }
                    if (FK.A(OWB.A(MTB.B(this), i)) < FK.A(SBB.A(shapeBoundary)))
                    {
                        CK.A(SBB.A(shapeBoundary), FK.A(OWB.A(MTB.B(this), i)));
                    }
                    if (HK.A(OWB.A(MTB.B(this), i)) > HK.A(TBB.A(shapeBoundary)))
                    {
                        GK.A(TBB.A(shapeBoundary), HK.A(OWB.A(MTB.B(this), i)));
                    }
                    if (FK.A(OWB.A(MTB.B(this), i)) > FK.A(TBB.A(shapeBoundary)))
                    {
                        CK.A(TBB.A(shapeBoundary), FK.A(OWB.A(MTB.B(this), i)));
                    }
                }
                return RI.A(5812) != 0;
            }
            return RI.A(5816) != 0;
        }

        /// <summary>
        /// 图元分解
        /// </summary>
        public override void Explode(IList<ShapeBase> explodedShapeList)
        {
            // The list receives ATB.A(this) through NSB.A.
            NSB.A(explodedShapeList, ATB.A(this));
        }

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">BinaryWriter</param>
        /// <param name="serializeVersion">序列化编号：例如DwgFile文件版本号</param>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            // After the base data from JVB.A, the layout is a list presence flag, then the count,
            // then a flag per vertex followed by its data when present. The KEC.A flag, the IEC.A
            // float and the direction as an int come last, and Deserialize reads in exactly this
            // order.
            JVB.A(this, writer, serializeVersion);
            if (MTB.B(this) == null)
            {
                IVB.A(writer, RI.A(5820) != 0);
            }
            else
            {
                IVB.A(writer, RI.A(5824) != 0);
                DUB.A(writer, SXB.A(MTB.B(this)));
                for (int i = RI.A(5828); i < SXB.A(MTB.B(this)); i = i + RI.A(5840))
                {
                    Point3D vertex = OWB.A(MTB.B(this), i);
                    // A null vertex is written only as a false flag, so the count above still
                    // includes it.
                    if (vertex == null)
                    {
                        IVB.A(writer, RI.A(5832) != 0);
                    }
                    else
                    {
                        IVB.A(writer, RI.A(5836) != 0);
                        HVB.A(vertex, writer);
                    }
                }
            }
            IVB.A(writer, KEC.A(this));
            GVB.A(writer, IEC.A(this));
            DUB.A(writer, (int)JEC.A(this));
        }

        /// <summary>
        /// 反序列化方法：顺序要与序列化相同
        /// </summary>
        /// <param name="reader">BinaryReader</param>
        /// <param name="deserializeVersion">序列化编号：例如DwgFile文件版本号</param>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            NVB.A(this, reader, deserializeVersion);
            if (MVB.A(reader))
            {
                // The count includes entries whose flag is false, and those are skipped. The
                // rebuilt list can therefore be shorter: 3 written with one null gives 2 vertices.
                int count = JUB.A(reader);
                for (int i = RI.A(5844); i < count; i = i + RI.A(5848))
                {
                    if (MVB.A(reader))
                    {
                        Point3D vertex = IK.A();
                        LVB.A(vertex, reader);
                        // Vertices go into whatever list MTB.B(this) returns at this point.
                        PWB.A(MTB.B(this), vertex);
                    }
                }
            }
            else
            {
                // A false presence flag passes null to OSB.B, matching the null-list case that
                // Serialize writes.
                OSB.B(this, null);
            }
            MSB.B(this, MVB.A(reader));
            LEC.A(this, KVB.A(reader));
            // The direction is restored through an int cast, matching the int that Serialize
            // wrote.
            AEC.A(this, (CutterCompensationDirection)(int)GWB.A(reader));
        }
    }
}
