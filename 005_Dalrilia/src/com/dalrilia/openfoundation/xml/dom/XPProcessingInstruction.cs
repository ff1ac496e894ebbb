using System;
using System.Xml;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.xml.dom
{
public class XPProcessingInstruction : XPNode
{
	XmlProcessingInstruction procInstr;
	
	//package access
	internal XPProcessingInstruction (XmlProcessingInstruction currProcInstr)
		:base(currProcInstr)
	{
		procInstr = currProcInstr;
	}

	public String GetData()
	{
		return procInstr.Data;
	}

	public String GetTarget()
	{
		return procInstr.Target;
	}
	
	//	Additional functionality	
	//	The following function should not exist in .NET base.
	//	However, in xerces it does and somehow it is called from 
	//	within the calling code.  It will leave the code in an
	//	extremely sensitive position if we do not create it here.
	public void SetData(String data)
	{
		// Writes straight through to the wrapped XmlProcessingInstruction node.
		procInstr.Data = data;
	}
	
	public XmlNode GetUnderlyingObject()
	{
		return this.procInstr;
	}
}
}
