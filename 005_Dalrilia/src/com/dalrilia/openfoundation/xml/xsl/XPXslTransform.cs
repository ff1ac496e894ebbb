/*
 * Loads an XSLT stylesheet from a file and applies it to an XPDocument, passing the entries of an
 * XPHashtable as stylesheet parameters and appending the text output to an XPStringBuilder. Load
 * must succeed before Transform does anything; until then, or after a failed load, Transform
 * returns without output.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Xsl;
using System.Xml.XPath;
using com.dalrilia.openfoundation.util;
using com.dalrilia.openfoundation.xml.dom;

namespace com.dalrilia.openfoundation.xml.xsl
{
public class XPXslTransform
{
    private XslTransform transformer = null;
    private bool bInitialized = false;
    private String sFilePath = "";
    public XPXslTransform()
    {
        transformer = new XslTransform();
    }

    public void Load(String filePath)
    {
        // State is reset first, so a failed load leaves the object uninitialized with an empty
        // sFilePath rather than still naming an earlier stylesheet.
        sFilePath = "";
        bInitialized = false;
        if (transformer == null)
            transformer = new XslTransform();
        try
        {
            transformer.Load(filePath);
            sFilePath = filePath;
            bInitialized = true;
        }
        catch(Exception Ex)
        {
            transformer = null;
            throw new XPException("Unable to load xslt file: " + filePath, Ex);
        }
    }

    public void Transform(XPDocument  xmlIn, XPHashtable args, XPStringBuilder dataOut)
    {
        if(!bInitialized)
        {
            return;
        }
        
        XmlNodeReader nodeReader = new XmlNodeReader(xmlIn.GetUnderlyingObject());
        XPathDocument xPathDoc = new XPathDocument(nodeReader);
        XsltArgumentList argList = new XsltArgumentList();

        IXPEnumerator keys = args.GetKeys();
        while(keys.MoveNext())
        {
            String key = (String) keys.GetCurrent();
            object param = args.GetElement(key);
            // Each key becomes a parameter with an empty namespace URI; keys must be strings or
            // the cast above fails.
            argList.AddParam(key, "", param); 
        }
        StringBuilder strBuilder = new StringBuilder();
        StringWriter writer = new StringWriter(strBuilder);

        XmlUrlResolver   res     = new XmlUrlResolver();

        transformer.Transform(xPathDoc, argList, writer, res);
        dataOut.Append(strBuilder.ToString());
    }
    public String GetXSLFilePath()
    {
        return sFilePath;
    }
}
}
