using System;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;
using Ixtador.Framework.UndoRedo;
using System.Collections.ObjectModel;

namespace Ixtador.Forms.Cad.TextEditor
{
    /// <summary>
    /// Interface for text editor control
    /// </summary>
    public interface ITextEditor
    {
        /// <summary>
        /// Rich text depends on the box size, word wrap and line space, so set those first or the
        /// text lays out with the wrong values.
        /// </summary>
        float ZoomFactor { get; set; }

        /// <summary>
        /// Text box width must set before setting the rich text
        /// </summary>
        float TextBoxWidth { get; set; }

        /// <summary>
        /// Text box height must set before setting the rich text
        /// </summary>
        float TextBoxHeight { get; set; }

        /// <summary>
        /// Word wrapping state must set before setting the rich text
        /// </summary>
        bool WordWrappingState { get; set; }

        /// <summary>
        /// Line space must set before setting the rich text
        /// </summary>
        float LineSpace { get; set; }

        TextLineSpaceStyle LineSpaceStyle { get; set; }
        bool ShowHatch { get; set; }
        TextHorizontalAlign TextHorizontalAlign { get; set; }
        TextVerticalAlign TextVerticalAlign { get; set; }
        bool EnableMultilineSupport { get; set; }
        bool ShowScrollBars { get; set; }
        bool ShowRuler { get; set; }
        bool ShowTextBoxBoundary { get; set; }
        int VariableHighlightColor { get; set; }
        int SelectionStart { get; }
        int SelectionEnd { get; }

        /// <summary>
        /// These formatting calls act on the current selection or on the settings at the cursor.
        /// </summary>
        void SetFontStyleBold();

        void SetFontStyleItalic();

        void ClearFontStyleBold();

        void ClearFontStyleItalic();

        void SetFontFaceName(string fontFaceName);

        void SetTextHeight(float textHeight);

        /// <summary>
        /// The superscript and subscript scale and offset settings only apply while the matching
        /// script mode is active.
        /// </summary>
        void SetScriptMode(TextScript scriptMode);

        void SetSuperscriptScale(float superscriptScale);

        void SetSuperscriptOffsetScale(float superscriptOffsetScale);

        void SetSubscriptScale(float subscriptScale);

        void SetSubscriptOffsetScale(float subscriptOffsetScale);

        /// <summary>
        /// Per-character transforms: rotation, X and Y scale, oblique angle and gap are stored in
        /// the character settings.
        /// </summary>
        void SetCharacterRotation(float angle);

        void SetCharacterScaleX(float scaleX);

        void SetCharacterScaleY(float scaleY);

        void SetCharacterObliqueAngle(float obliqueAngle);

        void SetHorizontalCharGap(float horizontalCharGap);

        /// <summary>
        /// Backward and upside-down flags mirror glyphs for marking; auto kerning adjusts the
        /// spacing between characters.
        /// </summary>
        void SetBackwardCharacter(bool backward);

        void SetUpsideDownCharacter(bool upsideDown);

        void SetAutoKerning(bool autoKerning);

        /// <summary>
        /// Genarat ixtador text element from current text box rtf.
        /// 
        /// Following things happen here ...
        ///     1. Elements array for all varibles and special chars are created.
        ///     2. A rtf formated string with hash value is created.
        ///     3. The edit box is filled with converted rtf 
        /// </summary>
        /// <returns></returns>
        String GenerateRtf();

        /// <summary>
        /// Set text box parameters using IxtadorText shape. It will fill the rtf from shape's text strings
        /// and similarly fill all other parameters
        /// </summary>
        /// <param name="text"></param>
        void SetTextShape(IxtadorText text);

        /// <summary>
        /// Set text box parameters using IxtadorPathText shape. It will fill the rtf from shape's text strings
        /// and similarly fill all other parameters
        /// </summary>
        /// <param name="text"></param>
        void SetTextShape(IxtadorPathText text);

