using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixtador.Forms.Cad.Snap
{
	/// <summary>
	/// 방향성 스냅을 처리하는 클래스 입니다.
	/// </summary>
	internal class DirectionalSnappingTechnique : ISnappingTechnique
	{
		private IActionReceiver _actReceiver;
		//방향성 스냅의 기준 점 목록
		private List<IxtadorPoint> _directionPoints;
		//타기팅된 방향성 스냅 점 목록
		private List<IxtadorPoint> _targetedDirectionPoints;

		/// <summary>
		/// 주어진 액션 리시버와 스냅 활성화 정보로 <see cref="DirectionalSnappingTechnique"/>를 초기화 하는 생성자 입니다.
		/// </summary>
		/// <param name="actReceiver">스냅에 적용할 액션 리시버</param>
		/// <param name="snappingEnableInformation">스냅 활성화 정보</param>
		public DirectionalSnappingTechnique(IActionReceiver actReceiver, SnappingEnableInformation snappingEnableInformation)
		{
			_directionPoints = new List<IxtadorPoint>();
			_targetedDirectionPoints = new List<IxtadorPoint>();
			_actReceiver = actReceiver;
			snappingEnableInformation.Changed += OnSnappingEnableInformationChanged;
		}

		/// <summary>
		/// Clears both lists in place; the one-argument Initialize then replaces the base list with
		/// a copy of the caller's points.
		/// </summary>
		private void Clear()
		{
			_directionPoints.Clear();
			_targetedDirectionPoints.Clear();
		}

		private bool SnapDirection(CanvasMouseEventArgs mouseEventArgs, IList<BasicSnapPoint> snappedPointList)
		{
			// Without base points there is nothing to measure a polar angle from, so false is
			// returned and no candidate is added.
			bool snapped = false;
			float polarAngle = _actReceiver.Environment.SnapInfo.PolarSnappingStepSize;
			if (_directionPoints.Count > 0)
			{
				float tolerance = _actReceiver.DistanceToReal(_actReceiver.Environment.SnapInfo.SnapMarkerPixelSize);
				IxtadorPoint mousePoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
				// The targeted list is cleared before each search because FindPolarSnapPoint
				// appends the base points it matched into it.
				_targetedDirectionPoints.Clear();
				IxtadorPoint snapPoint;
				snapped = SnapManager.FindPolarSnapPoint(_directionPoints, mousePoint, polarAngle, tolerance, out snapPoint, _targetedDirectionPoints);
				if (snapped && snapPoint != null)
				{
					// PolarSnapPoint keeps a reference to the targeted list, not a copy, so the
					// guide lines it draws follow whatever the next Snap call leaves in that list.
					var polarSnapPoint = new PolarSnapPoint(snapPoint, _targetedDirectionPoints, _actReceiver);
					snappedPointList.Add(polarSnapPoint);
				}
			}
			return snapped;
		}

		private void OnSnappingEnableInformationChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// 방향성 스냅을 초기화 하는 메서드 입니다.
		/// </summary>
		public void Initialize()
		{
			Clear();
		}

		/// <summary>
		/// 방향성 스냅을 위한 점 목록으로 초기화 하는 메서드 입니다.
		/// </summary>
		/// <param name="snapDirectionPoints">방향성 스냅을 위한 점 목록</param>
		public void Initialize(IEnumerable<IxtadorPoint> snapDirectionPoints)
		{
			Clear();
			// ToList copies the points, so later changes to the caller's collection do not change
			// the base points.
			_directionPoints = snapDirectionPoints.ToList();
		}

		/// <summary>
		/// 방향성 스냅 처리를 하는 메서드 입니다.
		/// </summary>
		/// <param name="eventArgs">마우스 이벤트 인자</param>
		/// <param name="snappedPointList">스냅된 점 목록</param>
		/// <returns>스냅 되었으면 true</returns>
		public bool Snap(CanvasMouseEventArgs eventArgs, IList<BasicSnapPoint> snappedPointList)
		{
			return SnapDirection(eventArgs, snappedPointList);
		}

		/// <summary>
		/// 방향성 스냅 처리를 완료하는 메서드 입니다.
		/// </summary>
		public void EndSnapping()
		{
		}
	}
}
