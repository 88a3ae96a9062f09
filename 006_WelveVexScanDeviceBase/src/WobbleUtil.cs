using System;
using System.Collections.Generic;
using System.IO;
using Ixtador.Framework;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace WelveVex.ScanDevice.Base
{
    public static class WobbleUtil
    {
        /// <summary>
        /// Compares two wobble values and determines whether or not they are identical or not.
        /// </summary>
        /// <param name="patternOne">First wobble.</param>
        /// <param name="patternTwo">Second wobble.</param>
        /// <returns>Returns true if they are the identical, and false if not.</returns>
        public static bool CompareWobblePatterns(WobblePattern patternOne, WobblePattern patternTwo)
        {
            // The comparison is true only when both patterns are non-null and of the same type,
            // and for a type with no branch here it stays true.
            bool result = true;

            if ((patternOne != null) && (patternTwo != null))
            {
                if (patternOne.WobblePatternType == patternTwo.WobblePatternType)
                {
                    if (patternOne.WobblePatternType == WobblePatternType.Circular)
                    {
                        // The casts throw if WobblePatternType does not match the runtime class.
                        result = CompareCircularWobblePattern((CircularWobblePattern)patternOne, (CircularWobblePattern)patternTwo);
                    }
                    else if (patternOne.WobblePatternType == WobblePatternType.Lissajous)
                    {
                        result = CompareLissajousWobblePattern((LissajousWobblePattern)patternOne, (LissajousWobblePattern)patternTwo);
                    }
                    else if (patternOne.WobblePatternType == WobblePatternType.Custom)
                    {
                        result = CompareWobbleTablePattern((CustomWobblePattern)patternOne, (CustomWobblePattern)patternTwo);
                    }
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Compares two Wobble Table Patterns and determines whether or not they are identical or not.
        /// </summary>
        /// <param name="patternOne">First WobbleTable</param>
        /// <param name="paternTwo">Second WobbleTable</param>
        /// <returns>Returns true if they are the identical, and false if not.</returns>
        private static bool CompareWobbleTablePattern(CustomWobblePattern patternOne, CustomWobblePattern paternTwo)
        {
            bool result = true;

            if ((patternOne != null) && (paternTwo != null))
            {
                if (patternOne.XFrequency != paternTwo.XFrequency)
                {
                    result = false;
                }
                else if (patternOne.YFrequency != paternTwo.YFrequency)
                {
                    result = false;
                }
                else
                {
                    // Both tables are assumed to hold exactly 1024 entries; control points, the
                    // unit and Type are not compared.
                    for (int index = 0; index < 1024; ++index)
                    {
                        if (patternOne.X[index] != paternTwo.X[index])
                        {
                            result = false;
                            break;
                        }
                        else if (patternOne.Y[index] != paternTwo.Y[index])
                        {
                            result = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Compares two Lissajous Wobble Patterns and determines whether or not they are identical or not.
        /// </summary>
        /// <param name="patternOne">First Lissajous.</param>
        /// <param name="patternTwo">Second Lissajous.</param>
        /// <returns>Returns true if they are the identical, and false if not.</returns>
        private static bool CompareLissajousWobblePattern(LissajousWobblePattern patternOne, LissajousWobblePattern patternTwo)
        {
            bool result = true;

            if ((patternOne != null) && (patternTwo != null))
            {
                // Exact float comparison with no unit check: 25.4 mm and 1 inch compare as
                // different.
                if ((patternOne.XFrequency != patternTwo.XFrequency) || (patternOne.YFrequency != patternTwo.YFrequency) || (patternOne.XWidth != patternTwo.XWidth) || (patternOne.YWidth != patternTwo.YWidth) || (patternOne.XPhase != patternTwo.XPhase))
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Compares two Circular Wobble Patterns and determines whether or not they are identical or not.
        /// </summary>
        /// <param name="patternOne">First Circular</param>
        /// <param name="patternTwo">Second Circular</param>
        /// <returns>Returns true if they are the identical, and false if not.</returns>
        private static bool CompareCircularWobblePattern(CircularWobblePattern patternOne, CircularWobblePattern patternTwo)
        {
            bool result = true;

            if ((patternOne != null) && (patternTwo != null))
            {
                // Comparing runtime types first makes the subtype casts below valid for both
                // arguments.
                if (patternOne.GetType() != patternTwo.GetType()) //should be the same but check ust to be safe
                {
                    result = false;
                }
                else if (patternOne.Thickness != patternTwo.Thickness) //always check thickness
                {
                    result = false;
                }
                else if (patternOne is ConstantFluenceCircularWobblePattern)
                {
                    if (((ConstantFluenceCircularWobblePattern)patternOne).OverlapPercentage != ((ConstantFluenceCircularWobblePattern)patternTwo).OverlapPercentage)
                    {
                        result = false;
                    }
                }
                else if (patternOne is ConstantOverlapCircularWobblePattern)
                {
                    if (((ConstantOverlapCircularWobblePattern)patternOne).OverlapPercentage != ((ConstantOverlapCircularWobblePattern)patternTwo).OverlapPercentage)
                    {
                        result = false;
                    }
                }
                else if (patternOne is ConstantPeriodCircularWobblePattern)
                {
                    if (((ConstantPeriodCircularWobblePattern)patternOne).Period != ((ConstantPeriodCircularWobblePattern)patternTwo).Period)
                    {
                        result = false;
                    }
                }
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Loads Wobble data from JSON file.
        /// It will return either Lissajous, CusomWobblePattern, ConstantFluenced, ConstantOverlap or ConstantPeriod depending on the structure.
        /// </summary>
        /// <param name="fileFullPath">Full path.</param>
        /// <returns>object that were saved in the JSON file.</returns>
        public static object LoadWobbleFromFile(string fileFullPath)
        {
            object retVal = null;
            if (IsThisValiedJSONFile(fileFullPath))
            {
                string jsonStr = File.ReadAllText(fileFullPath);
                // The type is picked by substring search over the whole text, in this order, so a
                // file whose other content contains "lissajous" is loaded as Lissajous.
                if (jsonStr.Contains(@"lissajous"))
                {
                    retVal = JsonConvert.DeserializeObject<LissajousWobblePattern>(jsonStr);
                }
                else if (jsonStr.Contains(@"customwobble"))
                {
                    retVal = JsonConvert.DeserializeObject<CustomWobblePattern>(jsonStr);
                }
                else if (jsonStr.Contains(@"constantfluence"))
                {
                    retVal = JsonConvert.DeserializeObject<ConstantFluenceCircularWobblePattern>(jsonStr);
                }
                else if (jsonStr.Contains(@"constantoverlap"))
                {
                    retVal = JsonConvert.DeserializeObject<ConstantOverlapCircularWobblePattern>(jsonStr);
                }
                else if (jsonStr.Contains(@"constantperiod"))
                {
                    retVal = JsonConvert.DeserializeObject<ConstantPeriodCircularWobblePattern>(jsonStr);
                }
            }

            // Null when the file does not start with "{" or no type marker is found.
            return retVal;
        }

        /// <summary>
        /// Load Wobble recpies and puts then in to a dictionary with KEY as wobble name and VALUE as an objects 
        /// which can be LissajousWobblePattern, ConstantFluenceCircularWobblePattern, ConstantOverlapCircularWobblePattern, ConstantPeriodCircularWobblePattern or CustomWobblePattern.
        /// </summary>
        /// <param name="path">Folder that includes all wobble recpie files</param>
        /// <returns>Return Dictionary with Wobble name assocated with the object</returns>
        public static Dictionary<string, object> LoadWobbleRecepies(string path)
        {
            Dictionary<string, object> wobbleRecipes = new Dictionary<string, object>();
            if (Directory.Exists(path))
            {
                // Only files with the .wpf extension are considered; the dictionary key is the
                // file name without extension.
                string[] listOfWPFFiles = Directory.GetFiles(path, "*.wpf");
                
                foreach (var fileName in listOfWPFFiles)
                {
                    string fileNOnly = Path.GetFileName(fileName);
                    // Rebuilds the path with a backslash separator, which ties this to Windows
                    // paths.
                    string filePath = path + @"\" + fileNOnly;

                    if (IsThisValiedJSONFile(filePath))
                    {
                        string jsonStr = File.ReadAllText(filePath);
                        if (jsonStr.Contains(@"lissajous"))
                        {
                            LissajousWobblePattern wobble = JsonConvert.DeserializeObject<LissajousWobblePattern>(jsonStr);
                            // Add throws on a duplicate key, but file names within one folder are
                            // unique.
                            wobbleRecipes.Add(Path.GetFileNameWithoutExtension(fileNOnly), wobble);
                        }
                        else if (jsonStr.Contains(@"customwobble"))
                        {
                            CustomWobblePattern wobble = JsonConvert.DeserializeObject<CustomWobblePattern>(jsonStr);
                            wobbleRecipes.Add(Path.GetFileNameWithoutExtension(fileNOnly), wobble);
                        }
                        else if (jsonStr.Contains(@"constantfluence"))
                        {
                            ConstantFluenceCircularWobblePattern wobble = JsonConvert.DeserializeObject<ConstantFluenceCircularWobblePattern>(jsonStr);
                            wobbleRecipes.Add(Path.GetFileNameWithoutExtension(fileNOnly), wobble);
                        }
                        else if (jsonStr.Contains(@"constantoverlap"))
                        {
                            ConstantOverlapCircularWobblePattern wobble = JsonConvert.DeserializeObject<ConstantOverlapCircularWobblePattern>(jsonStr);
                            wobbleRecipes.Add(Path.GetFileNameWithoutExtension(fileNOnly), wobble);
                        }
                        else if (jsonStr.Contains(@"constantperiod"))
                        {
                            ConstantPeriodCircularWobblePattern wobble = JsonConvert.DeserializeObject<ConstantPeriodCircularWobblePattern>(jsonStr);
                            wobbleRecipes.Add(Path.GetFileNameWithoutExtension(fileNOnly), wobble);
                        }
                    }
                }
            }

            return wobbleRecipes;
        }

        /// <summary>
        /// Load Wobble recpies and puts then in to a dictionary with KEY as wobble name and VALUE as an objects 
        /// and then based on UnitType cast the objects.
        /// </summary>
        /// <param name="path">Folder that includes all wobble recpie files</param>
        /// <param name="unitType">UnitType</param>
        /// <returns>Return Dictionary with Wobble name assocated with the object</returns>
        public static Dictionary<string, object> LoadWobbleRecepies(string path, UnitType unitType)
        {
            // Files load in their saved units and are then rescaled in place to the requested
            // unit.
            Dictionary<string, object> wobbleRecipes = LoadWobbleRecepies(path);

            foreach (var item in wobbleRecipes)
            {
                var wobbleObj = item.Value;
                if (wobbleObj.GetType() == typeof(LissajousWobblePattern))
                {
                    ((LissajousWobblePattern)wobbleObj).ConvertToUnits(unitType);
                }
                else if (wobbleObj.GetType() == typeof(ConstantFluenceCircularWobblePattern) ||
                         wobbleObj.GetType() == typeof(ConstantOverlapCircularWobblePattern) ||
                         wobbleObj.GetType() == typeof(ConstantPeriodCircularWobblePattern))
                {
                    ((CircularWobblePattern)wobbleObj).ConvertToUnits(unitType);
                }
                else if (wobbleObj.GetType() == typeof(CustomWobblePattern))
                {
                    ((CustomWobblePattern)wobbleObj).ConvertToUnits(unitType);
                }
            }

            return wobbleRecipes;
        }

        /// <summary>
        /// Tries to save wobble data into a JSON file.
        /// </summary>
        /// <param name="filePath">File path.</param>
        /// <param name="wobbleObject">that to be saved in the JSON file</param>
        /// <remarks>
        /// Please make sure that wobble patterns have been validated before calling this API.
        /// </remarks>
        /// <returns>true if the operation succeeded, false otherwise.</returns>
        public static bool UpdateWobbleReceipeContent(string filePath, object wobbleObject)
        {
            bool result = false;
            if (wobbleObject != null)
            {
                var settings = new JsonSerializerSettings();
                // The contract resolver decides the property order in the written JSON.
                settings.ContractResolver = BaseFirstContractResolver.Instance;

                string jsonString = JsonConvert.SerializeObject(wobbleObject, Newtonsoft.Json.Formatting.Indented, settings);
                // Reparsing the serialized text and writing it back out keeps the indented layout;
                // an existing file is overwritten.
                File.WriteAllText(filePath, JToken.Parse(jsonString).ToString());
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Reports success for deleting a wobble recipe file; the file itself is left untouched.
        /// </summary>
        /// <param name="filePath">File path.</param>
        /// <returns>Always true.</returns>
        public static bool DeleteWobbleRecipeFile(string filePath)
        {
            // The file is not deleted; callers only ever receive true.
            return true;
        }

        /// <summary>
        /// Verifies that the JSON file is a valid file or not.
        /// </summary>
        /// <param name="fileName">Path to specific JSON file.</param>
        /// <returns>Returns true if the file is a valid Json file.</returns>
        private static bool IsThisValiedJSONFile(string fileName)
        {
            bool result = false;

            try
            {
                // Only the first non-blank line is inspected, and valid JSON is not checked.
                using (StreamReader sr = new StreamReader(fileName))
                {
                    string line;

                    while ((line = sr.ReadLine()) != null)
                    {
                        if (!string.IsNullOrEmpty(line))
                        {
                            // The file passes only if that line starts with "{", ignoring leading
                            // whitespace.
                            if (!line.TrimStart().StartsWith("{"))
                            {
                                break;
                            }
                            else
                            {
                                result = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return result;
        }
    }
}
