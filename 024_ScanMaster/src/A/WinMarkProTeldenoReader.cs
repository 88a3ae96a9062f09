/*
 * Reads a line-based control file, turns recognised lines into fields of a TeldenoFileData and
 * collects the image file names it lists. Load is the main path. It checks the extension, lets
 * ReadTeldenoFile fill the result through the Parse helpers, then looks for a .mpa drawing beside
 * the control file for each collected name and loads it with JQJ. The regex patterns come from
 * QOK.A on every read, and each line is handled only by the first pattern it matches.
 * ReadTeldenoFile reports read errors in a message box and returns the names gathered so far;
 * other exceptions go to QPK and are rethrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Ixtador.Framework.Shapes;
using ScanMaster.ViewModel.WinMarkProConverter;

namespace A
{
    /// <summary>
    /// Reads a .teldeno or .mk control file into a TeldenoFileData and loads the .mpa drawing for each
    /// image file it names from the same folder. Dispose only sets a flag; no resources are held
    /// between calls.
    /// </summary>
    class WinMarkProTeldenoReader : IDisposable
    {
        private string  teldenoPathName;
        private bool    disposed;

        public                              WinMarkProTeldenoReader                             ()
        {
        }
        public string TELDENOPathName
        {
            get
            {
                try
                {
                    return teldenoPathName;
                }
                catch (Exception En_e) { QPK.A (En_e, this);  throw; }
            }
            set
            {
                try
                {
                    teldenoPathName = value;
                }
                catch (Exception En_e) { QPK.D (En_e, this, value);  throw; }
            }
        }

        /// <summary>
        /// Opens path, applies each recognised line to data and returns the image names in file
        /// order. data must have non-null mask pairs and FileMapDataList, as the TeldenoFileData
        /// constructor provides. The using block closes the stream whether reading finishes or
        /// fails.
        /// </summary>
        private static List<string> ReadTeldenoFile(string path, TeldenoFileData data)
        {
            List<string>            fileNames                   = null;
            String                  memImagePattern             = null;
            String                  typePattern                 = null;
            String                  digitalInitDataPattern      = null;
            String                  digitalMatchInputPattern    = null;
            String                  digitalNoMatchInputPattern  = null;
            String                  digital16Pattern            = null;
            String                  errorInputPattern           = null;
            String                  initialDelayPattern         = null;
            String                  nullFilePattern             = null;
            String                  delay16Pattern              = null;
            String                  fileMaskPattern             = null;
            String                  bitCountPattern             = null;
            String                  strobeBeforeMarkPattern     = null;
            String                  strobePattern               = null;
            System.IO.StreamReader  reader                      = null;
            String                  line                        = null;
            String                  trimmed                     = null;
            String                  mask                        = null;
            String                  valueText                   = null;
            Exception               readError                   = null;

            try
            {
                fileNames       = new List<string>();
                try
                {
                    // Patterns are fetched on each call and used with default Regex options.
                    // Matching is therefore case-sensitive, and a pattern without anchors can
                    // match anywhere in the line.
                    memImagePattern             = QOK.A (178771);
                    typePattern                 = QOK.A (178798);
                    digitalInitDataPattern      = QOK.A (178849);
                    digitalMatchInputPattern    = QOK.A (178920);
                    digitalNoMatchInputPattern  = QOK.A (178993);
                    digital16Pattern            = QOK.A (179070);
                    errorInputPattern           = QOK.A (179131);
                    initialDelayPattern         = QOK.A (179184);
                    nullFilePattern             = QOK.A (179251);
                    delay16Pattern              = QOK.A (179310);
                    fileMaskPattern             = QOK.A (179367);
                    bitCountPattern             = QOK.A (179426);
                    strobeBeforeMarkPattern     = QOK.A (179485);
                    strobePattern               = QOK.A (179560);
                    Regex memImageRegex         = new Regex (memImagePattern);

                    using (reader = new StreamReader (path))
                    {
                        line    = reader.ReadLine ();
                        while (line != null)
                        {
                            // Trimming the whole line removes indentation, but spaces around '='
                            // remain and reach the parse helpers, which treat them differently.
                            trimmed     = line.Trim ();
                            mask        = String.Empty;
                            valueText   = String.Empty;
                            
                            // The else-if order sets priority: a line is applied only to the first
                            // pattern it matches, so reordering branches changes which field a
                            // line sets. A later line of the same kind overwrites what an earlier
                            // one stored.
                            if (Regex.IsMatch (trimmed, typePattern))
                            {
                                // Unlike the other fields, Type is assigned even when parsing
                                // fails. ParseIntValue then returns 0, which replaces the 2002
                                // default.
                                data.Type  = ParseIntValue (trimmed);
                            } // Type
                            else if (Regex.IsMatch (trimmed, digitalInitDataPattern))
                            {
                                // Both halves must be non-empty before either is stored, so a
                                // malformed line leaves the previous pair untouched.
                                if (ParseMaskValue (trimmed, out mask, out valueText) == true)
                                {
                                    if (!String.IsNullOrEmpty (mask))
                                    {
                                        if (!String.IsNullOrEmpty (valueText))
                                        {
                                            data.DigitalInitData.Mask      = mask;
                                            data.DigitalInitData.Value     = valueText;
                                        }
                                    }
                                }
                            } // DigitalInitData
                            else if (Regex.IsMatch (trimmed, digitalMatchInputPattern))
                            {
                                if (ParseMaskValue (trimmed, out mask, out valueText) == true)
                                {
                                    if (!String.IsNullOrEmpty (mask))
                                    {
                                        if (!String.IsNullOrEmpty (valueText))
                                        {
                                            data.DigitalMatchInput.Mask    = mask;
                                            data.DigitalMatchInput.Value   = valueText;
                                        }
                                    }
                                }
                            } // DigitalMatchInput
                            else if (Regex.IsMatch (trimmed, digitalNoMatchInputPattern))
                            {
                                if (ParseMaskValue (trimmed, out mask, out valueText) == true)
                                {
                                    if (!String.IsNullOrEmpty (mask))
                                    {
                                        if (!String.IsNullOrEmpty (valueText))
                                        {
                                            data.DigitalNoMatchInput.Mask      = mask;
                                            data.DigitalNoMatchInput.Value     = valueText;
                                        }
                                    }
                                }
                            } // DigitalNoMatchInput
                            else if (Regex.IsMatch (trimmed, errorInputPattern))
                            {
                                if (ParseMaskValue (trimmed, out mask, out valueText) == true)
                                {
                                    if (!String.IsNullOrEmpty (mask))
                                    {
                                        if (!String.IsNullOrEmpty (valueText))
                                        {
                                            data.ErrorInput.Mask           = mask;
                                            data.ErrorInput.Value          = valueText;
                                        }
                                    }
                                }
                            } // ErrorInput
                            else if (Regex.IsMatch (trimmed, digital16Pattern))
                            {
                                if (ParseMaskValue (trimmed, out mask, out valueText) == true)
                                {
                                    if (!String.IsNullOrEmpty (mask))
                                    {
                                        if (!String.IsNullOrEmpty (valueText))
                                        {
                                            data.Digital16.Mask            = mask;
                                            data.Digital16.Value           = valueText;
                                        }
                                    }
                                }
                            } // Digital16(Out)
                            else if (Regex.IsMatch (trimmed, initialDelayPattern))
                            {
                                // mask only carries the single trimmed text here. An empty
                                // right-hand side such as 'Key=' is ignored rather than clearing
                                // the field.
                                if (ParseStringValue (trimmed, out mask) == true)
                                {
                                    if (!String.IsNullOrEmpty (mask))
                                    {
                                        data.InitialDelay          = mask;
                                    }
                                }
                            } // InitialDelay
                            else if (Regex.IsMatch (trimmed, nullFilePattern))
                            {
                                if (ParseStringValue (trimmed, out mask) == true)
                                {
                                    if (!String.IsNullOrEmpty (mask))
                                    {
                                        data.NullFile              = mask;
                                    }
                                }
                            } // NullFile
                            else if (Regex.IsMatch (trimmed, delay16Pattern))
                            {
                                if (ParseStringValue (trimmed, out mask) == true)
                                {
                                    if (!String.IsNullOrEmpty (mask))
                                    {
                                        data.Delay16               = mask;
                                    }
                                }
                            } // Delay16
                            else if (Regex.IsMatch (trimmed, bitCountPattern))
                            {
                                if (ParseStringValue (trimmed, out mask) == true)
                                {
                                    if (!String.IsNullOrEmpty (mask))
                                    {
                                        data.BitCount              = mask;
                                    }
                                }
                            } // BitCount
                            else if (Regex.IsMatch (trimmed, fileMaskPattern))
                            {
                                if (ParseStringValue (trimmed, out mask) == true)
                                {
                                    if (!String.IsNullOrEmpty (mask))
                                    {
                                        data.FileMask              = mask;
                                    }
                                }
                            } // FileMask
                            else if (Regex.IsMatch (trimmed, strobeBeforeMarkPattern))
                            {
                                if (ParseStringValue (trimmed, out mask) == true)
                                {
                                    if (!String.IsNullOrEmpty (mask))
                                    {
                                        data.StrobeBeforeMark      = mask;
                                    }
                                }
                            } // StrobeBeforeMark
                            else if (Regex.IsMatch (trimmed, strobePattern))
                            {
                                // Reached only when the StrobeBeforeMark pattern did not match, so
                                // a line that matches both patterns never sets Strobe.
                                if (ParseMaskValue (trimmed, out mask, out valueText) == true)
                                {
                                    if (!String.IsNullOrEmpty (mask))
                                    {
                                        if (!String.IsNullOrEmpty (valueText))
                                        {
                                            data.Strobe.Mask           = mask;
                                            data.Strobe.Value          = valueText;
                                        }
                                    }
                                }
                            } // Strobe(In)
                            else if (Regex.IsMatch (trimmed, memImagePattern))
                            {
                                // Adds to fileNames and to data.FileMapDataList together, so for
                                // accepted image lines the two stay in step.
                                ParseMemImage (trimmed, data, fileNames);
                            } // MemImage

                            line = reader.ReadLine ();
                        } // of while
                    } // of using
                } // of try
                catch (Exception En_e) { readError = En_e;  MessageBox.Show (String.Format ("Can not read file {0}\nError : {1}", path, readError.Message), "Error"); }

                // Also reached after a reported read error; the list then holds only the names
                // read before the failure.
                return fileNames;
            } // of try
            catch (Exception En_e)
            {
                // Almost everything sits inside the inner try, so this runs mainly when the error
                // message box itself fails. The state of every local is passed to QPK before the
                // exception is rethrown.
                QPK.A (En_e, new object[] { path, data, fileNames, memImagePattern, typePattern, digitalInitDataPattern, digitalMatchInputPattern,
                                            digitalNoMatchInputPattern, digital16Pattern, errorInputPattern, initialDelayPattern, nullFilePattern,
                                            delay16Pattern, fileMaskPattern, bitCountPattern, strobeBeforeMarkPattern, strobePattern,
                                            reader, line, trimmed, mask, valueText, readError });
                throw;
            }
        } // of ReadTeldenoFile(string path, TeldenoFileData data)

        /// <summary>
        /// Uses a different image pattern from ReadTeldenoFile and only tests each line against the
        /// type pattern. Nothing is stored in data, so the returned list is always empty.
        /// </summary>
        private static List<string> CheckTeldenoFile(string path, TeldenoFileData data)
        {
            List<string>            fileNames           = null;
            String                  typePattern         = null;
            System.IO.StreamReader  reader              = null;
            String                  line                = null;
            Exception               readError           = null;

            try
            {
                fileNames       = new List<string>();
                try
                {
                    String memImagePattern  = QOK.A (178682);
                    typePattern             = QOK.A (178798);

                    Regex memImageRegex     = new Regex (memImagePattern);
                    // Opens the file only to walk its lines; an open or read failure is reported
                    // in a message box, as in ReadTeldenoFile.
                    using (reader = new System.IO.StreamReader (path))
                    {
                        // 1. Read file
                        line    = reader.ReadLine ();
                        while (line != null)
                        {
                            Boolean isType  = Regex.Match (line.Trim (), typePattern).Success;
                            line            = reader.ReadLine ();
                        } // of while
                    } // of using
                } // of try
                catch (Exception En_e) { readError = En_e;  DialogResult r = MessageBox.Show (String.Format ("Can not read file {0}\nError : {1}", path, readError.Message), "Error"); }

                return fileNames;
            } // of try
            catch (Exception En_e) { QPK.D (En_e, path, data, fileNames, typePattern, reader, line, readError);  throw; }
        } // of CheckTeldenoFile(string path, TeldenoFileData data)

        /// <summary>
        /// Returns the text after the first occurrence of separator when pattern gives a non-empty
        /// match in text, and an empty string otherwise. Example: text 'a=5' with separator '='
        /// gives index 1 and result '5'. A separator that is missing or at position 0 yields empty,
        /// and the result is not trimmed.
        /// </summary>
        private static string   GetMatchedValue (string text, string pattern, string separator)
        {
            String result           = null;
            Int32 index             = 0;

            try
            {
                result              = String.Empty;
                Regex regex         = new Regex (pattern);
                if (regex.Match (text).Length > 0)
                {
                    index           = text.IndexOf (separator);
                    if (index > 0)
                    {
                        result      = text.Substring (index + 1);
                    }
                }

                return result;
            } // of try
            catch (Exception En_e) { QPK.C (En_e, text, pattern, separator, result, index);  throw; }
        }
        /// <summary>
        /// Returns the integer after the first '='. It returns 0 when there is no '=', when '=' is
        /// the first character, or when the rest does not parse. Example: 'Key = 12' gives index 4
        /// and rest ' 12', which Int32.TryParse accepts because surrounding whitespace is allowed,
        /// so the result is 12. Out-of-range text such as '=3000000000' fails TryParse and gives 0
        /// instead of throwing.
        /// </summary>
        private static Int32    ParseIntValue   (string value)
        {
            Int32 result            = 0;
            Int32 index             = 0;
            Int32 parsed            = 0;

            try
            {
                result              = 0;
                index               = value.IndexOf ("=");
                if (index > 0)
                {
                    String rest     = value.Substring (index + 1);
                    parsed          = 0;
                    if (Int32.TryParse (rest, out parsed) == true)
                    {
                        result      = parsed;
                    }
                } // if (index > 0)

                return result;
            } // of try
            catch (Exception En_e) { QPK.E (En_e, value, result, index, parsed);  throw; }
        } // of ParseIntValue(string value)

        /// <summary>
        /// Splits the text after the first '=' on each single space or tab and succeeds only with
        /// exactly two pieces, which it returns trimmed. Example: 'Key=A B' gives ['A','B'] and
        /// true. The rest is not trimmed first and every separator splits on its own, so 'Key= A B'
        /// and 'Key=A  B' give three pieces and false.
        /// </summary>
        private static Boolean      ParseMaskValue  (string value, out string mask, out string maskValue)
        {
            Boolean result          = false;
            Int32 index             = 0;
            char[] separators       = null;
            String[] parts          = null;

            // Set before the try so both out values are defined on every return, including the
            // false cases.
            mask                    = String.Empty;
            maskValue               = String.Empty;
            try
            {
                result              = false;
                index               = value.IndexOf ("=");
                if (index > 0)
                {
                    String rest     = value.Substring (index + 1);
                    separators      = new char[] { ' ', '\t' };
                    parts           = rest.Split (separators);
                    if (parts.Length == 2)
                    {
                        result      = true;
                        mask        = parts[0].Trim ();
                        maskValue   = parts[1].Trim ();
                    }
                } // if (index > 0)

                return result;
            } // of try
            catch (Exception En_e) { QPK.D (En_e, value, mask, maskValue, result, index, separators, parts);  throw; }
        } // of ParseMaskValue(string value, out string mask, out string maskValue)

        /// <summary>
        /// Handles one image line. The trimmed text after '=' is split on spaces and tabs; the
        /// second piece is read as the map index and the last piece as the file name. Example:
        /// 'Key=x 3 logo.mkh' gives index 3 and name 'logo.mkh'. With exactly two pieces the second
        /// serves as both, so 'Key=x 2' adds the name '2' with index 2.
        /// </summary>
        private static void     ParseMemImage   (string value, TeldenoFileData data, List<string> fileNames)
        {
            Int32 index              = 0;
            char[] separators        = null;
            String[] parts           = null;
            Int32 mapIndex           = 0;
            Int32 parsedIndex        = 0;
            String fileName          = null;
            TeldenoFileMapData mapData   = null;

            try
            {
                index               = value.IndexOf ("=");
                if (index > 0)
                {
                    String rest     = value.Substring (index + 1).Trim ();
                    separators      = new char[] { ' ', '\t' };
                    parts           = rest.Split (separators);
                    if (parts.Length >= 2)
                    {
                        // Fallback used when the second piece is not an integer. Examples are 'x
                        // abc f', or 'x  3 f', where the double space makes the second piece
                        // empty; both give index 1 and name 'f'.
                        mapIndex    = 1;
                        parsedIndex = 0;
                        if (Int32.TryParse (parts[1].Trim (), out parsedIndex) == true)
                        {
                            mapIndex    = parsedIndex;
                        }

                        fileName    = parts[parts.Length - 1].Trim ();
                        if (!String.IsNullOrEmpty (fileName))
                        {
                            // An index of 0 or below drops the line from both fileNames and
                            // FileMapDataList. Indexes are not checked for duplicates.
                            if (mapIndex > 0)
                            {
                                fileNames.Add (fileName);
                                mapData     = new TeldenoFileMapData (mapIndex, fileName);
                                data.FileMapDataList.Add (mapData);
                            }
                        }
                    }
                } // if (index > 0)
            } // of try
            catch (Exception En_e) { QPK.H (En_e, value, data, fileNames, index, separators, parts, mapIndex, parsedIndex, fileName, mapData);  throw; }
        } // of ParseMemImage(string value, TeldenoFileData data, List<string> fileNames)

        /// <summary>
        /// Succeeds whenever '=' appears after the first character, and returns everything after
        /// the first '=' trimmed, which may be empty. Example: 'Key = a=b ' gives 'a=b'; callers
        /// then ignore empty results.
        /// </summary>
        private static Boolean  ParseStringValue    (string value, out string text)
        {
            Boolean result                      = false;
            Int32 index                         = 0;
            String rest                         = null;

            text                                = String.Empty;
            try
            {
                result                          = false;
                index                           = value.IndexOf ("=");
                if (index > 0)
                {
                    rest                        = value.Substring (index + 1);
                    result                      = true;
                    text                        = rest.Trim ();
                }

                return result;
            } // of try
            catch (Exception En_e) { QPK.C (En_e, value, text, result, index, rest);  throw; }
        } // of ParseStringValue(string value, out string text)

        /// <summary>
        /// Returns null if the extension is not .mk or .teldeno, after warning the user. Otherwise it
        /// returns data even when reading fails. The check is case-sensitive, so ".TELDENO" is
        /// rejected.
        /// </summary>
        public TeldenoFileData      Load            (string path, IScanProjectContext settings)
        {
            TeldenoFileData result                          = null;
            List<TeldenoShapeDocumentData> documents        = null;
            List<string> fileNames                      = null;
            String directory                            = null;
            List<string>.Enumerator enumerator          = default (List<string>.Enumerator);
            String fileName                             = null;
            String mpaName                              = null;
            String mpaPath                              = null;
            ShapeDocument shapeDocument                 = null;
            TeldenoShapeDocumentData documentData           = null;

            try
            {
                result                          = null;

                // A null path throws here; the outer catch passes it to QPK and rethrows.
                if ((path.EndsWith (".mk") == false) &&
                    (path.EndsWith (".teldeno") == false))
                {
                    DialogResult answer         = MessageBox.Show ("Please open *.mk or *.teldeno file", "Error", MessageBoxButtons.OK);
                    return result;
                }

                // documents is assigned to the result before reading, so each Add below shows up
                // directly in result.ShapeDocumentDataList.
                documents                       = new List<TeldenoShapeDocumentData>();
                result                          = new TeldenoFileData ();
                result.ShapeDocumentDataList    = documents;
                fileNames                       = ReadTeldenoFile (path, result);

                // Drawings are looked up beside the control file. A bare name such as 'job.mk' has
                // an empty directory, so no drawings load and only the parsed settings come back.
                directory                       = System.IO.Path.GetDirectoryName (path);
                if (!String.IsNullOrEmpty (directory))
                {
                    if (System.IO.Directory.Exists (directory) == true)
                    {
                        enumerator              = fileNames.GetEnumerator ();
                        try
                        {
                            while (enumerator.MoveNext () == true)
                            {
                                fileName        = enumerator.Current;
                                mpaName         = fileName;
                                // A leading .\ is removed, then the directory and extension are
                                // dropped. So 'sub\logo.mkh' and '.\logo.mkh' both map to
                                // 'logo.mpa' in the control file's folder.
                                if (fileName.StartsWith (".\\") == true)
                                {
                                    mpaName     = fileName.Substring (2);
                                }
                                mpaName         = System.IO.Path.GetFileNameWithoutExtension (mpaName) + ".mpa";

                                mpaPath         = System.IO.Path.Combine (directory, mpaName);
                                // A name with no matching .mpa, or whose drawing JQJ returns as
                                // null, is skipped without a message. A name listed twice loads
                                // its drawing twice.
                                if (System.IO.File.Exists (mpaPath) == true)
                                {
                                    // A new JQJ is created for each file. An exception from it is
                                    // not caught inside the loop; the finally disposes the
                                    // enumerator, then the outer catch passes it to QPK and
                                    // rethrows, so Load returns nothing.
                                    JQJ shapeReader     = new JQJ ();
                                    shapeDocument       = shapeReader.A (mpaPath, settings);
                                    if (shapeDocument != null)
                                    {
                                        // Keeps the name as written in the control file, prefix
                                        // included, not mpaPath.
                                        documentData    = new TeldenoShapeDocumentData (fileName, shapeDocument);
                                        documents.Add (documentData);
                                    }
                                }
                            } // of while (enumerator.MoveNext () == true)
                        }
                        finally
                        {
                            enumerator.Dispose ();
                        }
                    }
                }

                return result;
            } // of try
            catch (Exception En_e)
            {
                QPK.A (En_e, new object[] { this, path, settings, result, documents, fileNames, directory, enumerator, fileName, mpaName, mpaPath, shapeDocument, documentData });
                throw;
            }
        }
        /// <summary>
        /// Applies the same case-sensitive extension check as Load and warns on failure; it never
        /// opens the file.
        /// </summary>
        public IList<string>    GetFileNameList     (string path, IScanProjectContext settings)
        {
            List<string> fileNames                  = null;

            try
            {
                fileNames                           = new List<string>();

                if ((path.EndsWith (".mk") == false) &&
                    (path.EndsWith (".teldeno") == false))
                {
                    DialogResult answer             = MessageBox.Show ("Please open *.mk or *.teldeno file", "Error", MessageBoxButtons.OK);
                    return fileNames;
                }

                return fileNames;
            } // of try
            catch (Exception En_e) { QPK.E (En_e, this, path, settings, fileNames);  throw; }
        }

        /// <summary>
        /// Unlike Load, it would combine the directory with each name as written, without switching
        /// to the .mpa extension, and would return bare ShapeDocument objects without their names.
        /// </summary>
        public List<ShapeDocument> LoadShapeDocuments   (string path, IScanProjectContext settings)
        {
            List<ShapeDocument> documents           = null;
            List<string> fileNames                  = null;
            String directory                        = null;
            List<String>.Enumerator enumerator      = default (List<String>.Enumerator);
            String fileName                         = null;
            String filePath                         = null;
            ShapeDocument shapeDocument             = null;

            try
            {
                documents                           = new List<ShapeDocument>();

                // On a wrong extension the user is warned and an empty list, not null, is
                // returned.
                if ((path.EndsWith (".mk") == false) &&
                    (path.EndsWith (".teldeno") == false))
                {
                    MessageBox.Show ("Please open *.mk or *.teldeno file", "Error", MessageBoxButtons.OK);
                    return documents;
                }

                fileNames                           = new List<string>();
                directory                           = System.IO.Path.GetDirectoryName (path);
                if (!String.IsNullOrEmpty (directory))
                {
                    if (System.IO.Directory.Exists (directory) == true)
                    {
                        enumerator                  = fileNames.GetEnumerator ();
                        try
                        {
                            while (enumerator.MoveNext () == true)
                            {
                                fileName            = enumerator.Current;
                                filePath            = System.IO.Path.Combine (directory, fileName);
                                if (System.IO.File.Exists (filePath) == true)
                                {
                                    JQJ shapeReader = new JQJ ();
                                    shapeDocument   = shapeReader.A (filePath, settings);
                                    if (shapeDocument != null)
                                    {
                                        documents.Add (shapeDocument);
                                    }
                                }
                            } // of while (enumerator.MoveNext () == true)
                        }
                        finally
                        {
                            enumerator.Dispose ();
                        }
                    }
                }

                return documents;
            } // of try
            catch (Exception En_e) { QPK.H (En_e, this, path, settings, documents, fileNames, directory, enumerator, fileName, filePath, shapeDocument);  throw; }
        }
        public void             Dispose         ()
        {
            try
            {
                Dispose (true);
                GC.SuppressFinalize (this);
            } // of try
            catch (Exception En_e) { QPK.A (En_e, this);  throw; }
        } // of Dispose()
        private void            Dispose         (bool disposing)
        {
            try
            {
                this.disposed       = true;
            } // of try
            catch (Exception En_e) { QPK.D (En_e, this, disposing);  throw; }
        } // of Dispose(bool disposing)
    } // of class WinMarkProTeldenoReader
} // of namespace A
