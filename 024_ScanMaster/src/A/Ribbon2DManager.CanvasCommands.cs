/*
 * Two canvas command interfaces sharing grid, zoom, refresh, redraw, named command and canvas
 * members; the editor interface adds ResetView.
 */
namespace A
{
    using ScanMaster.Data.Laser;


    internal interface ICanvasViewCommands
    {
        void SetGridStyle(Ixtador.Forms.Cad.GridStyle gridStyle);

        void ZoomIn();

        void ZoomOut();

        void ZoomToFit();

        void ZoomToSelection();

        void ZoomToExtents();

        void Refresh();

        Ixtador.Forms.Cad.ICanvas Canvas { get; }

        /// <summary>
        /// Commands run by name, as a string, rather than through a typed call.
        /// </summary>
        void ExecuteCommand(string commandName);

        void Redraw();
    }

    /// <summary>
    /// Differs from ICanvasViewCommands only by ResetView and member order.
    /// </summary>
    internal interface ICanvasEditorCommands
    {
        void SetGridStyle(Ixtador.Forms.Cad.GridStyle gridStyle);
        void ZoomIn();

        void ZoomOut();

        void ZoomToFit();

        void ZoomToSelection();

        void ZoomToExtents();

        void Refresh();

        void ExecuteCommand(string commandName);

        void Redraw();

        void ResetView();

        Ixtador.Forms.Cad.ICanvas Canvas { get; }
        
    }

    
}
