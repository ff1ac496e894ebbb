/*
 * Wraps a System.Xml text node; SplitText delegates to the underlying node and wraps the new
 * trailing text node it returns.
 */
using System.Xml;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.xml.dom
{
public class XPText : XPCharacterData
{
	XmlText text;
	
	//package access
	internal XPText(XmlText currText)
		:base(currText)
	{
		text = currText;
	}

	public XPText SplitText(int offset)
	{
		return new XPText(text.SplitText(offset));
	}
	
	public new XmlNode GetUnderlyingObject()
	{
		return this.text;
	}
}
}
