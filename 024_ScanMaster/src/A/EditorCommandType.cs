namespace A
{
    /// <summary>
    /// The commands an editor is asked whether it supports (CanExecuteEditorCommand) and to run (ExecuteEditorCommand), and that the
    /// shortcut table registers; the shortcut table casts stored command codes to it.
    /// </summary>
    internal enum EditorCommandType
    {
        Undo,
        Redo,
        Cut,
        Copy,
        Paste,
        Delete,
        Find,
        GoTo,
        GoToLine,
        ShowField,
        ZoomIn,
        ZoomOut,
        ZoomWindow,
        ZoomFit,
        FitToScreen,
        PanView,
        RotateView,
        RedrawCmd,
        ReImageCmd,
        Import3DModel,
        Add3DShape,
        Shape3DSelectAll,
        Shape3DDelete,
        Shape3DExport,
        Shape3DLighting,
        Shape3DPanViewport,
        Shape3DRotateViewport,
        Shape3DCanvasOperation,
        SurfaceMarkingToolbar,
        Export,
        Pan,
        RefreshView,
        SelectAll,
        ZoomAll,
        ZoomToSelectedShape,
        Save,
        Comment,
        Uncomment,
        Replace,
        EngravingMarking,
        TilingToolbar
    }
}
