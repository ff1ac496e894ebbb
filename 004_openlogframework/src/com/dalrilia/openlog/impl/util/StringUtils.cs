using com.dalrilia.openfoundation.io;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openkernel.log;
using System;

namespace com.dalrilia.openlog.impl.util
{

	/// <summary>
	/// This class provides miscellaneous String related functions needed by the OpenLog
	/// C# code.
	/// </summary>

	public class StringUtils
	{
		/// <summary>
		/// This methods boils down to the same thing as Java's String.split().  
		/// The purpose for this method is to accommodate .NET, which doesnt provide
		/// an equivalent of java.util.StringTokenizer to support the String.split
		/// function.
		/// 
		/// The implementation is almost, but not quite exactly, the same as the parent
		/// definition.  The single deviation in definition is that in this version, a blank
		/// input string (like "" or "  \t\t  ") is NOT considered to be trivial - an array
		/// with the string (i.e. the entire input string) as its sole element will be
		/// returned.  Note that for non-blank input strings, the vanilla variant
		/// trivially returns an array of Strings with the input string as its sole
		/// element. 
		/// 
		/// </summary>

		public static String[] split(String s, String delim, int limit)
		{
			// limit 0 drops trailing empty strings. A positive limit caps the result at limit
			// elements, with the last one holding the unsplit rest. A negative limit splits
			// everything and keeps trailing empties.
			bool restricted = (0 == limit);
			bool isChopping = (limit > 0);


			if (null == s)
			{
				// Null input yields an empty array, never null.
				return new String[0];
			}
			else if (0 == s.Length)
			{
				// Empty input yields {""}, except with limit 0, where the lone empty string counts
				// as a trailing empty and is dropped.
				if (restricted)
				{
					return new String[0];
				}
				else
				{
					return new String[] {s};
				}
			}
			else if (null == delim || 0 == delim.Length || 1 == limit)
			{
				// With no delimiter or limit 1 there is nothing to split.
				return new String[] {s};
			}
			else
			{
				/* System.String.StringTokenizer doesnt support multi-character
				* delimiter chains like StingTokenizer in Java.
				* XPStringTokenizer mimics Java's StringTokenizer more aggressively
				* than the .NET StringTokenizer but doesnt provide the functionality
				* to specify delimiter multi-character delimiter chains. 
				* 
				* The implementation and semantics are intended to be identical to 
				* Java's String.split().
				*/

				String delimeter = XPStringUtility.Substring(delim,0,1);

				// Only the first character of delim is used, so ";:" splits on ';' alone.
				// Delimiters come back as tokens so that two in a row can be turned into an empty
				// string.
				bool returnDelimeters = true;
				XPStringTokenizer st = new XPStringTokenizer(s, delimeter, returnDelimeters);

				XPArrayList stringList = new XPArrayList(50); // hardcoded large number
				// lastSkippedAt is the index of the last element added to stringList; lastPtr is
				// the index of the last non-empty one; -1 means none yet.
				int lastSkippedAt = -1;
				int lastPtr = -1;
				// Starting as true makes a leading delimiter yield a leading "", e.g. ";a" gives
				// {"", "a"}.
				bool isPrevDelimeter = true;
				bool gatheringRemainder = false;
				XPStringBuilder buff = null;
				bool remainderIncluded = false;

				if (isChopping)
				{
					// buff exists only when chopping, and gatheringRemainder can only become true
					// when chopping, so buff is never null where it is used.
					buff = new XPStringBuilder(s.Length);
				}

				while (st.HasMoreTokens())
				{
					String nextStr = st.GetNextToken();  // next token will be the delimeter or a non-delimiter.

					bool isNextTokenDelimter = (delimeter.Equals(nextStr));


					//CHECK THE STATE - ARE WE GATHERING TEXT AS PART OF THE LAST TOKEN OR ADDING
					//SHINY NEW TOKENS?

					if (gatheringRemainder) //we've transitioned to the mode where we're gathering text into the 'buff'
					{
						//CHOPPING STATE - DUMP INTO THE BUFFER
						if (!remainderIncluded && isNextTokenDelimter && !isPrevDelimeter)
						{
						}
						else
						{
							// The first delimiter after a non-empty last token is the separator
							// and is dropped. After an empty token the separator was already
							// consumed, so every later token goes in verbatim, delimiters
							// included. With limit 2, ";;a" gives {"", ";a"}.
							buff.Append(nextStr);
						}
						remainderIncluded = true;

					}
					else  //we're not gathering text yet - that is we should continue building tokens.
					{
						//CASE 1. we just found ourselves staring at
						//instance of "foo;;foobar" raw text with an arbitrary length limit
						//that indicates we should just parse tokens "foo", "";

						//NON-CHOPPING STATE
						if (isNextTokenDelimter)     //we're not gathering text, we're building discrete tokens, and we encountered a delimiter
						{
							if (isPrevDelimeter)    //the previous token was a delimiter (empty string) together they make an empty string between them
							{
								//e.g. "x::y", the empty string between the first and second delimiters is a token, BUT
								//"::" should yield "", not {"",""}
								stringList.Add("");
								lastSkippedAt++;
							}
						}
						else
						{

							//we're not chopping, we're building discrete tokens, we encountered a token 
							stringList.Add(nextStr);
							lastSkippedAt++;
							lastPtr = lastSkippedAt;

						}

						// Only updated outside remainder mode, so after the switch it still
						// describes the last discrete token.
						isPrevDelimeter = isNextTokenDelimter;

						//END BUILD TOKEN STATE STUFF
						//BEGIN DETECT TRANSITION INTO CHOPPING STATE
						if (isChopping)
						{
							// After limit - 1 discrete tokens (index limit - 2), everything else
							// becomes the final element. With limit 2, "a;b;c" gives {"a", "b;c"}.
							if (lastSkippedAt >= (limit - 2))
							{
								gatheringRemainder = true;
							}
						}
					}
				}

				// A trailing delimiter adds a final "" unless trailing empties are dropped or the
				// remainder already owns the tail. With limit -1, "a;" gives {"a", ""}.
				if (isPrevDelimeter && !restricted && !remainderIncluded)
				{
					stringList.Add("");
					lastSkippedAt++;
				}

				// Restricted mode ends at the last non-empty token. "a;;" gives {"a"} with limit 0
				// and {"a", "", ""} with limit -1. A string of only delimiters gives end -1 and an
				// empty array.
				int end = (restricted) ? lastPtr : lastSkippedAt;
				int len = end + 1;

				if (remainderIncluded)
				{
					// One extra slot for the remainder, which is filled after the copy.
					len++;
				}

				String[] terminalArray = new String[len];

				// Here stringList still holds trailing "" entries past end, so only the first end
				// + 1 are copied.
				if (restricted && isPrevDelimeter) //there were some empty strings and remainders so we just filled it all in, just ignore it
				{
					for (int i = 0; i <= end; i++)
					{
						terminalArray[i] = (String) stringList.GetElement(i);
					}
				}
				else //slurp whats left into the array
				{
					stringList.ToArray(terminalArray);

					//if the text boundary was reached, we need to plug in the remainder, else we'd be missing some text
					if (remainderIncluded)
					{
						terminalArray[len - 1] = buff.ToString();
					}
				}


				return terminalArray;
			}
		}


