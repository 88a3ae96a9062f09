namespace Ixtador.Conversion.Files.Readers.DrillFile
{
    /// <summary>
    /// Commands of the Hans drill format; Tool marks the unit lines INCH and METRIC rather than a
    /// tool change.
    /// </summary>
    internal enum HansCommands
    {

        /// <summary>
        /// "Start;"
        /// </summary>
        Start,
        /// <summary>
        /// "A" "I" "R" "K"
        /// </summary>
        MainData,

        /// <summary>
        /// INCH- Inch data ().
        /// METRIC- Metric data (mm).
        /// </summary>
        Tool,

        /// <summary>
        /// T1; T0;
        /// </summary>
        T,

        /// <summary>
        /// "S 7;"						
        /// </summary>
        S,

        /// <summary>
        /// SA
        /// </summary>
        SA,

        /// <summary>
        /// should be no command, instead of this, it behaves "newTextCommando"
        /// </summary>
        Text,

        /// <summary>
        /// CENTER - used to calculate exact placement
        /// </summary>
        Center,
    }
}
