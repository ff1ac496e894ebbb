/*
 * Converts the receive manager's application cache to and from an XML configuration, and can watch
 * a file so that edits are reloaded. The document has a "configuration" root holding one "filters"
 * element per application, with server, enabled and restrict-to-local attributes. Each of those
 * holds "component" elements, and each component holds "level" elements with a value and an
 * enabled attribute. Saving to a file keeps the file's other content and swaps in fresh filters
 * elements. Loading defines each application through OLReceiveManager.defineApplication and
 * applies level flags only to components the application returns. A single FileMonitoringThread
 * polls the file's modification time and calls loadFromConfigFile again when it grows.
 */
using System;
using com.dalrilia.openfoundation.io;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openfoundation.xml.dom;
using com.dalrilia.openkernel.log;
using com.dalrilia.openlog.impl.levels;
using com.dalrilia.openlog.impl.util;
using com.dalrilia.openlog.receiver;
namespace com.dalrilia.openlog.impl.receiver {
	public class ReceiverConfigFile {
		public const String DOCUMENT_ROOT = "configuration";
		public const String FILTERS_ELEMENT = "filters";
		public const String SERVER_NAME_ATTRIBUTE = "server";
		private const String COMPONENT_ELEMENT = "component";
		private const String COMPONENT_NAME_ATTRIBUTE = "name";
		private const String LEVEL_ELEMENT = "level";
		private const String LEVEL_VALUE_ATTRIBUTE = "value";
		private const String LEVEL_ENABLED_ATTRIBUTE = "enabled";
		private const String SERVER_ENABLED_ATTRIBUTE = "enabled";
		private const String SERVER_RESTRICTED_ATTRIBUTE = "restrict-to-local";
	
