/*
 * Converts parsed text into shape objects and turns text shapes into scan shapes. ToTextShape and
 * ToArcTextShape copy layout values from the source, then attach the parse handlers and parse the
 * text; OnTextStateChange keeps one CharacterSetting up to date while OnTextAppend builds a
 * Character from it for each letter. The characters and currentSetting fields are reset at the
 * start of each conversion and hold state only for the conversion in progress, so the handlers
 * must be attached before the parse call that fills them. ToScanShapes cuts a shape's characters
 * into runs that share hatch patterns, explodes each run, and builds a hatch shape from the
 * outlines of each hatched run.
 */
namespace A
{
    using System;
    using System.Collections.Generic;
    using WelveVex.Extension.SMAPI.Operation;
    using WelveVex.ScanDevice;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Text;
    using Ixtador.Framework.Util;
    using FrameworkHatchPattern = Ixtador.Framework.Hatch.HatchPattern;
    using FrameworkHatchPatternLine = Ixtador.Framework.Hatch.HatchPatternLine;
    using FrameworkHatchPatternOffset = Ixtador.Framework.Hatch.HatchPatternOffset;
    using FrameworkHatchPatternOffsetInOut = Ixtador.Framework.Hatch.HatchPatternOffsetInOut;
    using FrameworkHatchPatternHelix = Ixtador.Framework.Hatch.HatchPatternHelix;
    using LaserParameters = WelveVex.ScanDevice.Base.LaserParameters;

    /// <summary>
    /// Holds per-conversion parse state in its two fields, so one instance carries the characters
    /// of only one conversion at a time.
    /// </summary>
    internal class TextShapeConverter
    {
        /// <summary>
        /// Name looked up in the source text's CBF.A collection; the value found there is cast with
        /// as, so a value of any other type reaches YZF.A as null.
        /// </summary>
        internal static string LaserParametersKey = "_laserParameters";

        /// <summary>
        /// The setting that every state change edits in place and that each new Character copies
        /// from.
        /// </summary>
        private CharacterSetting currentSetting;
        /// <summary>
        /// Characters in the order their letters were appended by the parser.
        /// </summary>
        private List<Character> characters;

        /// <summary>
        /// Builds a TextShape from the source's properties, places it at the source origin raised
        /// by zOffset, then adds one Character per parsed letter and the hatch patterns of the
        /// final setting.
        /// </summary>
        public TextShape ToTextShape(IxtadorText A, float zOffset)
        {
            var textShape = LBG.A();
            JBG.A(textShape, KBG.A(A));
            HBG.A(textShape, IBG.A(A));
            // This flag is set from a fixed YME value, not from the source text.
            GBG.A(textShape, YME.A(1524) != 0);
            EBG.A(textShape, FBG.A(A));
            CBG.A(textShape, DBG.A(A));
            ABG.A(textShape, BBG.A(A));
            YAG.A(textShape, ZAG.A(A));
            WAG.A(textShape, XAG.A(A));
            UAG.A(textShape, VAG.A(A));
            SAG.A(textShape, TAG.A(A));
            QAG.A(textShape, RAG.A(A));
            OAG.A(textShape, PAG.A(A));

            var location = VTF.A(textShape);
            var origin = THF.A(A);
            var x = UAF.A(origin);
            // Y and Z read the origin again through THF.A rather than reusing origin; X uses the
            // stored value.
            var y = SAF.A(THF.A(A));
            var z = RAF.A(THF.A(A));
            // The Z coordinate is raised by zOffset, and X and Y are kept. For example, an origin Z of 2
            // with zOffset of 0.5 gives Z 2.5.
            NAG.A(location, x, y, z + zOffset);
            var transform = XSF.A(MAG.A(A));
            LAG.A(textShape, transform);

            // Both fields are replaced before the parser is created, so characters from an earlier
            // call never leak into this shape.
            this.characters = KAG.A();
            this.currentSetting = FSF.A();

            var parser = JAG.A();
            IAG.A(parser, new EventHandler<TextStateChangeEventArgs>(this.OnTextStateChange));
            HAG.A(parser, new EventHandler<TextAppendEventArgs>(this.OnTextAppend));
            // The handlers are attached first, so parsing the text here is what fills characters
            // and updates currentSetting.
            FAG.A(parser, GAG.A(A));

            var characterEnumerator = EAG.A(this.characters);
            try
            {
                while (BAG.A(ref characterEnumerator))
                {
                    var character = DAG.A(ref characterEnumerator);
                    // Characters are added in parse order, which later decides how ToScanShapes
                    // groups them.
                    CAG.A(RSF.A(textShape), character);
                }
            }
            finally
            {
                characterEnumerator.Dispose();
            }

            // Patterns come from the setting as it stands after the last state change in the text,
            // not from the state at the start. Each pattern takes the AAG check of the pattern converter
            // below before it is added to the shape.
            var patternEnumerator = PRF.A(MSF.A(this.currentSetting));
            try
            {
                while (MRF.A(ref patternEnumerator))
                {
                    var pattern = ORF.A(ref patternEnumerator);
                    if (!AAG.A(pattern))
                    {
                        ZZF.A(textShape, GJE.B(pattern));
                    }
                }
            }
            finally
            {
                patternEnumerator.Dispose();
            }

            // Laser parameters are copied only when the source has that collection and it holds
            // the key.
            if (CBF.A(A) != null)
            {
                if (DBF.A(CBF.A(A), LaserParametersKey))
                {
                    YZF.A(textShape, BBF.A(CBF.A(A), LaserParametersKey) as Dictionary<int, LaserParameters>);
                }
            }

            return textShape;
        }

