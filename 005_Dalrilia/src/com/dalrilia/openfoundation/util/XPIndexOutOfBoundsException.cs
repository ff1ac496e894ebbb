/*
 * An exception derived from XPException whose constructors each forward their arguments to the
 * matching base constructor; the protected one rebuilds an instance during deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace com.dalrilia.openfoundation.util
{
	[Serializable]
	public class XPIndexOutOfBoundsException:XPException
	{
		public XPIndexOutOfBoundsException() : base()
		{
		}

		public XPIndexOutOfBoundsException(string message) : base(message)
		{
		}

		public XPIndexOutOfBoundsException(System.Exception e) : base(e)
		{
		}

		public XPIndexOutOfBoundsException(string message, System.Exception e) : base(message, e)
		{
		}

		protected XPIndexOutOfBoundsException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
