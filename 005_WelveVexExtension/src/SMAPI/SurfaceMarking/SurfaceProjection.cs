namespace WelveVex.Extension.SMAPI.SurfaceMarking
{
    using System.Collections.Generic;
    using WelveVex.ScanDevice;
    using WelveVex.ScanDevice.Base;
    /// <summary> Surface Projection </summary>
    public class SurfaceProjection : SurfaceMarking
    {
        #region Private Members 
        /// <summary>
        /// A Model3D.
        /// </summary>
        Model3D _model3D;

        /// <summary>
        /// A list of all the Model2D.
        /// </summary>
        IList<Model2D> _model2D;
        #endregion
        /// <summary>
        /// Creates a projection onto the given 3D model.
        /// </summary>
        /// <param name="model3D">model3D</param>
        public SurfaceProjection(Model3D model3D)
        {
            this._model3D = model3D;
            // Created here so the other constructors and Add2Dmodel can append without a null
            // check.
            _model2D = new List<Model2D>();
        }
        /// <summary>
        /// Creates a projection of a 2D model onto the given 3D model.
        /// </summary>
        /// <param name="model3D">model3D</param>
        /// <param name="model2D">model2D</param>
        public SurfaceProjection(Model3D model3D, Model2D model2D)
            : this(model3D)
        {
            this._model2D.Add(model2D);
        }
        /// <summary>
        /// Creates a projection of several 2D models onto the given 3D model.
        /// </summary>
        /// <param name="model3D">model3D</param>
        /// <param name="models2D">models2D</param>
        public SurfaceProjection(Model3D model3D, IEnumerable<Model2D> models2D)
            : this(model3D)
        {
            // Order is kept, so the first item of models2D is the one projected.
            foreach (var model2D in models2D)
            {
                this._model2D.Add(model2D);
            }
        }
        /// <summary> Performs the projection. </summary>
        /// <returns> the resulting scan layers, or null if there is nothing to project</returns>
        public override IList<ScanLayer> Perform()
        {
            this.CheckParameter();
            IList<ScanLayer> scanLayerList = null;
            if (this._model3D != null)
            {
                if (this._model2D != null)
                {
                    if (this._model2D.Count > 0)
                    {
                        // Only the first 2D model is projected; any others are kept but do not
                        // affect the result.
                        scanLayerList = ScanDeviceUtility.CreateInvertedConeLayers(
                            this._model3D, this._model2D[0]);
                    }
                }
            }
            // Null, not an empty list, when there is no 3D model or no 2D model.
            return scanLayerList;
        }
        /// <summary>
        /// Add 2Dmodel
        /// </summary>
        /// <param name="model2D">model2D</param>
        [SmapiCppIncluded]
        public void Add2Dmodel(Model2D model2D)
        {
            // Appended at the end, so it is projected only if no model was added before.
            this._model2D.Add(model2D);
        }
    }
}
