using System;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad
{
    /// <summary>
    /// Encapsulates an index change on an Shape object
    /// </summary>
    public class ShapeIndexChangedEventArgs : EventArgs
    {
		/// <summary>
		/// Plain mutable fields. No range check is made, so any int (including negative) is
		/// accepted as an index.
		/// </summary>
		private int m_beforeIndex;
		private int m_afterIndex;
		private IxtadorLayer m_layer;

		#region "Constructors"

		/// <summary>
		/// Default constructor.
		/// </summary>
		public ShapeIndexChangedEventArgs()
		{
		}

		/// <summary>
		/// Constructs new event arguments with strongly typed index information.
		/// </summary>
		/// <param name="layer">Layer on which index changed</param>
		/// <param name="beforeIndex">Index of Shape prior to change.</param>
		/// <param name="afterIndex">Index of Shape after change.</param>
		public ShapeIndexChangedEventArgs(IxtadorLayer layer, int beforeIndex, int afterIndex)
		{
			// The layer is stored as given, without a null check. Handlers should not assume Layer
			// is set, especially when the default constructor was used.
			this.m_layer = layer;
			this.m_beforeIndex = beforeIndex;
			this.m_afterIndex = afterIndex;
		}

		#endregion

		#region "Properties"

		/// <summary>
		/// Gets or sets the index of the Shape prior to the change.
		/// </summary>
		public int BeforeIndex
		{
			// BeforeIndex and AfterIndex are independent values. Nothing here requires them to
			// differ or to be valid positions on Layer.
			get
			{ 
				return m_beforeIndex;
			}
			set
			{
				m_beforeIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets the index of the Shape after the change.
		/// </summary>
		public int AfterIndex
		{
			get
			{ 
				return m_afterIndex;
			}
			set
			{
				m_afterIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="IxtadorLayer"/> that the Shape exists upon.
		/// </summary>
		public IxtadorLayer Layer
		{
			get
			{ 
				return m_layer;
			}
			set
			{
				m_layer = value;
			}
		}

		#endregion
	}
}