		/// <summary>
		/// Writes a fresh document containing only the current applications, with no merge with
		/// existing content.
		/// </summary>
		public static void saveToOutputStream(XPOutputStreamWriter writer) {
			XPDocument xmlDocument = new XPDocument();
			XPElement docRootElement = xmlDocument.CreateElement(DOCUMENT_ROOT);
			xmlDocument.AppendChild(docRootElement);
			saveToDOM(xmlDocument);
			XMLUtils.WriteDocumentToStream(writer, xmlDocument);
		}
		public static void saveToConfigFile(String strFileName) {
			XPDocument doc = null;
			try {
				// A file that cannot be loaded is logged and replaced with a new document. A null
				// document or a missing root element also leads to a new one.
				doc = XPBuilder.LoadDocument(strFileName);
			} catch (Exception) {
				LogLogger.logMessage(LogLogger.LOG_TRACE_LEVEL_WARN, "File not found. Will save configuration to new file at: " + strFileName);
			}
			XPElement root = null;
			if (doc != null) root = doc.GetDocumentElement();
			if (root == null) {
				doc = new XPDocument();
				root = doc.CreateElement(DOCUMENT_ROOT);
				doc.AppendChild(root);
			}
			//remove all the current server nodes, since we're about to construct a new list of them 
			XPNodeList children = root.GetChildNodes();
			int iLength = (children == null) ? 0 : children.GetLength();
			if (iLength > 0) {
				// The loop re-reads GetLength and steps i back after a removal, treating the node
				// list as live. For children [filters server=x, other], index 0 is read and i
				// becomes 1. The removal takes i back to 0, so the next pass reads "other" at
				// index 0 instead of skipping it.
				for (int i = 0; i < children.GetLength();) {
					XPNode childNode = children.Item(i);
					i++;
					if (childNode != null) {
						if (childNode.IsElementNode()) {
							XPElement element = (XPElement)childNode;
							String strNodeName = childNode.GetNodeName();
							if (XPStringUtility.EqualsIgnoreCase(FILTERS_ELEMENT, strNodeName)) {
								String strName = element.GetAttribute(SERVER_NAME_ATTRIBUTE);
								int iAppLength = (strName == null) ? 0 : strName.Length;
								if (iAppLength > 0) {
									root.RemoveChild(childNode);
									i--;
								}
							}
						}
					}
				}// end for (int i = 0; i < children.getLength(); i++)
			}
			// The current applications are appended after the old named entries are gone, so each
			// application appears once.
			saveToDOM(doc);
			try {
				// A write failure is only logged, and the caller is not told.
				XMLUtils.WriteDocumentToFile(strFileName, doc);
			} catch (Exception e) {
				LogLogger.logMessage(LogLogger.LOG_TRACE_LEVEL_WARN, "Exception while writing XML document to file.", e);
			}
		}
		private static void saveToDOM(XPDocument xmlDocument) {
			XPElement rootElement = xmlDocument.GetDocumentElement();
			SenderApplication[] allApps = OLReceiveManager.getApplications();
			int iSizeApps = (allApps == null) ? 0 : allApps.Length;
			for (int i = 0; i < iSizeApps; i++) {
				SenderApplication app = allApps[i];
				addServerElementToRoot(app, rootElement, xmlDocument);
			}
		}
		private static XPElement addServerElementToRoot(
			SenderApplication server, 
			XPElement rootElement, 
			XPDocument xmlDocument) {
			// Creates one filters element per application, holding its name, its IsEnabled value
			// and its restrict-to-local value, plus one component child per entry of
			// GetComponents.
			XPElement element = xmlDocument.CreateElement(FILTERS_ELEMENT);
			String serverName = server.GetApplicationName();
			element.SetAttribute(SERVER_NAME_ATTRIBUTE, serverName);
			element.SetAttribute(SERVER_ENABLED_ATTRIBUTE, XPConvert.ToString(server.IsEnabled()));
			element.SetAttribute(SERVER_RESTRICTED_ATTRIBUTE, XPConvert.ToString(server.isRestrictedToLocal()));
			OpenLogServerComponent[] arrComponents = server.GetComponents();
			addComponentElementsToServer(arrComponents, element, xmlDocument);
			rootElement.AppendChild(element);
			return element;
		} // end addServerElementToRoot
		private static void addComponentElementsToServer(OpenLogServerComponent[] arrComponents, XPElement serverElement, XPDocument doc) {
			for (int i = 0; i < arrComponents.Length; i++) {
				OpenLogServerComponent component = arrComponents[i];
				XPElement element = doc.CreateElement(COMPONENT_ELEMENT);
				element.SetAttribute(COMPONENT_NAME_ATTRIBUTE, component.GetName());
				serverElement.AppendChild(element);
				addFlagElementsToComponent(component, element, doc);
			}    
		} //end addComponentElementsToServer
		/// <summary>
		/// Writes all eight levels in a fixed order. The loader accepts them in any order and
		/// compares names without regard to case.
		/// </summary>
		private static void addFlagElementsToComponent(OpenLogServerComponent component, XPElement componentElement, XPDocument doc) {
			XPElement element = doc.CreateElement(LEVEL_ELEMENT);
			element.SetAttribute(LEVEL_VALUE_ATTRIBUTE, StandardLevelUtils.DEBUG_NAME);
			element.SetAttribute( LEVEL_ENABLED_ATTRIBUTE, XPConvert.ToString( component.IsDebugEnabled() ) );
			componentElement.AppendChild(element);

			XPElement infoElement = doc.CreateElement(LEVEL_ELEMENT);
			infoElement.SetAttribute(LEVEL_VALUE_ATTRIBUTE, StandardLevelUtils.INFO_NAME);
			infoElement.SetAttribute( LEVEL_ENABLED_ATTRIBUTE, XPConvert.ToString( component.IsInfoEnabled() ) );
			componentElement.AppendChild( infoElement );
			
			XPElement warnElement = doc.CreateElement(LEVEL_ELEMENT);
			warnElement.SetAttribute(LEVEL_VALUE_ATTRIBUTE, StandardLevelUtils.WARN_NAME);
			warnElement.SetAttribute( LEVEL_ENABLED_ATTRIBUTE, XPConvert.ToString( component.IsWarnEnabled() ) );
			componentElement.AppendChild( warnElement );
			
			XPElement errorElement = doc.CreateElement(LEVEL_ELEMENT);
			errorElement.SetAttribute(LEVEL_VALUE_ATTRIBUTE, StandardLevelUtils.ERROR_NAME);
			errorElement.SetAttribute( LEVEL_ENABLED_ATTRIBUTE, XPConvert.ToString( component.IsErrorEnabled() ) );
			componentElement.AppendChild( errorElement );
			
			XPElement fatalElement = doc.CreateElement(LEVEL_ELEMENT);
			fatalElement.SetAttribute(LEVEL_VALUE_ATTRIBUTE, StandardLevelUtils.FATAL_NAME);
			fatalElement.SetAttribute( LEVEL_ENABLED_ATTRIBUTE, XPConvert.ToString( component.IsFatalEnabled() ) );
			componentElement.AppendChild( fatalElement );
			
			XPElement actionElement = doc.CreateElement(LEVEL_ELEMENT);
			actionElement.SetAttribute(LEVEL_VALUE_ATTRIBUTE, StandardLevelUtils.ACTION_NAME);
			actionElement.SetAttribute( LEVEL_ENABLED_ATTRIBUTE, XPConvert.ToString( component.IsActionEnabled() ) );
			componentElement.AppendChild( actionElement );

			XPElement perfElement = doc.CreateElement(LEVEL_ELEMENT);
			perfElement.SetAttribute(LEVEL_VALUE_ATTRIBUTE, StandardLevelUtils.PERFORMANCE_NAME);
			perfElement.SetAttribute( LEVEL_ENABLED_ATTRIBUTE, XPConvert.ToString( component.IsPerformanceEnabled() ) );
			componentElement.AppendChild( perfElement );
			
			XPElement funcElement = doc.CreateElement(LEVEL_ELEMENT);
			funcElement.SetAttribute(LEVEL_VALUE_ATTRIBUTE, StandardLevelUtils.FUNCTION_NAME);
			funcElement.SetAttribute( LEVEL_ENABLED_ATTRIBUTE, XPConvert.ToString( component.IsFunctionEnabled() ) );
			componentElement.AppendChild( funcElement );
		} //end addFlagElementsToComponent
		/**
		 * Loads a receivers log information from the configuration file specified
		 */
		public static bool loadFromConfigFile(String fileName) {
			XPDocument xmlDocument;
			try {
				xmlDocument = XPBuilder.LoadDocument(fileName);
			} catch (Exception) {
				LogLogger.logMessage(LogLogger.LOG_TRACE_LEVEL_WARN, "Unable to open xml configuration file: ", fileName);
				return false;
			}
			if (xmlDocument == null) {
				LogLogger.logMessage(LogLogger.LOG_TRACE_LEVEL_WARN, "Unable parse xml configuration file: ", fileName);
				return false;
			}
			XPElement rootElement = xmlDocument.GetDocumentElement();
			if (rootElement == null) {
				LogLogger.logMessage(LogLogger.LOG_TRACE_LEVEL_WARN, "No root xml node found in xml configuration file: ", fileName);
				
				return false;
			}
			return loadFromDOMDoc(xmlDocument);
		}
		/// <summary>
		/// Same checks and result as loading from a file, but parses the given text. The text is
		/// written to the warning log when it fails.
		/// </summary>
		public static bool loadFromConfigXMLString(String xmlString) {
			XPDocument xmlDocument;
			try {
				xmlDocument = XPBuilder.LoadDocumentFromString(xmlString);
			} catch (Exception) {
				LogLogger.logMessage(LogLogger.LOG_TRACE_LEVEL_WARN, "Unable to parse xml configuration string: ", xmlString);
				return false;
			}
			if (xmlDocument == null) {
				LogLogger.logMessage(LogLogger.LOG_TRACE_LEVEL_WARN, "Unable parse document from xml configuration string: ", xmlString);
				return false;
			}
			XPElement rootElement = xmlDocument.GetDocumentElement();
			if (rootElement == null) {
				LogLogger.logMessage(LogLogger.LOG_TRACE_LEVEL_WARN, "No root xml node found in xml configuration string: ", xmlString);
				
				return false;
			}
			return loadFromDOMDoc(xmlDocument);
		}
		/** 
		 * load settings from a configuration document.
		 */
		private static bool loadFromDOMDoc(XPDocument doc) {
			if (doc == null) {
				LogLogger.logMessage(LogLogger.LOG_TRACE_LEVEL_WARN, "Invalid argument. doc is null");
				return false;
			}
			XPElement rootElement = doc.GetDocumentElement();
			if (rootElement == null) {
				LogLogger.logMessage(LogLogger.LOG_TRACE_LEVEL_WARN, "Invalid argument. rootElement is null");
				return false;
			}
			// Each filters element is defined on its own. An exception from one is logged and the
			// rest still load.
			IXPList serverElements = XMLUtils.FindAllElements(FILTERS_ELEMENT, rootElement);
			int iAppSize = serverElements.GetSize();
			for (int i = 0; i < iAppSize; i++) {
				XPElement serverElement = (XPElement)serverElements.GetElement(i);
				try {
					bool registerApplication = true;
					defineApplicationFromElement(serverElement, registerApplication); 
				} catch (Exception ex) {
					LogLogger.logMessage(LogLogger.LOG_TRACE_LEVEL_WARN, "Unable to load one of the filter elements.", ex);
				}
			}
			return true;
		}
		/// <summary>
		/// A missing or empty server attribute falls back to the default application name. The
		/// enabled attribute defaults to true when absent.
		/// </summary>
		public static SenderApplication defineApplicationFromElement(XPElement serverElement, bool registerApplication) {
			String appName = serverElement.GetAttribute(SERVER_NAME_ATTRIBUTE);
			if (appName == null || appName.Equals("")) appName = SenderApplication.getDefaultApplicationName();
			bool enabled = true;
			bool appEnabled = XMLUtils.getBooleanAtrribute(serverElement, SERVER_ENABLED_ATTRIBUTE, enabled);
			if (appName == null || appName.Equals("")) appName = SenderApplication.getDefaultApplicationName();
			if (appName == null || appName.Equals("")) appName = SenderApplication.getDefaultApplicationName();
			// The enabled variable is reused here as the false default for restrict-to-local.
			enabled = false;
			bool restricted = XMLUtils.getBooleanAtrribute(serverElement, SERVER_RESTRICTED_ATTRIBUTE, enabled);
			SenderApplication application;
			// When registerApplication is false, settings are read into a throwaway disabled
			// instance that is not placed in the cache.
			if (registerApplication)
				application = OLReceiveManager.defineApplication(appName, appEnabled, restricted);
			else {
				application = OLReceiveManager.getDisabledApplicationInstance();
				application.setRestrictedToLocal(restricted);
			}
			if (application != null) {
				XPNodeList list = serverElement.GetChildNodes();
				for (int i = 0; i < list.GetLength(); i++) {
					XPNode childNode = list.Item(i);
					if (childNode is XPElement) {
						XPElement element = (XPElement)childNode;
						if (XPStringUtility.EqualsIgnoreCase(element.GetNodeName(), COMPONENT_ELEMENT)) {
							String name = element.GetAttribute(COMPONENT_NAME_ATTRIBUTE);
							if (name != null) {
								// Level settings are applied only when GetServerComponent returns
								// a component; otherwise the element is skipped.
								OpenLogServerComponent component = application.GetServerComponent(name);
								if (component != null) loadComponentSettingsFromElement(component, element);
							}
						}
					}
				}
			}
			return application;
		}
	
