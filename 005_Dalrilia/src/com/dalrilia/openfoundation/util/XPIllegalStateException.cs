/*
 * An exception derived from XPException whose constructors each forward their arguments to the
 * matching base constructor; XPProcess.GetReturnValue throws it while the process is still
 * running.
 */
using System;
using System.Runtime.Serialization;

namespace com.dalrilia.openfoundation.util
{
	[Serializable]
	public class XPIllegalStateException:XPException
	{
		public XPIllegalStateException() : base()
		{
		}

		public XPIllegalStateException(string message) : base(message)
		{
		}

		public XPIllegalStateException(System.Exception e) : base(e)
		{
		}

		public XPIllegalStateException(string message, System.Exception e) : base(message, e)
		{
		}

		protected XPIllegalStateException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
