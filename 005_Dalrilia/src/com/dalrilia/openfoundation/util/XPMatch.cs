using System;
using System.Text.RegularExpressions;

namespace com.dalrilia.openfoundation.util
{
	/// <summary>Encapsulates a regular expression match.</summary>
	public class XPMatch
	{
		public XPMatch(Match match)
		{
			// The Match is kept by reference with no null check, so a null one fails only when a
			// getter runs.
			result = match;
		}

		/// <summary>Returns the value of a XPMatch as a string.</summary>
		/// <returns>The value of a XPMatch as a string.</returns>
		public override string ToString()
		{
			// Capture.ToString returns Value, so this and GetValue give the same string.
			return result.ToString();
		}

		/// <summary>Returns the location where the match was found.</summary>
		/// <returns>The location where the match was found.</returns>
		public int GetIndex()
		{
			return result.Index;
		}

		/// <summary>Returns the length of the string that was matched.</summary>
		/// <returns>The length of the string that was matched.</returns>
		public int GetLength()
		{
			return result.Length;
		}

		/// <summary>Returns the string that was matched.</summary>
		/// <returns>The string that was matched.</returns>
		public string GetValue()
		{
			return result.Value;
		}
	

		/// <summary>Returns whether or not the match was successful.</summary>
		/// <returns>Whether or not the match was successful.</returns>
		public bool Success()
		{
			return result.Success;
		}

		Match result = null;
	}
}
