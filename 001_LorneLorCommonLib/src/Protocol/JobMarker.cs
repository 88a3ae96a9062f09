namespace LorneLor.CommonLib.Protocol
{
    /// <summary>
    /// Represents a job marker and its definition for a job.
    /// </summary>
    public class JobMarker
    {
        /// <summary>
        /// Identification type.
        /// </summary>
        public const ushort IdMask = 0x8000;

        /// <summary>
        /// Mask for the percentage of completion for a job cycle.
        /// </summary>
        public const ushort PercentMask = 0x7F00;

        /// <summary>
        /// Mask for the object for a marker.
        /// </summary>
        public const ushort ObjectMask = 0xFF;

        /// <summary>
        /// Stores the marker value.
        /// </summary>
        private ushort m_sValue;

        /// <summary>
        /// Gets the numeric representation of the marker value.
        /// </summary>
        public ushort Value
        {
            get 
            { 
                return this.m_sValue; 
            }
        }

		/// <summary>
		/// Default constructor
		/// </summary>
		public JobMarker()
		{
		}

		/// <summary>
		/// Constructor with the numeric representation of the marker
		/// </summary>
		/// <param name="psValue">Marker numeric value (Id, Percent, Object)</param>
		public JobMarker(ushort psValue)
		{
            this.m_sValue = psValue;
		}

        /// <summary>
        /// Constructor with the separated components of a Marker
        /// </summary>
        /// <param name="peMarkType"></param>
        /// <param name="pusPercent"></param>
        /// <param name="pusObjectId"></param>
        public JobMarker(MarkerType peMarkType, ushort pusPercent, ushort pusObjectId)
        {
            // Each setter clears only its own field, so the assignment order does not matter. For
            // example, ObjectPercent, 50, 3 gives 0xB203.
            this.Id = peMarkType;
            this.Percent = pusPercent;
            this.Object = pusObjectId;
        }

        /// <summary>
        /// Get or sets the job marker id.
        /// </summary>
        public MarkerType Id
        {
            get
            {
                // Bit 15 selects the marker kind: 1 means ObjectPercent and 0 means CyclePercent.
                ushort markType = (ushort)((this.m_sValue & JobMarker.IdMask) >> 15);

                if (markType == 1)
                {
                    return MarkerType.ObjectPercent;
                }

                return MarkerType.CyclePercent;
            }

            set
            {
                this.m_sValue &= unchecked((ushort)~JobMarker.IdMask);
                // Only the low bit of the enum value survives the mask. For example, a value of 1
                // sets 0x8000.
                this.m_sValue |= (ushort)(((ushort)value << 15) & JobMarker.IdMask);
            }
        }

        /// <summary>
        /// Gets or sets the job marker percentage (0-100).
        /// </summary>
        public ushort Percent
        {
            get
            {
                return (ushort)((this.m_sValue & JobMarker.PercentMask) >> 8);
            }

            set
            {
                this.m_sValue &= unchecked((ushort)~JobMarker.PercentMask);
                // Seven bits hold the percent, so values above 127 wrap. For example, Percent =
                // 100 stores 0x6400, while 130 reads back as 2.
                this.m_sValue |= (ushort)((value << 8) & JobMarker.PercentMask);
            }
        }

        /// <summary>
        /// Gets or sets the object identification of the marker for the job.
        /// </summary>
        public ushort Object
        {
            get
            {
                return (ushort)(this.m_sValue & JobMarker.ObjectMask);
            }

            set
            {
                this.m_sValue &= unchecked((ushort)~JobMarker.ObjectMask);
                // Only the low byte is kept, so object IDs above 255 are truncated. For example,
                // 0x1234 stores 0x34.
                this.m_sValue |= (ushort)(value & JobMarker.ObjectMask);
            }
        }
    }
}
