using System;

namespace Ixtador.Framework.Util
{
	public sealed partial class LogoUtil
	{
		/// <summary>
		/// Splits a logo file line at spaces and tabs into the tokens array: the command, then its
		/// values. Tokens past the line's last stay empty.
		/// </summary>
		private static void ParseCommand(string line, string[] tokens)
		{
			string[] parts = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < tokens.Length; i++)
			{
				tokens[i] = i < parts.Length ? parts[i] : string.Empty;
			}
		}
	}
}
