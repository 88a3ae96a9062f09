/*
 * Holds the formatting of one text character: either a literal character or a named variable, plus
 * font, height, style, script, scaling, rotation, slant, spacing, marking order and hatch
 * patterns. Character and VariableName switch the setting between its two modes through the shared
 * isVariable flag. Most other members are aliases that read and write the same backing fields
 * under the names other parts of the program use. SetValue and UpdateCharacterProperty write
 * fields from a property identifier and a boxed value. Clone copies a setting, and
 * NextCharacterSetting chains one setting to the next.
 */
using System.Collections.Generic;
using System.Drawing;
using A;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;

namespace Ixtador.Framework.Text
{
    public class CharacterSetting
    {
        /// <summary>
        /// The setting that follows this one; Clone hands it on only when it is not null.
        /// </summary>
        private CharacterSetting nextCharacterSetting;

        /// <summary>
        /// True while the setting stands for a variable rather than a character. VariableName sets
        /// it and Character clears it, while the IsVariable setter changes only the flag itself.
        /// </summary>
        private bool isVariable;

        /// <summary>
        /// Kept when Character switches the setting back to a literal, so the old name stays stored
        /// beside a false isVariable.
        /// </summary>
        private string variableName;

        private string fontFaceName;

        private char character;

        private TextScript scriptMode;

        private float superscriptScale;

        private float superscriptOffsetScale;

        private float subscriptScale;

        private float subscriptOffsetScale;

        private float characterRotation;

        private float characterScaleX;

        private float characterScaleY;

        private float characterObliqueAngle;

        private float horizontalCharGap;

        private bool backwardCharacter;

        private bool upsideDownCharacter;

        private bool autoKerning;

        /// <summary>
        /// Starts at 0 and stays 0 until TextHeight, an alias or UpdateCharacterProperty writes it.
        /// </summary>
        private float textHeight;

        /// <summary>
        /// Backs FontStyle, Bold, Italic and TtfFontStyle, so a change through any of them is seen
        /// by all the others.
        /// </summary>
        private FontStyle fontStyle;

        private MarkingOrder markingOrder;

        /// <summary>
        /// Replaced rather than merged when UpdateCharacterProperty receives HatchPatterns;
        /// HatchPatternClear acts on the current list in place through HJD.A.
        /// </summary>
        private List<HatchPattern> hatchPatternList;

        /// <summary>
        /// Extender and PropertyExtender both replace this object rather than changing it.
        /// </summary>
        private IPropertyExtender extender;
        
        /// <summary>
        /// Fields not set here keep the language defaults: rotation, slant and character gap are 0,
        /// and backward, upside-down and isVariable are false. The character is '\0', and
        /// variableName and nextCharacterSetting are null. A fresh setting is therefore a literal
        /// '\0' at height 0. Each instance gets its own hatch list and extender, so changing one
        /// setting's list does not touch another's.
        /// </summary>
        public CharacterSetting()
        {
            textHeight = 0f;
            fontFaceName = "";
            fontStyle = FontStyle.Regular;
            scriptMode = TextScript.NoScript;
            superscriptScale = 0.5f;
            superscriptOffsetScale = 1f;
            subscriptScale = 0.5f;
            subscriptOffsetScale = 1f;
            characterScaleX = 1f;
            characterScaleY = 1f;
            autoKerning = true;
            hatchPatternList = new List<HatchPattern>();
            extender = new PropertyExtender();
            markingOrder = MarkingOrder.LMO;
        }

        /// <summary>
        /// Writing the flag directly changes the mode without touching character or variableName.
        /// Setting it true on a fresh instance therefore yields a variable whose name is null.
        /// </summary>
        public bool IsVariable
        {
            get
            {
                return isVariable;
            }
            set
            {
                isVariable = value;
            }
        }

        public string VariableName
        {
            get
            {
                return variableName;
            }
            set
            {
                // Any assignment leaves the setting in variable mode: a different name is stored,
                // and even the same name switches it over when isVariable was false. Only the same
                // name on an already variable setting is a no-op. Null is stored like any other
                // name.
                if (variableName != value || !isVariable)
                {
                    variableName = value;
                    isVariable = true;
                }
            }
        }
        
        public float SuperscriptScale
        {
            get
            {
                return superscriptScale;
            }
            set
            {
                superscriptScale = value;
            }
        }

