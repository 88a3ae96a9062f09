/*
 * Assembles a ScanDocument from a scan project. A public entry point first creates an empty
 * document through ScanningHelper and stores it in the shared scanDocument field. BuildDocument
 * then fills it in a fixed order: prescript, images or an align outline, preview settings,
 * scripts, postscript, coordinate transform, and finally the trace-align laser parameters. The
 * marking mode picks the content source: the project's scan images, the align editor's mark
 * scripting, or that editor's selected-shape variant. The document kind picks between full marking
 * content and an outline-only pass. The later script steps read and rearrange chunks that earlier
 * steps added, so the private methods only give the expected document when called in
 * BuildDocument's order. Each method except the constructor passes any exception and its locals to
 * a QPK member, then rethrows.
 */
using ScanMaster.Designer.Framework;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Automation;
using ScanMaster.Data.Automation.Database;
using ScanMaster.Data.Automation.DllAutomation;
using ScanMaster.Data.Automation.Tiling;
using ScanMaster.Data.Automation.TrayMarking;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;
using ScanMaster.Data.Script;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.Scanning;
using ScanMaster.AppObject;

namespace A
{
    /// <summary>
    /// Generates scan documents.
    /// </summary>
    internal class ScanDocumentBuilder
    {
        #region Fields

        /// <summary>
        /// The document under construction. Each public build call replaces it, and every private
        /// step writes into it. BuildDocument sets it to null when image creation is declined, and
        /// that null is what the entry points then return.
        /// </summary>
        private ScanDocument scanDocument;

        /// <summary>
        /// Source of the scan images, project settings, user scripts, hardware identities and
        /// automation objects read throughout the build.
        /// </summary>
        private readonly ScanProject scanProject;

        /// <summary>
        /// Creates the empty online or offline document, and releases the device when BuildDocument
        /// abandons a build.
        /// </summary>
        private readonly ScanningHelper scanningHelper;

        /// <summary>
        /// Supplies laser settings per laser type and hardware profiles by identity. It also
        /// exposes the ribbon command that is re-queried after a failed build.
        /// </summary>
        private readonly ITwoDScanProjectService mainViewModel;

        /// <summary>
        /// Align editor used by the mode B and mode C paths. Several of those paths test it for
        /// null before use.
        /// </summary>
        private readonly IMarkableEditor alignViewModel;

