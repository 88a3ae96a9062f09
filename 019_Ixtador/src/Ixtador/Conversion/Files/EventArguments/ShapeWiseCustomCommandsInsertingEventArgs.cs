using Ixtador.Framework.Shapes;

namespace Ixtador.Conversion.Files.EventArguments
{
  #region ShapeWiseCustomCommandsInsertingEventArgs class
  /// <summary>
  /// This is the class for ShapeWiseCustomCommandsInserting event.
  /// If any output job is running, this event will be invoked just before starting writing each of the shapes of that layer.
  /// User can send any commands that it wishes to as a 'before' action (before writing the shape) to the writer by adding it in CustomCommands property of this class.
  /// </summary>
  public class ShapeWiseCustomCommandsInsertingEventArgs : CustomCommandsInsertingEventArgs
  {
    #region Constructors for ShapeWiseCustomCommandsInsertingEventArgs class
    /// <summary>
    /// Constructor for ShapeWiseCustomCommandsInsertingEventArgs.
    /// </summary>
    public ShapeWiseCustomCommandsInsertingEventArgs() : base() { }
    #endregion

    #region Properties for ShapeWiseCustomCommandsInsertingEventArgs class
    /// <summary>
    /// This is the shape about to be written. The custom commands inherited from the base class are
    /// sent just before this shape.
    /// </summary>
    private IxtadorShape shape;
    /// <summary>
    /// This is the shape entity which is about to be written by the writer.
    /// </summary>
    public IxtadorShape Shape { get { return shape; } set { shape = value; } }
    #endregion
  }
  #endregion
}