        public float SuperscriptOffsetScale
        {
            get
            {
                return superscriptOffsetScale;
            }
            set
            {
                superscriptOffsetScale = value;
            }
        }

        public float SubscriptScale
        {
            get
            {
                return subscriptScale;
            }
            set
            {
                subscriptScale = value;
            }
        }

        public float SubscriptOffsetScale
        {
            get
            {
                return subscriptOffsetScale;
            }
            set
            {
                subscriptOffsetScale = value;
            }
        }

        public float CharacterRotation
        {
            get
            {
                return characterRotation;
            }
            set
            {
                characterRotation = value;
            }
        }

        public float CharacterScaleX
        {
            get
            {
                return characterScaleX;
            }
            set
            {
                characterScaleX = value;
            }
        }

        public float CharacterScaleY
        {
            get
            {
                return characterScaleY;
            }
            set
            {
                characterScaleY = value;
            }
        }

        public float CharacterObliqueAngle
        {
            get
            {
                return characterObliqueAngle;
            }
            set
            {
                characterObliqueAngle = value;
            }
        }

        public float HorizontalCharGap
        {
            get
            {
                return horizontalCharGap;
            }
            set
            {
                horizontalCharGap = value;
            }
        }
        
        public bool BackwardCharacter
        {
            get
            {
                return backwardCharacter;
            }
            set
            {
                backwardCharacter = value;
            }
        }

        public bool UpsideDownCharacter
        {
            get
            {
                return upsideDownCharacter;
            }
            set
            {
                upsideDownCharacter = value;
            }
        }

        public bool AutoKerning
        {
            get
            {
                return autoKerning;
            }
            set
            {
                autoKerning = value;
            }
        }

        public TextScript ScriptMode
        {
            get
            {
                return scriptMode;
            }
            set
            {
                scriptMode = value;
            }
        }

        public char Character
        {
            get
            {
                return character;
            }
            set
            {
                // Mirror of VariableName: any assignment ends in literal mode, including assigning
                // the character already held while the setting was a variable. variableName is not
                // cleared.
                if (character != value || isVariable)
                {
                    character = value;
                    isVariable = false;
                }
            }
        }

        public string FontFaceName
        {
            get
            {
                return fontFaceName;
            }
            set
            {
                fontFaceName = value;
            }
        }

        public float TextHeight
        {
            get
            {
                return textHeight;
            }
            set
            {
                textHeight = value;
            }
        }

        public FontStyle FontStyle
        {
            get
            {
                return fontStyle;
            }
            set
            {
                fontStyle = value;
            }
        }

        public MarkingOrder MarkingOrder
        {
            get
            {
                return markingOrder;
            }
            set
            {
                markingOrder = value;
            }
        }


        public List<HatchPattern> HatchPatternList
        {
            get
            {
                return hatchPatternList;
            }
            set
            {
                hatchPatternList = value;
            }
        }

        public IPropertyExtender Extender
        {
            get
            {
                return extender;
            }
            set
            {
                extender = value;
            }
        }

        /// <summary>
        /// These aliases share backing fields with the main properties, so writing FontFace, Font
        /// or FontName changes the same fontFaceName.
        /// </summary>
        public string FontFace { get { return FontFaceName; } set { FontFaceName = value; } }
        public float CharHorizontalGap { get { return HorizontalCharGap; } set { HorizontalCharGap = value; } }
        public List<HatchPattern> HatchPatterns { get { return HatchPatternList; } set { HatchPatternList = value; } }

