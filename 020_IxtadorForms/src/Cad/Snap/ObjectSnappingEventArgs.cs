using System;
using System.Collections.Generic;

namespace Ixtador.Forms.Cad.Snap
{
	/// <summary>
	/// Raised while object snapping looks for candidates: the handler adds its own snap points
	/// to ObjectSnapPoints.
	/// </summary>
	public class ObjectSnappingEventArgs : EventArgs
	{
		private IList<ObjectSnapPoint> objectSnapPoints = new List<ObjectSnapPoint>();

		public IList<ObjectSnapPoint> ObjectSnapPoints
		{
			get { return objectSnapPoints; }
			set { objectSnapPoints = value; }
		}
	}
}