        /// <summary>
        /// Builds an arc text shape from a path whose geometry is an elliptical arc, working out
        /// the end angle from the text length and the arc's direction.
        /// </summary>
        public DynamicArcTextShape ToArcTextShape(IxtadorPathText A, float zOffset)
        {
            var arcTextShape = HCG.A();
            var path = GCG.A(A);
            var arc = path as IxtadorEllipticalArc;

            var centerX = LVF.A(arcTextShape);
            // Center X and Y come from the arc's MEF.A point, while center Z is zOffset alone and
            // is not added to any Z of the arc.
            PDF.A(centerX, TPE.A(MEF.A(arc)));

            var centerY = LVF.A(arcTextShape);
            NDF.A(centerY, SPE.A(MEF.A(arc)));

            var centerZ = LVF.A(arcTextShape);
            ASE.A(centerZ, zOffset);
            FCG.A(arcTextShape, KEF.A(arc));

            var length = ECG.A(A);
            var radius = KEF.A(arc);

            // The angle the text covers is its length over the radius, the arc-length rule; length
            // 10 on radius 5 gives a span of 2.
            var angleSpan = length / radius;
            var direction = DCG.A(A);
            // With the default direction, the sweep value of the arc picks the sign: start 1,
            // rotation 0.5 and span 2 give 3.5 at or above the limit and -0.5 below it.
            if (direction == default(PathTextDirection))
            {
                if (DEF.A(arc) >= YME.drl(1528))
                {
                    var startAngle = GEF.A(arc);
                    var rotation = BEF.A(arc);
                    CCG.A(arcTextShape, startAngle + rotation + angleSpan);
                    BCG.A(arcTextShape, YME.A(1532) != 0);
                }
                else
                {
                    var startAngle = GEF.A(arc);
                    var rotation = BEF.A(arc);
                    CCG.A(arcTextShape, startAngle + rotation - angleSpan);
                    BCG.A(arcTextShape, YME.A(1536) != 0);
                }
            }
            else
            {
                // For other directions the sweep itself enters the angle: sweep 4 with span 2 adds
                // 2 at or above the limit, while below the limit it adds sweep plus span.
                var sweep = DEF.A(arc);
                var limit = YME.drl(1540);
                if (sweep >= limit)
                {
                    var remaining = DEF.A(arc) - angleSpan;
                    var startAngle = GEF.A(arc);
                    CCG.A(arcTextShape, startAngle + BEF.A(arc) + remaining);
                    BCG.A(arcTextShape, YME.A(1544) != 0);
                }
                else
                {
                    var remaining = DEF.A(arc) + angleSpan;
                    var startAngle = GEF.A(arc);
                    var rotation = BEF.A(arc);
                    CCG.A(arcTextShape, startAngle + rotation + remaining);
                    BCG.A(arcTextShape, YME.A(1548) != 0);
                }
            }

            ZBG.A(arcTextShape, ACG.A(A));
            var directionTransform = XSF.A(YBG.A(A));
            XBG.A(arcTextShape, directionTransform);

            this.characters = KAG.A();
            this.currentSetting = FSF.A();

            var parser = JAG.A();
            IAG.A(parser, new EventHandler<TextStateChangeEventArgs>(this.OnTextStateChange));
            HAG.A(parser, new EventHandler<TextAppendEventArgs>(this.OnTextAppend));
            FAG.A(parser, WBG.A(A));

            // The arc shape receives the whole character list and values from the setting as it
            // stands after parsing ends.
            UBG.A(arcTextShape, VBG.A(this.characters));
            SBG.A(arcTextShape, TBG.A(this.currentSetting));
            QBG.A(arcTextShape, RBG.A(this.currentSetting));
            // This value is read from the arc shape and set back on the same shape, after the
            // values above have been applied.
            PBG.A(arcTextShape, PUF.A(arcTextShape));
            NBG.A(arcTextShape, OBG.A(this.currentSetting));
            var patterns = MSF.A(this.currentSetting);
            // Patterns are added only when their count passes a YME threshold, and here no AAG
            // check is made on each one.
            if (AGF.A(patterns) > YME.A(1552))
            {
                var patternEnumerator = PRF.A(MSF.A(this.currentSetting));
                try
                {
                    while (MRF.A(ref patternEnumerator))
                    {
                        var pattern = ORF.A(ref patternEnumerator);
                        MBG.A(arcTextShape, GJE.B(pattern));
                    }
                }
                finally
                {
                    patternEnumerator.Dispose();
                }
            }

            return arcTextShape;
        }