		/// <summary>
		/// Take a string containing an occurrence of a delimiter and break it into an array of 3 
		/// strings, the part before the delimiter, the delimiter itself, and the part after the
		/// delimiter.  If the string does not contain the delimiter, the first element holds the
		/// original string and the other two are empty.
		/// </summary>
		/// <param name="wholeString"> the string to parse</param>
		/// <param name="delimiter"> the delimiter to look for
		/// </param>
		/// <returns> an array of the valid</returns>	
		
		public static String[] splitOnOneDelimiter(String wholeString, String delimiter, bool useLastOccurrence)
		{
				// The result always has three elements. With "a.b.c" and ".", the last occurrence
				// gives {"a.b", ".", "c"} and the first gives {"a", ".", "b.c"}.
				String preDelim, actualDelim, postDelim;

				int index;
				if (useLastOccurrence)
					index = XPStringUtility.LastIndexOf(wholeString,delimiter);
				else
					index = XPStringUtility.IndexOf(wholeString,delimiter);
				
				if (-1 == index)
				{
					preDelim = wholeString;
					actualDelim = "";
					postDelim = "";
				}
				else
				{
					preDelim = XPStringUtility.Substring(wholeString, 0, index);
					actualDelim = delimiter;
					postDelim = XPStringUtility.Substring(wholeString, index + delimiter.Length);
				}
				String[] retVal = new String[]{preDelim, actualDelim, postDelim};
				return retVal;
		}

