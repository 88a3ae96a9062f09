namespace Ixtador.Framework.Text
{
	/// <summary>
	/// Bracket characters the generator writes through their hex escapes (\'7b and \'7d).
	/// </summary>
	public enum SpecialAutocadCharacter
	{
		OpeningBracket = '{',
		ClosingBracket = '}'
	}
}
