using WelveVex.ScanDevice;
using Ixtador.Framework;
using Ixtador.Framework.Text;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace WelveVex.Extension.SMAPI
{
	/// <summary>
	/// Checks the fonts used by RTF text and substitutes missing fonts.
	/// </summary>
	public class TextShapeCreatorForFontValidation
	{
		/// <summary>
		/// Shared parse state: each public entry point resets the fields it uses, so one instance
		/// must not run two validations at once.
		/// </summary>
		private CharacterSetting tmpCharacter = null;
		private List<string> repsFonts = null;
		/// <summary>
		/// Last font that failed to load; a run of characters in that font is reported once instead
		/// of once per character.
		/// </summary>
		private string tmpFontAdded = null;
		private List<Ixtador.Framework.Text.CharacterSetting> updatedCharacters = null;
		private Dictionary<string, string> substitutions = null;

		/// <summary>
		/// Create an instance
		/// </summary>
		public TextShapeCreatorForFontValidation()
		{
		}

		/// <summary>
		/// Check if all the characters of the text will render as expected.
		/// </summary>
		/// <param name="text">Ixtador text</param>
		/// <returns>Yes if the text will render correctly, other wise No</returns>
		public bool ValidateFontsInUse(Ixtador.Framework.Shapes.IxtadorText text)
		{
			// Reset before parsing so the result reflects only this text; a failure left over from
			// an earlier call would otherwise make valid text fail.
			this.repsFonts = new List<string>();
			this.tmpFontAdded = null;
			try
			{
				// The shape itself is not used; building it drives the parser callbacks that fill
				// repsFonts.
				var textShape = CreateTextShape(text);
			}
			catch
			{
				// If this fails then there is an issue with either
				// the specified font or the text json so ignore the 
				// valiaation
				return true;
			}

			// True only when no character's font failed to load.
			return this.repsFonts.Count == 0;
		}

		/// <summary>
		/// Checks fonts in use of RTF and sucstitutes the required fonts in the
		///  substitution dictionary
		/// </summary>
		/// <param name="rtfText">RTF text</param>
		/// <param name="subsFont">Substitute fonts dictionary</param>
		/// <returns>JSON string of the updated characters</returns>
		public string SetMissingFonts(string rtfText, Dictionary<string, string> subsFont)
		{
			this.repsFonts = new List<string>();
			this.updatedCharacters = new List<CharacterSetting>();
			// Stored by reference and read during parsing; a null dictionary throws at the first
			// font change.
			this.substitutions = subsFont;
			this.tmpCharacter = new CharacterSetting();
			var tmpParser = new RtfParser();
			tmpParser.StateChange += this.RtfParser_StateChangeForTextUpdate;
			tmpParser.TextAppend += this.RtfParser_TextAppendForTextUpdate;
			tmpParser.Parse(rtfText);

			// Characters are in RTF order, one entry per character, carrying any substituted font
			// name.
			var json = TextJson.CharactersToJson(updatedCharacters.ToList());

			return json;
		}

		/// <summary>
		/// Gets the fonts in RTF text
		/// </summary>
		/// <param name="rtfText">RTF text</param>
		/// <returns>List of fonts in RTF text</returns>
		public IEnumerable<string> GetMissingFonts(string rtfText)
		{
			this.repsFonts = new List<string>();
			this.tmpFontAdded = null;
			this.tmpCharacter = new CharacterSetting();
			var tmpParser = new RtfParser();
			tmpParser.StateChange += this.RtfParser_StateChange;
			tmpParser.TextAppend += this.RtfParser_TextAppendText;
			tmpParser.Parse(rtfText);

			// Consecutive failures of one font are reported once, but the same font can appear
			// again if a different font failed in between.
			return repsFonts;
		}

		/// <summary>
		/// Creates the text shape and collects the fonts that cannot be used.
		/// </summary>
		/// <param name="text">Ixtador text</param>
		/// <returns>The created text shape</returns>
		private TextShape CreateTextShape(Ixtador.Framework.Shapes.IxtadorText text)
		{
			TextShape cText = new TextShape();
			// The simulation shape is created before parsing so ParsingText has a target.
			cText.CreateSimulationTextShape(text.PreventAutomaticTextSubstitution);
			cText.ParsingText(text.RtfText);
			CharacterSettingHelper.CopySettingsFromCharacterCollection(cText.Characters,
				CharacterSettingHelper.GetRtfStartValues(text.Outline.Transform, text.Height, text.Font.Scaling));
			// A fresh state so run formatting from an earlier parse does not carry into this one.
			this.tmpCharacter = new CharacterSetting();
			var tmpParser = new RtfParser();
			tmpParser.StateChange += this.RtfParser_StateChange;
			tmpParser.TextAppend += this.RtfParser_TextAppendText;
			tmpParser.Parse(text.RtfText);

			return cText;
		}

		/// <summary>
		/// Checks whether the font of the character can be applied.
		/// </summary>
		/// <param name="item">CharacterSetting</param>
		private void UpdateCharacterState(Ixtador.Framework.Text.CharacterSetting item)
		{
			WelveVex.ScanDevice.Character character = new WelveVex.ScanDevice.Character();
			character.Content = item.Content;
			character.Shape = item.Shape;

			try
			{
				// Skips the font that just failed, so the same missing font is neither retried nor
				// listed again for each character of the run.
				if (string.Compare(item.FontName, this.tmpFontAdded,
					StringComparison.InvariantCultureIgnoreCase) != 0)
				{
					character.SetFontName(item.FontName);
				}
			}
			catch (ArgumentException)
			{
				// Only these two exception types mark a font as missing; any other exception
				// reaches ValidateFontsInUse, which then returns true.
				this.tmpFontAdded = item.FontName;
				this.repsFonts.Add(item.FontName);
			}
			catch (FileNotFoundException)
			{
				this.tmpFontAdded = item.FontName;
				this.repsFonts.Add(item.FontName);
			}
		}

		/// <summary>
		/// Called when the text is parsed.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event data</param>
		private void RtfParser_TextAppendText(object sender, Ixtador.Framework.Text.TextAppendEventArgs e)
		{

			// Checks once per character with the current state; the character content is never
			// read, only the count matters.
			for (int i = 0; i < e.Content.Length; i += 1)
			{
				this.UpdateCharacterState(this.tmpCharacter);
			}
		}

		/// <summary>
		/// Event is fired when the RTF state is changed
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event data</param>
		private void RtfParser_StateChange(object sender, Ixtador.Framework.Text.TextStateChangeEventArgs e)
		{
			CharacterSettingHelper.UpdateTextState(this.tmpCharacter, e.StateValue, e.NewValue);
		}

		/// <summary>
		/// Event is fired when the text is parsed
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event data</param>
		private void RtfParser_TextAppendForTextUpdate(object sender, TextAppendEventArgs e)
		{
			var characters = e.Content;

			for (int i = 0; i < characters.Length; i++)
			{
				// The shared state is reused, so each character is cloned; adding tmpCharacter
				// itself would leave every entry with the last content.
				this.tmpCharacter.Content = e.Content[i];
				this.updatedCharacters.Add(this.tmpCharacter.Clone());
			}
		}

		/// <summary>
		/// Event is fired when the text parsser is changing states
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">EvenData</param>
		private void RtfParser_StateChangeForTextUpdate(object sender, Ixtador.Framework.Text.TextStateChangeEventArgs e)
		{
			if (e.StateValue == TextStateValue.FontName)
			{
				// Trimmed so the key matches even when the RTF font table adds spaces; lookup is
				// case sensitive.
				string fonyName = ((string)e.NewValue).Trim();

				if (this.substitutions.ContainsKey(fonyName))
				{
					// The substitute replaces the value in the event args before the state update
					// below, so later characters carry the new font.
					e.NewValue = this.substitutions[fonyName];
				}
			}

			// Runs for every state, substituted or not, to keep size, style and other settings
			// current.
			CharacterSettingHelper.UpdateTextState(this.tmpCharacter, e.StateValue, e.NewValue);
		}
	}
}
