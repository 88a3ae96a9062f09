using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;
using ScanMaster.Data.Laser;
using System;
using System.Collections.Generic;
using System.Drawing;
using HatchPattern = Ixtador.Framework.Hatch.HatchPattern;
using HatchPatternLine = Ixtador.Framework.Hatch.HatchPatternLine;
using HatchPatternOffset = Ixtador.Framework.Hatch.HatchPatternOffset;
using HatchPatternHelix = Ixtador.Framework.Hatch.HatchPatternHelix;
using HatchCornerStyle = Ixtador.Framework.Hatch.HatchCornerStyle;
using HatchLineStyle = Ixtador.Framework.Hatch.HatchLineStyle;
using HatchLineBorderGapDirection = Ixtador.Framework.Hatch.HatchLineBorderGapDirection;
using HatchOffsetStyle = Ixtador.Framework.Hatch.HatchOffsetStyle;
using HatchOffsetAlgorithm = Ixtador.Framework.Hatch.HatchOffsetAlgorithm;
using HelixStyle = Ixtador.Framework.Hatch.HelixStyle;
using MarkingOrder = WelveVex.ScanDevice.Base.MarkingOrder;
using BarcodeHumanReadableHatchType = WelveVex.ScanDevice.Base.BarcodeHumanReadableHatchType;

namespace ScanMaster
{
    /// <summary>
    /// The readers of texts, texts along a path, images, barcode settings, hatch patterns and the
    /// human readable font of a linear barcode. A value's key is the name of the property it
    /// sets, in lower case; lengths are in the drawing's unit and
    /// angles in degrees. A text's characters share the font keys ("fontname", "height",
    /// "fontstyle", "kerning", "rotation", "obliqueangle", "horizontalgap", "invert", "upsidedown",
    /// "backward", "scalex", "scaley", "hatchpatternlist"), which an entry of its "characters"
    /// list may set again for its own "character".
    /// </summary>
    public partial class JsonReader
    {
        /// <summary>
        /// Values the reader starts with.
        /// </summary>
        private static class Constants
        {
            /// <summary>
            /// The maximum segmentation error a read shape gets unless its file names one: the
            /// value a new project's settings start with.
            /// </summary>
            public const float MaximumSegmentationError = 0.02f;
        }

        private IxtadorText IxtadorText(Null.ShapeObject jsObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorText text = null;
            if (jsObject.ShapeType.StartsWith("IxtadorText", StringComparison.OrdinalIgnoreCase))
            {
                text = (IxtadorText)this.AddIxtadorShape(IxtadorShapeType.Text);
                IxtadorPoint location = new IxtadorPoint();
                foreach (KeyValuePair<string, Null.InfoObject> pair in jsObject.PropertyList)
                {
                    switch (pair.Key)
                    {
                        case "location": this.ResetGroupShape(pair.Value, location); break;
                        case "angle": text.TextAngle = this.ConvertAngle(pair.Value); break;
                        case "italicangle": text.ItalicAngle = this.ConvertAngle(pair.Value); break;
                        case "textboxwidth": text.TextBoxWidth = this.ConvertFloatValue(pair.Value); break;
                        case "textboxheight": text.TextBoxHeight = this.ConvertFloatValue(pair.Value); break;
                        case "horizontalalign": text.HorizontalAlign = this.ConvertNonJsonValue<TextHorizontalAlign>(pair.Value); break;
                        case "verticalalign": text.VerticalAlign = this.ConvertNonJsonValue<TextVerticalAlign>(pair.Value); break;
                        case "wordwrap": text.WordWrap = this.ConvertBooleanValue(pair.Value); break;
                        case "linespace": text.LineSpace = this.ConvertFloatValue(pair.Value); break;
                        case "linespacestyle": text.LineSpaceStyle = this.ConvertNonJsonValue<TextLineSpaceStyle>(pair.Value); break;
                        default: break;
                    }
                }
                string rtfText = this.GetRtfText(jsObject.PropertyList);
                // A text without characters or height draws nothing, so no shape is returned.
                if (rtfText != null)
                {
                    text.Text = rtfText;
                    text.SetLocation(location);
                }
                else
                {
                    text = null;
                }
            }
            return text;
        }

