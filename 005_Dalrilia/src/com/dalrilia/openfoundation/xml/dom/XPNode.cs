using System;
using System.Xml;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.xml.dom
{
/// <summary>
/// Base wrapper over XmlNode. Subclasses either pass the node to the constructor or call StoreNode
/// once the node is built.
/// </summary>
public class XPNode
{
	XmlNode node;
	
	//package access
	internal XPNode()
	{
	}
	
	internal XPNode(XmlNode currNode)
	{
		node = currNode;
	}
	
	/// <summary>
	/// For subclasses such as XPDocument, which must create the node before it can be stored.
	/// </summary>
	protected void StoreNode(XmlNode currNode)
	{
		node = currNode;
	}
	
	//wraps an XmlNode in the XP class of its type
	internal static XPNode Wrap(XmlNode n)
	{
		// Null in gives null out, so walking past the last child or sibling yields null.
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
	
	public String GetNodeName()
	{
		return node.Name;
	}
	
	public String GetNodeValue()
	{
		return node.Value;
	}
	
	public XPNodeList GetChildNodes()
	{
		return new XPNodeList(node.ChildNodes);
	}
	
	public XPNode GetFirstChild()
	{
		return Wrap(node.FirstChild);
	}
	
	public XPNode GetNextSibling()
	{
		return Wrap(node.NextSibling);
	}
	
	/// <summary>
	/// Null for node types that cannot carry attributes, such as text.
	/// </summary>
	public XPNamedNodeMap GetAttributes()
	{
		if (node.Attributes == null)
			return null;
		return new XPNamedNodeMap(node.Attributes);
	}
	
	/// <summary>
	/// Returns the wrapper that was passed in, not a new one. A node already in the tree is moved,
	/// not copied.
	/// </summary>
	public XPNode AppendChild(XPNode newChild)
	{
		try
		{
			node.AppendChild(newChild.GetUnderlyingObject());
			return newChild;
		}
		catch (Exception Ex) 
		{ 
			throw XPException.GetInstance(Ex);
		}
	}
	
	public XPNode RemoveChild(XPNode oldChild)
	{
		try
		{
			node.RemoveChild(oldChild.GetUnderlyingObject());
			return oldChild;
		}
		catch (Exception Ex) 
		{ 
			throw XPException.GetInstance(Ex);
		}
	}
	
	public bool IsElementNode()
	{
		return node.NodeType == XmlNodeType.Element;
	}
	
	public bool IsCommentNode()
	{
		return node.NodeType == XmlNodeType.Comment;
	}
	
	public XmlNode GetUnderlyingObject()
	{
		return this.node;
	}
}
}
