namespace A
{
    /// <summary>
    /// The states of the tray layout action TrayLayoutAction on the tray editor's canvas.
    /// </summary>
    internal enum TrayLayoutActionState
    {
        /// <summary>Idle: cells are picked, the tray and its hotspots are hit-tested.</summary>
        Idle,
        /// <summary>The tray is dragged, or turned about the reference point.</summary>
        Moving,
        /// <summary>The reference point is being taken.</summary>
        TakingReferencePoint,
        /// <summary>The reference point waits for the click that takes it.</summary>
        AwaitingReferencePoint,
        /// <summary>The reference point's hotspot is selected.</summary>
        ReferencePointSelected,
        /// <summary>The tray's turn is shown before it is taken.</summary>
        PreviewingTurn,
        /// <summary>The tray's offset is shown before it is taken.</summary>
        PreviewingOffset
    }
}
