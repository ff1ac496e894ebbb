using System;
using System.Globalization;
using System.Web;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.internationalization
{
	/// <summary>
	/// This class wraps a CultureInfo object and provides utility methods comparable to the Java Locale class.
	/// </summary>
	public class XPLocale
	{
        #region Constructor(s)	

		/// <summary>
		/// Construct an instance of a custom locale object given an underlying CultureInfo object.
		/// </summary>
		/// <param name="ci">a CultureInfo object</param>
        public XPLocale(CultureInfo ci) 
        {
            if (ci == null) 
            {
                throw new XPNullPointerException("Locale must be non-null");
            }
            this.ci = ci;
        }


		/// <summary>
		/// Construct an instance of a custom locale object given a string which represents a culture name.
		/// </summary>
		/// <param name="strLocale">a string representing a culture name</param>
		public XPLocale(string strLocale) 
        {
            // A bare "zh", in any letter case, is replaced with the specific culture "zh-cn".
            if (strLocale != null && strLocale.ToLower().Equals("zh")) 
            {
                strLocale = "zh-cn";
            }
            try 
            {
                ci = new CultureInfo(strLocale);
            } 
            catch(System.ArgumentNullException) 
            {
                // A null name falls back to en-US instead of throwing.
                ci = new CultureInfo(defaultLocale);
            }
            catch(System.ArgumentException) 
            {
                // An unrecognised culture name also falls back to en-US. This catch must come
                // after the ArgumentNullException one, because that type derives from
                // ArgumentException.
                ci = new CultureInfo(defaultLocale);
            }
            catch(Exception e) 
            {
                throw XPException.GetInstance("Could not create XPLocale for locale name " + strLocale + ": " + e.Message, e);
            }
        }


		/// <summary>
		/// Construct an instance of a custom locale object given language and country.
		/// </summary>
		/// <param name="language"></param>
		/// <param name="country"></param>
		public XPLocale(string language, string country) 
        {
            if (language == null) 
            {
                throw new XPIllegalArgumentException("XPLocale(language, country): language cannot be null");
            }

            if (country == null) 
            {
                country = "";
            }

            // The country is uppercased before use, so ("de", "at") gives "de-AT". A null or empty
            // country gives the language alone.
            string culture = ("".Equals(country))? language: (language + "-" + country.ToUpper());
            try 
            {
                ci = new CultureInfo(culture);
            }
            catch(System.ArgumentNullException) 
            {
                ci = new CultureInfo(defaultLocale);
            }
            catch(System.ArgumentException) 
            {
                ci = new CultureInfo(defaultLocale);
            }
            catch(Exception e) 
            {
                throw XPException.GetInstance(e);
            }
        }
        #endregion

        #region Internal Static Methods

        /// <summary>
        /// This method is used to look up the COMMON locale id given a valid ISO 639-1 language id
        /// </summary> 
        /// <param name="twoLetterISOLanguageCode">ISO 639-1 Language Id like 'en','de','ja' in lower case.</param>
        /// <param name="defaultLocaleID">Returned if the language is unknown.</param>
        /// <returns>Returns the default common locale id if there is no mapping found for the lanugage id given as input.</returns>
        internal static string GetMostCommonLocaleID( string twoLetterISOLanguageCode, string defaultLocaleID )
        {
            // The map is built on first use and reused by every later call.
            if( commonLocaleMap == null )
                InitializeCommonLocaleMap();

            string strLocaleID =(string) commonLocaleMap.GetElement( twoLetterISOLanguageCode );
            if( strLocaleID == null )
                strLocaleID = defaultLocaleID;

            return strLocaleID;
        }
	
        #endregion

        #region Private Static Methods

        ///<summary>
        /// This method initializes the common locale map. The Culture Name strings are the same as the
        /// language codes obtained using the Locale class in Java. They use a combination of the language
        /// code (2 char) as defined by the ISO-639 standard and the region code (2 or or uppercase chars)
        /// as defined in the ISO-3166 standard. We do not use the 'country codes' as defined by the ISO-3166
        /// standard because these country codes are the same as the internet domain codes that sometimes
        /// have different country codes, For e.g. the internet code for uk. and the country code is actually gb.
        ///</summary>
        private static void InitializeCommonLocaleMap()
        {
            commonLocaleMap = new XPHashtable();

            commonLocaleMap.PutElement("en","en-US");
            commonLocaleMap.PutElement("de","de-DE");
            commonLocaleMap.PutElement("ja","ja-JP");
            commonLocaleMap.PutElement("zh","zh-CN");
            commonLocaleMap.PutElement("pt","pt-BR");
            commonLocaleMap.PutElement("es","es-ES");
            commonLocaleMap.PutElement("fr","fr-FR");
            commonLocaleMap.PutElement("it","it-IT");
            commonLocaleMap.PutElement("ko","ko-KR");
            commonLocaleMap.PutElement("nl","nl-NL");

            commonLocaleMap.PutElement("af","af-ZA");
            commonLocaleMap.PutElement("ar","ar-AE");
            commonLocaleMap.PutElement("be","be-BY");
            commonLocaleMap.PutElement("bg","bg-BG");
            commonLocaleMap.PutElement("bn","bn-IN");
            commonLocaleMap.PutElement("ca","ca-ES");
            commonLocaleMap.PutElement("cs","cs-CZ");
            commonLocaleMap.PutElement("da","da-DK");
            commonLocaleMap.PutElement("el","el-GR");
            commonLocaleMap.PutElement("et","et-EE");
            commonLocaleMap.PutElement("eu","eu-ES");
            commonLocaleMap.PutElement("fa","fa-IR");
            commonLocaleMap.PutElement("fi","fi-FI");
            commonLocaleMap.PutElement("fo","fo-FO");
            commonLocaleMap.PutElement("ga","ga-IE");
            commonLocaleMap.PutElement("gl","gl-ES");
            commonLocaleMap.PutElement("gv","gv-GB");
            commonLocaleMap.PutElement("he","he-IL");
            commonLocaleMap.PutElement("hi","hi-IN");
            commonLocaleMap.PutElement("hr","hr-HR");
            commonLocaleMap.PutElement("hu","hu-HU");
            commonLocaleMap.PutElement("id","id-ID");
            commonLocaleMap.PutElement("is","is-IS");
            commonLocaleMap.PutElement("iw","iw-IL");
            commonLocaleMap.PutElement("kl","kl-GL");
            commonLocaleMap.PutElement("kw","kw-GB");
            commonLocaleMap.PutElement("lv","lv-LV");
            commonLocaleMap.PutElement("mk","mk-MK");
            commonLocaleMap.PutElement("mr","mr-IN");
            commonLocaleMap.PutElement("mt","mt-MT");
            commonLocaleMap.PutElement("nb","nb-NO");
            commonLocaleMap.PutElement("nn","nn-NO");
            commonLocaleMap.PutElement("no","no-NO");
            commonLocaleMap.PutElement("pl","pl-PL");
            commonLocaleMap.PutElement("pt","pt-PT");
            commonLocaleMap.PutElement("ro","ro-RO");
            commonLocaleMap.PutElement("ru","ru-RU");
            commonLocaleMap.PutElement("sh","sh-YU");
            commonLocaleMap.PutElement("sk","sk-SK");
            commonLocaleMap.PutElement("sl","sl-SI");
            commonLocaleMap.PutElement("sq","sq-AL");
            commonLocaleMap.PutElement("sr","sr-YU");
            commonLocaleMap.PutElement("sv","sv-SE");
            commonLocaleMap.PutElement("sw","sw-KE");
            commonLocaleMap.PutElement("ta","ta-IN");
            commonLocaleMap.PutElement("te","te-IN");
            commonLocaleMap.PutElement("th","th-TH");
            commonLocaleMap.PutElement("tr","tr-TR");
            commonLocaleMap.PutElement("uk","uk-UA");
            commonLocaleMap.PutElement("vi","vi-VN");
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Returns an array containing all the locales that are available on this machine.
        /// </summary>
        /// <returns></returns>
        public static XPLocale[] GetAvailableLocales() 
        {
            try 
            {
                // AllCultures includes neutral cultures such as "de", so the returned locales may
                // be neutral.
                CultureInfo[] cis = CultureInfo.GetCultures(CultureTypes.AllCultures);
                int len = cis.Length;
                XPLocale[] locales = new XPLocale[len];
                for (int i = 0; i < len; i++) 
                {
                    locales[i] = new XPLocale(cis[i]);
                }
                return locales;
            }
            catch(Exception e) 
            {
                throw XPException.GetInstance(e);
            }

        }


        /// <summary>
        /// Returns an array containing the display names of all the locales that are available on this machine.
        /// </summary>
        /// <returns></returns>
        public static string[] GetAvailableLocaleNames() {
            try 
            {
                CultureInfo[] cis = CultureInfo.GetCultures(CultureTypes.AllCultures);
                int len = cis.Length;
                string[] locales = new string[len];
                for (int i = 0; i < len; i++) 
                {
                    locales[i] = cis[i].DisplayName;
                }
                return locales;
            }
            catch(Exception e) 
            {
                throw XPException.GetInstance(e);
            }
        }


		/// <summary>
		/// Get the current value of the default locale.
		/// The equivalent in C# is to GetInstalledUICulture for UI strings.
		/// </summary>
		/// <returns></returns>
		public static XPLocale GetDefault() 
        {
            try 
            {
                return new XPLocale(CultureInfo.InstalledUICulture);
            }
            catch(Exception e) 
            {
                throw XPException.GetInstance(e);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// This method is used internally to extract the country part enclosed in parentheses from a display name.
        /// </summary> 
        /// <param name="displayName"></param>
        /// <returns></returns>
        private string CountryHelper(string displayName)
        {
            try 
            {
                string countryDisplay = "";
                int countryStart = displayName.IndexOf("(");
                if (countryStart >= 0) 
                {
                    countryDisplay = displayName.Substring(countryStart+1, displayName.Length-countryStart-2);
                }
                return countryDisplay;
            }
            catch(Exception e) 
            {
                throw XPException.GetInstance(e);
            }
        }


        /// <summary>
        /// Cuts at the character before "(", which drops the separating space. For "English (United
        /// States)" the "(" is at 8, so the first 7 characters are kept, giving "English". Input
        /// without "(" is returned unchanged.
        /// </summary>
        private string LanguageHelper(string displayLanguage) 
        {
            try 
            {
                int countryStart = displayLanguage.IndexOf("(");
                if (countryStart >= 0) {
                    displayLanguage = displayLanguage.Substring(0, countryStart-1);
                }
                return displayLanguage;
            }
            catch(Exception e) 
            {
                throw XPException.GetInstance(e);
            }
        }  

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the codified ISO-3166 code for the country extracted from the underlying
        /// CultureInfo object.
        /// </summary>
        /// <returns></returns>
		public string GetCountry() 
        {
            try
            {
                String cultureName = ci.Name;
                string countryCode = "";

                // Takes exactly two characters after the first hyphen, then lowercases them, so
                // "en-US" gives "us". A neutral name with no hyphen gives "". If fewer than two
                // characters follow the hyphen, Substring throws, and that is rethrown as
                // XPException.
                int countryStart = cultureName.IndexOf("-");
                if (countryStart >= 0) 
                {
                    countryCode = cultureName.Substring(countryStart+1, 2);
                }
                return (countryCode.ToLower());
            }
            catch(Exception e) 
            {
                throw XPException.GetInstance(e);
            }
        }


        /// <summary>
        /// Returns the country for this locale suitable for display, taken from the part of the
        /// display name that is enclosed in parentheses.
        /// </summary>
        /// <returns></returns>
        public string GetDisplayCountry() 
        {	
            try 
            {
                return CountryHelper(ci.DisplayName);
            }
            catch(Exception e) 
            {
                throw XPException.GetInstance(e);
            }
        }


        /// <summary>
        /// Returns the codified ISO-639 code for the language extracted from the underlying
        /// CultureInfo object.
        /// </summary>
        /// <returns></returns>
        public string GetLanguage() 
        {
            try
            {		
                return LanguageHelper(ci.TwoLetterISOLanguageName);
            }
            catch(Exception e) 
            {
                throw XPException.GetInstance(e);
            }
        }

 
        /// <summary>
        /// Returns the language for this locale suitable for display, taken from the display name
        /// without the part enclosed in parentheses.
        /// </summary>
        /// <returns></returns>
        public string GetDisplayLanguage() 
        {			
            try 
            {
                return LanguageHelper(ci.DisplayName);
            }
            catch(Exception e) 
            {
                throw XPException.GetInstance(e);
            }
        }


        /// <summary>
        /// Returns the display name for this locale.
        /// </summary>
        /// <returns></returns>
        public string GetDisplayName() 
        {
            try 
            {
                return ci.DisplayName;
            }
            catch(Exception e) 
            {
                throw XPException.GetInstance(e);
            }

        }


        /// <summary>
        /// Returns the short name for this locale. The normal format is 'language[-country]'.
        /// </summary>
        /// <returns></returns>
        public string GetShortName() 
        {
            try 
            {
               // GetCountry never returns null here, so only the empty check decides. The result
               // is lowercase, e.g. "en-us", not the culture's own casing.
               if( (GetCountry() != null) && (GetCountry() != "") )
                {
                    return (GetLanguage() + "-" + GetCountry());
                }
                return (GetLanguage());
            }
            catch(Exception e) 
            {
                throw XPException.GetInstance(e);
            }
        }


		/// <summary>
		/// Returns the underlying culture info object that is being used for this instance of
		/// XPLocale.
		/// </summary>
		/// <returns></returns>
        public CultureInfo GetUnderlyingObject() 
        {
            try 
            {
                return ci;
            }
            catch(Exception e) 
            {
                throw XPException.GetInstance(e);
            }
        }


        /// <summary>
        /// Underlying culture info objects may be neutral cultures.
        /// That is the XPLocale could be 'zh', but not 'zh-cn'. In Java, the runtime will always enforce a
        /// specific culture, for e.g. 'zh_CN'. In order to simulate the Java semantics for our own purposes
        /// in .NET, we need a logic that converts this neutral culture instance name to a more fine grained
        /// version, for e.g. from 'zh' to 'zh-cn'.
        /// This method is used by the dateTime and message formatters for comparable behaviour across both
        /// platforms.
        /// </summary> 
        /// <returns></returns>
        internal CultureInfo GetFormattableCultureInfo()
        {
            if( formattableCI == null ) 
            {
                // A specific culture is used as it is.
                if( !ci.IsNeutralCulture ) 
                {
                    //use the specific culture info in this case
                    formattableCI = ci;
                }
                else 
                {
                    try 
                    {
                        // A neutral culture is widened to the specific culture listed in the
                        // common map, so "de" becomes "de-DE". Languages not in the map become
                        // en-US.
                        String strLocaleID = GetMostCommonLocaleID(ci.TwoLetterISOLanguageName,defaultLocale);
                        formattableCI = new CultureInfo(strLocaleID);
                    } 
                    catch(Exception exception) 
                    {
                        throw XPException.GetInstance(exception);
                    }
                }
            }
            return formattableCI;
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// This is the fallback culture for unparseable names and for neutral languages missing
        /// from the common map.
        /// </summary>
        private static string defaultLocale = "en-US";
        private static XPHashtable commonLocaleMap = null;

        /// <summary>
        /// the underlying CultureInfo object that this instance of XPLocale wraps
        /// </summary>
        private CultureInfo ci;

        /// <summary>
        /// a specific CultureInfo object used for formatting
        /// </summary>
        private CultureInfo formattableCI;

        #endregion
    }
}
