using System;

namespace Ixtador.Forms.Cad.TextEditor
{
	/// <summary>
	/// Used with the <see cref="TextEditorControl.ReplaceVariable"/> event.
	/// </summary>
	public class VariableSettingEventArgs : EventArgs
	{
		private VariableSetting _variableSetting;

		/// <summary>
		/// Initializes a new instance of the <see cref="VariableSettingEventArgs"/> class.
		/// </summary>
		public VariableSettingEventArgs()
		{
			// The parameterless constructor always supplies a setting, but the other constructor
			// and the setter accept null.
			this._variableSetting = new VariableSetting();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VariableSettingEventArgs"/> class.
		/// </summary>
        /// <param name="variableSetting">Variable setting for event.</param>
		public VariableSettingEventArgs(VariableSetting variableSetting)
		{
			this._variableSetting = variableSetting;
		}

		/// <summary>
		/// Gets or sets the name of the variable found in the editor's buffer.
		/// </summary>
		/// <value>The name of the variable.</value>
		public VariableSetting VariableSetting
		{
			get { return _variableSetting; }
			set { _variableSetting = value; }
		}
	}
}
