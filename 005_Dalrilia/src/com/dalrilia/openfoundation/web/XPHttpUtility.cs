namespace com.dalrilia.openfoundation.web
{
    using System;

    using com.dalrilia.openfoundation.util;
    using System.Text;
    using System.Globalization;
    /// <summary>
    /// These are static helpers whose failures are rethrown through XPException.GetInstance.
    /// UrlEncode and UrlDecode use form encoding, where a space is "+".
    /// </summary>
    public class XPHttpUtility
    {
        /// <summary>
        /// HTML encode a string of characters.
        /// </summary>
        /// <param name="input">a string to be encoded</param>
        /// <returns>the HTML encoded string
        ///</returns>

        public static string HtmlEncode(string input)
        {
            try
            {
                return System.Web.HttpUtility.HtmlEncode(input);
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }

        public static string HtmlDecode(string input)
        {
            try
            {
                return System.Web.HttpUtility.HtmlDecode(input);
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }

        //
        // URL encode a string of characters. Unicode chars are encoded with the given encoding
        // into "application/x-www-form-urlencoded" format; a space is encoded as "+".
        public static string UrlEncode(string input, string encoding)
        {
            // A null input yields an empty string rather than null.
            if (input == null)
                return "";

            Encoding currentEncoding = null;
            try
            {
                // Only NotSupportedException is turned into XPUnsupportedEncodingException. Any
                // other failure from this lookup escapes unwrapped, because it sits outside the
                // second try.
                currentEncoding = Encoding.GetEncoding(encoding);
            }
            catch (System.NotSupportedException exc)
            {
                throw new XPUnsupportedEncodingException(exc);
            }

            try
            {
                int length = input.Length;
                // This is a capacity hint only. Escaped characters take three or more output chars
                // each.
                StringBuilder result = new StringBuilder(length * 2);
                for (int i = 0; i < length; i++)
                {
                    char currentChar = input[i];
                    if (IsSurrogateLeadChar(currentChar))
                    {

                        // The lead char is encoded together with the next char so the encoding
                        // sees the whole pair as one code point. The loop then skips the trail
                        // char.
                        AddEncodableStringToBuffer(input.Substring(i, 2), result, currentEncoding);
                        i++;
                    }
                    else
                    {
                        if (IsSurrogateTrailChar(currentChar))
                        {
                            throw new XPException("The Unicode string passed in had an illegal surrogate trail byte.");
                        }
                        // Characters outside the unreserved set are turned into percent-escaped
                        // bytes of the chosen encoding. Unreserved characters are copied
                        // unchanged.
                        if (IsEncodable(currentChar))
                        {
                            AddEncodableStringToBuffer(currentChar, result, currentEncoding);
                        }
                        else
                        {
                            result.Append(currentChar);
                        }
                    }
                }
                return result.ToString();
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }

		/// <summary>
		/// Decodes a URL encoded string.
		/// </summary>
		/// <param name="input">string to be decoded</param>
		/// <param name="encodingName">string encoding to be used</param>
		/// <returns>decoded string on sucess.</returns>
		public static string UrlDecode(string input, string encodingName)
		{
			try
			{
				// Null and empty input both yield an empty string.
				if (input == null || "".Equals(input))
				{
					return "";
				}
				Encoding encoding = Encoding.GetEncoding(encodingName);
				int length = input.Length;
				bool flag = false;
				byte[] dataBuf = null;
				int offset = 0;
				StringBuilder sb = new StringBuilder(length);
				
				for (int i = 0; i < length; i++)
				{
					char currentChar = input[i];
					
					// when we meet a '%' encoded character...
					// we will try to decode a byte
					if ('%' == currentChar)
					{
						flag = true;
						
						// The '%' at index i needs hex digits at i+1 and i+2. For example, length
						// 5 with '%' at index 3 gives 6 > 5 and is rejected.
						if (i + 3 > length)
						{
							// we ALWAYS need two more characters...
							// this is an error
							throw new XPUnsupportedEncodingException("The string passed in to urlDecode contained a % without two characters after it.");
						}
						
						// convert ASCII hex value to numeric value
                        int highDigit = GetHexValue(input[i + 1]);
						// GetHexValue returns 255 for a non-hex char, which the next check relies
						// on.
						int lowDigit = GetHexValue(input[i + 2]);

						// make sure that both of the characters after the '%' were hex digits
						if (255 == highDigit || 255 == lowDigit)
						{
							// we can't decode the characters.
							// this is an error.

							string characterStr = input.Substring(i + 1, 2);
							throw new XPUnsupportedEncodingException("The string passed in to urlDecode contained a % with these non-hex characters afterwards: '" + characterStr + "'.");
						}
                        // The buffer is allocated only when the first escape appears. length / 3
                        // bounds the escape count because each escape takes three chars, e.g.
                        // "a%20b" gives 5 / 3 = 1.
                        if (dataBuf == null)
                        {
                            dataBuf = new byte[length / 3];
                        }

						// decode the byte
                        dataBuf[offset] = (byte)(((highDigit << 4) | lowDigit));
						offset++;
						// skip beyond the decoded portion
						i += 2;
						
						// Skipping the flush below keeps consecutive escaped bytes together. That
						// way a multi-byte sequence, such as two escapes forming one UTF-8
						// character, is decoded as a unit.
						continue;
					}
					else
					{
						// '+' decodes to a space, mirroring UrlEncode. It also marks the string as
						// changed.
						if ('+' == currentChar)
						{
							flag = true;

							currentChar = ' ';
						}
						else
						{
							// Just an ordinary 7 bit character
							if (currentChar > 127)
							{
								// This is an unsupported character
								throw new XPUnsupportedEncodingException("The string passed in to urlDecode contained the non-ASCII character: '" + currentChar + "'.");
							}
						}
						
						// process any previous bytes that we have buffered up
						if (offset > 0)
						{
							// convert the bytes to a string
							sb.Append(encoding.GetChars(dataBuf,0, offset));
							// reset our buffer
							offset = 0;
						}
						
						// append on the end of the string
						sb.Append(currentChar);
					}
				}
				
				// check to see if we ran off the end
				if (!flag)
				{
					// no characters were changed, return the "same" string
					return input;
				}
				
				// process any previous bytes that we have buffered up
				if (offset > 0)
				{
					// convert the byte to a string
					sb.Append(encoding.GetChars(dataBuf,0, offset));
				}
				
				return sb.ToString();
			}
			catch (Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

        // function returns the value of a hex digit to its decimal representation
        // 255 is returned if the digit isn't a valid hex digit
        //
        static int GetHexValue(char chDigit)
        {
            if (chDigit >= '0' && chDigit <= '9')
            {
                return chDigit - '0';
            }
            if (chDigit >= 'a' && chDigit <= 'f')
            {
                return chDigit - 'a' + 10;
            }
            if (chDigit >= 'A' && chDigit <= 'F')
            {
                return chDigit - 'A' + 10;
            }

            // 255 is the "not a hex digit" sentinel. Callers compare against it, so valid results
            // stay within 0 to 15.
            return 255;
        }
        static bool InASCIIRange(char ch)
        {
            try
            {
                if (ch >= 0 && ch <= 127)
                {
                    return true;
                }
                return false;
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }
        static byte GetByteFromEncodedString(string input)
        {
            try
            {
                return Byte.Parse(input, System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture.NumberFormat);
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }
        static bool IsEncodable(char ch)
        {
            try
            {
                bool isValid =

                    (ch >= '0' && ch <= '9')

                    || (ch >= 'A' && ch <= 'Z')
                    || (ch >= 'a' && ch <= 'z')
                    || (ch == '.') || (ch == '*') || (ch == '-') || (ch == '_');
                // True means the char must be percent-encoded. Only ASCII letters, digits and . *
                // - _ are left as is.
                return !isValid;
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }
        static bool IsSurrogateLeadChar(char ch)
        {
            try
            {
                return (ch >= '\uD800') && (ch < '\uDC00');
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }

        static bool IsSurrogateTrailChar(char ch)
        {
            try
            {
                return (ch >= '\uDC01') && (ch < '\uE000');
            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }

        //
        // Please note that a space in .NET 1.1 is encoded as "%20"
        // and in JAVA as "+". This is the exception to our rule where we can't use the 
        // .NET canned method.
        static void AddEncodableStringToBuffer(char ch, StringBuilder buffer, Encoding encoding)
        {
            try
            {
                // Only a lone space becomes "+". Every other char goes through its encoded bytes.
                if (ch == ' ')
                    buffer.Append("+");
                else
                    AddEncodableStringToBuffer(ch.ToString(), buffer, encoding);

            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }
        static void AddEncodableStringToBuffer(string input, StringBuilder buffer, Encoding encoding)
        {
            try
            {
                byte[] bytes = encoding.GetBytes(input);
                for (int i = 0; i < bytes.Length; i++)
                {
                    // Bytes 0 to 15 produce a single hex digit, so a '0' is padded in to keep
                    // every escape two digits wide, e.g. 0x0A becomes "%0A" rather than "%A".
                    if (bytes[i] <= 15)
                        buffer.Append("%0");
                    else
                        buffer.Append("%");

                    buffer.Append(bytes[i].ToString("X", CultureInfo.InvariantCulture.NumberFormat).ToUpper());
                }

            }
            catch (System.Exception ex)
            {
                throw XPException.GetInstance(ex);
            }
        }
    }
}