		/// <summary>
		/// Only one monitor exists per process, and these two fields hold it.
		/// </summary>
		static XPThread m_fileMonitoringThreadWrapper = null;
		static FileMonitoringThread m_fileMonitoringThread = null;
		/// <summary>
		/// The first call starts a background, below-normal-priority thread. Later calls point the
		/// existing monitor at the new file instead of starting another thread.
		/// </summary>
		public static void startFileMonitoringThread(String strFileName)
		{
			if (m_fileMonitoringThreadWrapper == null)
			{
				m_fileMonitoringThread = new FileMonitoringThread(strFileName);
				m_fileMonitoringThreadWrapper = new XPThread(m_fileMonitoringThread);
				m_fileMonitoringThreadWrapper.SetBackground(true);
				m_fileMonitoringThreadWrapper.SetPriority(XPThreadPriority.BELOW_NORMAL);
				m_fileMonitoringThreadWrapper.SetName("OpenLog file monitoring thread " + strFileName);
				m_fileMonitoringThreadWrapper.Start();
			} else {
				m_fileMonitoringThread.setFile(strFileName);
			}
		}
		/// <summary>
		/// Each level element sets one log level. A missing enabled attribute means false, an
		/// unknown value name is logged and ignored, and a missing value attribute is skipped
		/// silently.
		/// </summary>
		private static void loadComponentSettingsFromElement(OpenLogServerComponent componentInterface, XPElement componentElement) {
			XPNodeList list = componentElement.GetChildNodes();
			for (int i = 0; i < list.GetLength(); i++) {
				// The component is cast to OLComponent because enableLoggingLevel is called on
				// that type.
				OLComponent component = (OLComponent)componentInterface;
				XPNode childNode = list.Item(i);
				if (childNode.IsElementNode()) {
					XPElement element = (XPElement)childNode;
					if (XPStringUtility.EqualsIgnoreCase(element.GetNodeName(), LEVEL_ELEMENT)) {
						String enabled = element.GetAttribute(LEVEL_ENABLED_ATTRIBUTE);
						bool bEnabled = false;
						if (enabled != null) bEnabled = XPConvert.ToBoolean(enabled);
						String name = element.GetAttribute(LEVEL_VALUE_ATTRIBUTE);
						if (name != null) {
							if (XPStringUtility.EqualsIgnoreCase(name, StandardLevelUtils.DEBUG_NAME)) 
								component.enableLoggingLevel(OKLogLevels.DEBUG, bEnabled);
							else if (XPStringUtility.EqualsIgnoreCase(name, StandardLevelUtils.INFO_NAME)) 
								component.enableLoggingLevel(OKLogLevels.INFO, bEnabled);
							else if (XPStringUtility.EqualsIgnoreCase(name, StandardLevelUtils.WARN_NAME)) 
								component.enableLoggingLevel(OKLogLevels.WARN, bEnabled);
							else if (XPStringUtility.EqualsIgnoreCase(name, StandardLevelUtils.ERROR_NAME)) 
								component.enableLoggingLevel(OKLogLevels.ERROR, bEnabled);
							else if (XPStringUtility.EqualsIgnoreCase(name, StandardLevelUtils.FATAL_NAME))
								component.enableLoggingLevel(OKLogLevels.FATAL, bEnabled);
							else if (XPStringUtility.EqualsIgnoreCase(name, StandardLevelUtils.ACTION_NAME))
								component.enableLoggingLevel(OKLogLevels.ACTION, bEnabled);
							else if (XPStringUtility.EqualsIgnoreCase(name, StandardLevelUtils.FUNCTION_NAME))
								component.enableLoggingLevel(OKLogLevels.FUNCTION, bEnabled);
							else if (XPStringUtility.EqualsIgnoreCase(name, StandardLevelUtils.PERFORMANCE_NAME))
								component.enableLoggingLevel(OKLogLevels.PERFORMANCE, bEnabled);
							else
								LogLogger.logMessage(LogLogger.LOG_TRACE_LEVEL_WARN, "OpenLog warning:  Encountered unrecognized level value " + name + " in the XML.");
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Polls one file's modification time once a second and reloads the configuration when the time
	/// moves forward. Changing the file and checking it share a lock on this object.
	/// </summary>
	class FileMonitoringThread : IXPRunnable {
		private const int FILE_POLLING_INTERVAL_MS = 1000;
		private XPFile m_file;
		private long m_lLastModified;
		public FileMonitoringThread(String fileName) {
			m_file = new XPFile( fileName);
			// The current time of the file is taken as the baseline, so the file as it stands now
			// does not trigger a reload.
			m_lLastModified = m_file.GetLastModifiedTime().GetTimeInMilliSeconds();
		}
		public virtual void setFile(String fileName) {
			lock (this) {
				m_file = new XPFile( fileName);
				// The baseline is reset together with the file, so switching files does not count
				// as a change by itself.
				m_lLastModified = m_file.GetLastModifiedTime().GetTimeInMilliSeconds();
			}
		}
		/// <summary>
		/// Runs for the life of the process with no exit condition.
		/// </summary>
		public virtual void run() {
			while (true) {
				XPThread.Sleep(FILE_POLLING_INTERVAL_MS);
				if (wasFileModified()) onFileModified();
			}
		}
		/// <summary>
		/// Calls the loader on this class, which does not itself send flag messages. Changed flags
		/// go out with the broadcast thread's next round if that thread is running.
		/// </summary>
		private void onFileModified() {
			ReceiverConfigFile.loadFromConfigFile(m_file.GetFullPath());
		}
		/// <summary>
		/// Only a strictly newer time counts. With a baseline of 1000, a file time of 1000 returns
		/// false; a time of 2500 returns true and makes 2500 the new baseline.
		/// </summary>
		private bool wasFileModified() {
			long lModified;
			lock (this) {
				lModified = m_file.GetLastModifiedTime().GetTimeInMilliSeconds();
				if (lModified > m_lLastModified) {
					m_lLastModified = lModified;
					return true;
				}
				return false;
			}
		}
	}
}
