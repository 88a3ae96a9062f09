namespace WelveVex.Extension.SMAPI.SurfaceMarking
{
    /// <summary>
    /// XYZ component of Axis vector
    /// </summary>
    public class ModelAxisVector
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModelAxisVector"/> class.
        /// </summary>
        public ModelAxisVector()
        {
            // Defaults to the unit Z direction, the axis used when nothing else is set.
            Ui = 0f;
            Uj = 0f;
            Uk = 1f;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelAxisVector"/> class.
        /// </summary>
        /// <param name="ui">The ui.</param>
        /// <param name="uj">The uj.</param>
        /// <param name="uk">The uk.</param>
        public ModelAxisVector(float ui, float uj, float uk)
        {
            // Components are stored as given; nothing normalizes them or rejects a zero vector.
            Ui = ui;
            Uj = uj;
            Uk = uk;
        }
        /// <summary>
        /// Gets or sets the ui.
        /// </summary>
        /// <value>
        /// The ui.
        /// </value>
        public float Ui { get; set; }

        /// <summary>
        /// Gets or sets the uj.
        /// </summary>
        /// <value>
        /// The uj.
        /// </value>
        public float Uj { get; set; }

        /// <summary>
        /// Gets or sets the uk.
        /// </summary>
        /// <value>
        /// The uk.
        /// </value>
        public float Uk { get; set; }
    }
}
