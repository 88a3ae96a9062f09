using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;
using System.Drawing;
using ObjectSnappingTechnique = A.ObjectSnappingTechnique;

namespace Ixtador.Forms.Cad.Snap
{
	/// <summary>
	/// 도형의 그리기에서 스냅을 사용하기 위한 도우미 클래스에 대한 정보를 제공하는 클래스 입니다.
	/// </summary>
	public class SnapProcessor : ICanvasSnap
	{
		private IActionReceiver _actReceiver;
		private SnappingEnableInformation _snappingEnableInformation;

		//자동 그리드 스냅에 관련된 인스턴스
		private ISnappingTechnique _basicSnappingTechnique;
		//객체 스냅에 관련된 인스턴스
		private ISnappingTechnique _objectSnappingTechnique;
		//방향성 스냅에 관련된 인스턴스
		private ISnappingTechnique _directionalSnappingTechnique;

		//Snap처리를 상용했는지 확인하는 플래그
		private bool _snappingProcessed;
		//방향 스냅의 Peek대상, 타기팅된 대상을 저장하는 수납공간
		private BasicSnapPoint PeekPointItemObject;
		//객체 툴팁과 추적선 표시 목록
		private IList<ObjectSnapPoint> _objectSnapPointList;
	
		/// <summary>
		/// 주어진 액션 리시버와 함께 스냅을 처리하는 <see cref="SnapProcessor"/> 초기화 하는 생성자 입니다.
		/// </summary>
		/// <param name="actReceiver">스냅에 적용할 액션 리시버</param>
		public SnapProcessor(IActionReceiver actReceiver)
		{
			// Both constructors build the same shared SnappingEnableInformation and hand it to all
			// three techniques, so a property set on this processor reaches every technique at
			// once.
			_actReceiver = actReceiver;
			_snappingEnableInformation = new SnappingEnableInformation();
			
			// The object-snap list is created here and passed by reference to the object
			// technique; Draw reads the same instance to draw its cross markers.
			_objectSnapPointList = new List<ObjectSnapPoint>();
			_basicSnappingTechnique = new AutoGridSnappingTechnique(_actReceiver, _snappingEnableInformation);
			_objectSnappingTechnique = new ObjectSnappingTechnique(_actReceiver, _snappingEnableInformation, _objectSnapPointList);
			_directionalSnappingTechnique = new DirectionalSnappingTechnique(_actReceiver, _snappingEnableInformation);
		}

		/// <summary>
		/// 주어진 액션 리시버와 함께 스냅을 처리하는 <see cref="SnapProcessor"/> 초기화 하는 생성자 입니다.
		/// </summary>
		/// <param name="actReceiver">스냅에 적용할 액션 리시버</param>
		/// <param name="objectSnappingPointAddingFunction">객체 스냅의 스냅점 추가시 추가 처리를 하기 위한 이벤트 핸들러</param>
		public SnapProcessor(IActionReceiver actReceiver, EventHandler<ObjectSnappingEventArgs> objectSnappingPointAddingFunction)
		{
			_actReceiver = actReceiver;
			_snappingEnableInformation = new SnappingEnableInformation();

			_objectSnapPointList = new List<ObjectSnapPoint>();
			_basicSnappingTechnique = new AutoGridSnappingTechnique(_actReceiver, _snappingEnableInformation);
			_objectSnappingTechnique = new ObjectSnappingTechnique(_actReceiver, _snappingEnableInformation, _objectSnapPointList, objectSnappingPointAddingFunction);
			_directionalSnappingTechnique = new DirectionalSnappingTechnique(_actReceiver, _snappingEnableInformation);
		}


		/// <summary>
		/// Snap과 관련된 것을 초기화 하는 메서드입니다.
		/// </summary>
		public void Initialize()
		{
			_basicSnappingTechnique.Initialize();
			_objectSnappingTechnique.Initialize();
			_directionalSnappingTechnique.Initialize();

			// Draw only paints markers while this flag is set; every Initialize overload sets it
			// and EndSnapping clears it.
			_snappingProcessed = true;
		}

