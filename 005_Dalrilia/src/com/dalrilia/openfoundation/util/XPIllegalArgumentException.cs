/*
 * An exception derived from XPException whose constructors each pass their arguments to the
 * matching base constructor; XPHashtable.GetArray raises it for a type other than KEYS or VALUES.
 */
using System;
using System.Runtime.Serialization;

namespace com.dalrilia.openfoundation.util
{
	[Serializable]
	public class XPIllegalArgumentException:XPException
	{
		public XPIllegalArgumentException() : base()
		{
		}

		public XPIllegalArgumentException(string message) : base(message)
		{
		}

		public XPIllegalArgumentException(System.Exception e) : base(e)
		{
		}

		public XPIllegalArgumentException(string message, System.Exception e) : base(message, e)
		{
		}

		protected XPIllegalArgumentException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
