using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using System.Collections.Generic;
using System.Drawing;

namespace Ixtador.Forms.Cad.Snap
{
	/// <summary>
	/// 객체 형상의 추가점을 가지며 필요한 스냅처리 정보를 제공 하는 클래스 입니다.
	/// </summary>
	public class ObjectExtensionTrackSnapPoint : BasicSnapPoint
	{
		private IList<IxtadorShape> extendedTrackedShapes;
		private ObjectSnappingTypes snappingType;

		/// <summary>
		/// <see cref="BasicSnapPoint" />를 기본으로 하며, 추가된 추적 객체 연장에
		/// 대한 값을 기본적으로 설정해 <see cref="ObjectExtensionTrackSnapPoint"/>의 새 인스턴스를 초기화 하는 생성자 입니다.
		/// </summary>
		/// <param name="snapPoint"> 스냅점 값 </param>
		/// <param name="extendedTrackedShapes"> 추적 객체 연장 </param>
		/// <param name="snappingType"> 스냅 방식 </param>
		/// <param name="iActReceiver"> 액션 리시버 </param>
		public ObjectExtensionTrackSnapPoint(IxtadorPoint snapPoint, IList<IxtadorShape> extendedTrackedShapes, ObjectSnappingTypes snappingType, IActionReceiver iActReceiver)
			: base(snapPoint, iActReceiver)
		{
			this.extendedTrackedShapes = extendedTrackedShapes;
			this.snappingType = snappingType;
		}

		/// <summary>
		/// 추가 추적 스냅점에 대한 형태를 그리는 메서드 입니다.
		/// </summary>
		/// <param name="graphics">그릴 대상의 그래픽</param>
		public override void Draw(IShapeDraw graphics)
		{
			var iActrecv = IActReceiver;

			var point = SnapPoint;
			var radius = iActrecv.DistanceToReal(iActrecv.Environment.SnapInfo.SnapMarkerPixelSize) / 2f;
			// This is a bit test, so a combined flag value passes here, yet DrawTrackingPoint
			// draws lines only for an exact Tracking or Extension value.
			if (((int)snappingType & (int)(ObjectSnappingTypes.Tracking | ObjectSnappingTypes.Extension)) > 0)
				DrawTrackingPoint(graphics, radius, point, snappingType);
		}

		private void DrawTrackingPoint(IShapeDraw graphics, float snapHotLength, IxtadorPoint pos, ObjectSnappingTypes objectSnapTypeSelected)
		{
			if (extendedTrackedShapes != null)
			{
				// The line style is saved and restored around the dashed and solid pens so the
				// caller's style survives.
				graphics.SaveLineStyle();
				//가장 먼저 추적선을 그려준다.
				for (int i = 0; i < extendedTrackedShapes.Count; i++)
				{
					var shape = extendedTrackedShapes[i];
					if (objectSnapTypeSelected == ObjectSnappingTypes.Tracking)
					{
						graphics.SetDrawingColor(Color.Green.ToArgb()); graphics.DisableDashMode();
						graphics.DrawShapes(shape);
					}

					if (objectSnapTypeSelected == ObjectSnappingTypes.Extension)
					{
						graphics.SetDrawingColor(Color.Green.ToArgb()); graphics.EnableDashMode();
						graphics.DrawShapes(shape);
					}
				}

				// The circle at the snapped point is drawn even when the shape list is empty, but
				// only when that list is not null.
				if (pos != null)
				{
					//추적선을 그린후 추적선의 끝점에 원을 그려준다.
					graphics.SetDrawingColor(Color.Green.ToArgb()); graphics.EnableDashMode();
					graphics.DrawCircle(pos.X, pos.Y, snapHotLength);
				}

				graphics.RestoreLineStyle();
			}
		}
	}
}
