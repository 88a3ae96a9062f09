/*
 * Renders one glyph of a PDF Type 3 font into a Bitmap when the glyph's procedure holds an inline
 * image. The caller first sets CurrentFontProperties. GetOutlines then finds the glyph procedure
 * for a character and reads the advance width, x shift and image parameters from the text before
 * "BI" into the static InlineImage. It decodes the bytes that follow "BI" through FilterMethod,
 * and GenerateBitmapFormImageDataArray copies the result row by row into a bitmap and saves a copy
 * to disk. The font, xShift and InlineImage are static, so every call reads and overwrites state
 * shared by all callers.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using App.Fonts;
using Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts.TtfTables;

namespace Ixtador.Conversion.Files.Readers.PS.Pdf.Fonts
{
    public sealed class PdfTypeThreeFonts
    {
        /// <summary>
        /// The private constructor keeps the class from being instantiated; everything is reached
        /// through static members.
        /// </summary>
        private PdfTypeThreeFonts()
        {
        }

        #region Public methods

        /// <summary>
        /// Shift the character to the Xco-ordinate.
        /// </summary>
        private static int xShift;

        /// <summary>
        /// Hashtable containing pdf characters and type3 pdf character descriptions as strings. 
        /// </summary>
        private static LoadedFont _CharacterDictionary;

        /// <summary>
        /// This property gets a value xo-ordinate shift. 
        /// </summary>
        public static int XShift
        {
            get { return xShift; }
            // Holds the value last read for the TranslateX keyword; GetOutlines writes it only
            // when that keyword is present, so otherwise it keeps the previous glyph's value.
            set { xShift = value; }
        }

        /// <summary>
        /// Hashtable containing pdf characters and type3 pdf character descriptions as strings. 
        /// </summary>
        internal static LoadedFont CurrentFontProperties
        {
            // This property is write-only and must be set before GetOutlines is called, because
            // GetOutlines reads the font without a null check and would throw
            // NullReferenceException.
            set { _CharacterDictionary = value; }
        }
        
        /// <summary>
        /// This method returns the outlines for the character type3font data.
        /// </summary>
        /// <param name="characterValue">character value</param>
        /// <param name="horiDisplacement">A value from character Display Coordinate</param>
        public static Image GetOutlines(char characterValue, ref int horiDisplacement)
        {
            // The character's numeric code (for example, 'A' gives 65) serves both as a decimal
            // CharProcs key and as an index into Differences.
            int desiredByte = characterValue;
            string charString = string.Empty;
            
            // A procedure keyed by the decimal code is used directly; otherwise the code indexes
            // the Differences array to get the name under which the procedure is stored.
            if (!_CharacterDictionary.CharProcs.ContainsKey(desiredByte.ToString(CultureInfo.InvariantCulture)))
            {
                string[] encoding = _CharacterDictionary.Differences;
                // A code past the end of Differences throws IndexOutOfRangeException, and a null
                // entry makes the ToString below throw.
                Object characterValueObject = encoding.GetValue(desiredByte);

                charString = characterValueObject.ToString();
            }
            else
            {
                charString = desiredByte.ToString(CultureInfo.InvariantCulture);
            }

            Hashtable CharacterDefinations = _CharacterDictionary.CharProcs;
            string Dvalue;
            // The Hashtable indexer returns null for a missing key, so an unknown name throws
            // NullReferenceException here.
            Dvalue = CharacterDefinations[charString].ToString();
            string charBlock = Dvalue;

            int i = 0;
            string data = string.Empty;
            string imageDefinitions = string.Empty;
            int count = 0;

            byte[] dataByteArray;
            // Ordinal IndexOf finds the first occurrence anywhere in the procedure text, so these
            // mark the first "BI" and the first "ID".
            int startIndex = charBlock.IndexOf("BI", StringComparison.Ordinal);
            int dataStartIndex = charBlock.IndexOf("ID", StringComparison.Ordinal);

            // A procedure without both markers yields null instead of a bitmap.
            if (startIndex == -1 || dataStartIndex == -1)
            {
                return null;
            }

            // Moves the end of the segment back to the last newline before "ID"; if no newline is
            // found above index 0, the end stays at "ID" itself.
            for (int index = dataStartIndex; index > 0; index--)
            {
                if (charBlock[index] == '\n')
                {
                    dataStartIndex = index;
                    break;
                }
            }

            // Everything before "BI" is the operator text that is tokenized for parameters below.
            data = charBlock.Substring(0, startIndex);
            // Takes the text from just after "BI" up to the end found above; if that end lies
            // before startIndex + 2, the length is negative and Substring throws
            // ArgumentOutOfRangeException.
            string unencodedData = charBlock.Substring(startIndex + 2, dataStartIndex - (startIndex + 2));
            // TrimStart with an empty array removes leading white space.
            imageDefinitions = unencodedData.TrimStart(new char[] { });

            dataByteArray = new byte[imageDefinitions.Length];
            count = 0;

            // Each char is cast to a byte, which keeps only its low eight bits, so the string
            // becomes the raw byte input for the decoder.
            foreach (char desiredCharacterValue in imageDefinitions)
            {
                dataByteArray[count++] = (byte)desiredCharacterValue;
            }

            // foreach enumerates the original string while data is reassigned with insertions, and
            // i is bumped for each inserted space so it keeps tracking positions in the growing
            // copy. The added spaces separate "/", "<", ">" and newlines from neighbouring text so
            // that Split(' ') yields tokens.
            foreach (Char c in data)
            {
                if (c == '/' || c == '<' || c == '>' || c == '\n')
                {
                    if (i < data.Length - 1 && data[i + 1] != ' ')
                    {
                        data = data.Insert(i + 1, " ");
                        ++i;
                    }

                    if ((i > 0) && (i <= data.Length) && data[i - 1] != ' ')
                    {
                        data = data.Insert(i - 1, " ");
                        ++i;
                    }
                }
                ++i;
            }
            // Runs of spaces produce empty tokens, which find no match in the keyword lookup
            // below.
            string[] imageParamDefinitions = data.Split(' ');

            // FlateDecode is the default used when no Filter keyword is found.
            InlineImage.Filter = "/FlateDecode";

            for (int index = 0; index < imageParamDefinitions.Length; index++)
            {
                string pdfImageParam = imageParamDefinitions[index];
                PdfImageParams param;
                if (imageParamDefinitions[index] != null)
                {
                    // Tokens that are not known keywords are skipped, so only keywords drive the
                    // switch.
                    if (!ImageParamDictionary.ParamDictionary.TryGetValue(pdfImageParam, out param))
                    {
                        continue;
                    }
                    switch (param)
                    {
                        // Width keywords read operands that come before them: for tokens "500",
                        // "0" followed by the keyword, horiDisplacement becomes 500. A keyword
                        // with fewer than two (or six) tokens before it throws
                        // IndexOutOfRangeException, and a non-integer operand throws
                        // FormatException.
                        case PdfImageParams.CharWidth:
                            horiDisplacement = Convert.ToInt32(imageParamDefinitions[index - 2], CultureInfo.InvariantCulture);
                            break;
                        case PdfImageParams.CharWidthAndBoundingBox:
                            horiDisplacement = Convert.ToInt32(imageParamDefinitions[index - 6], CultureInfo.InvariantCulture);
                            break;
                        case PdfImageParams.TranslateX:
                            xShift = Convert.ToInt32(imageParamDefinitions[index - 2], CultureInfo.InvariantCulture);
                            break;
                        // Image parameters read the token after the keyword; a value that is not
                        // found keeps whatever InlineImage held from an earlier glyph.
                        case PdfImageParams.ColorSpace:
                            InlineImage.ColorSpace = imageParamDefinitions[index + 1];
                            break;
                        case PdfImageParams.Width:
                            InlineImage.Width = Convert.ToInt32(imageParamDefinitions[index + 1], CultureInfo.InvariantCulture);
                            break;
                        case PdfImageParams.Height:
                            InlineImage.Height = Convert.ToInt32(imageParamDefinitions[index + 1], CultureInfo.InvariantCulture);
                            break;
                        case PdfImageParams.BitsPerComponent:
                            InlineImage.BitsPerComponent = Convert.ToInt32(imageParamDefinitions[index + 1], CultureInfo.InvariantCulture);
                            break;
                        case PdfImageParams.Columns:
                            InlineImage.Columns = Convert.ToInt32(imageParamDefinitions[index + 1], CultureInfo.InvariantCulture);
                            break;
                        case PdfImageParams.Rows:
                            InlineImage.Rows = Convert.ToInt32(imageParamDefinitions[index + 1], CultureInfo.InvariantCulture);
                            break;
                        // Filter takes the second token after the keyword rather than the first.
                        case PdfImageParams.Filter:
                            InlineImage.Filter = imageParamDefinitions[index + 2];
                            break;
                        case PdfImageParams.KValue:
                            // Reading K also sets the CCITT fax flag, and nothing here clears that
                            // flag again.
                            InlineImage.Kvalue = Convert.ToInt32(imageParamDefinitions[index + 1], CultureInfo.InvariantCulture);
                            InlineImage.IsCCITTFaxDecode = true;
                            break;
                    }
                }
            }

            // An unrecognised filter makes FilterMethod return null, and the Seek call then throws
            // NullReferenceException. The using block disposes the decoded stream once the bitmap
            // is built.
            using (MemoryStream unFilteredStream = FilterMethod(dataByteArray, InlineImage.Filter))
            {
                unFilteredStream.Seek(0, SeekOrigin.Begin);
                // Each call writes to this same relative path in the current directory, replacing
                // the file from the previous glyph.
                string fileToSavePath = "Pdf-Font-Image.tiff";
                // GetBuffer hands over the stream's underlying array without copying it, and the
                // bitmap rows are read from its start.
                return GenerateBitmapFormImageDataArray(fileToSavePath, InlineImage.Width, InlineImage.Height, unFilteredStream.GetBuffer());
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Gets Filter Type.
        /// </summary>
        /// <param name="imageByteArray">
        /// A <see cref="System.Byte"/>
        /// </param>
        /// <param name="Filter">
        /// A <see cref="System.String"/>
        /// </param>
        /// <returns>
        /// A <see cref="System.IO.MemoryStream"/>
        /// </returns>
        private static MemoryStream FilterMethod(byte[] imageByteArray, string Filter)
        {
            MemoryStream unFilteredStream = null;
            IStreamConverter filterDecoder = null;
            // Maps the filter name, including its leading slash as written in the PDF text, to a
            // decoder.
            switch (Filter)
            {
                case "/DCTDecode":
                    // DCTDecode gets UnsupportedFilter rather than one of the decoders used for
                    // the other names.
                    filterDecoder = new UnsupportedFilter();
                    break;

                case "/ASCII85Decode":
                    filterDecoder = new Ascii85Decoder();
                    break;

                case "/LZWDecode":
                    filterDecoder = new LzwDecoder();
                    break;

                case "/FlateDecode":
                    filterDecoder = new FlateDecoder();
                    break;

                case "/CCITTFaxDecode":
                    filterDecoder = new CcittFaxDecoder();
                    break;

                default:
                    // Any other name leaves the decoder null, so the method returns null and
                    // nothing is decoded.
                    filterDecoder = null;
                    break;
            }
            if (filterDecoder != null)
            {
                unFilteredStream = filterDecoder.ConvertToStream(imageByteArray);
            }

            return unFilteredStream;
        }

        /// <summary>
        /// Generates Bitmap Image from Byte Array
        /// </summary>
        /// <param name="imageName">
        /// A <see cref="System.String"/>
        /// </param>
        /// <param name="imageWidth">
        /// A <see cref="System.Int32"/>
        /// </param>
        /// <param name="imageHeight">
        /// A <see cref="System.Int32"/>
        /// </param>
        /// <param name="imageDataByteArray">
        /// A <see cref="System.Byte"/>
        /// </param>
        private static Bitmap GenerateBitmapFormImageDataArray(string imageName, int imageWidth, int imageHeight, byte[] imageDataByteArray)
        {
            PixelFormat pixelFormat = PixelFormat.Undefined;
            Image image = null;
            Bitmap bmp = null;

            // Only the values 1 and 24 are mapped; any other value leaves the format Undefined for
            // the Bitmap constructor. BitsPerComponent is used here as bits per pixel.
            switch (InlineImage.BitsPerComponent)
            {
                case 1:
                    pixelFormat = PixelFormat.Format1bppIndexed;
                    break;
                case 24:
                    pixelFormat = PixelFormat.Format24bppRgb;
                    break;
            }
            try
            {
                image = new Bitmap(imageWidth, imageHeight, pixelFormat);
                BitmapData bitmapData = ((Bitmap)image).LockBits(new Rectangle(0, 0, imageWidth, imageHeight), ImageLockMode.WriteOnly, pixelFormat);

                // Source rows are packed without padding: a width of 10 gives ceil(10/8) = 2 bytes
                // at 1 bit per pixel and 30 bytes at 24 bits.
                int bytesPerRow = (int)Math.Ceiling((double)imageWidth * InlineImage.BitsPerComponent / 8.0);

                for (int rowCount = 0; rowCount < imageHeight; rowCount++)
                {
                    int imageByteArrayRowOffset = rowCount * bytesPerRow;
                    // Bitmap rows start every Stride bytes, which can exceed bytesPerRow, so each
                    // row is copied on its own to its padded position.
                    int bitmapDataRowOffset = rowCount * bitmapData.Stride;
                    // Marshal.Copy throws ArgumentOutOfRangeException if the source array holds
                    // fewer than height * bytesPerRow bytes.
                    Marshal.Copy(imageDataByteArray, imageByteArrayRowOffset, new IntPtr(bitmapData.Scan0.ToInt64() + bitmapDataRowOffset), bytesPerRow);
                }

                ((Bitmap)image).UnlockBits(bitmapData);
                ((Bitmap)image).Save(imageName);
                // Clearing image hands ownership of the bitmap to the caller, so the finally block
                // disposes it only when an exception prevents it from being returned.
                bmp = (Bitmap)image;
                image = null;
            }
            finally
            {
                if (image != null)
                {
                    image.Dispose();
                }
            }
            return bmp;
        }
        #endregion
    }
}
