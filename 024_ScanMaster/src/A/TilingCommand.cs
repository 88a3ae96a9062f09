namespace A
{
    /// <summary>
    /// The commands of the tiling tab that the tiling panel (PartSizeTilingPanelVM) runs as its editor command
    /// EditorCommandType.TilingToolbar: the optimisations, the join and the views of all the cells, and in cell
    /// mode the same of the cell chosen for editing, and its explode. The cell mode commands come
    /// last.
    /// </summary>
    internal enum TilingCommand
    {
        DirectionalOptimization,
        ShowJumps,
        PathOptimization,
        JoinOperation,
        ShowCutterCompensation,
        ShowMarkingOrder,
        CellModeDirectionalOptimization,
        CellModeShowJumps,
        CellModePathOptimization,
        CellModeJoinOperation,
        CellModeShowCutterCompensation,
        CellModeShowMarkingOrder,
        CellModeExplode
    }
}
