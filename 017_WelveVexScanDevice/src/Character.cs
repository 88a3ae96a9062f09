using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// One character of a text or arc text shape, with its own font and layout settings.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class Character
    {
        public Character()
        {
            FontName = string.Empty;
            FontStyle = FontStyle.Regular;
            ScaleX = 1f;
            ScaleY = 1f;
            NoScript();
            SuperscriptScale = 0.5f;
            SuperscriptOffsetScale = 1f;
            SubscriptScale = 0.5f;
            SubscriptOffsetScale = 1f;
            MarkingOrder = Ixtador.Framework.MarkingOrder.LMO;
            HatchPatternListInternal = new List<Ixtador.Framework.Hatch.HatchPattern>();
        }

        public char CharacterUnicode { get; set; }

        public string FontName { get; set; }

        public FontStyle FontStyle { get; set; }

        public float Height { get; set; }

        public float CharacterGap { get; set; }

        public float Angle { get; set; }

        public float ScaleX { get; set; }

        public float ScaleY { get; set; }

        public float ItalicAngle { get; set; }

        public bool Backward { get; set; }

        public bool UpsideDown { get; set; }

        public bool IncludeBorder { get; set; }

        public Ixtador.Framework.MarkingOrder MarkingOrder { get; set; }

        public TextScript ScriptMode { get; private set; }

        public float SuperscriptScale { get; private set; }

        public float SuperscriptOffsetScale { get; private set; }

        public float SubscriptScale { get; private set; }

        public float SubscriptOffsetScale { get; private set; }

        /// <summary>
        /// Laser parameters of this character's hatches, by hatch id; null when it has none.
        /// </summary>
        [ComVisible(false)]
        public Dictionary<int, Base.LaserParameters> MapHatchToLaserParams { get; set; }

        /// <summary>
        /// The character's hatch patterns in the framework's form.
        /// </summary>
        internal List<Ixtador.Framework.Hatch.HatchPattern> HatchPatternListInternal { get; private set; }

        public void NoScript()
        {
            ScriptMode = TextScript.NoScript;
        }

        /// <summary>
        /// Lowers the character: its size and the distance lowered are fractions of the height.
        /// </summary>
        public void Subscript(float percentageSize, float percentageLowered)
        {
            ScriptMode = TextScript.Subscript;
            SubscriptScale = percentageSize;
            SubscriptOffsetScale = percentageLowered;
        }

        /// <summary>
        /// Raises the character: its size and the distance raised are fractions of the height.
        /// </summary>
        public void Superscript(float percentageSize, float percentageRaised)
        {
            ScriptMode = TextScript.Superscript;
            SuperscriptScale = percentageSize;
            SuperscriptOffsetScale = percentageRaised;
        }

        public Character Clone()
        {
            Character character = new Character();
            character.Copy(this);
            return character;
        }

        public void Copy(Character source)
        {
            CharacterUnicode = source.CharacterUnicode;
            FontName = source.FontName;
            FontStyle = source.FontStyle;
            Height = source.Height;
            CharacterGap = source.CharacterGap;
            Angle = source.Angle;
            ScaleX = source.ScaleX;
            ScaleY = source.ScaleY;
            ItalicAngle = source.ItalicAngle;
            Backward = source.Backward;
            UpsideDown = source.UpsideDown;
            IncludeBorder = source.IncludeBorder;
            MarkingOrder = source.MarkingOrder;
            ScriptMode = source.ScriptMode;
            SuperscriptScale = source.SuperscriptScale;
            SuperscriptOffsetScale = source.SuperscriptOffsetScale;
            SubscriptScale = source.SubscriptScale;
            SubscriptOffsetScale = source.SubscriptOffsetScale;
            MapHatchToLaserParams = source.MapHatchToLaserParams == null ? null : new Dictionary<int, Base.LaserParameters>(source.MapHatchToLaserParams);
            HatchPatternListInternal = new List<Ixtador.Framework.Hatch.HatchPattern>();
            foreach (Ixtador.Framework.Hatch.HatchPattern pattern in source.HatchPatternListInternal)
            {
                HatchPatternListInternal.Add(pattern.Clone());
            }
        }
    }
}