        /// <summary>
        /// Gives access to the project editor view model, with its marking processes, automation
        /// editors and marking flag, and to a ScanProject. Trace-align counts, simmer current and
        /// preview speed are read from that project rather than from the scanProject field.
        /// </summary>
        private readonly IScanProjectContext markingViewModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Only stores the references; no argument is checked here. No document exists until
        /// BuildScanDocument or BuildOfflineScanDocument runs.
        /// </summary>
        public ScanDocumentBuilder(ITwoDScanProjectService mainViewModel, ScanProject scanProject, IMarkableEditor alignViewModel, ScanningHelper scanningHelper, IScanProjectContext markingViewModel)
        {
            this.mainViewModel = mainViewModel;

            this.scanProject = scanProject;
            this.alignViewModel = alignViewModel;
            this.scanningHelper = scanningHelper;
            this.markingViewModel = markingViewModel;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing when the field is null, so it must follow the document creation in an entry
        /// point. Text validation runs first. If it fails, only a font-folder warning is shown and
        /// every content step is skipped, but the document stays in the field. On success the
        /// prescript goes in before CreateImages, so any chunk written while creating images
        /// follows it, and AddPostscript and ApplyTransform run last. A false result from
        /// CreateImages discards the document.
        /// </summary>
        private void BuildDocument(MarkingModeKey markingMode, ScanDocumentKind documentType, bool ignoreMarginCheck)
        {
            // Declared before the try so the catch can pass it along. It stays at its default
            // unless the font warning below is shown.
            MessageBoxOptions options = default;
            try
            {
                if (scanDocument != null)
                {
                    if (!this.ValidateTexts(markingMode, documentType))
                    {
                        // The MJJ resource text gets the fonts folder path in its placeholder,
                        // formatted for the current culture.
                        string message = string.Format(CultureInfo.CurrentCulture, MJJ.ScanDocumentGenerator_CouldnotLocateFontFile, ApplicationFolders.Fonts);
                        // Right-to-left UI cultures get right-aligned, right-to-left reading
                        // boxes. Any other culture passes 0, which adds no options. The same
                        // expression precedes every dialog in this class.
                        options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;
                        System.Windows.Forms.MessageBox.Show(message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, options);
                    }
                    else
                    {
                        // Added before any images, so the prescript chunk precedes every chunk
                        // that image creation writes. AddScripts for kind B can later find it by
                        // name among the existing chunks.
                        this.AddPrescript(markingMode, documentType);
                        // False means a step chose to stop, for example: font embedding refused, a
                        // margin dialog not returning OK, no bounding box for an outline, or no
                        // align editor in mode B. The document is then dropped in the else branch.
                        if (this.CreateImages(markingMode, documentType, ignoreMarginCheck))
                        {
                            this.SetPreviewInfo(documentType);
                            // With ExcludeUserScripts set, kind A gets only the fixed default mark
                            // script and kind C only the fixed user chunk, in place of AddScripts.
                            // Kind B, or any kind with the preference off, goes through
                            // AddScripts.
                            if (ApplicationPreference.Instance.ExcludeUserScripts && documentType == ScanDocumentKind.A)
                            {
                                this.AddDefaultMarkScript(markingMode);
                            }
                            else if (ApplicationPreference.Instance.ExcludeUserScripts && documentType == ScanDocumentKind.C)
                            {
                                this.AddUserScriptChunk(markingMode);
                            }
                            else
                            {
                                this.AddScripts(markingMode, documentType);
                            }

                            // Runs after the scripts so the postscript chunk, when added at all,
                            // lands after the mark script that AddScripts or AddDefaultMarkScript
                            // produced.
                            this.AddPostscript(markingMode, documentType);
                            // The transform is set last and depends only on project settings, not
                            // on the content added above.
                            this.ApplyTransform();
                        }
                        else
                        {
                            // Clearing the field makes the entry point return null. The device is
                            // released, the marking-started flag is reset, and the ribbon command
                            // is asked to re-query whether it can execute, so the UI stops
                            // treating marking as running.
                            scanDocument = null;
                            scanningHelper.ReleaseDevice();
                            markingViewModel.ProjectEditorVM.IsMarkingStarted = false;

                            mainViewModel.Ribbon2DManager.RibbonCommand.RaiseCanExecuteChanged();
                        }
                    }

                    // Re-tested because the failure branch above may have cleared the field. After
                    // a failed text validation the field is still set, so that document also
                    // receives these parameters.
                    if (scanDocument != null)
                    {
                        // Same choice as for the per-image speeds: the project's trace-align
                        // values, unless the project opts into application settings, in which case
                        // the dry-run preferences apply. The int casts drop any fractional part,
                        // e.g. a delay of 12.9 is stored as 12.
                        if (!scanProject.ProjectSettings.UseTraceAlignApplicationSettings)
                        {
                            // Trace settings
                            scanDocument.TraceAlignLaserParameters.JumpDelay = (int)scanProject.ProjectSettings.TraceAlignJumpDelay;
                            scanDocument.TraceAlignLaserParameters.JumpSpeed = scanProject.ProjectSettings.TraceAlignJumpSpeed;
                            scanDocument.TraceAlignLaserParameters.LaserOffDelay = (int)scanProject.ProjectSettings.TraceAlignLaserOffDelay;
                            scanDocument.TraceAlignLaserParameters.LaserOnDelay = (int)scanProject.ProjectSettings.TraceAlignLaserOnDelay;
                            scanDocument.TraceAlignLaserParameters.MarkDelay = (int)scanProject.ProjectSettings.TraceAlignMarkDelay;
                            scanDocument.TraceAlignLaserParameters.RepeatCount = (int)scanProject.ProjectSettings.TraceAlignMarkingCount;
                            scanDocument.TraceAlignLaserParameters.MarkingSpeed = scanProject.ProjectSettings.TraceAlignMarkingSpeed;
                            scanDocument.TraceAlignLaserParameters.PipelineDelay = scanProject.ProjectSettings.TraceAlignPipelineDelay;
                            scanDocument.TraceAlignLaserParameters.PolyDelay = (int)scanProject.ProjectSettings.TraceAlignPolyDelay;
                        }
                        else
                        {
                            // Dry settings
                            scanDocument.TraceAlignLaserParameters.JumpDelay = (int)ApplicationPreference.Instance.DryJumpDelay;
                            scanDocument.TraceAlignLaserParameters.JumpSpeed = ApplicationPreference.Instance.DryJumpSpeed;
                            scanDocument.TraceAlignLaserParameters.LaserOffDelay = (int)ApplicationPreference.Instance.DryLaserOffDelay;
                            scanDocument.TraceAlignLaserParameters.LaserOnDelay = (int)ApplicationPreference.Instance.DryLaserOnDelay;
                            scanDocument.TraceAlignLaserParameters.MarkDelay = (int)ApplicationPreference.Instance.DryMarkDelay;
                            scanDocument.TraceAlignLaserParameters.RepeatCount = ApplicationPreference.Instance.DryRunCount;
                            scanDocument.TraceAlignLaserParameters.MarkingSpeed = ApplicationPreference.Instance.DryRunSpeed;
                            scanDocument.TraceAlignLaserParameters.PipelineDelay = ApplicationPreference.Instance.DryPipelineDelay;
                            scanDocument.TraceAlignLaserParameters.PolyDelay = (int)ApplicationPreference.Instance.DryPolyDelay;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, markingMode, documentType, ignoreMarginCheck, options);
                throw;
            }
        }

        /// <summary>
        /// Appends one chunk pairing the fixed user-chunk name with a fixed script from Constants.
        /// Chunks already present, such as the prescript, stay in front of it. BuildDocument calls
        /// this for kind C when user scripts are excluded.
        /// </summary>
        private void AddUserScriptChunk(MarkingModeKey markingMode)
        {
            try
            {
                this.scanDocument.Scripts.Add(new ScanningScriptChunk(Constants.UserScriptChunkName, Constants.UserScriptChunkScript));
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, markingMode);
                throw;
            }
        }

        /// <summary>
        /// Builds one trace-align mark script around the fixed laser mark script as entry 0 and
        /// adds it under the Markscript name. Mode A appends it after the existing chunks. Modes B
        /// and C replace the whole list with it. Any other mode value leaves the document
        /// untouched.
        /// </summary>
        private void AddDefaultMarkScript(MarkingModeKey markingMode)
        {
            string template = default, scriptId = default;
            StringBuilder markScripts = default;
            string markScript = default;
            Guid guid = default;
            try
            {
                // The template is a composite format string read whole from a manifest resource.
                // Its placeholders receive the script id, the tagged entries and the marking
                // count, in that order. If the resource name matches nothing,
                // GetManifestResourceStream returns null and the StreamReader constructor throws,
                // which reaches the catch.
                template = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(Constants.TraceAlignScriptResource)).ReadToEnd();
                guid = Guid.NewGuid();
                // A new Guid per call, with hyphens removed, gives 32 hex digits, e.g.
                // 0f8fad5b-d9cb-469f-a165-70867728950e becomes 0f8fad5bd9cb469fa16570867728950e.
                // This id is formatted into every tag and into the template.
                scriptId = guid.ToString().Replace("-", string.Empty);
                markScripts = new StringBuilder();
                markScript = string.Empty;

                switch (markingMode)
                {
                    case MarkingModeKey.A:
                        // Three lines per entry: a pre tag, a comment tag carrying the script's
                        // label, and the mark tag carrying the script text. Each line is formatted
                        // with the id and entry index 0. The invariant culture keeps numbers
                        // formatted the same under any UI language.
                        markScripts.AppendLine(string.Format(CultureInfo.InvariantCulture, Constants.ScriptPreTag, scriptId, 0));
                        markScripts.AppendLine(string.Format(CultureInfo.InvariantCulture, Constants.ScriptMarkCommentTag, scriptId, 0, Constants.LaserMarkScript));
                        markScripts.AppendLine(string.Format(CultureInfo.InvariantCulture, Constants.ScriptMarkTag, scriptId, 0, Constants.MarkinscriptReplace));
                        // The marking count is cast to int before formatting, e.g. a count of 3.0
                        // is written as 3.
                        markScript = string.Format(CultureInfo.InvariantCulture, template, scriptId, markScripts.ToString(), (int)markingViewModel.ScanProject.ProjectSettings.TraceAlignMarkingCount);
                        this.scanDocument.Scripts.Add(CreateScriptChunk(Constants.Markscript, markScript));
                        break;
                    case MarkingModeKey.B:
                    case MarkingModeKey.C:
                        markScripts.AppendLine(string.Format(CultureInfo.InvariantCulture, Constants.ScriptPreTag, scriptId, 0));
                        markScripts.AppendLine(string.Format(CultureInfo.InvariantCulture, Constants.ScriptMarkCommentTag, scriptId, 0, Constants.LaserMarkScript));
                        markScripts.AppendLine(string.Format(CultureInfo.InvariantCulture, Constants.ScriptMarkTag, scriptId, 0, Constants.MarkinscriptReplace));
                        markScript = string.Format(CultureInfo.InvariantCulture, template, scriptId, markScripts.ToString(), (int)markingViewModel.ScanProject.ProjectSettings.TraceAlignMarkingCount);
                        // Clearing here drops every earlier chunk, including the prescript and
                        // anything image creation wrote. The list then holds only this mark script
                        // until AddPostscript runs.
                        this.scanDocument.Scripts.Clear();
                        this.scanDocument.Scripts.Add(CreateScriptChunk(Constants.Markscript, markScript));
                        break;
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, markingMode, template, scriptId, markScripts, markScript, guid);
                throw;
            }
        }

        /// <summary>
        /// Adds the project's prescript chunk. The outer test lets kind A through whatever
        /// ExcludeUserScripts says; other kinds need that preference off. Inside, mode A always
        /// adds the chunk, while modes B and C add it unless the application limits prescripts to
        /// project marking. The chunk text is the project's Prescript setting as stored.
        /// </summary>
        private bool AddPrescript(MarkingModeKey markingMode, ScanDocumentKind documentType)
        {
            bool result = default;
            try
            {
                result = true;
                // Add prescript
                if (documentType == ScanDocumentKind.A || !ApplicationPreference.Instance.ExcludeUserScripts)
                {
                    switch (markingMode)
                    {
                        case MarkingModeKey.A:
                            this.scanDocument.Scripts.Add(
                                new ScanningScriptChunk(Constants.PreScriptChunkName, this.scanProject.ProjectSettings.Prescript));
                            result = true;
                            break;
                        case MarkingModeKey.B:
                        case MarkingModeKey.C:
                            // When PreScriptEnabledOnlyWhenScanProjectMarking is set, modes B and
                            // C get no prescript. AddScripts then finds no pre chunk to keep in
                            // front when it rebuilds the list.
                            if (!ApplicationPreference.Instance.PreScriptEnabledOnlyWhenScanProjectMarking)
                            {
                                this.scanDocument.Scripts.Add(
                                    new ScanningScriptChunk(Constants.PreScriptChunkName, this.scanProject.ProjectSettings.Prescript));
                                result = true;
                            }

                            break;
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, markingMode, documentType, result);
                throw;
            }
        }

        /// <summary>
        /// Mirror of AddPrescript for the postscript chunk, with
        /// PostScriptEnabledOnlyWhenScanProjectMarking as the switch for modes B and C. Because
        /// BuildDocument calls it after the scripts, the chunk ends the list.
        /// </summary>
        private bool AddPostscript(MarkingModeKey markingMode, ScanDocumentKind documentType)
        {
            bool result = default;
            try
            {
                result = true;
                // Add postscript
                if (documentType == ScanDocumentKind.A || !ApplicationPreference.Instance.ExcludeUserScripts)
                {
                    switch (markingMode)
                    {
                        case MarkingModeKey.A:
                            this.scanDocument.Scripts.Add(
                                new ScanningScriptChunk(Constants.PostScriptChunkName, this.scanProject.ProjectSettings.Postscript));
                            result = true;
                            break;
                        case MarkingModeKey.B:
                        case MarkingModeKey.C:
                            // Modes B and C skip the postscript when the application limits it to
                            // project marking. Any other mode value adds nothing.
                            if (!ApplicationPreference.Instance.PostScriptEnabledOnlyWhenScanProjectMarking)
                            {
                                this.scanDocument.Scripts.Add(
                                    new ScanningScriptChunk(Constants.PostScriptChunkName, this.scanProject.ProjectSettings.Postscript));
                                result = true;
                            }

                            break;
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, markingMode, documentType, result);
                throw;
            }
        }

        /// <summary>
        /// Kind B builds an outline that leaves hidden shapes out; every other kind builds full
        /// marking content. Mode A works from the project's scan images, mode B from the align
        /// editor's mark scripting, and mode C from its selected-shape variant. An unknown mode
        /// leaves result at true without adding anything.
        /// </summary>
        private bool CreateImages(MarkingModeKey markingMode, ScanDocumentKind documentType, bool ignoreMarginCheck)
        {
            bool result = default;
            try
            {
                result = true;
                switch (markingMode)
                {
                    case MarkingModeKey.A:
                        if (documentType == ScanDocumentKind.B)
                        {
                            result = this.CreateVisibleAlignImage(ignoreMarginCheck);
                        }
                        else
                        {
                            result = this.CreateSingleImages(ignoreMarginCheck);
                        }

                        break;
                    case MarkingModeKey.B:
                        if (documentType == ScanDocumentKind.B)
                        {
                            result = this.CreateVisibleBatchAlignImage(ignoreMarginCheck);
                        }
                        else
                        {
                            result = this.CreateBatchImages(ignoreMarginCheck);
                        }

                        break;
                    case MarkingModeKey.C:
                        if (documentType == ScanDocumentKind.B)
                        {
                            result = this.CreateVisibleJobAlignImage(ignoreMarginCheck);
                        }
                        else
                        {
                            result = this.CreateJobImages(ignoreMarginCheck);
                        }

                        break;
                }

                return result;
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, markingMode, documentType, ignoreMarginCheck, result);
                throw;
            }
        }

        /// <summary>
        /// Kind B returns true at once. Mode A checks every visible text shape in the project. Mode
        /// B asks the align editor whether its execution mode is enabled, and fails when there is
        /// no editor. Mode C asks whether shapes are selected, and keeps true when there is no
        /// editor. A false result makes BuildDocument show the font-folder warning.
        /// </summary>
        private bool ValidateTexts(MarkingModeKey markingMode, ScanDocumentKind documentType)
        {
            bool result = default;
            try
            {
                if (documentType == ScanDocumentKind.B)
                {
                    return true;
                }

                result = true;
                switch (markingMode)
                {
                    case MarkingModeKey.A:
                        result = this.ValidateScanImageTexts();
                        break;
                    case MarkingModeKey.B:
                        if (alignViewModel != null)
                        {
                            result = alignViewModel.IsLaserMarkingExecutionModeTypeEnabled(mainViewModel, markingViewModel);
                        }
                        else
                        {
                            result = false;
                        }

                        break;
                    case MarkingModeKey.C:
                        if (alignViewModel != null)
                        {
                            result = alignViewModel.AreShapesSelectedForLaserMarkingExecutionType(mainViewModel, markingViewModel);
                        }

                        break;
                }

                return result;
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, markingMode, documentType, result);
                throw;
            }
        }

        /// <summary>
        /// Walks ScanImageList and returns false at the first image whose texts fail; an empty list
        /// returns true. The finally disposes the enumerator both on the early return and on normal
        /// exit.
        /// </summary>
        private bool ValidateScanImageTexts()
        {
            bool result = default;
            IEnumerator<ScanImage> images = default;
            ScanImage image = default;
            bool earlyResult = default;
            try
            {
                result = true;
                images = this.scanProject.ScanImageList.GetEnumerator();
                try
                {
                    while (images.MoveNext())
                    {
                        image = images.Current;
                        // Because any false returns at once, result is still true whenever this
                        // line runs, so the &= yields just the image's own outcome.
                        result &= ValidateImageTexts(image);
                        if (!result)
                        {
                            earlyResult = false;
                            return earlyResult;
                        }
                    }
                }
                finally
                {
                    if (images != null)
                    {
                        images.Dispose();
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, result, images, image, earlyResult);
                throw;
            }
        }

        /// <summary>
        /// A null image counts as valid. Layers with the Hidden flag are skipped whole. In the
        /// other layers each shape goes to ValidateShapeText, and the first failure returns false
        /// through both finally blocks, which dispose the shape enumerator and then the layer
        /// enumerator.
        /// </summary>
        private static bool ValidateImageTexts(ScanImage image)
        {
            bool result = default;
            IEnumerator<IxtadorLayer> layers = default;
            IxtadorLayer layer = default;
            IEnumerator<IxtadorShape> shapes = default;
            IxtadorShape shape = default;
            bool earlyResult = default;
            try
            {
                result = true;
                if (image != null)
                {
                    layers = image.ShapeDocument.LayerList.GetEnumerator();
                    try
                    {
                        while (layers.MoveNext())
                        {
                            layer = layers.Current;
                            // Bit test: a layer whose flags include Hidden, alone or combined with
                            // other flags, is skipped.
                            if ((layer.LayerFlag & IxtadorLayerFlags.Hidden) == 0)
                            {
                                // The shapes variable is reused for each layer. Its finally
                                // disposes the current layer's enumerator before the next layer
                                // starts.
                                shapes = layer.ShapeList.GetEnumerator();
                                try
                                {
                                    while (shapes.MoveNext())
                                    {
                                        shape = shapes.Current;
                                        result &= ValidateShapeText(shape);
                                        if (!result)
                                        {
                                            earlyResult = false;
                                            return earlyResult;
                                        }
                                    }
                                }
                                finally
                                {
                                    if (shapes != null)
                                    {
                                        shapes.Dispose();
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (layers != null)
                        {
                            layers.Dispose();
                        }
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                QPK.D(ex, image, result, layers, layer, shapes, shape, earlyResult);
                throw;
            }
        }

        /// <summary>
        /// Shapes flagged Hidden, and every shape whose type is not Text, pass without a check. A
        /// text shape is checked by a new TextShapeValidator instance each time, so no validator
        /// state carries over between shapes.
        /// </summary>
        private static bool ValidateShapeText(IxtadorShape shape)
        {
            bool result = default;
            IxtadorText text = default;
            try
            {
                result = true;
                if ((shape.ShapeFlag & IxtadorShapeFlags.Hidden) == 0)
                {
                    switch (shape.ShapeType)
                    {
                        case IxtadorShapeType.Text:
                            // The as cast gives the IxtadorText view that the validator needs; the
                            // ShapeType switch has already selected text shapes.
                            text = shape as IxtadorText;
                            result = new TextShapeValidator().Check(text);
                            break;
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                QPK.B(ex, shape, result, text);
                throw;
            }
        }

        /// <summary>
        /// Mode A builder for every kind except B. Margins are checked unless skipped, then project
        /// fonts are embedded; a refusal from either returns false with nothing written. Otherwise,
        /// in order: document name, user name, laser variables and serial numbers are set,
        /// automation and hardware chunks are appended, one vector image is made per markable scan
        /// image, and each marking-process view model writes its part.
        /// </summary>
        private bool CreateSingleImages(bool ignoreMarginCheck)
        {
            bool result = default, proceed = default;
            int imageIndex = default;
            DistanceUnit distanceUnit = default;
            VectorImage vectorImage = default;
            Unit unit = default;
            int processIndex = default;
            try
            {
                result = false;
                proceed = true;
                if (!ignoreMarginCheck)
                {
                    // CheckMargins shows a warning dialog when an image is out of range. Its
                    // dialog result becomes proceed, so a result other than OK ends the build
                    // here.
                    proceed = this.CheckMargins();
                }

                if (proceed)
                {
                    // Runs only when the margin step allowed it. A false return stops before any
                    // document-level setting is touched.
                    proceed = VectorDocumentUtil.EmbedProjectFonts(this.scanDocument, this.scanProject);
                }

                if (proceed)
                {
                    // Set Document Settings
                    VectorDocumentUtil.UpdateVectorDocumentName(this.mainViewModel, this.scanDocument, this.scanProject);
                    VectorDocumentUtil.UpdateVectorDocumentUserName(this.scanDocument);
                    VectorDocumentUtil.UpdateVectorDocumentLaserVariables(this.mainViewModel, this.scanDocument, this.scanProject);
                    VectorDocumentUtil.UpdateVectorDocumentSerialNumbers(this.scanDocument, this.scanProject);

                    // Automation chunks are added before hardware chunks, and both come before any
                    // vector image. This keeps them after the prescript added by BuildDocument.
                    this.ApplyAutomationObjects();
                    this.AddHardwareScripts();

                    // Create scan images
                    imageIndex = 0;
                    // Index loop over ScanImageList, so vector images are created in list order.
                    while (imageIndex < this.scanProject.ScanImageList.Count)
                    {
                        // Images carrying the NotMarkable flag, alone or combined, get no vector image.
                        if ((this.scanProject.ScanImageList[imageIndex].ScanImageAttributes & ScanImageAttributes.NotMarkable) == 0)
                        {
                            // Each image keeps its own shape-document unit, converted to the
                            // device distance unit. That unit may differ from the project default
                            // unit that BuildScanDocument used for the document itself.
                            unit = this.scanProject.ScanImageList[imageIndex].ShapeDocument.Units;
                            distanceUnit = VectorDocumentUtil.ConvertSourceUnitType(unit.UnitType);
                            vectorImage = this.scanDocument.CreateVectorImage(this.scanProject.ScanImageList[imageIndex].DocumentName, distanceUnit);

                            // Streaming is taken from the scan image. Poly delay and sky writing
                            // are project-wide, and sky writing reads the project's simulated
                            // sky-writing switch.
                            vectorImage.IsStreamed = this.scanProject.ScanImageList[imageIndex].IsStreamed;
                            vectorImage.VariablePolyDelayEnabled = this.scanProject.ProjectSettings.VariablePolyDelayEnabled;
                            vectorImage.SkyWritingEnabled = this.scanProject.ProjectSettings.SimulatedSkyWritingEnabled;

                            // Same choice as in BuildDocument: project trace-align values unless
                            // UseTraceAlignApplicationSettings is set, in which case the dry-run
                            // preferences apply. Counts and delays are cast to int first.
                            if (!this.scanProject.ProjectSettings.UseTraceAlignApplicationSettings)
                            {
                                // Use trace settings
                                vectorImage.SetMarkSpeed(this.scanProject.ProjectSettings.TraceAlignMarkingSpeed);
                                vectorImage.SetJumpSpeed(this.scanProject.ProjectSettings.TraceAlignJumpSpeed);
                                vectorImage.SetRepeatCount((int)this.scanProject.ProjectSettings.TraceAlignMarkingCount);
                                vectorImage.SetMarkDelay((int)this.scanProject.ProjectSettings.TraceAlignMarkDelay);
                                vectorImage.SetJumpDelay((int)this.scanProject.ProjectSettings.TraceAlignJumpDelay);
                                vectorImage.SetLaserOnDelay((int)this.scanProject.ProjectSettings.TraceAlignLaserOnDelay);
                                vectorImage.SetLaserOffDelay((int)this.scanProject.ProjectSettings.TraceAlignLaserOffDelay);
                                vectorImage.SetPolyDelay((int)this.scanProject.ProjectSettings.TraceAlignPolyDelay);
                                vectorImage.SetPipelineDelay(this.scanProject.ProjectSettings.TraceAlignPipelineDelay);
                            }
                            else
                            {
                                // Use dry settings
                                vectorImage.SetMarkSpeed(ApplicationPreference.Instance.DryRunSpeed);
                                vectorImage.SetJumpSpeed(ApplicationPreference.Instance.DryJumpSpeed);
                                vectorImage.SetRepeatCount(ApplicationPreference.Instance.DryRunCount);
                                vectorImage.SetMarkDelay((int)ApplicationPreference.Instance.DryMarkDelay);
                                vectorImage.SetJumpDelay((int)ApplicationPreference.Instance.DryJumpDelay);
                                vectorImage.SetLaserOnDelay((int)ApplicationPreference.Instance.DryLaserOnDelay);
                                vectorImage.SetLaserOffDelay((int)ApplicationPreference.Instance.DryLaserOffDelay);
                                vectorImage.SetPolyDelay((int)ApplicationPreference.Instance.DryPolyDelay);
                                vectorImage.SetPipelineDelay(ApplicationPreference.Instance.DryPipelineDelay);
                            }

                            // Fills the vector image from the scan image's shapes.
                            // ignoreMarginCheck is passed through unchanged.
                            VectorDocumentUtil.UpdateScanImageVectorDocument(this.mainViewModel, this.scanProject, this.scanProject.ScanImageList[imageIndex], vectorImage, ignoreMarginCheck);
                        }

                        imageIndex++;
                    }

                    // Create marking processes
                    processIndex = 0;
                    // Processes write only after every image has been created, one after another
                    // in collection order, each into the same document.
                    while (processIndex < this.markingViewModel.ProjectEditorVM.MarkingProcessVMCollection.Count)
                    {
                        this.markingViewModel.ProjectEditorVM.MarkingProcessVMCollection[processIndex].WriteProjectMarking(this.scanDocument, this.mainViewModel, this.markingViewModel);
                        processIndex++;
                    }

                    result = true;
                }

                return result;
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, ignoreMarginCheck, result, proceed, imageIndex, distanceUnit, vectorImage, unit, processIndex);
                throw;
            }
        }

        /// <summary>
        /// True as soon as any scan image's shape document has a non-null DocumentBoundingBox,
        /// NotMarkable images included; an empty list gives false. The align builders use it to
        /// choose between drawing an outline and showing the empty-document notice.
        /// </summary>
        private bool HasBoundingBox()
        {
            bool result = default;
            IEnumerator<ScanImage> images = default;
            try
            {
                result = false;
                images = this.scanProject.ScanImageList.GetEnumerator();
                try
                {
                    while (images.MoveNext())
                    {
                        if (images.Current.ShapeDocument.DocumentBoundingBox != null)
                        {
                            result = true;
                            break;
                        }
                    }
                }
                finally
                {
                    if (images != null)
                    {
                        images.Dispose();
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, result, images);
                throw;
            }
        }

        /// <summary>
        /// Builds one vector image holding the union of the document bounding boxes of the markable
        /// images, scaled into the project's default unit. The union becomes a rectangle from its
        /// minimum to its maximum corner, or a single dot when it shrinks to one point. Hidden
        /// shapes count toward each box, unlike in CreateVisibleAlignImage.
        /// </summary>
        private bool CreateAlignImage(bool ignoreMarginCheck)
        {
            bool result = default;
            MessageBoxOptions options = default;
            DistanceUnit distanceUnit = default;
            Unit unit = default;
            bool proceed = default;
            float minX = default, minY = default, maxX = default, maxY = default;
            VectorImage alignImage = default;
            int imageIndex = default;
            IxtadorRectangle bounds = default;
            try
            {
                result = false;
                options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;
                unit = this.scanProject.ProjectSettings.DefaultUnit;
                distanceUnit = VectorDocumentUtil.ConvertSourceUnitType(unit.UnitType);
                // With no bounding box anywhere, an informational message is shown and false
                // returned, so BuildDocument discards the document.
                if (this.HasBoundingBox())
                {
                    proceed = true;
                    if (!ignoreMarginCheck)
                    {
                        proceed = this.CheckMargins();
                    }

                    if (proceed)
                    {
                        // Seeded with the extreme float values so that the first real box replaces
                        // all four.
                        minX = Single.MaxValue;
                        minY = Single.MaxValue;
                        maxX = Single.MinValue;
                        maxY = Single.MinValue;
                        imageIndex = 0;
                        while (imageIndex < this.scanProject.ScanImageList.Count)
                        {
                            // Equality test, not a bit test: only images whose attributes are
                            // exactly NotMarkable are left out of the union.
                            if (this.scanProject.ScanImageList[imageIndex].ScanImageAttributes != ScanImageAttributes.NotMarkable)
                            {
                                bounds = this.scanProject.ScanImageList[imageIndex].ShapeDocument.DocumentBoundingBox;
                                if (bounds != null)
                                {
                                    // The box is converted from the image's own units to the
                                    // project default unit before its corners are compared, so
                                    // boxes drawn in different units combine correctly.
                                    VectorDocumentUtil.ScaleIxtadorRectangle(bounds, this.scanProject.ScanImageList[imageIndex].ShapeDocument.Units, this.scanProject.ProjectSettings.DefaultUnit);
                                    // Example: boxes (0,0)-(10,5) and (-2,3)-(4,8) give minX -2,
                                    // minY 0, maxX 10 and maxY 8, so the rectangle below starts at
                                    // (-2,0) with width 12 and height 8.
                                    minX = Math.Min(minX, bounds.LowerLeftPoint.X);
                                    minY = Math.Min(minY, bounds.LowerLeftPoint.Y);
                                    maxX = Math.Max(maxX, bounds.UpperRightPoint.X);
                                    maxY = Math.Max(maxY, bounds.UpperRightPoint.Y);
                                }
                            }

                            imageIndex++;
                        }

                        // The align image uses the project default unit, matching the converted
                        // boxes. The speed and delay settings below follow the same trace-or-dry
                        // choice as the scan images.
                        alignImage = this.scanDocument.CreateVectorImage(ScanMasterDesignerMessage.AlignImageName, distanceUnit);
                        alignImage.VariablePolyDelayEnabled = this.scanProject.ProjectSettings.VariablePolyDelayEnabled;
                        alignImage.SkyWritingEnabled = this.scanProject.ProjectSettings.SimulatedSkyWritingEnabled;
                        if (!this.scanProject.ProjectSettings.UseTraceAlignApplicationSettings)
                        {
                            // Use trace settings
                            alignImage.SetMarkSpeed(this.scanProject.ProjectSettings.TraceAlignMarkingSpeed);
                            alignImage.SetJumpSpeed(this.scanProject.ProjectSettings.TraceAlignJumpSpeed);
                            alignImage.SetRepeatCount((int)this.scanProject.ProjectSettings.TraceAlignMarkingCount);
                            alignImage.SetMarkDelay((int)this.scanProject.ProjectSettings.TraceAlignMarkDelay);
                            alignImage.SetJumpDelay((int)this.scanProject.ProjectSettings.TraceAlignJumpDelay);
                            alignImage.SetLaserOnDelay((int)this.scanProject.ProjectSettings.TraceAlignLaserOnDelay);
                            alignImage.SetLaserOffDelay((int)this.scanProject.ProjectSettings.TraceAlignLaserOffDelay);
                            alignImage.SetPolyDelay((int)this.scanProject.ProjectSettings.TraceAlignPolyDelay);
                            alignImage.SetPipelineDelay(this.scanProject.ProjectSettings.TraceAlignPipelineDelay);
                        }
                        else
                        {
                            // Use dry settings
                            alignImage.SetMarkSpeed(ApplicationPreference.Instance.DryRunSpeed);
                            alignImage.SetJumpSpeed(ApplicationPreference.Instance.DryJumpSpeed);
                            alignImage.SetRepeatCount(ApplicationPreference.Instance.DryRunCount);
                            alignImage.SetMarkDelay((int)ApplicationPreference.Instance.DryMarkDelay);
                            alignImage.SetJumpDelay((int)ApplicationPreference.Instance.DryJumpDelay);
                            alignImage.SetLaserOnDelay((int)ApplicationPreference.Instance.DryLaserOnDelay);
                            alignImage.SetLaserOffDelay((int)ApplicationPreference.Instance.DryLaserOffDelay);
                            alignImage.SetPolyDelay((int)ApplicationPreference.Instance.DryPolyDelay);
                            alignImage.SetPipelineDelay(ApplicationPreference.Instance.DryPipelineDelay);
                        }

                        // Exact float equality. A union that is a single point, e.g. one box
                        // (5,5)-(5,5), becomes a dot. Anything with width or height, even a line,
                        // becomes a rectangle, possibly of zero width or height.
                        if (minX == maxX && minY == maxY)
                        {
                            // Create alignment dot
                            alignImage.AddDot(minX, minY, 0, -1);
                        }
                        else
                        {
                            alignImage.AddRectangle(minX, minY, maxX - minX, maxY - minY, 0, 0);
                        }

                        result = true;
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(MJJ.ErrorMsg_ScanProjectEditor_CreateBoundryForEmptyDocument,
                        ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, options);
                }

                return result;
            }
            catch (Exception ex)
            {
                QPK.A(ex, new object[] { this, ignoreMarginCheck, result, options, distanceUnit, unit, proceed, minX, minY, maxX, maxY, alignImage, imageIndex, bounds });
                throw;
            }
        }

        /// <summary>
        /// Used for mode A, kind B. It builds the same union outline as CreateAlignImage, but each
        /// image's box comes from GetDocumentBoundingBoxWithoutShapeFlags with Hidden, so hidden
        /// shapes do not widen it. HasBoundingBox and the margin check still use the full document
        /// boxes.
        /// </summary>
        private bool CreateVisibleAlignImage(bool ignoreMarginCheck)
        {
            bool result = default;
            MessageBoxOptions options = default;
            DistanceUnit distanceUnit = default;
            Unit unit = default;
            bool proceed = default;
            float minX = default, minY = default, maxX = default, maxY = default;
            VectorImage alignImage = default;
            int imageIndex = default;
            IxtadorRectangle bounds = default;
            try
            {
                result = false;
                options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;
                unit = this.scanProject.ProjectSettings.DefaultUnit;
                distanceUnit = VectorDocumentUtil.ConvertSourceUnitType(unit.UnitType);
                if (this.HasBoundingBox())
                {
                    proceed = true;
                    if (!ignoreMarginCheck)
                    {
                        proceed = this.CheckMargins();
                    }

                    if (proceed)
                    {
                        minX = Single.MaxValue;
                        minY = Single.MaxValue;
                        maxX = Single.MinValue;
                        maxY = Single.MinValue;
                        imageIndex = 0;
                        // Same union loop and worked example as in CreateAlignImage; only the
                        // source of each box differs.
                        while (imageIndex < this.scanProject.ScanImageList.Count)
                        {
                            if (this.scanProject.ScanImageList[imageIndex].ScanImageAttributes != ScanImageAttributes.NotMarkable)
                            {
                                // The returned box leaves out shapes flagged Hidden. A null result
                                // skips the image.
                                bounds = this.scanProject.ScanImageList[imageIndex].ShapeDocument.GetDocumentBoundingBoxWithoutShapeFlags(IxtadorShapeFlags.Hidden);
                                if (bounds != null)
                                {
                                    VectorDocumentUtil.ScaleIxtadorRectangle(bounds, this.scanProject.ScanImageList[imageIndex].ShapeDocument.Units, this.scanProject.ProjectSettings.DefaultUnit);
                                    minX = Math.Min(minX, bounds.LowerLeftPoint.X);
                                    minY = Math.Min(minY, bounds.LowerLeftPoint.Y);
                                    maxX = Math.Max(maxX, bounds.UpperRightPoint.X);
                                    maxY = Math.Max(maxY, bounds.UpperRightPoint.Y);
                                }
                            }

                            imageIndex++;
                        }

                        alignImage = this.scanDocument.CreateVectorImage(ScanMasterDesignerMessage.AlignImageName, distanceUnit);
                        alignImage.VariablePolyDelayEnabled = this.scanProject.ProjectSettings.VariablePolyDelayEnabled;
                        alignImage.SkyWritingEnabled = this.scanProject.ProjectSettings.SimulatedSkyWritingEnabled;
                        // Use trace settings
                        if (!this.scanProject.ProjectSettings.UseTraceAlignApplicationSettings)
                        {
                            alignImage.SetMarkSpeed(this.scanProject.ProjectSettings.TraceAlignMarkingSpeed);
                            alignImage.SetJumpSpeed(this.scanProject.ProjectSettings.TraceAlignJumpSpeed);
                            alignImage.SetRepeatCount((int)this.scanProject.ProjectSettings.TraceAlignMarkingCount);
                            alignImage.SetMarkDelay((int)this.scanProject.ProjectSettings.TraceAlignMarkDelay);
                            alignImage.SetJumpDelay((int)this.scanProject.ProjectSettings.TraceAlignJumpDelay);
                            alignImage.SetLaserOnDelay((int)this.scanProject.ProjectSettings.TraceAlignLaserOnDelay);
                            alignImage.SetLaserOffDelay((int)this.scanProject.ProjectSettings.TraceAlignLaserOffDelay);
                            alignImage.SetPolyDelay((int)this.scanProject.ProjectSettings.TraceAlignPolyDelay);
                            alignImage.SetPipelineDelay(this.scanProject.ProjectSettings.TraceAlignPipelineDelay);
                        }
                        else
                        {
                            // Use dry settings
                            alignImage.SetMarkSpeed(ApplicationPreference.Instance.DryRunSpeed);
                            alignImage.SetJumpSpeed(ApplicationPreference.Instance.DryJumpSpeed);
                            alignImage.SetRepeatCount(ApplicationPreference.Instance.DryRunCount);
                            alignImage.SetMarkDelay((int)ApplicationPreference.Instance.DryMarkDelay);
                            alignImage.SetJumpDelay((int)ApplicationPreference.Instance.DryJumpDelay);
                            alignImage.SetLaserOnDelay((int)ApplicationPreference.Instance.DryLaserOnDelay);
                            alignImage.SetLaserOffDelay((int)ApplicationPreference.Instance.DryLaserOffDelay);
                            alignImage.SetPolyDelay((int)ApplicationPreference.Instance.DryPolyDelay);
                            alignImage.SetPipelineDelay(ApplicationPreference.Instance.DryPipelineDelay);
                        }

                        // Create alignment dot
                        if (minX == maxX && minY == maxY)
                        {
                            alignImage.AddDot(minX, minY, 0, -1);
                        }
                        else
                        {
                            alignImage.AddRectangle(minX, minY, maxX - minX, maxY - minY, 0, 0);
                        }

                        result = true;
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(MJJ.ErrorMsg_ScanProjectEditor_CreateBoundryForEmptyDocument,
                        ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, options);
                }

                return result;
            }
            catch (Exception ex)
            {
                QPK.A(ex, new object[] { this, ignoreMarginCheck, result, options, distanceUnit, unit, proceed, minX, minY, maxX, maxY, alignImage, imageIndex, bounds });
                throw;
            }
        }

        /// <summary>
        /// Mode B builder for every kind except B, and the path used for offline documents. It
        /// returns false at once when there is no align editor. The margin check uses the editor's
        /// marking area and shape-document unit instead of the project images. Fonts,
        /// document-level settings and the editor's mark scripting follow. No automation chunks,
        /// hardware chunks or per-image vector images are added on this path.
        /// </summary>
        private bool CreateBatchImages(bool ignoreMarginCheck)
        {
            bool result = default;
            MessageBoxOptions options = default;
            bool proceed = default;
            Unit unit = default;
            try
            {
                result = false;
                options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;
                if (this.alignViewModel != null)
                {
                    proceed = true;
                    if (!ignoreMarginCheck)
                    {
                        // Check margin
                        IxtadorRectangle bounds = this.alignViewModel.RetrieveMarkingArea(this.mainViewModel, this.markingViewModel);
                        unit = this.alignViewModel.RetrieveShapeDocumentUnit(this.mainViewModel, this.markingViewModel);
                        // IsWithinMargins treats a null area as out of range, so a null marking
                        // area here always brings up the warning.
                        if (!this.IsWithinMargins(bounds, unit.UnitType))
                        {
                            // The dialog offers only an OK button. proceed is true only when Show
                            // returns DialogResult.OK.
                            proceed = System.Windows.Forms.MessageBox.Show(MJJ.ErrorMsg_ScanProjectEditor_ImageMarginLimitExceed,
                                System.Windows.Forms.Application.ProductName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information,
                                MessageBoxDefaultButton.Button1,
                                options) == DialogResult.OK;
                        }
                    }

                    if (proceed)
                    {
                        // Fonts are embedded only after the margin step allowed it. A refusal
                        // leaves the document without name or laser variables and returns false.
                        proceed = VectorDocumentUtil.EmbedProjectFonts(this.scanDocument, this.scanProject);
                    }

                    if (proceed)
                    {
                        // Set Document Settings
                        VectorDocumentUtil.UpdateVectorDocumentName(this.mainViewModel, this.scanDocument, this.scanProject);
                        VectorDocumentUtil.UpdateVectorDocumentUserName(this.scanDocument);
                        VectorDocumentUtil.UpdateVectorDocumentLaserVariables(this.mainViewModel, this.scanDocument, this.scanProject);
                        VectorDocumentUtil.UpdateVectorDocumentSerialNumbers(this.scanDocument, this.scanProject);

                        // Create marking processes
                        this.alignViewModel.WriteMarkScripting(this.scanDocument, this.mainViewModel, this.markingViewModel);
                        result = true;
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, ignoreMarginCheck, result, options, proceed, unit);
                throw;
            }
        }

        /// <summary>
        /// Outline variant for mode B without a shape filter. With the check on and an editor
        /// present, the editor's marking area is tested, and a null area skips the test. After that
        /// the editor writes arrow mark scripting. Fonts and document-level settings are not
        /// touched.
        /// </summary>
        private bool CreateBatchAlignImage(bool ignoreMarginCheck)
        {
            bool result = default;
            MessageBoxOptions options = default;
            bool proceed = default;
            IxtadorRectangle bounds = default;
            Unit unit = default;
            try
            {
                result = false;
                options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;
                proceed = true;
                // Both skipping the margin check and having no editor leave proceed at true.
                if (!ignoreMarginCheck && this.alignViewModel != null)
                {
                    // Check margin
                    bounds = this.alignViewModel.RetrieveMarkingArea(this.mainViewModel, this.markingViewModel);
                    if (bounds != null)
                    {
                        unit = this.alignViewModel.RetrieveShapeDocumentUnit(this.mainViewModel, this.markingViewModel);
                        if (!this.IsWithinMargins(bounds, unit.UnitType))
                        {
                            proceed = System.Windows.Forms.MessageBox.Show(MJJ.ErrorMsg_ScanProjectEditor_ShapesExceedsMargins,
                                System.Windows.Forms.Application.ProductName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information,
                                MessageBoxDefaultButton.Button1,
                                options) == DialogResult.OK;
                        }
                    }
                    else
                    {
                        proceed = true;
                    }
                }

                if (proceed)
                {
                    this.alignViewModel.WriteArrowMarkScripting(this.scanDocument, this.mainViewModel, this.markingViewModel);
                    result = true;
                }

                return result;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, ignoreMarginCheck, result, options, proceed, bounds, unit);
                throw;
            }
        }

        /// <summary>
        /// Used for mode B, kind B. The Hidden flag is passed both to the marking-area query and to
        /// the arrow scripting, so the margin test and the written outline use the same shape
        /// filter. A null area skips the test and the build goes on.
        /// </summary>
        private bool CreateVisibleBatchAlignImage(bool ignoreMarginCheck)
        {
            bool result = default;
            MessageBoxOptions options = default;
            bool proceed = default;
            IxtadorRectangle bounds = default;
            Unit unit = default;
            try
            {
                result = false;
                options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;
                proceed = true;
                if (!ignoreMarginCheck && this.alignViewModel != null)
                {
                    // Check margin with no shape flags
                    bounds = this.alignViewModel.RetrieveMarkingArea(this.mainViewModel, this.markingViewModel, IxtadorShapeFlags.Hidden);
                    if (bounds != null)
                    {
                        unit = this.alignViewModel.RetrieveShapeDocumentUnit(this.mainViewModel, this.markingViewModel);
                        if (!this.IsWithinMargins(bounds, unit.UnitType))
                        {
                            proceed = System.Windows.Forms.MessageBox.Show(MJJ.ErrorMsg_ScanProjectEditor_ShapesExceedsMargins,
                                System.Windows.Forms.Application.ProductName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information,
                                MessageBoxDefaultButton.Button1,
                                options) == DialogResult.OK;
                        }
                    }
                    else
                    {
                        proceed = true;
                    }
                }

                if (proceed)
                {
                    this.alignViewModel.WriteArrowMarkScripting(this.scanDocument, this.mainViewModel, this.markingViewModel, IxtadorShapeFlags.Hidden);
                    result = true;
                }

                return result;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, ignoreMarginCheck, result, options, proceed, bounds, unit);
                throw;
            }
        }

        /// <summary>
        /// Mode C builder for every kind except B. With the check on and an editor present, the
        /// laser-marking bounding box is tested in its own unit, and a null box skips the test.
        /// Font embedding, document-level settings and the editor's mark scripting for selected
        /// shapes then follow, in that order.
        /// </summary>
        private bool CreateJobImages(bool ignoreMarginCheck)
        {
            bool result = default;
            MessageBoxOptions options = default;
            bool proceed = default;
            IxtadorRectangle bounds = default;
            Unit unit = default;
            try
            {
                result = false;
                options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;
                proceed = true;
                if (!ignoreMarginCheck && this.alignViewModel != null)
                {
                    // Check margin
                    bounds = this.alignViewModel.RetrieveLaserMarkingBoundingBox(this.mainViewModel, this.markingViewModel);
                    if (bounds != null)
                    {
                        // The unit comes from RetrieveLaserMarkingBoundingBoxUnit, the counterpart
                        // of the box just retrieved, so box and unit are paired.
                        unit = this.alignViewModel.RetrieveLaserMarkingBoundingBoxUnit(this.mainViewModel, this.markingViewModel);
                        if (!this.IsWithinMargins(bounds, unit.UnitType))
                        {
                            proceed = System.Windows.Forms.MessageBox.Show(MJJ.ErrorMsg_ScanProjectEditor_ImageMarginLimitExceed,
                                System.Windows.Forms.Application.ProductName,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information,
                                MessageBoxDefaultButton.Button1,
                                options) == DialogResult.OK;
                        }
                    }
                    else
                    {
                        proceed = true;
                    }
                }

                if (proceed)
                {
                    proceed = VectorDocumentUtil.EmbedProjectFonts(this.scanDocument, this.scanProject);
                }

                if (proceed)
                {
                    // Set Document Settings
                    VectorDocumentUtil.UpdateVectorDocumentName(this.mainViewModel, this.scanDocument, this.scanProject);
                    VectorDocumentUtil.UpdateVectorDocumentUserName(this.scanDocument);
                    VectorDocumentUtil.UpdateVectorDocumentLaserVariables(this.mainViewModel, this.scanDocument, this.scanProject);
                    VectorDocumentUtil.UpdateVectorDocumentSerialNumbers(this.scanDocument, this.scanProject);

                    // Create marking processes
                    this.alignViewModel.WriteMarkScriptingForSelectedShapes(this.scanDocument, this.mainViewModel, this.markingViewModel);
                    result = true;
                }

                return result;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, ignoreMarginCheck, result, options, proceed, bounds, unit);
                throw;
            }
        }

        /// <summary>
        /// Outline variant for mode C without a shape filter. It runs the same margin test as
        /// CreateJobImages, nested so that the test runs only with the check on and an editor
        /// present, then writes arrow scripting for the selected shapes.
        /// </summary>
        private bool CreateJobAlignImage(bool ignoreMarginCheck)
        {
            bool result = default;
            MessageBoxOptions options = default;
            bool proceed = default;
            IxtadorRectangle bounds = default;
            Unit unit = default;
            try
            {
                result = false;
                options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;
                proceed = true;
                if (!ignoreMarginCheck)
                {
                    if (this.alignViewModel != null)
                    {
                        // Check margin
                        bounds = this.alignViewModel.RetrieveLaserMarkingBoundingBox(this.mainViewModel, this.markingViewModel);
                        if (bounds != null)
                        {
                            unit = this.alignViewModel.RetrieveLaserMarkingBoundingBoxUnit(this.mainViewModel, this.markingViewModel);
                            if (!this.IsWithinMargins(bounds, unit.UnitType))
                            {
                                proceed = System.Windows.Forms.MessageBox.Show(MJJ.ErrorMsg_ScanProjectEditor_ImageMarginLimitExceed,
                                    System.Windows.Forms.Application.ProductName,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information,
                                    MessageBoxDefaultButton.Button1,
                                    options) == DialogResult.OK;
                            }
                        }
                        else
                        {
                            proceed = true;
                        }
                    }
                }

                if (proceed)
                {
                    this.alignViewModel.WriteArrowMarkScriptingForSelectedShapes(this.scanDocument, this.mainViewModel, this.markingViewModel);
                    result = true;
                }

                return result;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, ignoreMarginCheck, result, options, proceed, bounds, unit);
                throw;
            }
        }

        /// <summary>
        /// Used for mode C, kind B. It works like CreateJobAlignImage, but the Hidden flag goes
        /// both to the bounding-box query and to the arrow scripting, so hidden shapes are treated
        /// alike in the test and in the output.
        /// </summary>
        private bool CreateVisibleJobAlignImage(bool ignoreMarginCheck)
        {
            bool result = default;
            MessageBoxOptions options = default;
            bool proceed = default;
            IxtadorRectangle bounds = default;
            Unit unit = default;
            try
            {
                result = false;
                options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;
                proceed = true;
                if (!ignoreMarginCheck)
                {
                    if (this.alignViewModel != null)
                    {
                        // Check margin with no shape flags
                        bounds = this.alignViewModel.RetrieveLaserMarkingBoundingBox(this.mainViewModel, this.markingViewModel, IxtadorShapeFlags.Hidden);
                        if (bounds != null)
                        {
                            unit = this.alignViewModel.RetrieveLaserMarkingBoundingBoxUnit(this.mainViewModel, this.markingViewModel);
                            if (!this.IsWithinMargins(bounds, unit.UnitType))
                            {
                                proceed = System.Windows.Forms.MessageBox.Show(MJJ.ErrorMsg_ScanProjectEditor_ImageMarginLimitExceed,
                                    System.Windows.Forms.Application.ProductName,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information,
                                    MessageBoxDefaultButton.Button1,
                                    options) == DialogResult.OK;
                            }
                        }
                        else
                        {
                            proceed = true;
                        }
                    }
                }

                if (proceed)
                {
                    this.alignViewModel.WriteArrowMarkScriptingForSelectedShapes(this.scanDocument, this.mainViewModel, this.markingViewModel, IxtadorShapeFlags.Hidden);
                    result = true;
                }

                return result;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, ignoreMarginCheck, result, options, proceed, bounds, unit);
                throw;
            }
        }

        /// <summary>
        /// Decides which scan images need a margin check, then checks them. Images listed by a
        /// tiling automation object are treated as covered. Any non-tiling object, or no automation
        /// object at all, asks for the whole project. Example: with images a, b, c, one tiling
        /// object listing a and b, and one database object, uncovered is {c} and checkAllImages is
        /// true, yet only c is checked. If the tiling object lists all three and nothing else
        /// exists, no image is checked and true is returned.
        /// </summary>
        private bool CheckMargins()
        {
            bool result = default, checkAllImages = default;
            Collection<Guid> imageIds = default, uncoveredImageIds = default;
            int imageIdIndex = default, automationIndex = default;
            TilingAutomationObject tiling = default;
            IEnumerator<Guid> imageIdEnumerator = default;
            Guid imageId = default;
            int imageIndex = default;
            try
            {
                result = true;
                checkAllImages = false;
                // Ids are gathered first so each tiling object can be compared against the full
                // image set.
                imageIds = new Collection<Guid>();
                uncoveredImageIds = new Collection<Guid>();
                imageIdIndex = 0;
                while (imageIdIndex < this.scanProject.ScanImageList.Count)
                {
                    imageIds.Add(this.scanProject.ScanImageList[imageIdIndex].Id);
                    imageIdIndex++;
                }

                if (this.scanProject.AutomationObjects.Count > 0)
                {
                    automationIndex = 0;
                    while (automationIndex < this.scanProject.AutomationObjects.Count)
                    {
                        if (this.scanProject.AutomationObjects[automationIndex].AutomationObjectType == AutomationObjectType.Tiling)
                        {
                            // The direct cast follows the type check. An object that reports
                            // Tiling but is another class throws InvalidCastException, which
                            // reaches the catch.
                            tiling = (TilingAutomationObject)this.scanProject.AutomationObjects[automationIndex];
                            imageIdEnumerator = imageIds.GetEnumerator();
                            try
                            {
                                while (imageIdEnumerator.MoveNext())
                                {
                                    imageId = imageIdEnumerator.Current;
                                    // With two tiling objects, an id missing from both is added
                                    // twice. The Contains test below still finds it, and each
                                    // image is checked at most once per pass.
                                    if (!tiling.ScanImageIds.Contains(imageId))
                                    {
                                        uncoveredImageIds.Add(imageId);
                                    }
                                }
                            }
                            finally
                            {
                                if (imageIdEnumerator != null)
                                {
                                    imageIdEnumerator.Dispose();
                                }
                            }
                        }
                        else
                        {
                            checkAllImages = true;
                        }

                        automationIndex++;
                    }
                }
                else
                {
                    checkAllImages = true;
                }

                imageIndex = 0;
                while (imageIndex < this.scanProject.ScanImageList.Count)
                {
                    // As in the align builders, only attributes exactly equal to NotMarkable skip
                    // the check.
                    if (this.scanProject.ScanImageList[imageIndex].ScanImageAttributes != ScanImageAttributes.NotMarkable)
                    {
                        // The whole-project check needs both an empty uncovered set and
                        // checkAllImages. A non-empty uncovered set limits checking to its
                        // members, even when checkAllImages is set.
                        if (uncoveredImageIds.Count == 0 && checkAllImages)
                        {
                            result = this.CheckImageMargin(this.scanProject.ScanImageList[imageIndex]);
                        }
                        else if (uncoveredImageIds.Contains(this.scanProject.ScanImageList[imageIndex].Id))
                        {
                            result = this.CheckImageMargin(this.scanProject.ScanImageList[imageIndex]);
                        }
                    }

                    imageIndex++;
                }

                return result;
            }
            catch (Exception ex)
            {
                QPK.A(ex, new object[] { this, result, checkAllImages, imageIds, uncoveredImageIds, imageIdIndex, automationIndex, tiling, imageIdEnumerator, imageId, imageIndex });
                throw;
            }
        }

        /// <summary>
        /// Tests one image's full DocumentBoundingBox, hidden shapes included, in that image's own
        /// units. A null box passes. A box outside the limits brings up the margin warning, and the
        /// dialog result decides; a box inside returns true.
        /// </summary>
        private bool CheckImageMargin(ScanImage image)
        {
            IxtadorRectangle bounds = default;
            Unit unit = default;
            MessageBoxOptions options = default;
            try
            {
                bounds = image.ShapeDocument.DocumentBoundingBox;
                if (bounds != null)
                {
                    unit = image.ShapeDocument.Units;
                    if (!this.IsWithinMargins(bounds, unit.UnitType))
                    {
                        options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;
                        return System.Windows.Forms.MessageBox.Show(MJJ.ErrorMsg_ScanProjectEditor_ShapesExceedsMargins,
                            System.Windows.Forms.Application.ProductName,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Information,
                            MessageBoxDefaultButton.Button1,
                            options) == DialogResult.OK;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, image, bounds, unit, options);
                throw;
            }
        }

        /// <summary>
        /// The limits start as the signed 16-bit range, -32768 to 32767, and are divided by the
        /// project's X and Y factors. Inch units are divided further by Constants.InchInMM. Example
        /// in millimetres with XFactor 100 and YFactor 200: X must lie within -327.68..327.67 and Y
        /// within -163.84..163.835. Any other unit type keeps the raw 16-bit limits. A null box
        /// fails.
        /// </summary>
        private bool IsWithinMargins(IxtadorRectangle bounds, UnitType unitType)
        {
            float minX = default, maxX = default, minY = default, maxY = default;
            try
            {
                minX = Int16.MinValue;
                maxX = Int16.MaxValue;
                minY = Int16.MinValue;
                maxY = Int16.MaxValue;
                // Calculate margin limits
                if (unitType == UnitType.Millimeter)
                {
                    // The division is done in float, so a zero factor gives infinite limits, and
                    // every coordinate on that axis then passes.
                    maxX = maxX / scanProject.ProjectSettings.XFactor;
                    maxY = maxY / scanProject.ProjectSettings.YFactor;
                    minX = minX / scanProject.ProjectSettings.XFactor;
                    minY = minY / scanProject.ProjectSettings.YFactor;
                }
                else if (unitType == UnitType.Inch)
                {
                    maxX = maxX / scanProject.ProjectSettings.XFactor / Constants.InchInMM;
                    maxY = maxY / scanProject.ProjectSettings.YFactor / Constants.InchInMM;
                    minX = minX / scanProject.ProjectSettings.XFactor / Constants.InchInMM;
                    minY = minY / scanProject.ProjectSettings.YFactor / Constants.InchInMM;
                }

                if (bounds != null)
                {
                    // The lower-left corner must be at or above both minima and the upper-right
                    // corner at or below both maxima. Equality on an edge counts as inside.
                    if (bounds.LowerLeftPoint.X >= minX)
                    {
                        if (bounds.LowerLeftPoint.Y >= minY)
                        {
                            if (bounds.UpperRightPoint.X <= maxX)
                            {
                                if (bounds.UpperRightPoint.Y <= maxY)
                                {
                                    return true;
                                }
                            }
                        }
                    }

                    return false;
                }

                return false;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, bounds, unitType, minX, maxX, minY, maxY);
                throw;
            }
        }

        /// <summary>
        /// The offsets are reset to zero on every build. With TransformEnabled off, the document
        /// keeps zero offsets and whatever TransformMatrix2D it was created with. With it on, the
        /// offset combines the project offset with a rotation about a reference point, and optional
        /// axis inversions flip one row and one offset.
        /// </summary>
        private void ApplyTransform()
        {
            ProjectSettings settings = default;
            try
            {
                settings = this.scanProject.ProjectSettings;
                this.scanDocument.Offset.X = 0;
                this.scanDocument.Offset.Y = 0;
                this.scanDocument.Offset.Z = 0;
                if (this.scanProject.ProjectSettings.TransformEnabled)
                {
                    // The added terms equal r − R·r for the rotation matrix with rows (cos, −sin)
                    // and (sin, cos). That shift leaves the reference point r in place under such
                    // a rotation. Math.Cos and Math.Sin take Angle in radians. Example: Angle π/2,
                    // reference (10, 0), zero offsets: X = 10·(1−0) + 0·1 = 10 and Y = 0·(1−0) −
                    // 10·1 = −10.
                    this.scanDocument.Offset.X = (float)(settings.OffsetX + settings.RotationReferenceX * (1 - Math.Cos(settings.Angle)) + settings.RotationReferenceY * Math.Sin(settings.Angle));
                    this.scanDocument.Offset.Y = (float)(settings.OffsetY + settings.RotationReferenceY * (1 - Math.Cos(settings.Angle)) - settings.RotationReferenceX * Math.Sin(settings.Angle));
                    this.scanDocument.Offset.Z = settings.OffsetZ;
                    // The matrix is built from the angle alone. The inversion steps below then
                    // flip its rows.
                    this.scanDocument.TransformMatrix2D = new TransformMatrix2D(settings.Angle);
                    if (settings.InvertX)
                    {
                        // InvertX negates the first matrix row and the X offset together, so
                        // everything that produces X changes sign at once. InvertY does the same
                        // for the second row and Y.
                        this.scanDocument.TransformMatrix2D.M00 *= -1;
                        this.scanDocument.TransformMatrix2D.M01 *= -1;
                        this.scanDocument.Offset.X *= -1;
                    }

                    if (settings.InvertY)
                    {
                        this.scanDocument.TransformMatrix2D.M10 *= -1;
                        this.scanDocument.TransformMatrix2D.M11 *= -1;
                        this.scanDocument.Offset.Y *= -1;
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, settings);
                throw;
            }
        }

        /// <summary>
        /// Adds a simmer chunk when the laser shows pulse waveforms, then the kind-specific
        /// scripts. Kind A in mode A appends every marking-enabled user script. Kind B folds
        /// scripts into one trace-align mark script: mode A uses the enabled user scripts, while
        /// modes B and C use every chunk already present except the pre and post chunks, and the
        /// list is then rebuilt around it. Kind C adds one fixed chunk.
        /// </summary>
        private void AddScripts(MarkingModeKey markingMode, ScanDocumentKind documentType)
        {
            LaserSettings laserSettings = default;
            string simmerFormat = default;
            float simmerCurrent = default;
            string template = default, scriptId = default;
            StringBuilder markScripts = default;
            int scriptIndex = default;
            string markScript = default;
            IEnumerator<ScriptChunk> userScripts = default;
            ScriptChunk userScript = default;
            Guid guid = default;
            ScanningScriptChunk preChunk = default, postChunk = default;
            ScriptChunk markingScript = default;
            IEnumerator<ScanningScriptChunk> chunks = default;
            ScanningScriptChunk chunk = default;
            try
            {
                // This settings object is modified below before being read. A project simmer
                // current equal to Constants.NoSimmerCurrent means the project sets none, so the
                // laser type's own default is fetched again and written back.
                laserSettings = this.mainViewModel.ApplicationService.GetLaserSettingOfLaserType(this.scanProject.ProjectSettings.LaserType);

                // Set the default current
                laserSettings.Config.Default.SimmerCurrentDefault = this.markingViewModel.ScanProject.ProjectSettings.SimmerCurrentDefault != Constants.NoSimmerCurrent
                    ? this.markingViewModel.ScanProject.ProjectSettings.SimmerCurrentDefault
                    : this.mainViewModel.ApplicationService.GetLaserSettingOfLaserType(this.scanProject.ProjectSettings.LaserType).Config.Default.SimmerCurrentDefault;
                // The project's modulation display choice is copied onto the laser settings on
                // every build.
                laserSettings.Config.Display.ShowAsFrequencyAndDutyCycle = this.markingViewModel.ScanProject.ProjectSettings.ShowModulationAsFrequency;
                if (laserSettings.Config.Display.PulseWaveformVisibility)
                {
                    simmerFormat = Constants.SimmerCodeFormat;
                    simmerCurrent = laserSettings.Config.Default.SimmerCurrentDefault;
                    // The current is multiplied by 100 before invariant formatting, e.g. 0.5
                    // becomes the argument 50 in SimmerCodeFormat.
                    this.scanDocument.Scripts.Add(new ScanningScriptChunk(Constants.LaserSimmerCodeScriptName, string.Format(CultureInfo.InvariantCulture, simmerFormat, simmerCurrent * 100)));
                }

                switch (documentType)
                {
                    case ScanDocumentKind.A:
                        if (markingMode == MarkingModeKey.A)
                        {
                            // Only scripts flagged IsMarkingEnabledScript are added, in
                            // UserScripts order, each as its own chunk named after the script.
                            // Other modes add nothing for kind A.
                            userScripts = this.scanProject.UserScripts.GetEnumerator();
                            try
                            {
                                while (userScripts.MoveNext())
                                {
                                    userScript = userScripts.Current;
                                    if (userScript.IsMarkingEnabledScript)
                                    {
                                        this.scanDocument.Scripts.Add(new ScanningScriptChunk(userScript.Name, userScript.Script));
                                    }
                                }
                            }
                            finally
                            {
                                if (userScripts != null)
                                {
                                    userScripts.Dispose();
                                }
                            }
                        }

                        break;
                    case ScanDocumentKind.B:

                        // Create the myscript custom script
                        template = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(Constants.TraceAlignScriptResource)).ReadToEnd();
                        guid = Guid.NewGuid();
                        scriptId = guid.ToString().Replace("-", string.Empty);
                        markScripts = new StringBuilder();
                        scriptIndex = 0;
                        markScript = string.Empty;
                        switch (markingMode)
                        {
                            case MarkingModeKey.A:
                                // For each script to be marked create commented markscript
                                userScripts = this.scanProject.UserScripts.GetEnumerator();
                                try
                                {
                                    while (userScripts.MoveNext())
                                    {
                                        markingScript = userScripts.Current;
                                        if (markingScript.IsMarkingEnabledScript)
                                        {
                                            // Example: two enabled user scripts P and Q produce
                                            // entries 0 and 1, six lines in all, each tag
                                            // formatted with the shared id.
                                            markScripts.AppendLine(string.Format(CultureInfo.InvariantCulture, Constants.ScriptPreTag, scriptId, scriptIndex));
                                            markScripts.AppendLine(string.Format(CultureInfo.InvariantCulture, Constants.ScriptMarkCommentTag, scriptId, scriptIndex, markingScript.Name));
                                            markScripts.AppendLine(string.Format(CultureInfo.InvariantCulture, Constants.ScriptMarkTag, scriptId, scriptIndex, markingScript.Script));
                                            scriptIndex++;
                                        }
                                    }
                                }
                                finally
                                {
                                    if (userScripts != null)
                                    {
                                        userScripts.Dispose();
                                    }
                                }

                                // Mode A appends the mark script after the chunks already present.
                                // The prescript and any simmer chunk stay in place.
                                markScript = string.Format(CultureInfo.InvariantCulture, template, scriptId, markScripts.ToString(), (int)this.markingViewModel.ScanProject.ProjectSettings.TraceAlignMarkingCount);
                                this.scanDocument.Scripts.Add(CreateScriptChunk(Constants.Markscript, markScript));
                                break;
                            case MarkingModeKey.B:
                            case MarkingModeKey.C:
                                preChunk = null;
                                postChunk = null;

                                // For each script to be marked create commented markscript
                                chunks = this.scanDocument.Scripts.GetEnumerator();
                                try
                                {
                                    while (chunks.MoveNext())
                                    {
                                        chunk = chunks.Current;
                                        if (chunk.Name.Equals(Constants.PreScriptChunkName, StringComparison.OrdinalIgnoreCase))
                                        {
                                            preChunk = chunk;
                                        }
                                        else if (chunk.Name.Equals(Constants.PostScriptChunkName, StringComparison.OrdinalIgnoreCase))
                                        {
                                            postChunk = chunk;
                                        }
                                        else
                                        {
                                            markScripts.AppendLine(string.Format(CultureInfo.InvariantCulture, Constants.ScriptPreTag, scriptId, scriptIndex));
                                            markScripts.AppendLine(string.Format(CultureInfo.InvariantCulture, Constants.ScriptMarkCommentTag, scriptId, scriptIndex, chunk.Name));
                                            markScripts.AppendLine(string.Format(CultureInfo.InvariantCulture, Constants.ScriptMarkTag, scriptId, scriptIndex, chunk.Script));
                                            scriptIndex++;
                                        }
                                    }
                                }
                                finally
                                {
                                    if (chunks != null)
                                    {
                                        chunks.Dispose();
                                    }
                                }

                                markScript = string.Format(CultureInfo.InvariantCulture, template, scriptId, markScripts.ToString(), (int)this.markingViewModel.ScanProject.ProjectSettings.TraceAlignMarkingCount);
                                // Rebuilt order: the prescript if found, then the new mark script,
                                // then the postscript if found. Every other chunk now exists only
                                // as text inside the mark script.
                                this.scanDocument.Scripts.Clear();
                                if (preChunk != null)
                                {
                                    this.scanDocument.Scripts.Add(preChunk);
                                }

                                this.scanDocument.Scripts.Add(CreateScriptChunk(Constants.Markscript, markScript));
                                if (postChunk != null)
                                {
                                    this.scanDocument.Scripts.Add(postChunk);
                                }

                                break;
                        }

                        break;
                    case ScanDocumentKind.C:
                        // Kind C reads no user scripts. It adds one fixed trace-align prescript
                        // under the user chunk name.
                        this.scanDocument.Scripts.Add(new ScanningScriptChunk(Constants.UserScriptChunkName, Constants.TraceAlignPreScript));
                        break;
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, new object[] { this, markingMode, documentType, laserSettings, simmerFormat, simmerCurrent, template, scriptId, markScripts, scriptIndex, markScript, userScripts, userScript, guid, preChunk, postChunk, markingScript, chunks, chunk });
                throw;
            }
        }

        /// <summary>
        /// Factory for a named chunk, used for the mark scripts, so that a construction failure
        /// reaches this catch together with the name and text.
        /// </summary>
        private static ScanningScriptChunk CreateScriptChunk(string name, string script)
        {
            try
            {
                return new ScanningScriptChunk(name, script);
            }
            catch (Exception ex)
            {
                QPK.D(ex, name, script);
                throw;
            }
        }

        /// <summary>
        /// Every known kind turns preview on. Only kind B also forces a speed override. Its speed
        /// is the project's trace-align marking speed, or the dry-run speed when the project uses
        /// application settings. Other kinds leave the speed fields as the document had them, and
        /// an unknown kind changes nothing.
        /// </summary>
        private void SetPreviewInfo(ScanDocumentKind documentType)
        {
            float previewSpeed = default;
            try
            {
                switch (documentType)
                {
                    case ScanDocumentKind.A:
                        // Enable preview info
                        this.scanDocument.PreviewInfo.Enabled = true;
                        break;
                    case ScanDocumentKind.B:
                        // Enable preview info
                        this.scanDocument.PreviewInfo.Enabled = true;

                        // Always use preview speed override
                        this.scanDocument.PreviewInfo.UseSpeedOverride = true;
                        // Starts from the project value and is replaced only when the application
                        // settings flag is set. This matches the trace-or-dry choice used for the
                        // images.
                        previewSpeed = this.markingViewModel.ScanProject.ProjectSettings.TraceAlignMarkingSpeed;
                        if (this.markingViewModel.ScanProject.ProjectSettings.UseTraceAlignApplicationSettings)
                        {
                            previewSpeed = ApplicationPreference.Instance.DryRunSpeed;
                        }

                        this.scanDocument.PreviewInfo.Speed = previewSpeed;
                        break;
                    case ScanDocumentKind.C:
                        // Enable preview info
                        this.scanDocument.PreviewInfo.Enabled = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, documentType, previewSpeed);
                throw;
            }
        }

        /// <summary>
        /// Walks the automation editor view models in order and lets each automation object
        /// contribute to the document. Tiling editors may first recalculate, then write tiling
        /// cells with the laser settings for the project's laser type. Tray marking, database and
        /// DLL objects each add their chunks when the object has the expected class. Other types
        /// add nothing. CreateSingleImages calls this before AddHardwareScripts, so these chunks
        /// come first.
        /// </summary>
        private void ApplyAutomationObjects()
        {
            IEnumerator<AutomationObjectVM> editors = default;
            AutomationObjectVM editor = default;
            AutomationBase automation = default;
            LaserSettings laserSettings = default;
            TrayMarkingAutomationObject trayMarking = default;
            DatabaseConnectionAutomationObject databaseConnection = default;
            DllManipulationObject dllManipulation = default;
            AutomationObjectType automationType = default;
            try
            {
                editors = this.markingViewModel.ProjectEditorVM.AutomationObjectEditorVMCollection.GetEnumerator();
                try
                {
                    while (editors.MoveNext())
                    {
                        editor = editors.Current;
                        automation = editor.AutomationBase;
                        automationType = automation.AutomationObjectType;
                        switch (automationType)
                        {
                            case AutomationObjectType.Tiling:
                                // Laser settings are fetched anew for each tiling object.
                                laserSettings = this.mainViewModel.ApplicationService.GetLaserSettingOfLaserType(this.scanProject.ProjectSettings.LaserType);

                                // The editor is cast to PartSizeTilingPanelVM through object, so a tiling editor of
                                // another type throws InvalidCastException, which the catch logs
                                // and rethrows.
                                if (((PartSizeTilingPanelVM)(object)editor).IsRecalculationDue())
                                {
                                    ((PartSizeTilingPanelVM)(object)editor).RecalculateNow();
                                }

                                // The editor itself is passed as the laser variable service.
                                // RecalculateNow, when due, has already run before the cells are
                                // written.
                                TilingCellDocumentBuilder.WriteToScanDocument(automation as TilingAutomationObject, this.markingViewModel, (ILaserVariableService)((object)editor as PartSizeTilingPanelVM), laserSettings, this.scanDocument);
                                break;
                            case AutomationObjectType.TrayMarking:
                                // A mismatched class gives null from as, and the object is skipped
                                // instead of throwing.
                                trayMarking = automation as TrayMarkingAutomationObject;
                                if (trayMarking != null)
                                {
                                    TrayMarkingHelper.AddTrayScript(trayMarking, this.markingViewModel, this.scanDocument);
                                }

                                break;
                            case AutomationObjectType.DatabaseConnectivity:
                                databaseConnection = automation as DatabaseConnectionAutomationObject;
                                if (databaseConnection != null)
                                {
                                    DatabaseConnectivityHelper.AddScript(databaseConnection, this.scanDocument);
                                }

                                break;
                            case AutomationObjectType.DllManipulation:
                                dllManipulation = automation as DllManipulationObject;
                                if (dllManipulation != null)
                                {
                                    DllScriptGenerator.AddScanngingScriptChunkBlock(dllManipulation, this.scanDocument);
                                }

                                break;
                        }
                    }
                }
                finally
                {
                    if (editors != null)
                    {
                        editors.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, editors, editor, automation, laserSettings, trayMarking, databaseConnection, dllManipulation, automationType);
                throw;
            }
        }

        /// <summary>
        /// For each hardware identity in the project, in order, adds chunks named through
        /// HardwareProfileComment. With no profile for the identity, one chunk carries the generic
        /// profile script formatted with the identity name, under the disabled marker. Otherwise
        /// the profile's base script comes first under that marker, then one chunk per profile
        /// script named after it. Example: profile Stage with scripts Home and Move yields three
        /// chunks.
        /// </summary>
        private void AddHardwareScripts()
        {
            IEnumerator<HardwareProfileIdentity> identities = default;
            HardwareProfileIdentity identity = default;
            HardwareProfile profile = default;
            string missingProfileName = default, scriptName = default;
            int scriptIndex = default;
            try
            {
                identities = this.scanProject.Hardware.GetEnumerator();
                try
                {
                    while (identities.MoveNext())
                    {
                        identity = identities.Current;
                        // The profile is resolved by identity through the main view model. A null
                        // result takes the placeholder branch instead of failing.
                        profile = this.mainViewModel.GetHardwareProfile(identity);
                        if (profile == null)
                        {
                            // Add scripts with no profile created
                            missingProfileName = Constants.HardwareProfileComment.FormatInvariant(identity.Name, Constants.HardwareProfileScriptDisabled);
                            this.scanDocument.Scripts.Add(new ScanningScriptChunk(missingProfileName, Constants.HardwareProfileScript.FormatInvariant(identity.Name)));
                        }
                        else
                        {
                            // Add hardware scripts
                            scriptName = Constants.HardwareProfileComment.FormatInvariant(profile.Name, Constants.HardwareProfileScriptDisabled);
                            this.scanDocument.Scripts.Add(new ScanningScriptChunk(scriptName, profile.BaseScript));

                            // Add hardware profile scripts
                            scriptIndex = 0;
                            while (scriptIndex < profile.Scripts.Count)
                            {
                                scriptName = Constants.HardwareProfileComment.FormatInvariant(profile.Name, profile.Scripts[scriptIndex].Name);
                                this.scanDocument.Scripts.Add(new ScanningScriptChunk(scriptName, profile.Scripts[scriptIndex].Script));
                                scriptIndex++;
                            }
                        }
                    }
                }
                finally
                {
                    if (identities != null)
                    {
                        identities.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, identities, identity, profile, missingProfileName, scriptName, scriptIndex);
                throw;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Main entry point. It creates a fresh document in the project's default unit, simulated
        /// or not, stores it in the shared field, and runs BuildDocument. Each call replaces the
        /// previous document. The return is null when image creation was declined. After a failed
        /// text validation it is a document with no content steps applied.
        /// </summary>
        public ScanDocument BuildScanDocument(MarkingModeKey markingMode, ScanDocumentKind documentType, bool ignoreMarginCheck, bool isSimulation)
        {
            Unit unit = default;
            try
            {
                unit = this.scanProject.ProjectSettings.DefaultUnit;
                // The document unit is the project default. Single-image builds still give each
                // vector image its own unit.
                this.scanDocument = this.scanningHelper.CreateScanDocument(VectorDocumentUtil.ConvertSourceUnitType(unit.UnitType), isSimulation);
                this.BuildDocument(markingMode, documentType, ignoreMarginCheck);
                return this.scanDocument;
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, markingMode, documentType, ignoreMarginCheck, isSimulation, unit);
                throw;
            }
        }

        /// <summary>
        /// Same as BuildScanDocument, except that the document is created for the given file and
        /// the build is fixed to mode B, kind A. Content therefore comes from the align editor's
        /// mark scripting. With no editor, mode B validation fails, so the font warning is shown
        /// and no content is added.
        /// </summary>
        public ScanDocument BuildOfflineScanDocument(string fileName, bool ignoreMarginCheck, bool isSimulation)
        {
            Unit unit = default;
            try
            {
                unit = this.scanProject.ProjectSettings.DefaultUnit;

                this.scanDocument = this.scanningHelper.CreateOfflineScanDocument(fileName, VectorDocumentUtil.ConvertSourceUnitType(unit.UnitType), isSimulation);
                this.BuildDocument(MarkingModeKey.B, ScanDocumentKind.A, ignoreMarginCheck);
                return this.scanDocument;
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, fileName, ignoreMarginCheck, isSimulation, unit);
                throw;
            }
        }

        #endregion
    }
}
