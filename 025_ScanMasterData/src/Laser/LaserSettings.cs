namespace ScanMaster.Data.Laser
{
    /// <summary>
    /// The settings of one laser type: which laser it is, and its configuration (the ranges of its
    /// properties among them).
    /// </summary>
    public class LaserSettings
    {
        public LaserSettings()
        {
            this.Laser = new LaserIdentity();
            this.Config = new LaserConfiguration();
        }

        public LaserIdentity Laser { get; set; }

        public LaserConfiguration Config { get; set; }

        /// <summary>
        /// Names the laser type.
        /// </summary>
        public class LaserIdentity
        {
            public string Name { get; set; }
        }

        /// <summary>
        /// The laser type's configuration.
        /// </summary>
        public class LaserConfiguration
        {
            public LaserConfiguration()
            {
                this.MinMax = new MinMaxInfo();
            }

            /// <summary>
            /// The smallest and largest value of each laser property.
            /// </summary>
            public MinMaxInfo MinMax { get; set; }
        }
    }
}
