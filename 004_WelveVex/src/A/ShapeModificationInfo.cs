/*
 * Collects primary and secondary shape lists together with a list of result entries, each a shape
 * with its conflict flags. All three lists are created once and exposed as IList without setters,
 * so callers fill them in place.
 */
using System.Collections.Generic;
using Ixtador.Framework.Shapes;

namespace A
{
	internal class ShapeModificationInfo
	{
		private List<ResultShapeModificationInfo> resultShapeInfoList;

		private List<IxtadorShape> primaryShapeList;

		private List<IxtadorShape> secondaryShapeList;

		public ShapeModificationInfo()
		{
			this.resultShapeInfoList = new List<ResultShapeModificationInfo>();
			this.primaryShapeList = new List<IxtadorShape>();
			this.secondaryShapeList = new List<IxtadorShape>();
		}

		public IList<ResultShapeModificationInfo> ResultShapeInfoList
		{
			get
			{
				return this.resultShapeInfoList;
			}
		}

		public IList<IxtadorShape> PrimaryShapeList
		{
			get
			{
				return this.primaryShapeList;
			}
		}

		public IList<IxtadorShape> SecondaryShapeList
		{
			get
			{
				return this.secondaryShapeList;
			}
		}
	}
}