		/// <summary>
		/// Check the given string against the naming rules.  If the string conforms,
		/// then return nicely.  If the string doesn't conform to any of the rules,
		/// then throw an Exception describing the problem.  
		/// 
		/// Use allowBlank=true if a name value is allowed
		/// to be empty.
		/// </summary>
		public static void validateOpenLogName(String name, bool allowBlank)
		{
			if(name == null)
			{
				throw new OKLogInvalidNameException("The name is null.");
			}
			
			int length = name.Length;
			// Length is checked before blankness, and an allowed empty name passes because the
			// character loop never runs.
			if( length > 128 )
			{
				throw new OKLogInvalidNameException(name + " has length " + length + ". The maximum allowed length is 128 characters.");
			}
			
			if( length == 0 && ! allowBlank )
			{
				throw new OKLogInvalidNameException("The name may not be blank.");
			}
			
			for( int i=0; i<length; i++) 
			{
				
				char currentChar = XPStringUtility.CharAt(name, i);
				// Only printable ASCII is accepted, so tab, newline and any non-ASCII character
				// are rejected.
				if(currentChar < 32  ||  currentChar > 126)
				{
					throw new OKLogInvalidNameException(name + " contains an invalid character: '" + currentChar + "'. Valid characters are: 32<=c<=126.");
				}
			}
		}
		
		/// <summary>
		/// Replace all occurrences of a character with another character.
		/// </summary>
		/// <param name="s"> the string </param>
		/// <param name="orig"> the character to replace </param>
		/// <param name="repl"> the replacement character </param>
		/// <returns> the resulting string </returns>	
		public static String replaceChar(String s, char orig, char repl)
		{
			if (null == s)
			{
				// Null passes through. Otherwise a new string is always built, even when nothing
				// was replaced.
				return s;
			}

			char[] charArr = XPStringUtility.GetChars(s);
			int len = charArr.Length;

			for (int i = 0; i < len; i++)
			{
				if (orig == charArr[i])
					charArr[i] = repl;
			}

			XPStringBuilder buf = new XPStringBuilder(len);
			buf.Append(charArr);
			return buf.ToString();
		}

		/// <summary>
		/// This method is currently used by OpenLog only to escape embedded newlines,
		/// tabs and carriage returns before they get written into logs.
		/// </summary>
		/// <param name="s"> the String for which we will transform the non-printable
		/// characters to printable characters. </param>
		/// <returns> the escaped string </returns>	
		public static String encodeWhiteSpaceAsVisible(String s)
		{
			if (null == s)
			{
				return null;
			}

			int len = s.Length;

			if (len <= 0)
			{
				return "";
			}

			char[] charArr = XPStringUtility.GetChars(s);
			// The capacity is only a starting size. Escapes such as "[\r]" take four characters
			// per input character.
			XPStringBuilder buf = new XPStringBuilder(len * 3);

			for (int i = 0; i < len; i++)
			{
				char ch = charArr[i];

				// Only characters below space are escaped. 127 and above pass through unchanged.
				if (ch < ' ')
				{
					String antilope;
					switch (ch)
					{
						case '\r' :
							antilope = "\\r";
							break;
						case '\n' :
							antilope = "\\n";
							break;
						case '\t' :
							antilope = "\\t";
							break;
						default :
							antilope = "%x" + XPConvert.ToHexString((int) ch);
							break;
					}
					// Brackets mark each escape, so a literal backslash-n in the text stays
					// distinguishable from an escaped newline.
					buf.Append("[" + antilope + "]");
					continue;
				}
				buf.Append(ch);
			}
			return buf.ToString();
		}
		
		/// <summary>
		/// Every argument is turned into a string before formatting, so the formatter only ever
		/// receives strings.
		/// </summary>
		public static String FormatMessage(String strMessageFormat, Object one)
		{
			String str1 = XPConvert.ToString(one);

			Object[] parameters = new Object[]{str1};
			return XPFormat.Format(strMessageFormat, parameters);
		}

