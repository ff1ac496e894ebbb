using System.IO;

namespace com.dalrilia.openfoundation.xml.dom
{
	public class XPBuilder
	{
		public static XPDocument LoadDocument(string file)
		{
			// Goes through XmlTextReader, which drops whitespace-only nodes and does not resolve
			// external resources.
			return new XPDocument(file);
		}
		
		public static XPDocument LoadDocumentFromString(string xml)
		{
			return new XPDocument(new StringReader(xml));
		}
	}
}
