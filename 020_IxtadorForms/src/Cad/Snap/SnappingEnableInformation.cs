using System;

namespace Ixtador.Forms.Cad.Snap
{
	/// <summary>
	/// 스냅 활성화 여부에 대한 정보를 제공하는 클래스입니다.
	/// </summary>
	internal class SnappingEnableInformation
	{
		/// <summary>
		/// Shared by the processor and every technique; each setter raises Changed only when the
		/// value actually differs.
		/// </summary>
		private bool _snappingEnabled;
		private ObjectSnappingTypes _objectSnappingTypesEnabled;
		private SnapTypes _snappingTypesEnabled;
		private EventHandler changed;

		/// <summary>
		/// <see cref="SnappingEnabled"/>를 true로 설정해 <see cref="SnappingEnableInformation"/>의 새 인스턴스를 초기화 하는 생성자 입니다.
		/// </summary>
		public SnappingEnableInformation()
		{
			// A new instance has SnappingEnabled true but no snap types and no object snap types,
			// so nothing snaps until the types are set.
			_snappingEnabled = true;
			_snappingTypesEnabled = SnapTypes.None;
			_objectSnappingTypesEnabled = ObjectSnappingTypes.None;
		}
		/// <summary>
		/// <see cref="SnappingEnableInformation"/>가 변경 되었을 때 발생하는 이벤트 입니다.
		/// </summary>
		public event EventHandler Changed
		{
			// Explicit accessors combine and remove delegates by hand; the setters fire Changed on
			// the thread that sets the property.
			add { changed = (EventHandler)Delegate.Combine(changed, value); }
			remove { changed = (EventHandler)Delegate.Remove(changed, value); }
		}
		/// <summary>
		/// 자동 그리드 스냅 활성화 상태를 설정하는 속성 입니다.
		/// </summary>
		public bool SnappingEnabled
		{
			get { return _snappingEnabled; }
			set
			{
				if (_snappingEnabled != value)
				{
					_snappingEnabled = value;
					OnChanged();
				}
			}
		}
		/// <summary>
		/// 스냅 활성화 작동 방식 설정하는 속성 입니다.
		/// </summary>
		public SnapTypes SnappingTypesEnabled
		{
			get { return _snappingTypesEnabled; }
			set
			{
				if (_snappingTypesEnabled != value)
				{
					_snappingTypesEnabled = value;
					OnChanged();
				}
			}
		}
		/// <summary>
		/// 객체 스냅 유형을 설정하는 속성 입니다.
		/// </summary>
		public ObjectSnappingTypes ObjectSnappingTypesEnabled
		{
			get { return _objectSnappingTypesEnabled; }
			set
			{
				if (_objectSnappingTypesEnabled != value)
				{
					_objectSnappingTypesEnabled = value;
					OnChanged();
				}
			}
		}

		private void OnChanged()
		{
			changed?.Invoke(this, EventArgs.Empty);
		}
	}
}
