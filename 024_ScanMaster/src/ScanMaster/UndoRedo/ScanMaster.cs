/*
 * Undo/redo commands and small helpers for a laser-marking designer. UnitsChangedCmd rescales an
 * image's laser parameters when its units change, ViewPortChangedCmd rescales a canvas viewport
 * and grid, and TrayAutomationObjectReferencePointChangedCommad restores a tray reference point
 * from stored snapshots. Each command does nothing in Execute and finds its live target again in
 * Redo and Undo through the info provider using a stored integer id. The rest are resource and key
 * helpers, a script-editing dialog flow, WPF value converters, a property-store view model, and
 * wrappers that map tray serial-number settings to list items. Most members log any exception with
 * the tracer and then rethrow it.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ScanMaster.UndoRedo
{
    /// <summary>
    /// Undoes or redoes a unit change on a scan image. Redo switches to nextUnit and multiplies the
    /// speeds by scaleFactor/timeScale and the wobble thickness by scaleFactor. Undo switches back
    /// and applies the reciprocal factors. Both scaleFactor and timeScale must be nonzero for a
    /// round trip to restore the values, and float rounding can leave small differences.
    /// </summary>
    [Serializable]
    internal class UnitsChangedCmd : Ixtador.Framework.UndoRedo.ICommand
    {
        /// <summary>
        /// Id that the info provider resolves to the ScanImage, so the command holds no reference
        /// to the image itself.
        /// </summary>
        int undoRedoTargetId;
        Ixtador.Framework.Unit previousUnit;
        Ixtador.Framework.Unit nextUnit;
        /// <summary>
        /// Length scale between the two units. Speeds and wobble thickness both use it.
        /// </summary>
        float scaleFactor;
        /// <summary>
        /// Divisor that is applied only to the two speeds. Wobble thickness is a length with no
        /// time part, so it is scaled by scaleFactor alone.
        /// </summary>
        float timeScale;

        #region Constructor

        public UnitsChangedCmd(
            int undoRedoTargetId,
            Ixtador.Framework.Unit previousUnit,
            Ixtador.Framework.Unit nextUnit,
            float scaleFactor,
            float timeScale)
        {
            this.undoRedoTargetId = undoRedoTargetId;
            this.previousUnit = previousUnit;
            this.nextUnit = nextUnit;
            this.scaleFactor = scaleFactor;
            this.timeScale = timeScale;
        }

        #endregion //Constructor

        #region ICommand Members

        /// <summary>
        /// The change has already been applied to the image before the command is recorded, so
        /// Execute has nothing to do. Only Redo and Undo touch the image.
        /// </summary>
        public void Execute(Ixtador.Framework.UndoRedo.IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            try
            {
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, this, undoRedoInfoProvider);
                throw;
            }
        }

        public void Redo(Ixtador.Framework.UndoRedo.IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            try
            {
                // A target that is not a ScanImage makes the cast throw InvalidCastException,
                // which is logged and rethrown.
                ScanMaster.Data.Image2D.ScanImage _imageObject = (ScanMaster.Data.Image2D.ScanImage)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                _imageObject.ShapeDocument.Units = nextUnit;
                // Example: with scaleFactor 25.4 and timeScale 1, a marking speed of 100 becomes
                // 2540. Undo multiplies by 1/25.4*1 and gets back to about 100.
                _imageObject.LaserProperties.MarkingSpeed = _imageObject.LaserProperties.MarkingSpeed * (scaleFactor / timeScale);
                _imageObject.LaserProperties.JumpSpeed = _imageObject.LaserProperties.JumpSpeed * (scaleFactor / timeScale);
                _imageObject.LaserProperties.WobbleThickness = _imageObject.LaserProperties.WobbleThickness * scaleFactor;
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, this, undoRedoInfoProvider);
                throw;
            }
        }

        public void Undo(Ixtador.Framework.UndoRedo.IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            try
            {
                ScanMaster.Data.Image2D.ScanImage _imageObject = (ScanMaster.Data.Image2D.ScanImage)undoRedoInfoProvider.GetTargetById(undoRedoTargetId);
                _imageObject.ShapeDocument.Units = previousUnit;
                // By operator precedence, 1.0 / scaleFactor * timeScale means
                // (1/scaleFactor)*timeScale, which is the exact reciprocal of Redo's
                // scaleFactor/timeScale. The arithmetic is done in double and cast back to float.
                _imageObject.LaserProperties.MarkingSpeed = (float)(_imageObject.LaserProperties.MarkingSpeed * (1.0 / scaleFactor * timeScale));
                _imageObject.LaserProperties.JumpSpeed = (float)(_imageObject.LaserProperties.JumpSpeed * (1.0 / scaleFactor * timeScale));
                _imageObject.LaserProperties.WobbleThickness = (float)(_imageObject.LaserProperties.WobbleThickness * (1.0 / scaleFactor));
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, this, undoRedoInfoProvider);
                throw;
            }
        }

        #endregion
    }

    /// <summary>
    /// Undoes or redoes a rescale of a CAD canvas viewport that goes with a unit change. The view
    /// origin and the grid are multiplied by scaleFactor on Redo and divided by it on Undo, while
    /// the zoom factor is passed through unchanged.
    /// </summary>
    [Serializable]
    internal class ViewPortChangedCmd : Ixtador.Framework.UndoRedo.ICommand
    {
        int undoRedoTargetId;
        float scaleFactor;

        #region Constructor

        public ViewPortChangedCmd(
            int undoRedoTargetId,
            float scaleFactor)
        {
            this.undoRedoTargetId = undoRedoTargetId;
            this.scaleFactor = scaleFactor;
        }

        #endregion //Constructor

        #region ICommand Members

        public void Execute(Ixtador.Framework.UndoRedo.IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            try
            {
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, this, undoRedoInfoProvider);
                throw;
            }
        }

        /// <summary>
        /// _canvas is declared outside the try so that the catch can pass it to the logger. It is
        /// still null if resolving or casting the target failed.
        /// </summary>
        public void Redo(Ixtador.Framework.UndoRedo.IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            Ixtador.Forms.Cad.ICanvas _canvas = null;
            try
            {
                _canvas = ((Ixtador.Forms.Cad.ICanvas)undoRedoInfoProvider.GetTargetById(undoRedoTargetId));
                // Only the origin coordinates are scaled and the zoom is kept. For example, an
                // origin of (10, 4) with scaleFactor 25.4 moves to (254, 101.6).
                _canvas.UpdateViewport(_canvas.ViewOriginX * scaleFactor, _canvas.ViewOriginY * scaleFactor, _canvas.ZoomFactor);
                ScanMasterDesigner.Framework.CanvasConfigurationUtility.ScaleTheCanvasGrid(_canvas, scaleFactor);
                // The drawing is refreshed only after the viewport and the grid have both changed,
                // so the canvas is repainted once with the final state.
                _canvas.UpdateDrawing();
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, this, undoRedoInfoProvider, _canvas);
                throw;
            }
        }

        public void Undo(Ixtador.Framework.UndoRedo.IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            Ixtador.Forms.Cad.ICanvas _canvas = null;
            try
            {
                _canvas = ((Ixtador.Forms.Cad.ICanvas)undoRedoInfoProvider.GetTargetById(undoRedoTargetId));
                _canvas.UpdateViewport(_canvas.ViewOriginX / scaleFactor, _canvas.ViewOriginY / scaleFactor, _canvas.ZoomFactor);
                // The grid utility takes a multiplier, so the inverse factor 1/scaleFactor is
                // computed and passed instead of dividing.
                ScanMasterDesigner.Framework.CanvasConfigurationUtility.ScaleTheCanvasGrid(_canvas, (float)(1.0 / scaleFactor));
                _canvas.UpdateDrawing();
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, this, undoRedoInfoProvider, _canvas);
                throw;
            }
        }

        #endregion
    }
}

namespace ScanMaster.Common
{
    internal static class CommonUtility
    {
        /// <summary>
        /// Reads an embedded HTML help page into a string. The manifest resource name is built as
        /// ScanMaster.Help.{htmlPageName}.{fileName}.html. If no such resource exists,
        /// GetManifestResourceStream returns null and the StreamReader constructor throws
        /// ArgumentNullException, which is logged and rethrown.
        /// </summary>
        public static string ReadHtmlResource(string htmlPageName, string fileName)
        {
            Stream _strm = null;
            StreamReader _strmRdr = null;
            string _htmlCode = string.Empty;
            try
            {
                //Initialization
                _strm = null;
                _strmRdr = null;
                _htmlCode = string.Empty;

                // The inner try/finally closes the reader and the stream whether or not reading
                // succeeds. The outer catch only logs and rethrows.
                try
                {
                    System.Globalization.CultureInfo _culture = System.Globalization.CultureInfo.CurrentCulture;
                    _strm = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(string.Format(_culture, "ScanMaster.Help.{0}.{1}.html", htmlPageName, fileName));
                    _strmRdr = new StreamReader(_strm);

                    _htmlCode = _strmRdr.ReadToEnd();
                }
                finally
                {
                    // Closing the reader also closes its underlying stream. The second Close call
                    // on the stream has no further effect.
                    if (_strmRdr != null)
                        _strmRdr.Close();

                    if (_strm != null)
                        _strm.Close();
                }
                return _htmlCode;
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, htmlPageName, fileName, _strm, _strmRdr, _htmlCode);
                throw;
            }
        }

        /// <summary>
        /// Returns a new GUID in its default "D" text form with the hyphens removed, which is 32
        /// hexadecimal characters.
        /// </summary>
        public static string NewCompactGuid()
        {
            Guid guid = default(Guid);
            try
            {
                guid = Guid.NewGuid();
                return guid.ToString().Replace("-", string.Empty);
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, guid);
                throw;
            }
        }

        /// <summary>
        /// Builds a key of exactly length characters from a compact GUID. A length of 0 returns an
        /// empty string. A negative length makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        public static string NewRandomKey(int length)
        {
            string guid = default(string);
            try
            {
                guid = CommonUtility.NewCompactGuid();
                // The string is doubled until it is long enough, so any characters past position
                // 32 repeat the first 32. For example, with length 40 the string goes from 32 to
                // 64 characters and the first 40 are kept.
                if (guid.Length < length)
                {
                    while (guid.Length < length) guid += guid;
                }
                return guid.Substring(0, length);
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, length, guid);
                throw;
            }
        }

        /// <summary>
        /// Opens the automation script editor for a tag. It returns the tag name chosen in the
        /// dialog when the user confirms with a non-empty script. It returns an empty string when
        /// the project has no user scripts, when the dialog is cancelled, or when the script is
        /// empty.
        /// </summary>
        public static string EditAutomationScript(string tagName, A.TwoDScanProjectEditorVM scanProject, string seedName)
        {
            AutomationScriptEditor _automationScriptEditor = null;
            string _script = null;
            try
            {
                // With no user scripts the editor is never shown. The user gets an error message
                // and the method falls through to return an empty string.
                if (scanProject.ScanProject.UserScripts.Count == 0)
                {
                    System.Windows.Forms.DialogResult _dr = ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowError(A.MJJ.AutomationObject_AtLeastOneScript);
                }
                else
                {
                    _automationScriptEditor = new AutomationScriptEditor(tagName, scanProject, seedName);
                    if (_automationScriptEditor.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        if (!string.IsNullOrEmpty(_automationScriptEditor.Script))
                        {
                            // Every occurrence of the original tag name in the script text is
                            // replaced with the tag name edited in the dialog, so the stored
                            // script uses the new name. string.Replace throws if tagName is null
                            // or empty.
                            _script = _automationScriptEditor.Script.Replace(tagName, _automationScriptEditor.TagName);
                            // The script is registered with the project under the new tag name
                            // before that name is returned to the caller.
                            scanProject.AddAutomationScript(_script, _automationScriptEditor.TagName);
                            return _automationScriptEditor.TagName;
                        }
                    }
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, tagName, scanProject, seedName, _automationScriptEditor, _script);
                throw;
            }
        }
    }

    /// <summary>
    /// One-way WPF converter that builds a relative image URI for a tray scan direction. The bound
    /// value supplies the starting cell and the converter parameter supplies the direction.
    /// </summary>
    internal class ScanDirectionImageConverter : System.Windows.Data.IValueConverter
    {
        public ScanDirectionImageConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ScanMaster.Data.Automation.TrayMarking.ScanStartingCell _referenceCell = default(ScanMaster.Data.Automation.TrayMarking.ScanStartingCell);
            ScanMaster.Data.Automation.TrayMarking.CellScanDirection _scanDirection = default(ScanMaster.Data.Automation.TrayMarking.CellScanDirection);
            try
            {
                // Both casts unbox enums, so a null or mistyped value or parameter throws. The
                // exception is logged together with all arguments and rethrown.
                _referenceCell = (ScanMaster.Data.Automation.TrayMarking.ScanStartingCell)value;
                _scanDirection = (ScanMaster.Data.Automation.TrayMarking.CellScanDirection)parameter;
                // Enum values are formatted by their names. For example, a starting cell named
                // TopLeft with a direction named Horizontal gives
                // Resources/Directions.TopLeft-Horizontal.png, so a matching image resource must
                // exist for every combination.
                return new Uri(ScanMasterDesigner.Framework.Extensions.StringExtensions.FormatInvariant("/ScanMaster;component/Resources/Directions.{0}-{1}.png", _referenceCell, _scanDirection), UriKind.Relative);
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, this, value, targetType, parameter, culture, _referenceCell, _scanDirection);
                throw;
            }
        }

        /// <summary>
        /// Converting back is not supported. The NotSupportedException is raised inside the try
        /// only so that it is logged before being rethrown.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                throw new NotSupportedException();
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, this, value, targetType, parameter, culture);
                throw;
            }
        }
    }
    /// <summary>
    /// One-way WPF converter that shows an element only when the bound cell type equals the cell
    /// type given as the converter parameter.
    /// </summary>
    internal class CellTypeVisibilityConverter : System.Windows.Data.IValueConverter
    {
        public CellTypeVisibilityConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ScanMaster.Data.Automation.TrayMarking.CellType _cellType = default(ScanMaster.Data.Automation.TrayMarking.CellType);
            try
            {
                ScanMaster.Data.Automation.TrayMarking.CellType _val = (ScanMaster.Data.Automation.TrayMarking.CellType)value;
                _cellType = (ScanMaster.Data.Automation.TrayMarking.CellType)parameter;
                // Hidden is returned rather than Collapsed, so non-matching elements keep their
                // layout space.
                if (_val == _cellType) return System.Windows.Visibility.Visible;
                else return System.Windows.Visibility.Hidden;
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, this, value, targetType, parameter, culture, _cellType);
                throw;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                throw new NotSupportedException();
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, this, value, targetType, parameter, culture);
                throw;
            }
        }
    }
    /// <summary>
    /// View model whose two properties keep their values in the base class's property store instead
    /// of backing fields.
    /// </summary>
    internal class ImageSelectionViewModel : ScanMasterDesigner.Framework.Wpf.PropertyStoreViewModelBase
    {
        public ImageSelectionViewModel()
        {
        }

        public string Title
        {
            get
            {
                try
                {
                    // The lambda refers back to this same property and identifies its entry in the
                    // store. It is not evaluated by this getter.
                    return this.GetFromStore<string>((System.Linq.Expressions.Expression<System.Func<string>>)(() => this.Title));
                }
                catch (Exception ex)
                {
                    IXTADOR.IxtadorTrace.LogException(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // The changed flag returned by the store is not used here.
                    bool _isChanged = this.SetToStore<string>((System.Linq.Expressions.Expression<System.Func<string>>)(() => this.Title), value);
                }
                catch (Exception ex)
                {
                    IXTADOR.IxtadorTrace.LogException(ex, this, value);
                    throw;
                }
            }
        }
        public IEnumerable<Guid> SelectedImageIds
        {
            get
            {
                try
                {
                    return this.GetFromStore<IEnumerable<Guid>>((System.Linq.Expressions.Expression<System.Func<IEnumerable<Guid>>>)(() => this.SelectedImageIds));
                }
                catch (Exception ex)
                {
                    IXTADOR.IxtadorTrace.LogException(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool _isChanged = this.SetToStore<IEnumerable<Guid>>((System.Linq.Expressions.Expression<System.Func<IEnumerable<Guid>>>)(() => this.SelectedImageIds), value);
                }
                catch (Exception ex)
                {
                    IXTADOR.IxtadorTrace.LogException(ex, this, value);
                    throw;
                }
            }
        }
    }
}

namespace ScanMaster.Automation.TrayMarking
{
    /// <summary>
    /// Undo/redo command for moving a tray automation object's reference point. It keeps
    /// independent before and after snapshots. It also implements ISerializable, so it writes
    /// itself as an id plus one binary blob containing both points.
    /// </summary>
    [Serializable]
    internal class TrayAutomationObjectReferencePointChangedCommad : Ixtador.Framework.UndoRedo.ICommand, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// The snapshots are clones owned by this command, so later edits to the live reference
        /// point cannot change what Undo and Redo restore.
        /// </summary>
        Ixtador.Framework.Shapes.IxtadorPoint referencePointBeforeState;
        Ixtador.Framework.Shapes.IxtadorPoint referencePointAfterState;
        int undoRedoTargetId;

        #region Constructor

        /// <summary>
        /// The after state comes before the before state in the parameter list, so callers must
        /// pass the two points in that order.
        /// </summary>
        public TrayAutomationObjectReferencePointChangedCommad(
            int undoRedoTargetId,
            Ixtador.Framework.Shapes.IxtadorPoint referencePointAfterState,
            Ixtador.Framework.Shapes.IxtadorPoint referencePointBeforeState)
        {
            this.undoRedoTargetId = undoRedoTargetId;
            this.referencePointBeforeState = referencePointBeforeState.Clone();
            this.referencePointAfterState = referencePointAfterState.Clone();
        }

        #endregion //Constructor

        /// <summary>
        /// Deserialization constructor that mirrors GetObjectData. The blob must be read
        /// before-point first and after-point second, in the same order it was written, or the two
        /// states would be swapped.
        /// </summary>
        protected TrayAutomationObjectReferencePointChangedCommad(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            undoRedoTargetId = info.GetInt32("UndoRedoPoolId");
            // The one-byte array is used only to supply the byte[] type to GetValue. It is
            // replaced by the stored array.
            byte[] data = new byte[1];
            data = (byte[])info.GetValue("data", data.GetType());
            System.IO.BinaryReader reader = new System.IO.BinaryReader(new System.IO.MemoryStream(data));

            this.referencePointBeforeState = new Ixtador.Framework.Shapes.IxtadorPoint();
            this.referencePointBeforeState.Deserialize(reader);
            this.referencePointAfterState = new Ixtador.Framework.Shapes.IxtadorPoint();
            this.referencePointAfterState.Deserialize(reader);
        }

        #region ICommand Members

        public void Execute(Ixtador.Framework.UndoRedo.IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            try
            {
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, this, undoRedoInfoProvider);
                throw;
            }
        }

        public void Redo(Ixtador.Framework.UndoRedo.IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            try
            {
                A.ITrayMarkingEditorServices _trayAutomationObject = (A.ITrayMarkingEditorServices)undoRedoInfoProvider.GetTargetById(this.undoRedoTargetId);
                // The stored state is copied into the live point instead of replacing it, so
                // anything holding that point object sees the change.
                _trayAutomationObject.ReferencePoint.Copy(this.referencePointAfterState);
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, this, undoRedoInfoProvider);
                throw;
            }
        }

        public void Undo(Ixtador.Framework.UndoRedo.IUndoRedoInfoProvider undoRedoInfoProvider)
        {
            try
            {
                A.ITrayMarkingEditorServices _trayAutomationObject = (A.ITrayMarkingEditorServices)undoRedoInfoProvider.GetTargetById(this.undoRedoTargetId);
                _trayAutomationObject.ReferencePoint.Copy(this.referencePointBeforeState);
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, this, undoRedoInfoProvider);
                throw;
            }
        }

        #endregion

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            System.IO.BinaryWriter writer = default(System.IO.BinaryWriter);
            byte[] data = default(byte[]);
            try
            {
                // The key names UndoRedoPoolId and data must match the ones read in the
                // deserialization constructor.
                info.AddValue("UndoRedoPoolId", undoRedoTargetId);
                System.IO.MemoryStream outStream = new System.IO.MemoryStream();
                writer = new System.IO.BinaryWriter(outStream);
                this.referencePointBeforeState.Serialize(writer);
                this.referencePointAfterState.Serialize(writer);
                // The writer is flushed before ToArray so that all written bytes are in the memory
                // stream when it is copied.
                writer.Flush();
                data = outStream.ToArray();
                info.AddValue("data", data, data.GetType());
                writer.Close();
                outStream.Dispose();
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, this, info, context, writer, data);
                throw;
            }
        }
    }
}

namespace ScanMaster.Common
{
    /// <summary>
    /// Pairs a tray serial update criterion with the serial-number variable settings it applies to.
    /// </summary>
    internal class TraySerialUpdateItem
    {
        ScanMaster.Data.Automation.TrayMarking.TraySerialUpdateCriteria updateCriteria;
        ScanMaster.Data.SerialNumber.SerialNumberVariableSettings variableSettings;

        public TraySerialUpdateItem(ScanMaster.Data.Automation.TrayMarking.TraySerialUpdateCriteria updateCriteria,
            ScanMaster.Data.SerialNumber.SerialNumberVariableSettings variableSettings)
        {
            this.updateCriteria = updateCriteria;
            this.variableSettings = variableSettings;
        }

        /// <summary>
        /// Reads the id from the variable settings, so it throws if the item was created with null
        /// settings.
        /// </summary>
        public int GetVariableId()
        {
            try
            {
                return this.variableSettings.VariableId;
            }
            catch (Exception ex)
            {
                IXTADOR.IxtadorTrace.LogException(ex, this);
                throw;
            }
        }
        public ScanMaster.Data.Automation.TrayMarking.TraySerialUpdateCriteria UpdateCriteria
        {
            get
            {
                try
                {
                    return this.updateCriteria;
                }
                catch (Exception ex)
                {
                    IXTADOR.IxtadorTrace.LogException(ex, this);
                    throw;
                }
            }
        }
        public ScanMaster.Data.SerialNumber.SerialNumberVariableSettings VariableSettings
        {
            get
            {
                try
                {
                    return this.variableSettings;
                }
                catch (Exception ex)
                {
                    IXTADOR.IxtadorTrace.LogException(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// What the tray script (A.TrayMarkingHelper) does with the variable at the item's cell: the Increment
        /// update increments it, the cell criteria the tray script sets step it.
        /// </summary>
        public TraySerialUpdateOperation Operation
        {
            get
            {
                // Only the Increment criterion maps to IncrementAll. Every other criterion value
                // maps to StepAll.
                return this.updateCriteria == ScanMaster.Data.Automation.TrayMarking.TraySerialUpdateCriteria.Increment ? TraySerialUpdateOperation.IncrementAll : TraySerialUpdateOperation.StepAll;
            }
        }
    }
}

namespace ScanMaster.Automation.TrayMarking
{
    /// <summary>
    /// Adapts a serial-number variable's tray marking criterion to a pick list of display strings.
    /// Reading SelectedItem gives the string for the current criterion, and setting it writes the
    /// matching criterion back into the shared settings object.
    /// </summary>
    public class TrayCellSerialDataMap
    {
        ScanMaster.Data.SerialNumber.SerialNumberVariableSettings serialNumberVariableSettings;
        string selectedItem = string.Empty;
        /// <summary>
        /// The variable name is copied once at construction, so a later rename in the settings does
        /// not change Key.
        /// </summary>
        readonly string key;
        readonly List<string> itemList = new List<string>();

        /// <summary>
        /// These display strings also act as the keys for the criterion mapping. The constructor
        /// and the setter compare against these exact texts.
        /// </summary>
        string everyUniqueItem = "Every Unique";
        string autoIncrementItem = "Auto Increment";

        #region  Constructor

        public TrayCellSerialDataMap(ScanMaster.Data.SerialNumber.SerialNumberVariableSettings serialNumberVariableSettings)
        {
            this.serialNumberVariableSettings = serialNumberVariableSettings;
            this.key = serialNumberVariableSettings.VariableName;
            // A criterion other than CellWise or ScriptDrivenKeyVariable leaves the selection as
            // an empty string, which matches neither list entry.
            if (serialNumberVariableSettings.SelectedSerialMarkingCriteria == ScanMaster.Data.Automation.TrayMarking.TrayCellSerialMarkingCriteria.CellWise)
                selectedItem = everyUniqueItem;
            else if (serialNumberVariableSettings.SelectedSerialMarkingCriteria == ScanMaster.Data.Automation.TrayMarking.TrayCellSerialMarkingCriteria.ScriptDrivenKeyVariable)
                selectedItem = autoIncrementItem;

            // Only "Auto Increment" and "Every Unique" are offered in the list.
            this.itemList.Add(autoIncrementItem);
            this.itemList.Add(everyUniqueItem);
        }
        #endregion //Constructor

        #region Properties
        public string Key
        {
            get
            {
                try
                {
                    return key;
                }
                catch (Exception ex)
                {
                    IXTADOR.IxtadorTrace.LogException(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// The setter always stores the new string, but only the two known texts change the
        /// criterion. Any other string is shown as selected while the settings keep their current
        /// criterion.
        /// </summary>
        public string SelectedItem
        {
            get
            {
                try
                {
                    return selectedItem;
                }
                catch (Exception ex)
                {
                    IXTADOR.IxtadorTrace.LogException(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    selectedItem = value;

                    if (value == everyUniqueItem)
                    {
                        // The settings object is shared and is not a copy, so this assignment
                        // changes the variable settings seen by every holder of that object.
                        this.serialNumberVariableSettings.SelectedSerialMarkingCriteria = ScanMaster.Data.Automation.TrayMarking.TrayCellSerialMarkingCriteria.CellWise;
                    }
                    else if (value == autoIncrementItem)
                    {
                        this.serialNumberVariableSettings.SelectedSerialMarkingCriteria = ScanMaster.Data.Automation.TrayMarking.TrayCellSerialMarkingCriteria.ScriptDrivenKeyVariable;
                    }
                }
                catch (Exception ex)
                {
                    IXTADOR.IxtadorTrace.LogException(ex, this, value);
                    throw;
                }
            }
        }
        public ScanMaster.Data.SerialNumber.SerialNumberVariableSettings SerialNumberVariableSettings
        {
            get
            {
                try
                {
                    return serialNumberVariableSettings;
                }
                catch (Exception ex)
                {
                    IXTADOR.IxtadorTrace.LogException(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Returns the internal list itself rather than a copy. The field is readonly, but its
        /// contents can still be changed through this property.
        /// </summary>
        public List<string> ItemList
        {
            get
            {
                try
                {
                    return itemList;
                }
                catch (Exception ex)
                {
                    IXTADOR.IxtadorTrace.LogException(ex, this);
                    throw;
                }
            }
        }
        #endregion //Properties
    }
}
