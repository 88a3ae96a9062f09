namespace A
{
    using System.Drawing.Drawing2D;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;
    using ScanMaster.Data.Laser;
    using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
    using System.Collections.Generic;
    using Ixtador.Framework;
    using ScanMaster.Data;

    

   
    /// <summary>
    /// What the laser panel (LaserPropertiesPanelVM) asks of the image it edits: the image's document, laser settings
    /// and variables, and the undoable changes of shapes, layers and the image's own laser
    /// properties (the image's laser property binder implements it).
    /// </summary>
    internal interface ILaserPropertyBinder
    {
        ShapeDocument ShapeDocument { get; }

        /// <summary>
        /// Frequencies are shown instead of pulse periods.
        /// </summary>
        bool ShowModulationAsFrequency { get; }

        LaserSettings LaserSettings { get; }

        Unit CurrentUnit { get; }

        /// <summary>
        /// The image's own laser properties (what shapes and layers without theirs use).
        /// </summary>
        LaserProperties ImageLaserProperties { get; set; }

        PolygonScanningHeadSettings PolygonScanningHeadSupportData { get; }

        /// <summary>
        /// The laser variable of the selection changed.
        /// </summary>
        void LaserSettingChanged();

        void ShapePropertyChanged(IxtadorShape shapeBefore, IxtadorShape shape, ShapeCompositeIndexSearcher searcher);

        void LayerPropertyChanged(IxtadorLayer layerBefore, IxtadorLayer layer);

        /// <summary>
        /// The image's own laser properties changed from the given ones.
        /// </summary>
        void ImageLaserPropertiesChanged(LaserProperties previousProperties);

        IEnumerable<LaserVariable> LaserVariables { get; }

        void IssueNewToken(string commandDescription);

        void ReturnToken();

        LaserVariable AddLaserVariable(LaserProfile laserProfile);

        bool CanBind(LaserProfile laserProfile);

        void SaveMaterialToLibraryEditor(LaserProperties laserProperties);

        LaserProfile LoadMaterialLibraryEditor();

        void UpdatePropertyPageUi(Unit unit, LaserProperties laserProperties, string message);

        /// <summary>
        /// An image's raster settings changed with its laser properties.
        /// </summary>
        void ImageRasterSettingsChanged();

        ILaserVariableService LaserVariableService { get; }
    }
}
