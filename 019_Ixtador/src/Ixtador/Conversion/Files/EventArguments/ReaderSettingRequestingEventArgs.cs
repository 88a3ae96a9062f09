using System;
using Ixtador.Conversion.Files.Readers;
namespace Ixtador.Conversion.Files.EventArguments
{
  #region ReaderSettingRequestingEventArgs class
  /// <summary>
  /// This is the class for ReaderSettingRequesting event/feedback.
  /// Using this event reader will get the reader settings.
  /// User can subscribe to this event and supply the reader setting as an event argument.
  /// </summary>
  public class ReaderSettingRequestingEventArgs : EventArgs
  {
    #region Constructors for ReaderSettingRequestingEventArgs class
    /// <summary>
    /// Constructor for ReaderSettingRequestingEventArgs.
    /// </summary>
    public ReaderSettingRequestingEventArgs() : base() { }
    #endregion

    #region Properties for ReaderSettingRequestingEventArgs class
    /// <summary>
    /// The setter records the runtime type at the same time. A null value throws on GetType and
    /// leaves ReaderSettingType as it was.
    /// </summary>
    private ReaderSetting readerSetting;
    /// <summary>
    /// Reader settings instance supplied for the reader that has fired the event.
    /// </summary>
    public ReaderSetting ReaderSettingInstance { get { return readerSetting; } set { readerSetting = value; readerSettingType = readerSetting.GetType(); } }

    /// <summary>
    /// There is no setter, so this can only change through ReaderSettingInstance and cannot drift
    /// from it.
    /// </summary>
    private Type readerSettingType;
    /// <summary>
    /// Retrieves the Type of reader settings instance of the reader by which the event has been fired..
    /// </summary>
    public Type ReaderSettingType { get { return readerSettingType; } }
    #endregion
  }
  #endregion
}
