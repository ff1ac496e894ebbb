/*
 * Helpers that search, read and write a DOM tree from the XP XML library. Both the search and the
 * writer walk the tree by recursing into a node's first child and then into its next sibling,
 * rather than looping over child lists. WriteDocumentToFile opens or overwrites the file and
 * passes the writer to WriteDocumentToStream, which writes the XML declaration and the tree with
 * tab indentation, then flushes and closes the writer. GetText and getBooleanAtrribute read values
 * from an element and fall back to an empty string or a default instead of throwing.
 */
namespace com.dalrilia.openlog.impl.util
{
	using XPFile = com.dalrilia.openfoundation.io.XPFile;
	using XPDirectory = com.dalrilia.openfoundation.io.XPDirectory;
	using XPFileOutputStream = com.dalrilia.openfoundation.io.XPFileOutputStream;
	using XPOutputStream = com.dalrilia.openfoundation.io.XPOutputStream;
	using XPOutputStreamWriter = com.dalrilia.openfoundation.io.XPOutputStreamWriter;
	using XPWriter = com.dalrilia.openfoundation.io.XPWriter;
	using IXPList = com.dalrilia.openfoundation.util.IXPList;
	using XPConvert = com.dalrilia.openfoundation.util.XPConvert;
	using XPArrayList = com.dalrilia.openfoundation.util.XPArrayList;
	using XPStringUtility = com.dalrilia.openfoundation.util.XPStringUtility;
	using XPDocument = com.dalrilia.openfoundation.xml.dom.XPDocument;
	using XPElement = com.dalrilia.openfoundation.xml.dom.XPElement;
	using XPNamedNodeMap = com.dalrilia.openfoundation.xml.dom.XPNamedNodeMap;
	using XPNode = com.dalrilia.openfoundation.xml.dom.XPNode;
	using XPNodeList = com.dalrilia.openfoundation.xml.dom.XPNodeList;
	using XPText = com.dalrilia.openfoundation.xml.dom.XPText;
	using XPCharacterData = com.dalrilia.openfoundation.xml.dom.XPCharacterData;
	using XPComment = com.dalrilia.openfoundation.xml.dom.XPComment;
	using XPAttr = com.dalrilia.openfoundation.xml.dom.XPAttr;

	public class XMLUtils
	{
		
		public XMLUtils()
		{
		}
		
		/// <summary>
		/// Collects elements whose name matches strElementName, ignoring case, in document order.
		/// The search starts at rootElement and also covers the siblings that follow it.
		/// </summary>
		public static IXPList FindAllElements(string strElementName, XPElement rootElement)
		{
			IXPList returnList = new XPArrayList(100);
			returnList = FindAllElementsRecursively(strElementName, rootElement, returnList);
			return returnList;
		}
		
		private static IXPList FindAllElementsRecursively(string strElementName, XPElement element, IXPList list)
		{
			// Check if this element has the name that we are looking for
			string strCurrentElementName = element.GetNodeName();
			bool bFound = XPStringUtility.EqualsIgnoreCase(strCurrentElementName, strElementName);
			// A match stops the child loop below, so elements nested inside a match are not
			// collected; searching "item" in <item><item/></item> returns only the outer one.
			if (bFound)
			{
				// Add the element to the returned list
				list.Add(element);
			}
			
			// Descend into the first child element; the other children are reached as its siblings
			XPNodeList listChildren = element.GetChildNodes();
			for (int i = 0; !bFound && i < listChildren.GetLength(); i++)
			{
				XPNode currentChild = listChildren.Item(i);
				if (currentChild is XPElement)
				{
					XPElement currentChildElement = (XPElement) currentChild;
					list = FindAllElementsRecursively(strElementName, currentChildElement, list);
					break;
				}
			}
			
			// Continue with the next sibling element. Siblings are not children, so we need to make this loop separate.
			for (XPNode currentSibling = element.GetNextSibling(); currentSibling != null; currentSibling = currentSibling.GetNextSibling())
			{
				if (currentSibling is XPElement)
				{
					XPElement siblingElement = (XPElement) currentSibling;
					// Only the first following element sibling is visited here, and that call goes
					// on through its own siblings, so each sibling is reached once.
					list = FindAllElementsRecursively(strElementName, siblingElement, list);
					break;
				}
			}
			return list;
		}
		/// <summary>
		/// Save an XML document into a file
		/// </summary>
		/// <param name="strFileName">Name of filed to write</param>
		/// <param name="xmlDocument">Document object to write</param>
		public static void  WriteDocumentToFile(string strFileName, XPDocument xmlDocument)
		{
			// A new file is created after any missing parent directory is made; an existing file
			// is opened with append false, so its content is replaced.
			XPFile xmlFile = new XPFile(strFileName);
			XPOutputStreamWriter os = null;
			
			// Check if the file exists, if not, create it
			if (!xmlFile.Exists())
			{
				XPDirectory parentDir = xmlFile.GetParent();
				if (!parentDir.Exists())
					parentDir.Create();

				//Create new file
				os = xmlFile.CreateText();
			}
			else
			{
				// Overwrite the existing file
				bool append = false;
				XPFileOutputStream fileStream = new XPFileOutputStream(strFileName, append);
				os = new XPOutputStreamWriter((XPOutputStream) fileStream);
			}

			// Double check if writer is open
			if (os == null)
			{
				// When no writer is available the error is only logged; nothing is written and no
				// exception reaches the caller.
				System.Exception ex = new System.Exception("Unable to open file " + strFileName + " for writing");
				LogLogger.printStackTrace(LogLogger.INT_ERROR_MESSAGE, ex);
			}
			else
			{
				WriteDocumentToStream(os, xmlDocument);
			}
		}
		