        private IxtadorPathText IxtadorPathText(Null.ShapeObject jsObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorPathText pathText = null;
            if (jsObject.ShapeType.Equals("IxtadorPathText", StringComparison.OrdinalIgnoreCase)
                || jsObject.ShapeType.Equals("IxtadorTextAlongPath", StringComparison.OrdinalIgnoreCase))
            {
                pathText = (IxtadorPathText)this.AddIxtadorShape(IxtadorShapeType.PathText);
                foreach (KeyValuePair<string, Null.InfoObject> pair in jsObject.PropertyList)
                {
                    switch (pair.Key)
                    {
                        case "angle": pathText.TextAngle = this.ConvertAngle(pair.Value); break;
                        case "italicangle": pathText.ItalicAngle = this.ConvertAngle(pair.Value); break;
                        case "textalign": pathText.TextAlign = this.ConvertNonJsonValue<PathTextAlign>(pair.Value); break;
                        case "textdirection": pathText.TextDirection = this.ConvertNonJsonValue<PathTextDirection>(pair.Value); break;
                        case "horizontalalign": pathText.HorizontalAlign = this.ConvertNonJsonValue<TextHorizontalAlign>(pair.Value); break;
                        case "deform": pathText.PathTextDeform = this.ConvertBooleanValue(pair.Value); break;
                        case "reverse": pathText.PathTextReverse = this.ConvertBooleanValue(pair.Value); break;
                        case "startoffset": pathText.StartOffset = this.ConvertFloatValue(pair.Value); break;
                        case "space": pathText.PathTextSpace = this.ConvertFloatValue(pair.Value); break;
                        case "associatedshape":
                            // As for a hatch: the path is linked by its id once all shapes are read.
                            IList<int> associatedShape = this.ConvertIntegerListValue(pair.Value);
                            if (associatedShape.Count > 0)
                            {
                                this._shapeInfoList.Add(new Null.ShapeInfo { AssociatedShape = pathText, DependentShapeList = associatedShape });
                            }
                            break;
                        default: break;
                    }
                }
                string rtfText = this.GetRtfText(jsObject.PropertyList);
                if (rtfText != null)
                {
                    pathText.Text = rtfText;
                }
                else
                {
                    pathText = null;
                }
            }
            return pathText;
        }

        /// <summary>
        /// The text's characters in rich text: "text" with the font keys, or the entries of
        /// "characters", each the font keys' setting with its own; null when there is no character
        /// or no height.
        /// </summary>
        private string GetRtfText(IReadOnlyDictionary<string, Null.InfoObject> propertyList)
        {
            string textString = string.Empty;
            float height = 0.0f;
            string name = TtfFace.DEFAULT_FONT_NAME;
            FontStyle style = FontStyle.Regular;
            bool kerning = true;
            float rotation = 0.0f;
            float obliqueAngle = 0.0f;
            float horizontalGap = 0.0f;
            bool invert = false;
            bool upSideDownCharacter = false;
            bool backwardCharacter = false;
            float scaleX = 1.0f;
            float scaleY = 1.0f;
            List<HatchPattern> patternList = new List<HatchPattern>();
            foreach (KeyValuePair<string, Null.InfoObject> pair in propertyList)
            {
                switch (pair.Key)
                {
                    case "text": textString = this.ConvertStringValue(pair.Value); break;
                    case "height": height = this.ConvertFloatValue(pair.Value); break;
                    case "fontname": name = this.ConvertStringValue(pair.Value); break;
                    case "fontstyle": style = this.ConvertNonJsonValue<FontStyle>(pair.Value); break;
                    case "kerning": kerning = this.ConvertBooleanValue(pair.Value); break;
                    case "rotation": rotation = this.ConvertAngle(pair.Value); break;
                    case "obliqueangle": obliqueAngle = this.ConvertAngle(pair.Value); break;
                    case "horizontalgap": horizontalGap = this.ConvertFloatValue(pair.Value); break;
                    case "invert": invert = this.ConvertBooleanValue(pair.Value); break;
                    case "upsidedown": upSideDownCharacter = this.ConvertBooleanValue(pair.Value); break;
                    case "backward": backwardCharacter = this.ConvertBooleanValue(pair.Value); break;
                    case "scalex": scaleX = this.ConvertFloatValue(pair.Value); break;
                    case "scaley": scaleY = this.ConvertFloatValue(pair.Value); break;
                    case "hatchpatternlist": patternList.AddRange(this.ConvertHatchPatternList(pair.Value)); break;
                    default: break;
                }
            }
            CharacterSetting setting = new CharacterSetting();
            this.ResetCharacterSetting(setting, height, name, style, kerning, rotation, obliqueAngle, horizontalGap, invert,
                upSideDownCharacter, backwardCharacter, scaleX, scaleY, patternList);
            List<CharacterSetting> settingList = new List<CharacterSetting>();
            if (propertyList.ContainsKey("characters"))
            {
                this.ResetCharacterSetting(propertyList["characters"], setting, settingList);
            }
            else
            {
                foreach (char character in textString)
                {
                    CharacterSetting characterSetting = setting.Clone();
                    characterSetting.Character = character;
                    settingList.Add(characterSetting);
                }
            }
            settingList.RemoveAll(item => item.TextHeight <= 0.0f);
            return settingList.Count > 0 ? new RtfGenerator().Generate(settingList) : null;
        }

