/*
 * Wraps a System.Xml.XmlDocument so the rest of the library can work with XP node types. Each
 * constructor builds or loads the underlying document from a string reader, a stream, a file name
 * or URI, or an existing XmlDocument. It then makes sure an XML declaration leads the document and
 * registers the document with the base node. Factory and lookup methods delegate to the
 * XmlDocument and wrap each result in the matching XP type. Encoding is read and written through
 * the cached declaration, and most failures are rethrown as XPException.
 */
using System;
using System.IO;
using System.Xml;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.xml.dom
{
	public class XPDocument:XPNode
	{
		/// <summary>
		/// The wrapped document. The factory methods create nodes owned by it, so those nodes can
		/// be inserted into this tree.
		/// </summary>
		private System.Xml.XmlDocument doc;
		/// <summary>
		/// Cached declaration node shared by AddXmlDeclarationIfAbsent and the encoding accessors.
		/// Every constructor sets it before either accessor can run.
		/// </summary>
		private XmlDeclaration xmlDecl;
		private string XML_VERSION = "1.0";
		public XPDocument()
		{
			try
			{
				doc = new System.Xml.XmlDocument();
				AddXmlDeclarationIfAbsent();
				StoreNode(doc);
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}
		
		/// <summary>
		/// Reuses a leading declaration if one exists. Otherwise it inserts a new version 1.0
		/// declaration, with empty encoding and standalone, ahead of the first child. On an empty
		/// document FirstChild is null, so InsertBefore appends and the declaration becomes the
		/// only child.
		/// </summary>
		private void AddXmlDeclarationIfAbsent()
		{
			try
			{
				if (doc.FirstChild != null && doc.FirstChild.NodeType == XmlNodeType.XmlDeclaration)
				{
					xmlDecl = (XmlDeclaration) doc.FirstChild;
					return ;
				}
				xmlDecl = doc.CreateXmlDeclaration(XML_VERSION, System.String.Empty, System.String.Empty);
				XmlNode node = doc.FirstChild;
				doc.InsertBefore(xmlDecl, node);
				
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}

		/// <summary>
		/// Parses XML text from a reader. A null resolver stops external references such as DTDs
		/// from being fetched, and WhitespaceHandling.None drops whitespace-only nodes.
		/// </summary>
		internal XPDocument(StringReader readerStr)
		{
			try
			{
				doc = new System.Xml.XmlDocument();
				System.Xml.XmlTextReader xr = new System.Xml.XmlTextReader(readerStr);
				xr.XmlResolver = null;
				xr.WhitespaceHandling = WhitespaceHandling.None;

				doc.Load(xr);
				xr.Close();
				AddXmlDeclarationIfAbsent();
				StoreNode(doc);
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}
		
		/// <summary>
		/// Closes the stream after a successful load, so the caller must not reuse it. Unlike the
		/// reader-based paths, whitespace handling is left to the XmlDocument default.
		/// </summary>
		internal XPDocument(System.IO.Stream byteStream)
		{
			try
			{
				doc = new System.Xml.XmlDocument();
				doc.XmlResolver = null;
				doc.Load(byteStream);
				byteStream.Close();
				AddXmlDeclarationIfAbsent();
				StoreNode(doc);
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}
		
		/// <summary>
		/// Both branches read from the given location. With fromURI true, XmlDocument.Load opens it
		/// directly; with false, the load goes through an XmlTextReader that discards
		/// whitespace-only nodes.
		/// </summary>
		internal XPDocument(string uri, bool fromURI)
		{
			try
			{
				doc = new System.Xml.XmlDocument();
				doc.XmlResolver = null;
				if (fromURI)
				{
					doc.Load(uri);
				}
				else
				{
					System.Xml.XmlTextReader xr = new System.Xml.XmlTextReader(uri);
					xr.XmlResolver = null;
					xr.WhitespaceHandling = WhitespaceHandling.None;
					doc.Load(xr);
					xr.Close();
				}
				AddXmlDeclarationIfAbsent();
				StoreNode(doc);
			}
			catch (System.Exception ex)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(ex);
			}
		}
		
		internal XPDocument(string fileName):this(fileName, false)
		{
		}
		
		/// <summary>
		/// Wraps an existing document without reparsing it. Registration goes through the base
		/// constructor instead of StoreNode, and errors here are not converted to XPException.
		/// </summary>
		internal XPDocument(System.Xml.XmlDocument currDoc):base(currDoc)
		{
			doc = currDoc;
			AddXmlDeclarationIfAbsent();
		}
		
		public XPAttr CreateAttribute(string name)
		{
			try
			{
				return new XPAttr(doc.CreateAttribute(name));
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}
		
		/// <summary>
		/// Callers use DOM-style parameter order, but XmlDocument.CreateAttribute expects the
		/// qualified name first, hence the swapped arguments.
		/// </summary>
		public XPAttr CreateAttributeNS(string namespaceURI, string qualifiedName)
		{
			try
			{
				return new XPAttr(doc.CreateAttribute(qualifiedName, namespaceURI));
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}
		
		public XPCDATASection CreateDataSection(string data)
		{
			try
			{
				return new XPCDATASection(doc.CreateCDataSection(data));
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}
		
		public XPComment CreateComment(System.String data)
		{
			try
			{
				return new XPComment(doc.CreateComment(data));
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}
		
		public XPDocumentFragment CreateDocumentFragment()
		{
			try
			{
				return new XPDocumentFragment(doc.CreateDocumentFragment());
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}
		
		public XPElement CreateElement(System.String tagName)
		{
			try
			{
				return new XPElement(doc.CreateElement(tagName));
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}
		
		/// <summary>
		/// Arguments are swapped for the same reason as in CreateAttributeNS.
		/// </summary>
		public XPElement CreateElementNS(string namespaceURI, string qualifiedName)
		{
			try
			{
				return new XPElement(doc.CreateElement(qualifiedName, namespaceURI));
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}
		
		public XPProcessingInstruction CreateProcessingInstruction(System.String target, System.String data)
		{
			try
			{
				return new XPProcessingInstruction(doc.CreateProcessingInstruction(target, data));
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}
		
		public XPText CreateTextNode(System.String value)
		{
			try
			{
				return new XPText(doc.CreateTextNode(value));
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}
		
		public XPDocumentType GetDocType()
		{
			if (doc.DocumentType == null)
				return null;
			return new XPDocumentType(doc.DocumentType);
		}
		
		public XPElement GetDocumentElement()
		{
			if (doc.DocumentElement == null)
				return null;
			return new XPElement(doc.DocumentElement);
		}
		
		/// <summary>
		/// The lookup runs twice, once to test for null and once to wrap the result. XmlDocument
		/// matches only attributes declared as ID type, so undeclared id attributes yield null.
		/// </summary>
		public XPElement GetElementByID(System.String elementID)
		{
			if (doc.GetElementById(elementID) == null)
				return null;
			return new XPElement(doc.GetElementById(elementID));
		}
		
		public XPNodeList GetElementsByTagName(System.String tagName)
		{
			System.Xml.XmlNodeList nList = doc.GetElementsByTagName(tagName);
			return new XPNodeList(nList);
		}
		
		/// <summary>
		/// XmlDocument takes localName before namespaceURI, the reverse of this method's signature.
		/// </summary>
		public XPNodeList GetElementsByTagNameNS(System.String namespaceURI, System.String localName)
		{
			System.Xml.XmlNodeList nList = doc.GetElementsByTagName(localName, namespaceURI);
			if (nList == null)
				return null;
			return new XPNodeList(nList);
		}
		
		/// <summary>
		/// Copies a node from another document into this one, including its children when deep is
		/// true. The wrapper class is then picked from the copy's NodeType, so an element comes
		/// back as an XPElement. Types not listed, such as entity references, fall back to a plain
		/// XPNode.
		/// </summary>
		public XPNode ImportNode(XPNode importedNode, bool deep)
		{
			try
			{
				XmlNode curr_obj;
				curr_obj = doc.ImportNode(importedNode.GetUnderlyingObject(), deep);
				if (curr_obj == null)
					return null;
				switch (curr_obj.NodeType)
				{
					
					case XmlNodeType.Attribute: 
						return new XPAttr((System.Xml.XmlAttribute) curr_obj);
					
					case XmlNodeType.CDATA: 
						return new XPCDATASection((System.Xml.XmlCDataSection) curr_obj);
					
					case XmlNodeType.Comment: 
						return new XPComment((System.Xml.XmlComment) curr_obj);
					
					case XmlNodeType.DocumentFragment: 
						return new XPDocumentFragment((System.Xml.XmlDocumentFragment) curr_obj);
					
					case XmlNodeType.Document: 
						return new XPDocument((System.Xml.XmlDocument) curr_obj);
					
					case XmlNodeType.DocumentType: 
						return new XPDocumentType((System.Xml.XmlDocumentType) curr_obj);
					
					case XmlNodeType.Element: 
						return new XPElement((System.Xml.XmlElement) curr_obj);
					
					case XmlNodeType.ProcessingInstruction: 
						return new XPProcessingInstruction((System.Xml.XmlProcessingInstruction) curr_obj);
					
					case XmlNodeType.Text: 
						return new XPText((System.Xml.XmlText) curr_obj);
					
					default: 
						return new XPNode(curr_obj);
					
				}
			}
			catch (System.Exception e)
			{
				throw com.dalrilia.openfoundation.util.XPException.GetInstance(e);
			}
		}
		
		public XmlNode GetUnderlyingObject()
		{
			return doc;
		}
		
		//set and get encoding specific methods here
		public void  SetEncoding(System.String encoding)
		{
			// Changing the declaration node itself means the new encoding appears when the
			// document is serialized.
			xmlDecl.Encoding = encoding;
		}
		
		public System.String GetEncoding()
		{
			// Empty for a newly created document until SetEncoding is called; for a loaded
			// document it reflects the source declaration.
			return xmlDecl.Encoding;
		}
	}
}
