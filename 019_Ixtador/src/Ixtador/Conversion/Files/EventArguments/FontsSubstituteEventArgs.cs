using System;
using System.Collections.Generic;
using System.Drawing;

namespace Ixtador.Conversion.Files.EventArguments
{
  #region FontsSubstituteEventArgs class
  /// <summary>
  /// This class is for Conversion FontsSubstitute event. 
  /// If font fallbacking event have been subscribed then those fonts will come in FontsList to the event args. 
  /// This event args gives user the flexibility to supply some other font of his/her wish for the fonts that comes in the FontsList. 
  /// (Supplying a substitute font for each font in the FontsList becomes mandatory.)
  /// </summary>
  public class FontsSubstituteEventArgs : EventArgs
  {
    #region Constructors for FontsSubstituteEventArgs class
    /// <summary>
    /// Constructor for FontsSubstituteEventArgs.
    /// </summary>
    public FontsSubstituteEventArgs() : base() { }

    /// <summary>
    /// Constructor for FontsSubstituteEventArgs. This constructor takes the list of fonts as argument.
    /// </summary>
    public FontsSubstituteEventArgs(Dictionary<String, String> fonts) { fontsList = fonts; }
    #endregion

    #region Properties for FontsSubstituteEventArgs class
    /// <summary>
    /// This defaults to false, so entries from the map file are kept unless a handler turns this
    /// on.
    /// </summary>
    private bool bSubstituteDefaultFonts;
    /// <summary>
    /// When this flag is set to true, then the fonts that are available in Map File will be substituted with the fonts in this sub map list.
    /// Otherwise not.
    /// </summary>
    public bool SubstituteDefaultFonts { get { return bSubstituteDefaultFonts; } set { bSubstituteDefaultFonts = value; } }

    /// <summary>
    /// This is null when the parameterless constructor is used. With the other constructor it is
    /// the caller's own dictionary, not a copy, so a handler's changes are seen by the caller.
    /// </summary>
    private Dictionary<String, String> fontsList;
    /// <summary>
    /// This is the list of all the fonts that is unique for all the dynamic text in the input file.
    /// (There may be more than one dynamic text using the same font, so only the unique font names are there in this list.)
    /// These fonts are not available in the PC, so the event handler has to decide a substitute font for each font in this list.
    /// </summary>
    public Dictionary<String, String> FontsList { get { return fontsList; } }

    /// <summary>
    /// This is null until it is assigned. It holds a System.Drawing.Font, which owns GDI resources.
    /// </summary>
    private Font dynamicFont;
    /// <summary>
    /// This is the <b>font</b> of the dynamic text that has been detected for font substitution in event arguments.
    /// User can substitute the <b>font</b> with his/her wish variation or any sort of technique available such as "Describe".
    /// </summary>
    public Font DynamicFont { get { return dynamicFont; } set { dynamicFont = value; } }
    #endregion
  }
  #endregion
}
