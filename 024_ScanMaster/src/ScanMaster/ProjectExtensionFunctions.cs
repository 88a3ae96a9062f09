/*
 * Extension methods let callers read and change named dynamic shapes in a HardwareScanProject, and
 * apply image, rotation and dash settings to them. Every name lookup goes through GetShapeByName.
 * It walks each scan image's shape document and returns the first barcode, text, path text or
 * image shape whose dynamic VariableName matches the name by ordinal comparison. Attribute writes
 * pass a whitelist check in IsUpdateSupported before being sent to a text or image setter. Reads
 * are gated the same way by IsExtensionSetLocationValid. Failures surface as ArgumentException
 * with a culture-formatted message, and each method logs the exception with its parameters and
 * locals through TraceLogger before rethrowing.
 */
using System;
using System.Drawing;
using System.Globalization;
using Ixtador.Conversion.Files;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer;
using ScanMasterDesigner.Framework;

namespace ScanMaster
{
    /// <summary>
    /// The class holds no fields. Each call works only on the project, shape or line passed in,
    /// plus the shared ApplicationPreference instance that the dash methods read.
    /// </summary>
    internal static class ProjectExtensionFunctions
    {
        /// <summary>
        /// This is the public entry point for writing an attribute, and the real work is in
        /// SetShapeAttributeImpl. The wrapper adds one more log entry with the caller's arguments.
        /// A failure inside a setter is therefore logged by the setter, by SetShapeAttributeImpl
        /// and again here before it reaches the caller.
        /// </summary>
        public static void SetShapeAttribute(this HardwareScanProject scanProject, string shapeName, string attributeName,
            object value)
        {
            try
            {
                SetShapeAttributeImpl(scanProject, shapeName, attributeName, value);
            }
            catch (Exception exception)
            {
                TraceLogger.LogException(exception, scanProject, shapeName, attributeName, value);
                // A bare throw rethrows the same exception object with its original stack trace.
                // Every catch block in this class ends this way.
                throw;
            }
        }

        /// <summary>
        ///     Get the value of an image shape attribute
        /// </summary>
        /// <param name="extensionProject"></param>
        /// <param name="shapeName"></param>
        /// <param name="attributeName"></param>
        /// <returns></returns>
        public static object GetShapeAttribute(this HardwareScanProject extensionProject, string shapeName,
            string attributeName)
        {
            // The locals are declared before the try so the catch block can log whatever state was
            // reached. The error string counts as "no error" whether it is null or empty, because
            // it is tested with IsNullOrEmpty.
            string error = null;
            object value = null;
            IxtadorShape resultShape = null;
            IxtadorImage image = null;

            try
            {
                error = string.Empty;
                value = null;
                // The result is null when no dynamic shape in any scan image carries this variable
                // name.
                resultShape = GetShapeByName(extensionProject, shapeName);

                if (resultShape != null)
                {
                    // Only an image shape with one of seven readable attribute names passes this
                    // check. A text, path text or barcode shape, or an unknown name, skips to the
                    // null check below and produces the attribute error.
                    if (IsExtensionSetLocationValid(resultShape, attributeName))
                    {
                        // This type check guards the cast to IxtadorImage on the next line.
                        if ((ShapeType) resultShape.ShapeType == ShapeType.Image)
                        {
                            image = (IxtadorImage) resultShape;

                            // Names are compared with StringComparison.Ordinal, so they must match
                            // the constants exactly, including case.
                            if (string.Equals(attributeName, StringConstants.ExtensionImageModelLocationXAttributeName,
                                StringComparison.Ordinal))
                            {
                                value = image.Location.X;
                            }
                            else if (string.Equals(attributeName,
                                StringConstants.ExtensionImageModelLocationYAttributeName, StringComparison.Ordinal))
                            {
                                value = image.Location.Y;
                            }
                            else if (string.Equals(attributeName, StringConstants.ExtensionLocationZAttributeName,
                                StringComparison.Ordinal))
                            {
                                // Z is readable here, but IsUpdateSupported does not list it, so
                                // SetShapeAttribute rejects it.
                                value = image.Location.Z;
                            }
                            else if (string.Equals(attributeName, StringConstants.ExtensionImageAngleAttributeName,
                                StringComparison.Ordinal))
                            {
                                value = image.ImageAngle;
                            }
                            else if (string.Equals(attributeName, StringConstants.ExtensionImageWidthAttributeName,
                                StringComparison.Ordinal))
                            {
                                value = image.ImageWidth;
                            }
                            else if (string.Equals(attributeName, StringConstants.ExtensionImageHeightAttributeName,
                                StringComparison.Ordinal))
                            {
                                value = image.ImageHeight;
                            }
                            else if (string.Equals(attributeName, StringConstants.ExtensionImageAttributeName,
                                StringComparison.Ordinal))
                            {
                                // The bitmap is produced from the shape's image data by ImageUtil.
                                // If that call yields null, the method fails below in the same way
                                // as an unknown attribute.
                                value = ImageUtil.GetBitmap(image);
                            }
                        }
                    }

                    // A null value covers three cases: the shape is not an image, the attribute is
                    // not readable, or the bitmap came back null. All three share one message that
                    // names both the attribute and the shape.
                    if (value == null)
                    {
                        error = string.Format(CultureInfo.CurrentCulture,
                            StringConstants.ExtensionGetAttributeValidationMessage, attributeName, shapeName);
                    }
                }
                else
                {
                    // A missing shape gets its own message, which names only the shape.
                    error = string.Format(CultureInfo.CurrentCulture,
                        StringConstants.ExtensionEnsureShapeNameValidationMessage, shapeName);
                }

                if (!string.IsNullOrEmpty(error))
                {
                    // This exception is caught by the catch block just below, logged with the
                    // partial state, and then rethrown to the caller.
                    throw new ArgumentException(error);
                }

                return value;
            }
            catch (Exception exception)
            {
                TraceLogger.LogException(exception, extensionProject, shapeName, attributeName, error, value,
                    resultShape, image);
                throw;
            }
        }

