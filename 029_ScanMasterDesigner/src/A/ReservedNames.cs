/*
 * Holds named string constants and checks whether a name equals any entry of a five-item list
 * built by GetNames, using the StringComparison mode that IDL.A(13292) supplies.
 */
using System;
using System.Collections.Generic;

namespace A
{
    internal static class ReservedNames
	{
		public const string CompositeImage = "Composite Image";

		public const string PreScript = "PreScriptD09BDCE5469BE39EB62DF7";

		public const string PostScript = "PostScriptD09BDCE545FD4a369BGF7";

		public const string SpiSpecificScript = "SpiSpecificScriptD09BDC39ECC0CB";

		public const string ScriptModule = "ScriptModuleD09BDCE545FDCB62DF7";

		/// <summary>
		/// Builds a new list on every call, so each IsReserved check rebuilds it; failures go to
		/// HEL.C and are rethrown.
		/// </summary>
		private static List<string> GetNames()
		{
			try
			{
				return new List<string>
				{
					HDL.A(51484),
					HDL.A(51515),
					HDL.A(51578),
					HDL.A(51641),
					HDL.A(51704)
				};
			}
			catch (Exception ex)
			{
				HEL.C(ex);
				throw;
			}
		}

		public static bool IsReserved(string name)
		{
			List<string>.Enumerator enumerator = default(List<string>.Enumerator);
			string text = default(string);
			bool result = default(bool);
			try
			{
				enumerator = GetNames().GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						text = enumerator.Current;
						// The first entry that compares equal returns the IDL.A(13296) result;
						// with no match the loop ends and the IDL.A(13300) result is returned.
						if (string.Compare(name, text, (StringComparison)IDL.A(13292)) == 0)
						{
							result = IDL.A(13296) != 0;
							return result;
						}
					}
				}
				finally
				{
					enumerator.Dispose();
				}
				return IDL.A(13300) != 0;
			}
			catch (Exception ex)
			{
				HEL.E(ex, name, enumerator, text, result);
				throw;
			}
		}
	}
}
