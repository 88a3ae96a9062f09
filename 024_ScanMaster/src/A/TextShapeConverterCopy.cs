/*
 * Turns an IxtadorText, whose Text holds RTF, into a scan-device TextShape. Convert copies the
 * text-level layout and placement onto a new shape, then runs an RtfParser whose two events do the
 * rest: each state change updates one running CharacterSetting, and each appended run adds one
 * device Character per char, built from that setting at that moment. GetCharacter maps a setting's
 * fields, script mode and hatch patterns onto the device character. Convert resets the shape and
 * running setting fields, so one Convert call must finish before the next starts on the same
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;

namespace A
{
    /// <summary>
    /// rtf text 데이터를 scan device의 TextShape로 변환하는 temporal converting library
    /// </summary>
    class TextShapeConverterCopy
    {
        /// <summary>
        /// Running character format: every parser state change mutates it and every appended char
        /// is built from it, so a change applies to all text after it until the next change.
        /// </summary>
        CharacterSetting _currentCharSetting;
        /// <summary>
        /// Shape being built by the current Convert call; the append handler adds characters to it.
        /// </summary>
        WelveVex.ScanDevice.TextShape _textShape;

        public TextShapeConverterCopy()
        {
            
        }

        /// <summary>
        /// Returns a new shape on each call; zdepth is added to the source Z, so the same text can
        /// be placed at another depth without changing the source.
        /// </summary>
        public WelveVex.ScanDevice.TextShape Convert(Ixtador.Framework.Shapes.IxtadorText text, float zdepth)
        {
            _textShape = new WelveVex.ScanDevice.TextShape();

            _textShape.Angle = text.TextAngle;
            _textShape.ItalicAngle = text.ItalicAngle;
            _textShape.Kerning = true;
            _textShape.ScaleX = text.ScaleX;
            _textShape.ScaleY = text.ScaleY;
            _textShape.HorizontalAlign = text.HorizontalAlign;
            _textShape.LineSpace = text.LineSpace;
            _textShape.LineSpaceStyle = text.LineSpaceStyle;
            _textShape.TextBoxHeight = text.TextBoxHeight;
            _textShape.TextBoxWidth = text.TextBoxWidth;
            _textShape.VerticalAlign = text.VerticalAlign;
            _textShape.WordWrap = text.WordWrap;

            // Only Z is shifted: a source location of (10, 5, 1.5) with zdepth 0.2 gives (10, 5,
            // 1.7).
            _textShape.Location.Copy(text.Location.X, text.Location.Y, text.Location.Z + zdepth);
            // Cloned so later changes to the source matrix do not reach the device shape.
            _textShape.TransformationMatrix = text.TransformationMatrix.Clone();

            // Dot duration is not a text property; it is read from the extender as an Int32 under
            // the laser dot duration key.
            _textShape.DotDurationMicroseconds = text.Extender.GetProperty<Int32>(YLI.LASER_DOT_DURATION);

            // Reset before parsing so formatting from an earlier call does not carry into this
            // text.
            _currentCharSetting = new CharacterSetting();

            RtfParser parser = new RtfParser();

            // Handlers must be attached before ParseRtf, which raises these events while parsing.
            parser.TextStateChanged += parser_TextStateChanged;
            parser.TextAppended += parser_TextAppend;

            parser.ParseRtf(text.Text);

            return _textShape;
        }

        /// <summary>
        /// Each char of the appended run becomes its own device character carrying the format
        /// current at this point.
        /// </summary>
        private void parser_TextAppend(object sender, TextAppendEventArgs e)
        {
            string sampleString = e.Text;

            // Characterset
            for (int i = 0; i < sampleString.Length; i++)
            {
                Char c = sampleString[i];

                // A new device character per char, so later format changes leave characters
                // already added unchanged.
                WelveVex.ScanDevice.Character character = GetCharacter(_currentCharSetting);
                character.CharacterUnicode = c;
                _textShape.Characters.Add(character);
            }
        }

        /// <summary>
        /// Copies one setting into a new device character; script mode picks the scaling call, and
        /// each hatch pattern is translated by its style into the device's own hatch form.
        /// </summary>
        private static WelveVex.ScanDevice.Character GetCharacter(CharacterSetting charSetting)
        {
            WelveVex.ScanDevice.Character character = new WelveVex.ScanDevice.Character();

            character.Backward = charSetting.BackwardCharacter;
            character.ItalicAngle = charSetting.CharacterObliqueAngle;
            character.Angle = charSetting.CharacterRotation;
            character.ScaleX = charSetting.CharacterScaleX;
            character.ScaleY = charSetting.CharacterScaleY;
            character.FontName = charSetting.FontFaceName;
            character.FontStyle = charSetting.FontStyle;
            character.CharacterGap = charSetting.HorizontalCharGap;
            character.MarkingOrder = charSetting.MarkingOrder;

            // A script mode other than these three leaves the character's script state as the
            // constructor set it.
            if (charSetting.ScriptMode == TextScript.None)
            {
                character.NoScript();
            }
            else if (charSetting.ScriptMode == TextScript.Subscript)
            {
                character.Subscript(charSetting.SubscriptScale, charSetting.SubscriptOffsetScale);
            }
            else if (charSetting.ScriptMode == TextScript.Superscript)
            {
                character.Superscript(charSetting.SuperscriptScale, charSetting.SuperscriptOffsetScale);
            }

            character.Height = charSetting.TextHeight;
            character.UpsideDown = charSetting.UpsideDownCharacter;

            // Patterns are added in list order; an empty list gives a character with no hatching.
            List<Ixtador.Framework.Hatch.HatchPattern> hatchList = charSetting.HatchPatternList;

            foreach (var hatch in hatchList)
            {
                Ixtador.Framework.Hatch.HatchingStyle style = hatch.Style;

                switch (style)
                {
                    // Line hatching has its own device-side class, so each line setting,
                    // incremental rotation included, is copied field by field.
                    case Ixtador.Framework.Hatch.HatchingStyle.Line:
                        {
                            var line = hatch as Ixtador.Framework.Hatch.HatchPatternLine;

                            WelveVex.ScanDevice.Base.HatchPatternLine convertLine = new WelveVex.ScanDevice.Base.HatchPatternLine();

                            convertLine.Angle = line.Angle;
                            convertLine.BaseX = line.BaseX;
                            convertLine.BaseY = line.BaseY;
                            convertLine.BorderGap = line.BorderGap;
                            convertLine.BorderGapDirection = line.BorderGapDirection;
                            convertLine.CornerStyle = line.CornerStyle;
                            convertLine.LineStyle = line.LineStyle;
                            convertLine.Spacing = line.Spacing;
                            convertLine.WithOffset = line.WithOffset;
                            convertLine.OffsetAlgorithm = line.OffsetAlgorithm;
                            convertLine.ApplySmoothing = line.ApplySmoothing;
                            convertLine.IndividualHatchLineRepeatCount = line.IndividualHatchLineRepeatCount;
                            convertLine.IsIncrementalRotationEnabled = line.IsIncrementalRotationEnabled;
                            convertLine.IncrementalStepAngle = line.IncrementalStepAngle;
                            convertLine.IncrementalStartAngle = line.IncrementalStartAngle;
                            convertLine.IncrementalStepCount = line.IncrementalStepCount;

                            character.AddHatchPattern(convertLine);
                        }
                        break;
                    // Offset, in-out offset and helix fills are passed as arguments to the
                    // character's add methods rather than as pattern objects.
                    case Ixtador.Framework.Hatch.HatchingStyle.Offset:
                        {
                            var offset = hatch as Ixtador.Framework.Hatch.HatchPatternOffset;

                            character.AddHatchPatternOffsetFilling(offset.OffsetGap, offset.OffsetStyle, offset.OffsetAlgorithm, offset.CornerStyle, offset.IndividualHatchLineRepeatCount);
                        }
                        break;
                    case Ixtador.Framework.Hatch.HatchingStyle.OffsetInOut:
                        {
                            var offsetInOut = hatch as Ixtador.Framework.Hatch.HatchPatternOffsetInOut;

                            character.AddHatchPatternOffsetInOut(offsetInOut.InsideOffsetGap, offsetInOut.InsideOffsetCount, offsetInOut.OutsideOffsetGap, offsetInOut.OutsideOffsetCount, offsetInOut.OffsetAlgorithm, offsetInOut.CornerStyle, offsetInOut.IndividualHatchLineRepeatCount);
                        }
                        break;
                    case Ixtador.Framework.Hatch.HatchingStyle.Helix:
                        {
                            var hatchHelix = hatch as Ixtador.Framework.Hatch.HatchPatternHelix;

                            character.AddHatchPatternHelixFilling(hatchHelix.HelixGap, hatchHelix.HelixStyle, hatchHelix.OffsetAlgorithm, hatchHelix.CornerStyle, hatchHelix.IndividualHatchLineRepeatCount);
                        }
                        break;
                    // Any other style adds no hatching.
                    default:
                        break;
                }
            }
            return character;
        }

        /// <summary>
        /// Characters appended after this change pick up the new property value.
        /// </summary>
        private void parser_TextStateChanged(object sender, TextStateChangeEventArgs e)
        {
            _currentCharSetting.UpdateCharacterProperty(e.TextProperty, e.PropertyValueObject);
        }
    }
}