        /// <summary>
        /// Splits the text into runs of characters when any hatching is present and explodes each
        /// run on its own; otherwise the whole shape is exploded in one call with the same
        /// tolerance.
        /// </summary>
        internal List<ScanShape> ToScanShapes(TextShape A)
        {
            var scanShapes = EOE.A();
            var tolerance = YME.drl(1556);
            if (HasCharacterHatching(A))
            {
                // Patterns set on the shape itself are gathered once and placed in front of the
                // patterns of every run.
                var shapeHatchPatterns = UCG.A();
                var shapePatternEnumerator = EGF.A(USF.A(A));
                while (QNE.A(shapePatternEnumerator))
                {
                    RCG.A(shapeHatchPatterns, DGF.A(shapePatternEnumerator));
                }

                var index = YME.A(1560);
                // CollectCharacterGroup moves index past the run it fills, so each pass takes the
                // next run until the characters are used up.
                while (index < ICG.A(RSF.A(A)))
                {
                    var group = KAG.A();
                    var groupPatterns = CollectCharacterGroup(RSF.A(A), ref index, group);

                    var hatchPatterns = UCG.A();
                    // A new list is filled for each run, so the patterns of one run never carry
                    // into the next.
                    TCG.A(hatchPatterns, shapeHatchPatterns);
                    if (groupPatterns != null)
                    {
                        var groupPatternEnumerator = SCG.A(groupPatterns);
                        try
                        {
                            while (QNE.A(groupPatternEnumerator))
                            {
                                var pattern = WDF.A(groupPatternEnumerator);
                                RCG.A(hatchPatterns, GJE.B(pattern));
                            }
                        }
                        finally
                        {
                            if (groupPatternEnumerator != null)
                            {
                                PNE.A(groupPatternEnumerator);
                            }
                        }
                    }

                    if (hatchPatterns != null)
                    {
                        // A run is hatched only when the combined list passes the threshold;
                        // otherwise it falls through to the plain path below.
                        if (QCG.A(hatchPatterns) > YME.A(1564))
                        {
                            // The source is cloned and its characters cleared so the exploded
                            // shape holds only this run's characters while keeping the shape's
                            // other settings.
                            var hatchedText = (TextShape)NWF.A(A);
                            PCG.A(RSF.A(hatchedText));
                            OCG.A(hatchedText);

                            var characterEnumerator = EAG.A(group);
                            try
                            {
                                while (BAG.A(ref characterEnumerator))
                                {
                                    var character = DAG.A(ref characterEnumerator);
                                    // Each character goes through NCG.A before it is added to the
                                    // hatched copy, which the plain path below does not do.
                                    NCG.A(character);
                                    CAG.A(RSF.A(hatchedText), character);
                                }
                            }
                            finally
                            {
                                characterEnumerator.Dispose();
                            }

                            var exploded = YIE.dqj(hatchedText, (ExplodeMode)YME.A(1568), tolerance);
                            var hatchShape = ZDF.A();
                            var outlines = ONE.A();

                            var explodedEnumerator = HOE.A(exploded);
                            try
                            {
                                while (QNE.A(explodedEnumerator))
                                {
                                    // The outline of each exploded shape is collected so the hatch
                                    // can be bounded by the run's letter shapes.
                                    UOE.A(outlines, BJE.A(GOE.A(explodedEnumerator)));
                                }
                            }
                            finally
                            {
                                if (explodedEnumerator != null)
                                {
                                    PNE.A(explodedEnumerator);
                                }
                            }

                            var hatchPatternEnumerator = MCG.A(hatchPatterns);
                            try
                            {
                                while (JCG.A(ref hatchPatternEnumerator))
                                {
                                    var hatchPattern = LCG.A(ref hatchPatternEnumerator);
                                    VDF.A(hatchShape, KCG.A(hatchPattern));
                                }
                            }
                            finally
                            {
                                hatchPatternEnumerator.Dispose();
                            }

                            // The hatch shape is added before the exploded letters, so in the
                            // output each run's hatch comes first.
                            BJE.A(hatchShape, MQF.A(outlines), TDF.A(hatchShape));
                            WCF.A(scanShapes, hatchShape);

                            // The exploded result is enumerated a second time to add the letter
                            // shapes themselves.
                            explodedEnumerator = HOE.A(exploded);
                            try
                            {
                                while (QNE.A(explodedEnumerator))
                                {
                                    WCF.A(scanShapes, GOE.A(explodedEnumerator));
                                }
                            }
                            finally
                            {
                                if (explodedEnumerator != null)
                                {
                                    PNE.A(explodedEnumerator);
                                }
                            }

                            // Skips the plain conversion, since this run has already been added.
                            continue;
                        }
                    }

                    var plainText = (TextShape)NWF.A(A);
                    PCG.A(RSF.A(plainText));

                    var plainEnumerator = EAG.A(group);
                    try
                    {
                        while (BAG.A(ref plainEnumerator))
                        {
                            var character = DAG.A(ref plainEnumerator);
                            CAG.A(RSF.A(plainText), character);
                        }
                    }
                    finally
                    {
                        plainEnumerator.Dispose();
                    }

                    // Runs without hatching are exploded with their own YME mode and added as they
                    // come.
                    DOE.A(scanShapes, YIE.dqj(plainText, (ExplodeMode)YME.A(1572), tolerance));
                }
            }
            else
            {
                DOE.A(scanShapes, YIE.dqj(A, (ExplodeMode)YME.A(1576), tolerance));
            }

            return scanShapes;
        }

