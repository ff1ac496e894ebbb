/*
 * Splits a string into tokens when it is built, stores them in a list, and hands them out in order
 * through a shared cursor, currentPos. The one-argument constructor splits on spaces with
 * string.Split and then removes empty entries. The other two scan with IndexOfAny over any
 * delimiter character, skip empty pieces, and can also return each delimiter as a token of its
 * own. The HasMore and GetNext pairs each do the same thing and share the one cursor, so calls to
 * them can be mixed.
 */
using System.Collections;
using com.dalrilia.openfoundation;
namespace com.dalrilia.openfoundation.util
{
	public class XPStringTokenizer
	{
		/// <summary>
		/// Index of the next token to return; it only moves forward, and no method resets it.
		/// </summary>
		private int currentPos = 0;
		private ArrayList tokens;
		/// <summary>
		/// Total tokens, fixed at construction; remaining tokens are count - currentPos.
		/// </summary>
		private int count;

		public XPStringTokenizer(string str)
		{
			try
			{
				ConstructorHelper(str, " ");
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringTokenizer(string str, string delimiter)
		{
			try
			{
				// Each character of delimiter counts as a delimiter on its own, not the string as
				// a whole.
				FastTokenizer(str, delimiter, false);
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public XPStringTokenizer(string str, string delimiter, bool returnDelims)
		{
			try
			{
				FastTokenizer(str, delimiter, returnDelims);
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		private void FastTokenizer(string str, string delimiter, bool returnDelims)
		{
			try
			{
				int start = 0;
				int stop = 0;
				tokens = new ArrayList();
				// Finds the next delimiter at or after start; for "a,,b" with "," it stops at 1
				// and then at 2.
				while ((stop = str.IndexOfAny(delimiter.ToCharArray(), start)) != -1)
				{
					string token = str.Substring(start, (stop) - (start));
					// Skips the empty piece between adjacent delimiters, so "a,,b" yields "a" and
					// "b" only.
					if (!token.Equals(""))
					{
						tokens.Add(token);
					}
					// With returnDelims, "a,,b" yields "a", ",", ",", "b", so count is 4.
					if (returnDelims)
					{
						tokens.Add(str.Substring(stop, 1));
					}
					start = stop + 1;
				}
				int strLen = str.Length;
				// Adds the text after the last delimiter; a trailing delimiter leaves nothing to
				// add.
				if (start < strLen)
				{
					tokens.Add(str.Substring(start, strLen - start));
				}
				count = tokens.Count;
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		private void ConstructorHelper(string str, string delimiter)
		{
			try
			{
				tokens = new ArrayList();
				// Split on ' ' gives empty entries for leading, trailing or repeated spaces: " a
				// b" yields "", "a", "", "b".
				tokens.AddRange(str.Split(delimiter.ToCharArray()));
				RemoveEmptyStrings();
				count = tokens.Count;
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		private void RemoveEmptyStrings()
		{
			try
			{
				for (int i = 0; i < tokens.Count; i++)
				{
					if (((string)tokens[i]).Equals(""))
					{
						// Stepping i back rechecks the element that moved into slot i after the
						// removal.
						tokens.RemoveAt(i);
						i--;
					}
				}
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public int GetTokenCount()
		{
			try
			{
				return count - currentPos;
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public bool HasMoreElements()
		{
			try
			{
				return currentPos < count;
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public bool HasMoreTokens()
		{
			try
			{
				return currentPos < count;
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public string GetNextElement()
		{
			string nextElementString;
			try
			{
				// currentPos is increased before the list is read, so a call past the end still
				// moves the cursor forward before the indexer throws.
				nextElementString = (string)tokens[currentPos++];
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
			return nextElementString;
		}

		public string GetNextToken()
		{
			string nextTokenString;
			try
			{
				nextTokenString = (string)tokens[currentPos++];
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
			return nextTokenString;
		}
	}
}
