using Ixtador.Framework;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;
using System.Linq;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice;
using Ixtador.Framework.Util;

namespace WelveVex.Extension.SMAPI.Operation
{
    /// <summary>
    /// provides the direction optimizer functionality
    /// </summary>
    [SmapiCppIgnored]
    public class DirectionalOptimizeOperation : BaseOperation, IOperation, IOperationInternal
    {
        #region Private Fields
        private IList<ScanLayer> _inputLayerList;
        private IList<IxtadorLayer> _output;
        private OperationCompleteEventHandler _param;
        private float _tolerancePercentage;
        private bool _explodeComplexShapes;
        private SortDirectionType _sortDirectionType;
        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="tolerancePercentage">Percentage area for combining shapes</param>
        public DirectionalOptimizeOperation(float tolerancePercentage)
        {
            // Execute replaces the output list on every run, so a second Execute on the same
            // instance returns only its own layers.
            _output = new List<IxtadorLayer>();
            this.TolerancePercentage = tolerancePercentage;
            // Complex shapes are exploded unless a constructor overload turns this off;
            // SortDirectionType keeps its enum default with the shortest overload.
            ExplodeComplexShapes = true;
        }
        public DirectionalOptimizeOperation(float tolerancePercentage, SortDirectionType sortDirectionType)
            : this(tolerancePercentage)
        {
            this.SortDirectionType = sortDirectionType;
        }
        public DirectionalOptimizeOperation(float tolerancePercentage, SortDirectionType sortDirectionType, bool explodeComplexShapes)
            : this(tolerancePercentage, sortDirectionType)
        {
            this.ExplodeComplexShapes = explodeComplexShapes;
        }

        #endregion Constructors

        #region Methods

        IxtadorShape ReplaceTextShape(IxtadorShape ixtadorShape)
        {
            return PathOptimizerHelper.CreateReverseDrawDirectionShape(ixtadorShape);
        }

        #region Get Long Dimension

        /// <summary>
        /// Get Relative length between two shapes depending on sort direction
        /// </summary>
        /// <param name="currentShapeList"></param>
        /// <param name="sortDir"></param>
        /// <returns>Relative length</returns>
        private static float GetLongDimension(IList<IxtadorShape> currentShapeList, SortDirection sortDir)
        {
            float longDimension = 0.0f;

            if (currentShapeList.Count > 0)
            {
                IxtadorRectangle rect = IxtadorRectangle.GetRectangle();
                ShapeUtil.Boundary(currentShapeList, rect);

                // The extent measured is the one across the sweep: width for vertical sweeps,
                // height for horizontal ones.
                switch (sortDir)
                {
                    case SortDirection.BottomToTop:
                    case SortDirection.TopToBottom:
                        longDimension = (float)(rect.Right - rect.Left);
                        break;

                    case SortDirection.LeftToRight:
                    case SortDirection.RightToLeft:
                        longDimension = (float)(rect.Top - rect.Bottom);
                        break;
                }
                // A degenerate extent (all shapes on one line across the sweep) is forced to 1 so
                // the band width never collapses to zero or goes negative.
                if (longDimension <= 0.0)
                {
                    longDimension = 1;
                }
            }

            return longDimension;

        }
        #endregion Get Long Dimension

        /// <summary>
        /// Maps the public enum to the internal one; any value not listed falls back to
        /// TopToBottom.
        /// </summary>
        private static SortDirection GetSortDirection(SortDirectionType sortDirectionType)
        {
            SortDirection sortDir = SortDirection.TopToBottom;

            switch (sortDirectionType)
            {
                case SortDirectionType.LeftToRight:
                    sortDir = SortDirection.LeftToRight;
                    break;

                case SortDirectionType.BottomToTop:
                    sortDir = SortDirection.BottomToTop;
                    break;

                case SortDirectionType.RightToLeft:
                    sortDir = SortDirection.RightToLeft;
                    break;

                case SortDirectionType.TopToBottom:
                    sortDir = SortDirection.TopToBottom;
                    break;
            }
            return sortDir;
        }

        /// <summary>
        /// Uses scan layer provided to complete optimization
        /// </summary>
        /// <returns>list of the optimized scan layers</returns>
        public IList<WelveVex.ScanDevice.ScanLayer> GetOutput()
        {
            // Copies the layer list passed to SetInput, so the result follows whatever list was
            // last set.
            return OperationHelper.GetOutputList(this, _inputLayerList);
        }

        /// <summary>
        /// Set the input for the optimize operation
        /// </summary>
        /// <param name="layerList"></param>
        public void SetInput(IList<WelveVex.ScanDevice.ScanLayer> layerList)
        {
            _inputLayerList = layerList;
        }

        #endregion Methods

        #region BaseOperation implementation

        /// <summary>
        /// The type of this operation.
        /// </summary>
        public override OperationType OpeartionType
        {
            get { return OperationType.DirectionalOptimization; }
        }