        public static String FormatMessage(String strMessageFormat, Object one, Object two)
		{
			String str1 = XPConvert.ToString(one);
			String str2 = XPConvert.ToString(two);

			Object[] parameters = new Object[]{str1, str2};
			return XPFormat.Format(strMessageFormat, parameters);
		}

        public static String FormatMessage(String strMessageFormat, Object one, Object two, Object three)
		{
			String str1 = XPConvert.ToString(one);
			String str2 = XPConvert.ToString(two);
			String str3 = XPConvert.ToString(three);

			Object[] parameters = new Object[]{str1, str2, str3};
			return XPFormat.Format(strMessageFormat, parameters);
		}

        public static String FormatMessage(String strMessageFormat, Object one, Object two, Object three, Object four)
		{
			String str1 = XPConvert.ToString(one);
			String str2 = XPConvert.ToString(two);
			String str3 = XPConvert.ToString(three);
			String str4 = XPConvert.ToString(four);

			Object[] parameters = new Object[]{str1, str2, str3, str4};
			return XPFormat.Format(strMessageFormat, parameters);
		}

        public static String FormatMessage(String strMessageFormat, Object one, Object two, Object three, Object four, Object five )
		{
			String str1 = XPConvert.ToString(one);
			String str2 = XPConvert.ToString(two);
			String str3 = XPConvert.ToString(three);
			String str4 = XPConvert.ToString(four);
			String str5 = XPConvert.ToString(five);

			Object[] parameters = new Object[]{str1, str2, str3, str4,  str5};
			return XPFormat.Format(strMessageFormat, parameters);
		}

		public static String FormatMessage(String strMessageFormat, long one)
		{
			String str1 = XPConvert.ToString(one);

			Object[] parameters = new Object[]{str1};
			return XPFormat.Format(strMessageFormat, parameters);
		}

        public static String FormatMessage(String strMessageFormat, long one, Object two)
		{
			String str1 = XPConvert.ToString(one);
			String str2 = XPConvert.ToString(two);

			Object[] parameters = new Object[]{str1, str2};
			return XPFormat.Format(strMessageFormat, parameters);
		}

        public static String FormatMessage(String strMessageFormat, Object one, long two)
		{
			String str1 = XPConvert.ToString(one);
			String str2 = XPConvert.ToString(two);

			Object[] parameters = new Object[]{str1, str2};
			return XPFormat.Format(strMessageFormat, parameters);
		}

        public static String FormatMessage(String strMessageFormat, long one, long two)
		{
			String str1 = XPConvert.ToString(one);
			String str2 = XPConvert.ToString(two);

			Object[] parameters = new Object[]{str1, str2};
			return XPFormat.Format(strMessageFormat, parameters);
		}

        public static String FormatMessage(String strMessageFormat, long one, long two, long three)
		{
			String str1 = XPConvert.ToString(one);
			String str2 = XPConvert.ToString(two);
			String str3 = XPConvert.ToString(three);

			Object[] parameters = new Object[]{str1, str2, str3};
			return XPFormat.Format(strMessageFormat, parameters);
		}

        public static String FormatMessage(String strMessageFormat, long one, long two, long three, long four)
		{
			String str1 = XPConvert.ToString(one);
			String str2 = XPConvert.ToString(two);
			String str3 = XPConvert.ToString(three);
			String str4 = XPConvert.ToString(four);

			Object[] parameters = new Object[]{str1, str2, str3, str4};
			return XPFormat.Format(strMessageFormat, parameters);
		}

        public static String FormatMessage(String strMessageFormat, long one, long two, long three, long four, long five)
		{
			String str1 = XPConvert.ToString(one);
			String str2 = XPConvert.ToString(two);
			String str3 = XPConvert.ToString(three);
			String str4 = XPConvert.ToString(four);
			String str5 = XPConvert.ToString(five);

			Object[] parameters = new Object[]{str1, str2, str3, str4, str5};
			return XPFormat.Format(strMessageFormat, parameters);
		}

        public static String FormatMessage(String strMessageFormat, Object one, long two, long three)
		{
			String str1 = XPConvert.ToString(one);
			String str2 = XPConvert.ToString(two);
			String str3 = XPConvert.ToString(three);

			Object[] parameters = new Object[]{str1, str2, str3};
			return XPFormat.Format(strMessageFormat, parameters);
		}

