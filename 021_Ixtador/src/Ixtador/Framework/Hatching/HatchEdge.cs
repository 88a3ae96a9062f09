namespace Ixtador.Framework.Hatching
{
	/// <summary>
	/// An edge that hatch edge points lie on; its direction orders the points along it.
	/// </summary>
	internal class HatchEdge
	{
		private HatchEdgeDirection direction;

		public HatchEdge(HatchEdgeDirection direction)
		{
			this.direction = direction;
		}

		public HatchEdgeDirection Direction
		{
			get
			{
				return direction;
			}
		}
	}
}
