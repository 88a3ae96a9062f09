using System;
using System.Collections.Generic;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Hatch;
using Ixtador.Conversion.Files.Misc;

namespace Ixtador.Conversion.Files.EventArguments
{
  #region FilledShapeEventArgs class
  /// <summary>
  /// This is the class for FilledShapeFound event.
  /// If any new Filling Shape occurs in the input file this event will be fired.
  /// This event will only be fired when OutputJobMode is in InteractiveSingleStepScan/InteractiveMultiStepScan.
  /// User can subscribe to this event and supply appropriate hatch patterns for the Filling Shapes.
  /// </summary>
  public class FilledShapeEventArgs : EventArgs
  {
    #region Constructors for FilledShapeEventArgs class
    /// <summary>
    /// Constructor for FilledShapeEventArgs initializes the FillingShapeList property to blank.
    /// </summary>
    /// <param name="Uints"></param>
    public FilledShapeEventArgs(Unit Uints)
    {
      // This repeats the field initializer, so the default stays true however the field is
      // declared.
      applyForAllFillingShapes = true;
      // The unit is fixed at construction by the writer, so a handler cannot change the basis used
      // to convert hatch and shape values.
      this.Uints = Uints;
      // Starts empty. Keys are FillingShapeType, so each shape type maps to a single list of
      // patterns, and adding an existing key a second time throws.
      fillingShapeList = new Dictionary<FillingShapeType, IList<HatchPattern>>();
    }
    #endregion

    #region Properties for FilledShapeEventArgs class
    private Boolean applyForAllFillingShapes = true;
    /// <summary>
    /// <para>This flag is important when a hatch pattern has been supplied for a new Filling Shape by user.</para>
    /// <para>When this flag is set to true (default) the same hatch pattern will be applied to all upcoming Filling Shapes.</para>
    /// <para>This flag will be reset to false after the page is cleared.</para>
    /// </summary>
    public Boolean ApplyForAllFillingShapes { get { return applyForAllFillingShapes; } set { applyForAllFillingShapes = value; } }

    private Dictionary<FillingShapeType, IList<HatchPattern>> fillingShapeList;
    /// <summary>
    /// This returns the dictionary of FillingShapeType and corresponding hatch pattern given by the user.
    /// </summary>
    public Dictionary<FillingShapeType, IList<HatchPattern>> FillingShapeList { get { return fillingShapeList; } }

    private Unit layoutUints;
    /// <summary>
    /// <para> Uints of the settings and layout. </para>
    /// <para> This uint is considered for any unit conversion needs to happen for all shape and hatch settings in this event. </para>
    /// <para> Value is decided by the writer. </para>
    /// </summary>
    public Unit Uints { get { return layoutUints; } private set { layoutUints = value; } }
    #endregion
  }
  #endregion
}
