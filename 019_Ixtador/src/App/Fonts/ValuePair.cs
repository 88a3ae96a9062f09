namespace App.Fonts
{
	/// <summary>
	/// Represents a plot point for arbitrary pointshape usage.
	/// </summary>
	internal struct ValuePair
	{
		private int pointshapeId;
		private float floatValue;

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="pointshapeId">GCM pointshape identifier.</param>
		/// <param name="ellipticalArcsAutomaticTextScale">Automatic text scale for text added to Elliptic Arcs.</param>
		public ValuePair(int pointshapeId, float ellipticalArcsAutomaticTextScale)
		{
			// The float is stored as given. There is no range check.
			this.pointshapeId = pointshapeId;
			this.floatValue = ellipticalArcsAutomaticTextScale;
		}

		/// <summary>
		/// Gets GCM pointshape identifier.
		/// </summary>
		public int PointshapeId
		{
			get
			{
				return this.pointshapeId;
			}
		}

		/// <summary>
		/// Gets/sets the automatic text scale to use with text plotted for elliptic arcs.
		/// </summary>
		public float FloatValue
		{
			get
			{
				return this.floatValue;
			}
			set
			{
				this.floatValue = value;
			}
		}
	}
}
