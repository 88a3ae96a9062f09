using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Ixtador.Framework.Factory;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Util;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Algorithms;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// A hatch combines boundary shapes and hatch patterns into generated float data. That data is
    /// cached in _loadedData until it is invalidated.
    /// </summary>
    public class IxtadorHatch : IxtadorShape
    {
        #region members
        private IList<IxtadorShape> _boundaryShapes;
        private List<HatchPattern> _hatchPatterns;
        private bool _needUpdateLoadedData;
        private float[] _loadedData;
        private bool _associativity;
        /// <summary>
        /// MaxValue marks "not set". It still counts as positive, so GetHatchData takes the
        /// explode-and-close path unless a caller supplies zero or a negative value.
        /// </summary>
        private float _minimumSegmentSize = float.MaxValue;
        private float _closingTolerance = float.MaxValue;
        #endregion

        public IxtadorHatch() : base()
        {
            this.Manipulator = new HatchManipulator();
            _hatchPatterns = new List<HatchPattern>();
            this._boundaryShapes = new List<IxtadorShape>();
            _needUpdateLoadedData = true;
        }

        public bool Recalculated { get; set; }

        public bool Associativity
        {
            get { return _associativity; }
            set { _associativity = value; }
        }

        /// <summary>
        /// List of boundary shapes in this hatch shape.
        /// </summary>
        public ReadOnlyCollection<IxtadorShape> BoundaryShapeList
        {
            // Returns a snapshot copy, allocated on every get. Changing it does not change the
            // hatch.
            get { return _boundaryShapes.ToList().AsReadOnly(); }
        }

        /// <summary>
        /// List of hatch patterns in this hatch shape.
        /// </summary>
        public ReadOnlyCollection<HatchPattern> PatternList
        {
            get { return _hatchPatterns.ToList().AsReadOnly(); }
        }
        
        public override IxtadorShapeType ShapeType
        {
            get { return IxtadorShapeType.Hatch; }
        }

        /// <summary>
	    /// Segment length to calculate offset hatch.
	    /// </summary>
        public float MinimumSegmentSize
        {
            get { return _minimumSegmentSize; }
        }

        /// <summary>
        /// ClosingTolerance is the overshoot or gap that is allowed while trying to find closed shapes.
        /// </summary>
        public float ClosingTolerance
        {
            get { return _closingTolerance; }
        }

        #region Operations

        protected override void CopyShape(IxtadorShape sourceShape)
        {
            IxtadorHatch ixtadorShape = (IxtadorHatch)sourceShape;
            // The lists are new, but the pattern and boundary objects themselves are shared with
            // the source.
            _hatchPatterns = new List<HatchPattern>(ixtadorShape.PatternList);
            this._boundaryShapes = new List<IxtadorShape>(ixtadorShape.BoundaryShapeList);
            // Cached data is dropped and flagged, so the next GetLoadedData regenerates it from
            // the copied inputs.
            this.Recalculated = false;
            this._needUpdateLoadedData = true;
            this._loadedData = null;
            this._minimumSegmentSize = ixtadorShape._minimumSegmentSize;
            this._closingTolerance = ixtadorShape._closingTolerance;
        }

        /// <summary>
        /// Invalidate loaded hatch data. The hatch data will be generated again on the next update.
        /// </summary>
        public void InvalidateLoadedData()
        {
            // This only sets the flag. Regeneration happens lazily in UpdateLoadedData or
            // GetLoadedData.
            this._needUpdateLoadedData = true;
        }

        /// <summary>
        /// Update loaded hatch data. Hatch data will be generated if it was invalidated before this method call.
        /// </summary>
        public void UpdateLoadedData()
        {
            // Generation runs at most once per invalidation. Later calls return the cached array.
            if (_needUpdateLoadedData)
            {
                this._loadedData = GetHatchData();
                _needUpdateLoadedData = false;
            }
        }
        
        /// <summary>
        /// Get loaded hatch data. Hatch data will be generated within this method if it was invalidated before this method call.
        /// </summary>
        public float[] GetLoadedData()
        {
            this.UpdateLoadedData();

            return this._loadedData;
            
        }

        /// <summary>
        /// Add hatch patterns into this hatch shape.
        /// </summary>
        public void AddHatchPatterns(IEnumerable<HatchPattern> hatchPatternsToAdd)
        {
            this._hatchPatterns.AddRange(hatchPatternsToAdd);
            // Only Recalculated is cleared. Cached loaded data stays until InvalidateLoadedData is
            // called.
            this.Recalculated = false;
        }

        /// <summary>
        /// Add hatch pattern into this hatch shape.
        /// </summary>
        public void AddHatchPatterns(HatchPattern hatchPattern)
        {
            this._hatchPatterns.Add(hatchPattern);
            this.Recalculated = false;
        }

        /// <summary>
        /// Remove all hatch patterns
        /// </summary>
        public void ClearHatchPatterns()
        {
            this._hatchPatterns.Clear();
            this.Recalculated = false;
        }

        /// <summary>
        /// Add boundary shapes into this hatch shape.
        /// </summary>
        public void AddBoundaryShapes(IEnumerable<IxtadorShape> boundaryShapesToAdd)
        {
            foreach (var boundaryShape in boundaryShapesToAdd)
            {

                // Null entries are accepted. Serialize writes them with a false flag, and they
                // come back as null.
                this._boundaryShapes.Add(boundaryShape);

            }
            this.Recalculated = false;
        }

        /// <summary>
        /// Add boundary shapes into this hatch shape.
        /// </summary>
        /// <param name="boundaryShapesToAdd"></param>
        /// <param name="minSegmentSize">MinimumSegmentSize is the smallest segment that will be taken into account when finding closed shapes.</param>
        /// <param name="closingTolerance">ClosingTolerance is the overshoot or gap that is allowed while trying to find closed shapes.</param>
        public void AddBoundaryShapes(IEnumerable<IxtadorShape> boundaryShapesToAdd, float minSegmentSize, float closingTolerance)
        {
            // These values replace the tolerances for the whole hatch, including boundary shapes
            // added earlier.
            _minimumSegmentSize = minSegmentSize;
            _closingTolerance = closingTolerance;
            foreach (var boundaryShape in boundaryShapesToAdd)
            {
                this._boundaryShapes.Add(boundaryShape);
            }
            this.Recalculated = false;
        }

        /// <summary>
        /// Remove all boundary shapes.
        /// </summary>
        public void ClearBoundaryShapes()
        {
            this._boundaryShapes.Clear();
            this.Recalculated = false;
        }
        #endregion

        #region Serialization
        public override void Serialize(System.IO.BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);
            // The write order here is base, associativity, boundaries, then patterns. Deserialize
            // reads in exactly this order.
            writer.Write(this._associativity);
            #region Serialize boundary shapes
            //If the boundary shapes is null write false to the stream to prevent invalid deserializing.
            if (this._boundaryShapes == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                //Write shape count.
                writer.Write(this._boundaryShapes.Count);
                for (int i = 0; i < this._boundaryShapes.Count; ++i)
                {
                    if (this._boundaryShapes[i] == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        // The shape type goes ahead of each shape so that the reader can create
                        // the right class through IxtadorShapeFactory.
                        writer.Write((int)this._boundaryShapes[i].ShapeType);
                        this._boundaryShapes[i].Serialize(writer, serializeVersion);
                    }
                }
            }
            #endregion
            #region Serialize pattern list
            this.SerializePatternList(writer, serializeVersion);
            #endregion
        }

        public override void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
        {
            // Boundaries are appended to the existing list. No boundary flag is written for a null
            // list on the read side, so nothing is added.
            base.Deserialize(reader, deserializeVersion);
            _associativity = reader.ReadBoolean();
            //First read flag to check if boundary shapes exist.
            if (reader.ReadBoolean())
            {
                int count = reader.ReadInt32();
                for (int i = 0; i < count; ++i)
                {
                    //Check if this shape exist.
                    if (reader.ReadBoolean())
                    {
                        IxtadorShape shape = ShapeFactory.CreateShape((IxtadorShapeType)reader.ReadInt32());
                        shape.Deserialize(reader, deserializeVersion);
                        this._boundaryShapes.Add(shape);
                    }
                    else
                    {
                        this._boundaryShapes.Add(null);
                    }
                }
            }
            #region Deserialize pattern list
            // The pattern presence flag is written inside SerializePatternList but consumed here.
            // DeserializePatternList therefore starts at the count.
            if (reader.ReadBoolean())
            {
                this.DeserializePatternList(reader, deserializeVersion);
            }
            #endregion
            // Loaded data is not part of the stream. GetLoadedData regenerates it from the
            // restored inputs.
            _needUpdateLoadedData = true;
        }

        #endregion

        #region Hatch Algorithms
        /// <summary>
        /// Generate the hatch data of this hatch shape.
        /// </summary>
        protected virtual float[] GetHatchData()
        {
            float[] hatchData;
            // Boundaries are exploded and closed only when both tolerances are positive. Otherwise
            // they go to the generator unchanged.
            if (this.MinimumSegmentSize>0
                &&this.ClosingTolerance>0)
            {
                List<IxtadorShape> _explodedShape = new List<IxtadorShape>();
                List<IxtadorShape> _openShapes = new List<IxtadorShape>();

                #region Explode shape first[convert shapes into several lines,circles,and arcs.]

                foreach (var item in BoundaryShapeList)
                {
                    if (item == null)
                    {
                        continue;
                    }
                    float useMinimumSegmentSize = MinimumSegmentSize;
                    if (item.Extender != null)
                    {
                        // A per-shape custom tolerance replaces MinimumSegmentSize for that shape
                        // only.
                        if (item.Extender.IsPropertyRegistered(IxtadorKeyValuePairConst.Key_CustomToleranceValue))
                        {
                            useMinimumSegmentSize = item.Extender.GetProperty<float>(IxtadorKeyValuePairConst.Key_CustomToleranceValue);
                        }
                    }


                    // Strict explode reduces each boundary to lines, circles and arcs, so the
                    // connector sees only primitives.
                    ShapeExplodeResult _explodedResult =
                    ShapeExploder.ExplodeShapes(item, ExplodeOption.Strict, false,
                    useMinimumSegmentSize);
                    _explodedShape.AddRange(_explodedResult.ResultShapes);
                }
                #endregion
                #region Using ArrangeParallelIxtadorPaths2Polygon
                //Split parallels and convert to polygons 
                GapCloseResult result = GapCloser.JoinShapes(
                                    _explodedShape, ClosingTolerance, ClosingOption.LeaveUnclosedShapes, null);



                // Closed and unclosed results are both passed on; _openShapes holds both kinds.
                foreach (var pShape in result.ResultShapes)
                {
                    _openShapes.Add(pShape);
                }
                foreach (IxtadorShape pShape in result.NonJoinedShapes)
                {
                    _openShapes.Add(pShape);
                }
                #endregion

                hatchData = HatchUtil.GetHatchedData(_openShapes, this.PatternList);

                return hatchData;
            }
            else
            {
                hatchData = HatchUtil.GetHatchedData(this.BoundaryShapeList, this.PatternList);

                return hatchData;
            }
        }
        #endregion

        #region internal serialization

        /// <summary>
        /// Serialize the hatch pattern list.
        /// </summary>
        protected virtual void SerializePatternList(System.IO.BinaryWriter writer, float serializeVersion)
        {
            //If the hatch patterns is null write false to the stream to prevent invalid deserializing.
            if (this._hatchPatterns == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                //Write hatch pattern count.
                writer.Write(this._hatchPatterns.Count);
                for (int i = 0; i < this._hatchPatterns.Count; ++i)
                {
                    if (this._hatchPatterns[i] == null)
                    {
                        writer.Write(false);
                    }
                    else
                    {
                        writer.Write(true);
                        // The hatching style goes ahead of each pattern so that
                        // HatchPatternFactory can create the matching subclass.
                        writer.Write((int)this._hatchPatterns[i].Style);

                        this._hatchPatterns[i].Serialize(writer, serializeVersion);
                    }
                }
            }
        }

        /// <summary>
        /// Deserialize the hatch pattern list
        /// </summary>
        protected virtual void DeserializePatternList(System.IO.BinaryReader reader, float deserializeVersion)
        {

            // The count is read directly because the caller has already consumed the presence
            // flag.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                //Check if this pattern exist.
                if (reader.ReadBoolean())
                {
                    HatchPattern hatchPattern = HatchPatternFactory.Create((HatchingStyle)reader.ReadInt32());
                    hatchPattern.Deserialize(reader, deserializeVersion);

                    this._hatchPatterns.Add(hatchPattern);
                }
                else
                {
                    this._hatchPatterns.Add(null);
                }
            }
        }
        #endregion
    }
}
