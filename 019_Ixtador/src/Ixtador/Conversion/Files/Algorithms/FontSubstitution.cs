namespace Ixtador.Conversion.Files.Algorithms
{
    using System;
    using Ixtador.Conversion.Files.EventArguments;
    using Ixtador.Conversion.Files.Misc;
    using System.Collections.Generic;

    /// <summary>
    /// Replaces the unavailable True Type fonts from the specified file with the similar available font in the user's system.
    /// </summary>
    public class FontSubstitution : IProcessingAlgorithm
    {
        /// <summary>
        /// Keep track of default fonts replacing settings and return it
        /// </summary>
        private bool substituteDefaultFonts = false;

        /// <summary>
        /// Runs as a post-processing step unless TypeOfProcess is changed.
        /// </summary>
        private ProcessingType typeOfProcessing = ProcessingType.Post;
        private Dictionary<string, string> fontList = new Dictionary<string, string>();
        private IList<UnprocessedText> unprocessedList = null;
        /// <summary>
        /// Event to provide the information about Font Substitution, the acknowlage of same is fetch and returned from this;
        /// </summary>      
        private EventHandler<FontsSubstituteEventArgs> fontsSubstitutingEvent = null;

        /// <summary>
        /// Initializes a new instance of the FontSubstitution class.
        /// </summary>
        /// <param name="unavailableFonts">unavailable fonts list</param>
        /// <param name="unprocessedTextList">list of text containing the unavailable fonts</param>
        public FontSubstitution(IList<string> unavailableFonts, IList<UnprocessedText> unprocessedTextList)
        {
            this.unprocessedList = unprocessedTextList;
            // Each missing font becomes a key with an empty value, which means no replacement has
            // been chosen yet.
            this.LoadUnavailableFontList(unavailableFonts);
        }

        /// <summary>
        /// Gets the list of unavailable fonts and its replacement font name
        /// </summary>
        public Dictionary<string, string> FontsList
        {
            get { return fontList; }
        }
        
        /// <summary>
        /// Occurs in order to get the similar available fonts for corresponding unavailable fonts.
        /// </summary>
        public event EventHandler<FontsSubstituteEventArgs> FontSubstituting
        {
            add { this.fontsSubstitutingEvent += value; }
            remove { this.fontsSubstitutingEvent -= value; }
        }

        /// <summary>
        /// To set default fonts flag true or false. To suggest whether to use default fonts if specific font not found
        /// </summary>
        /// <param name="defaultFonts">flag indicate whether to use default font</param>
        public void SetDefaultFonts(bool defaultFonts)
        {
            this.substituteDefaultFonts = defaultFonts;
        }

        /// <summary>
        /// Cache the unavailable font list
        /// </summary>
        /// <param name="unavailableFonts">Unavailable font list</param>
        private void LoadUnavailableFontList(IList<string> unavailableFonts)
        {
            if (this.fontList != null)
            {
                foreach (string fontFace in unavailableFonts)
                {
                    // Dictionary.Add throws ArgumentException on a repeated name, so each font
                    // must appear only once in the input list. Keys should be bare font file
                    // names, because UnprocessedText looks them up through Path.GetFileName.
                    this.fontList.Add(fontFace, string.Empty);
                }
            }
        }

        /// <summary>
        /// Font substitution is taking place here to the collected unprocessed text
        /// </summary>
        private void ReplaceUnavailableFontList()
        {
            // This is reached only after the handler has run. A null text list throws here.
            foreach (var unprocessText in this.unprocessedList)
            {
                unprocessText.ProcessText(this.fontList);
            }
        }

        /// <summary>
        /// Gets or sets type of the IProcessingAlgorithm.
        /// </summary>
        public ProcessingType TypeOfProcess
        {
            get { return typeOfProcessing; }
            set { typeOfProcessing = value; }
        }

        /// <summary>
        /// To indicate whether the ProcessingManager to ignore the similar IProcessingAlgorithm objects already present.
        /// </summary>
        public bool IgnoreSameProcesses
        {
            get { return true; }
        }

        /// <summary>
        /// Executes the process
        /// </summary>
        public void InvokeProcessing()
        {
            // With no missing fonts the event is never raised and no text is touched.
            if (fontList.Count > 0)
            {
                // Fire event to get the availabe fonts details
                if (this.fontsSubstitutingEvent != null)
                {
                    FontsSubstituteEventArgs fontSubstituteAccess = new FontsSubstituteEventArgs(fontList);
                    this.fontsSubstitutingEvent(this, fontSubstituteAccess);
                    // The handler's answer replaces any value given to SetDefaultFonts before that
                    // value is ever used.
                    this.substituteDefaultFonts = fontSubstituteAccess.SubstituteDefaultFonts;
                    // check from the maintained available font list is proceeded if list contain similar fonts its replaced with default
                    FileConversionUtil.CheckSubstitutedFontListValues(fontList, substituteDefaultFonts);
                    // process unavailable and similar font
                    this.ReplaceUnavailableFontList();
                }
            }
        }
    }
}
