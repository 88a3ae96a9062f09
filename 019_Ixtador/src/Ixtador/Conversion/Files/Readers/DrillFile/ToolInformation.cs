namespace Ixtador.Conversion.Files.Readers.DrillFile
{
    /// <summary>
    /// A tool of a drill file, known by its name (compared ignoring case), with the values the file
    /// gives for it. It is a value type: a changed copy must be stored back into the tool list.
    /// </summary>
    internal struct ToolInformation
    {
        public string toolName;

        private float spindleFeedRate;
        private float toolCircumference;
        private float drillPenetrationDepthOffset;

        public float SpindleFeedRate
        {
            get { return spindleFeedRate; }
            set { spindleFeedRate = value; }
        }

        public float ToolCircumference
        {
            get { return toolCircumference; }
            set { toolCircumference = value; }
        }

        public float DrillPenetrationDepthOffset
        {
            get { return drillPenetrationDepthOffset; }
            set { drillPenetrationDepthOffset = value; }
        }
    }
}
