/*
 * Converts an IxtadorText into a scanner TextShape. Convert copies the text's layout properties
 * and then parses its RTF content with an RtfParser, turning each character into a Character
 * entry. Two parser events drive the build. State changes update one shared CharacterSetting, and
 * appended text adds one Character per char, built from whatever that setting holds at that
 * moment. Both fields are reset at the start of every Convert call, so the handlers depend on
 * Convert having started first, and one instance cannot convert two texts at the same time. Every
 * catch block calls QPK with the exception and the values in play, then rethrows.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Text;
using System.Drawing.Drawing2D;
using Ixtador.Framework.Util;
using Character = WelveVex.ScanDevice.Character;
using TextShape = WelveVex.ScanDevice.TextShape;

namespace A
{
    class TextShapeConverter
    {
        /// <summary>
        /// Running formatting state for the text being parsed. OnTextStateChanged changes it in
        /// place, and CreateCharacter reads it for every appended char, so each Character gets the
        /// properties in effect when its text arrived.
        /// </summary>
        CharacterSetting currentSetting;
        /// <summary>
        /// Result under construction. Convert creates it, OnTextAppended adds characters to it, and
        /// Convert returns it.
        /// </summary>
        TextShape textShape;

        /// <summary>
        /// Constructor
        /// </summary>
        public TextShapeConverter()
        {
        }

        /// <summary>
        /// Convert ScanMaster IxtadorText to ScanHead API TextShape
        /// </summary>
        /// <param name="A">IxtadorText.</param>        
        /// <param name="B">Z offset to add to IxtadorText Z location.</param>
        /// <returns>TextShape object.</returns>
        public TextShape Convert(Ixtador.Framework.Shapes.IxtadorText A, Single B)
        {
            try
            {
                textShape = new TextShape();
                textShape.Angle = A.TextAngle;
                textShape.ItalicAngle = A.ItalicAngle;
                textShape.Kerning = false;
                textShape.ScaleX = A.ScaleX;
                textShape.ScaleY = A.ScaleY;
                textShape.HorizontalAlign = A.HorizontalAlign;
                textShape.LineSpace = A.LineSpace;
                textShape.LineSpaceStyle = A.LineSpaceStyle;
                textShape.TextBoxHeight = A.TextBoxHeight;
                textShape.TextBoxWidth = A.TextBoxWidth;
                textShape.VerticalAlign = A.VerticalAlign;
                textShape.WordWrap = A.WordWrap;
                // Only Z is offset by B. For example, Z = 2 and B = 0.5 gives a TextShape Z of
                // 2.5, while X and Y are copied unchanged.
                textShape.Location.Copy(A.Location.X, A.Location.Y, A.Location.Z + B);
                textShape.TransformationMatrix = A.TransformationMatrix.Clone();
                textShape.DotDurationMicroseconds = A.Extender.GetProperty<int>("DotDurationMicroseconds");
                // A new setting is needed for each call so that formatting left over from a
                // previous Convert does not carry into this text.
                currentSetting = new CharacterSetting();
                var  fll  = new RtfParser();
                // The handlers are attached to this parser instance before ParseRtf, because the
                // characters reach textShape only through these events.
                fll.TextStateChanged += OnTextStateChanged;
                fll.TextAppended += OnTextAppended;
                fll.ParseRtf(A.Text);
                return textShape;
            }
            catch (System.Exception flm)
            {
                QPK.B(flm, this, A, B);
                throw;
            }
        }

        /// <summary>
        /// Adds one Character per UTF-16 char of the appended text, all sharing the current
        /// formatting. For example, "AB" adds two characters whose CharacterUnicode values are 'A'
        /// and 'B'. A surrogate pair counts as two chars and so adds two entries.
        /// </summary>
        private void OnTextAppended(object sender, TextAppendEventArgs e)
        {
            string text = default(string);
            int intIndex = default(int);
            char charText = default(char);
            Character character = default(Character);
            try
            {
                text = e.Text;
                intIndex = 0;
                while (intIndex < text.Length)
                {
                    charText = text[intIndex];
                    // A new Character is built for every char, so each entry holds its own
                    // CharacterUnicode value.
                    character = CreateCharacter(currentSetting);
                    character.CharacterUnicode = charText;
                    textShape.Characters.Add(character);
                    intIndex += 1;
                }
            }
            catch (System.Exception y)
            {
                QPK.D(y, this, sender, e, text, intIndex, charText, character);
                throw;
            }
        }

        /// <summary>
        /// Maps every field of a CharacterSetting onto a new scanner Character, including script
        /// mode and each hatch pattern. It is static and reads only its argument, not the instance
        /// fields.
        /// </summary>
        private static Character CreateCharacter(CharacterSetting setting)
        {
            Character character = default(Character);
            List<HatchPattern>.Enumerator enumerator = default(List<HatchPattern>.Enumerator);
            HatchPattern hatchPattern = default(HatchPattern);
            HatchPatternHelix hatchHelix = default(HatchPatternHelix);
            HatchPatternLine hatchLine = default(HatchPatternLine);
            WelveVex.ScanDevice.Base.HatchPatternLine hatchLineScanner = default(WelveVex.ScanDevice.Base.HatchPatternLine);
            HatchPatternOffset hatchOffset = default(HatchPatternOffset);
            HatchPatternOffsetInOut hatchOffsetInOut = default(HatchPatternOffsetInOut);
            HatchingStyle style = default(HatchingStyle);
            try
            {
                character = new Character();
                character.Backward = setting.BackwardCharacter;
                character.ItalicAngle = setting.CharacterObliqueAngle;
                character.Angle = setting.CharacterRotation;
                character.ScaleX = setting.CharacterScaleX;
                character.ScaleY = setting.CharacterScaleY;
                character.FontName = setting.FontFaceName;
                character.FontStyle = setting.FontStyle;
                character.CharacterGap = setting.HorizontalCharGap;
                character.MarkingOrder = setting.MarkingOrder;
                // Only Off, Subscript and Superscript are handled. Any other ScriptMode value
                // leaves the Character's script state as it was constructed.
                if (setting.ScriptMode == TextScript.Off)
                {
                    character.NoScript();
                }
                else if (setting.ScriptMode == TextScript.Subscript)
                {
                    character.Subscript(setting.SubscriptScale, setting.SubscriptOffsetScale);
                }
                else if (setting.ScriptMode == TextScript.Superscript)
                {
                    character.Superscript(setting.SuperscriptScale, setting.SuperscriptOffsetScale);
                }
                character.Height = setting.TextHeight;
                character.UpsideDown = setting.UpsideDownCharacter;
                List<HatchPattern> list = setting.HatchPatternList;
                // The enumerator is disposed in the finally block even when converting a hatch
                // pattern throws, and that exception still reaches the outer catch.
                enumerator = list.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        HatchPattern current = enumerator.Current;
                        hatchPattern = current;
                        style = hatchPattern.Style;
                        // A pattern whose style matches none of these cases is skipped, and the
                        // character gets no hatch for it.
                        switch (style)
                        {
                            case HatchingStyle.Line:
                                // Line patterns use a direct cast, so a type mismatch throws
                                // InvalidCastException here. The other cases use "as" and would
                                // fail only when a member is read on the null result.
                                hatchLine = (HatchPatternLine)hatchPattern;
                                // Line patterns are copied property by property into a new
                                // scanner-side object. The other styles are passed as arguments to
                                // the Character's Add methods instead.
                                hatchLineScanner = new WelveVex.ScanDevice.Base.HatchPatternLine();
                                hatchLineScanner.Angle = hatchLine.Angle;
                                hatchLineScanner.BaseX = hatchLine.BaseX;
                                hatchLineScanner.BaseY = hatchLine.BaseY;
                                hatchLineScanner.BorderGap = hatchLine.BorderGap;
                                hatchLineScanner.BorderGapDirection = hatchLine.BorderGapDirection;
                                hatchLineScanner.CornerStyle = hatchLine.CornerStyle;
                                hatchLineScanner.LineStyle = hatchLine.LineStyle;
                                hatchLineScanner.Spacing = hatchLine.Spacing;
                                hatchLineScanner.WithOffset = hatchLine.WithOffset;
                                hatchLineScanner.OffsetAlgorithm = hatchLine.OffsetAlgorithm;
                                hatchLineScanner.ApplySmoothing = ((HatchPattern)hatchLine).ApplySmoothing;
                                hatchLineScanner.IndividualHatchLineRepeatCount = ((HatchPattern)hatchLine).IndividualHatchLineRepeatCount;
                                hatchLineScanner.IsIncrementalRotationEnabled = hatchLine.IsIncrementalRotationEnabled;
                                hatchLineScanner.IncrementalStepAngle = hatchLine.IncrementalStepAngle;
                                hatchLineScanner.IncrementalStartAngle = hatchLine.IncrementalStartAngle;
                                hatchLineScanner.IncrementalStepCount = hatchLine.IncrementalStepCount;
                                character.AddHatchPattern(hatchLineScanner);
                                break;
                            case HatchingStyle.Offset:
                                hatchOffset = hatchPattern as HatchPatternOffset;
                                character.AddHatchPatternOffsetFilling(hatchOffset.OffsetGap, hatchOffset.OffsetStyle, hatchOffset.OffsetAlgorithm, hatchOffset.CornerStyle, ((HatchPattern)hatchOffset).IndividualHatchLineRepeatCount);
                                break;
                            case HatchingStyle.OffsetInOut:
                                hatchOffsetInOut = hatchPattern as HatchPatternOffsetInOut;
                                character.AddHatchPatternOffsetInOut(hatchOffsetInOut.InsideOffsetGap, hatchOffsetInOut.InsideOffsetCount, hatchOffsetInOut.OutsideOffsetGap, hatchOffsetInOut.OutsideOffsetCount, hatchOffsetInOut.OffsetAlgorithm, hatchOffsetInOut.CornerStyle, ((HatchPattern)hatchOffsetInOut).IndividualHatchLineRepeatCount);
                                break;
                            case HatchingStyle.Helix:
                                hatchHelix = hatchPattern as HatchPatternHelix;
                                character.AddHatchPatternHelixFilling(hatchHelix.HelixGap, hatchHelix.HelixStyle, hatchHelix.OffsetAlgorithm, hatchHelix.CornerStyle, ((HatchPattern)hatchHelix).IndividualHatchLineRepeatCount);
                                break;
                        }
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
                return character;
            }
            catch (System.Exception fnh)
            {
                // All locals are passed, so any that were not yet assigned when the failure
                // happened still hold their default values.
                QPK.H(fnh, setting, character, enumerator, hatchPattern, hatchHelix, hatchLine, hatchLineScanner, hatchOffset, hatchOffsetInOut, style);
                throw;
            }
        }

        /// <summary>
        /// Only updates the shared setting. The change affects characters from the next
        /// TextAppended event onward, and characters already added keep the values they were built
        /// with.
        /// </summary>
        private void OnTextStateChanged(object sender, TextStateChangeEventArgs e)
        {
            try
            {
                currentSetting.UpdateCharacterProperty(e.TextProperty, e.PropertyValueObject);
            }
            catch (System.Exception c)
            {
                QPK.B(c, this, sender, e);
                throw;
            }
        }
    }
}
