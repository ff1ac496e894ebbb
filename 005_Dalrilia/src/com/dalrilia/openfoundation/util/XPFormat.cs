namespace com.dalrilia.openfoundation.util
{
	using XPLocale = com.dalrilia.openfoundation.internationalization.XPLocale;
	using System;

	/// <summary> Handles formatting a string according to the input parameters.  The internal
	/// function is much like the semantics of String.format:
	/// 
	/// {index}
	/// 
	/// will be substituted with the input parameter value corresponding to 'index'
	/// and the format of that object 'index' will be done in a manner according
	/// to its type and the locale settings provided.
	/// 
	/// Title: XPFormat
    /// 
	/// </summary>
	public class XPFormat
	{

		/// <summary> Formats a String according to a provided pattern.  The input pattern
		/// follows the  {0}{1}... scheme and substitutes each placeholder
		/// with the corresponding object in args in order.  Each object is
		/// formatted appropriately according to its type.  Horrible errors
		/// not handled at all...
        /// 
		/// </summary>
		/// <param name="pattern">A String of the form {1}{2}... specifying by index the
		/// substitutions to make from individual objects.
		/// </param>
		/// <param name="args">An object array in which to pull the substituions from.  If a
		/// type is not handled specially, <code>toString()</code> is called on
		/// the object.
		/// </param>
		public static System.String Format(System.String pattern, Object[] args)
		{
			// A null locale is replaced with XPLocale.GetDefault() inside FormatHelper.
			return FormatHelper(null, pattern, args);
		}

		/// <summary> Same as the format function, basically, but with an XPLocale to make sure that
		/// the subsititutions are appropriately done according to the specified locale.
        /// 
		/// </summary>
		/// <param name="inLocale">An XPLocale to control formatting the objects with.  If the inLocale is
		/// null, the global default is used.
        /// 
		/// @see #Format(String, Object[])
		/// </param>
		public static String Format(XPLocale inLocale, System.String pattern, params object[] args)
		{
			// Same default as FormatHelper uses; Format(XPLocale, double) instead uses the
			// invariant culture for a null locale.
			if (inLocale == null)
				inLocale = XPLocale.GetDefault();
			return FormatHelper(inLocale, pattern, args);
		}

        private static System.String FormatHelper(XPLocale inLocale, System.String pattern, Object[] args)
        {
            // Checked before any matching, so a null pattern always fails, even with no arguments.
            if (pattern == null)
                throw new XPIllegalArgumentException("String to be formatted cannot be null");

            if (inLocale == null)
            {
                inLocale = XPLocale.GetDefault();
            }

            // A placeholder is one or more digits between braces: "{12}" matches, "{a}" and "{ 1}"
            // do not and are copied literally.
            String patternString = "{(\\d+)}";
            XPRegex regexp = new XPRegex(patternString);

            XPStringBuilder buf = new XPStringBuilder();
            int loc;
            int curChar = 0;

            // The copy logic below assumes the matches come in ascending, non-overlapping order.
            XPMatch[] results = regexp.Matches(pattern);

            for (int i = 0; i < results.Length; i++)
            {
                loc = results[i].GetIndex();

                //Grab the index from between the braces
                String numStr = results[i].GetValue().Substring(1, (results[i].GetLength() - 2));
                int index = XPConvert.ToInteger(numStr);

                // args must not be null if the pattern has any placeholder. An index past the end
                // leaves the placeholder in place, because curChar is not advanced: "{5}" with two
                // args stays "{5}" in the output.
                if (index < args.Length)
                {
                    // Copies the literal text since the last substituted placeholder, including
                    // any out-of-range placeholders skipped before it.
                    String str = XPStringUtility.Substring(pattern, curChar, loc);
                    buf.Append(str);

                    object item = args[index];

                    String info = null;

                    // A null argument is written as the word "null".
                    if (item == null)
                        info = "null";
                    else if (item is System.Int32)
                    {
                        // "D" writes digits with no group separators; the culture affects only the
                        // sign.
                        info = ((System.Int32)item).ToString("D", inLocale.GetFormattableCultureInfo());
                    }
                    else if (item is System.Int64)
                    {
                        info = ((System.Int64)item).ToString("D", inLocale.GetFormattableCultureInfo());
                    }
                    else if (item is System.Double)
                    {
                        // "G" uses the locale's decimal separator, so 1.5 may come out as "1,5".
                        info = ((System.Double)item).ToString("G", inLocale.GetFormattableCultureInfo());
                    }
                    else if (item is System.Single)
                    {
                        info = ((System.Single)item).ToString("G", inLocale.GetFormattableCultureInfo());
                    }
                    else if (item is XPDateTime)
                    {
                        // XPDateTime values use the locale's date-time format from XPDateFormat.
                        info = XPDateFormat.GetDateTimeInstance(
                            2,
                            2,
                            inLocale,
                            null).Format((XPDateTime)item);
                    }
                    else
                    {
                        info = item.ToString();
                    }

                    buf.Append(info);
                    // Skip past the whole placeholder, so the next literal copy starts right after
                    // its closing brace.
                    curChar = loc + results[i].GetLength();
                }
            }
            // Appends the text after the last substituted placeholder, or the whole pattern when
            // nothing was substituted.
            buf.Append(XPStringUtility.Substring(pattern, curChar));
            return buf.ToString();
        }

		/// <summary> Provides formatting of numbers appropriate for a locale.  The current
		/// convention here is to decide the formatting based on the number, i.e.,
		/// a long will not add extra decimal points if combined to a string,
		/// whereas a double would.  NOTA: Even the above formatting conventions
		/// should change with the locale.  The formatting approach in this function
		/// should go away and this whole thing should be moved to XPLocale as part
		/// of the general context abstraction.
        /// 
		/// </summary>
		/// <param name="inLocale">An XPLocale to control the formatting of the number.
		/// </param>
		/// <param name="number">A double that will be formatted into a locale-appropriate string.
		/// </param>
		public static System.String Format(XPLocale inLocale, double number)
		{
            //Native .NET implementation fo the double --> String method
            System.IFormatProvider formatter = null;
            try 
            {
                //If the locale is null then we are employing the Invariant culture
                //--Refer to the Order of Precedence For Cultures in the .NET Framework Documentation
                if (inLocale == null)
                {
                    // A null locale here means the invariant culture, unlike the pattern
                    // overloads, which use XPLocale.GetDefault().
                    formatter = System.Globalization.NumberFormatInfo.InvariantInfo;
                }
                else
                {
                    formatter = inLocale.GetFormattableCultureInfo();
                }
                // ToString(IFormatProvider) uses "G": 1234.5 is "1234.5" invariantly and "1234,5"
                // under a culture with a comma decimal separator.
                return number.ToString(formatter);
            }
            catch (System.Exception _e)
            {
                throw XPException.GetInstance(_e);
            }
		}

		/// <summary> Provides formatting of numbers appropriate for a locale.
        /// 
		/// </summary>
		/// <param name="inLocale">An XPLocale to control the formatting of the number.
		/// </param>
		/// <param name="number">A long that will be formatted as a double to an output string.
		/// </param>
		public static System.String Format(XPLocale inLocale, long number)
		{
            // Going through double loses precision above 2^53 and, with "G", switches to exponent
            // form for large values: 10000000000000000 prints as "1E+16".
            System.Double num = XPConvert.ToDouble(number);
            return XPFormat.Format(inLocale, num);
		}
    }
}
