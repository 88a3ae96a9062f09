/*
 * A three-member ordinal enum and the laser document services an editor needs: the shape document,
 * laser settings, profiles and variables, shape and layer replacement, and a property page
 * factory.
 */
namespace A
{
    using System.Collections.Generic;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;
    using ScanMaster.Data.Project;
    using ScanMaster.Data.Laser;
    using ScanMaster.PropertyViewer.ViewModel;
    using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
    using ScanMaster.PropertyViewer.ShapeTree;


    

    

    internal enum ModelKind
    {
        Value0,
        Value1,
        Value2
    }

    

    /// <summary>
    /// Only CurrentLaserProperties is settable; every other member is read-only or a method.
    /// </summary>
    internal interface ILaserDocumentServices
    {
        ShapeDocument ShapeDocument { get; }

        bool IsDocumentLoaded { get; }

        LaserSettings LaserSettings { get; }

        ScanMaster.Data.Laser.LaserProfile CreateLaserProfile();

        /// <summary>
        /// Profiles are checked for use and mapped to a variable one at a time, while
        /// RemoveLaserProfile goes by name instead.
        /// </summary>
        bool IsLaserProfileUsed(LaserProfile profile);

        LaserVariable GetLaserVariable(ScanMaster.Data.Laser.LaserProfile profile);

        void AddLaserProperties(LaserProperties properties);

        void ClearLaserProperties();

        void RefreshLaserVariables();

        /// <summary>
        /// Replacement takes the old and the new object; shapes also need a
        /// ShapeCompositeIndexSearcher, layers do not.
        /// </summary>
        void ReplaceShape(IxtadorShape oldShape, IxtadorShape newShape, ShapeCompositeIndexSearcher indexSearcher);

        void ReplaceLayer(IxtadorLayer oldLayer, IxtadorLayer newLayer);

        IEnumerable<LaserVariable> LaserVariables { get; }

        void ApplyLaserProperties(Ixtador.Framework.Unit unit, LaserProperties properties, string name);

        void RemoveLaserProfile(string name);

        Ixtador.Framework.Unit DocumentUnit { get; }

        LaserProperties CurrentLaserProperties { get; set; }

        ScanMaster.Data.PolygonScanningHeadSettings PolygonScanningHeadSettings { get; }

        void UpdateLaserProperties(LaserProperties properties);
        ScanMaster.Data.Laser.ILaserVariableService LaserVariableService { get; }

        float MaximumCanvasValue { get; }

        /// <summary>
        /// RefreshLaserVariables and UpdateLaserVariables are separate members, both without
        /// arguments.
        /// </summary>
        void UpdateLaserVariables();

        ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.PropertyPageTwoDViewModel CreatePropertyPage();
    }
}
