/*
 * Keeps a fixed catalogue of named Unicode character blocks, each with a selected flag, plus any
 * custom start/end ranges, and turns the selected ones into the forms other code consumes. The
 * constructor fills the catalogue in ascending code-point order with every entry off.
 * SetSelections and Deserialize switch entries on and append custom entries, while SelectionCount,
 * EmbedIndexCollection, GetEmbedIndexArray and Serialize read back only the selected entries, in
 * list order. A flat int array of start/end pairs, or a single -1 for "nothing selected", is the
 * shape GetEmbedIndexArray produces and SetSelections accepts. Clone copies the list entry by
 * entry, custom entries included.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;

namespace ScanMaster.Data.Project
{
    /// <summary>
    /// The entry list is the only state the class holds, and its order sets the order of every
    /// output. The property hands out that same collection rather than a copy, so adding, removing
    /// or toggling entries through it shows up directly in SelectionCount, the index array and
    /// serialization.
    /// </summary>
    public class EmbeddingFontRangeData
    {
//=================================
// Members
//=================================
        private Collection<EmbeddingUnicodeSubRange> embeddingUnicodeSubRangeList;

//=================================
// Properties
//=================================
        public Collection<EmbeddingUnicodeSubRange> EmbeddingUnicodeSubRangeList
        {
            get { return embeddingUnicodeSubRangeList; }
        }
        /// <summary>
        /// Counts the entries whose Selected flag is on by walking the whole list on each call.
        /// With Basic Latin and Greek selected it returns 2, which is the count GetEmbedIndexArray
        /// expects as its argument.
        /// </summary>
        public int SelectionCount
        {
            get
            {
                int count = 0;
                foreach (EmbeddingUnicodeSubRange item in embeddingUnicodeSubRangeList)
                    if (item.Selected)
                        count++;
                return count;
            }
        }
        /// <summary>
        /// Builds a new collection holding one new UnicodeRange per selected entry, in list order,
        /// with the start and end characters copied in. Edits to the returned objects or collection
        /// therefore do not touch the catalogue.
        /// </summary>
        public Collection<UnicodeRange> EmbedIndexCollection
        {
            get
            {
                int count = SelectionCount;
                Collection<UnicodeRange> embedIndexCollection = null;
                // When nothing is selected the property returns null rather than an empty
                // collection, so callers must check for null before iterating.
                if (count != 0)
                {
                    embedIndexCollection = new Collection<UnicodeRange>();
                    foreach (EmbeddingUnicodeSubRange item in embeddingUnicodeSubRangeList)
                        if (item.Selected)
                        {
                            UnicodeRange unicodeRange = new UnicodeRange();
                            unicodeRange.StartingCharacter = item.UnicodeRange.StartingCharacter;
                            unicodeRange.EndingCharacter = item.UnicodeRange.EndingCharacter;
                            embedIndexCollection.Add(unicodeRange);
                        }
                }
                return embedIndexCollection;
            }
        }

//=================================
// Construction / Destruction
//=================================
        public EmbeddingFontRangeData()
        {
            // Each entry takes a start character, an end character, a localized display name and
            // an initial Selected value. All 88 standard entries start unselected, and the order
            // in which they are added here is the order in which selected ranges appear in every
            // output.
            embeddingUnicodeSubRangeList = new Collection<EmbeddingUnicodeSubRange>();
            // Start points rise from one entry to the next and no two entries overlap. There are
            // gaps where no block is listed; for example, nothing covers the characters between
            // 0x04FF and 0x0530.
            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0000, (char)0x007F,
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_BasicLatin, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0080, (char)0x00FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Latin1Supplement, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0100, (char)0x017F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_LatinExtendedA, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0180, (char)0x024F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_LatinExtendedB, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0250, (char)0x02AF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_IPAExtensions, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x02B0, (char)0x02FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_SpacingModifierLetters, false));
            
            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0300, (char)0x036F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_CombiningDiacriticalMarks, false));
            
            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0370, (char)0x03FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Greek, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0400, (char)0x04FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Cyrillic, false));
            
            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0530, (char)0x058F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Armenian, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0590, (char)0x05FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Hebrew, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0600, (char)0x06FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Arabic, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0700, (char)0x074F,
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Syriac, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0780, (char)0x07BF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Thaana, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0900, (char)0x097F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Devanagari, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0980, (char)0x09FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Bengali, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0A00, (char)0x0A7F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Gurmukhi, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0A80, (char)0x0AFF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Gujarati, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0B00, (char)0x0B7F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Oriya, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0B80, (char)0x0BFF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Tamil, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0C00, (char)0x0C7F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Telugu, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0C80, (char)0x0CFF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Kannada, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0D00, (char)0x0D7F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Malayalam, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0D80, (char)0x0DFF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Sinhala, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0E00, (char)0x0E7F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Thai, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0E80, (char)0x0EFF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Lao, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x0F00, (char)0x0FFF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Tibetan, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x1000, (char)0x109F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Myanmar, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x10A0, (char)0x10FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Georgian, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x1100, (char)0x11FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_HangulJamo, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x1200, (char)0x137F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Ethiopic, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x13A0, (char)0x13FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Cherokee, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x1400, (char)0x167F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_UnifiedCanadianAboriginalSyllabics, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x1680, (char)0x169F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Ogham, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x16A0, (char)0x16FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Runic, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x1780, (char)0x17FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Khmer, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x1800, (char)0x18AF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Mongolian, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x1E00, (char)0x1EFF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_LatinExtendedAdditional, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x1F00, (char)0x1FFF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_GreekExtended, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x2000, (char)0x206F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_GeneralPunctuation, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x2070, (char)0x209F,
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_SuperscriptsAndSubscripts, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x20A0, (char)0x20CF,
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_CurrencySymbols, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x20D0, (char)0x20FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_CombiningMarksForSymbols, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x2100, (char)0x214F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_LetterlikeSymbols, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x2150, (char)0x218F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_NumberForms, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x2190, (char)0x21FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Arrows, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x2200, (char)0x22FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_MathematicalOperators, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x2300, (char)0x23FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_MiscellaneousTechnical, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x2400, (char)0x243F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_ControlPictures, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x2440, (char)0x245F,
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_OpticalCharacterRecognition, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x2460, (char)0x24FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_EnclosedAlphanumerics, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x2500, (char)0x257F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_BoxDrawing, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x2580, (char)0x259F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_BlockElements, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x25A0, (char)0x25FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_GeometricShapes, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x2600, (char)0x26FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_MiscellaneousSymbols, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x2700, (char)0x27BF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Dingbats, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x2800, (char)0x28FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_BraillePatterns, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x2E80, (char)0x2EFF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_CJKRadicalsSupplement, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x2F00, (char)0x2FDF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_KangxiRadicals, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x2FF0, (char)0x2FFF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_IdeographicDescriptionCharacters, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x3000, (char)0x303F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_CJKSymbolsAndPunctuation, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x3040, (char)0x309F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Hiragana, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x30A0, (char)0x30FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Katakana, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x3100, (char)0x312F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Bopomofo, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x3130, (char)0x318F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_HangulCompatibilityJamo, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x3190, (char)0x319F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Kanbun, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x31A0, (char)0x31BF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_BopomofoExtended, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x3200, (char)0x32FF,
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_EnclosedCJKLettersAndMonths, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x3300, (char)0x33FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_CJKCompatibility, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x3400, (char)0x4DB5,
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_CJKUnifiedIdeographsExtensionA, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0x4E00, (char)0x9FFF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_CJKUnifiedIdeographs, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0xA000, (char)0xA48F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_YiSyllables, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0xA490, (char)0xA4CF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_YiRadicals, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0xAC00, (char)0xD7A3, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_HangulSyllables, false));

            // The three surrogate entries together cover 0xD800 through 0xDFFF with no gaps, and
            // like every bound in this list each value fits in a single 16-bit char.
            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0xD800, (char)0xDB7F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_HighSurrogates, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0xDB80, (char)0xDBFF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_HighPrivateUseSurrogates, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0xDC00, (char)0xDFFF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_LowSurrogates, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0xE000, (char)0xF8FF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_PrivateUse, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0xF900, (char)0xFAFF,
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_CJKCompatibilityIdeographs, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0xFB00, (char)0xFB4F,
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_AlphabeticPresentationForms, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0xFB50, (char)0xFDFF,
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_ArabicPresentationFormsA, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0xFE20, (char)0xFE2F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_CombiningHalfMarks, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0xFE30, (char)0xFE4F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_CJKCompatibilityForms, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0xFE50, (char)0xFE6F, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_SmallFormVariants, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0xFE70, (char)0xFEFE,
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_ArabicPresentationFormsB, false));

            // This entry covers the single character 0xFEFF, with start and end equal. It sits
            // between the entry ending at 0xFEFE and the one starting at 0xFF00.
            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0xFEFF, (char)0xFEFF, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Specials, false));

            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0xFF00, (char)0xFFEF,
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_HalfwidthAndFullwidthForms, false));

            // The last standard entry stops at 0xFFFD, so no standard entry reaches 0xFFFE or
            // 0xFFFF.
            embeddingUnicodeSubRangeList.Add(new EmbeddingUnicodeSubRange((char)0xFFF0, (char)0xFFFD, 
                LocalizingResources.DynamicUIData_EmbeddingFontRangeData_Specials2, false));
        }

//=================================
// Public interface
//=================================
        public void SetSelections(int[] selections, bool standardRangesOnly)
        {
            // Only proceed if there is some data...
            if (selections == null)
                return;

            // A null or empty array leaves every entry as it was. Otherwise the array is read as
            // start/end pairs at even and odd indexes, except that -1 in the first slot means
            // clear.
            if (selections.Length == 0)
                return;

            // If the -1 flag is set, then we need to turn off all the selections...
            if (selections[0] == -1)
            {
                // Only the first element is checked for -1. This turns off Selected on every
                // entry, standard and custom alike, but removes nothing, so custom entries stay in
                // the list unselected.
                foreach (EmbeddingUnicodeSubRange range in this.EmbeddingUnicodeSubRangeList)
                    if (range.Selected)
                        range.Selected = false;
            }
            else    // Otherwise select the specified ranges...
            {
                // If we don't need to process the custom ranges then we can just turn the
                // standard ranges on that were supplied in the list...
                if (standardRangesOnly == true)
                {
                    // This branch only turns entries on. Entries not named in the array keep their
                    // current Selected value, custom entries are neither removed nor added, and a
                    // pair that no entry accepts is ignored.
                    for (int i = 0; i < selections.Length; i += 2)
                    {
                        // Each pair selects at most one entry: the first in list order that
                        // ValueInMySet accepts. The break stops the search, so a later entry that
                        // would also match stays untouched.
                        foreach (EmbeddingUnicodeSubRange range in this.EmbeddingUnicodeSubRangeList)
                            if (range.ValueInMySet(selections[i], selections[i + 1]))
                            {
                                // Setting Selected on an entry that is already selected changes
                                // nothing, so a pair listed twice still yields one selection.
                                range.Selected = true;
                                break;
                            }
                    }
                }
                else    // We need to process the custom ranges as well ...
                {
                    // Delete any custom ranges that we may have, since we will reconstruct them...
                    for (int i = embeddingUnicodeSubRangeList.Count - 1; i >= 0; i--)
                        if (embeddingUnicodeSubRangeList[i].CustomRange)
                            embeddingUnicodeSubRangeList.RemoveAt(i);

                    // Now process the selections...
                    for (int i = 0; i < selections.Length; i += 2)
                    {
                        // By this point every custom entry has been removed, walking the indexes
                        // downward so that RemoveAt never shifts an entry not yet checked.
                        // Standard entries keep their Selected value, so the array adds to the
                        // existing selection rather than replacing it.
                        bool foundStandardRange = false;

                        foreach (EmbeddingUnicodeSubRange range in this.EmbeddingUnicodeSubRangeList)
                        {
                            // The pair is checked against the whole list with ValueIsMySet. That
                            // includes custom entries appended by earlier pairs in this same call,
                            // so a repeated pair can be accepted by the custom entry made for its
                            // first occurrence.
                            if (range.ValueIsMySet(selections[i], selections[i + 1]))
                            {
                                foundStandardRange = true;
                                range.Selected = true;
                                break;
                            }
                        }

                        // A pair that no entry accepts becomes a custom entry whose bounds are the
                        // pair's values cast to char. In the default unchecked context a value
                        // above 0xFFFF keeps only its low 16 bits, so 0x10041 becomes 0x0041.
                        if (foundStandardRange == false)
                        {
                            // We have custom range, note that we don't set the selected state because
                            // it is already set when we created the object...
                            EmbeddingUnicodeSubRange range = new EmbeddingUnicodeSubRange((char)selections[i],
                                (char)selections[i + 1], "CustomRange", true);
                            // The CustomRange flag lets the next call with standardRangesOnly
                            // false remove this entry again. Deserialize checks the same flag on
                            // each entry it reads to decide between appending the entry and
                            // matching it to a standard one.
                            range.CustomRange = true;
                            // Appending places custom entries after all standard entries, so they
                            // come last in GetEmbedIndexArray, EmbedIndexCollection and the
                            // serialized stream.
                            embeddingUnicodeSubRangeList.Add(range);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Flattens the selected entries into start/end pairs in list order. selectionCount must
        /// equal SelectionCount, because the array is sized from the argument rather than from the
        /// list. With Basic Latin and Greek selected and a count of 2, the result is {0x0000,
        /// 0x007F, 0x0370, 0x03FF}, that is {0, 127, 880, 1023}.
        /// </summary>
        public int[] GetEmbedIndexArray(int selectionCount)
        {
            int[] indexArray;

            // A count of zero yields the one-element array {-1}. SetSelections treats that same
            // marker as "clear every selection", so this method's output can be fed straight back
            // into it.
            if (selectionCount == 0)
            {
                indexArray = new int[1];
                indexArray[0] = -1;
            }
            else
            {
                int j = 0;
                // Each selected entry takes two slots, so a count of 3 gives a six-element array.
                indexArray = new int[selectionCount * 2];
                foreach (EmbeddingUnicodeSubRange range in this.EmbeddingUnicodeSubRangeList)
                    if (range.Selected)
                    {
                        // The start and end chars widen to int implicitly, so each slot holds the
                        // character's numeric value. j advances by two for each selected entry.
                        indexArray[j++] = range.UnicodeRange.StartingCharacter;
                        indexArray[j++] = range.UnicodeRange.EndingCharacter;
                    }
            }
            return indexArray;
        }
        #region Serialization interface
        /// <summary>
        /// Writes an int count of the selected entries, then each selected entry's own serialized
        /// form in list order. Unselected entries are not written at all, so with nothing selected
        /// the stream holds only the count 0.
        /// </summary>
        public void Serialize(System.IO.BinaryWriter writer)
        {
            // Write out the number of items that we are going to serialize...
            int count = 0;
            // The count uses the same Selected test as the write loop below, so the number written
            // matches the number of entries that follow it.
            if (embeddingUnicodeSubRangeList != null)
                foreach (EmbeddingUnicodeSubRange item in embeddingUnicodeSubRangeList)
                    if (item.Selected)
                        count++;
            // BinaryWriter.Write(int) writes the count as four bytes, which is what ReadInt32 in
            // Deserialize reads back.
            writer.Write(count);

            // Now write out the individual values...
            foreach (EmbeddingUnicodeSubRange item in embeddingUnicodeSubRangeList)
                if (item.Selected)
                    item.Serialize(writer);
        }
        /// <summary>
        /// Reads a count followed by that many entries, the layout Serialize writes, and passes
        /// currentVersion through to each entry's own Deserialize. It only adds and turns on: no
        /// existing selection is cleared and no existing custom entry is removed, so loading into
        /// an object that already has selections merges the two.
        /// </summary>
        public void Deserialize(System.IO.BinaryReader reader, float currentVersion)
        {
            // Read in the count...
            int count = reader.ReadInt32();

            // Read in all the individual values...
            List<EmbeddingUnicodeSubRange> tempList = new List<EmbeddingUnicodeSubRange>();
            // All entries are read before any is applied, so if reading fails partway the list has
            // not yet been changed. A count of 0 reads nothing more and leaves the list as it was.
            for (int i = 0; i < count; i++)
            {
                EmbeddingUnicodeSubRange range = new EmbeddingUnicodeSubRange();
                range.Deserialize(reader, currentVersion);
                tempList.Add(range);
            }

            // Now set everything in our list...
            if (tempList.Count > 0)
            {
                // Entries are applied in stream order, which is the order Serialize wrote them, so
                // custom entries are appended in their saved order.
                for (int i = 0; i < tempList.Count; i++)
                {
                    // A non-custom entry that matches no list entry by name or by bounds is
                    // skipped without being added. Blocks missing from the current catalogue are
                    // therefore lost on load.
                    EmbeddingUnicodeSubRange tempRange = tempList[i];
                    //Look at the CustomRange property.
                    //If we have a Custom Range, we need to create a new entry and set its values to those of the deserialized entry.
                    //If the entry in the list is not a custom range, then we need to set the appropriate values.
                    if (tempRange.CustomRange)
                    {
                        //this is a custom range, so we can just set its values to ours, then add it to the list.
                        tempRange.Selected = true;
                        // The read object itself goes into the list. Selected is forced on because
                        // Serialize writes only selected entries.
                        embeddingUnicodeSubRangeList.Add(tempRange);
                    }
                    else
                    {
                        //Locate the appropriate range.
                        for (int j = 0; j < embeddingUnicodeSubRangeList.Count; j++)
                        {
                            // Standard entries are matched by their stored name or by their bounds,
                            // not by position, so a saved entry restores only the entry it matches.
                            // Its start and end overwrite that entry's bounds, so a loaded project
                            // can widen or narrow a standard block.
                            if (embeddingUnicodeSubRangeList[j].UnicodeSubRangeName == tempRange.UnicodeSubRangeName ||
                                (!embeddingUnicodeSubRangeList[j].CustomRange &&
                                 embeddingUnicodeSubRangeList[j].ValueIsMySet(tempRange.UnicodeRange.StartingCharacter, tempRange.UnicodeRange.EndingCharacter)))
                            {
                                //we found the range, set it's range information
                                embeddingUnicodeSubRangeList[j].UnicodeRange.StartingCharacter = tempRange.UnicodeRange.StartingCharacter;
                                // Both bounds are copied before Selected is set, so
                                // GetEmbedIndexArray and EmbedIndexCollection afterwards report
                                // the saved bounds rather than the constructor's.
                                embeddingUnicodeSubRangeList[j].UnicodeRange.EndingCharacter = tempRange.UnicodeRange.EndingCharacter;
                                //Set the selection to on for this element.
                                embeddingUnicodeSubRangeList[j].Selected = true;
                                // Only the first matching entry is updated.
                                break;
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region Copying interface
        /// <summary>
        /// Makes a copy whose list holds a Clone of each entry, in the same order and with custom
        /// entries included. The new object's constructor first builds the standard catalogue,
        /// which the next line replaces with an empty list, so the copy's contents come only from
        /// this object and not from the defaults.
        /// </summary>
        public EmbeddingFontRangeData Clone()
        {
            EmbeddingFontRangeData newObj = new EmbeddingFontRangeData();
            newObj.embeddingUnicodeSubRangeList = new Collection<EmbeddingUnicodeSubRange>();
            for (int i = 0; i < this.embeddingUnicodeSubRangeList.Count; i++)
            {
                EmbeddingUnicodeSubRange newRange = this.embeddingUnicodeSubRangeList[i].Clone();
                newObj.embeddingUnicodeSubRangeList.Add(newRange);
            }
            return newObj;
        }
        #endregion
    }
}
