using System;
using System.Xml;

namespace com.dalrilia.openfoundation.xml.dom
{
/// <summary>
/// Shared base for the CDATA and comment wrappers. GetData returns the raw text.
/// </summary>
public class XPCharacterData : XPNode
{
	XmlCharacterData charData;
	
	//package access
	internal XPCharacterData(XmlCharacterData currCharData)
		:base(currCharData)
	{
		charData = currCharData;
	}
	
	public String GetData()
	{
		return charData.Data;
	}
}
}
