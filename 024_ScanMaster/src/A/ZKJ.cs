namespace A
{
    using System.Drawing.Drawing2D;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;
    using ScanMaster.Data.Laser;
    using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;

    

   
}
