/*
 * Builds a device TextShape from a framework text object. CreateTextShape first copies the layout
 * properties, then feeds the object's RTF text to an RtfParser. The parser's state-change events
 * update a running CharacterSetting, and its append events add one Character per text char. Each
 * Character is stamped with whatever settings hold at that moment, so formatting applies to the
 * text that follows it. Both handlers work on the fields _shape and _charSetting, which each
 * CreateTextShape call replaces.
 */
using System;
using System.Drawing;

using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;
using Character = WelveVex.ScanDevice.Character;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using TextShape = WelveVex.ScanDevice.TextShape;
using HatchPattern = WelveVex.ScanDevice.Base.HatchPattern;
using HatchPatternLine = WelveVex.ScanDevice.Base.HatchPatternLine;

namespace IxtadorUi.Wpf
{
    class TextRenderExUtil
    {
        /// <summary>
        /// Formatting built up from parser state changes; a new one is created on each
        /// CreateTextShape call, so formatting from an earlier text does not carry over.
        /// </summary>
        private CharacterSetting _charSetting;
        /// <summary>
        /// The shape being filled by the parser handlers and returned by CreateTextShape.
        /// </summary>
        private TextShape _shape;

        public TextRenderExUtil()
        {
            
        }

        public TextShape CreateTextShape(IxtadorText textObject, float matrixZPos)
        {
            _shape = new TextShape();
            _shape.Angle = textObject.TextAngle;
            _shape.ItalicAngle = textObject.ItalicAngle;
            // Any nonzero kerning value turns kerning on, e.g. 0 gives false and 2 gives true.
            _shape.Kerning = textObject.Kerning != 0;
            _shape.ScaleX = textObject.ScaleX;
            _shape.ScaleY = textObject.ScaleY;
            _shape.HorizontalAlign = textObject.HorizontalAlign;
            _shape.LineSpace = textObject.LineSpace;
            _shape.LineSpaceStyle = textObject.LineSpaceStyle;
            _shape.TextBoxHeight = textObject.TextBoxHeight;
            _shape.TextBoxWidth = textObject.TextBoxWidth;
            _shape.VerticalAlign = textObject.VerticalAlign;
            _shape.WordWrap = textObject.WordWrap;
            // The Z coordinate is offset by matrixZPos, e.g. Z 1.5 with matrixZPos 2 gives 3.5; X
            // and Y are taken as they are.
            _shape.Location.Copy(textObject.Location.X, textObject.Location.Y, textObject.Location.Z + matrixZPos);
            _shape.TransformationMatrix = textObject.TransformationMatrix.Clone();
            _shape.DotDurationMicroseconds = textObject.Extender.GetProperty<int>(JobStatisticsConstants.TAG_TOTALDOTTIME);

            _charSetting = new CharacterSetting();
            RtfParser parser = new RtfParser();
            // The handlers must be attached before ParseRtf, otherwise no characters or formatting
            // reach the shape; the shape is returned as it stands once ParseRtf returns.
            parser.TextStateChanged += new EventHandler<TextStateChangeEventArgs>(TextStateChanged);
            parser.TextAppended += new EventHandler<TextAppendEventArgs>(TextAppend);
            string s = textObject.Text;
            parser.ParseRtf(s);

            return _shape;
        }

        /// <summary>
        /// Turns every UTF-16 char of the appended text into its own Character, e.g. "AB" adds two,
        /// each built from the current _charSetting.
        /// </summary>
        void TextAppend(object sender, TextAppendEventArgs e)
        {
            string text = e.Text;
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                Character charObj = CreateCharacter(_charSetting);
                charObj.CharacterUnicode = c;
                _shape.Characters.Add(charObj);
                i += 1;
            }
        }