        /// <summary>
        ///     Set the image from file path with support for Tiff or any other format
        /// </summary>
        /// <param name="scanProject"></param>
        /// <param name="shapeName"></param>
        /// <param name="imageSize"></param>
        /// <param name="pageNumber"></param>
        /// <param name="imagePosition"></param>
        /// <param name="resultPosition"></param>
        /// <param name="resultSize"></param>
        /// <returns></returns>
        public static System.Drawing.Bitmap SetImageFromFile(this HardwareScanProject scanProject, string shapeName,
            int imageSize, int pageNumber, bool imagePosition, out System.Windows.Point resultPosition,
            out System.Windows.Size resultSize)
        {
            // srcImage is declared outside the try so the catch block can log the bitmap if one
            // was already loaded when a later step failed.
            System.Drawing.Bitmap srcImage = null;

            string error = null;
            // The out parameters are assigned before the try because the catch block reads them
            // for logging. C# allows reading an out parameter only after it has been definitely
            // assigned.
            resultPosition = new System.Windows.Point();
            resultSize = new System.Windows.Size();

            try
            {
                if (!string.IsNullOrEmpty(shapeName))
                {
                    error = string.Empty;

                    // Loading and placement are delegated to ExtensionImageUtility, which reports
                    // problems through the ref error string instead of throwing. Any non-empty
                    // text is turned into an ArgumentException whose parameter name is the shape
                    // name.
                    srcImage = ExtensionImageUtility.GetSetImageFromFile(scanProject, shapeName, imageSize,
                        pageNumber, imagePosition, out resultPosition, out resultSize, ref error);
                    if (!string.IsNullOrEmpty(error))
                    {
                        throw new ArgumentException(error, shapeName);
                    }
                }
                else
                {
                    // A null or empty shape name fails before the image utility is called, and
                    // zeroed position and size are left in the out parameters.
                    resultPosition = new System.Windows.Point();
                    resultSize = new System.Windows.Size();
                    throw new ArgumentNullException(string.Format(CultureInfo.CurrentCulture,
                        StringConstants.ExtensionShapeNameParameterValidationMessage));
                }

                // The bitmap comes straight from the utility call above. It is returned only when
                // the utility left the error string empty.
                return srcImage;
            }
            catch (Exception exception)
            {
                TraceLogger.LogException(exception, scanProject, shapeName, imageSize, pageNumber, imagePosition,
                    resultPosition, resultSize, srcImage, error);
                throw;
            }
        }

        /// <summary>
        ///     Set the image from file path with support for Tiff or any other format
        /// </summary>
        /// <param name="scanProject"></param>
        /// <param name="shapeName"></param>
        /// <param name="imageSize"></param>
        /// <param name="pageNumber"></param>
        /// <param name="imagePosition"></param>
        /// <returns></returns>
        public static System.Drawing.Bitmap SetImageFromFile(this HardwareScanProject scanProject, string shapeName,
            int imageSize, int pageNumber, bool imagePosition)
        {
            // The flow matches the overload above, but this version gets no position or size back
            // from ExtensionImageUtility.
            System.Drawing.Bitmap srcImage = null;

            string error = null;

            try
            {
                if (!string.IsNullOrEmpty(shapeName))
                {
                    error = string.Empty;
                    srcImage = ExtensionImageUtility.GetSetImageFromFile(scanProject, shapeName, imageSize,
                        pageNumber, imagePosition, ref error);
                    if (!string.IsNullOrEmpty(error))
                    {
                        throw new ArgumentException(error, shapeName);
                    }
                }
                else
                {
                    // Here the shape name itself, which is null or empty at this point, is passed
                    // as the exception's parameter name.
                    throw new ArgumentNullException(shapeName);
                }

                return srcImage;
            }
            catch (Exception exception)
            {
                TraceLogger.LogException(exception, scanProject, shapeName, imageSize, pageNumber, imagePosition,
                    srcImage, error);
                throw;
            }
        }