        /// <summary>
        /// Fills group with the run starting at index and returns the hatch patterns of its first
        /// character; on return, index points just past the run.
        /// </summary>
        private IList<FrameworkHatchPattern> CollectCharacterGroup(IList<Character> characters, ref int index, List<Character> group)
        {
            // next tracks the index after the run and grows by one step for each character taken
            // after the first.
            var next = index + YME.A(1580);

            var first = WCG.A(characters, index);
            var patterns = GetHatchPatterns(first);
            if (patterns != null)
            {
                // A first character whose pattern count passes the threshold starts a hatched run
                // that goes on while each following character has patterns that XCG.A matches
                // against the first one's.
                if (AGF.A(patterns) > YME.A(1584))
                {
                    VCG.A(group, first);

                    var position = index + YME.A(1588);
                    while (position < ICG.A(characters))
                    {
                        var character = WCG.A(characters, position);
                        var characterPatterns = GetHatchPatterns(character);
                        // The run ends at a character with no list, too few patterns or patterns
                        // that do not match, and that character begins the next run.
                        if (characterPatterns == null || AGF.A(characterPatterns) <= YME.A(1592) || !XCG.A(patterns, characterPatterns))
                        {
                            break;
                        }

                        VCG.A(group, character);
                        next += YME.A(1596);
                        position += YME.A(1600);
                    }

                    index = next;
                    return patterns;
                }
            }

            // Otherwise the first character always joins, and the run takes following characters
            // until one has hatch patterns.
            VCG.A(group, first);
            for (var position = index + YME.A(1604); position < ICG.A(characters); position += YME.A(1612))
            {
                var character = WCG.A(characters, position);
                if (HasHatchPatterns(character))
                {
                    break;
                }

                VCG.A(group, character);
                next += YME.A(1608);
            }

            index = next;
            // In this path the returned list is the first character's own, which may be null or
            // below the threshold; the caller checks it for null.
            return patterns;
        }

