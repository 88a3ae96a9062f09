using System.Collections.Generic;
using System.Linq;

using Ixtador.Framework;
using Ixtador.Framework.Shapes;

using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;

using Ixtador.Framework.Algorithms;
using MarkingOrder = WelveVex.ScanDevice.Base.MarkingOrder;
using ShapeFactory = Ixtador.Framework.Factory.ShapeFactory;
using WelveVex.Extension.SMAPI.Util;

namespace WelveVex.Extension.SMAPI.Operation
{
    /// <summary>
    /// Hatch 수행 후 결과가 Stage로 전달되도록 Node가 변경되는 Operation
    /// CPP Export에서 불필요한 독자 UI에서 쓰이는 클래스는 제외시킴. Java에서 쓰이지 않는 클래스는 빌드가능
    /// </summary>
    [SmapiCppIgnoredAttribute]
    public class HatchOperation : BaseOperation, IOperation, IOperationInternal
    {
        #region << Private Value's >>

        private IList<ScanLayer> inputList;

        private IList<IxtadorLayer> resultList;

        private IList<HatchPatternInfomation> hatchPatternInfoList;

        private OperationCompleteEventHandler context;

        private MarkingOrder markingOrder;

        private LaserParameters laserParam;

        private bool bIslandFilling;

        #endregion

        #region << Constructor/Destructor >>

        /// <summary>
        /// Defaults are no patterns, MarkingOrder.HatchOnly and no operation-wide laser parameters.
        /// Until a pattern is added, Execute only passes the outlines through.
        /// </summary>
        public HatchOperation()
        {
            this.resultList = new List<IxtadorLayer>();
            this.hatchPatternInfoList = new List<HatchPatternInfomation>();

            this.markingOrder = MarkingOrder.HatchOnly;
            this.laserParam = null;
            this.bIslandFilling = false;
        }

        public HatchOperation(MarkingOrder markingOrder)
            : this()
        {
            this.markingOrder = markingOrder;
        }

        public HatchOperation(HatchPattern hatchPattern)
            : this()
        {
            this.hatchPatternInfoList.Add(new HatchPatternInfomation(hatchPattern));
        }

        public HatchOperation(HatchPattern hatchPattern, MarkingOrder markingOrder)
            : this()
        {
            this.hatchPatternInfoList.Add(new HatchPatternInfomation(hatchPattern));
            this.markingOrder = markingOrder;
        }

        public HatchOperation(IList<HatchPattern> hatchPatternList)
            : this()
        {
            foreach (HatchPattern aHatchPattern in hatchPatternList)
            {
                this.hatchPatternInfoList.Add(new HatchPatternInfomation(aHatchPattern));
            }
        }

        public HatchOperation(IList<HatchPattern> hatchPatternList, MarkingOrder markingOrder)
            : this()
        {
            foreach (HatchPattern aHatchPattern in hatchPatternList)
            {
                this.hatchPatternInfoList.Add(new HatchPatternInfomation(aHatchPattern));
            }

            this.markingOrder = markingOrder;
        }

        #endregion

        #region << Public Properties >>

        /// <summary>
        /// 해당 Operation의 형식
        /// </summary>
        public override OperationType OpeartionType
        {
            get
            {
                return OperationType.Hatch;
            }
        }

        /// <summary>
        /// Hatching 이 종료된 결과의 Marking 순서 설정.
        /// 설절값이 MarkingOrder.HatchOnly이면 마킹하지 않음.
        /// </summary>
        public MarkingOrder MarkingOrder
        {
            get
            {
                return this.markingOrder;
            }

            set
            {
                this.markingOrder = value;
            }
        }

        /// <summary>
        /// Marking 순서에 의해 결과가 마킹될때의 LaserParameters 를 설정
        /// 유효하지 않은 값(기본값)일때는 Layer의 LaserParameters를 사용
        /// </summary>
        public LaserParameters LaserParameters
        {
            get
            {
                return this.laserParam;
            }

            set
            {
                this.laserParam = value;
            }
        }

        /// <summary>
        /// Island Filling 수행 여부
        /// 해당 속성이 설정되었을때 비마킹 순서로 Inner Filling 되어 있는 부분을
        /// Island Filling 수행
        /// </summary>
        public bool IslandFilling
        {
            get
            {
                return this.bIslandFilling;
            }

            set
            {
                this.bIslandFilling = value;
            }
        }

        OperationCompleteEventHandler IOperationInternal.CompleteEventHandler
        {
            set
            {
                this.context = value;
            }
        }