        /// <summary>
        /// Sets one value of a character of a text.
        /// </summary>
        private void ResetCharacterSetting(CharacterSetting setting, string strKey, Null.InfoObject property)
        {
            switch (strKey)
            {
                case "character":
                    string character = this.ConvertStringValue(property);
                    if (character.Length > 0)
                    {
                        setting.Character = character[0];
                    }
                    break;
                case "height": setting.TextHeight = this.ConvertFloatValue(property); break;
                case "fontname": setting.FontFaceName = this.ConvertStringValue(property); break;
                case "fontstyle": setting.FontStyle = this.ConvertNonJsonValue<FontStyle>(property); break;
                case "kerning": setting.AutoKerning = this.ConvertBooleanValue(property); break;
                case "rotation": setting.CharacterRotation = this.ConvertAngle(property); break;
                case "obliqueangle": setting.CharacterObliqueAngle = this.ConvertAngle(property); break;
                case "horizontalgap": setting.HorizontalCharGap = this.ConvertFloatValue(property); break;
                case "upsidedown": setting.UpsideDownCharacter = this.ConvertBooleanValue(property); break;
                case "backward": setting.BackwardCharacter = this.ConvertBooleanValue(property); break;
                case "scalex": setting.CharacterScaleX = this.ConvertFloatValue(property); break;
                case "scaley": setting.CharacterScaleY = this.ConvertFloatValue(property); break;
                case "hatchpatternlist":
                    setting.HatchPatternList = new List<HatchPattern>(this.ConvertHatchPatternList(property));
                    break;
                default: break;
            }
        }

