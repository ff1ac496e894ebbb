/*
 * Wraps an XmlDocumentFragment for the XP node API, exposing its name, its node type as a short,
 * and the underlying fragment.
 */
using System;
using System.Xml;

namespace com.dalrilia.openfoundation.xml.dom
{
	
	public class XPDocumentFragment:XPNode
	{
		private System.Xml.XmlDocumentFragment docFrag;
		internal XPDocumentFragment(XmlDocumentFragment currDocFrag):base(currDocFrag)
		{
			docFrag = currDocFrag;
		}
		public System.String GetNodeName()
		{
			return ((System.Xml.XmlNode) docFrag).Name;
		}
		
		public short GetNodeType()
		{
			return (short) docFrag.NodeType;
		}
		
		public XmlNode GetUnderlyingObject()
		{
			return docFrag;
		}
	}
}
