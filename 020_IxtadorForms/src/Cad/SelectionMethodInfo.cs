using Ixtador.Framework.Shapes;
using System;

namespace Ixtador.Forms.Cad
{
	/// <summary>
	/// Object containing information about a selection action
	/// </summary>
	public class SelectionMethodInfo
	{
		#region Private Variables
		/// <summary>
		/// Global point clicked
		/// </summary>
		private IxtadorPoint clickedPoint;

		/// <summary>
		/// World coordinates of the cross window
		/// </summary>
		private IxtadorRectangle crossWindow;

		/// <summary>
		/// Selection method
		/// </summary>
		private SelectionMethods selMethod;
		#endregion
		#region Public Methods
		/// <summary>
		/// Property that gets or sets the point clicked
		/// </summary>
		public IxtadorPoint ClickedPoint
		{
			// Holds whatever point was assigned; no copy or validation is made.
			get { return this.clickedPoint; }
			set { this.clickedPoint = value; }
		}

		/// <summary>
		/// Property that gets or sets the cross window
		/// </summary>
		public IxtadorRectangle CrossWindow
		{
			// The rectangle is stored as assigned and holds world coordinates for a window
			// selection.
			get { return this.crossWindow; }
			set { this.crossWindow = value; }
		}

		/// <summary>
		/// Property that gets or sets the selection method
		/// </summary>
		public SelectionMethods SelectedMethod
		{
			// The selection method is independent of the point and window; no consistency between
			// them is enforced here.
			get { return this.selMethod; }
			set { this.selMethod = value; }
		}
		#endregion
	}
}
