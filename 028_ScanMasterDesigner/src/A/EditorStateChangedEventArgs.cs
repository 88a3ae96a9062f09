using System;

namespace A
{
	/// <summary>
	///     The editor state changed event args.
	/// </summary>
	internal class EditorStateChangedEventArgs : EventArgs
	{
		/// <summary>
		///     The is in editor.
		/// </summary>
		internal bool isInEditor;

		/// <summary>
		///     The error.
		/// </summary>
		internal Exception error;

		/// <summary>
		///     Initializes a new instance of the <see cref="EditorStateChangedEventArgs" /> class.
		/// </summary>
		/// <param name="isInEditor">
		///     The is in editor.
		/// </param>
		/// <param name="error">
		///     The error.
		/// </param>
		public EditorStateChangedEventArgs(bool isInEditor, Exception error)
		{
			// No argument is checked. The fields are internal and writable, so code in this
			// assembly can change IsInEditor or Error after these args are created.
			this.isInEditor = isInEditor;
			this.error = error;
		}

		#region Properties and Indexers

		/// <summary>
		///     Gets a value indicating whether is in editor.
		/// </summary>
		public bool IsInEditor
		{
			get
			{
				return isInEditor;
			}
		}

		/// <summary>
		///     Gets the error.
		/// </summary>
		public Exception Error
		{
			get
			{
				return error;
			}
		}

		#endregion
	}
}
