/*
 * Checks a scan project's shapes against the licensed feature set, and rewrites or audits the font
 * references that text and barcode shapes carry. The constructor reads most licence flags once
 * into fields. The public check sends each image's shape document through a recursive per-shape
 * test that stops at the first shape that fails. Two other public entry points walk the same shape
 * trees, descending into groups and both array kinds. One rewrites font names to the file names of
 * supplied font paths, and the other gathers reported font names. The only state kept across calls
 * is the cached flags.
 */
using Ixtador.Framework;
using ScanMaster.Data.Project;
using ScanMasterDesigner.License;
using System;
using System.Linq;
using System.Collections.Generic;
using ScanMaster.Data.Image2D;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using ScanMaster.Data.Shapes;
using Ixtador.Framework.Barcode;
using System.IO;
using Ixtador.Framework.Hatch;

namespace A
{
    class QXJ
    {
        /// <summary>
        /// Each flag is read from FeatureManager once, in the constructor, so a licence change
        /// after construction is not seen until a new instance is made; hatch styles and imports
        /// are not cached and are queried on every check.
        /// </summary>
        private bool allowsArc;
        private bool allowsBarcode;
        private bool allowsBezier;
        private bool allowsCircle;
        private bool allowsDot;
        private bool allowsEllipse;
        private bool allowsEllipticalArc;
        private bool allowsLine;
        private bool allowsPath;
        private bool allowsPathText;
        private bool allowsPolyline;
        private bool allowsRaster;
        private bool allowsRectangle;
        private bool allowsSpiral;
        private bool allowsSymmetricPolygon;
        private bool allowsText;
        private bool allowsPolarArray;
        private bool allowsRectangularArray;
        private bool allowsGroup;
        private bool allowsSleepDelay;
        private bool allowsWaitForIODelay;
        private bool allowsWritePort;

        public QXJ()
        {
            this.allowsArc = FeatureManager.Allows(FeatureMatrix.Marking.Shapes.Arc);
            this.allowsSleepDelay = FeatureManager.Allows(FeatureMatrix.Marking.Shapes.SleepDelay);
            this.allowsWaitForIODelay = FeatureManager.Allows(FeatureMatrix.Marking.Shapes.WaitForIODelay);
            this.allowsWritePort = FeatureManager.Allows(FeatureMatrix.Marking.Shapes.WritePort);
            this.allowsBarcode = FeatureManager.Allows(FeatureMatrix.Marking.Shapes.Barcode);
            this.allowsBezier = FeatureManager.Allows(FeatureMatrix.Marking.Shapes.Bezier);
            this.allowsCircle = FeatureManager.Allows(FeatureMatrix.Marking.Shapes.Circle);
            this.allowsDot = FeatureManager.Allows(FeatureMatrix.Marking.Shapes.Dot);
            this.allowsEllipse = FeatureManager.Allows(FeatureMatrix.Marking.Shapes.Ellipse);
            this.allowsEllipticalArc = FeatureManager.Allows(FeatureMatrix.Marking.Shapes.EllipticalArc);
            this.allowsLine = FeatureManager.Allows(FeatureMatrix.Marking.Shapes.Line);
            this.allowsPath = FeatureManager.Allows(FeatureMatrix.Marking.Shapes.Path);
            this.allowsPathText = FeatureManager.Allows(FeatureMatrix.Marking.Shapes.PathText);
            this.allowsPolyline = FeatureManager.Allows(FeatureMatrix.Marking.Shapes.Polyline);
            this.allowsRaster = FeatureManager.Allows(FeatureMatrix.Marking.Shapes.Raster);
            this.allowsRectangle = FeatureManager.Allows(FeatureMatrix.Marking.Shapes.Rectangle);
            this.allowsSpiral = FeatureManager.Allows(FeatureMatrix.Marking.Shapes.Spiral);
            this.allowsSymmetricPolygon = FeatureManager.Allows(FeatureMatrix.Marking.Shapes.SymmetricPolygon);
            this.allowsText = FeatureManager.Allows(FeatureMatrix.Marking.Shapes.Text);
            // The three canvas-operation flags gate descent into groups and arrays rather than
            // licensing a drawable shape of their own.
            this.allowsPolarArray = FeatureManager.Allows(FeatureMatrix.Marking.CanvasOperations.PolarArray);
            this.allowsRectangularArray = FeatureManager.Allows(FeatureMatrix.Marking.CanvasOperations.RectangularArray);
            this.allowsGroup = FeatureManager.Allows(FeatureMatrix.Marking.CanvasOperations.Group);
        }

