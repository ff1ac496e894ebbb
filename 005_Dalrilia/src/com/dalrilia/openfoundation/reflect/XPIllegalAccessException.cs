/*
 * Exception raised by XPField and XPMethod when a member or its declaring type is not public;
 * every constructor forwards to the matching XPException constructor.
 */
using System;
using System.Runtime.Serialization;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.reflect
{
	[Serializable]
public class XPIllegalAccessException : XPException
    {
	 
		public XPIllegalAccessException(): base()
		{
		}

		public XPIllegalAccessException(string message) : base(message)
		{
		}

		public XPIllegalAccessException(Exception e) : base(e)
		{
		}

		public XPIllegalAccessException(string message, Exception e) : base(message, e)
		{
		}
		
		protected XPIllegalAccessException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