        #endregion

        #region << Public Method's >>

        /// <summary>
        /// Hatch Operation이 수행될 HatchPattern 추가
        /// </summary>
        /// <param name="hatchPattern">HatchPattern</param>
        public void AddHatchPattern(HatchPattern hatchPattern)
        {
            this.hatchPatternInfoList.Add(new HatchPatternInfomation(hatchPattern));
        }

        /// <summary>
        /// Hatch Operation이 수행될 HatchPattern 추가
        /// </summary>
        /// <param name="hatchPattern">HatchPattern</param>
        /// <param name="laserParameters">Laser Parameters</param>
        public void AddHatchPattern(HatchPattern hatchPattern, LaserParameters laserParameters)
        {
            this.hatchPatternInfoList.Add(new HatchPatternInfomation(hatchPattern, laserParameters));
        }

        /// <summary>
        /// 지정된 값을 가지는 선형 형식의 HatchPattern을 추가
        /// </summary>
        /// <param name="borderGap">Boundary Gap [mm]</param>
        /// <param name="borderGapDirection">Boundary Gap 수행 방향</param>
        /// <param name="lineGap">Line Gap [%]</param>
        /// <param name="lineAngle">Line Angle [degrree]</param>
        /// <param name="baseX">Base의 X 위치 값</param>
        /// <param name="baseY">Base의 Y 위치 값</param>
        /// <param name="hatchStyle">Hatch 방향</param>
        /// <param name="withOffset">Offset Hatching 여부</param>
        /// <param name="cornerStyle">Corner 처리 방식</param>
        public void AddLinePattern(float borderGap, HatchLineBorderGapDirection borderGapDirection, float lineGap,
                            float lineAngle, float baseX, float baseY, HatchLineStyle hatchStyle,
                            bool withOffset, HatchCornerStyle cornerStyle)
        {
            HatchPatternLine aHatchPattern = new HatchPatternLine();

            aHatchPattern.BorderGap = borderGap;
            aHatchPattern.BorderGapDirection = borderGapDirection;
            aHatchPattern.Spacing = lineGap;
            aHatchPattern.Angle = lineAngle;
            aHatchPattern.BaseX = baseX;
            aHatchPattern.BaseY = baseY;
            aHatchPattern.LineStyle = hatchStyle;
            aHatchPattern.WithOffset = withOffset;
            aHatchPattern.CornerStyle = cornerStyle;
            // Optimizer hatching is always on for line patterns built here and cannot be chosen by
            // the caller.
            aHatchPattern.OptimizerHatch = true;

            this.hatchPatternInfoList.Add(new HatchPatternInfomation(aHatchPattern));
        }

        /// <summary>
        /// 지정된 값을 가지는 선형 형식의 HatchPattern을 추가
        /// </summary>
        /// <param name="borderGap">Boundary Gap [mm]</param>
        /// <param name="borderGapDirection">Boundary Gap 수행 방향</param>
        /// <param name="lineGap">Line Gap [%]</param>
        /// <param name="lineAngle">Line Angle [degrree]</param>
        /// <param name="baseX">Base의 X 위치 값</param>
        /// <param name="baseY">Base의 Y 위치 값</param>
        /// <param name="hatchStyle">Hatch 방향</param>
        /// <param name="withOffset">Offset Hatching 여부</param>
        /// <param name="cornerStyle">Corner 처리 방식</param>
        /// <param name="laserParameters">Hatcing이 수행될 때 사용할 Laser Parameter 값들</param>
        public void AddLinePattern(float borderGap, HatchLineBorderGapDirection borderGapDirection, float lineGap,
                    float lineAngle, float baseX, float baseY, HatchLineStyle hatchStyle,
                    bool withOffset, HatchCornerStyle cornerStyle, LaserParameters laserParameters)
        {
            HatchPatternLine aHatchPattern = new HatchPatternLine();

            aHatchPattern.BorderGap = borderGap;
            aHatchPattern.BorderGapDirection = borderGapDirection;
            aHatchPattern.Spacing = lineGap;
            aHatchPattern.Angle = lineAngle;
            aHatchPattern.BaseX = baseX;
            aHatchPattern.BaseY = baseY;
            aHatchPattern.LineStyle = hatchStyle;
            aHatchPattern.WithOffset = withOffset;
            aHatchPattern.CornerStyle = cornerStyle;
            aHatchPattern.OptimizerHatch = true;

            this.hatchPatternInfoList.Add(new HatchPatternInfomation(aHatchPattern, laserParameters));
        }

