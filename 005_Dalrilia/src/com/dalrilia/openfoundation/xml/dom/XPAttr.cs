using System;
using System.Xml;

namespace com.dalrilia.openfoundation.xml.dom
{
/// <summary>
/// Wraps an attribute node. It keeps a typed reference alongside the base XmlNode.
/// </summary>
public class XPAttr : XPNode
{
	XmlAttribute attr;
	
	//package access
	internal XPAttr(XmlAttribute currAttr)
		:base(currAttr)
	{
		attr = currAttr;
	}
	
	public String GetValue()
	{
		return attr.Value;
	}
}
}
