/*
 * Pairs two ShapeJoiningPartInfo objects, both created in the constructor. CopyFrom copies into
 * the existing parts through their own CopyFrom instead of replacing them, so references held
 * elsewhere to either part see the copied values.
 */
namespace A
{
	internal class ShapeJoiningCombinationInfo
	{
		private ShapeJoiningPartInfo firstShapeInfo;

		private ShapeJoiningPartInfo secondShapeInfo;

		public ShapeJoiningCombinationInfo()
		{
			this.firstShapeInfo = new ShapeJoiningPartInfo();
			this.secondShapeInfo = new ShapeJoiningPartInfo();
		}

		public ShapeJoiningPartInfo FirstShapeInfo
		{
			get
			{
				return this.firstShapeInfo;
			}
			set
			{
				this.firstShapeInfo = value;
			}
		}

		public ShapeJoiningPartInfo SecondShapeInfo
		{
			get
			{
				return this.secondShapeInfo;
			}
			set
			{
				this.secondShapeInfo = value;
			}
		}

		/// <summary>
		/// The source and both of its parts must be non-null, or this throws.
		/// </summary>
		public void CopyFrom(ShapeJoiningCombinationInfo source)
		{
			this.firstShapeInfo.CopyFrom(source.firstShapeInfo);
			this.secondShapeInfo.CopyFrom(source.secondShapeInfo);
		}
	}
}