        /// <summary>
        /// 지정된 값을 가지는 선형 형식의 HatchPattern을 추가
        /// </summary>
        /// <param name="borderGap">Boundary Gap [mm]</param>
        /// <param name="borderGapDirection">Boundary Gap 수행 방향</param>
        /// <param name="lineGap">Line Gap [%]</param>
        /// <param name="lineAngle">Line Angle [degrree]</param>
        /// <param name="hatchStyle">Hatch 방향</param>
        /// <param name="withOffset">Offset Hatching 여부</param>
        /// <param name="cornerStyle">Corner 처리 방식</param>
        public void AddLinePattern(float borderGap, HatchLineBorderGapDirection borderGapDirection, float lineGap,
                    float lineAngle, HatchLineStyle hatchStyle,
                    bool withOffset, HatchCornerStyle cornerStyle)
        {
            HatchPatternLine aHatchPattern = new HatchPatternLine();

            aHatchPattern.BorderGap = borderGap;
            aHatchPattern.BorderGapDirection = borderGapDirection;
            aHatchPattern.Spacing = lineGap;
            aHatchPattern.Angle = lineAngle;
            aHatchPattern.LineStyle = hatchStyle;
            aHatchPattern.WithOffset = withOffset;
            aHatchPattern.CornerStyle = cornerStyle;
            aHatchPattern.OptimizerHatch = true;

            this.hatchPatternInfoList.Add(new HatchPatternInfomation(aHatchPattern));
        }

        /// <summary>
        /// 지정된 값을 가지는 Offset 형식의 HatchPattern을 추가
        /// </summary>
        /// <param name="offsetGap">Offset Gap [mm]</param>
        /// <param name="style">Offset Hatch 방향</param>
        /// <param name="cornerStyle">Corner 처리 방식</param>
        public void AddOffsetPattern(float offsetGap, HatchOffsetStyle style,
                    HatchCornerStyle cornerStyle)
        {
            HatchPatternOffset aHatchPattern = new HatchPatternOffset();

            aHatchPattern.OffsetGap = offsetGap;
            aHatchPattern.OffsetStyle = style;
            aHatchPattern.CornerStyle = cornerStyle;

            this.hatchPatternInfoList.Add(new HatchPatternInfomation(aHatchPattern));
        }

        /// <summary>
        /// 지정된 값을 가지는 Offset 형식의 HatchPattern을 추가
        /// </summary>
        /// <param name="offsetGap">Offset Gap [mm]</param>
        /// <param name="style">Offset Hatch 방향</param>
        /// <param name="cornerStyle">Corner 처리 방식</param>
        /// <param name="laserParameters">Hatcing이 수행될 때 사용할 Laser Parameter 값들</param>
        public void AddOffsetPattern(float offsetGap, HatchOffsetStyle style,
                    HatchCornerStyle cornerStyle, LaserParameters laserParameters)
        {
            HatchPatternOffset aHatchPattern = new HatchPatternOffset();

            aHatchPattern.OffsetGap = offsetGap;
            aHatchPattern.OffsetStyle = style;
            aHatchPattern.CornerStyle = cornerStyle;

            this.hatchPatternInfoList.Add(new HatchPatternInfomation(aHatchPattern, laserParameters));
        }

        /// <summary>
        /// 지정된 값을 가지는 Offset In/Out 형식의 HatchPattern을 추가
        /// </summary>
        /// <param name="insideOffsetGap"></param>
        /// <param name="insideOffsetCount"></param>
        /// <param name="outsideOffsetGap"></param>
        /// <param name="outsideOffsetCount"></param>
        /// <param name="cornerStyle"></param>
        public void AddOffsetInOutPattern(float insideOffsetGap, int insideOffsetCount,
                float outsideOffsetGap, int outsideOffsetCount, HatchCornerStyle cornerStyle)
        {
            HatchPatternOffsetInOut aHatchPattern = new HatchPatternOffsetInOut();

            aHatchPattern.InsideOffsetGap = insideOffsetGap;
            aHatchPattern.InsideOffsetCount = insideOffsetCount;
            aHatchPattern.OutsideOffsetGap = outsideOffsetGap;
            aHatchPattern.OutsideOffsetCount = outsideOffsetCount;
            aHatchPattern.CornerStyle = cornerStyle;

            this.hatchPatternInfoList.Add(new HatchPatternInfomation(aHatchPattern));
        }