        /// <summary>
        /// Code of the first character that the rtf generator writes through a \' escape.
        /// </summary>
        public const char StackSeparator = '\u0080';
        public string Font { get { return FontFaceName; } set { FontFaceName = value; } }
        public float Height { get { return TextHeight; } set { TextHeight = value; } }
        /// <summary>
        /// Reads as 1 or 0. Any non-zero write sets the Bold bit and zero clears it, leaving the
        /// other style bits as they were. Example: Regular with Bold = 5 becomes Bold, and a
        /// following Italic = 1 gives Bold|Italic.
        /// </summary>
        public int Bold { get { return (fontStyle & FontStyle.Bold) != 0 ? 1 : 0; } set { fontStyle = value != 0 ? fontStyle | FontStyle.Bold : fontStyle & ~FontStyle.Bold; } }
        /// <summary>
        /// Same pattern for the Italic bit; with Bold|Italic|Underline, Italic = 0 leaves
        /// Bold|Underline.
        /// </summary>
        public int Italic { get { return (fontStyle & FontStyle.Italic) != 0 ? 1 : 0; } set { fontStyle = value != 0 ? fontStyle | FontStyle.Italic : fontStyle & ~FontStyle.Italic; } }
        public MarkingOrder MarkingStyle { get { return MarkingOrder; } set { MarkingOrder = value; } }
        public List<HatchPattern> HatchPatternIndices { get { return HatchPatternList; } set { HatchPatternList = value; } }
        /// <summary>
        /// Read-only view of Character, so it cannot be used to leave variable mode.
        /// </summary>
        public char CharacterCode { get { return Character; } }

        /// <summary>
        /// Values the rtf generator writes for each character; they start at their defaults on
        /// a new or cloned setting.
        /// </summary>
        public ColorMask Color { get; set; }
        public float HatchPatternIndex { get; set; }
        public float Width { get; set; }
        public float VerticalOffset { get; set; }
        public float BreadthTop { get; set; }
        public float BreadthBottom { get; set; }
        public float BreadthLeft { get; set; }
        public float BreadthRight { get; set; }
        public TextJustificationType TextJustification { get; set; }
        public bool Overline { get; set; }
        public bool Strike { get; set; }
        public bool VerticalContinue { get; set; }
        /// <summary>
        /// The initializer gives each new instance its own empty list.
        /// </summary>
        public List<float> IndentPositions { get; set; } = new List<float>();
        public string Comment { get; set; }

        public TextScript ScriptSize { get { return ScriptMode; } set { ScriptMode = value; } }
        /// <summary>
        /// True only for exactly Subscript; NoScript and Superscript both give false, and
        /// IsSuperscript works the same way for its mode.
        /// </summary>
        public bool IsSubscript { get { return ScriptMode == TextScript.Subscript; } }
        public bool IsSuperscript { get { return ScriptMode == TextScript.Superscript; } }
        /// <summary>
        /// ScaleX, WidthFactor and CharacterScaleX write one value; the Width auto-property is a
        /// separate value and none of them touch it.
        /// </summary>
        public float ScaleX { get { return CharacterScaleX; } set { CharacterScaleX = value; } }
        public float ScaleY { get { return CharacterScaleY; } set { CharacterScaleY = value; } }
        /// <summary>
        /// Read-only aliases of the X and Y scale; writes go through CharacterScaleX/Y, ScaleX/Y or
        /// WidthFactor.
        /// </summary>
        public float RatioX { get { return CharacterScaleX; } }
        public float RatioY { get { return CharacterScaleY; } }
        public float SubOffsetScale { get { return SubscriptOffsetScale; } set { SubscriptOffsetScale = value; } }
        public float SubSize { get { return SubscriptScale; } set { SubscriptScale = value; } }
        public float SupOffsetScale { get { return SuperscriptOffsetScale; } set { SuperscriptOffsetScale = value; } }
        public float SupSize { get { return SuperscriptScale; } set { SuperscriptScale = value; } }
        /// <summary>
        /// Bold and italic as the TrueType engine names them; their numbers match FontStyle's.
        /// </summary>
        public TtfFontStyle TtfFontStyle { get { return (TtfFontStyle)(fontStyle & (FontStyle.Bold | FontStyle.Italic)); } }

        /// <summary>
        /// Values the rtf parser keeps for each group; they start at their defaults on a new
        /// setting, and a clone keeps LineSpacing and Underline, which the text editor sets.
        /// </summary>
        public string FontColor { get; set; }
        public string BackColor { get; set; }
        public string TextBackColor { get; set; }
        public float LineSpacing { get; set; }
        public float Indent { get; set; }
        public float SpaceAfter { get; set; }
        public float SpaceBefore { get; set; }
        public float KerningThreshold { get; set; }
        public float ScriptOffset { get; set; }
        public TextHorizontalAlign HorizontalAlign { get; set; }
        public TextVerticalAlign LocalVerticalAlign { get; set; }
        public bool Underline { get; set; }