        /// <summary>
        /// Tolerance percentage for area after optimization
        /// in case of percentage -1.0f it reduces the number of open cuts by converting them to lines by closing them.
        /// </summary>
        public float TolerancePercentage
        {
            get { return _tolerancePercentage; }
            set { _tolerancePercentage = value; }
        }

        /// <summary>
        /// set if split closed polygons to lines(rings)
        /// </summary>
        public bool ExplodeComplexShapes
        {
            get
            {
                return this._explodeComplexShapes;
            }
            set
            {
                this._explodeComplexShapes = value;
            }
        }

        /// <summary>
        /// Sort Direction Type
        /// </summary>
        public SortDirectionType SortDirectionType
        {
            get { return _sortDirectionType; }
            set { _sortDirectionType = value; }
        }

        OperationCompleteEventHandler IOperationInternal.CompleteEventHandler
        {
            set { _param = value; }
        }

        /// <summary>
        /// Override to execute the operation
        /// </summary>
        /// <param name="layers">List of IxtadorLayers</param>
        /// <returns>Optimized IxtadorLayers output</returns>
        IList<IxtadorLayer> IOperationInternal.Execute(IList<IxtadorLayer> layers)
        {
            this.InitializeAfterAddInFeatureMachine();
            _output = new List<IxtadorLayer>();
            if (layers != null)
            {
                // The default Unit value is passed on when shape details are built from the
                // layers.
                Unit inputUnit = default(Unit);
                // Taken once here so the whole run works with one setting even if the property is
                // changed while it executes.
                bool explodeComplexShapes = ExplodeComplexShapes;
                SortDirection sortDir = GetSortDirection(SortDirectionType);
                List<PathOptimizerShapeDetail> allOps = new List<PathOptimizerShapeDetail>();
                IList<IxtadorShape> noneShapes = new List<IxtadorShape>();
                IList<IxtadorShape> currentShapeList = new List<IxtadorShape>();

                //create path optimizer shape details from layers, exploding complex shapes into primitives
                PathOptimizerHelper.Execute(layers, inputUnit, explodeComplexShapes, DefaultValue.MinimumSegmentSize, allOps, noneShapes);

                //put the shapes that are not optimized into layers of their own
                foreach (IxtadorShape noneShape in noneShapes)
                {
                    foreach (IxtadorLayer layer in layers)
                    {
                        IxtadorLayer noneLayer = new IxtadorLayer();
                        foreach (IxtadorShape shapeTemp in layer.Shapes)
                        {
                            if (shapeTemp == noneShape)
                            {
                                noneLayer.Shapes.Add(noneShape);
                            }
                        }
                        if (noneLayer.Shapes.Count > 0)
                        {
                            noneLayer.Copy(layer);
                            // Unordered shapes are added to the output ahead of the generated
                            // layer, so they come first in the returned list.
                            _output.Add(noneLayer);
                        }
                    }
                }

                //Gather all the shapes that we are going to pass into the operation
                foreach (PathOptimizerShapeDetail op in allOps)
                {
                    currentShapeList.Add(op.Shape);
                }
                // Band width is a percentage of the job's extent across the sweep, e.g. an extent
                // of 200 with TolerancePercentage 5 gives bands 10 wide. An empty job gives 0, so
                // every band has zero width.
                float longDimension = GetLongDimension(currentShapeList, sortDir) * TolerancePercentage
                                    / 100.0f;

                //Calculate bounding rectangle and create bands
                foreach (PathOptimizerShapeDetail op in allOps)
                {
                    IxtadorRectangle boundingRectangle = IxtadorRectangle.GetRectangle();

                    IList<IxtadorShape> tempShapeList = new List<IxtadorShape>();

                    tempShapeList.Add(op.Shape);
                    if (ShapeUtil.Boundary(tempShapeList, boundingRectangle))
                    {
                        // Only Left and Right are recorded here, whatever the sweep direction; a
                        // shape with no bounding rectangle keeps the values it already had.
                        op.MinimumOptimizationDimension = boundingRectangle.Left;
                        op.MaximumOptimizationDimension = boundingRectangle.Right;
                    }
                }

                //Calculate the bands needed to sort this data
                DirectionalOptimizer.Sort(allOps, longDimension, sortDir, ReplaceTextShape);

                //Build Layer 
                IxtadorLayer outLayer = new IxtadorLayer();
                outLayer.LayerName = Properties.Resources.SmapiAutoGeneratedLayer;


                IList<IxtadorShape> outShapes = new List<IxtadorShape>();
                // The generated layer takes the shapes in the order allOps has after band filling,
                // so that order is the marking order.
                for (int indx = 0; indx < allOps.Count; indx++)
                {
                    outShapes.Add(allOps[indx].Shape);
                }
                outLayer.AddShapes(outShapes);
                _output.Add(outLayer);
            }
            return _output;
        }

        #endregion BaseOperation implementation
    }
}