        /// <summary>
        /// 지정된 값을 가지는 Offset In/Out 형식의 HatchPattern을 추가
        /// </summary>
        /// <param name="insideOffsetGap"></param>
        /// <param name="insideOffsetCount"></param>
        /// <param name="outsideOffsetGap"></param>
        /// <param name="outsideOffsetCount"></param>
        /// <param name="cornerStyle"></param>
        /// <param name="laserParameters">Hatcing이 수행될 때 사용할 Laser Parameter 값들</param>
        public void AddOffsetInOutPattern(float insideOffsetGap, int insideOffsetCount,
                    float outsideOffsetGap, int outsideOffsetCount, HatchCornerStyle cornerStyle,
                    LaserParameters laserParameters)
        {
            HatchPatternOffsetInOut aHatchPattern = new HatchPatternOffsetInOut();

            aHatchPattern.InsideOffsetGap = insideOffsetGap;
            aHatchPattern.InsideOffsetCount = insideOffsetCount;
            aHatchPattern.OutsideOffsetGap = outsideOffsetGap;
            aHatchPattern.OutsideOffsetCount = outsideOffsetCount;
            aHatchPattern.CornerStyle = cornerStyle;

            this.hatchPatternInfoList.Add(new HatchPatternInfomation(aHatchPattern, laserParameters));
        }

        public IList<ScanLayer> GetOutput()
        {
            return OperationHelper.GetOutputList(this, this.inputList);
        }

        public void SetInput(IList<ScanLayer> layerList)
        {
            this.inputList = layerList;
        }

        #endregion

        #region << Private Method's >>

        /// <summary>
        /// Hatches one group of exploded shapes and appends the result to resultList. aOutputList
        /// holds the outline layers of the same group, and markingOrder decides whether they go
        /// before the hatch, after it, or are left out.
        /// </summary>
        private void ExecuteHatch(List<IxtadorShape> shapeList, List<IxtadorLayer> aOutputList)
        {
            if (shapeList.Count > 0)
            {
                // With MarkingOrder.OutlineOnly or no patterns nothing is hatched, and the exploded
                // outlines pass through unchanged. An empty shapeList adds nothing at all, not
                // even outlines.
                if (this.markingOrder != MarkingOrder.OutlineOnly && this.hatchPatternInfoList.Count > 0)
                {
                    // -----------------------------------
                    // 기본 값들 설정
                    LaserParameters baseLaserParam = Utils.FirstLaserParameters(shapeList);
                    // An operation-wide LaserParameters overrides the parameters of the first
                    // input shape. The result also becomes the fallback for patterns that have no
                    // parameters of their own.
                    LaserParameters hatchLaserParam = (null != this.laserParam) ? this.laserParam : baseLaserParam;

                    IxtadorLayer tmpLayer = new IxtadorLayer();
                    tmpLayer.LayerName = "TempLayer";
                    UtilHelper.SetLaserParameters(tmpLayer, hatchLaserParam);

                    // -----------------------------------
                    // HatchPatternList를 순회하면서 Hatch를 적용한다.
                    if (!HasCustomLaserParameters())
                    {
                        IList<HatchPattern> hatchPatternList = new List<HatchPattern>();

                        foreach (HatchPatternInfomation aInfo in this.hatchPatternInfoList)
                        {
                            hatchPatternList.Add(aInfo.HatchPattern);
                        }

                        HatchShapes(shapeList, hatchPatternList, hatchLaserParam, tmpLayer);
                    }
                    else
                    {
                        foreach (HatchPatternInfomation aInfo in this.hatchPatternInfoList)
                        {
                            IList<HatchPattern> hatchPatternList = new List<HatchPattern>();
                            hatchPatternList.Add(aInfo.HatchPattern);

                            // A pattern without its own parameters inherits hatchLaserParam, so
                            // mixing patterns with and without parameters still works.
                            LaserParameters patternLaserParam = (null != aInfo.LaserParameters) ? aInfo.LaserParameters : hatchLaserParam;

                            HatchShapes(shapeList, hatchPatternList, patternLaserParam, tmpLayer);
                        }
                    }

                    #region << Marking 순서에 따른 Layer 작업 >>
                    // Default emits only the hatched layer, and the outlines are dropped.
                    // BeforeHatching puts the outlines ahead of the hatch and AfterHatching puts
                    // them behind it. Any other order value emits nothing.
                    if (this.markingOrder == MarkingOrder.HatchOnly)
                    {
                        AddHatchedLayer(tmpLayer);

                        return;
                    }
                    else if (this.markingOrder == MarkingOrder.OutlineBeforeHatch)
                    {
                        foreach (IxtadorLayer aLayer in aOutputList)
                        {
                            this.resultList.Add(aLayer);
                        }

                        AddHatchedLayer(tmpLayer);

                        return;
                    }
                    else if (this.markingOrder == MarkingOrder.HatchBeforeOutline)
                    {
                        AddHatchedLayer(tmpLayer);

                        foreach (IxtadorLayer aLayer in aOutputList)
                        {
                            this.resultList.Add(aLayer);
                        }
                    }
                    #endregion
                }
                else
                {
                    foreach (IxtadorLayer aLayer in aOutputList)
                    {
                        this.resultList.Add(aLayer);
                    }
                }
            }
        }

