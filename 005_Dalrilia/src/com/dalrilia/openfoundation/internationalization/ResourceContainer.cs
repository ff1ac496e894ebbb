using System; 
using com.dalrilia.openfoundation.util;


namespace com.dalrilia.openfoundation.internationalization
{
	/// <summary>
	/// Holds the message resource sets loaded from one language directory under the application
	/// base URL.
	/// </summary>
	internal class ResourceContainer
	{

	  /// <summary>
	  /// Key is the language string
	  /// Value is a XPHashtable, whose KEY is the message file name and VALUE is an XPResourceSet (or one of its sub-classes)
	  /// 
	  /// So, the XPhashtable in this class contains the set of file-based result sets for all files in this directory
	  /// </summary>
	  private com.dalrilia.openfoundation.util.XPHashtable tableOfLanguages;
	  private string applicationBaseURL;
	  private string language;
	  private string[] messageFileNames;
	  private string[] m_arrSupportedLanguageIDs;


	  private static readonly string fileSeparator = com.dalrilia.openfoundation.util.XPSystem.GetDirectorySeparator();


	  /// <summary>
	  /// @return fully-qualified path to the desired language message file
	  /// </summary>
	  private string GetMessageFileName(string messageFileName, string language)
	  {
		  // The base URL must already end with a separator, since none is added before the
		  // language, e.g. "app/" + "en" + "/" gives "app/en/".
		  string baseURL = applicationBaseURL + language + fileSeparator;
		  // The base path is prefixed unless the name holds both the directory separator and a
		  // colon, so a name with only one of them is still treated as relative.
		  if (((com.dalrilia.openfoundation.util.XPStringUtility.IndexOf(messageFileName, fileSeparator)) == -1) || (com.dalrilia.openfoundation.util.XPStringUtility.IndexOf(messageFileName, ":") == -1))
		  {
			  messageFileName = baseURL + messageFileName;
		  }
		  return messageFileName;
	  }

	  /// <summary>
	  /// @return fully-qualified path to the desired language message file
	  /// </summary>
	  private string GetMessageFileName(int messageFileIndex, string language)
	  {
		  string baseURL = applicationBaseURL + language + fileSeparator;
		  // The index must be within messageFileNames.
		  string messageFileName = baseURL + messageFileNames[messageFileIndex];
		  return messageFileName;
	  }

      /// <summary>
      /// Used this method to cache all the message files for this container (language directory)
      /// </summary>
	  public virtual void LoadMessageFile()
	  {
		  	string lang = language;

		  XPHashtable resourceSets = new XPHashtable();


		string messageFileName;
		int messageCount, i;
		for (messageCount = messageFileNames.Length, i = 0; i < messageCount; i++)
		{
			messageFileName = GetMessageFileName(messageFileNames[i], lang);
			// The locales file goes to m_LangResources, not into resourceSets, and each load
			// replaces the previous language resource set.
			if (com.dalrilia.openfoundation.util.XPStringUtility.CompareIgnoreCase(XPResourceManager.LOCALES_RESOURCE_FILE,messageFileNames[i]) == 0)
			{
				m_LangResources = new XPLanguageResourceSet();
				m_LangResources.LoadResource(messageFileName, m_arrSupportedLanguageIDs);
			}
			else
			{
			IXPResourceSet messageResourceSet = null;

			//Process the message file
			messageResourceSet = XPResourceSet.CreateFileBasedResourceSet(messageFileName);

			// Keys drop the extension and anything after it, e.g. "errors.xml" is stored as
			// "errors".
			resourceSets.PutElement(com.dalrilia.openfoundation.util.XPStringUtility.Substring(messageFileNames[i], 0, com.dalrilia.openfoundation.util.XPStringUtility.IndexOf(messageFileNames[i], ".xml")), messageResourceSet);
			}
		}
		  // Sets are built outside the lock; only the insertion is locked, and reloading replaces
		  // this language's entry.
		  lock (this)
		  {
			  tableOfLanguages.PutElement(language, resourceSets);
		  }
	  } //method loadMessageFile



      private XPLanguageResourceSet m_LangResources = null;

	  public ResourceContainer(string applicationBaseURL, string language, string[] messageFileNames, string[] arrSupportedLanguageIDs)
	  {
		  this.applicationBaseURL = applicationBaseURL;
		  this.language = language;
		  this.messageFileNames = messageFileNames;
		  this.tableOfLanguages = new XPHashtable( messageFileNames.Length);
		  this.m_arrSupportedLanguageIDs = arrSupportedLanguageIDs;
	  }

	  /// <summary>
	  /// @return the tableOfLanguages
	  /// </summary>
	  public virtual XPHashtable GetTableOfLanguages()
	  {
		  return tableOfLanguages;
	  }

	  public virtual XPLanguageResourceSet GetLangResources()
	  {
		  return this.m_LangResources;
	  }
	}//class ResourceContainer
}//namespace
