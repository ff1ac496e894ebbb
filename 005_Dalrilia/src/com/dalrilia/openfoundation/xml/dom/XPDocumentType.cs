/*
 * Wraps a System.Xml document type node, returning its name, public and system identifiers and
 * internal subset directly, and wrapping its entity and notation maps in a new XPNamedNodeMap on
 * each call; GetUnderlyingObject exposes the wrapped node.
 */
using System;
using System.Xml;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.xml.dom
{
public class XPDocumentType : XPNode
{
	XmlDocumentType docType;
	
	//package access.
	internal XPDocumentType(XmlDocumentType docT)
		:base(docT)
	{
		docType = docT;
	}
	
	public XPNamedNodeMap GetEntities()
	{
		XmlNamedNodeMap e = docType.Entities;
		return new XPNamedNodeMap(e);
	}
	
	public String GetInternalSubset()
	{
		return docType.InternalSubset;
	}
	
	public String GetName()
	{
		return docType.Name;
	}
	
	public XPNamedNodeMap GetNotations()
	{
		XmlNamedNodeMap n = docType.Notations;
		return new XPNamedNodeMap(n);
	}
	
	public String GetPublicID()
	{
		return docType.PublicId;
	}
	
	public String GetSystemID()
	{
		return docType.SystemId;
	}
	
	public XmlNode GetUnderlyingObject()
	{
		return this.docType;
	}
}
}