        /// <summary>
        /// Skips a layer with no shapes so that an empty fill adds no layer to the result.
        /// </summary>
        private void AddHatchedLayer(IxtadorLayer hatchedLayer)
        {
            if (hatchedLayer.Shapes.Count > 0)
            {
                this.resultList.Add(hatchedLayer);
            }
        }

        /// <summary>
        /// Builds one IxtadorHatch over all shapes, so the patterns are applied to the outlines as a
        /// whole rather than one outline at a time.
        /// </summary>
        private void HatchShapes(List<IxtadorShape> shapeList, IList<HatchPattern> hatchPatternList,
                    LaserParameters laserParameters, IxtadorLayer hatchedLayer)
        {
            IxtadorHatch ixtadorHatch = (IxtadorHatch)ShapeFactory.CreateShape(IxtadorShapeType.Hatch);
            ixtadorHatch.AddBoundaryShapes(shapeList);

            List<Ixtador.Framework.Hatch.HatchPattern> hatchParams = new List<Ixtador.Framework.Hatch.HatchPattern>();

            foreach (HatchPattern aHatchPattern in hatchPatternList)
            {
                hatchParams.Add(aHatchPattern.ToFrameworkHatchPattern());
            }

            ixtadorHatch.AddHatchPatterns(hatchParams);

            // Exploding once turns the hatch object into plain marking shapes. These receive the
            // given laser parameters.
            IList<IxtadorShape> shapes = ShapeExploder.ExplodeShapes((IxtadorShape)ixtadorHatch, ExplodeOption.OneLevel, true, DefaultValue.MinimumSegmentSize).ResultShapes;

            if (shapes.Count > 0)
            {
                Utils.SetLaserParameters(shapes, laserParameters);
                hatchedLayer.AddShapes(shapes);
            }
        }

        /// <summary>
        /// Returns true as soon as any pattern has non-null LaserParameters. An empty pattern list
        /// gives false.
        /// </summary>
        private bool HasCustomLaserParameters()
        {
            bool hasCustom = false;

            if (this.hatchPatternInfoList.Count > 0)
            {
                foreach (HatchPatternInfomation aInfo in this.hatchPatternInfoList)
                {
                    if (null != aInfo.LaserParameters)
                    {
                        hasCustom = true;
                        break;
                    }
                }
            }

            return hasCustom;
        }

