using System;
using System.Xml;
using com.dalrilia.openfoundation.util;
namespace com.dalrilia.openfoundation.xml.dom
{
/// <summary>
/// Wraps an element. The namespace-aware methods reorder arguments to match XmlElement.
/// </summary>
public class XPElement : XPNode
{ 
	XmlElement elem;
	
	internal XPElement(XmlElement currElem)
		:base(currElem)
	{
		elem = currElem;
	}
	
	public String GetAttribute(String name)
	{
		//certification: has been replaced with try/catch inside the .NET layer.
		try
		{
			// Returns an empty string, not null, when the attribute is missing. Use HasAttribute
			// to tell an absent attribute from an empty one.
			return elem.GetAttribute(name);
		}
		catch (Exception Ex) 
		{ 
			throw XPException.GetInstance(Ex);
		}
	}
	
	public XPAttr GetAttributeNode(String name)
	{
		//certification: has been replaced with try/catch inside the .NET layer.
		try
		{
			XmlAttribute xmlAttr = elem.GetAttributeNode(name);
			if (xmlAttr == null)
				return null;
			return new XPAttr(xmlAttr); //should we return null, if the XmlAttribute is null?
		}
		catch (Exception Ex) 
		{ 
			throw XPException.GetInstance(Ex);
		}
	}

	public XPAttr GetAttributeNodeNS(String namespaceURI, String localName)
	{
		//certification: has been replaced with try/catch inside the .NET layer.
		try
		{
			// XmlElement takes the local name before the namespace, so the arguments are swapped
			// relative to this signature.
			XmlAttribute xmlAttr = elem.GetAttributeNode(localName, namespaceURI);
			if (xmlAttr == null)
				return null;
			return new XPAttr(xmlAttr);
		}
		catch (Exception Ex) 
		{ 
			throw XPException.GetInstance(Ex);
		}
	}

	public String GetAttributeNS(String namespaceURI, String localName)
	{
		//certification: has been replaced with try/catch inside the .NET layer.
		try
		{
			return elem.GetAttribute(localName, namespaceURI);
		}
		catch (Exception Ex) 
		{ 
			throw XPException.GetInstance(Ex);
		}
	}

	public XPNodeList GetElementsByTagName(String name)
	{
		//certification: has been replaced with try/catch inside the .NET layer.
		try
		{
			XmlNodeList nr = elem.GetElementsByTagName(name);
			return new XPNodeList(nr); 
		}
		catch (Exception Ex) 
		{ 
			throw XPException.GetInstance(Ex);
		}
	}
	
	public XPNodeList GetElementsByTagNameNS(String namespaceURI, String localName)
	{
		//certification: has been replaced with try/catch inside the .NET layer.
		try
		{
			XmlNodeList nr = elem.GetElementsByTagName(localName, namespaceURI);
			
			//should we return null, if XmlNodeList is null?
			if (nr == null)
				return null;
			else
				return new XPNodeList(nr);
		}
		catch (Exception Ex) 
		{ 
			throw XPException.GetInstance(Ex);
		}
	}
	
	public String GetTagName()
	{
		// This is the qualified name, including any prefix.
		return elem.Name;
	}

	public bool HasAttribute(String name)
	{
		return elem.HasAttribute(name);
	}
	
	public bool HasAttributeNS(String namespaceURI, String localName)
	{
		return elem.HasAttribute(localName, namespaceURI);
	}

	/// <summary>
	/// Despite the method name, this removes the attribute by name rather than by node. Removing a
	/// missing attribute does nothing.
	/// </summary>
	public void RemoveAttributeNode(String name)
	{
			//certification: has been replaced with try/catch inside the .NET layer.
			try
			{
				elem.RemoveAttribute(name);
			}
			catch (Exception Ex) 
			{ 
				throw XPException.GetInstance(Ex);
			}
	}

	public void RemoveAttributeNS(String namespaceURI, String localName)
	{
			//certification: has been replaced with try/catch inside the .NET layer.
			try
			{
				elem.RemoveAttribute(localName, namespaceURI);
			}
			catch (Exception Ex) 
			{ 
				throw XPException.GetInstance(Ex);
			}
	}


	public void SetAttribute(String name, String value)
	{
			//certification: has been replaced with try/catch inside the .NET layer.
			try
			{
				elem.SetAttribute(name, value);
			}
			catch (Exception Ex) 
			{ 
				throw XPException.GetInstance(Ex);
			}
	}
	
	/// <summary>
	/// Returns the attribute that was replaced, or null if there was none. The new attribute must
	/// be created by the same document, or XmlElement throws.
	/// </summary>
	public XPAttr SetAttributeNode(XPAttr newAttr)
	{
			//certification: has been replaced with try/catch inside the .NET layer.
			try
			{
				XmlAttribute Attr = elem.SetAttributeNode(
					(XmlAttribute)newAttr.GetUnderlyingObject());
				if (Attr == null)
					return null;
				return new XPAttr(Attr);
			}
			catch (Exception Ex) 
			{ 
				throw XPException.GetInstance(Ex);
			}
	}
	
	/// <summary>
	/// Behaves the same as SetAttributeNode; the namespace comes from the attribute itself.
	/// </summary>
	public XPAttr SetAttributeNodeNS(XPAttr newAttr)
	{
			//certification: has been replaced with try/catch inside the .NET layer.
			try
			{
				XmlAttribute asXmlAttr = 
					(XmlAttribute)newAttr.GetUnderlyingObject();
				XmlAttribute Attr = elem.SetAttributeNode(asXmlAttr);
				if (Attr == null)
					return null;
				return new XPAttr(Attr);
			}
			catch (Exception Ex) 
			{ 
				throw XPException.GetInstance(Ex);
			}
	}

	public void SetAttributeNS(String namespaceURI, String qualifiedName, 
		String newValue)
	{
		//certification: The calling order in .Net is different from Java
			//certification: has been replaced with try/catch inside the .NET layer.
			try
			{
				elem.SetAttribute(qualifiedName, namespaceURI, newValue);
			}
			catch (Exception Ex) 
			{ 
				throw XPException.GetInstance(Ex);
			}
	}
	
	/// <summary>
	/// Hides the base method and returns the same node the base holds.
	/// </summary>
	public XmlNode GetUnderlyingObject()
	{
		return this.elem;
	}
}
}