		/// <summary>
		/// 방향성 스냅을 위한 점이 들어간것으로 Snap과 관련된 것을 초기화 하는 메서드입니다.
		/// </summary>
		/// <param name="snapDirectionPoints">방향성 스냅을 위한 점 목록</param>
		public void Initialize(IEnumerable<IxtadorPoint> snapDirectionPoints)
		{
			_basicSnappingTechnique.Initialize(snapDirectionPoints);
			_objectSnappingTechnique.Initialize(snapDirectionPoints);
			_directionalSnappingTechnique.Initialize(snapDirectionPoints);

			_snappingProcessed = true;
		}

		/// <summary>
		/// 객체 스냅 리스트가 들어간 것으로 Snap과 관련된 것을 초기화 하는 메서드입니다.
		/// </summary>
		/// <param name="objectSnapPointList">객체 스냅 리스트</param>
		public void Initialize(IEnumerable<ObjectSnapPoint> objectSnapPointList)
		{
			_basicSnappingTechnique.Initialize();
			_objectSnappingTechnique.Initialize();
			((ObjectSnappingTechnique)_objectSnappingTechnique).SetExtraSnapPoints(objectSnapPointList);
			_directionalSnappingTechnique.Initialize();

			_snappingProcessed = true;
		}
		
		/// <summary>
		/// 객체 스냅 리스트와 방향성 스냅을 위한 점이 들어간것으로 Snap과 관련된 것을 초기화 하는 메서드입니다.
		/// </summary>
		/// <param name="snapDirectionPoints">방향성 스냅을 위한 점 목록</param>
		/// <param name="objectSnapPointList">객체 스냅 리스트</param>
		public void Initialize(IEnumerable<IxtadorPoint> snapDirectionPoints, IEnumerable<ObjectSnapPoint> objectSnapPointList)
		{
			_basicSnappingTechnique.Initialize(snapDirectionPoints);
			_objectSnappingTechnique.Initialize(snapDirectionPoints);
			((ObjectSnappingTechnique)_objectSnappingTechnique).SetExtraSnapPoints(objectSnapPointList);
			_directionalSnappingTechnique.Initialize(snapDirectionPoints);

			_snappingProcessed = true;
		}

