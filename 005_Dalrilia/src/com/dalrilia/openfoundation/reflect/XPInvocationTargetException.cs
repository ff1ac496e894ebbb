/*
 * Exception derived from XPException whose inner exception is taken one level deeper than the base
 * class reports, skipping a wrapping layer.
 */
using System;
using System.Runtime.Serialization;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.reflect
{
	[Serializable]
public class XPInvocationTargetException : XPException
    {
	
		public XPInvocationTargetException() : base()
		{
		}

		public XPInvocationTargetException(string message) : base(message)
		{
		}

		public XPInvocationTargetException(Exception e) : base(e)
		{
		}

		public XPInvocationTargetException(string message, Exception e) : base(message, e)
		{
		}
        
		protected XPInvocationTargetException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
		
		 public XPException GetCauseException()
        {
			return XPException.GetInstance(GetInnerException());
		}
		
		public override Exception GetInnerException()
		{
			// Returns the inner exception of the base's inner exception; if the base reports null,
			// this throws NullReferenceException.
			return base.GetInnerException().InnerException;
		}
	}
}
