using System.Xml;

namespace com.dalrilia.openfoundation.xml.dom
{
/// <summary>
/// Wraps a comment node and adds nothing beyond the character-data accessors.
/// </summary>
public class XPComment : XPCharacterData
{
	//package access
	internal XPComment(XmlComment currComment)
		:base(currComment)
	{
	}
}
}
