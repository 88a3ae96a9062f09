using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.EventArguments
{
  #region LayerWiseCustomCommandsInsertingEventArgs class
  /// <summary>
  /// This is the class for LayerwiseCustomCommandsInserting event.
  /// If any output job is running, this event will be invoked just before starting writing all the shapes of that layer.
  /// User can send any commands that it wishes to as a 'before' action (before writing all the shapes of that layer) to the writer by adding it in CustomCommands property of this class.
  /// </summary>
  public class LayerWiseCustomCommandsInsertingEventArgs : CustomCommandsInsertingEventArgs
  {
    #region Constructors for LayerWiseCustomCommandsInsertingEventArgs class
    /// <summary>
    /// Constructor for LayerWiseCustomCommandsInsertingEventArgs.
    /// </summary>
    public LayerWiseCustomCommandsInsertingEventArgs() : base() { }
    #endregion

    #region Properties for LayerWiseCustomCommandsInsertingEventArgs class
    /// <summary>
    /// This is the layer about to be written. The custom commands inherited from the base class are
    /// sent before any of this layer's shapes.
    /// </summary>
    private IxtadorLayer layer;
    /// <summary>
    /// This is the layer entity of which all the shapes are about to be written by the writer.
    /// </summary>
    public IxtadorLayer Layer { get { return layer; } set { layer = value; } }
    #endregion
  }
  #endregion
}