        /// <summary>
        /// Returns false as soon as one shape fails and true otherwise, so an empty sequence
        /// passes; allowed starts as true for each shape, so shape types with no case below, and
        /// polygon or ellipse manipulators not named, pass.
        /// </summary>
        private bool AreShapesAllowed(IEnumerable<IxtadorShape> shapes)
        {
            foreach (var shape in shapes)
            {
                var allowed = true;
                var shapeType = shape.ShapeType;
                switch (shapeType)
                {
                    // Every point-like type shares the Dot licence.
                    case IxtadorShapeType.Dot:
                    case IxtadorShapeType.Point:
                    case IxtadorShapeType.PointList:
                    case IxtadorShapeType.PointCloud:
                        allowed = this.allowsDot;
                    break;
                    // Polygon and ellipse shapes are split by their manipulator, e.g. a Polygon
                    // shape edited through a Rectangle manipulator needs the Rectangle licence,
                    // not the Polyline one.
                    case IxtadorShapeType.Polygon:
                        switch (shape.Manipulator.ManipulatorType)
                        {
                            case IxtadorManipulatorType.Polygon:
                                allowed = allowsSymmetricPolygon;
                                break;
                            case IxtadorManipulatorType.Polyline:
                                allowed = allowsPolyline;
                                break;
                            case IxtadorManipulatorType.Rectangle:
                                allowed = allowsRectangle;
                                break;
                        }
                    break;
                    case IxtadorShapeType.Ellipse:
                        switch (shape.Manipulator.ManipulatorType)
                        {
                            case IxtadorManipulatorType.Circle:
                                allowed = allowsCircle;
                                break;
                            case IxtadorManipulatorType.Arc:
                                allowed = allowsArc;
                                break;
                            case IxtadorManipulatorType.Ellipse:
                                allowed = allowsEllipse;
                                break;
                            case IxtadorManipulatorType.EllipticalArc:
                                allowed = allowsEllipticalArc;
                                break;
                        }
                    break;
                    case IxtadorShapeType.Line:
                        allowed = this.allowsLine;
                    break;
                    case IxtadorShapeType.Raster:
                        allowed = allowsRaster;
                    break;
                    case IxtadorShapeType.Path:
                        allowed = allowsPath;
                    break;
                    case IxtadorShapeType.Bezier:
                        allowed = allowsBezier;
                    break;
                    // With grouping licensed, the group passes only when every child does, checked
                    // by this same method recursively at any depth.
                    case IxtadorShapeType.Group:
                        if (this.allowsGroup)
                            allowed = this.AreShapesAllowed((IEnumerable<IxtadorShape>) (shape as IxtadorGroup).ShapeList);
                    break;
                    case IxtadorShapeType.Text:
                    case IxtadorShapeType.TextBlock:
                        allowed = allowsText;
                    break;
                    case IxtadorShapeType.PathText:
                        allowed = allowsPathText;
                    break;
                    case IxtadorShapeType.Spiral:
                        allowed = allowsSpiral;
                    break;
                    // Imported geometry is judged by one FeatureManager call over the DXF, AI and
                    // PLT import features together, through the overload that takes a bool before
                    // the list.
                    case IxtadorShapeType.Import:
                        ScanMasterDesigner.License.FeatureInfo[] featureInfoArray = new ScanMasterDesigner.License.FeatureInfo[3] { FeatureMatrix.Marking.ImportExport.ImportDxf, FeatureMatrix.Marking.ImportExport.ImportAi, FeatureMatrix.Marking.ImportExport.ImportPlt };
                        allowed = FeatureManager.Allows(false, featureInfoArray);
                    break;
                    case IxtadorShapeType.Barcode:
                        allowed = allowsBarcode;
                    break;
                    // Hatch licences are looked up live per pattern style rather than cached; a
                    // hatch with no patterns passes.
                    case IxtadorShapeType.Hatch:
                        var patterns = (shape as IxtadorHatch).PatternList;
                        if (patterns.Count == 0)
                            allowed = true;
                        foreach (HatchPattern pattern in patterns)
                        {
                            switch (pattern.Style)
                            {
                                case Ixtador.Framework.Hatch.HatchingStyle.Line:
                                    allowed = FeatureManager.Allows(FeatureMatrix.Marking.Hatch.LineHatch);
                                    break;
                                case Ixtador.Framework.Hatch.HatchingStyle.Offset:
                                    allowed = FeatureManager.Allows(FeatureMatrix.Marking.Hatch.OffsetHatch);
                                    break;
                                case Ixtador.Framework.Hatch.HatchingStyle.OffsetInOut:
                                    allowed = FeatureManager.Allows(FeatureMatrix.Marking.Hatch.OffsetInOutHatch);
                                    break;
                                case Ixtador.Framework.Hatch.HatchingStyle.Helix:
                                    allowed = FeatureManager.Allows(FeatureMatrix.Marking.Hatch.HelixHatch);
                                    break;
                                // A pattern with style None needs no licence.
                                case Ixtador.Framework.Hatch.HatchingStyle.None:
                                    allowed = true;
                                    break;
                            }
                        }
                    break;
                    // Arrays are judged by their basic shapes, the same way as group children.
                    case IxtadorShapeType.RectangularArray:
                        if (this.allowsRectangularArray)
                            allowed = this.AreShapesAllowed((IEnumerable<IxtadorShape>) (shape as IxtadorRectangularArray).BasicShapeList);
                    break;
                    case IxtadorShapeType.PolarArray:
                        if (this.allowsPolarArray)
                            allowed = this.AreShapesAllowed((IEnumerable<IxtadorShape>) (shape as IxtadorPolarArray).BasicShapeList);
                    break;
                    case IxtadorShapeType.SleepDelay:
                        allowed = allowsSleepDelay;
                    break;
                    case IxtadorShapeType.WaitForIODelay:
                        allowed = allowsWaitForIODelay;
                    break;
                    case IxtadorShapeType.WritePort:
                        allowed = allowsWritePort;
                    break;

                    default:
                        break;
                }

                // One failing shape ends the whole check without visiting later shapes.
                if (!allowed)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Public check for a whole project: true only when the shape document of each image
        /// passes; a project with no images passes.
        /// </summary>
        public bool A(ScanProject project)
        {
            foreach (ScanImage image in project.ScanImageList)
            {
                if (!this.AreShapesAllowed(image.ShapeDocument))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Rewrites font references in place across every image, descending through nested
        /// containers; each key in fonts is compared with a font name, and the file-name part of
        /// its value becomes the new name.
        /// </summary>
        public void A(ScanProject project, Dictionary<string, string> fonts)
        {
            foreach (ScanImage image in project.ScanImageList)
            {
                foreach (IxtadorShape shape in image.ShapeDocument)
                    this.EmbedFonts(shape, fonts);
            }
        }

        /// <summary>
        /// Walks all images and containers, appending every reported font name, then drops
        /// duplicates so a font used by ten texts appears once; the result is a lazy Distinct over
        /// the collected list.
        /// </summary>
        public IEnumerable<string> fbt(ScanProject project)
        {
            List<string> stringList = new List<string>();
            foreach (ScanImage image in project.ScanImageList)
            {
                foreach (IxtadorShape shape in image.ShapeDocument)
                    this.CollectMissingFonts(shape, stringList);
            }
            return stringList.Distinct<string>();
        }

        /// <summary>
        /// Only called for Text and PathText shapes; any other type would take the else branch and
        /// be cast to path text.
        /// </summary>
        private static void EmbedTextFont(IxtadorShape shape, Dictionary<string, string> fonts)
        {
            // This default instance is kept unless the shape has an extender whose text properties
            // are marked dynamic, and edits made to the default instance are not stored on the
            // shape.
            TextProperties textProperties = new TextProperties();
            if (shape.ShapeType == Ixtador.Framework.Shapes.IxtadorShapeType.Text)
            {
                IxtadorText ixtadorText = shape as IxtadorText;
                if (ixtadorText.Extender != null && ((IxtadorShape) ixtadorText).Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
                    textProperties = ((IxtadorShape) ixtadorText).Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
            }
            else
            {
                IxtadorPathText ixtadorPathText = shape as IxtadorPathText;
                if (ixtadorPathText.Extender != null && ((IxtadorShape) ixtadorPathText).Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
                    textProperties = ((IxtadorShape) ixtadorPathText).Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
            }
            // Leaves the name alone unless those properties ask for embedding.
            if (textProperties == null || !textProperties.Embed)
                return;
            // Match is an exact, case-sensitive comparison with each key; e.g. FontName "Foo" with
            // fonts["Foo"] = "/x/y/Foo.ttf" becomes "Foo.ttf".
            foreach (string key in fonts.Keys)
            {
                if (textProperties.FontName.Equals(key))
                    textProperties.FontName = Path.GetFileName(fonts[key]);
            }
        }

        /// <summary>
        /// Dispatches by shape type: text shapes get their text rewritten by FontHelper and then
        /// their properties updated, containers recurse into their children, barcodes go to the
        /// barcode handler, and other types are left unchanged.
        /// </summary>
        private void EmbedFonts(IxtadorShape shape, Dictionary<string, string> fonts)
        {
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Text:
                    IxtadorText ixtadorText = shape as IxtadorText;
                    ixtadorText.Text = new FontHelper().A(ixtadorText.Text, fonts);
                    QXJ.EmbedTextFont(shape, fonts);
                    break;
                case IxtadorShapeType.PathText:
                    IxtadorPathText ixtadorPathText = shape as IxtadorPathText;
                    ixtadorPathText.Text = new FontHelper().A(ixtadorPathText.Text, fonts);
                    QXJ.EmbedTextFont(shape, fonts);
                    break;
                case IxtadorShapeType.Group:
                    foreach (IxtadorShape child in (shape as IxtadorGroup).ShapeList)
                        this.EmbedFonts(child, fonts);
                    break;
                case IxtadorShapeType.RectangularArray:
                    foreach (IxtadorShape child in (shape as IxtadorRectangularArray).BasicShapeList)
                        this.EmbedFonts(child, fonts);
                    break;
                case IxtadorShapeType.PolarArray:
                    foreach (IxtadorShape child in (shape as IxtadorPolarArray).BasicShapeList)
                        this.EmbedFonts(child, fonts);
                    break;
                case IxtadorShapeType.Barcode:
                    this.EmbedBarcodeFont(shape as IxtadorBarcode, fonts);
                    break;
            }
        }

        /// <summary>
        /// Only linear barcode settings carry a human-readable font here; other settings, or a
        /// missing human-readable text block, leave the barcode untouched.
        /// </summary>
        private void EmbedBarcodeFont(IxtadorBarcode barcode, Dictionary<string, string> fonts)
        {
            LinearBarcodeSettings barcodeSettings = barcode.BarcodeSettings as LinearBarcodeSettings;
            if (barcodeSettings == null || barcodeSettings.HumanReadableTextData == null)
                return;
            string humanReadableFontName = barcodeSettings.HumanReadableTextData.HumanReadableFontName;
            // Only names ending in .ttf or .otf, compared case-insensitively, count as font files;
            // e.g. "Code.TTF" qualifies, while an empty name or a bare family name does not.
            if (string.IsNullOrEmpty(humanReadableFontName) || !Path.GetExtension(humanReadableFontName).Equals(".ttf", StringComparison.CurrentCultureIgnoreCase) && !Path.GetExtension(humanReadableFontName).Equals(".otf", StringComparison.CurrentCultureIgnoreCase))
                return;
            foreach (string key in fonts.Keys)
            {
                // Same exact-key replacement as for text: the stored name becomes just the file
                // name of the mapped path.
                if (humanReadableFontName.Equals(key))
                    barcodeSettings.HumanReadableTextData.HumanReadableFontName = Path.GetFileName(fonts[key]);
            }
        }

        /// <summary>
        /// Mirrors the traversal in EmbedFonts but only reads shapes, appending names to the shared
        /// list, which may gain duplicates that fbt removes.
        /// </summary>
        private void CollectMissingFonts(IxtadorShape shape, List<string> missingFonts)
        {
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Text:
                    FontHelper fontHelper = new FontHelper();
                    // Whatever names FontHelper.A reports for the text content are appended as
                    // they are.
                    IEnumerable<string> strings1 = fontHelper.A((shape as IxtadorText).Text);
                    missingFonts.AddRange(strings1);
                    break;
                case IxtadorShapeType.PathText:
                    FontHelper fontHelper1 = new FontHelper();
                    IEnumerable<string> strings2 = fontHelper1.A((shape as IxtadorPathText).Text);
                    missingFonts.AddRange(strings2);
                    break;
                case IxtadorShapeType.Group:
                    foreach (IxtadorShape child in (shape as IxtadorGroup).ShapeList)
                        this.CollectMissingFonts(child, missingFonts);
                    break;
                case IxtadorShapeType.RectangularArray:
                    foreach (IxtadorShape child in (shape as IxtadorRectangularArray).BasicShapeList)
                        this.CollectMissingFonts(child, missingFonts);
                    break;
                case IxtadorShapeType.PolarArray:
                    foreach (IxtadorShape child in (shape as IxtadorPolarArray).BasicShapeList)
                        this.CollectMissingFonts(child, missingFonts);
                    break;
                case IxtadorShapeType.Barcode:
                    this.CollectMissingBarcodeFont(shape as IxtadorBarcode, missingFonts);
                    break;
            }
        }

        /// <summary>
        /// Applies the same linear-settings and .ttf/.otf filters as EmbedBarcodeFont before
        /// checking the disk.
        /// </summary>
        private void CollectMissingBarcodeFont(IxtadorBarcode barcode, List<string> missingFonts)
        {
            LinearBarcodeSettings barcodeSettings = barcode.BarcodeSettings as LinearBarcodeSettings;
            if (barcodeSettings == null || barcodeSettings.HumanReadableTextData == null)
                return;
            string humanReadableFontName = barcodeSettings.HumanReadableTextData.HumanReadableFontName;
            if (string.IsNullOrEmpty(humanReadableFontName) || !Path.GetExtension(humanReadableFontName).Equals(".ttf", StringComparison.CurrentCultureIgnoreCase) && !Path.GetExtension(humanReadableFontName).Equals(".otf", StringComparison.CurrentCultureIgnoreCase))
                return;
            // If the default fonts directory is absent, nothing is reported for the barcode at
            // all.
            if (!Directory.Exists(ApplicationInformation.FontsDefaultLocation))
                return;
            // The name is added when no file of that name sits in the default fonts directory;
            // Path.Combine returns the name unchanged when it is already a rooted path, so an
            // absolute name is checked where it points.
            if (!File.Exists(Path.Combine(ApplicationInformation.FontsDefaultLocation, humanReadableFontName)))
                missingFonts.Add(humanReadableFontName);
        }
    }
}