        /// <summary>
        /// An image read from its "filename": placed at "location", "width" by "height" (its pixels
        /// at 96 dots per inch when not given), turned by "angle" and mirrored by "fliphoric" and
        /// "flipvert"; a file that holds no image gives no shape.
        /// </summary>
        private IxtadorImage IxtadorImage(Null.ShapeObject jsObject, IxtadorLayer ixtadorLayer)
        {
            IxtadorImage image = null;
            if (jsObject.ShapeType.Equals("IxtadorImage", StringComparison.OrdinalIgnoreCase))
            {
                image = (IxtadorImage)this.AddIxtadorShape(IxtadorShapeType.Image);
                bool mirrorWidth = false;
                bool mirrorHeight = false;
                foreach (KeyValuePair<string, Null.InfoObject> pair in jsObject.PropertyList)
                {
                    switch (pair.Key)
                    {
                        case "filename": image.ImageMagickImageData = this.GetMagickImage(this.ConvertStringValue(pair.Value)); break;
                        case "location": this.ResetGroupShape(pair.Value, image.Location); break;
                        case "width": image.ImageWidth = this.ConvertFloatValue(pair.Value); break;
                        case "height": image.ImageHeight = this.ConvertFloatValue(pair.Value); break;
                        case "angle": image.ImageAngle = this.ConvertAngle(pair.Value); break;
                        case "fliphoric": mirrorWidth = this.ConvertBooleanValue(pair.Value); break;
                        case "flipvert": mirrorHeight = this.ConvertBooleanValue(pair.Value); break;
                        default: break;
                    }
                }
                if (image.ImageMagickImageData != null)
                {
                    Unit inches = new Unit(UnitType.Inch);
                    if (image.ImageWidth == 0.0f)
                    {
                        image.ImageWidth = Unit.ConvertToUnits(inches, this._document.Units, image.ImageMagickImageData.Width / 96.0f);
                    }
                    if (image.ImageHeight == 0.0f)
                    {
                        image.ImageHeight = Unit.ConvertToUnits(inches, this._document.Units, image.ImageMagickImageData.Height / 96.0f);
                    }
                    // Mirroring runs once the size and angle are known, as it moves the image by them.
                    this.MirrorImageWidth(image, mirrorWidth);
                    this.MirrorImageHeight(image, mirrorHeight);
                }
                else
                {
                    image = null;
                }
            }
            return image;
        }

        private void ResetCommonBarcodeSettings(BarcodeSettings settings, string strKey, Null.InfoObject property)
        {
            switch (strKey)
            {
                case "text": settings.Text = this.ConvertStringValue(property); break;
                case "height": settings.Height = this.ConvertFloatValue(property); break;
                case "invertimage": settings.InvertImage = this.ConvertBooleanValue(property); break;
                case "quietzone": settings.QuietZone = this.ConvertBooleanValue(property); break;
                case "quietzonewidth": settings.QuietZoneWidth = this.ConvertFloatValue(property); break;
                case "borderwidth": settings.BorderWidth = this.ConvertFloatValue(property); break;
                case "markingorder": settings.MarkingOrder = this.ConvertNonJsonValue<Ixtador.Framework.MarkingOrder>(property); break;
                case "hatchpattern":
                    Null.ShapeObject patternObject = property as Null.ShapeObject;
                    if (patternObject != null)
                    {
                        settings.HatchPattern = this.GetBarcodeHatchPattern(patternObject);
                    }
                    break;
                default: break;
            }
        }

        private void ResetDataMatrixSettings(DataMatrixSettings settings, string strKey, Null.InfoObject property)
        {
            switch (strKey)
            {
                case "width": settings.Width = this.ConvertFloatValue(property); break;
                case "size": settings.Size = this.ConvertIntegerValue(property); break;
                case "enableangles": settings.EnableAngles = this.ConvertBooleanValue(property); break;
                case "dataformat": settings.DataFormat = this.ConvertIntegerValue(property); break;
                case "autoexpand": settings.AutoExpand = this.ConvertBooleanValue(property); break;
                default: this.ResetCommonBarcodeSettings(settings, strKey, property); break;
            }
        }

        private void ResetQrcodeSettings(QRCodeSettings settings, string strKey, Null.InfoObject property)
        {
            switch (strKey)
            {
                case "autoexpand": settings.AutoExpand = this.ConvertBooleanValue(property); break;
                case "size": settings.QRCodeSize = this.ConvertNonJsonValue<QRCodeSize>(property); break;
                case "errorcorrectionlevel": settings.ErrorCorrectionLevel = this.ConvertNonJsonValue<QRCodeErrorCorrectionLevel>(property); break;
                case "encodingmode": settings.EncodingMode = this.ConvertNonJsonValue<QRCodeEncodingMode>(property); break;
                case "maskpattern": settings.MaskPattern = this.ConvertNonJsonValue<QRCodeMaskPattern>(property); break;
                default: this.ResetCommonBarcodeSettings(settings, strKey, property); break;
            }
        }

