namespace A
{
    /// <summary>
    /// The tray cell editor's canvas (TrayCellEditorControl) as the tray editor drives it: its canvas (H), the tray
    /// fitted into view (D), the zoom typed into the status bar (I) and the ribbon's zoom following
    /// the canvas's (J).
    /// </summary>
    internal interface ITrayCellEditorCanvasHost
    {
        Ixtador.Forms.Cad.ICanvas H { get; }

        void D();

        void I(string value);

        void J();
    }
}
