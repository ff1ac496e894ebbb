/*
 * Formats and parses dates using patterns written in Java SimpleDateFormat style, which are
 * translated to and from .NET custom format strings, and wraps DateTime values and dictionary
 * enumerators in the library's own types. The static factories pass style numbers to one private
 * constructor. It sets a locale and time zone, loads per-language pattern tables from an embedded
 * XML resource, and stores the chosen pattern in three forms: the .NET pattern, a Java-style copy,
 * and a cooked copy whose zone letter becomes a String.Format placeholder. Format shifts the
 * instant into the target zone and fills that placeholder with the zone name, and Parse splits a
 * trailing zone name off before calling ParseExact. XPDateTime keeps a DateTime and a time zone
 * reference side by side, and its ToString formats through a shared static formatter.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace com.dalrilia.openfoundation.util
{
    public class XPDateFormat
    {
       
        /// <summary>
        /// Style numbers run from FULL (0) to SHORT (3); GetDateFormat and GetTimeFormat reject
        /// anything outside that range.
        /// </summary>
        public const int FULL    = 0;
        public const int LONG    = 1;
        public const int MEDIUM  = 2;
        public const int SHORT   = 3;
   
        public const int DEFAULT = MEDIUM;
      
        /// <summary>
        /// NONE fills the style slot that the chosen kind ignores; DATE, TIME and DATETIME tell the
        /// constructor which pattern to build.
        /// </summary>
        private const int NONE     = -1;
        private const int DATE     = 0;
        private const int TIME     = 1;
        private const int DATETIME = 2;

        /// <summary>
        /// Fallback patterns in .NET custom format syntax, used only when no XML tables were
        /// loaded; the 'z' in the long and full time patterns is later turned into a zone name
        /// placeholder.
        /// </summary>
        private static String ShortDate  = "M/d/yy";
        private static String MediumDate = "MMM d, yyyy";
        private static String LongDate   = "MMMM d, yyyy";
        private static String FullDate   = "dddd, MMMM d, yyyy";

        private static String ShortTime  = "h:mm tt";
        private static String MediumTime = "h:mm:ss tt";
        private static String LongTime   = "h:mm:ss tt z";
        private static String FullTime   = "h:mm:ss tt z";

        
        /// <summary>
        /// Java-style form of the current pattern, returned by ToPattern and set by both
        /// SetDFPattern and SetDFPatternFromDotNetXML.
        /// </summary>
        private string _dfInMappableJavaStyle;

       
        /// <summary>
        /// .NET form of the pattern; Parse hands it to ParseExact directly.
        /// </summary>
        private String _df;
        /// <summary>
        /// _df with every unquoted 'z' replaced by a quoted {0}, ready for String.Format in Format.
        /// </summary>
        private String _dfCooked;
        /// <summary>
        /// True when PrecookPatternForTimeZoneRendering found at least one unquoted 'z' in _df.
        /// </summary>
        private bool _appendTimeZone;

      
        private openfoundation.internationalization.XPLocale _locale;
        private openfoundation.internationalization.XPTimeZone _timezone;

        /// <summary>
        /// Maps a style number to a date pattern string from the XML resource; null means the
        /// default patterns are used. It is an instance field, so each new formatter starts with it
        /// null and loads its own copy.
        /// </summary>
        private volatile System.Collections.Hashtable htDateFormat;

        /// <summary>
        /// Time pattern counterpart of htDateFormat, filled in the same load call.
        /// </summary>
        private System.Collections.Hashtable htTimeFormat;

        /// <summary>
        /// Runs in a fixed order: locale and zone first, then the pattern tables (which need the
        /// locale's language and country), and only then the pattern selection that reads those
        /// tables.
        /// </summary>
        private XPDateFormat(int date_type, int time_type, int type, openfoundation.internationalization.XPLocale locale, openfoundation.internationalization.XPTimeZone timezone)
        {
            try
            {
                // A null locale falls back to "en-US".
                if(locale == null)
                    SetLocale(new openfoundation.internationalization.XPLocale("en-US"));
                else
                    SetLocale(locale);
                // A null zone falls back to the machine's current time zone.
                if (timezone == null)
                    _timezone = openfoundation.internationalization.XPTimeZone.GetCurrentTimeZone();
                else
                   _timezone = timezone;

                // Checked again inside the lock so two threads entering this instance together
                // load the tables only once.
                if(htDateFormat == null)
                    lock(this)
                    {
                        if(htDateFormat == null)
                             LoadDateTimeFormats(_locale.GetLanguage(), _locale.GetCountry());
                    }

                // Each factory passes one of the three kinds. A bad style number throws
                // XPIllegalArgumentException inside the getters. For example, DATETIME with
                // SHORT/SHORT and no XML resource yields "M/d/yy h:mm tt".
                switch (type) 
                {
                    case DATE:
                         SetDFPatternFromDotNetXML(GetDateFormat(date_type));
                         break;
                    case TIME:
                         SetDFPatternFromDotNetXML(GetTimeFormat(time_type));
                         break;
                    case DATETIME:
                         SetDFPatternFromDotNetXML(GetDateTimeFormat(date_type, time_type));
                         break;
                }
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

      
        /// <summary>
        /// Date-only formatter with default locale and zone; the time style is NONE because the
        /// DATE branch never reads it.
        /// </summary>
        public static XPDateFormat GetDateInstance(int dateType)
        {
            try
            {
                return new XPDateFormat(dateType, NONE, DATE, null, null);
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

      
        /// <summary>
        /// Date-only formatter; null locale or zone arguments fall back to the defaults in the
        /// constructor.
        /// </summary>
        public static XPDateFormat GetDateInstance(int dateType, openfoundation.internationalization.XPLocale locale, openfoundation.internationalization.XPTimeZone timezone)        
        {
            try
            {
                return new XPDateFormat(dateType, NONE, DATE, locale, timezone);
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

      
        /// <summary>
        /// Time-only formatter with default locale and zone; the date style is NONE because the
        /// TIME branch never reads it.
        /// </summary>
        public static XPDateFormat GetTimeInstance(int timeType)
        {
            try
            {
                return new XPDateFormat(NONE, timeType, TIME, null, null);
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

        /// <summary>
        /// Time-only formatter; null locale or zone arguments fall back to the defaults.
        /// </summary>
        public static XPDateFormat GetTimeInstance(int timeType, openfoundation.internationalization.XPLocale locale, openfoundation.internationalization.XPTimeZone timezone)    
        {
            try
            {
                return new XPDateFormat(NONE, timeType, TIME, locale, timezone);
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

      
         /// <summary>
         /// Date-and-time formatter with default locale and zone; the two patterns are joined with
         /// one space.
         /// </summary>
         public static XPDateFormat GetDateTimeInstance(int dateType, int timeType)
        {
            try
            {
                return new XPDateFormat(dateType, timeType, DATETIME, null, null);
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

        /// <summary>
        /// Date-and-time formatter; XPDateTime.ToString(locale) uses this overload with a null
        /// zone.
        /// </summary>
        public static XPDateFormat GetDateTimeInstance(int dateType, int timeType, openfoundation.internationalization.XPLocale locale, openfoundation.internationalization.XPTimeZone timezone)        
        {
             try
            {
             return new XPDateFormat(dateType, timeType, DATETIME, locale, timezone);
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

      
        /// <summary>
        /// Shifts the instant into this formatter's zone, swaps in the zone name if the pattern
        /// asked for one, and renders with the locale's culture so month names and AM/PM text are
        /// localized.
        /// </summary>
        public string Format(XPDateTime d)
        {
            try
            {
               
                // The shifted value's DateTime shows the wall clock of _timezone rather than the
                // machine's zone.
                System.DateTime jDate = AdjustForTimeZone(d).GetUnderlyingObject();
              
                System.Globalization.CultureInfo cfi = GetFormattableCultureInfo();

                string whichFormat;
                if (_appendTimeZone)
                {
                    // there's no C# equivalent to SimpleDateFormat's 'z' time zone letter
                    string timeZoneName = _timezone.IsDaylightSavingTime(d) ? _timezone.GetDaylightName() : _timezone.GetStandardName() ;
                    // The zone name is picked by whether d falls in daylight saving time. For
                    // example, the cooked pattern "h:mm:ss tt '{0}'" becomes "h:mm:ss tt 'Eastern
                    // Standard Time'" if that is the standard name, and the quotes make
                    // DateTime.ToString print the name literally.
                    whichFormat = System.String.Format(_dfCooked, timeZoneName);
                }
                else
                {
                    whichFormat = _dfCooked;
                }

                System.String dateString = jDate.ToString(whichFormat, cfi);
                return dateString;
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

        /// <summary>
        /// Builds a new instant whose local rendering reads as the target zone's wall clock.
        /// Offsets are added to millisecond values, so they are treated as milliseconds. Example:
        /// target UTC+1 (3,600,000) and machine UTC-5 (-18,000,000) give utc + 3,600,000 +
        /// 18,000,000. The millisecond constructor then converts back to machine local time,
        /// landing on the UTC+1 wall clock.
        /// </summary>
        private XPDateTime AdjustForTimeZone(XPDateTime dt)
        {
            long utc = dt.GetTimeInMilliSeconds();
            long offset = this._timezone.GetUtcOffset(dt);
            long adjuster = openfoundation.internationalization.XPTimeZone.GetCurrentTimeZone().GetUtcOffset(dt);
            long newTimeInMillis = utc + offset - adjuster;
            XPDateTime xpdt = new XPDateTime(newTimeInMillis);
            return xpdt;
        }

        
        /// <summary>
        /// Parses text produced by this pattern. When the pattern ends in 'z' and the input ends in
        /// a non-digit, the last space-separated word is taken as the zone name and attached to the
        /// result instead of being parsed.
        /// </summary>
        public XPDateTime Parse(string formattedDateString)
        {
            // These placeholders appear in the FormatException message when parsing fails before
            // the zone branch sets them, as in the simple no-zone case.
            string dtPattern  = "none";
            string dtForParse = "none";

            try
            {
                // Only a trailing zone can be split off. For example, "h:mm z" is accepted and "z
                // h:mm" is rejected.
                if (_appendTimeZone && !_df.EndsWith("z"))
                {
                    throw new XPFormatException("Format pattern \"" + _df + "\" cannot be used for parsing because its time zone specifier 'z' is not at the end of the pattern.");
                }

                // An empty input throws an index error here, which the general catch below wraps.
                char lastChar = formattedDateString[formattedDateString.Length - 1];
                // An input that ends in a digit is parsed whole with _df, where .NET reads 'z' as
                // a numeric hour offset.
                bool lastCharIsLetter = _appendTimeZone && !System.Char.IsDigit(lastChar);

                if (!lastCharIsLetter) // no timezone; simple case
                {
                    // Simple case: ParseExact over the full input with the locale's culture; the
                    // result keeps the default current zone.
                    XPDateTime parsedDate = new XPDateTime(System.DateTime.ParseExact(formattedDateString, _df, this.GetFormattableCultureInfo()));
                    return parsedDate;
                }

                // below this line we just assume there is a time zone
                // name at the end of the format string, but we don't know that for sure.

                // strip off the time zone name
                string pattern = this._df.Substring(0, this._df.Length - 1);
                // Both sides keep the trailing space. "3:05:00 PM EST" splits into "3:05:00 PM "
                // and "EST", and pattern "h:mm:ss tt z" loses its 'z' to become "h:mm:ss tt ", so
                // the two line up. With no space, LastIndexOf gives -1, so the date part is empty
                // and the whole input becomes the zone name.
                string dateToParse = formattedDateString.Substring(0, formattedDateString.LastIndexOf(' ') + 1);
                string zoneName = formattedDateString.Substring(formattedDateString.LastIndexOf(' ') + 1).Trim();

                // Saved for the error message in the FormatException handler.
                dtPattern = pattern;
                dtForParse = dateToParse;

                // The wall-clock value is kept exactly as parsed; it is not shifted by the zone.
                System.DateTime dotNetDate = System.DateTime.ParseExact(dateToParse, pattern, GetFormattableCultureInfo());
                XPDateTime parsedATime = new XPDateTime(dotNetDate);

                // Only the zone reference changes, and GetTimeInMilliSeconds later uses it to
                // convert this value to UTC.
                parsedATime.SetTimeZone(openfoundation.internationalization.XPTimeZone.GetTimeZone(zoneName));
                return parsedATime;
            }
            catch (System.FormatException fe)
            {
                // ParseExact failures become XPFormatException, with the stripped input, pattern
                // and culture name for context.
                throw new XPFormatException(dtForParse + " could not be parsed into a date using pattern " + dtPattern + " and CultureInfo " + this.GetFormattableCultureInfo().Name + ": " + fe.Message, fe);
            }
            catch (Exception e)
            {
                // Any other exception, such as the index error on empty input, is wrapped together
                // with the full input and _df.
                throw XPException.GetInstance(formattedDateString + " could not be parsed into a date using pattern " + _df + " and CultureInfo " + this.GetFormattableCultureInfo().Name + ": " + e.Message, e);
            }
        }

       
        /// <summary>
        /// Returns the Java-style pattern, whether it was supplied by the caller or derived from
        /// the XML/default .NET pattern.
        /// </summary>
        public string ToPattern()
        {
            return this._dfInMappableJavaStyle;
        }

       
        /// <summary>
        /// Expects a Java-style pattern; SetDFPattern translates it to .NET and recomputes the
        /// cooked form and the zone flag.
        /// </summary>
        public void ApplyPattern(string pattern)
        {
            //  apparently we just apply the java pattern since we don't know whether
            // they want localized or not...
            this.SetDFPattern(pattern);
        }
       
        /// <summary>
        /// Takes the same path as ApplyPattern; no localization step is applied here.
        /// </summary>
        public void ApplyLocalizedPattern(string pattern)
        {
            // apparently we apply the java/raw style pattern 
            // that they gave us and let the method figure
            // out whether or not to localize it...
            this.SetDFPattern(pattern);
        }
       
        /// <summary>
        /// Designators come from the locale's formattable culture, so they match what Format prints
        /// for "tt".
        /// </summary>
        public string[] GetAmPmStrings()
        {
            System.Globalization.DateTimeFormatInfo dfi = this.GetFormattableCultureInfo().DateTimeFormat;
            try
            {
                return new String[]{dfi.AMDesignator, dfi.PMDesignator};
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

      
        /// <summary>
        /// Any style outside 0..3 falls through the switch to the exception.
        /// </summary>
        private static String GetDefaultDateFormat(int date_type)
        {
            switch (date_type)
            {
                    case SHORT:	return ShortDate;
                    case MEDIUM:	return MediumDate;
                    case LONG:	return LongDate;
                    case FULL:	return FullDate;
            }
            throw new XPIllegalArgumentException("XPDateFormat.GetDefaultDateFormat: date_type out of range");
        }

       
        /// <summary>
        /// Same mapping as GetDefaultDateFormat, over the time pattern constants.
        /// </summary>
        private static String GetDefaultTimeFormat(int time_type)
        {
            switch (time_type)
            {
                    case SHORT:	return ShortTime;
                    case MEDIUM:	return MediumTime;
                    case LONG:	return LongTime;
                    case FULL:	return FullTime;
            }
            throw new XPIllegalArgumentException("XPDateFormat.GetDefaultTimeFormat: time_type out of range");
        }

        /// <summary>
        /// Range is checked before the table lookup, so a loaded table is never asked for a missing
        /// key.
        /// </summary>
        private String GetDateFormat(int date_type)
        {
            if (date_type < FULL || date_type > SHORT)
                throw new XPIllegalArgumentException("XPDateFormat.GetDateFormat: DateFormat specifier out of range");
            if (htDateFormat != null)
                return (string)htDateFormat[date_type];
            return GetDefaultDateFormat(date_type);
        }

      
        /// <summary>
        /// Same as GetDateFormat, reading htTimeFormat or the default time patterns.
        /// </summary>
        private String GetTimeFormat(int time_type)
        {
            if (time_type < FULL || time_type > SHORT)
                throw new XPIllegalArgumentException("XPDateFormat.GetTimeFormat: DateFormat specifier out of range");
           
            if (htTimeFormat != null)
                return (string)htTimeFormat[time_type];
            return GetDefaultTimeFormat(time_type);
        }

        /// <summary>
        /// Joins with a single space. For example, LONG date and SHORT time from the defaults give
        /// "MMMM d, yyyy h:mm tt"; Parse relies on that space when splitting off a zone name.
        /// </summary>
        private String GetDateTimeFormat(int date_type, int time_type)
        {
            return GetDateFormat(date_type) + " " + GetTimeFormat(time_type);
        }

        /// <summary>
        /// Looks up an embedded resource named from the language alone, e.g. "en" gives
        /// "config/i18n/en/DateTimeFormats.xml". GetManifestResourceStream returns null when there
        /// is no such resource.
        /// </summary>
        private System.IO.Stream GetDateTimeFormatConfig(String language)
        {
            String config = "config/i18n/" + language + "/DateTimeFormats.xml"; 
            System.IO.Stream folder = this.GetType().Assembly.GetManifestResourceStream(config);
            return folder;
        }

          
        /// <summary>
        /// Expects a root element holding Format elements, some with a locale attribute. Inside the
        /// chosen Format, the first child carries date patterns and the last child carries time
        /// patterns, each as short, medium, long and full attributes. A missing resource,
        /// unreadable XML or empty document returns early with the tables still null, so the
        /// defaults apply.
        /// </summary>
        private void LoadDateTimeFormats(String language, String country)
        {
            System.IO.Stream configu = GetDateTimeFormatConfig(language);
            if (configu == null)
                return;
            String locStr;
            // The key is language-country, e.g. "EN" and "us" give "en-US", or just the language
            // when the country is empty.
            if (country.Length != 0)
                locStr = language.ToLower() + "-"
                         + country.ToUpper();
            else
                locStr = language.ToLower();
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            // With no resolver, loading fetches no external DTDs or entities.
            doc.XmlResolver = null;
            try
            {
                doc.Load(configu);
            }
            catch (System.Xml.XmlException)
            {
                return;
            }
            catch (System.IO.IOException)
            {
                return;
            }
            System.Xml.XmlElement element = doc.DocumentElement;
            if (element == null)
                return;
            System.Xml.XmlNode baseNode = element.SelectSingleNode("Format");
            // Exact match on the locale attribute, e.g. Format[@locale="en-US"].
            String xpath = "Format[@locale=\"" + locStr + "\"]";
            System.Xml.XmlNode match = element.SelectSingleNode(xpath); 
            // Without an exact match, the first Format element serves as the fallback.
            if (match == null)
                match = baseNode;
            // The tables are created only after the document has loaded, so every early return
            // leaves them null.
            htDateFormat = new System.Collections.Hashtable();
            htTimeFormat = new System.Collections.Hashtable();
            System.Xml.XmlNode node = match.FirstChild;
            System.Xml.XmlAttributeCollection list = node.Attributes;
            htDateFormat.Add(SHORT, list["short"].Value);
            htDateFormat.Add(MEDIUM, list["medium"].Value);
            htDateFormat.Add(LONG, list["long"].Value);
            htDateFormat.Add(FULL, list["full"].Value);

            // The last child may be the same node as the first if Format has one child, in which
            // case both tables read the same attributes.
            node = match.LastChild;
            list = node.Attributes;
            htTimeFormat.Add(SHORT, list["short"].Value);
            htTimeFormat.Add(MEDIUM, list["medium"].Value);
            htTimeFormat.Add(LONG, list["long"].Value);
            htTimeFormat.Add(FULL, list["full"].Value);
        }

        /// <summary>
        /// Java-style input: the caller's text is kept as is, and the .NET form is derived from it.
        /// </summary>
        private void SetDFPattern(String dfPattern)
        {
            this._dfInMappableJavaStyle = dfPattern;
            this._df = MapPatternToDotNet(dfPattern);
            PrecookPatternForTimeZoneRendering(_df);
        }

        /// <summary>
        /// .NET-style input from XML or defaults: kept as _df, and the Java form is derived for
        /// ToPattern.
        /// </summary>
        private void SetDFPatternFromDotNetXML(String dfPatternFromDotNetXML)
        {
            this._df = dfPatternFromDotNetXML;
            this._dfInMappableJavaStyle = MapPatternToJava(dfPatternFromDotNetXML);
            PrecookPatternForTimeZoneRendering(_df);
        }

        /// <summary>
        /// Rewrites each unquoted 'z' as a quoted {0} and merges it with neighbouring quoted text
        /// so no doubled quotes appear. "h:mm:ss tt z" becomes "h:mm:ss tt '{0}'", "'at 'z" becomes
        /// "'at {0}'", and "z' x'" becomes "'{0} x'". Text already inside quotes is copied
        /// unchanged.
        /// </summary>
        private void PrecookPatternForTimeZoneRendering(String dfPatternInternal)
        {
             // Four extra characters cover one rewrite: a 'z' becomes '{0}', which adds four.
             StringBuilder sb = new StringBuilder(dfPatternInternal.Length + 4);
          
            bool inQuotedString = false;
            bool needsTimeZone = false;
            for (int i=0; i<dfPatternInternal.Length; i++) 
            {
                char c = dfPatternInternal[i];

                if (inQuotedString) 
                {
                    // Quoted text is copied verbatim, including the closing quote that ends it.
                    sb.Append(c);
                        
                    // look for the closing quote
                    if (c == '\'')
                        inQuotedString = false;
                    continue;
                }
                if (c != 'z') // not time zone, just append and move on to next character
                {
                    sb.Append(c);
                    // look for the opening quote
                    if (c == '\'')
                        inQuotedString = true;
                    continue;
                }

                // indicate that we need to add time zone name...
                needsTimeZone = true;
                // ...then encode the timezone placeholder
                if (i > 0 && dfPatternInternal[i-1] == '\'') 
                {
                    // previous character must be closing quote... remove it because we want to appended on;
                    // i.e., we don't want to have two adjoining single quotes
                    sb.Remove(sb.Length - 1, 1);
                }
                else
                {
                    // Opens a new literal section for the placeholder.
                    sb.Append('\'');
                }

                // This placeholder is what String.Format in Format replaces with the zone name.
                sb.Append("{0}");

                // as for ending this quoted string section....
                // if the next character is a quote than just flip inQuotedString 
                // b/c we hit the close quote immediately below and that will flip
                // it back around; i.e., two subsequent quotes actually mean a NOT
                // to activate quote mode 
                if (i < dfPatternInternal.Length-1 && dfPatternInternal[i+1] == '\'') 
                {
                    // two subsequent single quotes means that we are in quoting mode past the z
                    inQuotedString = true;
                     // The following opening quote is consumed here, so the placeholder and the
                     // quoted text after it share one literal section.
                     i++; // need to advance past next character since we incorporate it here
                }
                // else we need to add closing quote since the member variable pattern does not have one...
                else
                {
                    // Closes the literal section opened for the placeholder.
                    sb.Append('\'');
                }
            }

            // Both fields are written together so Format and Parse always see a matching cooked
            // pattern and zone flag.
            this._dfCooked = sb.ToString();
            this._appendTimeZone = needsTimeZone;
        }
        // converts the array used in the XML properties to a SimpleDateFormat format -> that is a format SimpleDateFormat will
        // recognise
        private String MapPatternToJava(String formatPattern)
        {
           // Holds .NET-to-Java translation state across characters: "tt" becomes "a", "gg"
           // becomes "G", runs of three or more 'd' become the same number of 'E', and 'f' becomes
           // 'S'. For example, "dddd, MMMM d, yyyy h:mm:ss tt" becomes "EEEE, MMMM d, yyyy h:mm:ss
           // a".
           StringBuilder sb = new StringBuilder(formatPattern.Length);
            bool inQuotedString = false;// '\'like this' is terminated by another '\'.  Multiple '\'s signify anescape.
            bool tDetected = false;
            bool gDetected = false;
            bool dDetected = false;
            int dCount = 0;

            for (int i = 0; i < formatPattern.Length; i++)
            {
                char c = formatPattern[i];
                
                if (inQuotedString) 
                {
                    sb.Append(c);
                    // look for the closing quote
                    if (c == '\'') 
                        inQuotedString = false;
                }
                else if (tDetected) 
                {
                    // A pair "tt" maps to "a"; a lone 't' is written back unchanged, followed by
                    // the current character.
                    if (c == 't')
                       sb.Append('a');
                    else
                    {
                        sb.Append('t');
                        sb.Append(c);
                    }
                    tDetected = false;
                }
                else if (gDetected) 
                {
                    // A pair "gg" maps to "G"; a lone 'g' is written back unchanged.
                    if (c == 'g')
                        sb.Append('G');
                    else
                    {
                        sb.Append('g');
                        sb.Append(c);
                    }
                    gDetected = false;
                }
                else if (dDetected) 
                {
                    // Counts the 'd' run; it is flushed when the first other character arrives.
                    if (c == 'd')
                        dCount++;
                    else
                    {
                        // One or two d's stay as day-of-month; three or more become day-name
                        // letters E.
                        if (dCount == 1)
                            sb.Append('d');
                        else if (dCount == 2)
                        {
                            sb.Append('d');
                            sb.Append('d');
                        }
                        else
                        {
                            for (int j = 0; j < dCount; j++)
                                sb.Append('E');
                        }
                        // After the flush, the current character is appended directly. If it is a
                        // quote it is not treated as opening a quoted section.
                        sb.Append(c);
                        dCount = 0;
                        dDetected = false;
                    }
                }
                else if (c == '\'')
                {
                    sb.Append(c);
                    inQuotedString = true;
                }
                else if (c == 't')
                    tDetected = true;
                else if (c == 'g')
                    gDetected = true;
                else if (c == 'd')
                {
                    dDetected = true;
                    dCount = 1;
                }
                else if ( c == 'f')
                    sb.Append('S');
                else
                    sb.Append(c);
            }

            // Flushes a pending 't', 'g' or 'd' run when the pattern ends on one. For example, a
            // trailing "ddd" becomes "EEE".
            if (tDetected)
                sb.Append('t');
            else if (gDetected)
                sb.Append('g');
            else if (dDetected)
            {
                char ch = dCount > 2 ? 'E' : 'd';
                for (int j = 0; j < dCount; j++)
                    sb.Append(ch);
            }
            return sb.ToString();
        }

        // converts  a SimpleDateFormat format style to a dot net one
        private String MapPatternToDotNet(String formatPattern)
        {
            StringBuilder sb = new StringBuilder(formatPattern.Length + 2);
            //adding an extra 2 here because we're likely to replace at least one char with two
            bool inQuotedString = false;

            for (int i = 0; i < formatPattern.Length; i++)
            {
                char c = formatPattern[i];

                if (inQuotedString) 
                {
                    sb.Append(c);
                    // look for the closing quote
                    if (c == '\'') 
                        inQuotedString = false;
                    continue;
                }

                if (c == 'G')
                    sb.Append("gg");
                else if (c == 'E') 
                    sb.Append('d');
                else if (c == 'S') 
                    sb.Append('f');
                else if (c == 'a')
                    sb.Append("tt");
                else
                    sb.Append(c);
                
                // The opening quote has already been appended above; from here on, characters are
                // copied until the matching closing quote.
                if (c == '\'')
                    inQuotedString = true;
            }
            return sb.ToString();
        }

        private void SetLocale(openfoundation.internationalization.XPLocale locale)
        {
            this._locale = locale;
        }

        /// <summary>
        /// The same culture is used by Format, Parse, GetAmPmStrings and the error messages.
        /// </summary>
        private System.Globalization.CultureInfo GetFormattableCultureInfo()
        {
            return _locale.GetFormattableCultureInfo();
        }



    }

   
    /// <summary>
    /// Pairs a DateTime with a separate zone reference. The zone is used when converting to and
    /// from epoch milliseconds, while comparisons work on the stored DateTime.
    /// </summary>
    public class XPDateTime : openfoundation.util.IXPComparable
    {
        // keep track of dates and timezones (by dynamic reference) separately
        internal System.DateTime dt;
        /// <summary>
        /// Starts as the current zone; Parse replaces it through SetTimeZone.
        /// </summary>
        internal openfoundation.internationalization.XPTimeZone timeZoneXP = openfoundation.internationalization.XPTimeZone.GetCurrentTimeZone();
        /// <summary>
        /// Created once when the type initializes, with LONG date, LONG time, the default locale
        /// and the current zone; the parameterless ToString uses it.
        /// </summary>
        private static readonly XPDateFormat dfLong = XPDateFormat.GetDateTimeInstance(XPDateFormat.LONG, XPDateFormat.LONG, openfoundation.internationalization.XPLocale.GetDefault(), com.dalrilia.openfoundation.internationalization.XPTimeZone.GetCurrentTimeZone());

       
        /// <summary>
        /// Field initializers run before this body, so timeZoneXP is already set when UtcNow is
        /// converted to its local time.
        /// </summary>
        public XPDateTime()
        {
            try
            {
                this.dt = timeZoneXP.GetUnderlyingObject().ToLocalTime(System.DateTime.UtcNow);
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

        
        /// <summary>
        /// Stores the value without conversion; the zone stays the current zone.
        /// </summary>
        public XPDateTime(System.DateTime dt)
        {
            try
            {
                this.dt = dt;
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

      
        /// <summary>
        /// Converts milliseconds since the epoch to ticks (10,000 ticks per millisecond) and adds
        /// the epoch tick offset to get a UTC time, which the zone then turns into local time. For
        /// example, 1,000 ms is 10,000,000 ticks past the epoch.
        /// </summary>
        public XPDateTime(long milliSeconds) 
        {
            try
            {
                this.dt = timeZoneXP.GetUnderlyingObject().ToLocalTime(new System.DateTime((milliSeconds * 10000) + openfoundation.internationalization.TimeZoneUtility.EPOCH_IN_TICKS));
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

       
        /// <summary>
        /// Compares the stored DateTime values directly; neither object's zone reference is
        /// consulted.
        /// </summary>
        public bool Before(XPDateTime when)
        {
            try
            {
                System.DateTime dt2 = when.GetUnderlyingObject();
                return this.dt < dt2;
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

      
        /// <summary>
        /// Like Before, this compares stored DateTime values with no zone conversion.
        /// </summary>
        public bool After(XPDateTime when)
        {
            try
            {
                System.DateTime dt2 = when.GetUnderlyingObject();
                return this.dt > dt2;
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }
      
        /// <summary>
        /// Reverses the millisecond constructor: converts to UTC through this object's zone, then
        /// subtracts the epoch ticks. Integer division drops any sub-millisecond ticks.
        /// </summary>
        public long GetTimeInMilliSeconds()
        {
            try
            {
                long ticksToUtc = timeZoneXP.GetUnderlyingObject().ToUniversalTime(this.dt).Ticks;
                long millis = (ticksToUtc - openfoundation.internationalization.TimeZoneUtility.EPOCH_IN_TICKS) / 10000;
                return millis;
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

      
        public System.DateTime GetUnderlyingObject()
        {
            try
            {
                return this.dt;
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

        internal void SetTimeZone(openfoundation.internationalization.XPTimeZone timezone) 
        {
                this.timeZoneXP = timezone;
        }

        internal openfoundation.internationalization.XPTimeZone GetTimeZone() 
        {
                return this.timeZoneXP;
        }

        /// <summary>
        /// A null argument throws XPNullPointerException and a non-XPDateTime throws
        /// XPClassCastException; otherwise the typed overload does the work.
        /// </summary>
        [CLSCompliant(false)]
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                throw new XPNullPointerException("Can not compare null value to XPDateTime");
            }
            else if (obj is XPDateTime)
            {
               return this.CompareTo((XPDateTime)obj);
            }
             throw new XPClassCastException("Class cast exception: " + obj.GetType().FullName);
        }

        /// <summary>
        /// Orders by the stored DateTime values alone.
        /// </summary>
        [CLSCompliant(false)]
        public int CompareTo(XPDateTime date)
        {
           if (date == null)
            {
                throw new XPNullPointerException("Can not compare null value to XPDateTime");
            }
            return this.dt.CompareTo(date.GetUnderlyingObject());
        }

        /// <summary>
        /// Lower-case alias that forwards to CompareTo(object).
        /// </summary>
        [CLSCompliant(false)]
        public int compareTo(object obj)
        {
            return this.CompareTo(obj);
        }

      
        /// <summary>
        /// Inclusive tolerance in epoch milliseconds. Values 5 seconds apart with numSecToCompare 5
        /// give diff 5,000, which is not greater than 5,000, so the result is true.
        /// </summary>
        public bool IsNear(XPDateTime timeToCompare, int numSecToCompare) 
        {
            if (timeToCompare == null)
            {
                throw new XPIllegalArgumentException("XPDateTime cannot be null. ");
            }
            if (numSecToCompare < 0)
            {
                throw new XPIllegalArgumentException("Number of second cannot be negative. ");
            }
            long thisWhen = this.GetTimeInMilliSeconds();
            long whenToCompare = timeToCompare.GetTimeInMilliSeconds();
            long diff = Math.Abs(thisWhen - whenToCompare);
            if (diff > numSecToCompare * 1000L)
                return false;
            else
                return true;
        }

      
        /// <summary>
        /// Equality uses epoch milliseconds, which are converted through each object's own zone.
        /// </summary>
        public override bool Equals(System.Object obj)
        {
            return (obj is XPDateTime) && (this.GetTimeInMilliSeconds() == ((XPDateTime)obj).GetTimeInMilliSeconds());
        }

        /// <summary>
        /// Hashes the stored DateTime value.
        /// </summary>
        public override int GetHashCode()
        {
                return this.dt.GetHashCode();
        }

        
        /// <summary>
        /// Builds a new LONG/LONG formatter for each call; the null zone makes it use the current
        /// zone.
        /// </summary>
        public string ToString(openfoundation.internationalization.XPLocale locale) 
        {
            try
            {
                XPDateFormat df = XPDateFormat.GetDateTimeInstance(XPDateFormat.LONG, XPDateFormat.LONG, locale, null);
                return df.Format(this);
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

       
        /// <summary>
        /// Reuses the shared dfLong formatter instead of building a new one on each call.
        /// </summary>
        public override string ToString()
        {
            try
            {
                return dfLong.Format(this);
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

	}

   
    /// <summary>
    /// Holds a copy of a DictionaryEntry, which is a struct, and exposes its key and value.
    /// </summary>
    internal class XPDictionaryEntry : openfoundation.util.IXPDictionaryEntry
    {
        private System.Collections.DictionaryEntry dictionaryEntry;

        

      
        public XPDictionaryEntry(System.Collections.DictionaryEntry entry)
        {
            try
            {
                dictionaryEntry = entry;
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

      
        public object GetKey()
        {
            try
            {
                return dictionaryEntry.Key;
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

      
        public object GetValue()
        {
            try
            {
                return dictionaryEntry.Value;
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

      
        public System.Collections.DictionaryEntry GetUnderlyingObject()
        {
            try
            {
                return dictionaryEntry;
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }
    }
   
    /// <summary>
    /// Adapts a framework dictionary enumerator. Current and GetCurrentDictionaryEntry each build a
    /// new XPDictionaryEntry from the underlying Current, which must be a boxed DictionaryEntry for
    /// the cast to succeed.
    /// </summary>
    internal class XPDictionaryEnumerator : openfoundation.util.IXPDictionaryEnumerator
    {
        private System.Collections.IDictionaryEnumerator enumerator;

        
        public object Current
        {   get 
        {
            return  this.GetCurrent();
        } 
        }
        public XPDictionaryEnumerator(System.Collections.IDictionaryEnumerator enumerator)
        {
            try
            {
                this.enumerator = enumerator;
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

        
        /// <summary>
        /// Following the IEnumerator contract, MoveNext must return true before Current is read.
        /// </summary>
        public bool MoveNext()
        {
            try
            {
                return enumerator.MoveNext();
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }
       
        public object GetCurrent()
        {
            try
            {
                return new XPDictionaryEntry((System.Collections.DictionaryEntry)enumerator.Current);
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

      
        /// <summary>
        /// Returns the wrapped enumerator itself, so advancing it also advances this wrapper.
        /// </summary>
        public System.Collections.IEnumerator GetUnderlyingObject()
        {
            try
            {
                return this.enumerator;
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

      
        /// <summary>
        /// Same result as Current, but typed as the entry interface.
        /// </summary>
        public openfoundation.util.IXPDictionaryEntry GetCurrentDictionaryEntry()
        {
            try
            {
                return new XPDictionaryEntry((System.Collections.DictionaryEntry)enumerator.Current);
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }

       
        /// <summary>
        /// Delegates to the wrapped enumerator; the next MoveNext starts again from the first
        /// entry.
        /// </summary>
        public void Reset()
        {
            try
            {
                enumerator.Reset();
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }
    }

}