        /// <summary>
        /// The text editor's names for these settings. TypingSetting is the setting typing takes
        /// after this character (NextCharacterSetting).
        /// </summary>
        public string FontName { get { return FontFaceName; } set { FontFaceName = value; } }
        public float Pitch { get { return HorizontalCharGap; } set { HorizontalCharGap = value; } }
        public float WidthFactor { get { return CharacterScaleX; } set { CharacterScaleX = value; } }
        public float Slant { get { return CharacterObliqueAngle; } set { CharacterObliqueAngle = value; } }
        public float Rotation { get { return CharacterRotation; } set { CharacterRotation = value; } }
        public TextScript Script { get { return ScriptMode; } set { ScriptMode = value; } }
        public float SuperScriptHeightFactor { get { return SuperscriptScale; } set { SuperscriptScale = value; } }
        public float SuperScriptLengthFactor { get { return SuperscriptOffsetScale; } set { SuperscriptOffsetScale = value; } }
        public float SubScriptHeightFactor { get { return SubscriptScale; } set { SubscriptScale = value; } }
        public float SubScriptLengthFactor { get { return SubscriptOffsetScale; } set { SubscriptOffsetScale = value; } }
        /// <summary>
        /// IsMirrored is the backward flag, not the upside-down one.
        /// </summary>
        public bool IsMirrored { get { return BackwardCharacter; } set { BackwardCharacter = value; } }
        /// <summary>
        /// Reads the Underline auto-property, which SetValue writes but UpdateCharacterProperty
        /// ignores.
        /// </summary>
        public bool IsUnderscored { get { return Underline; } set { Underline = value; } }
        public float LineSpaceFactor { get { return LineSpacing; } set { LineSpacing = value; } }
        public IPropertyExtender PropertyExtender { get { return Extender; } set { Extender = value; } }
        /// <summary>
        /// Goes through VariableName, so writing it also switches the setting to variable mode.
        /// </summary>
        public string VariableId { get { return VariableName; } set { VariableName = value; } }
        public CharacterSetting TypingSetting { get { return NextCharacterSetting; } set { NextCharacterSetting = value; } }

        /// <summary>
        /// Vertical writing of the character, set by the text editor.
        /// </summary>
        public bool IsVertical { get; set; }

        public static CharacterSetting CreateDefault() { return new CharacterSetting(); }

        /// <summary>
        /// The text editor's setter: the settings UpdateCharacterProperty applies, and the editor's
        /// own (underline, line spacing, vertical writing).
        /// </summary>
        public void SetValue(TextStateProperty propertyType, object propertyValue)
        {
            // Underline, line spacing and vertical writing are handled here because
            // UpdateCharacterProperty has no case for them and would drop them silently. Each cast
            // unboxes, so the boxed type must match exactly. A boxed double for
            // TextCurrentLineSpaceFactor throws InvalidCastException, and null for a bool property
            // throws NullReferenceException.
            switch (propertyType)
            {
                case TextStateProperty.Underline:
                    Underline = (bool)propertyValue;
                    break;
                case TextStateProperty.TextCurrentLineSpaceFactor:
                    LineSpacing = (float)propertyValue;
                    break;
                case TextStateProperty.TextCurrentIsVertical:
                    IsVertical = (bool)propertyValue;
                    break;
                default:
                    UpdateCharacterProperty(propertyType, propertyValue);
                    break;
            }
        }

