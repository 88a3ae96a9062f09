namespace A
{
    /// <summary>
    /// The tray cell editor's canvas (TrayCellEditorControl) as the tray editor drives it: its canvas (CellCanvas), the tray
    /// fitted into view (FitTraySizeInView), the zoom typed into the status bar (ZoomTo) and the ribbon's zoom following
    /// the canvas's (UpdateRibbonZoom).
    /// </summary>
    internal interface ITrayCellEditorCanvasHost
    {
        Ixtador.Forms.Cad.ICanvas CellCanvas { get; }

        void FitTraySizeInView();

        void ZoomTo(string value);

        void UpdateRibbonZoom();
    }
}
