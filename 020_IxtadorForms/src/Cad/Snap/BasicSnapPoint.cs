using Ixtador.Framework;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Snap
{
	/// <summary>
	/// 스냅점을 가지고 있으며 기본 스냅 처리를 설정 한 클래스에 대한 정보를 제공하는 클래스입니다.
	/// </summary>
	public class BasicSnapPoint
	{
		private IxtadorPoint _snapPoint;
		private IActionReceiver _actReceiver;

		/// <summary>
		/// 스냅점과 액션 리시버에 대한 값을 기본적으로 설정해
		/// <see cref="BasicSnapPoint" /> 의 새 인스턴스를 초기화 하는 생성자 입니다.
		/// </summary>
		/// <param name="snapPoint"> 스냅점 값 </param>
		/// <param name="iActReceiver"> 액션 리시버 </param>
		public BasicSnapPoint(IxtadorPoint snapPoint, IActionReceiver iActReceiver)
		{
			_snapPoint = snapPoint;
			_actReceiver = iActReceiver;
		}
		/// <summary>
		/// 스냅점을 받아오거나 설정하는 속성입니다.
		/// </summary>
		public IxtadorPoint SnapPoint
		{
			get { return _snapPoint; }
			set { _snapPoint = value; }
		}
		/// <summary>
		/// 스냅점과 연관된 액션 리시버를 받아오는 속성입니다.
		/// </summary>
		public IActionReceiver IActReceiver => _actReceiver;
		/// <summary>
		/// 기본적인 점의 형태를 그리는 메서드 입니다.
		/// </summary>
		/// <param name="graphics">그릴 대상의 그래픽</param>
		public virtual void Draw(IShapeDraw graphics)
		{
		}	
	}
}
