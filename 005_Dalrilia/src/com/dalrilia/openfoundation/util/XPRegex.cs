using System;
using System.Text.RegularExpressions;
namespace com.dalrilia.openfoundation.util
{
	/// <summary>Compiled regular expressions</summary>
	/// <remarks>
	/// Compiled regular expressions
	/// </remarks>
	public class XPRegex
	{
		/// <summary>Do we care about the case?</summary>
		/// <remarks>Do we care about the case?</remarks>
		public static int IGNORE_CASE = 1;

		/// <summary>Or we have defaults?</summary>
		/// <remarks>Or we have defaults?</remarks>
		public static int DEFAULT_OPTION = 0;

		/// <summary>
		/// Built once per instance; every match call on this object reuses it.
		/// </summary>
		private Regex r;

		public XPRegex(string pattern)
			: this(pattern, DEFAULT_OPTION)
		{
		}

		/// <summary>
		/// flags is a bit set; only the IGNORE_CASE bit is read, and other bits are ignored.
		/// </summary>
		public XPRegex(string pattern, int flags)
		{
			if (pattern == null)
			{
				throw new XPIllegalArgumentException("pattern cannot be null.");
			}
			RegexOptions options = RegexOptions.None;
			if ((flags & IGNORE_CASE) != 0)
			{
				options = RegexOptions.IgnoreCase;
			}
			try
			{
				// An invalid pattern raises ArgumentException here, which is rethrown wrapped in
				// XPException.
				r = new Regex(pattern, options);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public override string ToString()
		{
			return r.ToString();
		}

		/// <summary>
		/// A null input counts as no match instead of an error.
		/// </summary>
		public bool IsMatch(string input)
		{
			if (input == null)
			{
				return false;
			}
			return r.IsMatch(input);
		}

		/// <summary>convenient function if you are only testing a pattern</summary>
		/// <remarks>convenient function if you are only testing a pattern</remarks>
		public static bool IsMatch(string input, string pattern)
		{
			// Compiles the pattern on every call; keep an instance when the same pattern is used
			// repeatedly.
			return new XPRegex(pattern).IsMatch(input);
		}

		/// <summary>
		/// Null input yields null, not an empty match.
		/// </summary>
		public XPMatch Match(string input)
		{
			if (input == null)
			{
				return null;
			}
			Match match = null;
			try
			{
				match = r.Match(input);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
			return new XPMatch(match);
		}

		public static XPMatch Match(string input, string pattern)
		{
			return new XPRegex(pattern).Match(input);
		}

		public XPMatch[] Matches(string input)
		{
			// Null input gives an empty array, so callers can loop over the result without a null
			// check.
			if (input == null)
			{
				XPMatch[] matches = new XPMatch[0];
				return matches;
			}
			MatchCollection mcol = r.Matches(input);
			XPArrayList aryList = new XPArrayList();
			XPMatch[] array = new XPMatch[mcol.Count];
			System.Collections.IEnumerator enu = mcol.GetEnumerator();
			int index = 0;
			while (enu.MoveNext())
			{
				aryList.Add(new XPMatch((Match)enu.Current));
				index++;
			}
			return (XPMatch[])aryList.ToArray(array);
		}

		public static XPMatch[] Matches(string input, string pattern)
		{
			return new XPRegex(pattern).Matches(input);
		}
	}
}
