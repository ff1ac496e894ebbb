using System;
using System.Runtime.Serialization;

namespace com.dalrilia.openfoundation.util
{
	/// <summary>
	/// Serializable so the exception can cross serialization boundaries like its base class.
	/// </summary>
	[Serializable]
	public class XPClassCastException:XPException
	{
		public XPClassCastException() : base()
		{
		}

		public XPClassCastException(string message) : base(message)
		{
		}

		public XPClassCastException(System.Exception e) : base(e)
		{
		}

		public XPClassCastException(string message, System.Exception e) : base(message, e)
		{
		}

		/// <summary>
		/// Deserialization needs this constructor; without it, deserializing the exception fails.
		/// </summary>
		protected XPClassCastException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
