using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace WelveVex.ScanDevice.LightningII.HardwareConfiguration
{
	#region class CalibrationFileLoadingException ----------

	/// <summary>
	/// This exceptions will be thrown if a Scan Device calibration file cannot be located. 
	/// </summary>
	[Serializable()]
	public sealed class CalibrationFileLoadingException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the CalibrationFileLoadingException class.
		/// </summary>
		public CalibrationFileLoadingException() : base() { }

		/// <summary>
		/// Initializes a new instance of the CalibrationFileLoadingException class with the specified error message.
		/// </summary>
		/// <param name="message">string representing the error message</param>
		public CalibrationFileLoadingException(string message) : base(message) { }

		/// <summary>
		/// Initializes a new instance of the CalibrationFileLoadingException class with the specified error 
		/// message and a reference to the inner exception.
		/// </summary>
		/// <param name="message">string representing the error message</param>
		/// <param name="inner">Exception representing the inner exception</param>
		public CalibrationFileLoadingException(string message, Exception inner) : base(message, inner) { }

		/// <summary>
		/// Initializes a new instance of the CalibrationFileLoadingException class.
		/// </summary>
		/// <param name="info">SerializationInfo representing the serialized object data</param>
		/// <param name="context">StreamingContext representing the contextual information</param>
		private CalibrationFileLoadingException(SerializationInfo info, StreamingContext context) : base(info, context) { }
	}
	#endregion
}
