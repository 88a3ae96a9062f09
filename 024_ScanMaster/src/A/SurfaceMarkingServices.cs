namespace A
{
    using System;
    using System.Windows.Forms;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;
    using ScanMaster.Data.Project;
    using ScanMaster.AutoBuild;


    /// <summary>
    /// A named group of surface marking models kept in a synced collection with their view models.
    /// </summary>
    internal interface ISurfaceMarkingModelGroup
    {
        string Name { get; }

        ScanMasterDesigner.Framework.Extensions.SyncedCollection<ScanMaster.Data.Image3D.SurfaceMarking.SurfaceMarkingModelData, SurfaceMarkingImageVM> SurfaceMarkingModelDataCollection { get; }
    }
    

    internal interface IRefreshable
    {

        void Refresh();
    }

    /// <summary>
    /// Services the surface marking process needs from its host: the 3D model, viewer and laser
    /// variables.
    /// </summary>
    internal interface ISurfaceMarkingProcessServices
    {
        Model3DEditorVM Associated3DModel { get; }

        bool IsModel3DModified { get; }

        RALVELIO.ThreeDViewer ThreeDViewerControl { get; }

        RALVELIO.SurfaceMarkingViewType SurfaceMarkingViewType { get; }

        double MarkingProceeBreakLength { get; }

        /// <summary>
        /// Runs the action against the given model; the result tells whether it ran.
        /// </summary>
        bool RunWithModel(Action action, SurfaceMarkingImageVM model);

        ScanMaster.Data.Laser.ILaserVariableService LaserVariableService { get; }
    }

    /// <summary>
    /// Services the surface marking process gives its models (SurfaceMarkingImageVM): the 3D viewer, the view type,
    /// the laser variables and the break length; ApplyImageChange runs an action against a model and tells
    /// whether it ran (the surface marking editor SurfaceMarkingEditorVM implements it).
    /// </summary>
    internal interface ISurfaceMarkingImageServices
    {
        bool IsModel3DModified { get; }

        RALVELIO.ThreeDViewer ThreeDViewerControl { get; }

        RALVELIO.SurfaceMarkingViewType SurfaceMarkingViewType { get; }

        double MarkingProceeBreakLength { get; }

        ScanMaster.Data.Laser.ILaserVariableService LaserVariableService { get; }

        bool ApplyImageChange(Action change, SurfaceMarkingImageVM dataVM);
    }

    /// <summary>
    /// What a surface marking shape view model reads from the model that holds it (SurfaceMarkingImageVM): the
    /// model's data, the process and project services and the scan image it is associated with.
    /// </summary>
    internal interface ISurfaceMarkingModelDataServices
    {
        ScanMaster.Data.Image3D.SurfaceMarking.SurfaceMarkingModelData SurfaceMarkingModelData { get; }

        ISurfaceMarkingImageServices SurfaceMarkingProcessServices { get; }

        IScanProjectContext ScanProjectServices { get; }

        ScanMaster.ViewModel.ScanImageVM AssociatedScanImageVM { get; }
    }
}
