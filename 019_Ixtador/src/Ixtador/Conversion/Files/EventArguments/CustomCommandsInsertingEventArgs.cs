using System;
using System.Collections.Generic;
using Ixtador.Conversion.Files.Misc;

namespace Ixtador.Conversion.Files.EventArguments
{
  #region CustomCommandsInsertingEventArgs class
  /// <summary>
  /// This is the class for CustomCommandsInserting event.
  /// If any output job is running, this event will be invoked just before hatch writing command will be sent.
  /// Users can send any commands that it wishes to (device specific not abstract) to the writer by adding those in CustomCommands property of this class.
  /// </summary>
  public class CustomCommandsInsertingEventArgs : EventArgs
  {
    #region Constructors for CustomCommandsInsertingEventArgs class
    /// <summary>
    /// Constructor for CustomCommandsInsertingEventArgs initializes the list CustomCommands property to blank.
    /// </summary>
    public CustomCommandsInsertingEventArgs() { customCommands = new List<string>(); }
    #endregion

    #region Properties for CustomCommandsInsertingEventArgs class
    /// <summary>
    /// Created empty in the constructor, so a handler can add commands without a null check. The
    /// setter accepts any list, including null, so anything that reads this list after the event
    /// must be ready for a replaced or null list.
    /// </summary>
    private IList<string> customCommands;
    /// <summary>
    /// This returns the list of custom commands to be sent to the writer.
    /// </summary>
    public IList<string> CustomCommands { get { return customCommands; } set { customCommands = value; } }

    /// <summary>
    /// This is only the writer type. It is not a device type, so branch on it only to tell writers
    /// apart.
    /// </summary>
    private FileWriterType writerType;
    /// <summary>
    /// Gets the file writer type of the writer that has fired the this event. 
    /// This value is to be used for checking purpose only.
    /// Writer type doesn't mean the device type or anything else.
    /// </summary>
    public FileWriterType WriterType { get { return writerType; } set { writerType = value; } }
    #endregion
  }
  #endregion
}
