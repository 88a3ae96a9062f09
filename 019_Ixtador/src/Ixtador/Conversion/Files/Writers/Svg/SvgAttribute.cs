using System.Collections.Generic;

namespace Ixtador.Conversion.Files.Writers.Svg
{
	/// <summary>
	/// Contains one svg attribute (name value pair in svg files).
	/// </summary>
	public class SvgAttribute
	{
		#region Constructors
		/// <summary>
		/// Initializes instance of the class <see cref="SvgAttribute"/>.
		/// </summary>
		public SvgAttribute()
		{
			// The value list always exists, so Values never returns null.
			this.valueList = new List<ValueInfo>();
		}

		/// <summary>
		/// Initializes instance of the class <see cref="SvgAttribute"/>.
		/// </summary>
		/// <param name="name">The name of the attribute.</param>
		public SvgAttribute(string name)
		{
			this.valueList = new List<ValueInfo>();
			// The name is stored as given. Null is accepted.
			this.name = name;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the name of the attribute.
		/// </summary>
		/// <value>The name of the attribute.</value>
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		/// <summary>
		/// Gets the values of the attribute.
		/// </summary>
		/// <value>The values of the attribute.</value>
		public IList<ValueInfo> Values
		{
			// Returns the live list, so callers add values directly to this attribute.
			get { return this.valueList; }
		}

		#endregion
		
		#region Private fields

		private string name;
		private IList<ValueInfo> valueList;
		#endregion
	}
}
