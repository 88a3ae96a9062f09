namespace Ixtador.Conversion.Files.Algorithms
{
    using System.Collections.Generic;
    using Ixtador.Conversion.Files.Misc;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.Text;

    /// <summary>
    /// Keep the record of IxtadorText and its enclosed CharacterSettings to replaced the Substituted fonts.
    /// </summary>
    public class UnprocessedText
    {
        /// <summary>
        /// Unprocessed IxtadorText with the unavailable fonts
        /// </summary>
        private IxtadorText text;

        /// <summary>
        /// Text attributes holder for the unavailable fonts
        /// </summary>
        private IList<CharacterSetting> characters;

        /// <summary>
        /// flag indicate text height is available for the character settings
        /// </summary>
        private bool finalTextHeightAvailable;

        /// <summary>
        /// Initializes a new instance of the UnprocessedText class.
        /// </summary>
        /// <param name="text">The input IxtadorText</param>
        /// <param name="characters">Character setting which needs to process.</param>
        public UnprocessedText(IxtadorText text, IList<CharacterSetting> characters)
        {
            this.text = text;
            this.characters = characters;
            // Defaults to true, so heights are remapped only after a caller sets this to false.
            this.finalTextHeightAvailable = true;
        }

        /// <summary>
        /// Gets the input IxtadorText (unprocessed)
        /// </summary>
        public IxtadorText Text
        {
            get { return this.text; }
        }

        /// <summary>
        /// Gets the character settings associated with the input text.
        /// </summary>
        public IList<CharacterSetting> Characters
        {
            get { return this.characters; }
        }

        /// <summary>
        /// Gets a value indicating whether file conversion has scaled the input font down 
        /// it means final text height is calculated so that need not query the 
        /// text height table for new fonts
        /// </summary>
        public bool FinalTextHeightAvailable
        {
            get
            {
                return this.finalTextHeightAvailable;
            }

            set
            {
                this.finalTextHeightAvailable = value;
            }
        }

        /// <summary>
        /// Process the collected text with font substitution to make it renderable with available fonts
        /// </summary>
        /// <param name="fontsList">Gets the the substituted font from Unavailable fonts</param>
        public void ProcessText(Dictionary<string, string> fontsList)
        {
            string oldFontFile = string.Empty;
            string fontFile;
            string newFontName = string.Empty;
            for (int index = 0; index < this.characters.Count; index++)
            {
                // The lookup uses the bare file name, so "dir\name.ttf" matches the key
                // "name.ttf". GetFileName returns null for a null face name.
                fontFile = System.IO.Path.GetFileName(this.characters[index].FontFaceName);
                // The lookup runs only when the font changes. A null name, or a run of the same
                // font, reuses the previous result.
                if (fontFile != null && fontFile != oldFontFile)
                {
                    oldFontFile = fontFile;
                    if (fontsList.ContainsKey(fontFile))
                    {
                        newFontName = fontsList[fontFile];
                    }
                    else
                    {
                        // With no key, the character keeps its font.
                        newFontName = string.Empty;
                    }
                }

                // An empty value, meaning no replacement was chosen, also leaves the character
                // unchanged.
                if (!string.IsNullOrEmpty(newFontName))
                {
                    this.characters[index].FontFaceName = newFontName;
                    if (!this.finalTextHeightAvailable)
                    {
                        // The new height is derived from the current height and the new font.
                        this.characters[index].TextHeight = FileConversionUtil.MapAndGetTextHeight(newFontName, this.characters[index].TextHeight);
                    }
                }
            }

            // The RTF is rebuilt from all character settings even when nothing changed. With a
            // null text, only the settings are updated.
            RtfGenerator rtfGenerator = new RtfGenerator();
            if (this.text != null)
            {
                //// this is to get the text with new font face name
                this.text.Text = rtfGenerator.GenerateRtf(this.characters);
            }
        }
    }
}