        public static String FormatMessage(String strMessageFormat, long one, double two)
		{
			String str1 = XPConvert.ToString(one);
			String str2 = XPConvert.ToString(two);

			Object[] parameters = new Object[]{str1, str2};
			return XPFormat.Format(strMessageFormat, parameters);
		}

		public static String FormatMessage(String strMessageFormat, bool one)
		{
			String str1 = XPConvert.ToString(one);

			Object[] parameters = new Object[]{str1};
			return XPFormat.Format(strMessageFormat, parameters);
		}

        public static String FormatMessage(String strMessageFormat, bool one, Object two)
		{
			String str1 = XPConvert.ToString(one);
			String str2 = XPConvert.ToString(two);

			Object[] parameters = new Object[]{str1, str2};
			return XPFormat.Format(strMessageFormat, parameters);
		}

		public static String FormatMessage(String strMessageFormat, double one)
		{
			String str1 = XPConvert.ToString(one);

			Object[] parameters = new Object[]{str1};
			return XPFormat.Format(strMessageFormat, parameters);
		}

        public static String FormatMessage(String strMessageFormat, double one, Object two)
		{
			String str1 = XPConvert.ToString(one);
			String str2 = XPConvert.ToString(two);

			Object[] parameters = new Object[]{str1, str2};
			return XPFormat.Format(strMessageFormat, parameters);
		}
		
		public static String FormatMessageWithException(Exception e, String strMessage)
		{
			String strStackTrace = XPUtils.getStackTrace(e);
			// The message comes first, then a newline, then the stack trace.
			String message = StringUtils.FormatMessage("{0}\n{1}", strMessage, strStackTrace);
			return message;
		}
		
		// formatting utils
		
		public static String buildDateString(OLCalendar cal)
		{
			XPStringBuilder temp = new XPStringBuilder(15);
			
			// Written as month-day-year with no zero padding: getMonth() 0 and getDay() 5 give
			// "1-5-" followed by the year.
			temp.Append(cal.getMonth() + 1);
			temp.Append('-');
			temp.Append(cal.getDay());
			temp.Append('-');
			temp.Append(cal.getYear());
			
			return temp.ToString();
		}
		

		public static String buildTimeString(OLCalendar cal)
		{
			XPStringBuilder temp = new XPStringBuilder(15);
			
			// Hour is unpadded, minutes and seconds take two digits and millis three: 7, 5, 3, 42
			// gives "7:05:03.042".
			temp.Append(cal.getHour());
			temp.Append(':');
			int min = cal.getMinute();
			if (min <= 9) // add zeros for 7:05 - bug
				temp.Append('0');
			temp.Append(min);
			
			temp.Append(':');
			int seconds = cal.getSecond();
			if (seconds <= 9)
				temp.Append('0');
			temp.Append(seconds);
			
			temp.Append('.');
			int millis = cal.getMillis();
			if (millis <= 9)
				temp.Append("00");
			else if (millis <= 99)
				temp.Append('0');
			temp.Append(millis);
			return temp.ToString();
		}
		
		public static bool isDottedQuad(String s)
		{
			if (null == s)
			{
				return false;
			}
			
			if (s.Length < 7)
			{
				return false;
			}
			
			// Limit -1 keeps empty parts, so "1..2.3" or "1.2.3." yields an empty part and fails
			// below.
			String[] parts = StringUtils.split(s, ".", -1); //limit of -1 says no limit, chop Strings indiscriminately
			int len = (null == parts) ? 0 : parts.Length;
			
			if (4 != len)
			{
				return false;
			}
			
			for (int i = 0; i < 4; i++)
			{
				String part = parts[i];
				
				int slen = (null == part) ? 0 : part.Length;
				
				if (slen < 1)
				{
					return false;
				}
				
				int num = - 1;
				
				try
				{
					num = XPConvert.ToInteger(part);
				}
				catch (Exception)
				{
					// A parse failure is folded into -1 so that one check rejects both bad text
					// and negative numbers.
					num = - 1;
				}
				
				if (num < 0)
				{
					return false;
				}
			}
			
			return true;
		}
	}
}
