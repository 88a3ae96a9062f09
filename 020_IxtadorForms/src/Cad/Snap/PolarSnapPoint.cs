/*
 * Draws the marker for a polar snap. For each targeted direction point, a green line runs from
 * that point through the snap point and on to an edge of the receiver's clipping rectangle, and a
 * circle marks the snap point. The line's angle chooses the edge, and linear interpolation along
 * the line finds where it ends.
 */
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Util;
using System.Drawing;
using System;
using System.Collections.Generic;

namespace Ixtador.Forms.Cad.Snap
{
	/// <summary>
	/// 방향성 스냅점의 정보를 제공하는 클래스 입니다.
	/// </summary>
	public class PolarSnapPoint : BasicSnapPoint
	{
		/// <summary>
		/// Held by reference. DirectionalSnappingTechnique passes in its own targeted list, which
		/// it clears and refills on its next snap, so this list changes along with it.
		/// </summary>
		private IList<IxtadorPoint> directionPointList;

		/// <summary>
		/// <see cref="BasicSnapPoint"/>에 방향 점 목록을
		/// 추가하여 <see cref="PolarSnapPoint"/>의 새 인스턴스를 초기화 하는 생성자 입니다.
		/// </summary>
		/// <param name="snapPoint"> 스냅점 값 </param>
		/// <param name="directionPointList"> 방향 점 목록 </param>
		/// <param name="iActReceiver"> 액션 리시버 </param>
		public PolarSnapPoint(IxtadorPoint snapPoint, IList<IxtadorPoint> directionPointList, IActionReceiver iActReceiver)
			: base(snapPoint, iActReceiver)
		{
			this.directionPointList = directionPointList;
		}

		/// <summary>
		/// 방향성 스냅점에 대한 형태를 그리는 메서드 입니다.
		/// </summary>
		/// <param name="graphics">그릴 대상의 그래픽</param>
		public override void Draw(IShapeDraw graphics)
		{
			var iActrecv = IActReceiver;
			var point = SnapPoint;
			// Half the snap marker's pixel size, turned into drawing units; it is the radius of
			// the circle around the snap point.
			var radius = iActrecv.DistanceToReal(iActrecv.Environment.SnapInfo.SnapMarkerPixelSize) / 2f;
			if (point != null)
			{
				graphics.SetDrawingColor(Color.Green.ToArgb());
				DrawPolarPoint(graphics, point, radius, iActrecv);
			}
		}

		private void DrawPolarPoint(IShapeDraw graphics, IxtadorPoint pos, float radius, IActionReceiver iActReceiver)
		{
			IxtadorPoint p;
			//타기팅된 방향성 스냅 목록을 돌면서 가상의 선들을 그려준다.
			for (int i = 0; i < directionPointList.Count; i++)
			{
				p = directionPointList[i];
				if (pos != null & p != null)
				{
					// A scratch line from the direction point to the snap point, used only to get
					// its angle and slope.
					IxtadorLine ixtadorLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
					ixtadorLine.StartPoint.Set(directionPointList[i]);
					ixtadorLine.EndPoint.Set(pos.X, pos.Y);
					float xEP1, yEP1, angle;
					xEP1 = pos.X;
					yEP1 = pos.Y;
					angle = Convert.ToSingle(IxtadorMath.GetAngleFromCenter(ixtadorLine.StartPoint, ixtadorLine.EndPoint));
					// The angle falls into one of four 90-degree sectors, each centred on an axis
					// direction, and the line is extended to the clipping edge for that sector:
					// right, top, left or bottom, in that order.
					if ((angle >= 5.497787f) && (angle < 6.2831855f) || (angle >= 0f) && (angle < 0.7853982f))
					{
						xEP1 = iActReceiver.ClippingRectangleRight;
						// A zero run would divide by zero, so in that case yEP1 keeps the snap
						// point's Y.
						if ((ixtadorLine.EndPoint.X - ixtadorLine.StartPoint.X) != 0)
						{
							// For a start of (0,0), a snap point of (10,5) and a right edge at 40,
							// yEP1 = (40-0)/(10-0)*5+0 = 20.
							yEP1 =
								((xEP1 - ixtadorLine.StartPoint.X) / (ixtadorLine.EndPoint.X - ixtadorLine.StartPoint.X)) *
								(ixtadorLine.EndPoint.Y - ixtadorLine.StartPoint.Y) + ixtadorLine.StartPoint.Y;
						}
					}
					else if ((angle >= 0.7853982f) && (angle < 2.3561945f))
					{
						yEP1 = iActReceiver.ClippingRectangleTop;
						// Same guard for a zero rise: xEP1 keeps the snap point's X.
						if ((ixtadorLine.EndPoint.Y - ixtadorLine.StartPoint.Y) != 0)
						{
							xEP1 =
								((yEP1 - ixtadorLine.StartPoint.Y) / (ixtadorLine.EndPoint.Y - ixtadorLine.StartPoint.Y)) *
								(ixtadorLine.EndPoint.X - ixtadorLine.StartPoint.X) + ixtadorLine.StartPoint.X;
						}
					}
					else if ((angle >= 2.3561945f) && (angle < 3.9269907f))
					{
						xEP1 = iActReceiver.ClippingRectangleLeft;
						if ((ixtadorLine.EndPoint.X - ixtadorLine.StartPoint.X) != 0)
						{
							yEP1 =
								((xEP1 - ixtadorLine.StartPoint.X) / (ixtadorLine.EndPoint.X - ixtadorLine.StartPoint.X)) *
								(ixtadorLine.EndPoint.Y - ixtadorLine.StartPoint.Y) + ixtadorLine.StartPoint.Y;
						}
					}
					else if ((angle >= 3.9269907f) && (angle < 5.497787f))
					{
						yEP1 = iActReceiver.ClippingRectangleBottom;
						if ((ixtadorLine.EndPoint.Y - ixtadorLine.StartPoint.Y) != 0)
						{
							xEP1 =
								((yEP1 - ixtadorLine.StartPoint.Y) / (ixtadorLine.EndPoint.Y - ixtadorLine.StartPoint.Y)) *
								(ixtadorLine.EndPoint.X - ixtadorLine.StartPoint.X) + ixtadorLine.StartPoint.X;
						}
					}
					graphics.SaveLineStyle();
					graphics.DrawLine(ixtadorLine.StartPoint.X, ixtadorLine.StartPoint.Y, xEP1, yEP1);
					graphics.DrawCircle(pos.X, pos.Y, radius);
					graphics.RestoreLineStyle();
				}
			}
		}
	}
}
