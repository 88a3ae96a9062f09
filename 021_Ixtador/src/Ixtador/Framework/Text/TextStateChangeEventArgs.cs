namespace Ixtador.Framework.Text
{
	using System;

	/// <summary>
	/// 텍스트의 상태가 변경 될때 사용하는 이벤트의 정보를 가지는 객체입니다.
	/// </summary>
	public class TextStateChangeEventArgs : EventArgs
	{
		/// <summary>
		/// 생성자
		/// </summary>
		/// <param name="textStateProperty"></param>
		/// <param name="propertyValue"></param>
		public TextStateChangeEventArgs(TextStateProperty textStateProperty, Object propertyValue)
		{
			// Goes through the property setter; the value is stored without checks, and the
			// receiver casts it by the property kind.
			this.TextProperty = textStateProperty;
			this.propVal = propertyValue;
		}

		private TextStateProperty textProperty;
		/// <summary>
		/// Its runtime type depends on TextProperty, e.g. a float for TextHeight or a list of
		/// HatchPattern for HatchPatterns.
		/// </summary>
		private object propVal;

		/// <summary>
		/// 텍스트 상태
		/// </summary>
		public TextStateProperty TextProperty
		{
			get { return textProperty; }
			set { textProperty = value; }
		}

		/// <summary>
		/// 상태 값
		/// </summary>
		public object PropertyValueObject
		{
			get { return propVal; }
			set { propVal = value; }
		}

		public TextStateProperty Property { get { return TextProperty; } set { TextProperty = value; } }
		public object Value { get { return PropertyValueObject; } set { PropertyValueObject = value; } }
	}
}
