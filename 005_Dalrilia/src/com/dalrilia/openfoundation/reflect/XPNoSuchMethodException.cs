/*
 * Exception XPReflect throws when no method, or more than one method, matches a requested name and
 * argument types; its constructors only forward to XPException.
 */
using System;
using System.Runtime.Serialization;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.reflect
{
	[Serializable]
    public class XPNoSuchMethodException : XPException
    {
	
		public XPNoSuchMethodException() : base()
		{
		}

		public XPNoSuchMethodException(string message) : base(message)
		{
		}

		public XPNoSuchMethodException(Exception e) : base(e)
		{
		}

		public XPNoSuchMethodException(string message, Exception e) : base(message, e)
		{
		}

		protected XPNoSuchMethodException(SerializationInfo info, StreamingContext context) : base(info,context)
		{
		}
	}
}
