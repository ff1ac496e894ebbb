using System;
using System.Text;

namespace com.dalrilia.openfoundation.util
{
	/// <summary>Utility class to provide common String operations.</summary>
	/// <remarks>
	/// Utility class to provide common String operations.
	/// </remarks>
	public class XPStringUtility
	{
		/// <summary>The DEFAULTENCODING</summary>
		/// <remarks>The DEFAULTENCODING</remarks>
		public static readonly string DEFAULT_ENCODING = "UTF-8";

		/// <summary>
		/// Get the character at the indicated offset in the String
		/// (0 = first from beginning).
		/// </summary>
		/// <remarks>
		/// Get the character at the indicated offset in the String
		/// (0 = first from beginning).
		/// </remarks>
		/// <param name="source">the source string</param>
		/// <param name="index">the character to be taken in the index</param>
		/// <returns>the character at the specified index</returns>
		public static char CharAt(string source, int index)
		{
			try
			{
				// A null source or an index outside 0..Length-1 fails in the indexer and comes
				// back as XPException.
				return source[index];
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>Returns a negative number if stringA is less than stringB.</summary>
		/// <remarks>
		/// Returns a negative number if stringA is less than stringB.
		/// Returns 0 if stringA is the same as stringB.
		/// Returns positive number if stringA is greater than stringB.
		/// </remarks>
		/// <param name="stringA">The first String</param>
		/// <param name="stringB">The second String</param>
		/// <returns>
		/// -1 if stringA is less than stringB<br />
		/// 0 if stringA is the same as stringB<br />
		/// 1 if stringA is the greater then stringB
		/// </returns>
		public static int Compare(string stringA, string stringB)
		{
			// Null arguments are rejected up front, where String.Compare would have ordered null
			// before any string.
			if (stringA == null)
			{
				throw new XPIllegalArgumentException("first argument is null");
			}
			if (stringB == null)
			{
				throw new XPIllegalArgumentException("second argument is null");
			}
			try
			{
				// Culture-sensitive comparison under the current culture, not ordinal, so the
				// order can differ from the ordinal matching in IndexOf. The result may be any
				// negative or positive number, so test only its sign.
				return System.String.Compare(stringA, stringB);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// A case insensitive equivalent of
		/// <see cref="Compare(string, string)">Compare(string, string)</see>
		/// .
		/// </summary>
		/// <remarks>
		/// A case insensitive equivalent of
		/// <see cref="Compare(string, string)">Compare(string, string)</see>
		/// .
		/// </remarks>
		/// <param name="stringA">a string</param>
		/// <param name="stringB">a string</param>
		/// <returns>
		/// a negative number if <tt>stringA</tt> is lexicographically
		/// less than <tt>stringB</tt>; 0 if they are equal
		/// and a positive number if <tt>stringA</tt> is greater.
		/// </returns>
		public static int CompareIgnoreCase(string stringA, string stringB)
		{
			if (stringA == null)
			{
				throw new XPIllegalArgumentException("first argument is null");
			}
			if (stringB == null)
			{
				throw new XPIllegalArgumentException("second argument is null");
			}
			try
			{
				// Case is ignored under the current culture's rules.
				return System.String.Compare(stringA, stringB, true);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>Checks whether <tt>source</tt> ends with <tt>token</tt>.</summary>
		/// <remarks>Checks whether <tt>source</tt> ends with <tt>token</tt>.</remarks>
		/// <param name="source">a src string</param>
		/// <param name="token">the string to search for</param>
		/// <returns>
		/// true if <tt>source</tt> ends with <tt>token</tt>. false otherwise
		/// </returns>
		public static bool EndsWith(string source, string token)
		{
			if (source == null)
			{
				throw new XPIllegalArgumentException("source string is null");
			}
			if (token == null)
			{
				throw new XPIllegalArgumentException("search token is null");
			}
			try
			{
				// Compares under the current culture; an empty token always matches.
				return source.EndsWith(token);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Convenience shorthand for
		/// <see cref="CompareIgnoreCase(string, string)">CompareIgnoreCase(string, string)</see>
		/// .
		/// </summary>
		/// <remarks>
		/// Convenience shorthand for
		/// <see cref="CompareIgnoreCase(string, string)">CompareIgnoreCase(string, string)</see>
		/// .
		/// </remarks>
		/// <param name="stringA">a string</param>
		/// <param name="stringB">a string</param>
		/// <returns>
		/// <code>true</code> if the given Strings are equal,
		/// <code>false</code> otherwise.
		/// </returns>
		public static bool EqualsIgnoreCase(string stringA, string stringB)
		{
			if (stringA == null)
			{
				throw new XPIllegalArgumentException("first argument is null");
			}
			if (stringB == null)
			{
				throw new XPIllegalArgumentException("second argument is null");
			}
			try
			{
				// Uses the same culture-sensitive, case-insensitive rule as CompareIgnoreCase, so
				// strings that differ only in case count as equal.
				return System.String.Compare(stringA, stringB, true) == 0;
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <returns>
		/// returns UTF-8 bytes of the string
		/// </returns>
		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public static byte[] GetBytes(string str)
		{
			if (str == null)
			{
				throw new XPIllegalArgumentException("argument is null");
			}
			try
			{
				// Always UTF-8, the encoding named by DEFAULT_ENCODING; no byte order mark is
				// written.
				return System.Text.Encoding.UTF8.GetBytes(str);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <returns>
		/// returns an array of chars
		/// </returns>
		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public static char[] GetChars(string str)
		{
			if (str == null)
			{
				throw new XPIllegalArgumentException("argument is null");
			}
			try
			{
				// Returns a new array, so changing it leaves str untouched.
				return str.ToCharArray();
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Tests whether the first argument ends with the second argument or
		/// appends the second argument if the first argument does not end with
		/// the second argument.
		/// </summary>
		/// <remarks>
		/// Tests whether the first argument ends with the second argument or
		/// appends the second argument if the first argument does not end with
		/// the second argument.
		/// </remarks>
		/// <param name="strIn">the string that needs to hv a certain ending</param>
		/// <param name="strEndsWith">the string that intendes to end it</param>
		/// <returns>
		/// a string that end with a certain string<br />
		/// strIn = www.cnn.com strEndsWith = .com -> www.cnn.com [str ends with]<br />
		/// strIn = www.cnn strEndsWith = .com -> www.cnn.com [str gets .com appended]<br />
		/// </returns>
		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public static string ForceEndsWith(string strIn, string strEndsWith)
		{
			if (strIn == null)
			{
				throw new XPIllegalArgumentException("strIn arg is null");
			}
			if (strEndsWith == null)
			{
				throw new XPIllegalArgumentException("strEndsWith arg is null");
			}
			try
			{
				// An empty strEndsWith always matches, so strIn comes back unchanged. The check
				// uses the current culture.
				if (strIn.EndsWith(strEndsWith) == true)
				{
					return strIn;
				}
				else
				{
					return strIn + strEndsWith;
				}
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>Returns the index of the first occurrence of <tt>token</tt></summary>
		/// <remarks>Returns the index of the first occurrence of <tt>token</tt></remarks>
		/// <param name="source">a src string</param>
		/// <param name="token">the string to search for</param>
		/// <returns>
		/// <tt>-1</tt> if the search token is not found. <br />
		/// <tt>0</tt> if the first character of the source is the first
		/// occurence of the search token<br />
		/// positive integer if it is found<br />
		/// </returns>
		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public static int IndexOf(string source, string token)
		{
			if (source == null)
			{
				throw new XPIllegalArgumentException("source string is null");
			}
			if (token == null)
			{
				throw new XPIllegalArgumentException("search token is null");
			}
			// Rejected here because the library would report an empty token as found at index 0.
			if (token.Length == 0)
			{
				throw new XPIllegalArgumentException("search token is length 0");
			}
			try
			{
				// Ordinal match: characters are compared by code unit, unlike Compare, StartsWith
				// and EndsWith.
				return source.IndexOf(token, StringComparison.Ordinal);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>Returns the index of the first occurrence of <tt>token</tt></summary>
		/// <remarks>Returns the index of the first occurrence of <tt>token</tt></remarks>
		/// <param name="source">a src string</param>
		/// <param name="token">the string to search for</param>
		/// <returns>
		/// <tt>-1</tt> if the search token is not found. <br />
		/// <tt>0</tt> if the first character of the source is the first
		/// occurence of the search token<br />
		/// positive integer if it is found<br />
		/// </returns>
		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public static int IndexOf(string source, string token, int fromIndex)
		{
			if (source == null)
			{
				throw new XPIllegalArgumentException("source string is null");
			}
			if (token == null)
			{
				throw new XPIllegalArgumentException("search token is null");
			}
			// Rejected for the same reason as in the two-argument overload.
			if (token.Length == 0)
			{
				throw new XPIllegalArgumentException("search token is length 0");
			}
			try
			{
				// fromIndex may run from 0 to source.Length, and at source.Length the result is
				// -1. Any other value raises ArgumentOutOfRangeException, which is reported as an
				// illegal argument.
				return source.IndexOf(token, fromIndex, StringComparison.Ordinal);
			}
			catch (ArgumentOutOfRangeException)
			{
				throw new XPIllegalArgumentException("Index was out of range.  Must be non-negative and less than the size of the collection.");
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>Returns the index of the first occurrence of <tt>token</tt></summary>
		/// <remarks>Returns the index of the first occurrence of <tt>token</tt></remarks>
		/// <param name="source">a src string</param>
		/// <param name="token">the string to search for</param>
		/// <returns>
		/// <tt>-1</tt> if the search token is not found. <br />
		/// <tt>0</tt> if the first character of the source is the first
		/// occurence of the search token<br />
		/// positive integer if it is found<br />
		/// </returns>
		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public static int IndexOf(string source, char token)
		{
			if (source == null)
			{
				throw new XPIllegalArgumentException("source string is null");
			}
			try
			{
				return source.IndexOf(token);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>Returns the index of the first occurrence of <tt>token</tt></summary>
		/// <remarks>Returns the index of the first occurrence of <tt>token</tt></remarks>
		/// <param name="source">a src string</param>
		/// <param name="token">the string to search for</param>
		/// <returns>
		/// <tt>-1</tt> if the search token is not found. <br />
		/// <tt>0</tt> if the first character of the source is the first
		/// occurence of the search token<br />
		/// positive integer if it is found<br />
		/// </returns>
		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public static int IndexOf(string source, char token, int fromIndex)
		{
			if (source == null)
			{
				throw new XPIllegalArgumentException("source string is null");
			}
			try
			{
				// Same range rule as the string overload: fromIndex from 0 to source.Length.
				return source.IndexOf(token, fromIndex);
			}
			catch (ArgumentOutOfRangeException)
			{
				throw new XPIllegalArgumentException("Index was out of range.  Must be non-negative and less than the size of the collection.");
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>Returns the last index of the first ocurrence of <tt>token</tt></summary>
		/// <remarks>
		/// Returns the last index of the first ocurrence of <tt>token</tt><br />
		/// </remarks>
		/// <param name="source">a src string</param>
		/// <param name="token">the string to search for</param>
		/// <returns>
		/// <tt>-1</tt> if the search token is not found. <br />
		/// <tt>0</tt> if the first character of the token is the last
		/// occurence of the search token as well as the first<br />
		/// positive integer if it is found. <br />
		/// </returns>
		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public static int LastIndexOf(string source, string token)
		{
			if (source == null)
			{
				throw new XPIllegalArgumentException("source string is null");
			}
			if (token == null)
			{
				throw new XPIllegalArgumentException("search token is null");
			}
			// An empty token is rejected here as in IndexOf.
			if (token.Length == 0)
			{
				throw new XPIllegalArgumentException("search token is length 0");
			}
			try
			{
				// Ordinal match; the result is the start of the rightmost occurrence, or -1.
				return source.LastIndexOf(token, StringComparison.Ordinal);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Returns the last index of the first ocurrence of <tt>token</tt>
		/// starting at  and moving towards the end from the <tt>fromIndex</tt>
		/// given
		/// </summary>
		/// <remarks>
		/// Returns the last index of the first ocurrence of <tt>token</tt>
		/// starting at  and moving towards the end from the <tt>fromIndex</tt>
		/// given
		/// </remarks>
		/// <param name="source">a src string</param>
		/// <param name="token">the string to search for</param>
		/// <returns>
		/// <tt>-1</tt> if the search token is not found. <br />
		/// <tt>fromIndex</tt> if the first character of the token is the
		/// occurence of the search token as well as the <tt>fromIndex</tt><br />
		/// positive integer if it is found. <br />
		/// </returns>
		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public static int LastIndexOf(string source, string token, int fromIndex)
		{
			if (source == null)
			{
				throw new XPIllegalArgumentException("source string is null");
			}
			if (token == null)
			{
				throw new XPIllegalArgumentException("search token is null");
			}
			if (token.Length == 0)
			{
				throw new XPIllegalArgumentException("search token is length 0");
			}
			try
			{
				// fromIndex is the highest start position a match may have, while the library's
				// startIndex is the last character a match may cover. Clamping to Length -
				// token.Length and adding token.Length - 1 converts one into the other. Example
				// with "abcabc" and token "bc": fromIndex 3 gives startIndex 4, so the occurrence
				// at 4 does not fit and 1 is returned. fromIndex 4 gives startIndex 5 and returns
				// 4. fromIndex 10 clamps to 4 and also returns 4.
				return source.LastIndexOf(token, Math.Min(fromIndex, source.Length - token.Length) + token.Length - 1, StringComparison.Ordinal);
			}
			catch (ArgumentOutOfRangeException)
			{
				// Range errors from the library are reported as an illegal argument instead of
				// being wrapped.
				throw new XPIllegalArgumentException("index out of range");
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>Returns the last index of the first ocurrence of <tt>token</tt></summary>
		/// <remarks>
		/// Returns the last index of the first ocurrence of <tt>token</tt><br />
		/// </remarks>
		/// <param name="source">a src string</param>
		/// <param name="token">the string to search for</param>
		/// <returns>
		/// <tt>-1</tt> if the search token is not found. <br />
		/// <tt>0</tt> if the first character of the token is the last
		/// occurence of the search token as well as the first<br />
		/// positive integer if it is found. <br />
		/// </returns>
		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public static int LastIndexOf(string source, char token)
		{
			if (source == null)
			{
				throw new XPIllegalArgumentException("source string is null");
			}
			try
			{
				// Returns the position of the rightmost occurrence, or -1.
				return source.LastIndexOf(token);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Returns the last index of the first ocurrence of <tt>token</tt>
		/// starting at  and moving towards the end from the <tt>fromIndex</tt>
		/// given
		/// </summary>
		/// <remarks>
		/// Returns the last index of the first ocurrence of <tt>token</tt>
		/// starting at  and moving towards the end from the <tt>fromIndex</tt>
		/// given
		/// </remarks>
		/// <param name="source">a src string</param>
		/// <param name="token">the string to search for</param>
		/// <returns>
		/// <tt>-1</tt> if the search token is not found. <br />
		/// <tt>fromIndex</tt> if the first character of the token is the
		/// occurence of the search token as well as the <tt>fromIndex</tt><br />
		/// positive integer if it is found. <br />
		/// </returns>
		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public static int LastIndexOf(string source, char token, int fromIndex)
		{
			if (source == null)
			{
				throw new XPIllegalArgumentException("source string is null");
			}
			try
			{
				// fromIndex is the highest position examined and must be a valid index into
				// source. The search runs toward the start.
				return source.LastIndexOf(token, fromIndex);
			}
			catch (ArgumentOutOfRangeException)
			{
				throw new XPIllegalArgumentException("index out of range");
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>Checks whether <tt>source</tt> starts with <tt>token</tt>.</summary>
		/// <remarks>Checks whether <tt>source</tt> starts with <tt>token</tt>.</remarks>
		/// <param name="source">a src string</param>
		/// <param name="token">the string to search for</param>
		/// <returns>
		/// true if <tt>source</tt> starts with <tt>token</tt>. false otherwise
		/// </returns>
		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public static bool StartsWith(string source, string token)
		{
			if (source == null)
			{
				throw new XPIllegalArgumentException("source string is null");
			}
			if (token == null)
			{
				throw new XPIllegalArgumentException("search token is null");
			}
			try
			{
				// Compares under the current culture; an empty token always matches.
				return source.StartsWith(token);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Returns the substring of the parent string beginning at the specified
		/// index and ending at the last index of the string passed in
		/// </summary>
		/// <remarks>
		/// Returns the substring of the parent string beginning at the specified
		/// index and ending at the last index of the string passed in
		/// </remarks>
		/// <param name="source">The parent String</param>
		/// <param name="startIndex">The start index of this substring</param>
		/// <returns>The resultant substring created</returns>
		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public static string Substring(string source, int startIndex)
		{
			if (source == null)
			{
				throw new XPIllegalArgumentException("source string is null");
			}
			try
			{
				// startIndex may equal source.Length, which gives an empty string. Larger or
				// negative values fail and come back as XPException.
				return source.Substring(startIndex);
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Returns the substring of the parent string beginning at the specified
		/// <tt>startIndex</tt> and ending at <tt>endIndex - 1</tt>
		/// </summary>
		/// <remarks>
		/// Returns the substring of the parent string beginning at the specified
		/// <tt>startIndex</tt> and ending at <tt>endIndex - 1</tt>
		/// </remarks>
		/// <param name="source">The parent String</param>
		/// <param name="startIndex">The start index of this substring</param>
		/// <param name="endIndex">The end index of the substring</param>
		/// <returns>The resultant substring created</returns>
		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public static string Substring(string source, int startIndex, int endIndex)
		{
			if (source == null)
			{
				throw new XPIllegalArgumentException("source string is null");
			}
			try
			{
				// endIndex is exclusive: Substring("hello", 1, 3) returns "el". An endIndex below
				// startIndex gives a negative length, which fails.
				return source.Substring(startIndex, (endIndex) - (startIndex));
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>Converts the passed in String to it's lower case form.</summary>
		/// <remarks>Converts the passed in String to it's lower case form.</remarks>
		/// <param name="source">The String to be converted in lower case form</param>
		/// <returns>the lower case version of the passed-in String</returns>
		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public static string ToLowerCase(string source)
		{
			if (source == null)
			{
				throw new XPIllegalArgumentException("source string is null");
			}
			try
			{
				// Casing follows the current culture, so the result depends on the thread's
				// culture setting.
				return source.ToLower();
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>Uses the locale to convert this String to lower case</summary>
		/// <remarks>Uses the locale to convert this String to lower case</remarks>
		/// <param name="source">The String to convert</param>
		/// <param name="locale">The locale to use for conversion</param>
		/// <returns>the lower case version of the String based on the locale</returns>
		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public static string ToLowerCase(string source, com.dalrilia.openfoundation.internationalization.XPLocale locale)
		{
			if (source == null)
			{
				throw new XPIllegalArgumentException("source string is null");
			}
			// A null locale falls back to the current culture instead of failing.
			if (locale == null)
			{
				return ToLowerCase(source);
			}
			try
			{
				return source.ToLower(locale.GetUnderlyingObject());
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>Converts the passed in string to its upper case form.</summary>
		/// <remarks>Converts the passed in string to its upper case form.</remarks>
		/// <param name="source">The String to be converted in upper case form</param>
		/// <returns>the upper case version of the passed-in String</returns>
		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public static string ToUpperCase(string source)
		{
			if (source == null)
			{
				throw new XPIllegalArgumentException("source string is null");
			}
			try
			{
				// Casing follows the current culture, as in ToLowerCase.
				return source.ToUpper();
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>Uses the locale to convert this String to upper case</summary>
		/// <remarks>Uses the locale to convert this String to upper case</remarks>
		/// <param name="source">The String to convert</param>
		/// <param name="locale">The locale to use for conversion</param>
		/// <returns>the upper case version of the String based on the locale</returns>
		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public static string ToUpperCase(string source, com.dalrilia.openfoundation.internationalization.XPLocale locale)
		{
			if (source == null)
			{
				throw new XPIllegalArgumentException("source string is null");
			}
			// A null locale falls back to the current culture instead of failing.
			if (locale == null)
			{
				return ToUpperCase(source);
			}
			try
			{
				return source.ToUpper(locale.GetUnderlyingObject());
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Removes the whitespace from the begining and end of
		/// this String.
		/// </summary>
		/// <remarks>
		/// Removes the whitespace from the begining and end of
		/// this String.
		/// </remarks>
		/// <param name="source">The String to trim.</param>
		/// <returns>
		/// A copy of this String with no whitespace at the
		/// beginning or end.
		/// </returns>
		/// <exception cref="XPException">
		/// com.dalrilia.openfoundation.XPException
		/// </exception>
		public static string Trim(string source)
		{
			if (source == null)
			{
				throw new XPIllegalArgumentException("source string is null");
			}
			try
			{
				// Strips every character the platform counts as white space, not only spaces.
				return source.Trim();
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}
	}
}