        private void ResetMicroQrcodeSettings(MicroQRCodeSettings settings, string strKey, Null.InfoObject property)
        {
            switch (strKey)
            {
                case "width": settings.Width = this.ConvertFloatValue(property); break;
                case "autoexpand": settings.AutoExpand = this.ConvertBooleanValue(property); break;
                case "version": settings.Version = this.ConvertIntegerValue(property); break;
                case "encodemode": settings.EncodeMode = this.ConvertIntegerValue(property); break;
                case "mask": settings.Mask = this.ConvertIntegerValue(property); break;
                case "errorcorrectionlevel": settings.ErrorCorrectionLevel = this.ConvertNonJsonValue<QRCodeErrorCorrectionLevel>(property); break;
                default: this.ResetCommonBarcodeSettings(settings, strKey, property); break;
            }
        }

        private void ResetPdf417Settings(PDF417BarcodeSetting settings, string strKey, Null.InfoObject property)
        {
            switch (strKey)
            {
                case "width": settings.Width = this.ConvertFloatValue(property); break;
                case "autoexpand": settings.AutoExpand = this.ConvertBooleanValue(property); break;
                case "columns": settings.Columns = this.ConvertIntegerValue(property); break;
                case "rows": settings.Rows = this.ConvertIntegerValue(property); break;
                case "errorcorrectionlevel": settings.ErrorCorrectionLevel = this.ConvertIntegerValue(property); break;
                case "lineheight": settings.LineHeight = this.ConvertFloatValue(property); break;
                case "horizontalmodulesize": settings.HorizontalModuleSize = this.ConvertFloatValue(property); break;
                case "verticalmodulesize": settings.VerticalModuleSize = this.ConvertFloatValue(property); break;
                case "compactmode": settings.CompactMode = this.ConvertIntegerValue(property); break;
                default: this.ResetCommonBarcodeSettings(settings, strKey, property); break;
            }
        }

        private void ResetMacroPdf417Settings(MacroPDF417BarcodeSetting settings, string strKey, Null.InfoObject property)
        {
            switch (strKey)
            {
                case "segmentindex": settings.SegmentIndex = this.ConvertIntegerValue(property); break;
                case "fileid": settings.FileId = this.ConvertIntegerValue(property); break;
                case "filename": settings.FileName = this.ConvertStringValue(property); break;
                case "segmented": settings.Segmented = this.ConvertBooleanValue(property); break;
                default: this.ResetPdf417Settings(settings, strKey, property); break;
            }
        }

        /// <summary>
        /// The human readable text of a linear barcode: given, it shows.
        /// </summary>
        private HumanReadableTextInfo GetHumanReadableFont(Null.JsonObject jsObject)
        {
            HumanReadableTextInfo info = null;
            if (jsObject != null)
            {
                info = new HumanReadableTextInfo { ShowHumanReadableText = true };
                foreach (KeyValuePair<string, Null.InfoObject> pair in jsObject.PropertyList)
                {
                    switch (pair.Key)
                    {
                        case "fontname": info.HumanReadableFontName = this.ConvertStringValue(pair.Value); break;
                        case "height": info.HumanReadableTextHeight = this.ConvertFloatValue(pair.Value); break;
                        case "usedefaulttextheight": info.UseDefaultTextHeight = this.ConvertBooleanValue(pair.Value); break;
                        case "hatchtype": info.HumanReadableHatchType = this.ConvertNonJsonValue<BarcodeHumanReadableHatchType>(pair.Value); break;
                        case "hatchlineangle": info.HumanReadableHatchLineAngle = this.ConvertAngle(pair.Value); break;
                        case "hatchlinegap": info.HumanReadableHatchLineGap = this.ConvertFloatValue(pair.Value); break;
                        case "markingorder": info.HumanReadableTextMarkingOrder = this.ConvertNonJsonValue<MarkingOrder>(pair.Value); break;
                        case "justifytext": info.JustifyText = this.ConvertBooleanValue(pair.Value); break;
                        case "autocalculatetextmargin": info.AutoCalculateTextMargin = this.ConvertBooleanValue(pair.Value); break;
                        default: break;
                    }
                }
            }
            return info;
        }

