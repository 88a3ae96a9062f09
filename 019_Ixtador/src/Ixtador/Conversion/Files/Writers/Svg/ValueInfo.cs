namespace Ixtador.Conversion.Files.Writers.Svg
{
	/// <summary>
	/// Contains one svg attribute value and its unit.
	/// </summary>
	public struct ValueInfo
	{
		#region Constructors
		/// <summary>
		/// Initializes instance of the struct <see cref="ValueInfo"/>.
		/// </summary>
		/// <param name="attributeValue">The string value.</param>
		/// <param name="unit">The unit of the value.</param>
		public ValueInfo(string attributeValue, string unit)
		{
			this.attributeValue = attributeValue;

			// A null or empty unit becomes "px". Because of this, ValueInfo("1", null) is not
			// equal to ValueInfo("1"), whose unit is empty.
			if (string.IsNullOrEmpty(unit))
				this.unit = "px";
			else
				this.unit = unit;
		}

		/// <summary>
		/// Initializes instance of the struct <see cref="ValueInfo"/>.
		/// </summary>
		/// <param name="attributeValue">The string value.</param>
		public ValueInfo(string attributeValue)
		{
			this.attributeValue = attributeValue;
			// No unit default is applied here. A default(ValueInfo) has null value and unit.
			this.unit = string.Empty;
		}

		#endregion
		#region Properties
		/// <summary>
		/// Gets or sets the attribute value.
		/// </summary>
		/// <value>The attribute value.</value>
		public string AttributeValue
		{
			get { return this.attributeValue; }
			set { this.attributeValue = value; }
		}

		/// <summary>
		/// Gets or sets the unit of the attribute value.
		/// </summary>
		/// <value>The unit of the attribute value.</value>
		public string Unit
		{
			get { return this.unit; }
			set { this.unit = value; }
		}
		#endregion
		#region Equality
		/// <summary>
		/// Determines whether the specified <see cref="ValueInfo"/> is the same
		/// as the current <see cref="ValueInfo"/>.
		/// </summary>
		/// <param name="other">The value to compare with this <see cref="ValueInfo"/>.</param>
		/// <returns>
		/// 	<c>True</c> if the specified <see cref="ValueInfo"/> 
		/// is the same as the current <see cref="ValueInfo"/>; otherwise, <c>false</c>.
		/// </returns>
		public bool Equals( ValueInfo other )
		{
			// Comparison is ordinal and case-sensitive. Two nulls compare as equal.
			if ( this.attributeValue != other.attributeValue )
				return false;

			return this.unit == other.unit;

		}

		/// <summary>
		/// Serves as a hash function for a particular type. <see cref="object.GetHashCode"/> is suitable 
		/// for use in hashing algorithms and data structures like a hash table.
		/// </summary>
		/// <returns>The hash code for this ValueInfo struct.</returns>
		public override int GetHashCode()
		{
            // Equal values have equal string lengths, so the hash agrees with Equals. A null
            // value or unit, as in default(ValueInfo), counts as length zero.
            return (this.attributeValue == null ? 0 : this.attributeValue.Length) ^ (this.unit == null ? 0 : this.unit.Length);
		}

		/// <summary>
		/// Determines whether the specified object is the same as the current <see cref="ValueInfo"/>.
		/// </summary>
		/// <param name="obj">The object to compare with the current <see cref="ValueInfo"/>.</param>
		/// <returns>
		/// 	<c>True</c> if the specified object
		/// is the same as the current <see cref="ValueInfo"/>; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals( object obj )
		{
			// Boxed ValueInfo only. Null or any other type gives false.
			if ( !( obj is ValueInfo ) )
				return false;

			return this.Equals( ( ValueInfo )obj );
		}

		/// <summary>
		/// Determines whether the specified objects are the same.
		/// </summary>
		/// <param name="value1">First value.</param>
		/// <param name="value2">Second value.</param>
		/// <returns>
		/// <c>True</c> if both specified objects are the same; otherwise, <c>false</c>.
		/// </returns>
		public static bool operator ==( ValueInfo value1, ValueInfo value2 )
		{
			return value1.Equals( value2 );
		}

		/// <summary>
		/// Determines whether the specified objects are not the same.
		/// </summary>
		/// <param name="value1">First value.</param>
		/// <param name="value2">Second value.</param>
		/// <returns>
		/// 	<c>True</c> if both specified objects are not the same; otherwise, <c>false</c>.
		/// </returns>
		public static bool operator !=( ValueInfo value1 , ValueInfo value2)
		{
			return !value1.Equals( value2 );
		}

		#endregion
		#region Private fields

		private string attributeValue;
		private string unit;
		#endregion

	}
}
