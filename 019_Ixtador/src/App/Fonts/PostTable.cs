/*
 * Reads the PostScript post table header and builds a map from glyph name to glyph index. The
 * version is turned into an integer (1.0 becomes 10, 2.0 becomes 20) to choose how names are
 * found. Format 1.0 uses the 258 standard names in order, format 2.0 lists a name index per glyph
 * with custom names stored as length-prefixed strings, the branch for version 23 adds per-glyph
 * signed byte offsets, format 3.0 has no names, and any other version throws.
 */
using System;
using System.Collections;
using Ixtador.Conversion.Files.Readers;
using Ixtador.Conversion.Files.Readers.PS;
using Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts.TtfTables;

namespace App.Fonts
{
    /// <summary>
    /// PostScript post table.
    /// </summary>
    sealed class PostTable
    {
        private float italicAngle;
        private short underlinePos;
        private short underlineThickness;
        /// <summary>
        /// Keys are glyph names and values are glyph indices; when two glyphs share a name, the
        /// first one is kept.
        /// </summary>
        private Hashtable postNames;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fontFile2Reader"></param>
        public PostTable(BinaryFontReader fontFile2Reader)
        {
            postNames = new Hashtable();
            // A result of 0 means no post table, which leaves the name map empty.
            int tableOffset = fontFile2Reader.SeekToTable(TableType.Post);

            //Format 2.0 also includes a list of Pascal (Pstring==1st byte length) style strings
            //that specify additonal glyph names.

            //Format 2.5:  obsolete
            //Format 3.0 doesn't include PostScript names.

            string[] MacintoshGlyphNames = new string[258]{
			".notdef",
			".null",
			"nonmarkingreturn",
			"space",
			"exclam",
			"quotedbl",
			"numbersign",
			"dollar",
			"percent",
			"ampersand",
			"quotesingle",
			"parenleft",
			"parenright",
			"asterisk",
			"plus",
			"comma",
			"hyphen",
			"period",
			"slash",
			"zero",
			"one",
			"two",
			"three",
			"four",
			"five",
			"six",
			"seven",
			"eight",
			"nine",
			"colon",
			"semicolon",
			"less",
			"equal",
			"greater",
			"question",
			"at",
			"A",
			"B",
			"C",
			"D",
			"E",
			"F",
			"G",
			"H",
			"I",
			"J",
			"K",
			"L",
			"M",
			"N",
			"O",
			"P",
			"Q",
			"R",
			"S",
			"T",
			"U",
			"V",
			"W",
			"X",
			"Y",
			"Z",
			"bracketleft",
			"backslash",
			"bracketright",
			"asciicircum",
			"underscore",
			"grave",
			"a",
			"b",
			"c",
			"d",
			"e",
			"f",
			"g",
			"h",
			"i",
			"j",
			"k",
			"l",
			"m",
			"n",
			"o",
			"p",
			"q",
			"r",
			"s",
			"t",
			"u",
			"v",
			"w",
			"x",
			"y",
			"z",
			"braceleft",
			"bar",
			"braceright",
			"asciitilde",
			"Adieresis",
			"Aring",
			"Ccedilla",
			"Eacute",
			"Ntilde",
			"Odieresis",
			"Udieresis",
			"aacute",
			"agrave",
			"acircumflex",
			"adieresis",
			"atilde",
			"aring",
			"ccedilla",
			"eacute",
			"egrave",
			"ecircumflex",
			"edieresis",
			"iacute",
			"igrave",
			"icircumflex",
			"idieresis",
			"ntilde",
			"oacute",
			"ograve",
			"ocircumflex",
			"odieresis",
			"otilde",
			"uacute",
			"ugrave",
			"ucircumflex",
			"udieresis",
			"dagger",
			"degree",
			"cent",
			"sterling",
			"section",
			"bullet",
			"paragraph",
			"germandbls",
			"registered",
			"copyright",
			"trademark",
			"acute",
			"dieresis",
			"notequal",
			"AE",
			"Oslash",
			"infinity",
			"plusminus",
			"lessequal",
			"greaterequal",
			"yen",
			"mu",
			"partialdiff",
			"summation",
			"product",
			"pi",
			"integral",
			"ordfeminine",
			"ordmasculine",
			"Omega",
			"ae",
			"oslash",
			"questiondown",
			"exclamdown",
			"logicalnot",
			"radical",
			"florin",
			"approxequal",
			"Delta",
			"guillemotleft",
			"guillemotright",
			"ellipsis",
			"nonbreakingspace",
			"Agrave",
			"Atilde",
			"Otilde",
			"OE",
			"oe",
			"endash",
			"emdash",
			"quotedblleft",
			"quotedblright",
			"quoteleft",
			"quoteright",
			"divide",
			"lozenge",
			"ydieresis",
			"Ydieresis",
			"fraction",
			"currency",
			"guilsinglleft",
			"guilsinglright",
			"fi",
			"fl",
			"daggerdbl",
			"periodcentered",
			"quotesinglbase",
			"quotedblbase",
			"perthousand",
			"Acircumflex",
			"Ecircumflex",
			"Aacute",
			"Edieresis",
			"Egrave",
			"Iacute",
			"Icircumflex",
			"Idieresis",
			"Igrave",
			"Oacute",
			"Ocircumflex",
			"apple",
			"Ograve",
			"Uacute",
			"Ucircumflex",
			"Ugrave",
			"dotlessi",
			"circumflex",
			"tilde",
			"macron",
			"breve",
			"dotaccent",
			"ring",
			"cedilla",
			"hungarumlaut",
			"ogonek",
			"caron",
			"Lslash",
			"lslash",
			"Scaron",
			"scaron",
			"Zcaron",
			"zcaron",
			"brokenbar",
			"Eth",
			"eth",
			"Yacute",
			"yacute",
			"Thorn",
			"thorn",
			"minus",
			"multiply",
			"onesuperior",
			"twosuperior",
			"threesuperior",
			"onehalf",
			"onequarter",
			"threequarters",
			"franc",
			"Gbreve",
			"gbreve",
			"Idotaccent",
			"Scedilla",
			"scedilla",
			"Cacute",
			"cacute",
			"Ccaron",
			"ccaron",
			"dcroat"
		};

            // The standard name list above is indexed by standard name number, and name 0 is the
            // missing-glyph name.
            if (tableOffset != 0)
            {
                float version = fontFile2Reader.ReadFixed(); //read 32 bit number
                // Scaling by 10 and truncating turns the fixed version into a small integer, for
                // example 2.0 into 20 and 3.0 into 30.
                int v = (int)(version * 10.0f);
                italicAngle = fontFile2Reader.ReadFixed();    // italic angle readFixed().
                underlinePos = fontFile2Reader.ReadTableShort();     //
                underlineThickness = fontFile2Reader.ReadTableShort();// underlineThickness.

                // Five 32-bit fields are read only to move past them; together with the fields
                // above they make a 32-byte header, after which the format 2.0 data begins.
                int xp1 = fontFile2Reader.ReadUInt32();
                int xp2 = fontFile2Reader.ReadUInt32();
                int xp3 = fontFile2Reader.ReadUInt32();

                int nGlyf = fontFile2Reader.ReadUInt32();
                int buffIN = fontFile2Reader.ReadUInt32();

                if (v == 10)
                {
                    // Version 1.0 maps each standard name to its own position, so glyph i is named
                    // by entry i.
                    for (int i = 0; i < 258; i++)
                    {
                        postNames.Add(MacintoshGlyphNames[i], i);
                    }
                }
                if (v == 20)
                {
                    // The format 2.0 data starts with a glyph count and one 16-bit name index per
                    // glyph.
                    int numberOfGlyphs = fontFile2Reader.ReadUInt16();
                    int[] glyphNameIndex = new int[numberOfGlyphs];
                    int numNewGlyphs = 0;
                    for (int i = 0; i < numberOfGlyphs; i++)
                    {
                        glyphNameIndex[i] = fontFile2Reader.ReadUInt16();
                        // Indices from 258 to 32767 refer to custom names stored after the index
                        // array and are only counted in this pass.
                        if (glyphNameIndex[i] > 257 & glyphNameIndex[i] < 32768)
                        {
                            numNewGlyphs++;
                        }
                        else if (glyphNameIndex[i] < 258 && !postNames.Contains(MacintoshGlyphNames[glyphNameIndex[i]]))
                        {
                            // Indices below 258 name a standard glyph; a name already present
                            // keeps its earlier glyph.
                            postNames.Add(MacintoshGlyphNames[glyphNameIndex[i]], i);
                        }
                    }
                    // Custom strings are read in file order, so custom name n sits at
                    // newGlyphNames[n].
                    string[] newGlyphNames = new string[numberOfGlyphs];
                    for (int i = 0; i < numNewGlyphs; i++)
                    {
                        newGlyphNames[i] = fontFile2Reader.ReadPascalString();
                    }
                    for (int i = 0; i < numberOfGlyphs; i++)
                    {
                        if ((glyphNameIndex[i] > 257 && glyphNameIndex[i] < 32768))
                        {
                            // Index 258 maps to the first custom string. For example, indices [0,
                            // 3, 258] give .notdef to glyph 0, space to glyph 1 and the first
                            // stored string to glyph 2.
                            if (!postNames.Contains(newGlyphNames[glyphNameIndex[i] - 258]))
                            {
                                postNames.Add(newGlyphNames[glyphNameIndex[i] - 258], i);
                            }
                        }
                    }
                }
                else if (v == 23)
                {
                    //Format 2.5 is stored as 0x00025000, which reads as 2.3125
                    int numGlyphs = fontFile2Reader.ReadUInt16();
                    int[] offsets = new int[numGlyphs];
                    for (int i = 0; i < numGlyphs; i++)
                    {
                        offsets[i] = (sbyte)fontFile2Reader.ReadSignedByte();
                        // The byte is a signed offset from the glyph's own position into the
                        // standard list; Hashtable.Add throws on a name already present, since
                        // this branch does no Contains check.
                        postNames.Add(MacintoshGlyphNames[offsets[i] + i], i);
                    }
                }
                else if (v == 10)
                {
                    //Format 1.0 uses the standard Macintosh glyph order
                }
                else if (v == 30)
                {
                    //Format 3.0 specifies that no PostScript glyph names are provided
                }
                else
                {
                    // Versions outside 10, 20, 23 and 30 are rejected; the empty branches for 10
                    // and 30 exist only to keep those versions out of this throw.
                    throw new FileReadingException(MessageStrings.TablePostInvalid);
                }
            }
        }
    }
}
