#region Using Directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Ixtador.Conversion.Files.EventArguments;
using Ixtador.Conversion.Files.Readers.Svg;
using Ixtador.Conversion.Files.Writers.Svg;
#endregion

namespace App.Fonts
{
    /// <summary>
    /// Handles the CSS content found within SVG files
    /// </summary>
    internal sealed class CssStyleSheet
    {
        #region Class Members, declarations

        private IList<CssClass> classes;
        #endregion

        #region Constructors
        /// <summary>
        /// default constructor and initializes the class members
        /// </summary>
        public CssStyleSheet()
        {
            classes = new List<CssClass>();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the list of classes which are currently in the style sheet.
        /// </summary>
        public IList<CssClass> CssClasses
        {
            get
            {
                return classes;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Parses the external style string and adds the classes to the class list 
        /// </summary>
        /// <param name="externalClassString"></param>
        /// <param name="e"></param>
        /// <param name="lineNumber"></param>
        /// <returns></returns>
        public bool LoadExternalStyleSheet(string externalClassString, ErrorInformationEventArgs e, int lineNumber)
        {
            var tokens = new List<string>();
            // Splitting on '=' and '"' turns href="file" url="./a.css" into href, file, url,
            // ./a.css. Each keyword's value is simply the next token.
            tokens.AddRange(externalClassString.Split(new[] { ' ', ',', '=', '"' }, StringSplitOptions.RemoveEmptyEntries));

            bool isExternalStyleSheetPresent = false;
            string styleSheetPath = string.Empty;
            int index = 0;

            // move from the first element to the second last element
            while (index < tokens.Count-1)
            {
                string strToken = tokens[index];

                switch (strToken)
                {
                    // check to see if stylesheet is defined in the xml, the string needs to be href`="` and url `(`
                    case "href": // href
                        if (tokens[index + 1] == "file")
                        {
                            isExternalStyleSheetPresent = true;
                        }
                        else
                        {
                            string errLog_EHIS = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_ExternalStyleSheetIncorrect, lineNumber);
                            e.ErrorInformation.Add(errLog_EHIS);
                        }
                        break;

                    case "url": // url
                        // RemoveEmptyEntries keeps tokens non-empty, so indexing [0] is in range.
                        // A later url token overwrites an earlier one.
                        styleSheetPath = tokens[index + 1];
                        const char relativePathMarker = '.';
                        if (styleSheetPath[0] == relativePathMarker)
                        {
                            // Relative paths resolve against the executing assembly's directory,
                            // not the working directory or the SVG's folder.
                            var location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                            styleSheetPath = Path.Combine(location, styleSheetPath);
                        }
                        break;
                }
                index++;
            }
            bool isResourceParsed = false;
            if (isExternalStyleSheetPresent)
            {
                // check to see if the external file for CSS has been provided.
                if (File.Exists(styleSheetPath))
                {
                    StreamReader reader = null;
                    try
                    {
                        // read the file contents
                        reader = new StreamReader(styleSheetPath);
                        string className = string.Empty;
                        CssClass cssClass = default(CssClass);

                        // Null ends the loop, both at end of file and after a swallowed
                        // IOException.
                        while ((className = ReadTrimmedLine(reader)) != null)
                        {
                            switch (className)
                            {
                                case "":
                                case "{":
                                    // continue here moves to the next line of the enclosing while,
                                    // not just out of the switch.
                                    continue;

                                case "}":
                                    // A class is added only when "}" closes one that has a name.
                                    // The file path always appends, so unlike ParseRules it can
                                    // store duplicate names.
                                    if (!string.IsNullOrEmpty(cssClass.Name))
                                    {
                                        classes.Add(cssClass);
                                        cssClass = default(CssClass);
                                    }
                                    continue;

                                case "/*":
                                    isResourceParsed = true;
                                    continue;

                                case "*/":
                                    isResourceParsed = false;
                                    continue;
                            }

                            if (!isResourceParsed)
                            {
                                if (!string.IsNullOrEmpty(className))
                                {
                                    // if there are no properties in other words no ':' then this control is simply used as a means to marker. We do not need to 
                                    // convert the control
                                    if (className.IndexOf(':') == -1)
                                    {
                                        className = className.Trim();
                                        if (className[0] == '.')
                                            className = className.Substring(1);

                                        // if a '{' is found then trunacte the remainder of any element defined after the object like:
                                        // .classname {opacity: 1;fill:#000000;fill-opacity:1;
                                        if (className.IndexOf('{') != -1)
                                            className = className.Substring(0, className.IndexOf('{'));

                                        cssClass = new CssClass(className.Trim());
                                    }
                                    else
                                    {
                                        string property = string.Empty;
                                        // see if we can split the property into 2 values using the ';' which differs between cases whereas the ':', space, ';' and ',' tokens 
                                        // are consistent between cases. This allows us to see if we can use it as a means to split the element into more than 1 detail. We only 
                                        // try to divide it into two because if there is only one we know it is not legal.
                                        int separatorIndex = className.IndexOf(';');

                                        // most will have a split char otherwise it will be incorrect as we give controls with a single element a '< ;>' at the end in the first
                                        // scenario. But some devs/tools do not follow this convention
                                        if (separatorIndex != -1)
                                        {
                                            // "fill:#000000;opacity:1;" splits into "fill:#000000"
                                            // now and "opacity:1;" for the loop. The loop ends
                                            // once both parts are empty.
                                            property = className.Substring(separatorIndex + 1, className.Length - separatorIndex - 1);
                                            className = className.Substring(0, separatorIndex);
                                        }
                                        while (!string.IsNullOrEmpty(className))
                                        {
                                            var values = new List<string>();
                                            // The first token is the attribute name and the rest
                                            // are values, so "font-family: Arial, sans-serif"
                                            // gives font-family with values Arial and sans-serif.
                                            values.AddRange(className.Split(new[] { ':', ' ', ';', ',' }, StringSplitOptions.RemoveEmptyEntries));

                                            var svgAttribute = new SvgAttribute();
                                            for (int i = 0; i < values.Count; i++)
                                            {
                                                if (i == 0)
                                                    svgAttribute.Name = values[i].Trim();
                                                else
                                                    svgAttribute.Values.Add(new ValueInfo(values[i].Trim()));
                                            }
                                            // Properties go to whichever class the last selector
                                            // line started.
                                            cssClass.Properties.Add(svgAttribute);

                                            separatorIndex = property.IndexOf(';');

                                            // once we can no longer divide the string into 2 and have to split on single then we just give it manually
                                            if (separatorIndex != -1)
                                            {
                                                className = property.Substring(0, separatorIndex);
                                                property = property.Substring(separatorIndex + 1, property.Length - separatorIndex - 1);
                                            }
                                            else
                                            {
                                                className = property.Trim();
                                                property = string.Empty;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        reader.Close();
                    }
                }
                else
                {
                    string notFoundMessage = string.Format(CultureInfo.InvariantCulture, ErrorMessages.ErrLog_ExternalStyleSheetFilePathNotFound, lineNumber, styleSheetPath);
                    e.ErrorInformation.Add(notFoundMessage);
                }
            }
            // Reports only that href="file" was found. A missing stylesheet file still returns
            // true, with an error logged.
            return isExternalStyleSheetPresent;
        }

        /// <summary>
        /// Adds the CSS class definition element to the StyleClassesList
        /// </summary>
        /// <param name="SSFirstLetter"></param>
        /// <returns>False if the style text is empty, otherwise true</returns>
        public bool ParseRules(string SSFirstLetter)
        {

            var segment = string.Empty;
            int index = 0;
            CssClass cssClass = default(CssClass);

            // Whitespace-only text returns false. Any other text returns true even if no rule is
            // found.
            if (string.IsNullOrEmpty(SSFirstLetter.Trim())) return false;

            // Text before the first '{' is the selector. Without a '{', segment stays empty,
            // nothing is added and true is still returned.
            index = SSFirstLetter.IndexOf('{');
            if (index != -1)
            {
                segment = SSFirstLetter.Substring(0, index);
                SSFirstLetter = SSFirstLetter.Substring(index + 1, SSFirstLetter.Length - index - 1);
            }

            while (!string.IsNullOrEmpty(segment))
            {
                segment = segment.Trim();
                if (!string.IsNullOrEmpty(segment))
                {
                    if (segment[0] == '.')
                        segment = segment.Substring(1);

                    // initialize a new CSS class object with the class name
                    cssClass = new CssClass(segment);

                    // Same-name rule replaces the earlier one at its old position, so list order
                    // holds and the later definition wins. The name compare here is exact and
                    // case-sensitive. With no match, classIndex equals Count and the class is
                    // appended.
                    int classIndex;
                    for (classIndex = 0; classIndex < classes.Count; classIndex++)
                    {
                        if (classes[classIndex].Name == cssClass.Name)
                        {
                            classes.RemoveAt(classIndex);
                            break;
                        }
                    }
                    classes.Insert(classIndex, cssClass);
                }

                index = SSFirstLetter.IndexOf('}');
                if (index != -1)
                {
                    segment = SSFirstLetter.Substring(0, index);
                    SSFirstLetter = SSFirstLetter.Substring(index + 1, SSFirstLetter.Length - index - 1);
                }

                // split the style body into its first attribute and the remaining attributes
                var remainder = string.Empty;

                // if this is -1 then important its the last or only value in the element and we should  not attempt the do while condition 
                index = segment.IndexOf(';');

                if (index != -1)
                {
                    remainder = segment.Substring(index + 1, segment.Length - index - 1);
                    segment = segment.Substring(0, index);
                }
                //  split it using the ': ;,'
                while (!string.IsNullOrEmpty(segment))
                {
                    segment = segment.Trim();

                    var values = new List<string>();
                    values.AddRange(segment.Split(new[] { ':', ' ', ';', ',' }, StringSplitOptions.RemoveEmptyEntries));

                    var svgAttribute = new SvgAttribute();
                    // add them to the attribute list
                    for (int i = 0; i < values.Count; i++)
                    {
                        if (i == 0)
                            svgAttribute.Name = values[i].Trim();
                        else
                            svgAttribute.Values.Add(new ValueInfo(values[i].Trim()));
                    }
                    cssClass.Properties.Add(svgAttribute);
                    // attempt to split the remaining chars like the original process
                    index = remainder.IndexOf(';');
                    if (index != -1)
                    {
                        segment = remainder.Substring(0, index);
                        remainder = remainder.Substring(index + 1, remainder.Length - index - 1);
                    }
                    else
                    {
                        segment = remainder.Trim();
                        remainder = string.Empty;
                    }
                }

                // sometimes multiple class definitions are defined '}' on the same line, so we must check for this
                index = SSFirstLetter.IndexOf('{');
                if (index != -1)
                {
                    segment = SSFirstLetter.Substring(0, index);
                    SSFirstLetter = SSFirstLetter.Substring(index + 1, SSFirstLetter.Length - index - 1);
                }
            }
            return true;
        }


        /// <summary>
        /// Returns if the style classes list has been populated or not
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
        {
            return classes.Count == 0;
        }

        /// <summary>
        /// Returns the requested CSS class object from the style classes list
        /// </summary>
        /// <param name="styleName"></param>
        /// <returns></returns>
        public CssClass FindClass(string styleName)
        {
            string name;
            var cssClass = default(CssClass);
            for (int i = 0; i < classes.Count; i++)
            {
                // Match is case-insensitive on trimmed names and returns the first hit. Default is
                // returned when nothing matches.
                name = classes[i].Name.Trim();
                if (name.ToUpperInvariant() == styleName.ToUpperInvariant())
                {
                    cssClass = classes[i];
                    break;
                }
            }
            return cssClass;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Reads the input StreamReader line
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        private static string ReadTrimmedLine(StreamReader reader)
        {
            string readLineStr = null;
            try
            {
                // IOException is swallowed and reported as null, so a read failure looks like end
                // of file. Other exceptions propagate.
                readLineStr = reader.ReadLine();
                if (readLineStr != null) readLineStr = readLineStr.Trim();
            }
            catch (IOException)
            {
            }
            return readLineStr;
        }
        #endregion
    }
}
