/*
 * Contract giving surface marking code its associated 3D model and modified flag, the 3D viewer
 * control, the current view type, a break length and the laser variable service.
 */
namespace A
{

    using Ixtador.Forms;

    using ScanMaster.Data.Laser;

    using System;

    using RALVELIO;

    internal interface ISurfaceMarkingContext
    {

        ScanMaster.AutoBuild.Model3DEditorVM Associated3DModel { get; }

        bool IsModel3DModified { get; }

        ThreeDViewer ThreeDViewerControl { get; }

        SurfaceMarkingViewType SurfaceMarkingViewType { get; }

        double MarkingProceeBreakLength { get; }

        bool TryExecute(Action method, SurfaceMarkingImageVM memento);

        ILaserVariableService LaserVariableService { get; }

    }
}
