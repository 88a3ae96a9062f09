/*
 * Gives a surface marking model its process services, project services, associated scan image view
 * model and model data, all read-only.
 */
namespace A
{
    using Ixtador.Framework.Shapes;
    using ScanMaster.Data.Image3D.SurfaceMarking;
    using ScanMaster.ViewModel;

    
    

    
    

    internal interface ISurfaceMarkingModelContext
    {
        ISurfaceMarkingProcessServices SurfaceMarkingProcessServices { get; }

        IScanProjectServices ScanProjectServices { get; }

        ScanImageVM AssociatedScanImageVM { get; }

        SurfaceMarkingModelData SurfaceMarkingModelData { get; }
    }

    

   
}
