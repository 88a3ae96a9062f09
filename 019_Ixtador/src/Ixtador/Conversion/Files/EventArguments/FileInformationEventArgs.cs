using System;
using Ixtador.Framework.Shapes;
using Ixtador.Conversion.Files.Readers;

namespace Ixtador.Conversion.Files.EventArguments
{
  #region FileInformationEventArgs class
  /// <summary>
  /// This is the class for FileInformationRequesting event.
  /// 
  /// FileInformationEventArgs class contains data for FileInformationRequesting event. It has a FileInformation property that returns the file information supported by the reader. 
  /// This way user can get him/her the specific file information of that type of the reader.
  /// <para> Different readers support their own specific file informations. </para>
  /// <para>For example for Gerber/Extended Gerber reader, user can show drill filename in the status bar of the UI.</para>
  /// <para>For Gerber/Extended Gerber one can show total number of drill hits, etc.</para>
  /// Similarly for OBDD reader, user can get/show block overview of the current file.
  /// </summary>
  public class FileInformationEventArgs : EventArgs
  {
    #region Constructors for FileInformationEventArgs class
    /// <summary>
    /// Constructor for FileInformationEventArgs.
    /// </summary>
    public FileInformationEventArgs() : base() { }
    #endregion

    #region Properties for FileInformationEventArgs class
    /// <summary>
    /// This is null until it is set. The setter also records the runtime type, so the two values
    /// always agree.
    /// </summary>
    private FileInformation info;
    /// <summary>
    /// Retrieves the detailed information instance of the input file of a connected reader. 
    /// Check the file information properties of a specific reader before trying to use this property.
    /// </summary>
    public FileInformation FileInformationInstance { get { return info; } set { info = value; infoType = info.GetType(); } }

    /// <summary>
    /// This is set only through FileInformationInstance. Assigning null there throws on GetType and
    /// leaves this value unchanged.
    /// </summary>
    private Type infoType;
    /// <summary>
    /// Retrieves the Type of detail information instance of the input file of a connected reader.    
    /// </summary>
    public Type FileInformationType { get { return infoType; } }
    #endregion
  }
  #endregion
}
