using System;
using System.Xml;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.xml.dom
{
/// <summary>
/// Wraps an XmlNamedNodeMap, turning each returned XmlNode into the XP wrapper that matches its
/// NodeType. Every lookup builds a new wrapper, so two calls for the same node return distinct
/// objects that are not reference-equal.
/// </summary>
public class XPNamedNodeMap
{
	XmlNamedNodeMap namedNodeMap;
	
	//package access
	internal XPNamedNodeMap(XmlNamedNodeMap currMap)
	{
		namedNodeMap = currMap;
	}
	
	public int GetLength()
	{
		return namedNodeMap.Count;
	}
	
	/// <summary>
	/// Returns null when no node has this name, rather than throwing. Any exception from the
	/// underlying map is rethrown through XPException.GetInstance.
	/// </summary>
	public XPNode GetNamedItem(String name)
	{
		//certification: has been replaced with try/catch inside the .NET layer.
		try
		{
		XmlNode n = namedNodeMap.GetNamedItem(name);
		
		//should we return null, if XmlNode is null?
		if (n == null)
			return null;
		
		// The case labels must stay in step with the XP wrapper types. Each cast is valid only
		// because NodeType was checked first.
		switch (n.NodeType) 
		{
			case XmlNodeType.Attribute: //2
				return new XPAttr((XmlAttribute)n);
			case XmlNodeType.CDATA: //4
				return new XPCDATASection((XmlCDataSection)n);
			case XmlNodeType.Comment: //8
				return new XPComment((XmlComment)n);
			case XmlNodeType.DocumentFragment: //11
				return new XPDocumentFragment((XmlDocumentFragment)n);
			case XmlNodeType.Document: //9
				return new XPDocument((XmlDocument)n);
			case XmlNodeType.DocumentType: //10
				return new XPDocumentType((XmlDocumentType)n);
			case XmlNodeType.Element: //1
				return new XPElement((XmlElement)n);
			case XmlNodeType.ProcessingInstruction: //7
				return new XPProcessingInstruction((XmlProcessingInstruction)n);
			case XmlNodeType.Text: //3
				return new XPText((XmlText)n);
			// EntityReference, Entity and Notation nodes get the plain XPNode wrapper, so callers
			// cannot downcast them to a more specific XP type.
			default: //includes EntityReference(5), Entity(6), Notation(12)
				return new XPNode(n);
		}
	}//end try
	catch (Exception Ex) 
	{ 
	       // Callers see only exceptions produced by XPException.GetInstance, never the raw
	       // exception from System.Xml.
	       throw XPException.GetInstance(Ex);			
	}
	}//end of GetNameItem
	
	public XPNode GetNamedItemNS(String namespaceURI, String localName)
	{
		//certification: has been replaced with try/catch inside the .NET layer.
		try
		{
			// XmlNamedNodeMap takes localName first and namespaceURI second, the reverse of this
			// method's parameters. Swapping them here would silently find nothing.
			XmlNode n = namedNodeMap.GetNamedItem(localName, namespaceURI);
			
			//should we return null, if XmlNode is null?
			if (n == null)
				return null;
			
			switch (n.NodeType) 
			{
				case XmlNodeType.Attribute: //2
					return new XPAttr((XmlAttribute)n);
				case XmlNodeType.CDATA: //4
					return new XPCDATASection((XmlCDataSection)n);
				case XmlNodeType.Comment: //8
					return new XPComment((XmlComment)n);
				case XmlNodeType.DocumentFragment: //11
					return new XPDocumentFragment((XmlDocumentFragment)n);
				case XmlNodeType.Document: //9
					return new XPDocument((XmlDocument)n);
				case XmlNodeType.DocumentType: //10
					return new XPDocumentType((XmlDocumentType)n);
				case XmlNodeType.Element: //1
					return new XPElement((XmlElement)n);
				case XmlNodeType.ProcessingInstruction: //7
					return new XPProcessingInstruction((XmlProcessingInstruction)n);
				case XmlNodeType.Text: //3
					return new XPText((XmlText)n);
				default: //includes EntityReference(5), Entity(6), Notation(12)
					return new XPNode(n);
			}
		}
		catch (Exception Ex) 
		{ 
			throw XPException.GetInstance(Ex);			
		}
	}//end of GetNameItemNS
	
	public XPNode Item(int index)
	{
		//certification: has been replaced with try/catch inside the .NET layer.
		try
		{
			// XmlNamedNodeMap.Item returns null for an index past the end, so this returns null
			// there instead of throwing.
			XmlNode n = namedNodeMap.Item(index);
			
			//should we return null, if XmlNode is null?
			if (n == null)
				return null;
			switch (n.NodeType) 
			{
				case XmlNodeType.Attribute: //2
					return new XPAttr((XmlAttribute)n);
				case XmlNodeType.CDATA: //4
					return new XPCDATASection((XmlCDataSection)n);
				case XmlNodeType.Comment: //8
					return new XPComment((XmlComment)n);
				case XmlNodeType.DocumentFragment: //11
					return new XPDocumentFragment((XmlDocumentFragment)n);
				case XmlNodeType.Document: //9
					return new XPDocument((XmlDocument)n);
				case XmlNodeType.DocumentType: //10
					return new XPDocumentType((XmlDocumentType)n);
				case XmlNodeType.Element: //1
					return new XPElement((XmlElement)n);
				case XmlNodeType.ProcessingInstruction: //7
					return new XPProcessingInstruction((XmlProcessingInstruction)n);
				case XmlNodeType.Text: //3
					return new XPText((XmlText)n);
				default: //includes EntityReference(5), Entity(6), Notation(12)
					return new XPNode(n);
			}
		}
		catch (Exception Ex) 
		{ 
			throw XPException.GetInstance(Ex);			
		}
	}
	
	public XPNode RemoveNamedItem(String name)
	{
			//certification: has been replaced with try/catch inside the .NET layer.
		try
		{
			// Returns the removed node, or null when nothing by that name was present.
			XmlNode n = namedNodeMap.RemoveNamedItem(name);
			//should we return null, if XmlNode is null?
			if (n == null)
				return null;
			switch (n.NodeType) 
			{
				case XmlNodeType.Attribute: //2
					return new XPAttr((XmlAttribute)n);
				case XmlNodeType.CDATA: //4
					return new XPCDATASection((XmlCDataSection)n);
				case XmlNodeType.Comment: //8
					return new XPComment((XmlComment)n);
				case XmlNodeType.DocumentFragment: //11
					return new XPDocumentFragment((XmlDocumentFragment)n);
				case XmlNodeType.Document: //9
					return new XPDocument((XmlDocument)n);
				case XmlNodeType.DocumentType: //10
					return new XPDocumentType((XmlDocumentType)n);
				case XmlNodeType.Element: //1
					return new XPElement((XmlElement)n);
				case XmlNodeType.ProcessingInstruction: //7
					return new XPProcessingInstruction((XmlProcessingInstruction)n);
				case XmlNodeType.Text: //3
					return new XPText((XmlText)n);
				default: //includes EntityReference(5), Entity(6), Notation(12)
					return new XPNode(n);
			}
	
		}//end try
		catch (Exception Ex) 
		{ 
			throw XPException.GetInstance(Ex);			
		}
	}
	
	public XPNode RemoveNamedItemNS(String namespaceURI, String localName)
	{
		//certification: has been replaced with try/catch inside the .NET layer.
		try
		{
			// The arguments are in (localName, namespaceURI) order, as the underlying map
			// requires.
			XmlNode n = namedNodeMap.RemoveNamedItem(localName, namespaceURI);
			
			//should we return null, if XmlNode is null?
			if (n == null)
				return null;
			
			switch (n.NodeType) 
			{
				case XmlNodeType.Attribute: //2
					return new XPAttr((XmlAttribute)n);
				case XmlNodeType.CDATA: //4
					return new XPCDATASection((XmlCDataSection)n);
				case XmlNodeType.Comment: //8
					return new XPComment((XmlComment)n);
				case XmlNodeType.DocumentFragment: //11
					return new XPDocumentFragment((XmlDocumentFragment)n);
				case XmlNodeType.Document: //9
					return new XPDocument((XmlDocument)n);
				case XmlNodeType.DocumentType: //10
					return new XPDocumentType((XmlDocumentType)n);
				case XmlNodeType.Element: //1
					return new XPElement((XmlElement)n);
				case XmlNodeType.ProcessingInstruction: //7
					return new XPProcessingInstruction((XmlProcessingInstruction)n);
				case XmlNodeType.Text: //3
					return new XPText((XmlText)n);
				default: //includes EntityReference(5), Entity(6), Notation(12)
					return new XPNode(n);
			}
		}
		catch (Exception Ex) 
		{ 
			throw XPException.GetInstance(Ex);			
		}
	}//end RemoveNamedItemNS()
	
	public XPNode SetNamedItem(XPNode arg)
	{
		//certification: has been replaced with try/catch inside the .NET layer.
		try
		{
			// The underlying node is inserted, not the wrapper. The result is the node it
			// replaced, or null if its name was new to the map.
			XmlNode n = namedNodeMap.SetNamedItem(arg.GetUnderlyingObject());
			
			//should we return null, if XmlNode is null?
			if (n == null)
				return null;
			
			switch (n.NodeType) 
			{
				case XmlNodeType.Attribute: //2
					return new XPAttr((XmlAttribute)n);
				case XmlNodeType.CDATA: //4
					return new XPCDATASection((XmlCDataSection)n);
				case XmlNodeType.Comment: //8
					return new XPComment((XmlComment)n);
				case XmlNodeType.DocumentFragment: //11
					return new XPDocumentFragment((XmlDocumentFragment)n);
				case XmlNodeType.Document: //9
					return new XPDocument((XmlDocument)n);
				case XmlNodeType.DocumentType: //10
					return new XPDocumentType((XmlDocumentType)n);
				case XmlNodeType.Element: //1
					return new XPElement((XmlElement)n);
				case XmlNodeType.ProcessingInstruction: //7
					return new XPProcessingInstruction((XmlProcessingInstruction)n);
				case XmlNodeType.Text: //3
					return new XPText((XmlText)n);
				default: //includes EntityReference(5), Entity(6), Notation(12)
					return new XPNode(n);
			}
		}
		catch (Exception Ex) 
		{ 
			throw XPException.GetInstance(Ex);			
		}
	}
	
	public XPNode SetNamedItemNS(XPNode arg)
	{
		//certification: has been replaced with try/catch inside the .NET layer.
		try
		{
			// Makes the same underlying call as SetNamedItem, so the node is stored under its own
			// name and namespace.
			XmlNode n = namedNodeMap.SetNamedItem(arg.GetUnderlyingObject());
			
			//should we return null, if XmlNode is null?
			if (n == null)
				return null;
			
			switch (n.NodeType) 
			{
				case XmlNodeType.Attribute: //2
					return new XPAttr((XmlAttribute)n);
				case XmlNodeType.CDATA: //4
					return new XPCDATASection((XmlCDataSection)n);
				case XmlNodeType.Comment: //8
					return new XPComment((XmlComment)n);
				case XmlNodeType.DocumentFragment: //11
					return new XPDocumentFragment((XmlDocumentFragment)n);
				case XmlNodeType.Document: //9
					return new XPDocument((XmlDocument)n);
				case XmlNodeType.DocumentType: //10
					return new XPDocumentType((XmlDocumentType)n);
				case XmlNodeType.Element: //1
					return new XPElement((XmlElement)n);
				case XmlNodeType.ProcessingInstruction: //7
					return new XPProcessingInstruction((XmlProcessingInstruction)n);
				case XmlNodeType.Text: //3
					return new XPText((XmlText)n);
				default: //includes EntityReference(5), Entity(6), Notation(12)
					return new XPNode(n);
			}
		}
		catch (Exception Ex) 
		{ 
			throw XPException.GetInstance(Ex);			
		}
	}
	
	/// <summary>
	/// Exposes the wrapped map itself; changes made through it are seen by this wrapper.
	/// </summary>
	public XmlNamedNodeMap GetUnderlyingObject()
	{
		return this.namedNodeMap;
	}//end of GetUnderlyingObject
}
}
