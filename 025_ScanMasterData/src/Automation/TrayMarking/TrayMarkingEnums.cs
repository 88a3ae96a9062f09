namespace ScanMaster.Data.Automation.TrayMarking
{
    public enum ImageSelectionMode
    {
        UseAllImages = 0,
        UseCompositeImage = 1,
        UseSelectedImages = 2
    }

    public enum ScanStartingCell
    {
        LowerLeft = 0,
        UpperLeft = 1,
        LowerRight = 2,
        UpperRight = 3
    }

    /// <summary>
    /// Values start at 1, so a default zero matches no member.
    /// </summary>
    public enum TrayCellSerialMarkingCriteria
    {
        SameForAll = 1,
        CellWise = 2,
        RowWise = 3,
        ColumnWise = 4,
        // The tray's serial data map sets it for its "Auto Increment" choice.
        ScriptDrivenKeyVariable
    }

    /// <summary>
    /// Values start at 1, so zero is not a valid update criterion.
    /// </summary>
    public enum TraySerialUpdateCriteria
    {
        NoChange = 1,
        Increment = 2,
        Reset = 3,
        Hold = 4,
        Resume = 5,
        // The cells the tray script (024's A.OHK) updates a serial variable at.
        RowWithSerialMarking,
        RowWithSerialMarkingAndLastCell,
        LastCellOnly,
        FirstCellOnRow,
        FirstCellOnEachColumn,
        LastCellOnEachColumn,
        StartOfNextRowOrTillThis,
        FirstCellOnRowAfterVeryFirstRow
    }
}
