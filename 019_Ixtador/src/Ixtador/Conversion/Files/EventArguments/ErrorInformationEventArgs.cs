using System;
using System.Collections.Generic;

namespace Ixtador.Conversion.Files.EventArguments
{
  #region ErrorInformationEventArgs class
  /// <summary>
  /// This is the class for ErrorInformationRequesting event/feedback.
  /// Using this event writer will give out errors...at the last layer of the polygons or the end of the job.
  /// Event handler can get the details of all the errors/problems encountered during the output write job.
  /// </summary>
  public class ErrorInformationEventArgs : EventArgs
  {
    #region Constructors for ErrorInformationEventArgs class
    /// <summary>
    /// Constructor for ErrorInformationEventArgs initializes the ErrorInformation property.
    /// </summary>
    public ErrorInformationEventArgs() : base()
		{
			// Starts empty, so an error-free job reports an empty list, never null. Errors are
			// added to this list, and it cannot be replaced because the property has no setter.
			errorInformation = new List<string>();
		}
    #endregion

    #region Properties for ErrorInformationEventArgs class
    private IList<string> errorInformation;
    /// <summary>
    /// Retrieves the detailed error information in <b>string</b> array for the conversion job. 
    /// User can check the errors like total number of shapes dropped while writing.
    /// If there is no error, then returned array will be empty.
    /// </summary>
    public IList<string> ErrorInformation { get { return errorInformation; } }
    #endregion
  }
  #endregion
}
