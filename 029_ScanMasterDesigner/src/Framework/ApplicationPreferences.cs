/*
 * Reads and writes the program's preferences as three XML files: an application-wide file in the
 * application preferences folder, and the user and operator files in the user preferences folder.
 * Load reads the three files in that order through LoadPreferences, then copies selected values,
 * including the default hatch patterns, into ApplicationInformation. Save serializes each file to
 * a fresh XmlDocument and overwrites that file. SaveLayoutAs writes only the user document, to a
 * path picked in a dialog; both save paths hold saveLock and raise Saving first. Property changes
 * reach subscribers through OnApplicationPreferencesChanged, whose event arguments and the
 * PreferenceType attribute are declared here too.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using ScanMaster.Data.Util;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Properties;
using Unit = Ixtador.Framework.Unit;
using Resources = ScanMasterDesigner.Framework.Properties.Resources;
using HatchPattern = Ixtador.Framework.Hatch.HatchPattern;
using HatchPatternLine = Ixtador.Framework.Hatch.HatchPatternLine;
using HatchPatternRectLine = Ixtador.Framework.Hatch.HatchPatternRectLine;
using HatchPatternOffset = Ixtador.Framework.Hatch.HatchPatternOffset;
using HatchPatternHelix = Ixtador.Framework.Hatch.HatchPatternHelix;
using HatchPatternOffsetInOut = Ixtador.Framework.Hatch.HatchPatternOffsetInOut;
using HatchLineStyle = Ixtador.Framework.Hatch.HatchLineStyle;
using HatchCornerStyle = Ixtador.Framework.Hatch.HatchCornerStyle;
using HatchLineBorderGapDirection = Ixtador.Framework.Hatch.HatchLineBorderGapDirection;
using HatchOffsetStyle = Ixtador.Framework.Hatch.HatchOffsetStyle;
using HatchOffsetAlgorithm = Ixtador.Framework.Hatch.HatchOffsetAlgorithm;
using HelixStyle = Ixtador.Framework.Hatch.HelixStyle;
namespace ScanMasterDesigner.Framework
{
    public partial class ApplicationPreference
    {
        /// <summary>
        /// Loads application preferences.
        /// </summary>
        public void Load()
        {
            // Each path joins a folder from ApplicationFolders with a file name from the
            // resources; Save uses the same pairs, so a file it writes is the one read back here.
            string appPref = Path.Combine(ApplicationFolders.ApplicationPreferencesFolder, Resources.FileName_ApplicationPreferences);
            LoadPreferences(appPref, PreferenceType.ApplicationPreferences);

            string userPref = Path.Combine(ApplicationFolders.UserPreferencesFolder, Resources.FileName_UserPreferences);
            LoadPreferences(userPref, PreferenceType.UserPreferences);

            string operatorPreference = System.IO.Path.Combine(ApplicationFolders.UserPreferencesFolder, Resources.FileName_OperatorUserPreferences);
            LoadPreferences(operatorPreference, PreferenceType.OperatorUserPreference);

            // These copies are taken only after all three files have been read, so they see
            // whatever the properties hold after the last load.
            ApplicationInformation.FontsDefaultLocation = ApplicationFolders.Fonts;

            ApplicationInformation.ApplicationDefaultUnit = ApplicationDefaultUnit;
            ApplicationInformation.DefaultFontName = DefaultFontName;
            ApplicationInformation.ShowInitializeHatchWindow = ShowInitializeHatchWindow;
            // Default hatch patterns are looked up by DefaultHatchProfileName, not copied from a
            // property like the values around it.
            ApplicationInformation.DefaultHatchPatterns = HatchSupportiveFunctions.GetDefaultHatchPatterns(DefaultHatchProfileName);
            ApplicationInformation.DefaultHatchPatternProperties = DefaultHatchPatternProperties;
            ApplicationInformation.ExplodeandJoinShapeBeforeHatch = ExplodeNJoinShapesPriorToHatch;
        }

        /// <summary>
        /// Resets the fill and hatch options to built-in values and replaces
        /// DefaultHatchPatternProperties with a new list holding one pattern of each kind. Every
        /// distance is given in inches and converted into ApplicationDefaultUnit, so that unit must
        /// already be set when this runs; for example, 0.05 inch is 1.27 when the unit is
        /// millimetres.
        /// </summary>
        private void ApplyDefaultPreference()
        {
            #region Default fill and hatch values
            ShowInitializeHatchWindow = true;
            ApplyDefaultFillToTextWhenImportingFiles = false;
            ExplodeNJoinShapesPriorToHatch = false;
            ImportIntoMultipleDrillShapes = false;

            var hatchLine = new HatchPatternLine()
            {
                BaseX = 0f,
                BaseY = 0f,
                Angle = 0f,
                Spacing = Unit.ConvertToUnits(Unit.Inches, ApplicationDefaultUnit, 0.05f),
                BorderGap = 0.0f,
                LineStyle = HatchLineStyle.ZigZag,
                CornerStyle = HatchCornerStyle.Sharp,
                BorderGapDirection = HatchLineBorderGapDirection.Both
            };

            var hatchRectLine = new HatchPatternRectLine()
            {
                BaseX = 0.0f,
                BaseY = 0.0f,
                Angle = 0.0f,
                Spacing = Unit.ConvertToUnits(Unit.Inches, ApplicationDefaultUnit, 0.05f),
                BorderGap = 0.0f,
                LineStyle = HatchLineStyle.ZigZag,
                CornerStyle = HatchCornerStyle.Sharp,
                BorderGapDirection = HatchLineBorderGapDirection.Both,
                StartOffset = 0.0f,
                EndOffset = 0.0f,
                EqualizeDistance = false,
            };

            // The offset, helix and in/out patterns share a 0.010 inch gap and the ClipperV6
            // offset algorithm.
            var hatchOffset = new HatchPatternOffset()
            {
                OffsetGap = Unit.ConvertToUnits(Unit.Inches, ApplicationDefaultUnit, 0.010f),
                OffsetStyle = HatchOffsetStyle.Smooth,
                CornerStyle = HatchCornerStyle.Sharp,
                OffsetAlgorithm = HatchOffsetAlgorithm.ClipperV6
            };

            var hatchHelix = new HatchPatternHelix()
            {
                HelixGap = Unit.ConvertToUnits(Unit.Inches, ApplicationDefaultUnit, 0.010f),
                HelixStyle = HelixStyle.Helix,
                CornerStyle = HatchCornerStyle.Sharp,
                OffsetAlgorithm = HatchOffsetAlgorithm.ClipperV6
            };

            // One inside and one outside offset, each 0.010 inch from the outline.
            var hatchPattern = new HatchPatternOffsetInOut()
            {
                InsideOffsetGap = Unit.ConvertToUnits(Unit.Inches, ApplicationDefaultUnit, 0.010f),
                InsideOffsetCount = 1,
                OutsideOffsetGap = Unit.ConvertToUnits(Unit.Inches, ApplicationDefaultUnit, 0.010f),
                OutsideOffsetCount = 1,
                CornerStyle = HatchCornerStyle.Sharp,
                OffsetAlgorithm = HatchOffsetAlgorithm.ClipperV6
            };
            // The list is filled in the order line, offset, in/out offset, helix, rect line, which
            // differs from the order the patterns are built above; code that reads it by index
            // sees this order.
            DefaultHatchPatternProperties = new List<HatchPattern>();
            DefaultHatchPatternProperties.Add(hatchLine);
            DefaultHatchPatternProperties.Add(hatchOffset);
            DefaultHatchPatternProperties.Add(hatchPattern);
            DefaultHatchPatternProperties.Add(hatchHelix);
            DefaultHatchPatternProperties.Add(hatchRectLine);
            #endregion
        }

        /// <summary>
        /// Saves the application preferences to their corresponding xml files.
        /// </summary>
        public void Save()
        {
            // saveLock is shared with SaveLayoutAs, so a save and a save-as never write at the
            // same time; a second caller waits until the first is done, including its Saving
            // handlers.
            lock (saveLock)// to avoid concurrent access exceptions.
            {
                // Listeners on Saving run before anything is serialized, inside the lock, on the
                // calling thread.
                if (this.saving != null)
                {
                    this.saving(this, new EventArgs());
                }
                // prefWriter is declared outside the try so that the finally block can close the
                // user-preferences writer if a later step throws after it was opened.
                StreamWriter prefWriter = null;

                try
                {
                    // Each document is built fully in memory before its file is opened, and each
                    // file is opened with append false, so the old file is overwritten, not
                    // extended.
                    XmlDocument document = new XmlDocument();
                    SerializeApplicationPrefernece(document);
                    StreamWriter appWriter = new StreamWriter(Path.Combine(ApplicationFolders.ApplicationPreferencesFolder, Resources.FileName_ApplicationPreferences), false, System.Text.Encoding.UTF8);
                    XmlWriterSettings settings = new XmlWriterSettings() { Indent = true };
                    XmlWriter xmlWriter = XmlWriter.Create(appWriter, settings);
                    document.WriteTo(xmlWriter);
                    // XmlWriterSettings leaves CloseOutput false, so closing the XmlWriter flushes
                    // it but leaves the StreamWriter open; the next Close releases the file.
                    xmlWriter.Close();
                    appWriter.Close();

                    XmlDocument userPrefDoc = new XmlDocument();
                    SerializeUserPrefernece(userPrefDoc);
                    prefWriter = new StreamWriter(Path.Combine(ApplicationFolders.UserPreferencesFolder, Resources.FileName_UserPreferences), false, System.Text.Encoding.UTF8);
                    XmlWriterSettings settingssUser = new XmlWriterSettings() { Indent = true };
                    XmlWriter xmlWriterUser = XmlWriter.Create(prefWriter, settingssUser);
                    userPrefDoc.WriteTo(xmlWriterUser);
                    xmlWriterUser.Close();
                    prefWriter.Close();

                    // Operator preferences go to the user preferences folder, next to the user
                    // file, and the using block disposes its writer even when writing throws.
                    XmlDocument operatorPrefDoc = new XmlDocument();
                    SerializeOperatorUserPrefernece(operatorPrefDoc);
                    using (StreamWriter operatorPrefStreamWriter = new StreamWriter(Path.Combine(ApplicationFolders.UserPreferencesFolder, Resources.FileName_OperatorUserPreferences), false, System.Text.Encoding.UTF8))
                    {
                        XmlWriterSettings settingOp = new XmlWriterSettings() { Indent = true };
                        XmlWriter xmlWriterOp = XmlWriter.Create(operatorPrefStreamWriter, settingOp);
                        operatorPrefDoc.WriteTo(xmlWriterOp);
                        xmlWriterOp.Close();
                        operatorPrefStreamWriter.Close();
                    }
                }
                catch (System.IO.IOException)
                {
                    // An IOException or UnauthorizedAccessException from any of the three files
                    // ends the save at that point and shows this message. Files already written
                    // keep their new content, and other exception types propagate to the caller.
                    MessageBoxUtil.ShowError(Resources.ErrorMsg_ApplicationPreference_CouldNotBeSaved, Resources.FileName_ApplicationPreferences);
                }
                catch (UnauthorizedAccessException)
                {
                    var dialogResult = MessageBoxUtil.ShowError(Resources.ErrorMsg_ApplicationPreference_CouldNotBeSaved, Resources.FileName_ApplicationPreferences);
                }
                finally
                {
                    if (prefWriter != null)
                    {
                        prefWriter.Close();
                    }

                    if (prefWriter != null)
                    {
                        ((IDisposable)prefWriter).Dispose();
                    }
                }
            }


        }

        /// <summary>
        /// Saves the operator layout As.
        /// </summary>
        public void SaveLayoutAs()
        {
            // If the user cancels the dialog, nothing is written and Saving is not raised.
            SaveFileDialog fileDialog = new SaveFileDialog();
            // RestoreDirectory puts the process working directory back after the dialog closes, so
            // choosing a folder here does not change relative paths elsewhere.
            fileDialog.Filter = Resources.Filter_AllKnownFormats;
            fileDialog.RestoreDirectory = true;
            var dialogResult = fileDialog.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                // The lock and the Saving event come only after the user confirms a file, so a
                // cancelled dialog never blocks other savers.
                lock (saveLock)// to avoid concurrent access exceptions.
                {
                    if (saving != null)
                    {
                        saving(this, new EventArgs());
                    }
                    StreamWriter prefWriter = null;

                    try
                    {
                        XmlDocument userPrefDoc = new XmlDocument();
                        // Only the user-preferences document is written to the chosen file; the
                        // application and operator files are left untouched.
                        SerializeUserPrefernece(userPrefDoc);
                        prefWriter = new StreamWriter(fileDialog.FileName, false, System.Text.Encoding.UTF8);
                        XmlWriterSettings settingssUser = new XmlWriterSettings() { Indent = true };
                        XmlWriter xmlWriterUser = XmlWriter.Create(prefWriter, settingssUser);
                        userPrefDoc.WriteTo(xmlWriterUser);
                        // Closing the XmlWriter flushes the document; the file handle itself is
                        // released by prefWriter.Close in the finally block.
                        xmlWriterUser.Close();
                    }
                    catch (System.IO.IOException)
                    {
                        // Errors here show the operator-preferences message and file name
                        // resources.
                        MessageBoxUtil.ShowError(Resources.ErrorMsg_OperatorUserPreference_CouldNotBeSaved, Resources.FileName_OperatorUserPreferences);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        var dialogResult2 = MessageBoxUtil.ShowError(Resources.ErrorMsg_OperatorUserPreference_CouldNotBeSaved, Resources.FileName_OperatorUserPreferences);
                    }
                    finally
                    {
                        if (prefWriter != null)
                        {
                            prefWriter.Close();
                        }
                    }
                }
            }
        }

        public void LoadOperatorLayout()
        {
            // Reads only the operator file; ApplicationInformation is not refreshed here, unlike
            // in Load.
            string operatorPreference = Path.Combine(ApplicationFolders.UserPreferencesFolder , Resources.FileName_OperatorUserPreferences);
            LoadPreferences(operatorPreference, PreferenceType.OperatorUserPreference);
        }
        
        /// <summary>
        /// Adds <paramref name="projectTypePreference"/> to project type preference collection.
        /// </summary>
        /// <param name="projectTypePreference"></param>
        public void AddProjectTypePreference(IProjectTypePreference projectTypePreference)
        {
            // Entries are keyed by ProjectTypeName. This object then subscribes to that
            // preference's own change event, so changes it raises reach
            // ProjPref_ApplicationPreferenceChanged.
            projectTypePreferences.Add(projectTypePreference.ProjectTypeName, projectTypePreference);
            projectTypePreference.ApplicationPreferenceChanged += new EventHandler<ApplicationPreferenceChangedEventArgs>(ProjPref_ApplicationPreferenceChanged);
        }

        /// <summary>
        /// Invokes subscribers of this event on change of application preferences properties.
        /// </summary>
        /// <param name="changedPropertyName">Application preference whose value is changed.</param>
        /// <param name="property">New changes value of that property.</param>
        public void OnApplicationPreferencesChanged(string changedPropertyName, object property)
        {
            // applicationPreferenceChanged starts with an empty handler, so this runs with no subscribers too. Every
            // property setter that reports a change goes through here.
            this.applicationPreferenceChanged.Invoke(this, new ApplicationPreferenceChangedEventArgs(changedPropertyName, property));
        }

        /// <summary>
        /// Sets external tools collection.
        /// </summary>
        /// <param name="externalTools">External tools</param>
        public void SetExternalTools(Collection<ExternalTool> externalTools)
        {
            // The collection is kept by reference, so later edits to it by the caller are visible
            // here without a new change event.
            this.externalTools = externalTools;
            // Listeners receive the literal name "ExternalTools" and the collection instance as
            // the changed value.
            OnApplicationPreferencesChanged("ExternalTools", externalTools);
        }
    }

    /// <summary>
    /// Implements event arguments for change in application preferences.
    /// </summary>
    public class ApplicationPreferenceChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Name and new value of the changed preference; value types such as float or bool arrive
        /// boxed in the object.
        /// </summary>
        string propertyname;
        object property;

        public ApplicationPreferenceChangedEventArgs(string changedPropertyName, object property)
        {
            this.propertyname = changedPropertyName;
            this.property = property;
        }

        public object ChangedProperty
        {
            get
            {
                return this.property;
            }
        }

        public string ChangedPropertyName
        {
            get
            {
                return this.propertyname;
            }
        }
    }

    /// <summary>
    /// Specifies the preference type of the property on which this attribute is applied.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ApplicationPreferencesAttribute : Attribute
    {
        /// <summary>
        /// Kind of preference a marked property belongs to; it is fixed at construction, as there
        /// is no setter.
        /// </summary>
        PreferenceType preferenceType;

        public ApplicationPreferencesAttribute(PreferenceType preferenceType)
        {
            this.preferenceType = preferenceType;
        }

        public PreferenceType PreferenceType
        {
            get
            {
                return this.preferenceType;
            }
        }
    }
}