        /// <summary>
        /// Makes one Character per letter of the appended text, each built from currentSetting as
        /// it stands at that moment.
        /// </summary>
        private void OnTextAppend(object sender, TextAppendEventArgs e)
        {
            var text = BDG.A(e);

            for (var i = YME.A(1616); i < YCG.A(text); i += YME.A(1620))
            {
                var letter = ADG.A(text, i);
                var character = CreateCharacter(this.currentSetting);
                ZCG.A(character, letter);
                VCG.A(this.characters, character);
            }
        }

        /// <summary>
        /// Copies the setting's values onto a new Character, including its script and a scan-side
        /// copy of each hatch pattern.
        /// </summary>
        private static Character CreateCharacter(CharacterSetting A)
        {
            var character = JGG.A();
            HGG.A(character, IGG.A(A));
            GGG.A(character, CWF.A(A));
            EGG.A(character, FGG.A(A));
            DGG.A(character, GWF.A(A));
            CGG.A(character, EWF.A(A));
            BGG.A(character, OBG.A(A));
            ZFG.A(character, AGG.A(A));
            YFG.A(character, TBG.A(A));
            WFG.A(character, XFG.A(A));
            var script = RFG.A(A);
            // The default script takes VFG.A; two other script values each set a pair of setting
            // values; any other script sets neither.
            if (script == default(TextScript))
            {
                VFG.A(character);
            }
            else if ((int)RFG.A(A) == YME.A(1624))
            {
                SFG.A(character, UFG.A(A), TFG.A(A));
            }
            else if ((int)RFG.A(A) == YME.A(1628))
            {
                OFG.A(character, QFG.A(A), PFG.A(A));
            }

            NFG.A(character, RBG.A(A));
            LFG.A(character, MFG.A(A));

            var patternEnumerator = PRF.A(MSF.A(A));
            try
            {
                while (MRF.A(ref patternEnumerator))
                {
                    var pattern = ORF.A(ref patternEnumerator);
                    var style = KFG.A(pattern);

                    // The style, less a YME offset, picks one of four pattern kinds; any result
                    // outside 0 to 3 adds nothing for that pattern.
                    switch ((int)style - YME.A(1632))
                    {
                        case 0:
                        {
                            var line = pattern as FrameworkHatchPatternLine;
                            if (!AAG.A(line))
                            {
                                var scanLine = ZEG.A();
                                // Each of the four kinds copies SDG.A first and EDG.A last into
                                // its scan object, then adds the fields of its own kind.
                                RDG.A(scanLine, SDG.A(line));
                                XEG.A(scanLine, YEG.A(line));
                                VEG.A(scanLine, WEG.A(line));
                                TEG.A(scanLine, UEG.A(line));
                                REG.A(scanLine, SEG.A(line));
                                PEG.A(scanLine, QEG.A(line));
                                NEG.A(scanLine, OEG.A(line));
                                LEG.A(scanLine, MEG.A(line));
                                JEG.A(scanLine, KEG.A(line));
                                HEG.A(scanLine, IEG.A(line));
                                FEG.A(scanLine, GEG.A(line));
                                EEG.A(scanLine, EDG.A(line));
                                CDG.A(character, scanLine);
                            }
                            break;
                        }
                        case 1:
                        {
                            var offset = pattern as FrameworkHatchPatternOffset;
                            if (!AAG.A(offset))
                            {
                                var scanOffset = DEG.A();
                                RDG.A(scanOffset, SDG.A(offset));
                                BEG.A(scanOffset, CEG.A(offset));
                                ZDG.A(scanOffset, AEG.A(offset));
                                XDG.A(scanOffset, YDG.A(offset));
                                VDG.A(scanOffset, WDG.A(offset));
                                UDG.A(scanOffset, EDG.A(offset));
                                CDG.A(character, scanOffset);
                            }
                            break;
                        }
                        case 2:
                        {
                            var offsetInOut = pattern as FrameworkHatchPatternOffsetInOut;
                            if (!AAG.A(offsetInOut))
                            {
                                var scanOffsetInOut = TDG.A();
                                RDG.A(scanOffsetInOut, SDG.A(offsetInOut));
                                PDG.A(scanOffsetInOut, QDG.A(offsetInOut));
                                NDG.A(scanOffsetInOut, ODG.A(offsetInOut));
                                LDG.A(scanOffsetInOut, MDG.A(offsetInOut));
                                JDG.A(scanOffsetInOut, KDG.A(offsetInOut));
                                HDG.A(scanOffsetInOut, IDG.A(offsetInOut));
                                FDG.A(scanOffsetInOut, GDG.A(offsetInOut));
                                DDG.A(scanOffsetInOut, EDG.A(offsetInOut));
                                CDG.A(character, scanOffsetInOut);
                            }
                            break;
                        }
                        case 3:
                        {
                            var helix = pattern as FrameworkHatchPatternHelix;
                            if (!AAG.A(helix))
                            {
                                var scanHelix = JFG.A();
                                RDG.A(scanHelix, SDG.A(helix));
                                HFG.A(scanHelix, IFG.A(helix));
                                FFG.A(scanHelix, GFG.A(helix));
                                DFG.A(scanHelix, EFG.A(helix));
                                BFG.A(scanHelix, CFG.A(helix));
                                AFG.A(scanHelix, EDG.A(helix));
                                CDG.A(character, scanHelix);
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                patternEnumerator.Dispose();
            }

            return character;
        }

        /// <summary>
        /// Applies the change in place, so only characters created after it take the new value.
        /// </summary>
        private void OnTextStateChange(object sender, TextStateChangeEventArgs e)
        {
            KGG.A(this.currentSetting, MGG.A(e), LGG.A(e));
        }

        /// <summary>
        /// Reports hatching when the shape has any pattern of its own, otherwise when any character
        /// has hatch patterns.
        /// </summary>
        private bool HasCharacterHatching(TextShape A)
        {
            var result = YME.A(1636) != 0;

            // Only the first move of the shape's pattern enumerator is checked, so one shape-level
            // pattern settles the answer without looking at the characters.
            if (QNE.A(EGF.A(USF.A(A))))
            {
                result = YME.A(1640) != 0;
            }
            else
            {
                var characterEnumerator = QSF.A(RSF.A(A));
                try
                {
                    while (QNE.A(characterEnumerator))
                    {
                        var character = PSF.A(characterEnumerator);
                        result = HasHatchPatterns(character);
                        // The scan stops at the first character with patterns, since one is
                        // enough.
                        if (result)
                        {
                            break;
                        }
                    }
                }
                finally
                {
                    if (characterEnumerator != null)
                    {
                        PNE.A(characterEnumerator);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// A null list keeps the starting value; only a count above the YME threshold changes the
        /// result.
        /// </summary>
        private bool HasHatchPatterns(Character A)
        {
            var result = YME.A(1644) != 0;

            IList<FrameworkHatchPattern> patterns = GetHatchPatterns(A);

            if (patterns != null)
            {
                if (NGG.A(patterns) > YME.A(1648))
                {
                    result = YME.A(1652) != 0;
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the value the SKE accessor returns for the name _hatchPatterns; a missing value or
        /// one of another type gives null.
        /// </summary>
        private List<FrameworkHatchPattern> GetHatchPatterns(Character A)
        {
            var accessor = new SKE(A);
            return accessor.A("_hatchPatterns") as List<FrameworkHatchPattern>;
        }
    }
}