		/// <summary>
		/// Any exception while writing is logged, not thrown. The writer is flushed and closed in
		/// finally, so the caller must not use it afterward. A document with no root element
		/// produces only the declaration line.
		/// </summary>
		public static void  WriteDocumentToStream(XPOutputStreamWriter writer, XPDocument xmlDocument)
		{
			try
			{
				// Write the xml header - always encoded in UTF-8
				writer.WriteLine("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");
				
				XPElement rootElement = xmlDocument.GetDocumentElement();
				if (rootElement != null)
					WriteNodeToStream(writer, rootElement, 0);
			}
			catch (System.Exception ex)
			{
				LogLogger.logMessage(LogLogger.INT_ERROR_MESSAGE, "Error while saving DOM tree", ex);
			}
			finally
			{
				if (writer != null)
				{
					writer.Flush();
					writer.Close();
				}
			}
		}
		
		
		/// <summary>
		/// Writes node, then its subtree one tab deeper, then its following siblings at the same
		/// depth. An element with no children is self-closing; otherwise its end tag follows the
		/// children at the element's own indent. For example, &lt;a x="1"&gt;&lt;b/&gt;&lt;/a&gt;
		/// at level 0 becomes three lines: &lt;a x="1"&gt;, then a tab and &lt;b /&gt;, then
		/// &lt;/a&gt;.
		/// </summary>
		private static void  WriteNodeToStream(XPOutputStreamWriter writer, XPNode node, int nIndentLevel)
		{
			if (node.IsElementNode())
			{
				XPElement element = (XPElement) node;
				
				for (int i = 0; i < nIndentLevel; i++)
					writer.Write('\t');
				
				writer.Write('<');
				
				// Write out the element name
				string elementName = element.GetNodeName();
				writer.Write(elementName);
				
				
				// Get all attributes and write them
				XPNamedNodeMap attributes = element.GetAttributes();
				for (int i = 0; i < attributes.GetLength(); i++)
				{
					XPAttr attrib = (XPAttr) attributes.Item(i);
					writer.Write(' ');
					string attribName = attrib.GetNodeName();
					writer.Write(attribName);
					writer.Write("=\"");
					string attribValue = attrib.GetValue();
					// SecurityElement.Escape turns &, <, >, " and ' into entities, so the quoted
					// value stays well formed.
					writer.Write(System.Security.SecurityElement.Escape(attribValue));
					writer.Write('"');
				}
				
				if (node.GetFirstChild() == null)
					writer.WriteLine(" />");
				else
					writer.WriteLine(">");
			}
			else if (node.IsCommentNode())
			{
				XPComment comment = (XPComment) node;
				for (int i = 0; i < nIndentLevel; i++)
					writer.Write('\t');
				writer.Write("<!--");
				string commentString = comment.GetNodeValue();
				writer.Write(commentString);
				writer.WriteLine("-->");
			}
			else if (node is XPText)
			{
				XPText text = (XPText) node;
				for (int i = 0; i < nIndentLevel; i++)
					writer.Write('\t');
				// Text is trimmed before it is escaped, so whitespace-only text between elements
				// becomes an indented empty line.
				writer.WriteLine(System.Security.SecurityElement.Escape(XPStringUtility.Trim(text.GetData())));
			}
			
			XPNode firstChild = node.GetFirstChild();
			if (firstChild != null)
			{
				WriteNodeToStream(writer, firstChild, nIndentLevel + 1);
				if (node.IsElementNode())
				{
					//Print closing tag of start tag.
					string elementName = node.GetNodeName();
					for (int i = 0; i < nIndentLevel; i++)
						writer.Write('\t');
					writer.Write("</");
					writer.Write(elementName);
					writer.WriteLine('>');
				}
			}
			XPNode nextSibling = node.GetNextSibling();
			if (nextSibling != null)
				WriteNodeToStream(writer, nextSibling, nIndentLevel);
		}

		/// <summary>
		/// Returns trimmed text only when the element has exactly one child and that child is text.
		/// No children, several children or a non-text child all give "". For example, &lt;name&gt;
		/// abc &lt;/name&gt; gives "abc".
		/// </summary>
		public static string GetText(XPElement element)
		{
			XPNodeList nodelist = element.GetChildNodes();
			if (nodelist == null || nodelist.GetLength() != 1)
				return "";

			XPNode node = nodelist.Item(0);
			XPText t;
			if (node is XPText)
				t = (XPText) node;
			else
				return "";
			
			string strData = XPStringUtility.Trim(t.GetData());

			return strData;
		}

		/// <summary>
		/// Returns defaultValue when reading the attribute throws or yields null, or when
		/// XPConvert.ToBoolean throws on the text.
		/// </summary>
		public static bool getBooleanAtrribute(XPElement element, string attributeName, bool defaultValue)
		{
			string strAttributeValue = null;
			try
			{
				strAttributeValue = element.GetAttribute(attributeName);
			}
			catch (System.Exception) {} // ignore getting possibly unexisting attributes
			bool booleanValue = defaultValue;
			if (strAttributeValue != null)
			{
				try
				{
					booleanValue = XPConvert.ToBoolean(strAttributeValue);
				}
				catch (System.Exception)
				{
					// ignore exception. We will return the default value
				}
			}
			
			return booleanValue;
		}


	}
}
