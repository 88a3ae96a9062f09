/*
 * Contract through which laser settings code reaches the shape document, its unit, laser
 * properties, laser profiles and the property page. Callers can read the document and field size,
 * swap shapes or layers, apply or reset laser properties, and look up or create laser profiles and
 * their variables.
 */
namespace A
{
    using Ixtador.Framework;
    using Ixtador.Framework.Shapes;

    using ScanMaster.Data.Laser;

    using ScanMaster.Data;

    using System.Collections.Generic;

    internal interface ILaserSettingsContext
    {
        ShapeDocument ShapeDocument { get; }
        bool IsActive { get; }
        LaserSettings LaserSettings { get; }
        Unit DocumentUnit { get; }
        /// <summary>
        /// This is the only writable property here; the Apply, Reset and SetDefault methods are
        /// other routes for changing laser properties.
        /// </summary>
        LaserProperties LaserProperties { get; set; }
        PolygonScanningHeadSettings PolygonScanningHeadSettings { get; }
        void Refresh();
        void ReplaceShape(IxtadorShape oldShape, IxtadorShape newShape, ShapeCompositeIndexSearcher searcher);
        void UpdateLayer(IxtadorLayer source, IxtadorLayer target);
        void ApplyLaserProperties(LaserProperties laserProperties);
        IEnumerable<LaserVariable> LaserVariables { get; }
        void ApplyPreference(Unit inputUnit, LaserProperties laserProperties, string preference);
        void UpdateLaserProfile(string name);
        void ResetLaserProperties();
        LaserVariable GetLaserVariable(LaserProfile profile);
        bool ContainsLaserProfile(LaserProfile profile);
        void SetDefaultLaserProperties(LaserProperties laserProperties);
        LaserProfile CreateLaserProfile();
        float FieldSize { get; }
        void UpdatePropertyPage();
        ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.PropertyPageTwoDViewModel GetPropertyPage();
        ILaserVariableService LaserVariableService { get; }
    }


}