        /// <summary>
        /// Builds a device Character from the setting by copying its geometry, font, marking order,
        /// script mode, height and orientation, then translating each framework hatch pattern into
        /// the device form.
        /// </summary>
        private static Character CreateCharacter(CharacterSetting characterSetting)
        {
            Character characterUnit = new Character();

            characterUnit.Backward = characterSetting.BackwardCharacter;
            characterUnit.ItalicAngle = characterSetting.CharacterObliqueAngle;
            characterUnit.Angle = characterSetting.CharacterRotation;
            characterUnit.ScaleX = characterSetting.CharacterScaleX;
            characterUnit.ScaleY = characterSetting.CharacterScaleY;

            characterUnit.FontName = characterSetting.FontFaceName;
            characterUnit.FontStyle = characterSetting.FontStyle;
            characterUnit.CharacterGap = characterSetting.HorizontalCharGap;
            characterUnit.MarkingOrder = characterSetting.MarkingOrder;

            switch (characterSetting.ScriptMode)
            {
                // Any script mode other than subscript or superscript gives a character with no
                // script.
                default:
                    characterUnit.NoScript(); break;
                case TextScript.SUBSCRIPT:
                    characterUnit.Subscript(characterSetting.SubscriptScale, characterSetting.SubscriptOffsetScale); break;
                case TextScript.SUPERSCRIPT:
                    characterUnit.Superscript(characterSetting.SuperscriptScale, characterSetting.SuperscriptOffsetScale); break;
            }

            characterUnit.Height = characterSetting.TextHeight;
            characterUnit.UpsideDown = characterSetting.UpsideDownCharacter;

            // Patterns are added in list order. Each cast relies on Style matching the pattern's
            // concrete type.
            foreach (Ixtador.Framework.Hatch.HatchPattern pattern in characterSetting.HatchPatternList)
            {
                switch (pattern.Style)
                {
                    case HatchingStyle.Line:
                        Ixtador.Framework.Hatch.HatchPatternLine line = pattern as Ixtador.Framework.Hatch.HatchPatternLine;
                        HatchPatternLine lineUnit = new HatchPatternLine();

                        lineUnit.Angle = line.Angle;
                        lineUnit.BaseX = line.BaseX;
                        lineUnit.BaseY = line.BaseY;
                        lineUnit.BorderGap = line.BorderGap;
                        lineUnit.BorderGapDirection = line.BorderGapDirection;
                        lineUnit.CornerStyle = line.CornerStyle;
                        lineUnit.LineStyle = line.LineStyle;
                        lineUnit.Spacing = line.Spacing;
                        lineUnit.WithOffset = line.WithOffset;
                        lineUnit.OffsetAlgorithm = line.OffsetAlgorithm;
                        // Smoothing and the repeat count come from the base pattern; the rest from
                        // the line-specific type.
                        lineUnit.ApplySmoothing = pattern.ApplySmoothing;
                        lineUnit.IndividualHatchLineRepeatCount = pattern.IndividualHatchLineRepeatCount;
                        lineUnit.IsIncrementalRotationEnabled = line.IsIncrementalRotationEnabled;
                        lineUnit.IncrementalStepAngle = line.IncrementalStepAngle;
                        lineUnit.IncrementalStartAngle = line.IncrementalStartAngle;
                        lineUnit.IncrementalStepCount = line.IncrementalStepCount;

                        characterUnit.AddHatchPattern(lineUnit);
                        break;

                    case HatchingStyle.Offset:
                        HatchPatternOffset offset = pattern as HatchPatternOffset;

                        // Offset and helix fills pass only gap, style, algorithm, corner style and
                        // repeat count to the character.
                        characterUnit.AddHatchPatternOffsetFilling(offset.OffsetGap, offset.OffsetStyle, offset.OffsetAlgorithm, 
                            offset.CornerStyle, pattern.IndividualHatchLineRepeatCount);
                        break;

                    case HatchingStyle.OffsetInOut:
                        HatchPatternOffsetInOut offsetInOut = pattern as HatchPatternOffsetInOut;

                        characterUnit.AddHatchPatternOffsetInOut(offsetInOut.InsideOffsetGap, offsetInOut.InsideOffsetCount,
                            offsetInOut.OutsideOffsetGap, offsetInOut.OutsideOffsetCount, offsetInOut.OffsetAlgorithm, offsetInOut.CornerStyle,
                            pattern.IndividualHatchLineRepeatCount);
                        break;

                    case HatchingStyle.Helix:
                        HatchPatternHelix helix = pattern as HatchPatternHelix;

                        characterUnit.AddHatchPatternHelixFilling(helix.HelixGap, helix.HelixStyle, helix.OffsetAlgorithm, 
                            helix.CornerStyle, pattern.IndividualHatchLineRepeatCount);
                        break;
                    // Any other style adds no pattern.
                    default:
                        break;
                }
            }

            return characterUnit;
        }

        /// <summary>
        /// Forwards each property change into the running setting, so only characters appended
        /// after it pick up the new value.
        /// </summary>
        void TextStateChanged(object sender, TextStateChangeEventArgs e)
        {
            _charSetting.UpdateCharacterProperty(e.TextProperty, e.PropertyValueObject);
        }
    }
}
