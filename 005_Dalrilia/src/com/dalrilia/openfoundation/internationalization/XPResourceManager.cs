using System;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openfoundation.io;

namespace com.dalrilia.openfoundation.internationalization
{
	/// <summary>
	/// XPResourceManager supplies language specific messages to the rest of the product.
	/// It encapsulates loading language resource information so that most developers need not be directly aware of language resources,
	/// and the details of how resources are loaded.
	/// XPResourceManager resolves the desired language based upon the locale of the user.
	/// To use XPResourceManager, you must call CreateResourceManager to 
	/// initialize the singleton XPResourceManager, then call LoadResources.
	/// </summary>

	public class XPResourceManager : IXPResourceManager
	{
		/// <summary>
		/// This stays null until GetSupportedLanguages first runs InitializeSupportedLanguages, and
		/// afterwards holds the lowercased folder names.
		/// </summary>
		private string[] supportedLanguages = null;
		/// <summary>
		/// XPLocaleToUILangMappings does the locale to UILang mapping.
		/// The key is Locale ID (Truncated or un-truncated have the same Lang value in Foundation so any key will work)
		/// The value is the list of UILangs that the given locale can support
		/// </summary>
		private com.dalrilia.openfoundation.util.XPHashtable m_tableLocaleToUILangMappings = new com.dalrilia.openfoundation.util.XPHashtable();

		/// <summary>
		/// XPLocaleToUILangMappings does the locale to UILang mapping.
		/// The key is Locale ID
		/// The value is the list of Locales that the given locale can support in
		/// the supportedLanguages array.
		/// </summary>
		private com.dalrilia.openfoundation.util.XPHashtable supportedLocaleMappings = new com.dalrilia.openfoundation.util.XPHashtable();

		/// <summary>
		/// Holds the base URL to the language resource files.
		/// </summary>
		private string resourceFolder;
		/// <summary>
		/// Set only after every language's container has loaded without throwing.
		/// </summary>
		private bool resourceLoaded = false;
		/// <summary>
		/// Stores one ResourceSet per file. A ResourceSet is just a hashtable of key/value pairs
		/// </summary>
		private com.dalrilia.openfoundation.util.XPHashtable resourceContainers;

		/// <summary>
		/// The name of the Locales Resource files
		/// </summary>
		public const string LOCALES_RESOURCE_FILE = "Locales.xml";
		private const string DEFAULT_LANGUAGE = "en";

		/// <summary>
		/// The locale_id delimiter in Locales.xml file.
		/// </summary>
		private const string LOCALE_ID_DELIMITER = "-";
		private const string COMMA_DELIMITER = ",";
		private const string SEMICOLON_DELIMITER = ";";
		private const string ACCEPTS_Q_PREFIX = "q=";
		private const double SAME_QVALUE_ADJUSTMENT = 0.01;

		private const string PLACEHOLDER0 = "{0}";
		private const string PLACEHOLDER1 = "{1}";
		private const string PLACEHOLDER2 = "{2}";
		private const string PLACEHOLDER3 = "{3}";