        private HatchPattern GetLineHatchPattern(Null.ShapeObject jsObject)
        {
            return this.ResetLineHatchPattern(new HatchPatternLine(), jsObject);
        }

        /// <summary>
        /// Lines at the pattern's angle and at a right angle to it.
        /// </summary>
        private HatchPattern GetCrossLineHatchPattern(Null.ShapeObject jsObject)
        {
            return this.ResetLineHatchPattern((HatchPatternLine)CrossLinePattern.Instance.Clone(), jsObject);
        }

        private HatchPatternLine ResetLineHatchPattern(HatchPatternLine pattern, Null.ShapeObject jsObject)
        {
            foreach (KeyValuePair<string, Null.InfoObject> pair in jsObject.PropertyList)
            {
                switch (pair.Key)
                {
                    case "spacing": pattern.Spacing = this.ConvertFloatValue(pair.Value); break;
                    case "angle": pattern.Angle = this.ConvertAngle(pair.Value); break;
                    case "basex": pattern.BaseX = this.ConvertFloatValue(pair.Value); break;
                    case "basey": pattern.BaseY = this.ConvertFloatValue(pair.Value); break;
                    case "bordergap": pattern.BorderGap = this.ConvertFloatValue(pair.Value); break;
                    case "bordergapdirection": pattern.BorderGapDirection = this.ConvertNonJsonValue<HatchLineBorderGapDirection>(pair.Value); break;
                    case "linestyle": pattern.LineStyle = this.ConvertNonJsonValue<HatchLineStyle>(pair.Value); break;
                    case "cornerstyle": pattern.CornerStyle = this.ConvertNonJsonValue<HatchCornerStyle>(pair.Value); break;
                    case "withoffset": pattern.WithOffset = this.ConvertBooleanValue(pair.Value); break;
                    case "repeatcount": pattern.IndividualHatchLineRepeatCount = this.ConvertIntegerValue(pair.Value); break;
                    default: break;
                }
            }
            return pattern;
        }

        /// <summary>
        /// Offsets of the boundary, one within another.
        /// </summary>
        private HatchPattern GetContourHatchPattern(Null.ShapeObject jsObject)
        {
            HatchPatternOffset pattern = new HatchPatternOffset();
            foreach (KeyValuePair<string, Null.InfoObject> pair in jsObject.PropertyList)
            {
                switch (pair.Key)
                {
                    case "offsetgap": pattern.OffsetGap = this.ConvertFloatValue(pair.Value); break;
                    case "offsetstyle": pattern.OffsetStyle = this.ConvertNonJsonValue<HatchOffsetStyle>(pair.Value); break;
                    case "cornerstyle": pattern.CornerStyle = this.ConvertNonJsonValue<HatchCornerStyle>(pair.Value); break;
                    case "offsetalgorithm": pattern.OffsetAlgorithm = this.ConvertNonJsonValue<HatchOffsetAlgorithm>(pair.Value); break;
                    case "repeatcount": pattern.IndividualHatchLineRepeatCount = this.ConvertIntegerValue(pair.Value); break;
                    default: break;
                }
            }
            return pattern;
        }

        private HatchPattern GetHelixHatchPattern(Null.ShapeObject jsObject)
        {
            HatchPatternHelix pattern = new HatchPatternHelix();
            foreach (KeyValuePair<string, Null.InfoObject> pair in jsObject.PropertyList)
            {
                switch (pair.Key)
                {
                    case "helixgap": pattern.HelixGap = this.ConvertFloatValue(pair.Value); break;
                    case "helixstyle": pattern.HelixStyle = this.ConvertNonJsonValue<HelixStyle>(pair.Value); break;
                    case "cornerstyle": pattern.CornerStyle = this.ConvertNonJsonValue<HatchCornerStyle>(pair.Value); break;
                    case "offsetalgorithm": pattern.OffsetAlgorithm = this.ConvertNonJsonValue<HatchOffsetAlgorithm>(pair.Value); break;
                    case "repeatcount": pattern.IndividualHatchLineRepeatCount = this.ConvertIntegerValue(pair.Value); break;
                    default: break;
                }
            }
            return pattern;
        }
    }
}
