using System;
using System.Runtime.Serialization;

namespace com.dalrilia.openfoundation.util
{
	/// <summary>
	/// Serializable so the exception can cross serialization boundaries like its base class.
	/// </summary>
	[Serializable]
	public class XPClassNotFoundException:XPException
	{
		public XPClassNotFoundException() : base()
		{
		}

		public XPClassNotFoundException(string message) : base(message)
		{
		}

		public XPClassNotFoundException(System.Exception e) : base(e)
		{
		}

		public XPClassNotFoundException(string message, System.Exception e) : base(message, e)
		{
		}

		/// <summary>
		/// Deserialization needs this constructor; without it, deserializing this exception type
		/// fails.
		/// </summary>
		protected XPClassNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
