using System;

namespace Ixtador.Conversion.Files.EventArguments
{
  #region FoundNewHatchedTextEventArgs class
  /// <summary>
  /// This is the class for FoundNewHatchedText event.
  /// If any new type of Text is found in the input file this event will be fired.
  /// User can subscribe to this event and supply appropriate hatch patterns for the Text.
  /// </summary>
  public class FoundNewHatchedTextEventArgs : EventArgs
  {
    #region Constructors for FoundNewHatchedTextEventArgs class
    /// <summary>
    /// Constructor for FoundNewHatchedTextEventArgs.
    /// </summary>
    public FoundNewHatchedTextEventArgs() : base() { }
    #endregion
  }
  #endregion
}
