/*
 * Turns one barcode shape's settings into a list of EmitterLine entries that read as source text:
 * a namespace line, one variable declaration per setting, then the header and opening brace of a
 * drawing method. The constructor stores every setting and then calls DeployEmitters, which builds
 * the list. NumericBarcodeType supplies the type expression, and BarcodeHatchPatternDeploy appends
 * the hatch lines partway through the sequence. Callers read the results through DllName and
 * DLLProperties. Numbers are formatted with the invariant culture, so decimals use a point
 * whatever the system locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Ixtador.Framework.Barcode;


namespace ScanMaster.Extender
{
    /// <summary>
    /// Describes exactly one barcode shape; every setting is fixed in the constructor, and no
    /// member changes them afterwards.
    /// </summary>
    class BarcodeEmitterWorker : FormatEmitterWorker
    {
        /// <summary>
        /// Built by DeployEmitters in emission order, and replaced by a new list on each call.
        /// </summary>
        private List<EmitterLine> _dllProperties;
        private string _dllName;
        /// <summary>
        /// Prefix for every emitted variable and for the drawing method's name; it also forms
        /// _dllName.
        /// </summary>
        private String _shapName;
        private BarcodeType _type;
        private float _rotation;
        private float _barHeight;
        private BarcodeHatchPattern _hatch;
        /// <summary>
        /// Emitted under the name size, not under its own field name.
        /// </summary>
        private float _vertex;
        private bool _showText;
        private float _originalWidth;
        private bool _isDynamic;
        /// <summary>
        /// Emitted without quotes as the Text value, so it appears in the output as an identifier
        /// rather than as a string literal.
        /// </summary>
        private string _OriginalVariableName;
        private float _x;
        private float _y;
        private float _z;

        /// <summary>
        /// All fields must be assigned before DeployEmitters runs, because it reads them. For
        /// example, a shapName of bc1 gives the namespace name Abc1 and variables such as bc1_x.
        /// </summary>
        internal BarcodeEmitterWorker(string shapName, BarcodeType type, float rotation, float barHeight, BarcodeHatchPattern hatch, float vertex, bool showText, float originalWidth, bool isDynamic, string OriginalVariableName, float x, float y, float z)
        {
            _shapName = shapName;
            _type = type;
            _rotation = rotation;
            _barHeight = barHeight;
            _hatch = hatch;
            _vertex = vertex;
            _showText = showText;
            _originalWidth = originalWidth;
            _isDynamic = isDynamic;
            _OriginalVariableName = OriginalVariableName;
            _x = x;
            _y = y;
            _z = z;
            _dllName = string.Format(CultureInfo.InvariantCulture, "A{0}", shapName);
            DeployEmitters();
        }

        /// <summary>
        /// Name of the emitted namespace: the shape name prefixed with A.
        /// </summary>
        public string DllName
        {
            get
            {
                // Any exception is passed to the shared handler with this instance and then
                // rethrown unchanged.
                try
                {
                    return _dllName;
                }
                catch (Exception exc)
                {
                    ExceptionHelper.GenericCatchHandler(exc, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns the list held by this worker rather than a copy, so a caller that edits it
        /// changes this worker's lines.
        /// </summary>
        public IList<EmitterLine> DLLProperties
        {
            get
            {
                try
                {
                    return _dllProperties;
                }
                catch (Exception exc)
                {
                    ExceptionHelper.GenericCatchHandler(exc, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Discards any earlier lines and rebuilds the list from the stored fields. The order is
        /// fixed: namespace, then settings, then the method header and the line that opens its
        /// body.
        /// </summary>
        public void DeployEmitters()
        {
            // Declared outside the try so the catch can pass them to the handler; if the failure
            // comes before they are assigned, they still hold their default value.
            EmitterLine cs = default(EmitterLine), declarationLine = default(EmitterLine);
            try
            {
                _dllProperties = new List<EmitterLine>();
                cs = new EmitterLine();
                // For shape bc1 this text is namespace Abc1.
                cs.Namespace = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "namespace", _dllName);
                _dllProperties.Add(cs);
                // The value is an expression string rather than a number, so the choice between
                // variants can depend on the generated code (see NumericBarcodeType).
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "{0} {1}_type = {2};", "var", _shapName, NumericBarcodeType(_type))));
                // Invariant formatting: a rotation of 45.5 becomes var bc1_rotation = 45.5; on any
                // locale.
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = {2};", _shapName, "rotation", _rotation)));
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = {2};", _shapName, "height", _barHeight)));
                // Hatch lines go between height and size, so moving this call moves them in the
                // output.
                BarcodeHatchPatternDeploy(_hatch);
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = {2};", _shapName, "size", _vertex)));
                // bool.ToString gives True or False; lowercasing turns these into the literals
                // true and false.
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = {2};", _shapName, "showText", _showText.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture))));
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = {2};", _shapName, "originalWidth", _originalWidth)));
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = {2};", _shapName, "isDynamic", _isDynamic.ToString(CultureInfo.InvariantCulture).ToLower(CultureInfo.InvariantCulture))));
                // No quotes are added here, unlike a string value.
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = {2};", _shapName, "Text", _OriginalVariableName)));
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = {2};", _shapName, "x", _x)));
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = {2};", _shapName, "y", _y)));
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = {2};", _shapName, "z", _z)));
                // Method header without a brace, for example public void DrawObject_bc1(); the
                // next entry supplies the brace.
                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "{0} {1}_{2}()", "public void", "DrawObject", _shapName)));
                declarationLine = new EmitterLine();
                // The doubled braces escape to a single { and are followed by a CR LF line break,
                // which opens the method body.
                declarationLine.Namespace = string.Format(CultureInfo.InvariantCulture, "{{{0}", "\r\n");
                _dllProperties.Add(declarationLine);
            }
            catch (Exception exc)
            {
                // The handler receives whichever lines were created so far, and the exception is
                // rethrown.
                ExceptionHelper.GenericCatchHandler(exc, this, cs, declarationLine);
                throw;
            }
        }
        /// <summary>
        /// Maps the framework barcode type to text naming the matching member of the emitted
        /// BarcodeType enum, cast to int. A type with a single form gives a plain cast. A variant
        /// type gives a conditional whose branch is chosen by a flag named Opt plus a base name:
        /// DataBarStacked yields OptDataBar ? (int)…BarcodeType.DataBar :
        /// (int)…BarcodeType.DataBarStacked. Any type not listed returns an empty string, which
        /// DeployEmitters inserts unchanged.
        /// </summary>
        private static string NumericBarcodeType(BarcodeType type)
        {
            try
            {
                switch (type)
                {
                    case Ixtador.Framework.Barcode.BarcodeType.Aztec:
                        return string.Format(CultureInfo.InvariantCulture, "(int){0}.BarcodeType.{1}", "App2Nanotech", "Aztec");
                    case Ixtador.Framework.Barcode.BarcodeType.DataMatrix:
                        return string.Format(CultureInfo.InvariantCulture, "(int){0}.BarcodeType.{1}", "App2Nanotech", "DataMatrix");
                    case Ixtador.Framework.Barcode.BarcodeType.Pdf417:
                        return string.Format(CultureInfo.InvariantCulture, "(int){0}.BarcodeType.{1}", "App2Nanotech", "Pdf417");
                    case Ixtador.Framework.Barcode.BarcodeType.Pdf417Compact:
                        // Pdf417Compact, Pdf417Truncated and MicroPdf417 share the flag OptPdf417
                        // and the Pdf417 branch when it is true.
                        return string.Format(CultureInfo.InvariantCulture, "Opt{1} ? (int){0}.BarcodeType.{1} : (int){0}.BarcodeType.{2}", "App2Nanotech", "Pdf417", "Pdf417Compact");
                    case Ixtador.Framework.Barcode.BarcodeType.Pdf417Truncated:
                        return string.Format(CultureInfo.InvariantCulture, "Opt{1} ? (int){0}.BarcodeType.{1} : (int){0}.BarcodeType.{2}", "App2Nanotech", "Pdf417", "Pdf417Truncated");
                    case Ixtador.Framework.Barcode.BarcodeType.MicroPdf417:
                        return string.Format(CultureInfo.InvariantCulture, "Opt{1} ? (int){0}.BarcodeType.{1} : (int){0}.BarcodeType.{2}", "App2Nanotech", "Pdf417", "MicroPdf417");
                    case Ixtador.Framework.Barcode.BarcodeType.Code39:
                        return string.Format(CultureInfo.InvariantCulture, "(int){0}.BarcodeType.{1}", "App2Nanotech", "Code39");
                    case Ixtador.Framework.Barcode.BarcodeType.Code128:
                        return string.Format(CultureInfo.InvariantCulture, "(int){0}.BarcodeType.{1}", "App2Nanotech", "Code128");
                    case Ixtador.Framework.Barcode.BarcodeType.QRCode:
                        return string.Format(CultureInfo.InvariantCulture, "(int){0}.BarcodeType.{1}", "App2Nanotech", "QRCode");
                    case Ixtador.Framework.Barcode.BarcodeType.QRCode_Mirror:
                        return string.Format(CultureInfo.InvariantCulture, "Opt{1} ? (int){0}.BarcodeType.{1} : (int){0}.BarcodeType.{2}", "App2Nanotech", "QRCode", "QRCode_Mirror");
                    case Ixtador.Framework.Barcode.BarcodeType.DataBarOmni:
                        // Every DataBar variant shares the flag OptDataBar, with DataBar as the
                        // branch when the flag is true.
                        return string.Format(CultureInfo.InvariantCulture, "Opt{1} ? (int){0}.BarcodeType.{1} : (int){0}.BarcodeType.{2}", "App2Nanotech", "DataBar", "DataBarOmni");
                    case Ixtador.Framework.Barcode.BarcodeType.DataBarStacked:
                        return string.Format(CultureInfo.InvariantCulture, "Opt{1} ? (int){0}.BarcodeType.{1} : (int){0}.BarcodeType.{2}", "App2Nanotech", "DataBar", "DataBarStacked");
                    case Ixtador.Framework.Barcode.BarcodeType.DataBarLimited:
                        return string.Format(CultureInfo.InvariantCulture, "Opt{1} ? (int){0}.BarcodeType.{1} : (int){0}.BarcodeType.{2}", "App2Nanotech", "DataBar", "DataBarLimited");
                    case Ixtador.Framework.Barcode.BarcodeType.DataBarExpanded:
                        return string.Format(CultureInfo.InvariantCulture, "Opt{1} ? (int){0}.BarcodeType.{1} : (int){0}.BarcodeType.{2}", "App2Nanotech", "DataBar", "DataBarExpanded");
                    case Ixtador.Framework.Barcode.BarcodeType.DataBarStackedOmni:
                        return string.Format(CultureInfo.InvariantCulture, "Opt{1} ? (int){0}.BarcodeType.{1} : (int){0}.BarcodeType.{2}", "App2Nanotech", "DataBar", "DataBarStackedOmni");
                    case Ixtador.Framework.Barcode.BarcodeType.DataBarExpandedStacked:
                        return string.Format(CultureInfo.InvariantCulture, "Opt{1} ? (int){0}.BarcodeType.{1} : (int){0}.BarcodeType.{2}", "App2Nanotech", "DataBar", "DataBarExpandedStacked");
                    case Ixtador.Framework.Barcode.BarcodeType.MaxiCode:
                        return string.Format(CultureInfo.InvariantCulture, "(int){0}.BarcodeType.{1}", "App2Nanotech", "MaxiCode");
                    case Ixtador.Framework.Barcode.BarcodeType.MicroQR:
                        return string.Format(CultureInfo.InvariantCulture, "Opt{1} ? (int){0}.BarcodeType.{1} : (int){0}.BarcodeType.{2}", "App2Nanotech", "MicroQR", "MicroQR");
                    case Ixtador.Framework.Barcode.BarcodeType.RMQR:
                        return string.Format(CultureInfo.InvariantCulture, "Opt{1} ? (int){0}.BarcodeType.{1} : (int){0}.BarcodeType.{2}", "App2Nanotech", "MicroQR", "RMQR");
                    case Ixtador.Framework.Barcode.BarcodeType.MicroQRMirror:
                        return string.Format(CultureInfo.InvariantCulture, "Opt{1} ? (int){0}.BarcodeType.{1} : (int){0}.BarcodeType.{2}", "App2Nanotech", "MicroQR", "MicroQRMirror");
                    case Ixtador.Framework.Barcode.BarcodeType.Ean13:
                        return string.Format(CultureInfo.InvariantCulture, "Opt{1} ? (int){0}.BarcodeType.{1} : (int){0}.BarcodeType.{2}", "App2Nanotech", "Ean13", "Ean13");
                    case Ixtador.Framework.Barcode.BarcodeType.Ean8:
                        // Ean8 and UpcA reuse the Ean13 flag and its Ean13 branch.
                        return string.Format(CultureInfo.InvariantCulture, "Opt{1} ? (int){0}.BarcodeType.{1} : (int){0}.BarcodeType.{2}", "App2Nanotech", "Ean13", "Ean8");
                    case Ixtador.Framework.Barcode.BarcodeType.UpcA:
                        return string.Format(CultureInfo.InvariantCulture, "Opt{1} ? (int){0}.BarcodeType.{1} : (int){0}.BarcodeType.{2}", "App2Nanotech", "Ean13", "UpcA");
                    case Ixtador.Framework.Barcode.BarcodeType.Weiner:
                        return string.Format(CultureInfo.InvariantCulture, "(int){0}.BarcodeType.{1}", "App2Nanotech", "Weiner");
                    default:
                        return string.Empty;
                }
            }
            catch (Exception exc)
            {
                // The method is static, so the handler receives the type value instead of an
                // instance.
                ExceptionHelper.GenericCatchHandler(exc, type);
                throw;
            }
        }

        /// <summary>
        /// Appends hatch settings for Line and Helix patterns: a declaration of a pattern object
        /// named after the shape, followed by its line spacing. Any other pattern type adds no
        /// lines.
        /// </summary>
        private void BarcodeHatchPatternDeploy(BarcodeHatchPattern pattern)
        {
            LineBarcodeHatchPattern lineHatchPattern = default(LineBarcodeHatchPattern);
            BarcodeHatchPatternType patternType = default(BarcodeHatchPatternType);
            try
            {
                // A null pattern throws here; the exception is reported and rethrown.
                patternType = pattern.BarcodeHatchPatternType;
                switch (patternType)
                {
                    case Ixtador.Framework.Barcode.BarcodeHatchPatternType.Line:
                        // The as cast yields null when the object is not a
                        // LineBarcodeHatchPattern, and the next line then throws.
                        lineHatchPattern = pattern as Ixtador.Framework.Barcode.LineBarcodeHatchPattern;
                        // The first constructor argument is Vertical and the second is the
                        // opposite of Serpentine. For example, a vertical serpentine pattern emits
                        // LineBarcodeHatchPattern(true, false).
                        if (lineHatchPattern.Vertical)
                        {
                            if (lineHatchPattern.Serpentine)
                            {
                                // The format puts the shape name second, so the line reads as a
                                // type, then bc1, then an equals sign and a qualified constructor
                                // call.
                                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "{1} {0} = {2}.{3};", _shapName, "App2Nanotech", "App2Nanotech", "LineBarcodeHatchPattern(true, false)")));
                            }
                            else
                            {
                                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "{1} {0} = {2}.{3};", _shapName, "App2Nanotech", "App2Nanotech", "LineBarcodeHatchPattern(true, true)")));
                            }
                        }
                        else
                        {
                            if (lineHatchPattern.Serpentine)
                            {
                                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "{1} {0} = {2}.{3};", _shapName, "App2Nanotech", "App2Nanotech", "LineBarcodeHatchPattern(false, false)")));
                            }
                            else
                            {
                                _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "{1} {0} = {2}.{3};", _shapName, "App2Nanotech", "App2Nanotech", "LineBarcodeHatchPattern(false, true)")));
                            }
                        }
                        // Spacing is emitted after whichever declaration was chosen, as
                        // bc1_LineSpace.
                        _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = {2};", _shapName, "LineSpace", lineHatchPattern.LineSpace)));
                        break;

                    case Ixtador.Framework.Barcode.BarcodeHatchPatternType.Helix:
                        // The helix constructor takes no arguments; only the spacing follows.
                        _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "{1} {0} = {2}.{3};", _shapName, "App2Nanotech", "App2Nanotech", "HelixBarcodeHatchPattern()")));
                        _dllProperties.Add(new EmitterLine(string.Format(CultureInfo.InvariantCulture, "var {0}_{1} = {2};", _shapName, "LineSpace", (pattern as HelixBarcodeHatchPattern).LineSpace)));
                        break;
                }
            }
            catch (Exception exc)
            {
                // The handler receives the pattern, the result of the cast and the type that was
                // read, then the exception is rethrown.
                ExceptionHelper.GenericCatchHandler(exc, this, pattern, lineHatchPattern, patternType);
                throw;
            }
        }
    }
}
