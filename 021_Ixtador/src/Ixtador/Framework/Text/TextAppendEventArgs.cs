namespace Ixtador.Framework.Text
{
	using System;

	/// <summary>
	/// Rtf 파서가 Text를 발견했을때 발생하는 이벤트의 정보를 가지는 객체입니다.
	/// </summary>
	public class TextAppendEventArgs : EventArgs
	{
		/// <summary>
		/// Text of one run found by the parser; the handler walks it one character at a time.
		/// </summary>
		private string text;

		/// <summary>
		/// 생성자
		/// </summary>
		/// <param name="text"></param>
		public TextAppendEventArgs(string text)
		{
			this.text = text;
		}

		/// <summary>
		/// 텍스트
		/// </summary>
		public string Text
		{
			get { return text; }
			set { text = value; }
		}

		public string Value { get { return Text; } set { Text = value; } }
	}
}