        /// <summary>
        /// Island filling treats only polylines, and any other shape type in the input is dropped
        /// from the result. Outlines are grouped under the largest outline that contains them, and
        /// each group is hatched separately.
        /// </summary>
        private IList<IxtadorLayer> ExecuteHatch(IList<IxtadorLayer> layerList)
        {
            List<ShapeNode> nodeList = new List<ShapeNode>();
            foreach (IxtadorLayer aLayer in layerList)
            {
                foreach (IxtadorShape aShape in aLayer.Shapes)
                {
                    if (IxtadorShapeType.Polyline == aShape.ShapeType)
                    {
                        nodeList.Add(new ShapeNode(aShape));
                    }
                }
            }

            // Sorting by area in descending order means a containing outline is always visited
            // before the outlines inside it. This lets a single forward pass build the groups.
            List<ShapeNode> cloneList = nodeList.OrderByDescending(x => x.Area).ToList();

            for (int i = 0; i < cloneList.Count; ++i)
            {
                ShapeNode aNode = cloneList[i];
                IxtadorPolyline parentPolyline = aNode.shape as IxtadorPolyline;

                if (aNode.IsChild == true)
                {
                    continue;
                }

                for (int j = (i + 1); j < cloneList.Count; ++j)
                {
                    ShapeNode bNode = cloneList[j];

                    if (bNode.IsChild == true)
                    {
                        continue;
                    }

                    // Containment is judged by the first point of the candidate alone. A polyline
                    // that crosses the parent's edge is treated as inside or outside depending on
                    // where it starts.
                    IxtadorPoint bNodePosition = ((IxtadorPolyline)bNode.shape).Vertices[0];

                    if (parentPolyline.WhereThePointIs(bNodePosition) == PointLocation.Inside)
                    {
                        // A node is claimed by the first, largest outline that contains it and is
                        // never reassigned. Nested levels are flattened into that top-level group,
                        // so a shape inside a child that is also inside the top-level outline
                        // joins the top-level group directly.
                        bNode.IsChild = true;
                        aNode.InnerList.Add(bNode);
                    }
                }
            }

            // resultList is a field reused across runs. It is cleared only after the grouping, and
            // each group's ExecuteHatch call appends to it.
            this.resultList.Clear();

            if (layerList != null)
            {
                // Child nodes leave both lists empty, so the ExecuteHatch call for them adds
                // nothing.
                foreach (ShapeNode pNode in cloneList)
                {
                    List<IxtadorShape> inputShapeList = new List<IxtadorShape>();
                    List<IxtadorLayer> outputLayerList = new List<IxtadorLayer>();

                    // 독립적으로 있는 Node만 처리 진행
                    if (pNode.IsChild == false)
                    {
                        IxtadorLayer newLayer = new IxtadorLayer();
                        newLayer.Shapes.Add(pNode.shape);

                        foreach (ShapeNode childNode in pNode.InnerList)
                        {
                            newLayer.Shapes.Add(childNode.shape);
                        }

                        List<IxtadorShape> explodeShape = new List<IxtadorShape>();

                        foreach (IxtadorShape aShape in newLayer.Shapes)
                        {
                            explodeShape.AddRange(ShapeExploder.ExplodeShapes(aShape, ExplodeOption.OneLevel, true, DefaultValue.MinimumSegmentSize).ResultShapes);
                        }

                        if (explodeShape.Count > 0)
                        {
                            inputShapeList.AddRange(explodeShape);

                            IxtadorLayer newOutputLayer = Utils.DuplicateLayer(newLayer);
                            newOutputLayer.AddShapes(explodeShape);

                            outputLayerList.Add(newOutputLayer);
                        }
                    }

                    ExecuteHatch(inputShapeList, outputLayerList);
                }
            }

            return this.resultList;
        }

        /// <summary>
        /// Without island filling, every shape of every layer is exploded and hatched together as
        /// one IxtadorHatch. Each input layer still keeps its own outline layer in the output.
        /// </summary>
        private IList<IxtadorLayer> ExecuteHatchShapeValue(IList<IxtadorLayer> layerList)
        {
            this.resultList.Clear();

            if (layerList != null)
            {
                List<IxtadorShape> inputShapeList = new List<IxtadorShape>();
                List<IxtadorLayer> outputLayerList = new List<IxtadorLayer>();

                foreach (IxtadorLayer aLayer in layerList)
                {
                    List<IxtadorShape> explodeShape = new List<IxtadorShape>();

                    foreach (IxtadorShape aShape in aLayer.Shapes)
                    {
                        explodeShape.AddRange(ShapeExploder.ExplodeShapes(aShape, ExplodeOption.OneLevel, true, DefaultValue.MinimumSegmentSize).ResultShapes);
                    }

                    // A layer whose shapes explode to nothing gets no outline layer and adds no
                    // shapes to the hatch.
                    if (explodeShape.Count > 0)
                    {
                        inputShapeList.AddRange(explodeShape);

                        IxtadorLayer newLayer = Utils.DuplicateLayer(aLayer);
                        newLayer.AddShapes(explodeShape);

                        outputLayerList.Add(newLayer);
                    }
                }

                ExecuteHatch(inputShapeList, outputLayerList);
            }

            return this.resultList;
        }

        #endregion

        #region << IExtension Interface Method's >>

        IList<IxtadorLayer> IOperationInternal.Execute(IList<IxtadorLayer> layerList)
        {
            // Whichever path runs, the returned list is the resultList field itself, so the next
            // Execute clears the list held by an earlier caller.
            base.InitializeAfterAddInFeatureMachine();

            IList<IxtadorLayer> result = null;

            if (this.IslandFilling)
            {
                result = ExecuteHatch(layerList);
            }
            else
            {
                result = ExecuteHatchShapeValue(layerList);
            }

            return result;
        }

        #endregion

    }
}
