/*
 * Shared regular-expression helpers: compiled explicit-capture options, a matcher with a named
 * roman group, and a check that rejects null, blank or unparseable patterns.
 */
using System;
using System.Text.RegularExpressions;

namespace RenvoNo
{
	public class SharedRegEx
	{
		public const RegexOptions DefaultOptions = RegexOptions.Compiled | RegexOptions.ExplicitCapture;

		public static readonly Regex Romans = new Regex("(?<roman>\\b[IVXLCDM]+\\b)", DefaultOptions);

		public static bool IsValidRegex(string pattern)
		{
			bool result = true;
			if (string.IsNullOrWhiteSpace(pattern))
			{
				result = false;
			}
			else
			{
				try
				{
					// Matching against the empty string forces the pattern to be parsed. A parse
					// error throws, which marks the pattern invalid.
					Regex.IsMatch("", pattern);
				}
				catch (Exception)
				{
					result = false;
				}
			}

			return result;
		}
	}
}
