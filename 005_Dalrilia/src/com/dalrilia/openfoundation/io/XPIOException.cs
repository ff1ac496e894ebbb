namespace com.dalrilia.openfoundation.io
{
	using System;
	using System.Runtime.Serialization;
	using com.dalrilia.openfoundation.util;

	/// <summary>
	/// XPIOException - 
	/// An XPIOException is thrown when an exception occurs in the 
	/// sub-system that underlies the java.io and java.awt.datatransfer packages.
	/// 
	/// </summary>
	[Serializable]
	public class XPIOException : XPException
	{
		/// <summary>
		///  Constructor  </summary>

		public XPIOException() : base()
		{
		}

		/// <summary>
		///  Constructor  </summary>
		/// <param name="message"> Message to display </param>

		public XPIOException(string message) : base(message)
		{
		}

		/// <summary>
		///  Constructor  </summary>
		/// <param name="ioe"> Unchecked Exception that caused this Exception to be thrown </param>

		public XPIOException(Exception ioe) : base(ioe)
		{
		}
		/// <summary>
		///  Constructor  </summary>
		/// <param name="message"> Message to display </param>
		/// <param name="ioe">Actual exception, causing this XPIOException</param>

		public XPIOException(string message, Exception ioe) : base(message, ioe)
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
		protected XPIOException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
