using System;
using Ixtador.Framework.Shapes;
using Ixtador.Conversion.Files.Misc;
using Ixtador.Conversion.Files.Writers;

namespace Ixtador.Conversion.Files.EventArguments
{
  #region CustomShapeWritingEventArgs class
  /// <summary>
  /// This is the class for CustomShapeWriting event.
  /// After all the shapes of a layer is written by the writer in a conversion job.
  /// If there are custom shapes present in that layer, then only this event will be invoked for those custom shapes.
  /// </summary>
  public class CustomShapeWritingEventArgs : EventArgs
  {
    #region Constructors for CustomShapeWritingEventArgs class
    /// <summary>
    /// Constructor for CustomShapeWritingEventArgs.
    /// </summary>
    public CustomShapeWritingEventArgs() : base() { }
    #endregion

    #region Properties for CustomShapeWritingEventArgs class
    /// <summary>
    /// This holds the shape the event is raised for. It is null until the writer assigns it,
    /// because the constructor sets nothing.
    /// </summary>
    private IxtadorShape customShape;
    /// <summary>
    /// This is the custom shape entity for which this event has been invoked.
    /// User can get the type and other details of this custom shape and then decide to write or not.
    /// </summary>
    public IxtadorShape CustomShape { get { return customShape; } set { customShape = value; } }

    /// <summary>
    /// This defaults to false, so the writer does its own checks and writing unless a handler sets
    /// it to true. Set it only when the handler has fully written the shape, or the shape may be
    /// written twice.
    /// </summary>
    private bool customShapeWritingHandled;
    /// <summary>
    /// This indicates to the writer, whether the writing of the custom shape has been handled in the connected event handler.
    /// If the writing for the custom shape is handled in the event handler, then return shape will not try to write it. Else in any 
    /// unhandled case full parameter support checking will be done and then only the writing will be attempted.
    /// </summary>
    public bool WritingCustomShapeHandled { get { return customShapeWritingHandled; } set { customShapeWritingHandled = value; } }

    /// <summary>
    /// This may be null if the writer supplies no library, so handlers should check it before use.
    /// </summary>
    private IShapeWritingLibrary customShapeWriter;
    /// <summary>
    /// If custom shape writing needs to have any bitmap shapes for marking, then it can use the writer library that is supplied by this property.
    /// </summary>
    public IShapeWritingLibrary ShapeWritingLibrary { get { return customShapeWriter; } set { customShapeWriter = value; } }
    #endregion
  }
  #endregion
}