        public CharacterSetting NextCharacterSetting
        {
            get
            {
                return nextCharacterSetting;
            }
            set
            {
                nextCharacterSetting = value;
            }
        }
        public CharacterSetting Clone()
        {
            CharacterSetting clone = BDB.A();
            EJD.A(clone, FJD.A(this));
            CJD.A(clone, DJD.A(this));
            AJD.A(clone, BJD.A(this));
            YID.A(clone, ZID.A(this));
            WID.A(clone, XID.A(this));
            JHB.A(clone, IHB.B(this));
            KGB.A(clone, JGB.B(this));
            LGB.A(clone, IGB.B(this));
            PGB.A(clone, OGB.B(this));
            QGB.A(clone, NGB.B(this));
            UID.A(clone, VID.A(this));
            YGB.A(clone, WGB.B(this));
            XGB.A(clone, VGB.B(this));
            SID.A(clone, TID.A(this));
            QID.A(clone, RID.A(this));
            OID.A(clone, PID.A(this));
            MID.A(clone, NID.A(this));
            KID.A(clone, LID.A(this));
            IID.A(clone, JID.A(this));
            GID.A(clone, HID.A(this));
            EID.A(clone, UIC.A(FID.A(this)));
            BID.A(clone, CID.A(DID.A(this)));
            // The successor is handed on only when one exists; otherwise this method leaves the
            // clone's successor as BDB.A produced it.
            if (nextCharacterSetting != null)
            {
                YHD.A(clone, ZHD.A(AID.A(this)));
            }
            // LineSpacing, Underline and IsVertical are assigned directly. No other auto-property,
            // such as Color, Width or FontColor, is assigned in this method.
            clone.LineSpacing = LineSpacing;
            clone.Underline = Underline;
            clone.IsVertical = IsVertical;
            return clone;
        }
        public override string ToString()
        {
            // Variable settings print from variableName with a "$" marker and never reach the
            // character checks below.
            if (XID.A(this))
            {
                return XF.A("$", variableName);
            }
            if (BJD.A(this) == ID.A(24648))
            {
                return "Null";
            }
            char currentCharacter = BJD.A(this);
            string text = GJD.A(ref currentCharacter);
            // The char widens to its UTF-16 code, for example 'A' to 65, which LN.A formats for
            // the text inside the parentheses after the character.
            int code = BJD.A(this);
            return QBD.A(text, "(", LN.A(ref code, KN.A()), ")");
        }
        public void UpdateCharacterProperty(TextStateProperty propertyType, object propertyValue)
        {
            // Fields are written directly, bypassing the property setters. None of the properties
            // handled here has setter logic, and Character and VariableName, which do, have no
            // case here. Unknown identifiers fall to default and change nothing. As in SetValue,
            // the casts need the exact boxed type, so a boxed int for TextHeight throws
            // InvalidCastException.
            switch (propertyType)
            {
                case TextStateProperty.AutoKerning:
                    autoKerning = (bool)propertyValue;
                    break;
                case TextStateProperty.BackwardCharacter:
                    backwardCharacter = (bool)propertyValue;
                    break;
                case TextStateProperty.UpsideDownCharacter:
                    upsideDownCharacter = (bool)propertyValue;
                    break;
                case TextStateProperty.CharacterRotation:
                    characterRotation = (float)propertyValue;
                    break;
                case TextStateProperty.CharacterObliqueAngle:
                    characterObliqueAngle = (float)propertyValue;
                    break;
                case TextStateProperty.CharacterScaleX:
                    characterScaleX = (float)propertyValue;
                    break;
                case TextStateProperty.CharacterScaleY:
                    characterScaleY = (float)propertyValue;
                    break;
                case TextStateProperty.ScriptMode:
                    scriptMode = (TextScript)propertyValue;
                    break;
                case TextStateProperty.SubscriptOffsetScale:
                    subscriptOffsetScale = (float)propertyValue;
                    break;
                case TextStateProperty.SubscriptScale:
                    subscriptScale = (float)propertyValue;
                    break;
                case TextStateProperty.SuperscriptOffsetScale:
                    superscriptOffsetScale = (float)propertyValue;
                    break;
                case TextStateProperty.SuperscriptScale:
                    superscriptScale = (float)propertyValue;
                    break;
                case TextStateProperty.TextHeight:
                    textHeight = (float)propertyValue;
                    break;
                case TextStateProperty.FontFace:
                    // A null string passes this reference cast, unlike the value casts, and
                    // replaces the empty default.
                    fontFaceName = (string)propertyValue;
                    break;
                case TextStateProperty.FontStyle:
                    fontStyle = (FontStyle)propertyValue;
                    break;
                case TextStateProperty.HorizontalCharGap:
                    horizontalCharGap = (float)propertyValue;
                    break;
                case TextStateProperty.MarkingOrder:
                    markingOrder = (MarkingOrder)propertyValue;
                    break;
                case TextStateProperty.HatchPatterns:
                    hatchPatternList = CID.A((List<HatchPattern>)propertyValue);
                    break;
                case TextStateProperty.HatchPatternClear:
                    HJD.A(hatchPatternList);
                    break;
                default:
                    break;
            }
        }
    }
}
