using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Text;
using Ixtador.Framework.Shapes;
using Ixtador.Framework;

namespace ScanMaster.Data.Shapes
{
    /// <summary>
    /// Rebuilds a text shape's RTF from the parser's character runs and sets the marking order from
    /// whether any border was seen. Instance state accumulates, so use one instance per update.
    /// </summary>
    class TextShapeModifier
    {
        public TextShapeModifier()
        {
            currentCharacterSetting = new CharacterSetting();
            characters = new List<CharacterSetting>();
            includeBorder = false;
        }

        /// <summary>
        /// The events fill characters and includeBorder during ParseRtf. Both must run before
        /// GenerateRtf and GetUpdatedMarkingOrder read them.
        /// </summary>
        public void UpdateTextShape(IxtadorText text)
        {
            RtfParser parser = new RtfParser();

            // Subscribe to character formatting change events.
            parser.TextStateChanged += new EventHandler<TextStateChangeEventArgs>(parser_TextStateChanged);

            // Subscribe to value change events.
            parser.TextAppended += new EventHandler<TextAppendEventArgs>(parser_TextAppended);
            // Start parsing
            parser.ParseRtf(text.Text);

            // Regenerate rtf
            // text must contain ASCII characters, otherwise it will show '?' instead of the ASCII characters
            // since it can step on UNICODE font and ASCII falls back to ANSI which is not supported
            RtfGenerator generator = new RtfGenerator();
            string generatedRtf = generator.GenerateRtf(characters);

            // set data objects
            text.Text = generatedRtf;
            text.MarkingOrder = this.GetUpdatedMarkingOrder();
            // The text has changed, so any cached loaded data is invalidated after the new RTF and
            // marking order are set.
            text.InvalidateLoadedData();

        }

        /// <summary>
        /// Reusing this instance after UpdateTextShape would append to the old characters list and
        /// keep any earlier border flag.
        /// </summary>
        public void UpdatePathTextShape(IxtadorPathText pathText)
        {
            RtfParser parser = new RtfParser();

            // Subscribe to character formatting change events.
            parser.TextStateChanged += new EventHandler<TextStateChangeEventArgs>(parser_TextStateChanged);

            // Subscribe to value change events.
            parser.TextAppended += new EventHandler<TextAppendEventArgs>(parser_TextAppended);
            // Start parsing
            parser.ParseRtf(pathText.Text);
            
            // Regenerate rtf
            // text must contain ASCII characters, otherwise it will show '?' instead of the ASCII characters
            // since it can step on UNICODE font and ASCII falls back to ANSI which is not supported
            RtfGenerator generator = new RtfGenerator();
            string generatedRtf = generator.GenerateRtf(characters);

            // set data objects
            pathText.Text = generatedRtf;
            pathText.MarkingOrder = this.GetUpdatedMarkingOrder();
            pathText.InvalidateLoadedData();
        }

        #region private members
       
        void parser_TextAppended(object sender, TextAppendEventArgs e)
        {
            string append = e.Text;
            for (int i = 0; i < append.Length; i++)
            {
                // The shared current setting is mutated per character. The clone on the next line
                // freezes each snapshot.
                currentCharacterSetting.Character = e.Text[i];
                // Clone character settings because the values applied here need to be decoupled from changes that occur subsequently in the [parser] object and also in [characters] object
                characters.Add(currentCharacterSetting.Clone());
            }
        }

        private void parser_TextStateChanged(object sender, TextStateChangeEventArgs e)
        {
            if (e.TextProperty == TextStateProperty.IncludeBorder)
            {
                // Border is sticky. Once any run turns it on, a later "off" never clears it.
                bool tempIncludeBorder = (bool)e.PropertyValueObject;
                if (tempIncludeBorder)
                {
                    includeBorder = tempIncludeBorder;
                }
            }
            currentCharacterSetting.UpdateCharacterProperty(e.TextProperty, e.PropertyValueObject);
        }

        /// <summary>
        /// Any bordered run gives FillBorderBorder. With no border seen, the order is FillBorder.
        /// </summary>
        private MarkingOrder GetUpdatedMarkingOrder()
        {                               
            MarkingOrder orders = MarkingOrder.FillBorderBorder;
            if (!includeBorder)
            {
                orders = MarkingOrder.FillBorder;
            }

            return orders;
        }

        CharacterSetting currentCharacterSetting;
        List<CharacterSetting> characters;
        bool includeBorder;

        #endregion
    }
}