		/// <summary>
		/// 스냅 처리를 하는 메서드 입니다.
		/// </summary>
		/// <param name="mouseEventArgs">마우스 이벤트 인자</param>
		public void Snap(CanvasMouseEventArgs mouseEventArgs)
		{
			// The previous peek is dropped first, so a move with no candidates leaves the mouse
			// position unchanged and Draw paints no stale marker.
			PeekPointItemObject = null;

			// Every enabled technique appends its candidates to this one shared collection before
			// the nearest one is picked below.
			var snapPointsList = SnapManager.PlainPointsCollection;

			// The checks are bit tests, so several snap types can be active together and each one
			// adds its own candidates.
			if ((_snappingEnableInformation.SnappingTypesEnabled & SnapTypes.Grid) > 0)
				_basicSnappingTechnique.Snap(mouseEventArgs, snapPointsList);

			if ((_snappingEnableInformation.SnappingTypesEnabled & SnapTypes.Object) > 0)
				_objectSnappingTechnique.Snap(mouseEventArgs, snapPointsList);

			if ((_snappingEnableInformation.SnappingTypesEnabled & SnapTypes.Polar) > 0)
				_directionalSnappingTechnique.Snap(mouseEventArgs, snapPointsList);

			//스냅 점 목록으로부터 Peek 아이템을 찾는 수순입니다.
			float minDistance = float.MaxValue;
			float minObjectSnapDistance = float.MaxValue;
			int minDistanceIndex = -1;
			int minDistanceObjectSnapIndex = -1;
			for (int i = 0; i < snapPointsList.Count; i++)
			{
				var pItem = snapPointsList[i];
				float distance = IxtadorPoint.DistanceBetweenTwoPoints(pItem.SnapPoint, mouseEventArgs.X, mouseEventArgs.Y);
				if (distance < minDistance)
				{
					minDistanceIndex = i;
					minDistance = distance;
				}

				// The nearest object snap point is tracked apart from the overall nearest, because
				// it wins even when a grid or polar point lies closer.
				if (pItem is ObjectBasicSnapPoint && distance < minObjectSnapDistance)
				{
					minDistanceObjectSnapIndex = i;
					minObjectSnapDistance = distance;
				}
			}

			//가장 가까운 스냅점의 탐색을 완료했으니 해당 스냅점을 설정합니다.
			if (minDistanceObjectSnapIndex >= 0)
				PeekPointItemObject = snapPointsList[minDistanceObjectSnapIndex];
			else if (minDistanceIndex >= 0)
				PeekPointItemObject = snapPointsList[minDistanceIndex];


			if (PeekPointItemObject != null)
			{
				var peekPoint = PeekPointItemObject.SnapPoint;
				// The event arguments are overwritten in place, so later handlers see the snapped
				// position rather than the cursor position.
				mouseEventArgs.X = peekPoint.X;
				mouseEventArgs.Y = peekPoint.Y;
			}

		}
		/// <summary>
		/// 스냅 처리를 하기위한 텍스트 라벨등을 그리는 메서드 입니다.
		/// </summary>
		/// <param name="graphics">그릴 대상 그래픽</param>
		public void Draw(IShapeDraw graphics)
		{
			if (_snappingProcessed == true)
			{
				// SnapSize is turned into drawing units and halved, so it is the full width of a
				// marker; a SnapSize of 10 gives a half-width of 5.
				float radius = _actReceiver.DistanceToReal(_actReceiver.Environment.SnapInfo.SnapMarkerPixelSize) / 2f;

				//객체 스냅이 한개 이상 되어 있으면...
				if (_objectSnapPointList.Count > 0)
				{
					//스냅 객체에 놓은 점일 경우 추가 점만 그려준다.
					if ((_snappingEnableInformation.ObjectSnappingTypesEnabled & (ObjectSnappingTypes.Extension | ObjectSnappingTypes.Tracking | ObjectSnappingTypes.Parallel)) > 0)
					{
						graphics.SetDrawingColor(Color.Green.ToArgb());
						graphics.SetLineThickness(2f);

						for (int i = 0; i < _objectSnapPointList.Count; i++)
						{
							var item = _objectSnapPointList[i];
							graphics.DrawLine(item.X, item.Y - radius, item.X, item.Y + radius);
							graphics.DrawLine(item.X - radius, item.Y, item.X + radius, item.Y);
						}
						// The line weight is put back to 1 so later drawing does not inherit the
						// marker weight.
						graphics.SetLineThickness(1f);
					}
				}

				//Peek된 놈이 있을 경우 다시 그려줘야 한다.
				if (PeekPointItemObject != null)
				{
					// The peek point is drawn last so its marker sits on top of the crosses.
					PeekPointItemObject.Draw(graphics);
				}

			}
		}
		/// <summary>
		/// 스냅 처리를 완료하는 메서드 입니다.
		/// </summary>
		public void EndSnapping()
		{
			_snappingProcessed = false;
			// Only the object technique needs explicit clean-up; the others are cleared by the
			// next Initialize.
			_objectSnappingTechnique.EndSnapping();
		}

		/// <summary>
		/// 자동 그리드 스냅 활성화 상태를 지정하는 속성 입니다.
		/// </summary>
		public bool SnappingEnabled
		{
			get { return _snappingEnableInformation.SnappingEnabled; }
			set { _snappingEnableInformation.SnappingEnabled = value; }
		}

		/// <summary>
		/// 객체 스냅 유형이 지정되어 있는가를 확인 하는 속성 입니다.
		/// </summary>
		public ObjectSnappingTypes ObjectSnappingTypesEnabled
		{
			get { return _snappingEnableInformation.ObjectSnappingTypesEnabled; }
			set { _snappingEnableInformation.ObjectSnappingTypesEnabled = value; }
		}

		/// <summary>
		/// 스냅 활성화 작동 방식을 지정하는 속성 입니다.
		/// </summary>
		public SnapTypes SnappingTypesEnabled
		{
			get { return _snappingEnableInformation.SnappingTypesEnabled; }
			set { _snappingEnableInformation.SnappingTypesEnabled = value; }
		}

	}
}
