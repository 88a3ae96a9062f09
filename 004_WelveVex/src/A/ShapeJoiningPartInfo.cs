/*
 * Groups the joining info for a shape's start and end with a flag saying whether shape info
 * exists. CopyFrom copies both ends into the existing objects, keeping their references, and
 * leaves IsShapeInfoExist untouched.
 */
namespace A
{
	internal class ShapeJoiningPartInfo
	{
		private ShapeJoiningInfo startEndInfo;

		private ShapeJoiningInfo endEndInfo;

		private bool isShapeInfoExist;

		public ShapeJoiningPartInfo()
		{
			this.startEndInfo = new ShapeJoiningInfo();
			this.endEndInfo = new ShapeJoiningInfo();
		}

		public ShapeJoiningInfo StartEndInfo
		{
			get
			{
				return this.startEndInfo;
			}
			set
			{
				this.startEndInfo = value;
			}
		}

		public ShapeJoiningInfo EndEndInfo
		{
			get
			{
				return this.endEndInfo;
			}
			set
			{
				this.endEndInfo = value;
			}
		}

		public bool IsShapeInfoExist
		{
			get
			{
				return this.isShapeInfoExist;
			}
			set
			{
				this.isShapeInfoExist = value;
			}
		}

		public void CopyFrom(ShapeJoiningPartInfo source)
		{
			this.startEndInfo.CopyFrom(source.startEndInfo);
			this.endEndInfo.CopyFrom(source.endEndInfo);
		}
	}
}
