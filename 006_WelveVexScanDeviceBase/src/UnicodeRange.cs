namespace WelveVex.ScanDevice.Base
{
    using System.Runtime.InteropServices;


    /// <summary>
    /// Represents a COM visible class for the unicode range.
    /// </summary>
    [ComVisible(true)]
	[ClassInterface (ClassInterfaceType.AutoDual)]
    public class UnicodeRange
    {
        private char startingCharacter;
        /// <summary>
        /// A property that gets or sets the starting character value.
        /// </summary>
        public char StartingCharacter
        {
            get { return startingCharacter; }
            set { startingCharacter = value; }
        }

        private char endingCharacter;
        /// <summary>
        /// A property that gets or sets the ending character value.
        /// </summary>
        public char EndingCharacter
        {
            get { return endingCharacter; }
            set { endingCharacter = value; }
        }

        /// <summary>
        /// Initializes a new instance of the UnicodeRange class.
        /// </summary>
        public UnicodeRange()
        {
        }

        /// <summary>
        /// Instance of the object. Initializes the starting character and ending character with the given values.
        /// </summary>
        /// <param name="startingCharacter">
        /// A parameter used to initialize the startingCharacter property.
        /// </param>
        /// <param name="endingCharacter">
        /// A parameter used to initialize the endingCharacter property.
        /// </param>
        public UnicodeRange(char startingCharacter, char endingCharacter)
        {
            // No check is made that the starting character is not after the ending one.
            this.startingCharacter = startingCharacter;
            this.endingCharacter = endingCharacter;
        }
    }
}
