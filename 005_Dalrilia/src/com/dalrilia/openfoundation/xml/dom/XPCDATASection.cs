using System.Xml;

namespace com.dalrilia.openfoundation.xml.dom
{
/// <summary>
/// Wraps a CDATA node. Its text comes from XPCharacterData.GetData.
/// </summary>
public class XPCDATASection : XPCharacterData
{
	//package access
	internal XPCDATASection(XmlCDataSection currCData)
		:base(currCData)
	{
	}
}
}
