using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using System.Drawing;

namespace Ixtador.Forms.Cad.Snap
{
	/// <summary>
	/// 객체의 스냅점의 정보를 제공하는 클래스 입니다.
	/// </summary>
	public class ObjectBasicSnapPoint : BasicSnapPoint
	{
		private ObjectSnappingTypes snappingType;

		/// <summary>
		/// <see cref="ObjectSnappingTypes" />에 대한 값을 기본적으로 설정해
		/// <see cref="ObjectBasicSnapPoint" />의 새 인스턴스를 초기화 하는 생성자 입니다.
		/// </summary>
		/// <param name="snapPoint"> 스냅점 값 </param>
		/// <param name="snappingType"> 스냅 방식 </param>
		/// <param name="iActReceiver"> 액션 리시버 </param>
		public ObjectBasicSnapPoint(IxtadorPoint snapPoint, ObjectSnappingTypes snappingType, IActionReceiver iActReceiver)
			: base(snapPoint, iActReceiver)
		{
			this.snappingType = snappingType;
		}

		/// <summary>
		/// 기본적인 점의 형태를 그리는 메서드 입니다.
		/// </summary>
		/// <param name="graphics">그릴 대상의 그래픽</param>
		public override void Draw(IShapeDraw graphics)
		{
			var iActrecv = IActReceiver;
			
			var point = SnapPoint;
			DrawObjectPoint(graphics, point, snappingType, iActrecv);
		}

		/// <summary>
		/// The marker shape depends on the snap type; extension and tracking draw nothing here
		/// because ObjectExtensionTrackSnapPoint draws their lines.
		/// </summary>
		private static float DrawObjectPoint(IShapeDraw graphics, IxtadorPoint pos, ObjectSnappingTypes objectSnapTypeSelected, IActionReceiver iActReceiver)
		{
			// Half of SnapSize in drawing units, so every marker fits inside a square of SnapSize
			// on each side.
			var snapHotLength = iActReceiver.DistanceToReal(iActReceiver.Environment.SnapInfo.SnapMarkerPixelSize) / 2f;
			var gVertexPoints = new IxtadorPoint[3];
			var gCenterCrossPoints = new IxtadorPoint[4];
			// With a null point nothing is drawn, but the half size is still returned.
			if (pos != null)
			{
				graphics.SetDrawingColor(Color.Green.ToArgb());
				graphics.SetLineThickness(2f);

				switch (objectSnapTypeSelected)
				{
					//선분의 끝점
					case ObjectSnappingTypes.EndPoint:
						graphics.DrawRectangle(pos.X - snapHotLength, pos.Y - snapHotLength, pos.X + snapHotLength, pos.Y + snapHotLength);
						break;

					//선분의 중간점
					case ObjectSnappingTypes.MidPoint:
						// Three vertices make a triangle with its apex above the point and its
						// base below.
						gVertexPoints[0] = new IxtadorPoint(pos.X, pos.Y + snapHotLength);
						gVertexPoints[1] = new IxtadorPoint(pos.X + snapHotLength, pos.Y - snapHotLength);
						gVertexPoints[2] = new IxtadorPoint(pos.X - snapHotLength, pos.Y - snapHotLength);
						graphics.DrawPolyline(gVertexPoints, true);
						break;

					//도형의 중심 점
					case ObjectSnappingTypes.Center:
						graphics.DrawCircle(pos.X, pos.Y, snapHotLength);
						graphics.DrawDot(pos.X, pos.Y);
						break;

					//도형의 1/4 각도에 해당하는 점(0,90,180,270도)
					case ObjectSnappingTypes.Quadrant:
						// Four points on the axes at the half size form a diamond around the
						// point.
						gCenterCrossPoints[0] = new IxtadorPoint(pos.X + snapHotLength, pos.Y);
						gCenterCrossPoints[1] = new IxtadorPoint(pos.X, pos.Y + snapHotLength);
						gCenterCrossPoints[2] = new IxtadorPoint(pos.X - snapHotLength, pos.Y);
						gCenterCrossPoints[3] = new IxtadorPoint(pos.X, pos.Y - snapHotLength);
						graphics.DrawPolyline(gCenterCrossPoints, true);
						break;

					case ObjectSnappingTypes.Node:
						graphics.DrawCircle(pos.X, pos.Y, snapHotLength);
						graphics.DrawRectangle(pos.X - snapHotLength, pos.Y - snapHotLength, pos.X + snapHotLength, pos.Y + snapHotLength);
						break;

					case ObjectSnappingTypes.Intersection:
						graphics.DrawLine(pos.X - snapHotLength, pos.Y - snapHotLength, pos.X + snapHotLength, pos.Y + snapHotLength);
						graphics.DrawLine(pos.X + snapHotLength, pos.Y - snapHotLength, pos.X - snapHotLength, pos.Y + snapHotLength);
						break;

					case ObjectSnappingTypes.Extension:
					case ObjectSnappingTypes.Tracking:
						break;
				}
				// The line weight goes back to 1 after any marker so later drawing is not
				// thickened.
				graphics.SetLineThickness(1f);
			}

			return snapHotLength;
		}
	}
}
