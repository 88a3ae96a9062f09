/*
 * A mutable holder that pairs one result shape with two flags, one marking a laser-property
 * conflict and one an elevation conflict. The shape comes from the constructor, both flags start
 * false, and all three can be replaced through setters.
 */
using Ixtador.Framework.Shapes;

namespace A
{
	internal class ResultShapeModificationInfo
	{
		private IxtadorShape resultShape;

		private bool isLaserPropertyConflicted;

		private bool isElevationConflicted;

		public ResultShapeModificationInfo(IxtadorShape resultShape)
		{
			this.resultShape = resultShape;
		}

		public IxtadorShape ResultShape
		{
			get
			{
				return this.resultShape;
			}
			set
			{
				this.resultShape = value;
			}
		}

		public bool IsLaserPropertyConflicted
		{
			get
			{
				return this.isLaserPropertyConflicted;
			}
			set
			{
				this.isLaserPropertyConflicted = value;
			}
		}

		public bool IsElevationConflicted
		{
			get
			{
				return this.isElevationConflicted;
			}
			set
			{
				this.isElevationConflicted = value;
			}
		}
	}
}
