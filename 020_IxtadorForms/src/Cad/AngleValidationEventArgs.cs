namespace Ixtador.Forms.Cad
{
    using System;

    /// <summary>
    /// Used in the <see cref="Ixtador.Forms.UI.RotationDialog.AngleValidate"/> event. Holds information received and 
    /// reported about the number provided by the user.
    /// </summary>
    public class AngleValidationEventArgs : EventArgs
    {
        private bool angleIsValid;
        private float angle;
        private string errorMessage;

        /// <summary>
        /// Initializes a new instance of the <see cref="AngleValidationEventArgs"/> class.
        /// </summary>
        public AngleValidationEventArgs()
            : base()
        {
            // The angle starts out valid; a handler must set AngleIsValid to false and fill
            // ErrorMessage to reject it.
            this.angleIsValid = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AngleValidationEventArgs"/> class.
        /// </summary>
        /// <param name="angleToValidate">An Angle value</param>        
        public AngleValidationEventArgs(float angleToValidate)
            : base()
        {
            // The angle is both the input to check and a value a handler may replace before the
            // dialog reads it back.
            this.angle = angleToValidate;
            this.angleIsValid = true;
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
        /// Gets or sets a Boolean value indicating whether the angle is valid
        /// </summary>
        public bool AngleIsValid
        {
            get { return this.angleIsValid; }
            set { this.angleIsValid = value; }
        }

        /// <summary>
        /// Gets or sets a value of the angle
        /// </summary>
        public float Angle
        {
            get { return this.angle; }
            set { this.angle = value; }
        }
    }
}
