using System;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.internationalization
{
	/// <summary>
	/// This class encapsulates a collection of locale display names along with the locale ids associated
	/// with them, and the list of supported locales loaded from a resource file.
	/// </summary>
	public class XPLanguageResourceSet
	{
        private XPHashtable m_mapLocaleIDToDisplayName;
        private string[] m_arrSupportedLocales;

        /// <summary>
        /// Returns the display name mapped to the id, or the id itself when it has no entry.
        /// LoadResource stores the ids in lowercase.
        /// </summary>
        public string GetDisplayLocaleFromLocaleID(string sLocaleID) 
        {
            try
            {
                // Search the map, if the input locale is not found, return the input locale string
                object  oDisplayLocale  = m_mapLocaleIDToDisplayName.GetElement(sLocaleID);           
                if (oDisplayLocale == null)
                    return sLocaleID;
                else
                    return (string) oDisplayLocale;
            }
            catch (Exception e)
            {
                throw XPException.GetInstance(e);
            }
        }


        public string GetDisplayLanguageFromLocaleID(string sLocaleID)
        {
            return GetDisplayLocaleFromLocaleID (XPResourceManager.TruncateLocaleID(sLocaleID) );
        }

        /// <summary>
        /// Returns the array held by this instance, so changes made by a caller are seen by later
        /// callers. It is null until LoadResource has run.
        /// </summary>
        public string [] GetSupportedLocales()
        {
            return m_arrSupportedLocales;
        }

        public void  LoadResource(string sFileName, String[] arrSupportedLanguageIDs) 
        {
            try
            {            
                XPPropertyBag config = new XPPropertyBag();
                config.LoadFromFile(sFileName);
        
                XPHashtable mapSupportedLanguages  = new XPHashtable(arrSupportedLanguageIDs.Length);
                int iCtr = 0;
                for (iCtr=0; iCtr < arrSupportedLanguageIDs.Length; iCtr++)
                {
                    mapSupportedLanguages.PutElement(arrSupportedLanguageIDs[iCtr], arrSupportedLanguageIDs[iCtr]);
                }        

                // Every key in the file becomes a display-name entry. Only keys whose full id or
                // truncated id appears in the supported list go into the supported locales.
                IXPEnumerator iterLocale = config.GetKeys();
                XPHashtable mapRetVal = new XPHashtable(config.GetCount());
                XPHashtable lstLocales = new XPHashtable();

                while (iterLocale.MoveNext() )
                {

                    // Buffer the value in a temporary variable, this will hold the display locale
                    string sLocale  = (string) iterLocale.GetCurrent();
                    object oLocale  = config.ReadAsObject(sLocale);
                    
                    // Buffer the locale name in temporary variable and convert to lowercase
                    // This will hold the locale id
                    sLocale = sLocale.ToLower();
                    
                    // Map locale id and the corresponding display locale
                    mapRetVal.PutElement(sLocale, oLocale);
                    
                    // Check if the locale is a supported locale
                    if (mapSupportedLanguages.Contains(sLocale) || mapSupportedLanguages.Contains(XPResourceManager.TruncateLocaleID(sLocale) ) )
                    {
                        lstLocales.PutElement(sLocale, sLocale);
                    }
                }

                // The map is replaced only after every key has been read, so a load that fails
                // midway leaves the earlier map in place.
                m_mapLocaleIDToDisplayName = mapRetVal;

                // Copy contents of the supported locale table to a primitive string array
                Object[]  arrLocales  = lstLocales.GetArray(0);
                string[] arrConvLocales = new string[arrLocales.Length];

                for (int iCtr3 = 0; iCtr3 < arrLocales.Length; iCtr3++)
                    arrConvLocales[iCtr3] = (string) arrLocales[iCtr3];
            
                m_arrSupportedLocales = arrConvLocales;
            }
            catch (Exception e)
            {                
                // All failures, including a missing file, are rethrown with the file name added to
                // the message.
                throw XPException.GetInstance("Problem loading resource file \"" + sFileName + "\":" + e.Message, e);
            }
        }
    }
}
