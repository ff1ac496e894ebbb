namespace com.dalrilia.openfoundation.util
{
    using System.Text;
    using System;
    using System.Collections;
    using XPIOException = com.dalrilia.openfoundation.io.XPIOException;


    using System.Runtime.CompilerServices;

    /// <summary>
    /// The XPEncoding class provides XP with mechanisms for converting the values between
    /// the character encoding systems.
    /// </summary>
    public sealed class XPEncoding
    {

        /// <summary>
        /// Only static members; the private constructor stops instances being made.
        /// </summary>
        private XPEncoding()
        {
        }

        private const String ISO88591 = "ISO-8859-1";
        private const String WIN1252 = "Windows-1252";
        /// <summary>
        /// "cp819" is not in the alias set, so AdjustEncodingName returns it unchanged and it is
        /// not redirected to Windows-1252.
        /// </summary>
        public const String ISO_8859_1_STRICT = "cp819";

        /// <summary>
        /// Used as a set: only the keys matter and every value is null. Lookups are case-sensitive,
        /// so "LATIN1" or "iso-8859-1" is not treated as an alias.
        /// </summary>
        private static Hashtable ISO_8859_1_ALIASES;

        static XPEncoding()
        {
            //
            // add the supported aliases for ISO-8859-1
            //
            ISO_8859_1_ALIASES = new Hashtable();

            // Hashtable.Add throws on a duplicate key, so repeating an alias here makes the type
            // initializer fail and every use of XPEncoding throw a TypeInitializationException.
            ISO_8859_1_ALIASES.Add(ISO88591, null);
            ISO_8859_1_ALIASES.Add("ISO_8859-1", null);
            ISO_8859_1_ALIASES.Add("latin1", null);
            ISO_8859_1_ALIASES.Add("ISO8859_1", null);
            ISO_8859_1_ALIASES.Add("8859_1", null);
            ISO_8859_1_ALIASES.Add("ISO8859-1", null);
        }


        /// <summary>
        ///Converting a String to an array of bytes, using the provided character encoding. If the String
        ///contains any characters that cannot be represented in the target character encoding, then these
        ///characters will be replaced by ASCII "?" (63) copies.
        /// <p>
        /// If the codePage is null or empty string, then UTF-8 encoding is used.
        /// </summary>
        /// <param name="str"> 				: the string which is to be converted to the array of bytes. </param>
        /// <param name="encoding">			: the type of encoding system that the to employ when converting the string to bytes.
        /// </param>
        /// <exception cref=" XPException "> thrown if the conversion fails
        /// </exception>
        /// <returns> an array of bytes, which is the String represented according to the correct encoding system.
        /// </returns>
        public static byte[] GetBytes(String str, String encoding)
        {
            // get mapping for IS08859-1
            encoding = AdjustEncodingName(encoding);

            // An unknown name makes Encoding.GetEncoding throw ArgumentException, which reaches
            // the general catch and becomes XPIllegalArgumentException through
            // XPException.GetInstance. Only NotSupportedException becomes
            // XPUnsupportedEncodingException. A null str fails with ArgumentNullException and
            // becomes XPNullPointerException.
            try
            {
                Encoding encodingObj = Encoding.GetEncoding(encoding);

                return encodingObj.GetBytes(str);

            }
            catch (NotSupportedException _e)
            {
                throw new XPUnsupportedEncodingException(_e.Message);
            }
            catch (Exception _e)
            {
                throw XPException.GetInstance(_e);
            }
        }


        /// <summary>
        ///Takes in a String already represented in UTF-8 and converts the String to the to the new String which
        ///it employs the character set mapping based on the encoding provided. If the String
        ///contains any characters that cannot be represented in the new character encoding, then these
        ///characters will be replaced by ASCII "?" (63) copies.
        /// <p>
        /// If the codePage is null or empty string, then UTF-8 encoding is used.
        /// </summary>
        /// <param name="str"> 				: UTF-8 String which is to be converted to the new String encoded with 
        ///									  the character set mappings provided by the "encoding" param 
        /// </param>
        /// <param name="encoding">			: the type of encoding system that the to employ when converting the string to bytes.
        /// </param>
        /// <exception cref=" XPException "> thrown if the conversion fails
        /// </exception>
        /// <returns> the String converted to the new character set mapping defined in "encoding".
        /// </returns>
        public static String GetString(String str, String encoding)
        {
            encoding = AdjustEncodingName(encoding);

            try
            {
                Encoding encodingObj = Encoding.GetEncoding(encoding);
                // Encoding and then decoding with the same encoding keeps representable characters
                // and replaces the rest through the encoding's fallback. For example, "é" survives
                // Windows-1252 but becomes "?" under us-ascii.
                byte[] bytes = encodingObj.GetBytes(str);
                // The name is already adjusted. Adjusting it again in the overload changes
                // nothing, because Windows-1252 is not itself an alias.
                return GetString(bytes, encoding);
            }
            catch (NotSupportedException _e)
            {
                throw new XPUnsupportedEncodingException(_e);
            }
            catch (Exception _e)
            {
                throw XPException.GetInstance(_e);
            }
        }

        /// <summary>
        ///Converts an array of bytes into the correct mapping of characters according to the encoding type provided.
        /// </summary>
        /// <param name="bytes">			: the array of bytes that are to be converted to the charset indicated by 
        ///                                 the encoding. 
        /// </param>
        /// <param name="encoding">			: the type of encoding system that the to employ when converting the bytes to the 
        ///                                 new charset.
        /// </param>
        /// <exception cref=" XPException "> thrown if the conversion fails
        /// </exception>
        /// <returns> A string repesenting the bytes provided in the charset specified by "encoding".
        /// </returns>
        public static String GetString(byte[] bytes, String encoding)
        {
            encoding = AdjustEncodingName(encoding);

            try
            {
                Encoding encodingObj = Encoding.GetEncoding(encoding);
                char[] chars = encodingObj.GetChars(bytes);

                String str = new string(chars);
                return str;

            }
            catch (NotSupportedException _e)
            {
                throw new XPUnsupportedEncodingException(_e);
            }
            catch (Exception _e)
            {
                throw XPException.GetInstance(_e);
            }
        }

        /// <summary>
        ///Adjusts the encoding to make sure that it is set to a valid name.
        /// </summary>
        /// <param name="encodingName">		: The name of the encoding being converted 
        /// </param>
        /// <returns> the properly adjusted name of the encoding
        /// </returns>
        private static String AdjustEncodingName(String encodingName)
        {
            // Only null and the exact empty string fall back to the default; a whitespace-only
            // name is passed to Encoding.GetEncoding as given.
            if (encodingName == null || ("".Equals(encodingName)))
            {
                return XPStringUtility.DEFAULT_ENCODING;
            }
            else
            {
                // Case-insensitive, so "utf8" also maps to the default. "UTF-8" with a hyphen does
                // not match and is returned as given.
                if (encodingName.ToUpper().Equals("UTF8"))
                {
                    return XPStringUtility.DEFAULT_ENCODING;
                }
                else if (ISO_8859_1_ALIASES.Contains(encodingName))
                {
                    // Every alias, including "ISO-8859-1" itself, is redirected to Windows-1252,
                    // which has printable characters at bytes 0x80–0x9F where ISO-8859-1 has
                    // control codes.
                    return WIN1252;
                }
                else
                {
                    return encodingName;
                }
            }
        }
    }
}
