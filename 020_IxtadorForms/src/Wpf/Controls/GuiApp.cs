namespace Ixtador.Forms.Wpf.Controls
{
	/// <summary>
	/// Texts of the input boxes' checks. {0} is the minimum, {1} the maximum.
	/// </summary>
	internal static class GuiApp
	{
		internal static readonly LanguageTexts Language = new LanguageTexts();

		internal sealed class LanguageTexts
		{
			internal string Lang_Validation_ValueRequired => "A value is required.";

			internal string Lang_Validation_ValueCanNotBeZero => "The value cannot be zero.";

			internal string Lang_Validation_ValueMustBetweenFormat => "The value must be between {0} and {1}.";

			internal string Lang_Validation_ValueMustGreaterThanOrEqualTo => "The value must be greater than or equal to {0}.";

			internal string Lang_Validation_ValueMustLessThanOrEqualTo => "The value must be less than or equal to {1}.";
		}
	}
}
