namespace com.dalrilia.openfoundation.io
{
	using System;
	using System.Runtime.Serialization;
	using XPException = com.dalrilia.openfoundation.util.XPException;

	/// <summary>
	/// XPSecurityException is returned when some security system on a machine
	/// has been violated.
	/// 
	/// Class is similar in nature to the standard
	/// SecurityException in the Java API.
	/// </summary>
	[Serializable]
	public class XPSecurityException : XPException
	{
		/// <summary>
		///  Constructor  </summary>
		public XPSecurityException()
		{
		}

		/// <summary>
		///  Constructor  </summary>
		/// <param name="message"> Message to display </param>
		public XPSecurityException(string message) : base(message)
		{
		}

		/// <summary>
		///  Constructor  </summary>
		/// <param name="e"> Unchecked Exception that caused this Exception to be thrown </param>
		public XPSecurityException(Exception e) : base(e)
		{
		}
		/// <summary>
		///  Constructor  </summary>
		/// <param name="message"> Message to display </param>
		/// <param name="e">Actual exception, causing this XPSecurityException</param>
		public XPSecurityException(string message, Exception e) : base(message, e)
		{
		}

		/// <summary>
		/// Protected constructor for serialization.
		/// 
		/// It is not expected that a user of the class would need to call this 
		/// constructor - You shoud use <seealso mref="ISerializable"/> interface methods instead.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected XPSecurityException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