		/// <summary>
		/// FormatMessageHelper helper sets up for the rest of the format calls, this is common to all formats
		/// @return The formated message with the place held value or the original string if no place holders were specified
		/// </summary>
		private static string FormatMessageHelper(string message, object argValue, string placeHolder)
		{
			try
			{
				//Check to see if any variables need to be replaced, if not then return the mesasge unchanged
				com.dalrilia.openfoundation.util.XPStringBuilder formatResultBuf = new com.dalrilia.openfoundation.util.XPStringBuilder();

				int copyStart = 0;
				int possibleEscapeCharLocation = -1;
				//Check for escape characters
				int placeHolderStart = com.dalrilia.openfoundation.util.XPStringUtility.IndexOf(message,("\\" + placeHolder));

				//If their were no escape characters then proceed with normal replacement
				if( -1 == placeHolderStart )
				{
					// No escaped occurrence exists, so every occurrence is replaced without
					// looking back a character. The third Substring argument is an end index, not
					// a length.
					placeHolderStart = com.dalrilia.openfoundation.util.XPStringUtility.IndexOf(message, placeHolder);
					while(placeHolderStart != -1)
					{
						formatResultBuf.Append(com.dalrilia.openfoundation.util.XPStringUtility.Substring(message, copyStart, placeHolderStart));

						formatResultBuf.Append(argValue.ToString());

						// Scanning resumes after the placeholder, so text just inserted from
						// argValue is never rescanned in this pass.
						copyStart = placeHolderStart + placeHolder.Length;

						//Check for another hit
						placeHolderStart = com.dalrilia.openfoundation.util.XPStringUtility.IndexOf(message, placeHolder, copyStart);
					}
				}
				else  //Proceed with checking for escape chars
				{
					// This branch runs if at least one escaped occurrence exists anywhere in the
					// message. Each occurrence is then tested on its own, so unescaped ones in the
					// same message are still replaced.
					placeHolderStart = com.dalrilia.openfoundation.util.XPStringUtility.IndexOf(message, placeHolder);
					while(placeHolderStart != -1)
					{

						//Check to see if we are at the begining of the message otherwise possibleEscapeCharLocationd all backwards
						if(placeHolderStart > 0)
						{
							possibleEscapeCharLocation = placeHolderStart - 1;
						}
						else
						{
							// At index 0 there is no preceding character, so the placeholder's own
							// first character is tested, and that is never a backslash.
							possibleEscapeCharLocation = placeHolderStart;
						}

						if(com.dalrilia.openfoundation.util.XPStringUtility.CharAt(message, possibleEscapeCharLocation) == '\\')
						{
							// An escaped placeholder is copied without its backslash: the slice
							// stops one character early, then the placeholder text is appended
							// instead of the argument. With placeholder {0} and argument "x", "a
							// \{0} b {0}" becomes "a {0} b x".
							formatResultBuf.Append(com.dalrilia.openfoundation.util.XPStringUtility.Substring(message, copyStart, (placeHolderStart - 1)));

							//remove the placeholder
							formatResultBuf.Append(placeHolder);
						}
						else
						{
							formatResultBuf.Append(com.dalrilia.openfoundation.util.XPStringUtility.Substring(message, copyStart, placeHolderStart));
							formatResultBuf.Append(argValue.ToString());
						}

						copyStart = placeHolderStart + placeHolder.Length;

						//Check for another hit
						placeHolderStart = com.dalrilia.openfoundation.util.XPStringUtility.IndexOf(message, placeHolder, copyStart);
					}
				}

				//Add what ever is left over
				if(copyStart < message.Length)
				{
					formatResultBuf.Append(com.dalrilia.openfoundation.util.XPStringUtility.Substring(message, copyStart));
				}

				string formatResult = formatResultBuf.ToString();

				return formatResult;
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		public static string FormatMessage(string message, object argValue0)
		{
			//Replace all instances of {0} with argValue0
			try
			{
				//Replace the first placeholderwith argValue0
				return XPResourceManager.FormatMessageHelper(message, argValue0, PLACEHOLDER0);
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		public static string FormatMessage(string message, object argValue0, object argValue1)
		{
			//Replace all instances of {0} with argValue0 and {1} with argValue1
			try
			{
				//Replace the first placeholder with argValue0
				message = XPResourceManager.FormatMessage(message, argValue0);

				//Repalce the 2nd with argValue1
				message = XPResourceManager.FormatMessageHelper(message, argValue1, PLACEHOLDER1);

				return message;
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		public static string FormatMessage(string message, object argValue0, object argValue1, object argValue2)
		{
			//Replace all instances of {0} with argValue0, {1} with argValue1 and {2} with argValue2
			try
			{
				//Replace the first placeholder with argValue0
				message = XPResourceManager.FormatMessage(message, argValue0, argValue1);

				//Repalce the 3rd with argValue2
				message = XPResourceManager.FormatMessageHelper(message, argValue2, PLACEHOLDER2);

				return message;
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		public static string FormatMessage(string message, object argValue0, object argValue1, object argValue2, object argValue3)
		{
			//Replace all instances of {0} with argValue0, {1} with argValue1, {2} with argValue2 and {3} with argValue3
			try
			{
				//Replace the first placeholder with argValue0
				message = XPResourceManager.FormatMessage(message, argValue0, argValue1, argValue2);

				//Repalce the 4th with argValue3
				message = XPResourceManager.FormatMessageHelper(message, argValue3, PLACEHOLDER3);

				return message;
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		private static XPResourceManager resourceManager;

		/// <summary>
		/// createResourceManager should only be called during initialization of XP.
		/// </summary>
		/// <param name="resourceFolder"></param>
		/// <returns></returns>
		public static XPResourceManager CreateResourceManager(string resourceFolder)
		{
			// Locking on the type object makes concurrent first calls create only one shared
			// instance.
			lock(typeof(XPResourceManager))
			{
				// The "instanceForTest:" prefix returns a fresh instance that is not stored, so it
				// never replaces or becomes the shared one.
				if (XPStringUtility.StartsWith(resourceFolder, "instanceForTest:"))
				{
					resourceFolder = XPStringUtility.Substring(resourceFolder, "instanceForTest:".Length);
					return (new XPResourceManager(resourceFolder));
				}
				else
				{
					// Only the first non-test call's folder is used; later calls return that
					// instance and ignore their argument.
					if (resourceManager == null)
					{
						resourceManager = new XPResourceManager(resourceFolder);
					}
					return resourceManager;
				}
			}
		}

		private XPResourceManager(string resourceFolder)
		{
			if (resourceFolder == null)
			{
				throw new XPIllegalArgumentException("Language resource folder name cannot be null.");
			}
			
			this.resourceFolder = resourceFolder;
			if (XPStringUtility.LastIndexOf(this.resourceFolder, XPFileSystemObject.GetPathSeparator()) != this.resourceFolder.Length)
			{
				this.resourceFolder += (XPFileSystemObject.GetPathSeparator());
			}
			// The folder is scanned during construction. A missing folder, a non-directory, or one
			// without non-empty subdirectories throws here. The container table is presized to the
			// language count.
			supportedLanguages = GetSupportedLanguages();
			resourceContainers = new XPHashtable(supportedLanguages.Length);
		}

		private string[] GetResourceFileNames(string language)
		{
			XPDirectory dir = new XPDirectory(resourceFolder + language);
			XPArrayList temp = new XPArrayList();
			string[] resourceFileNames = null;

			if (dir.IsDirectory())
			{
				//get all the files under this directory
				XPFileSystemObject[] children = dir.GetChildren();
				int len = children.Length;

				for (int i = 0; i < len; ++i)
				{
					XPFileSystemObject child = children[i];
					if (!child.IsDirectory())
					{
						XPFile resourceFile = (XPFile)child;
						string filename = resourceFile.GetName();
						if ((XPStringUtility.EndsWith(filename, ".xml")) || (XPStringUtility.EndsWith(filename, ".XML")))
						// On windows the XML file may be capitalized. So compare with both the extensions.
						{
							// Files named "Copy ..." are skipped. Extensions match only as ".xml"
							// or ".XML", so a mixed case such as ".Xml" is not loaded.
							if (!XPStringUtility.StartsWith(filename, "Copy "))
							{
								temp.Add(filename);
							}
						}
					}
				}

				len = temp.GetSize();
				resourceFileNames = new string[len];
				for (int j = 0; j < len; j++)
				{
					resourceFileNames[j] = (string)temp.GetElement(j);
				}
			}

			// The result stays null when the language folder is not a directory.
			return resourceFileNames;
		}

		private IXPResourceSet GetResourceSet(string strMessageFileName, string language)
		{
			// Only a lowercase ".xml" suffix is rejected.
			if( XPStringUtility.EndsWith(strMessageFileName, ".xml"))
			{
				throw new XPIllegalArgumentException("MessageFileName parameter value(i.e." + strMessageFileName + ") should not contain the extension .xml");
			}

			XPHashtable languages = null;
			// Three lookups each fail with their own exception: the container by language, that
			// container's per-language table, then the file name within it. All of them need
			// LoadResources to have run.
			ResourceContainer container = (ResourceContainer)resourceContainers.GetElement(language);

			if(container == null)
			{
				throw new XPException("LANGUAGE " + language + " NOT FOUND");
			}

			XPHashtable tableOfLanguages = container.GetTableOfLanguages();

			if((languages = (XPHashtable)tableOfLanguages.GetElement(language)) == null)
			{
				throw new XPException("LANGUAGE " + language + " HAS NO MESSAGE FILES");
			}

			IXPResourceSet resourceSet = null;

			if((resourceSet = (IXPResourceSet)languages.GetElement(strMessageFileName)) == null)
			{
				throw new XPFileNotFoundException("CANNOT FIND FILE: " + language + XPSystem.GetDirectorySeparator() + strMessageFileName);
			}

			return resourceSet;
		}

		public virtual string[] GetSupportedLanguages()
		{
			if(supportedLanguages == null)
			{
				InitializeSupportedLanguages(resourceFolder);
			}
			return supportedLanguages;
		}

		/// <summary>
		///  If we have not found the appropriate mapping between sLocaleID and display locale
		///  then we'll try to map sLocale to a supported language and fetch the most common Locale for that supported language from
		///  the hashtable below.
		/// 
		///  Example: The UILange is es_Es instead of just es
		/// </summary>
		/// <param name="lang"> </param>
		/// <returns> </returns>
		private string getMostCommonLocale(string lang)
		{
			// The table is rebuilt on every call. Keys are lowercase two-letter codes. "de", "nl"
			// and "pt" are put twice with identical values, so the second put leaves the result
			// unchanged. The method returns null for an unlisted language, and the caller then
			// uses its default.
			XPHashtable mostCommonLocaleFromLanguage = new XPHashtable();
			mostCommonLocaleFromLanguage.PutElement(DEFAULT_LANGUAGE, "en-us");
			mostCommonLocaleFromLanguage.PutElement("de", "de-de");
			mostCommonLocaleFromLanguage.PutElement("ja", "ja-jp");
			mostCommonLocaleFromLanguage.PutElement("zh", "zh-cn");
			mostCommonLocaleFromLanguage.PutElement("pt", "pt-br");
			mostCommonLocaleFromLanguage.PutElement("es", "es-es");
			mostCommonLocaleFromLanguage.PutElement("fr", "fr-fr");
			mostCommonLocaleFromLanguage.PutElement("it", "it-it");
			mostCommonLocaleFromLanguage.PutElement("ko", "ko-kr");
			mostCommonLocaleFromLanguage.PutElement("nl", "nl-nl");
			mostCommonLocaleFromLanguage.PutElement("af", "af-za");
			mostCommonLocaleFromLanguage.PutElement("ar", "ar-ae");
			mostCommonLocaleFromLanguage.PutElement("be", "be-by");
			mostCommonLocaleFromLanguage.PutElement("bg", "bg-bg");
			mostCommonLocaleFromLanguage.PutElement("bn", "bn-in");
			mostCommonLocaleFromLanguage.PutElement("ca", "ca-es");
			mostCommonLocaleFromLanguage.PutElement("cs", "cs-cz");
			mostCommonLocaleFromLanguage.PutElement("da", "da-dk");
			mostCommonLocaleFromLanguage.PutElement("de", "de-de");
			mostCommonLocaleFromLanguage.PutElement("el", "el-gr");
			mostCommonLocaleFromLanguage.PutElement("et", "et-ee");
			mostCommonLocaleFromLanguage.PutElement("eu", "eu-es");
			mostCommonLocaleFromLanguage.PutElement("fa", "fa-ir");
			mostCommonLocaleFromLanguage.PutElement("fi", "fi-fi");
			mostCommonLocaleFromLanguage.PutElement("fo", "fo-fo");
			mostCommonLocaleFromLanguage.PutElement("ga", "ga-ie");
			mostCommonLocaleFromLanguage.PutElement("gl", "gl-es");
			mostCommonLocaleFromLanguage.PutElement("gv", "gv-gb");
			mostCommonLocaleFromLanguage.PutElement("he", "he-il");
			mostCommonLocaleFromLanguage.PutElement("hi", "hi-in");
			mostCommonLocaleFromLanguage.PutElement("hr", "hr-hr");
			mostCommonLocaleFromLanguage.PutElement("hu", "hu-hu");
			mostCommonLocaleFromLanguage.PutElement("id", "id-id");
			mostCommonLocaleFromLanguage.PutElement("is", "is-is");
			mostCommonLocaleFromLanguage.PutElement("iw", "iw-il");
			mostCommonLocaleFromLanguage.PutElement("kl", "kl-gl");
			mostCommonLocaleFromLanguage.PutElement("kw", "kw-gb");
			mostCommonLocaleFromLanguage.PutElement("lv", "lv-lv");
			mostCommonLocaleFromLanguage.PutElement("mk", "mk-mk");
			mostCommonLocaleFromLanguage.PutElement("mr", "mr-in");
			mostCommonLocaleFromLanguage.PutElement("mt", "mt-mt");
			mostCommonLocaleFromLanguage.PutElement("nb", "nb-no");
			mostCommonLocaleFromLanguage.PutElement("nl", "nl-nl");
			mostCommonLocaleFromLanguage.PutElement("nn", "nn-no");
			mostCommonLocaleFromLanguage.PutElement("no", "no-no");
			mostCommonLocaleFromLanguage.PutElement("pl", "pl-pl");
			mostCommonLocaleFromLanguage.PutElement("pt", "pt-br");
			mostCommonLocaleFromLanguage.PutElement("ro", "ro-ro");
			mostCommonLocaleFromLanguage.PutElement("ru", "ru-ru");
			mostCommonLocaleFromLanguage.PutElement("sh", "sh-yu");
			mostCommonLocaleFromLanguage.PutElement("sk", "sk-sk");
			mostCommonLocaleFromLanguage.PutElement("sl", "sl-si");
			mostCommonLocaleFromLanguage.PutElement("sq", "sq-al");
			mostCommonLocaleFromLanguage.PutElement("sr", "sr-yu");
			mostCommonLocaleFromLanguage.PutElement("sv", "sv-se");
			mostCommonLocaleFromLanguage.PutElement("sw", "sw-ke");
			mostCommonLocaleFromLanguage.PutElement("ta", "ta-in");
			mostCommonLocaleFromLanguage.PutElement("te", "te-in");
			mostCommonLocaleFromLanguage.PutElement("th", "th-th");
			mostCommonLocaleFromLanguage.PutElement("tr", "tr-tr");
			mostCommonLocaleFromLanguage.PutElement("uk", "uk-ua");
			mostCommonLocaleFromLanguage.PutElement("vi", "vi-vn");

			return (string)mostCommonLocaleFromLanguage.GetElement(lang);
		}

		/// <summary>
		/// Determine the set of supported languages from the contents of the directory.
		/// Add each of the directories in the resource directory
		/// </summary>
		/// <param name="resourceDirName"> </param>
		private void InitializeSupportedLanguages(string resourceDirName)
		{
			XPArrayList tmpSupportedLanguages;

			XPDirectory dir = new XPDirectory(resourceDirName);

			if (!dir.Exists())
			{
				throw new XPFileNotFoundException("Language resource folder " + resourceDirName + " not found.");
			}
			if (!dir.IsDirectory())
			{
				throw new XPIOException("Cannot open the language resource folder " + resourceDirName + " as a directory.");
			}

			XPFileSystemObject[] children = dir.GetChildren();
			int len = children.Length;

			tmpSupportedLanguages = new XPArrayList();

			for (int i = 0; i < len; i++)
			{
				if (children[i].IsDirectory())
				{
					XPDirectory tempDir = (XPDirectory)children[i];
					XPFileSystemObject[] temp = tempDir.GetChildren();
					// Only subdirectories with at least one entry count as languages; empty ones
					// are ignored.
					if ((temp != null) && (temp.Length > 0))
					{
						//Lower case all langauge entries as we do not allow same language presences like 'en-US' and 'en-us' at the same times so this is a bit like checking for case insensitivity
						tmpSupportedLanguages.Add(XPStringUtility.ToLowerCase(children[i].GetName()));
					}
				}
			}

			len = tmpSupportedLanguages.GetSize();
			if (len == 0)
			{
				throw new XPFileNotFoundException("Language resource folder " + resourceDirName + " contains no resource files.");
			}

			// Order follows the directory listing. MapLocaleToSupportedUILangID falls back to the
			// first entry here when nothing else matches.
			supportedLanguages = new string[len];
			for (int j = 0; j < len; j++)
			{
				supportedLanguages[j] = (string)tmpSupportedLanguages.GetElement(j);
			}
		}

		/// <summary>
		/// Takes the raw HTTP_ACCEPT_LANGUAGE string and returns a list of locales sorted by preference.
		/// </summary>
		/// <param name="strAcceptsHeader"> raw http_accept_language string from the http request header.
		/// </param>
		/// <returns> Return the sorted map of locales by preference. </returns>
		public static XPSortedDictionary NormalizeLocaleList(string strAcceptsHeader)
		{
			XPSortedDictionary listSortedLocale = new XPSortedDictionary();

			string strToken;
			double qValue;
			double weight = 0;
			XPStringTokenizer tokenizer = new XPStringTokenizer(strAcceptsHeader, COMMA_DELIMITER);

			while (tokenizer.HasMoreTokens())
			{
				weight++;

				strToken = tokenizer.GetNextToken();

				// A "q=" counts only after the first character of the token. The number is read
				// from just after "q=" to the end of the token, so "en-us;q=0.8" yields 0.8.
				if (XPStringUtility.IndexOf(strToken, ACCEPTS_Q_PREFIX) > 0)
				{
					//strToken will be similar to this: en-us;q=0.8
					qValue = XPConvert.ToDouble(XPStringUtility.Substring(strToken, XPStringUtility.IndexOf(strToken, ACCEPTS_Q_PREFIX) + ACCEPTS_Q_PREFIX.Length, strToken.Length));

					int temp = XPStringUtility.IndexOf(strToken, SEMICOLON_DELIMITER);
					if (temp > 0)
					{
						// This drops ";q=..." so only the locale id is stored. A token with a
						// semicolon but no "q=" keeps its parameters and gets q = 1.0.
						strToken = XPStringUtility.Substring(strToken, 0, temp);
					}
				}
				else
				{
					qValue = 1.0;
				}
				//trim spaces
				strToken = XPStringUtility.Trim(strToken);

				// The key is 1 - q, so a higher q gives a smaller key. "fr, en-us;q=0.8" gives fr
				// the key 0.0 and en-us the key 0.2, subject to floating-point rounding.
				weight = 1.0 - qValue;
				//Avoid putting a different item on top of the same in reverse insertion order.
				//s1 = 0.6, s2 = 0.6
				//in reverse insertion order S2 will be put ahead of s1
				while (listSortedLocale.GetElement(weight) != null)
				{
					weight += SAME_QVALUE_ADJUSTMENT;
				}
				listSortedLocale.PutElement(weight, strToken);
			}

			return listSortedLocale;
		}

		public virtual string MapLocaleToUISupportedLocaleID(string sLocaleID, string defaultLocaleID)
		{
			// The id is lowercased before the cache lookup and the parse, so the cache is keyed
			// case-insensitively.
			sLocaleID = XPStringUtility.ToLowerCase(sLocaleID);


			//Check to see if this Locale has already been matched, this should be a relatively quick test becuase
			//the matches are stored as the key now
			object testSupportedLocaleMatch = this.supportedLocaleMappings.GetElement(sLocaleID);
			if( testSupportedLocaleMatch != null )
			{
				return (string)testSupportedLocaleMatch;
			}

			//Test for an exact match agains the supportedLocaleMappings, this should be a relatively quick test becuase
			//the matches are stored as the key now
			testSupportedLocaleMatch = this.supportedLocaleMappings.GetElement(sLocaleID);
			if( testSupportedLocaleMatch != null )
			{
				return (string)testSupportedLocaleMatch;
			}


			string resultLocaleID = null;
			string[] localeIDs = null;

			int foundLocaleIndex = -1;

			//Parse and sort the incoming locales to get some analysis of what we've gotten
			XPSortedDictionary sortedLocaleIDs = XPResourceManager.NormalizeLocaleList(sLocaleID);

			//Run through our sorted map and look for Locales that match on locale and language (i.e. en-us or es-es)
			com.dalrilia.openfoundation.util.IXPDictionaryEnumerator localeEnum = sortedLocaleIDs.GetEnumerator();
			// Entries are visited in sorted key order. The loop stops at the first entry that
			// appears, compared case-insensitively, in the locale list of its own language.
			while (localeEnum.MoveNext() && (foundLocaleIndex == -1))//Continue to look for matches untill we have found a match
			{
				com.dalrilia.openfoundation.util.IXPDictionaryEntry currentLocaleEntry = (com.dalrilia.openfoundation.util.IXPDictionaryEntry)localeEnum.GetCurrent();
				string testLocaleID = XPStringUtility.Trim((string)currentLocaleEntry.GetValue());

				int truncateIndex = XPStringUtility.IndexOf(testLocaleID, LOCALE_ID_DELIMITER);
				if (truncateIndex > 0)
				{
					//This is to handle Locale values that have a language marker (i.e. en-us)
					string tempLocaleID = XPStringUtility.Substring(testLocaleID, 0, truncateIndex);
					// Supported locales are looked up by the language part only. "en-us" looks up
					// "en" and is then compared in full against that list.
					localeIDs = this.GetSupportedLocales(tempLocaleID);
				}
				else
				{
					//This is to handle Locale values without a language marker (i.e. en)
					localeIDs = this.GetSupportedLocales(testLocaleID);
				}

				//If there are any supported Locales then search for a match
				if(localeIDs != null)
				{
					for (int looper = 0; looper < localeIDs.Length; ++looper)
					{
						if (XPStringUtility.CompareIgnoreCase(localeIDs[looper], testLocaleID) == 0)
						{
							foundLocaleIndex = looper;
							break;
						}
					}
				}
			}

			if (foundLocaleIndex >= 0)
			{
				resultLocaleID = localeIDs[foundLocaleIndex];
			}

			//If we have not found the appropriate mapping between sLocaleID and display locale
			//then we'll try to map sLocale to a supported language and fetch the most common Locale for that supported language from
			//the hashtable below.
			//Example if the UILange is es_Es instead of just es
			if(foundLocaleIndex < 0 || XPStringUtility.IndexOf(resultLocaleID, LOCALE_ID_DELIMITER) < 0)
			{
				string u = this.MapLocaleToSupportedUILangID(sLocaleID);
				resultLocaleID = getMostCommonLocale(u);
				if(resultLocaleID == null)
				{
					resultLocaleID = defaultLocaleID;
				}
			}

			// The cache is re-checked under the lock so that the first stored result wins if two
			// callers computed one at the same time. This call still returns its own result.
			lock (supportedLocaleMappings)
			{
				testSupportedLocaleMatch = this.supportedLocaleMappings.GetElement(sLocaleID);
				if (testSupportedLocaleMatch == null)
				{
					supportedLocaleMappings.PutElement(sLocaleID, resultLocaleID);
				}
			}

			return resultLocaleID;
		}

		/// <summary>
		/// This method will return the user locale according to the accepts headers, and the locale of the
		/// default application locale, otherwise defaultLangID will be returned,
		/// where it will be the beginning supported locale on the Locales.xml file. </summary>
		/// <param name="sLocaleID"> The locale to map string </param>
		/// <param name="defaultLangID"> The default fallback locale if no mapping is found </param>
		public virtual string MapLocaleToSupportedUILangID(string sLocaleID, string defaultLangID)
		{
			//check whether this sLocaleID is suppoted.
			//if not, use fallback language.
			//if fallback is not supported, use first language.
			object o = m_tableLocaleToUILangMappings.GetElement(sLocaleID);
			if (o == null)
			{
                o = m_tableLocaleToUILangMappings.GetElement(sLocaleID);
                if (o == null)
                {
                    string[] strLocaleList = GetSupportedLanguages();
                    string matchingLocale = null;
                    string languageMatchingLocale = null;
                    bool fFoundDefaultLanguage = false;

                    XPSortedDictionary sortedLocaleIDs = NormalizeLocaleList(sLocaleID);
                    com.dalrilia.openfoundation.util.IXPDictionaryEnumerator localeEnum = sortedLocaleIDs.GetEnumerator();
                    while (localeEnum.MoveNext())
                    {
                        com.dalrilia.openfoundation.util.IXPDictionaryEntry currentLocaleEntry = (com.dalrilia.openfoundation.util.IXPDictionaryEntry)localeEnum.GetCurrent();
                        string localeIDThisTime = XPStringUtility.Trim((string)currentLocaleEntry.GetValue());
                        //A Locale can be in the form of 'en-us;q=0.8'
                        int nLanguageEnd = XPStringUtility.IndexOf(localeIDThisTime, SEMICOLON_DELIMITER);
                        // NormalizeLocaleList already strips ";q=...", and this also removes any
                        // other parameter left on the token.
                        if (nLanguageEnd != -1)
                        {
                            localeIDThisTime = XPStringUtility.Substring(localeIDThisTime, 0, nLanguageEnd);
                        }

                        string localeIDThisTimeTruncated = TruncateLocaleID(localeIDThisTime);
                        // Within one preference entry, an exact match ends the scan and a match on
                        // the language part alone is remembered. The default language is noted
                        // only at an index that matched neither.
                        for (int i = 0; i < strLocaleList.Length; ++i)
                        {
                            //First look for an exact match
                            if (XPStringUtility.CompareIgnoreCase(localeIDThisTime, strLocaleList[i]) == 0)
                            {
                                matchingLocale = strLocaleList[i];
                                break;
                            }
                            else if (XPStringUtility.CompareIgnoreCase(localeIDThisTimeTruncated, strLocaleList[i]) == 0)
                            {
                                languageMatchingLocale = strLocaleList[i];
                            }
                            else if (XPStringUtility.CompareIgnoreCase(defaultLangID, strLocaleList[i]) == 0)
                            {
                                fFoundDefaultLanguage = true;
                            }
                        }
                        // The search stops at the first preference entry with an exact or a
                        // language match, so a higher-preference language match beats a
                        // lower-preference exact match. With folders "en" and "fr",
                        // "fr-ca,en;q=0.5" yields "fr".
                        if (matchingLocale != null || languageMatchingLocale != null)
                        {
                            break;
                        }
                    }
                    // The priority is an exact match, then a language match, then defaultLangID if
                    // it is a folder, else the first supported language.
                    string us = null;
                    if (matchingLocale != null)
                    {
                        us = matchingLocale;
                    }
                    else if (languageMatchingLocale != null)
                    {
                        us = languageMatchingLocale;
                    }
                    else if (fFoundDefaultLanguage)
                    {
                        us = defaultLangID;
                    }
                    else
                    {
                        us = strLocaleList[0];
                    }

                    // The cache key is sLocaleID as given, without defaultLangID. A later call
                    // with another default therefore receives the value stored by the first call.
                    lock (m_tableLocaleToUILangMappings)
                    {
                        o = m_tableLocaleToUILangMappings.GetElement(sLocaleID);
                        if (o == null)
                        {
                            m_tableLocaleToUILangMappings.PutElement(sLocaleID, us);
                        }
                    }
                    o = us;
                }
			}


			return (string)o;
		}

		/// <summary>
		/// Get the best locale match from the given locale id. </summary>
		/// <param name="sLocaleID"> Locale ID string according to HTTP RFC for Accept-Language header </param>
		/// <returns> best locale match for the given locale id. </returns>
		public virtual string MapLocaleToSupportedUILangID(string sLocaleID)
		{
			return MapLocaleToSupportedUILangID(sLocaleID, DEFAULT_LANGUAGE);
		}

		/// <summary>
		/// Truncate the locale id. For example locale id en-us returns en only.
		/// If it is already Truncated then the passes string is unchanged. </summary>
		/// <param name="sLocaleID"> locale id to be truncated </param>
		/// <returns> truncated locale id </returns>
		public static string TruncateLocaleID(string sLocaleID)
		{
			// Only "-" separates the parts, so "es_es" is returned whole.
			int i = XPStringUtility.IndexOf(sLocaleID, LOCALE_ID_DELIMITER);
			if (i == -1)
			{
				return sLocaleID;
			}
			return XPStringUtility.Substring(sLocaleID, 0, i);
		}

		/// <summary>
		/// Loads all of its resource files from the resource folder. </summary>
		public virtual void LoadResources()
		{
			try
			{
            //Load resources.
			if (!resourceLoaded)
			{
				for (int i = 0, j = supportedLanguages.Length; i < j; i++)
				{
					string[] resourceFileNames = GetResourceFileNames(supportedLanguages[i]);
					ResourceContainer container = new ResourceContainer(resourceFolder, supportedLanguages[i], resourceFileNames, GetSupportedLanguages());
					// The container is registered before its files load. If LoadMessageFile
					// throws, the containers stored so far remain and resourceLoaded stays false,
					// and a later call rebuilds every language.
					resourceContainers.PutElement(supportedLanguages[i], container);
					container.LoadMessageFile();
				}
			}
			resourceLoaded = true;
			}
			catch (System.Exception e)
			{
				throw XPException.GetInstance(e);
			}
		}

		public virtual string GetString(int messageID, string messageFileName, string language)
		{
			IXPResourceSet resourceSet = null;
			try
			{
				resourceSet = GetResourceSet(messageFileName, language);
			}
			catch (System.Exception xpe)
			{
				// Lookup failures are not thrown; the exception's message text is returned in
				// place of the resource string.
				return XPException.GetInstance(xpe).GetMessage();
			}
			return resourceSet.GetString(XPConvert.ToString(messageID));
		}

		public virtual string GetString(int messageID, string messageFileName, string language, object argValue0)
		{
			IXPResourceSet resourceSet = null;
			try
			{
				resourceSet = GetResourceSet(messageFileName, language);
			}
			catch (System.Exception xpe)
			{
				return XPException.GetInstance(xpe).GetMessage();
			}
			return resourceSet.GetString(XPConvert.ToString(messageID), argValue0);
		}

		public virtual string GetString(int messageID, string messageFileName, string language, object argValue0, object argValue1)
		{
			IXPResourceSet resourceSet = null;
			try
			{
				resourceSet = GetResourceSet(messageFileName, language);
			}
			catch (System.Exception xpe)
			{
				return XPException.GetInstance(xpe).GetMessage();
			}
			return resourceSet.GetString(XPConvert.ToString(messageID), argValue0, argValue1);
		}

		public virtual string GetString(int messageID, string messageFileName, string language, object argValue0, object argValue1, object argValue2)
		{
			IXPResourceSet resourceSet = null;
			try
			{
				resourceSet = GetResourceSet(messageFileName, language);
			}
			catch (System.Exception xpe)
			{
				return XPException.GetInstance(xpe).GetMessage();
			}
			return resourceSet.GetString(XPConvert.ToString(messageID), argValue0, argValue1, argValue2);
		}

		public virtual string GetString(int messageID, string messageFileName, string language, object argValue0, object argValue1, object argValue2, object argValue3)
		{
			IXPResourceSet resourceSet = null;
			try
			{
				resourceSet = GetResourceSet(messageFileName, language);
			}
			catch (System.Exception xpe)
			{
				return XPException.GetInstance(xpe).GetMessage();
			}
			return resourceSet.GetString(XPConvert.ToString(messageID), argValue0, argValue1, argValue2, argValue3);
		}

		/// <summary>
		/// Return the apppropriate locale for the given displayed locale </summary>
		/// <param name="sLocale"> </param>
		/// <param name="language">
		/// @return </param>
		public virtual string GetDisplayLanguageFromLocaleID(string sLocale, string language)
		{
			// language must be one loaded by LoadResources. Without language resources, sLocale is
			// returned unchanged.
			XPLanguageResourceSet langResources = ((ResourceContainer)resourceContainers.GetElement(language)).GetLangResources();
				if (langResources != null)
				{
					return langResources.GetDisplayLanguageFromLocaleID(sLocale);
				}
				else
				{
					return sLocale;
				}
		}

		/// <summary>
		/// Return the apppropriate locale for the given displayed locale </summary>
		/// <param name="sLocale"> </param>
		/// <param name="language">
		/// @return </param>
		public virtual string GetDisplayLocaleFromLocaleID(string sLocale, string language)
		{
			XPLanguageResourceSet langResources = ((ResourceContainer)resourceContainers.GetElement(language)).GetLangResources();
				if (langResources != null)
				{
					return langResources.GetDisplayLocaleFromLocaleID(sLocale);
				}
				else
				{
					return sLocale;
				}
		}

		/// <summary>
		/// Return the Supported Locales for this specific language </summary>
		/// <param name="language"> </param>
		/// <returns> the locale array that this language supports </returns>
		public virtual string[] GetSupportedLocales(string language)
		{
			ResourceContainer rc = (ResourceContainer)resourceContainers.GetElement(language);	
			if(rc == null)
			{
				// Returns null, not an exception, when the language has no container, e.g. before
				// LoadResources. MapLocaleToUISupportedLocaleID treats null as no match.
				return null;
			}
			
			XPLanguageResourceSet langResources = rc.GetLangResources();
			if (langResources != null)
			{
				string[] array = langResources.GetSupportedLocales();
				return array;
			}
			//if we were unable to load a resource for the currently requested language, see if we have loaded _any_ languages
			//because if so, the Locales.xml file should be available in some other language directory
			if(!resourceContainers.IsEmpty())
			{
				com.dalrilia.openfoundation.util.IXPEnumerator element = resourceContainers.GetElements();
				element.MoveNext();
				langResources = ((ResourceContainer)element.GetCurrent()).GetLangResources();
				if (null != langResources)
				{
					return langResources.GetSupportedLocales();
				}
				else
				{
					throw new XPException("XPResourceManager failed to load the Locales XML file");
				}
			}
			
			throw new com.dalrilia.openfoundation.util.XPException("ERROR in XPResourceManager::GetSupportedLocales- there are NO loaded languages.  Confirm that there are subfolders under the \"msgs\" folder");
		}
	}
}
