namespace Ixtador.Framework.Text
{
	using System;

	/// <summary>
	/// Variable이 발견되었을때 발생하는 이벤트의 정보를 가지는 객체입니다.
	/// </summary>
	public class VariableAppendEventArgs : EventArgs
	{
		/// <summary>
		/// The handler stores this name on a new entry marked as a variable, which takes up one
		/// position in the character list.
		/// </summary>
		private string variableName;

		/// <summary>
		/// 생성자
		/// </summary>
		/// <param name="variableName"></param>
		public VariableAppendEventArgs(string variableName)
		{
			this.variableName = variableName;
		}

		/// <summary>
		/// 변수이름
		/// </summary>
		public string VariableName
		{
			get { return variableName; }
			set { variableName = value; }
		}

		public string Value { get { return VariableName; } set { VariableName = value; } }
	}
}
