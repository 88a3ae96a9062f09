namespace ScanMaster.PropertyViewer.ViewModel.SerialNumber
{
    
    /// <summary>
    /// Class SerializationStateData.
    /// </summary>
    public class SerializationStateData
    {
        #region Constructors



        #endregion

        #region Properties

        /// <summary>
        /// Plain backing field with no change notification, so a bound view does not refresh when
        /// this is set; it starts null until assigned, so readers must handle null.
        /// </summary>
        private string _StateOfIgnoreCharData;
        /// <summary>
        /// Gets or sets the state of ignore character data.
        /// </summary>
        /// <value>The state of ignore character data.</value>
        public string StateOfIgnoreCharData
        {
            get
            {
                return _StateOfIgnoreCharData;
            }
            set
            {
                _StateOfIgnoreCharData = value;
            }
        }

        /// <summary>
        /// Counterpart to the ignore-character state; the two values are set independently and
        /// nothing keeps them consistent.
        /// </summary>
        private string _StateOfWithoutIgnoreCharData;
        /// <summary>
        /// Gets or sets the state of without ignore character data.
        /// </summary>
        /// <value>The state of without ignore character data.</value>
        public string StateOfWithoutIgnoreCharData
        {
            get
            {
                return _StateOfWithoutIgnoreCharData;
            }
            set
            {
                _StateOfWithoutIgnoreCharData = value;
            }
        }
        #endregion
    }
}
