namespace Ixtador.Forms.Cad
{
    using System;

    /// <summary>
    /// Used in the <see cref="RadiusDialog.RadiusValidating"/> event. Holds information received and 
    /// reported about the number provided by the user.
    /// </summary>
    public class LengthValidationEventArgs : EventArgs
    {
        /// <summary>
        /// Unlike the angle arguments, this starts out false, so a handler must set LengthIsValid
        /// to true or the length counts as rejected.
        /// </summary>
        private bool lengthIsValid;
        private float length;
        private string errorMessage;

        /// <summary>
        /// Initializes a new instance of the <see cref="LengthValidationEventArgs"/> class.
        /// </summary>
        public LengthValidationEventArgs()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LengthValidationEventArgs"/> class.
        /// </summary>
        /// <param name="lengthToValidate">A length value</param>        
        public LengthValidationEventArgs(float lengthToValidate)
            : base()
        {
            // LengthIsValid stays false here too; only the handler's answer makes the value
            // acceptable.
            this.length = lengthToValidate;
        }

        /// <summary>
        /// Gets or sets a string value containing an error message if any
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }

        /// <summary>
        /// Gets or sets a Boolean value indicating whether the length is valid
        /// </summary>
        public bool LengthIsValid
        {
            get { return this.lengthIsValid; }
            set { this.lengthIsValid = value; }
        }

        /// <summary>
        /// Gets or sets a value of the Length
        /// </summary>
        public float Length
        {
            get { return this.length; }
            set { this.length = value; }
        }
    }
}