        /// <summary>
        /// These clipboard operations work on the current selection.
        /// </summary>
        void CutToClipboard();

        void CopyToClipboard();

        void PasteFromClipboard();

        void DeleteSelectedText();

        /// <summary>
        /// Insert text to the position of the current text cursor. Insertion text must be a normal non-rtf text.
        /// The inserted text have the default formatting
        /// </summary>
        /// <param name="text"></param>
        void InsertText(String text);

        /// <summary>
        /// Insert a rtf text to the position of the current text cursor. The current format of the control is affected by the new rtf
        /// </summary>
        /// <param name="rtfText"></param>
        void InsertRtfText(String rtfText);

        /// <summary>
        /// To inser a variable text to the control
        /// </summary>
        /// <param name="variableName"></param>
        void InsertVariable(String variableName);

        /// <summary>
        /// Raised when the cursor settings change, so the toolbars can reflect the format at the
        /// cursor.
        /// </summary>
        event EventHandler<CursorSettingChangedEventArgs> CursorSettingChangedEventHandler;

        /// <summary>
        /// Raised when the cursor lands on a variable; SetLastFoundVariableAsVariable then acts on
        /// that variable.
        /// </summary>
        event EventHandler<VariableSettingEventArgs> VariableFoundEventHandler;

        event EventHandler<ContextMenuRequestedEventArgs> ContextMenuRequestedEventHandler;

        /// <summary>
        /// Clear text box and also clears undoRedoStack
        /// </summary>
        void ClearAll();

        /// <summary>
        /// Returns plain text with the formatting removed.
        /// </summary>
        string GetText();

        /// <summary>
        /// Set hatch patterns which are used to determine hatch index
        /// </summary>
        /// <param name="patternList"></param>
        void SetHatchPatterns(System.Collections.Generic.IEnumerable<HatchPattern> patternList);
        /// <summary>
        /// Adds to the current hatch patterns instead of replacing them, so existing hatch indexes
        /// stay valid.
        /// </summary>
        void AddHatchPatterns(System.Collections.Generic.IEnumerable<HatchPattern> patternList);

        CursorSetting GetCurrentCursorSetting();
        /// <summary>
        /// Sets a named property that is not covered by the typed setters.
        /// </summary>
        void SetExtendedProperty(string propertyName, Object propertyValue);
        void SetIncludeBorder(bool includeBorder);

        /// <summary>
        /// The marking order decides the sequence in which the text is marked.
        /// </summary>
        void SetMarkingOrder(MarkingOrder markingOrder);

        void Redo();
        void Undo();

        /// <summary>
        /// The same stack that ClearAll and ClearUndoRedoStackAndNextCharacterSettings reset.
        /// </summary>
        UndoRedoStack UndoRedoStack { get; }

        /// <summary>
        /// The scale factor converts editor units into shape units.
        /// </summary>
        void SetUnitScaleFactor(float scaleFactor);

        void SelectAll();
        void DeselectAll();

        /// <summary>
        /// Clears the undo/redo stack and set the next character settings. 
        /// For so, it uses existing cursor settings.
        /// </summary>
        void ClearUndoRedoStackAndNextCharacterSettings();

        /// <summary>
        /// Sets the last found variable to the selected variable. Showing resources uses this method.
        /// </summary>
        void SetLastFoundVariableAsVariable();

        string GetSelectedText();

        /// <summary>
        /// Gets the a read only character list which contains the cursor settings.
        /// </summary>
        /// <returns>The character list</returns>
        ReadOnlyCollection<CharacterSetting> GetCharacterList();
        /// <summary>
        /// Edits made between StartUndoRedoGrouping and StopUndoRedoGrouping undo as one named
        /// step, so every start must be matched by a stop.
        /// </summary>
        void StartUndoRedoGrouping(string groupName);
        void StopUndoRedoGrouping();
    }
}
