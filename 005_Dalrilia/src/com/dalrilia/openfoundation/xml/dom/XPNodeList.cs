using System;
using System.Xml;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.xml.dom
{
/// <summary>
/// Wraps an XmlNodeList and converts each item to its matching XP wrapper type. A new wrapper is
/// built on every call to Item.
/// </summary>
public class XPNodeList
{
	private XmlNodeList nList;
	
	//package access
	internal XPNodeList(XmlNodeList currNodeList)
	{
		nList = currNodeList;
	}
	
	public int GetLength()
	{
		return nList.Count;
	}
	
	public XPNode Item(int index)
	{

		//certification: has been replaced with try/catch inside the .NET layer.
		try
		{
		// XmlNodeList.Item returns null for an index past the end, so this method returns null
		// there.
		XmlNode n = nList.Item(index);
		
		//should we return a null if the corresponding XmlNode is null?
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
			// Failures are rethrown through XPException.GetInstance, as in XPNamedNodeMap.
			throw XPException.GetInstance(Ex);			
		}
	}//end of Item
	
	public XmlNodeList GetUnderlyingObject()
	{
		return this.nList;
	}//end of GetUnderlyingObject
}
}//end of Namespace
