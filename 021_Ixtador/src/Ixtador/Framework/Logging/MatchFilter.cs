using System;

namespace Ixtador.Framework.Logging
{
	public class MatchFilter : ILogFilter
	{
		private string stringToMatch;
		private bool matchLogger;
		private bool matchLevel;
		private bool matchMessage;
		private bool checkBeginningOnly;
		private bool checkAllText;
		private bool acceptOnMatch;

		public MatchFilter()
		{
		}

		public bool CheckAllText
		{
			get
			{
				return checkAllText;
			}

			set
			{
				checkAllText = value;
			}
		}

		public string StringToMatch
		{
			get
			{
				return stringToMatch;
			}

			set
			{
				stringToMatch = value;
			}
		}

		public bool AcceptOnMatch
		{
			get
			{
				return acceptOnMatch;
			}

			set
			{
				acceptOnMatch = value;
			}
		}

		/// <summary>
		/// Does the filter checks Log source for matching.
		/// </summary>
		public bool MatchLogger
		{
			get
			{
				return matchLogger;
			}

			set
			{
				matchLogger = value;
			}
		}

		/// <summary>
		/// Does the filter checks Log level for matching.
		/// </summary>
		public bool MatchLevel
		{
			get
			{
				return matchLevel;
			}

			set
			{
				matchLevel = value;
			}
		}

		/// <summary>
		/// Does the filter checks Log message for matching.
		/// </summary>
		public bool MatchMessage
		{
			get
			{
				return matchMessage;
			}

			set
			{
				matchMessage = value;
			}
		}

		/// <summary>
		/// Check only at start of the field, not at any position.
		/// </summary>
		public bool CheckBeginningOnly
		{
			get
			{
				return checkBeginningOnly;
			}

			set
			{
				checkBeginningOnly = value;
			}
		}

		/// <summary>
		/// All the appropriate fileds of the entry are matched against
		/// the string previsouly set. If any field matches, the proper value
		/// of AcceptOnMatch will be returned.
		/// </summary>
		/// <param name="logEntry"></param>
		/// <returns></returns>
		public FilterDecision Decide(LogEntry logEntry)
		{
			// Fields are checked in the order logger, level, message; the first field that gives a
			// non-neutral decision wins.
			FilterDecision decision = FilterDecision.Neutral;
			if (matchLogger)
			{
                decision = this.Match(logEntry.Logger);
			}

			if (matchLevel)
			{
				if (decision == FilterDecision.Neutral)
				{
					decision = this.Match(logEntry.Level);
				}
			}

			if (matchMessage)
			{
				if (decision == FilterDecision.Neutral)
				{
					decision = this.Match(logEntry.Message);
				}
			}

			return decision;
		}

		/// <summary>
		/// Turns a match into Accept or Reject according to AcceptOnMatch.
		/// </summary>
		private FilterDecision GetMatchDecision()
		{
			if (acceptOnMatch)
			{
				return FilterDecision.Accept;
			}
			else
			{
				return FilterDecision.Reject;
			}
		}

		/// <summary>
		/// Helper function for matching Decide is called for properties that are
		/// subjected to be filtered. Each property may be matched or not.
		/// The AcceptOnMatch value will be returned if it matches. If CheckAllText
		/// is true, the whole string must match. If CheckBeginningOnly is true
		/// checks only beginning of wanted strings (simple)
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		private FilterDecision Match(string text)
		{
			// Null or empty field text is never a match and yields Neutral. Comparisons are
			// ordinal and case-insensitive.
			if (!string.IsNullOrEmpty(text))
			{
				// CheckAllText takes precedence over CheckBeginningOnly; with neither set, a
				// substring anywhere in the text matches.
				if (checkAllText)
				{
                    if (string.Compare(text, stringToMatch, StringComparison.OrdinalIgnoreCase) == 0)
					{
						return this.GetMatchDecision();
					}
				}
				else
				{
					if (checkBeginningOnly)
					{
						if (text.StartsWith(stringToMatch, StringComparison.OrdinalIgnoreCase))
						{
							return this.GetMatchDecision();
						}
					}
					else if (text.IndexOf(stringToMatch, StringComparison.OrdinalIgnoreCase) >= 0)
					{
						return this.GetMatchDecision();
					}
				}
			}

			return FilterDecision.Neutral;
		}
	}
}