        /// <summary>
        /// This method moves the named shape so that its centre lands on the model origin. It
        /// throws ArgumentException when the shape is missing or no centre could be determined, and
        /// the change is made on the shape object found in the project.
        /// </summary>
        public static void UnLockShapeAttributes(this HardwareScanProject extensionProject, string shapeName)
        {
            IxtadorShape resultShape = null;
            var result = false;

            try
            {
                resultShape = GetShapeByName(extensionProject, shapeName);
                result = false;

                if (resultShape != null)
                {
                    result = IsShapeAttributeValid(resultShape);
                }

                // result stays false when the shape was not found or IsShapeAttributeValid could
                // not get a boundary. Both cases produce the same unlock message.
                if (!result)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                        StringConstants.ExtensionUnLockShapeAttributeValidationMessage, shapeName), shapeName);
                }
            }
            catch (Exception exception)
            {
                TraceLogger.LogException(exception, extensionProject, shapeName, resultShape, result);
                throw;
            }
        }


        /// <summary>
        /// This method sets the wobble radius of a named image shape through
        /// ImageShapeSettingsUtil. A missing shape and a non-image shape both throw the same
        /// ArgumentException. The four methods that follow use the same find, check, set and throw
        /// pattern for other image settings.
        /// </summary>
        public static void UpdateImageWobbleRadius(this HardwareScanProject scanProject, string shapeName,
            int wobbleRadius)
        {
            IxtadorShape resultShape = null;

            var result = false;

            try
            {
                resultShape = GetShapeByName(scanProject, shapeName);

                if (resultShape != null)
                {
                    if ((ShapeType) resultShape.ShapeType == ShapeType.Image)
                    {
                        var image = (IxtadorImage) resultShape;
                        // result is set before the setter runs. If the setter throws, the log
                        // shows that the shape was found and was an image.
                        result = true;

                        // The radius is passed on without any range check here. Any limits are
                        // left to ImageShapeSettingsUtil.
                        ImageShapeSettingsUtil.SetWobbleRadius(image, wobbleRadius);
                    }
                }

                if (!result)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                        StringConstants.ExtensionWobbleRadiusValidationMessage, shapeName), shapeName);
                }
            }
            catch (Exception exception)
            {
                TraceLogger.LogException(exception, scanProject, shapeName, wobbleRadius, resultShape, result);
                throw;
            }
        }

        /// <summary>
        /// This method sets the interpolation gap of a named image shape. A missing shape or a
        /// non-image shape gives the interpolation-gap message.
        /// </summary>
        public static void UpdateImageInterpolationGap(this HardwareScanProject scanProject, string shapeName,
            int interpolationGap)
        {
            IxtadorShape resultShape = null;

            var result = false;

            try
            {
                resultShape = GetShapeByName(scanProject, shapeName);

                if (resultShape != null)
                {
                    if ((ShapeType) resultShape.ShapeType == ShapeType.Image)
                    {
                        var image = (IxtadorImage) resultShape;
                        result = true;

                        // The gap value is forwarded unchanged, with no validation in this method.
                        ImageShapeSettingsUtil.SetGap(image, interpolationGap);
                    }
                }

                if (!result)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                        StringConstants.ExtensionInterpolationGapValidationMessage, shapeName), shapeName);
                }
            }
            catch (Exception exception)
            {
                TraceLogger.LogException(exception, scanProject, shapeName, interpolationGap, resultShape, result);
                throw;
            }
        }

        /// <summary>
        /// This method sets the pass count of a named image shape. A missing shape or a non-image
        /// shape gives the pass-count message.
        /// </summary>
        public static void UpdateImagePassCount(this HardwareScanProject scanProject, string shapeName,
            int passCount)
        {
            IxtadorShape resultShape = null;

            var result = false;

            try
            {
                resultShape = GetShapeByName(scanProject, shapeName);

                if (resultShape != null)
                {
                    if ((ShapeType) resultShape.ShapeType == ShapeType.Image)
                    {
                        var image = (IxtadorImage) resultShape;
                        result = true;

                        // The pass count is forwarded unchanged, so zero or negative counts are
                        // not rejected at this level.
                        ImageShapeSettingsUtil.SetPassCount(image, passCount);
                    }
                }

                if (!result)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                        StringConstants.ExtensionPassCountValidationMessage, shapeName), shapeName);
                }
            }
            catch (Exception exception)
            {
                TraceLogger.LogException(exception, scanProject, shapeName, passCount, resultShape, result);
                throw;
            }
        }


        /// <summary>
        /// This method applies the galvo-to-zero setting to a named image shape. It takes no value,
        /// and ImageShapeSettingsUtil decides what the setting changes.
        /// </summary>
        public static void SetImageGalvoToZero(this HardwareScanProject scanProject, string shapeName)
        {
            IxtadorShape resultShape = null;

            var result = false;

            try
            {
                resultShape = GetShapeByName(scanProject, shapeName);

                if (resultShape != null)
                {
                    if ((ShapeType) resultShape.ShapeType == ShapeType.Image)
                    {
                        var image = (IxtadorImage) resultShape;
                        result = true;

                        ImageShapeSettingsUtil.SetGalvoToZero(image);
                    }
                }

                if (!result)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                        StringConstants.ExtensionGalvoToZeroValidationMessage, shapeName), shapeName);
                }
            }
            catch (Exception exception)
            {
                TraceLogger.LogException(exception, scanProject, shapeName, resultShape, result);
                throw;
            }
        }

        /// <summary>
        /// This method applies the double-ended setting to a named image shape. Any shape other
        /// than an image, and a missing name, throw the double-ended message.
        /// </summary>
        public static void SetImageDoubleEnded(this HardwareScanProject scanProject, string shapeName)
        {
            IxtadorShape resultShape = null;

            var result = false;

            try
            {
                resultShape = GetShapeByName(scanProject, shapeName);

                if (resultShape != null)
                {
                    if ((ShapeType) resultShape.ShapeType == ShapeType.Image)
                    {
                        var image = (IxtadorImage) resultShape;
                        result = true;

                        ImageShapeSettingsUtil.SetDoubleEnded(image);
                    }
                }

                if (!result)
                {
                    throw new ArgumentException(string.Format(CultureInfo.CurrentCulture,
                        StringConstants.ExtensionDoubleEndedValidationMessage, shapeName), shapeName);
                }
            }
            catch (Exception exception)
            {
                TraceLogger.LogException(exception, scanProject, shapeName, resultShape, result);
                throw;
            }
        }

        /// <summary>
        /// This method rotates a named shape of any type by an angle given in degrees. Rotate
        /// receives the converted angle in radians.
        /// </summary>
        public static void RotateShape(this HardwareScanProject extensionProject, string shapeName, float angle)
        {
            var result = false;
            IxtadorShape resultShape = null;

            try
            {
                resultShape = GetShapeByName(extensionProject, shapeName);

                if (resultShape != null)
                {
                    // Convert to radians in the range 0 to 2PI
                    angle = (float) MathUtil.GetAngleInZeroTo2PI(angle / 180f * Math.PI);
                    // For example, 90 degrees becomes 90 / 180 × π ≈ 1.5708 radians before it is
                    // passed to Rotate.
                    resultShape.Rotate(angle);
                    result = true;
                }

                if (!result)
                {
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture,
                            StringConstants.ExtensionRotateShapeValidationMessage, shapeName), shapeName);
                }
            }
            catch (Exception exception)
            {
                // angle has already been overwritten with radians by this point. A failure after
                // the conversion therefore logs the radian value, not the caller's degrees.
                TraceLogger.LogException(exception, extensionProject, shapeName, angle, resultShape, result);
                throw;
            }
        }

        /// <summary>
        /// This overload uses the same degree-to-radian conversion but rotates about an explicit
        /// pivot point.
        /// </summary>
        public static void RotateShape(this HardwareScanProject extensionProject, string shapeName, float angle,
            float centerX, float centerY)
        {
            var result = false;
            IxtadorShape resultShape = null;

            try
            {
                resultShape = GetShapeByName(extensionProject, shapeName);

                if (resultShape != null)
                {
                    // Convert to radians in the range 0 to 2PI
                    angle = (float) MathUtil.GetAngleInZeroTo2PI(angle / 180f * Math.PI);
                    // centerX and centerY are placed into an IxtadorPoint as given, with no unit
                    // conversion applied.
                    resultShape.Rotate(angle, new IxtadorPoint(centerX, centerY));
                    result = true;
                }

                if (!result)
                {
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture,
                            StringConstants.ExtensionRotateShapeValidationMessage, shapeName), shapeName);
                }
            }
            catch (Exception exception)
            {
                TraceLogger.LogException(exception, extensionProject, shapeName, angle, centerX,
                    centerY, resultShape, result);
                throw;
            }
        }

        /// <summary>
        /// This method gives a line a dashed stroke whose dash and space lengths come from the
        /// application preferences, converted to the project's current document units.
        /// </summary>
        public static void ConfigureDashedLine(this IxtadorLine line, bool isDashNeeded, HardwareScanProject scanProject)
        {
            DashStrokeSettings lineStroke = null;
            float dashSize = 0;
            float spaceSize = 0;

            try
            {
                // When isDashNeeded is false, the line's existing stroke settings are left
                // untouched. This method never switches dashing off.
                if (isDashNeeded)
                {
                    lineStroke = new DashStrokeSettings();

                    dashSize = ApplicationPreference.Instance.DashLineDashDistance;
                    spaceSize = ApplicationPreference.Instance.DashLineSpaceDistance;
                    // The values just read from the preferences are overwritten inside
                    // ConvertWorldUnitsToProjectUnits, which reads the same preferences again and
                    // converts them.
                    ConvertWorldUnitsToProjectUnits(ref dashSize, ref spaceSize, scanProject.CurrentDocumentUnits);
                    lineStroke.DashDistance = dashSize;
                    lineStroke.SpaceDistance = spaceSize;
                    // A new DashStrokeSettings object is assigned on each call, replacing any
                    // earlier stroke settings on the line.
                    line.LineStrokeSettings = lineStroke;
                }
            }
            catch (Exception exception)
            {
                TraceLogger.LogException(exception, line, isDashNeeded, scanProject,
                    lineStroke, dashSize, spaceSize);
                throw;
            }
        }

        /// <summary>
        ///     Function to convert to project units
        /// </summary>
        /// <param name="dashSize"></param>
        /// <param name="spaceSize"></param>
        /// <param name="toconvert"></param>
        public static void ConvertWorldUnitsToProjectUnits(ref float dashSize, ref float spaceSize, Unit toconvert)
        {
            try
            {
                // The incoming dashSize and spaceSize are ignored. Both are recomputed from the
                // dash and space preferences, converted between the application default unit and
                // toconvert. Callers must therefore treat both ref parameters as outputs only.
                dashSize = Unit.ConvertToUnits(ApplicationPreference.Instance.ApplicationDefaultUnit, toconvert,
                    ApplicationPreference.Instance.DashLineDashDistance);
                spaceSize = Unit.ConvertToUnits(ApplicationPreference.Instance.ApplicationDefaultUnit, toconvert,
                    ApplicationPreference.Instance.DashLineSpaceDistance);
            }
            catch (Exception exception)
            {
                TraceLogger.LogException(exception, dashSize, spaceSize, toconvert);
                throw;
            }
        }

        /// <summary>
        ///     Do the Hard work of set the utility shapes
        /// </summary>
        /// <param name="extensionProject"></param>
        /// <param name="shapeName"></param>
        /// <param name="attributeName"></param>
        /// <param name="value"></param>
        private static void SetShapeAttributeImpl(this HardwareScanProject extensionProject, string shapeName,
            string attributeName,
            object value)
        {
            // result and error are declared outside the try so the catch block can log them.
            IxtadorShape resultShape = null;

            var result = false;
            var error = string.Empty;

            try
            {
                resultShape = GetShapeByName(extensionProject, shapeName);

                if (resultShape != null)
                {
                    result = false;

                    // The whitelist runs before dispatch, so an unsupported name never reaches a
                    // setter. A barcode or path text shape, which GetShapeByName can also return,
                    // falls through with result still false.
                    if (IsUpdateSupported(resultShape, attributeName))
                    {
                        if (resultShape.ShapeType == ShapeType.Text)
                        {
                            result = SetTextShapeAttribute(resultShape as IxtadorText, attributeName, value);
                        }
                        else if (resultShape.ShapeType == ShapeType.Image)
                        {
                            result = SetImageShapeAttribute(resultShape as IxtadorImage, attributeName, value);
                        }
                    }

                    // A false result means one of three things: the attribute is not allowed, the
                    // shape is neither text nor image, or the setter declined the value (for
                    // example, a non-Bitmap image value).
                    if (!result)
                    {
                        error = string.Format(CultureInfo.CurrentCulture,
                            StringConstants.ExtensionSetAttributeValidationMessage, attributeName, shapeName);
                    }
                }
                else
                {
                    error = string.Format(CultureInfo.CurrentCulture,
                        StringConstants.ExtensionEnsureShapeNameValidationMessage, shapeName);
                }

                if (!string.IsNullOrEmpty(error))
                {
                    // The error is reported as a plain ArgumentException with no parameter name,
                    // unlike the image and settings methods above.
                    throw new ArgumentException(error);
                }
            }
            catch (Exception exception)
            {
                TraceLogger.LogException(exception, extensionProject, shapeName, attributeName, value, error,
                    resultShape, result);
                throw;
            }
        }

        /// <summary>
        ///     Set Text shapes attribute either Text, font family or text height
        /// </summary>
        /// <param name="textShape"></param>
        /// <param name="attributeName"></param>
        /// <param name="value"></param>
        private static bool SetTextShapeAttribute(IxtadorText textShape, string attributeName, object value)
        {
            // This setter returns true for each of the three text attribute names and false for
            // any other name.
            var result = false;

            string textString = null;
            string fontName = null;
            float fontHeight = 0;

            try
            {
                if (string.Equals(attributeName, StringConstants.ExtensionTextAttributeName,
                    StringComparison.Ordinal))
                {
                    result = true;
                    // A null value throws here from ToString. That exception is logged and
                    // rethrown, so it is never reported as a false result.
                    textString = value.ToString();
                    TextUtil.SetText(textShape, textString);
                }
                else if (string.Equals(attributeName, StringConstants.ExtensionTextFontAttributeName,
                    StringComparison.Ordinal))
                {
                    result = true;
                    fontName = value.ToString();
                    // The font name is passed through as text. Whether an unknown face is accepted
                    // depends on TextUtil.
                    TextUtil.SetFontFaceName(textShape, fontName);
                }
                else if (string.Equals(attributeName, StringConstants.ExtensionTextHeightAttributeName,
                    StringComparison.Ordinal))
                {
                    result = true;
                    // Invariant culture means a string such as "2.5" parses as 2.5 whatever the
                    // machine's locale. A null value converts to 0, and a non-numeric string
                    // throws FormatException.
                    fontHeight = System.Convert.ToSingle(value, CultureInfo.InvariantCulture);
                    TextUtil.SetTextHeight(textShape, fontHeight);
                }

                return result;
            }
            catch (Exception exception)
            {
                TraceLogger.LogException(exception, textShape, attributeName, value, result, textString, fontName,
                    fontHeight);
                throw;
            }
        }

        /// <summary>
        ///     Set image shapes attribute
        /// </summary>
        /// <param name="imageShape"></param>
        /// <param name="attributeName"></param>
        /// <param name="value"></param>
        private static bool SetImageShapeAttribute(IxtadorImage imageShape, string attributeName, object value)
        {
            // The setter handles six image attribute names, and each branch writes one property of
            // the shape. It returns false for any other name, or when the image value is not a
            // Bitmap.
            var result = false;

            Bitmap bitmap = null;
            float imageWidth = 0;
            float imageHeight = 0;
            float imageAngle = 0;
            float modelLocationx = 0;
            float modelLocationy = 0;

            try
            {
                if (string.Equals(attributeName, StringConstants.ExtensionImageAttributeName,
                    StringComparison.Ordinal))
                {
                    // Only an actual Bitmap is accepted. Any other object, including a file path
                    // string, leaves result false, so SetShapeAttributeImpl raises the
                    // set-attribute error.
                    bitmap = value as Bitmap;
                    if (bitmap != null)
                    {
                        result = true;

                        // The Bitmap is converted by ImageUtil into the ImageMagick data stored on
                        // the shape.
                        imageShape.ImageMagickImageData = ImageUtil.GetMagickImage(bitmap);
                    }
                }
                else if (string.Equals(attributeName, StringConstants.ExtensionImageWidthAttributeName,
                    StringComparison.Ordinal))
                {
                    // Numeric attributes go through Convert.ToSingle with invariant culture, so
                    // ints, doubles and strings such as "12.5" are all accepted. result is set
                    // only after the conversion succeeds, so bad input throws instead of returning
                    // false.
                    imageWidth = System.Convert.ToSingle(value, CultureInfo.InvariantCulture);
                    result = true;
                    imageShape.ImageWidth = imageWidth;
                }
                else if (string.Equals(attributeName, StringConstants.ExtensionImageHeightAttributeName,
                    StringComparison.Ordinal))
                {
                    imageHeight = System.Convert.ToSingle(value, CultureInfo.InvariantCulture);
                    result = true;
                    imageShape.ImageHeight = imageHeight;
                }
                else if (string.Equals(attributeName, StringConstants.ExtensionImageAngleAttributeName,
                    StringComparison.Ordinal))
                {
                    imageAngle = System.Convert.ToSingle(value, CultureInfo.InvariantCulture);
                    result = true;
                    imageShape.ImageAngle = imageAngle;
                }
                else if (string.Equals(attributeName, StringConstants.ExtensionImageModelLocationXAttributeName,
                    StringComparison.Ordinal))
                {
                    modelLocationx = System.Convert.ToSingle(value, CultureInfo.InvariantCulture);
                    result = true;
                    // The X and Y attributes change the shape's own Location in place; Z cannot be
                    // set through this method.
                    imageShape.Location.X = modelLocationx;
                }
                else if (string.Equals(attributeName, StringConstants.ExtensionImageModelLocationYAttributeName,
                    StringComparison.Ordinal))
                {
                    modelLocationy = System.Convert.ToSingle(value, CultureInfo.InvariantCulture);
                    result = true;
                    imageShape.Location.Y = modelLocationy;
                }

                // A name outside these six branches returns false. IsUpdateSupported filters names
                // earlier, so its image list and these branches must be kept in step.
                return result;
            }
            catch (Exception exception)
            {
                TraceLogger.LogException(exception, imageShape, attributeName, value, result, bitmap, imageWidth,
                    imageHeight, imageAngle, modelLocationx, modelLocationy);
                throw;
            }
        }

        /// <summary>
        ///     Function to get the shape by the name from all the scan images
        /// </summary>
        /// <param name="extensionProject"></param>
        /// <param name="shapeName"></param>
        /// <returns></returns>
        private static IxtadorShape GetShapeByName(HardwareScanProject extensionProject, string shapeName)
        {
            // Only shapes flagged as dynamic through their extender properties can be found.
            // Static shapes are never matched, whatever their name.
            IxtadorShape resultShape = null;

            try
            {
                // Scan images are searched in list order, and shapes in document order. If two
                // dynamic shapes share a variable name, the first one found wins and the later
                // ones cannot be reached by name.
                foreach (var item in extensionProject.ScanProject.ScanImageList)
                {
                    foreach (var shape in item.ShapeDocument)
                    {
                        // For barcodes, the dynamic flag and variable name come from
                        // BarcodeProperties stored in the shape's extender.
                        if (shape.ShapeType == ScanMaster.Data.Shapes.ShapeType.Barcode)
                        {
                            var barcode = ((IxtadorBarcode) shape).Extender.GetProperty<BarcodeProperties>(BarcodeProperties
                                .PropertyName);
                            if (barcode.IsDynamic && string.Equals(barcode.VariableName, shapeName,
                                StringComparison.Ordinal))
                            {
                                resultShape = shape;
                                break;
                            }
                        }

                        // Text shapes without an extender are skipped. Otherwise the match uses
                        // the IsDynamic flag and VariableName from TextProperties.
                        if (shape.ShapeType == ScanMaster.Data.Shapes.ShapeType.Text)
                        {
                            var text = (IxtadorText) shape;
                            if (text.Extender != null)
                            {
                                var textProperties = text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                                if (textProperties.IsDynamic)
                                {
                                    if (string.Equals(textProperties.VariableName, shapeName, StringComparison.Ordinal))
                                    {
                                        resultShape = shape;
                                        break;
                                    }
                                }
                            }
                        }

                        // Path text shapes are matched the same way as plain text shapes, using
                        // the same TextProperties key.
                        if (shape.ShapeType == ScanMaster.Data.Shapes.ShapeType.PathText)
                        {
                            var text = (IxtadorPathText) shape;
                            if (text.Extender != null)
                            {
                                var textProperties = text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                                if (textProperties.IsDynamic)
                                {
                                    if (string.Equals(textProperties.VariableName, shapeName, StringComparison.Ordinal))
                                    {
                                        resultShape = shape;
                                        break;
                                    }
                                }
                            }
                        }

                        // Image shapes are matched on ImageProperties from the extender, with the
                        // same dynamic flag and ordinal name test.
                        if (shape.ShapeType == ScanMaster.Data.Shapes.ShapeType.Image)
                        {
                            var image = (IxtadorImage) shape;
                            if (image.Extender != null)
                            {
                                var imageProperties = image.Extender.GetProperty<ImageProperties>(ImageProperties.PropertyName);
                                if (imageProperties.IsDynamic)
                                {
                                    if (string.Equals(imageProperties.VariableName, shapeName, StringComparison.Ordinal))
                                    {
                                        resultShape = shape;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Each break above leaves only the inner shape loop. This check stops the
                    // search across the remaining scan images as well.
                    if (resultShape != null)
                    {
                        break;
                    }
                }

                return resultShape;
            }
            catch (Exception exception)
            {
                TraceLogger.LogException(exception, extensionProject, shapeName, resultShape);
                throw;
            }
        }

        /// <summary>
        ///     Function to unlock shape by making 0,0 or centre of shape location
        /// </summary>
        /// <param name="resultShape"></param>
        private static bool IsShapeAttributeValid(IxtadorShape resultShape)
        {
            // The method returns true only when it actually moved the shape. False means the shape
            // was null or its boundary could not be computed.
            var result = false;
            var centerPoint = default(IxtadorPoint);

            IxtadorRectangle boundary = null;
            var center = default(IxtadorPoint);

            try
            {
                if (resultShape != null)
                {
                    // Elliptical arcs with Ellipse or RotatableRectangle manipulators are recentred
                    // on the arc's CenterPoint. Every other shape is recentred on the middle of its bounding
                    // box. Either way the shape moves by the negated centre, so a centre at (12,
                    // 5) moves by (-12, -5) and ends on the origin.
                    if ((resultShape.Manipulator.ManipulatorType == ManipulatorType.Ellipse ||
                        resultShape.Manipulator.ManipulatorType == ManipulatorType.RotatableRectangle) &&
                        resultShape is Ixtador.Framework.Shapes.IxtadorEllipticalArc)
                    {
                        result = true;
                        centerPoint = ((Ixtador.Framework.Shapes.IxtadorEllipticalArc) resultShape).CenterPoint;
                        resultShape.Move(-centerPoint.X, -centerPoint.Y);
                    }
                    else
                    {
                        boundary = new IxtadorRectangle();
                        // Boundary fills the rectangle and reports whether the shape has one. A
                        // false return leaves the shape where it was.
                        if (resultShape.Boundary(boundary))
                        {
                            result = true;
                            center = boundary.Center;
                            resultShape.Move(-center.X, -center.Y);
                        }
                    }
                }

                return result;
            }
            catch (Exception exception)
            {
                TraceLogger.LogException(exception, resultShape, result, centerPoint, boundary, center);
                throw;
            }
        }

        /// <summary>
        /// This method sets the line's modulation frequency and both duty cycles to values
        /// calculated for the line from the project's laser properties. It does nothing when the
        /// project or its resolved laser properties are null.
        /// </summary>
        private static void SetPowerSettingsForDashedLine(IxtadorLine line, HardwareScanProject scanProject)
        {
            LaserProperties curProps = null;
            float frequency = 0;
            float dutyCycle = 0;
            LaserProperties laserPropertyToUpdate = null;

            try
            {
                if (scanProject != null)
                {
                    // The project's laser settings are resolved for the document's current units
                    // before the comparison.
                    curProps = LaserPropertyUtil.GetLaserProperties(scanProject.LaserSettings,
                        scanProject.CurrentDocumentUnits);

                    if (curProps != null)
                    {
                        frequency =
                            LaserPropertiesUtilityFunctions.CalculateLineModulationFrequency(line, curProps);
                        dutyCycle = LaserPropertiesUtilityFunctions.CalculateDutyCycle(line, curProps);

                        // The update runs unless the frequency and both duty cycles already equal
                        // the computed values, using exact float comparison. With
                        // ModulationFrequency 20, DutyCycleOne 50 and DutyCycleTwo 40, and
                        // computed values 20 and 50, DutyCycleTwo differs, so the line gets both
                        // duty cycles set to 50.
                        if ((frequency != curProps.ModulationFrequency)
                            ||
                            (dutyCycle != curProps.DutyCycleOne ||
                             dutyCycle != curProps.DutyCycleTwo))
                        {
                            // Laser properties already on the line are updated and written back.
                            // Otherwise the method starts from curProps.Clone() rather than from
                            // the project-level object itself.
                            laserPropertyToUpdate = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(line);
                            if (laserPropertyToUpdate == null)
                            {
                                laserPropertyToUpdate = curProps.Clone();
                            }

                            laserPropertyToUpdate.ModulationFrequency = frequency;
                            laserPropertyToUpdate.DutyCycleOne = dutyCycle;
                            laserPropertyToUpdate.DutyCycleTwo = dutyCycle;
                            LaserPropertiesUtilityFunctions.SetShapeLaserProperties(line, laserPropertyToUpdate);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                TraceLogger.LogException(exception, line, scanProject, curProps, frequency, dutyCycle,
                    laserPropertyToUpdate);
                throw;
            }
        }

        /// <summary>
        /// This whitelist controls writing. It allows three names for text shapes and six for image
        /// shapes, and every other shape type is refused.
        /// </summary>
        private static bool IsUpdateSupported(IxtadorShape resultShape, string attributeName)
        {
            var result = false;

            try
            {
                if (resultShape.ShapeType == ShapeType.Text)
                {
                    if (string.Equals(attributeName, StringConstants.ExtensionTextAttributeName,
                        StringComparison.Ordinal) ||
                        string.Equals(attributeName, StringConstants.ExtensionTextFontAttributeName,
                            StringComparison.Ordinal) ||
                        string.Equals(attributeName, StringConstants.ExtensionTextHeightAttributeName,
                            StringComparison.Ordinal))
                    {
                        result = true;
                    }
                }
                else if (resultShape.ShapeType == ShapeType.Image)
                {
                    if (string.Equals(attributeName, StringConstants.ExtensionImageAttributeName,
                        StringComparison.Ordinal) ||
                        string.Equals(attributeName, StringConstants.ExtensionImageWidthAttributeName,
                            StringComparison.Ordinal) ||
                        string.Equals(attributeName, StringConstants.ExtensionImageHeightAttributeName,
                            StringComparison.Ordinal) ||
                        string.Equals(attributeName, StringConstants.ExtensionImageModelLocationXAttributeName,
                            StringComparison.Ordinal) ||
                        string.Equals(attributeName, StringConstants.ExtensionImageModelLocationYAttributeName,
                            StringComparison.Ordinal) ||
                        string.Equals(attributeName, StringConstants.ExtensionImageAngleAttributeName,
                            StringComparison.Ordinal))
                    {
                        result = true;
                    }
                }

                return result;
            }
            catch (Exception exception)
            {
                TraceLogger.LogException(exception, resultShape, attributeName, result);
                throw;
            }
        }

        /// <summary>
        /// This whitelist controls reading and applies to image shapes only. It holds the six
        /// writable image names plus the Z location, seven in all, matching the seven read branches
        /// in GetShapeAttribute.
        /// </summary>
        private static bool IsExtensionSetLocationValid(IxtadorShape resultShape, string attributeName)
        {
            var result = false;

            try
            {
                if (resultShape.ShapeType == ShapeType.Image)
                {
                    if (string.Equals(attributeName, StringConstants.ExtensionImageAttributeName,
                        StringComparison.Ordinal) ||
                        string.Equals(attributeName, StringConstants.ExtensionImageWidthAttributeName,
                            StringComparison.Ordinal) ||
                        string.Equals(attributeName, StringConstants.ExtensionImageHeightAttributeName,
                            StringComparison.Ordinal) ||
                        string.Equals(attributeName, StringConstants.ExtensionImageModelLocationXAttributeName,
                            StringComparison.Ordinal) ||
                        string.Equals(attributeName, StringConstants.ExtensionImageModelLocationYAttributeName,
                            StringComparison.Ordinal) ||
                        string.Equals(attributeName, StringConstants.ExtensionImageAngleAttributeName,
                            StringComparison.Ordinal) ||
                        string.Equals(attributeName, StringConstants.ExtensionLocationZAttributeName,
                            StringComparison.Ordinal))
                    {
                        result = true;
                    }
                }

                return result;
            }
            catch (Exception exception)
            {
                TraceLogger.LogException(exception, resultShape, attributeName, result);
                throw;
            }
        }
    }
}
