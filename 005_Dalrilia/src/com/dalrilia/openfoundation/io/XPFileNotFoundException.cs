namespace com.dalrilia.openfoundation.io
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// Thrown when trying to access a file that does not exist.
	/// </summary>
	[Serializable]
	public class XPFileNotFoundException : XPIOException
	{
		/// <summary>
		/// Constructs a FileNotFoundException without a detail message.
		/// </summary>
		public XPFileNotFoundException() : base()
		{
		}

		/// <summary>
		/// Constructs a FileNotFoundException with the specified detail message.
		/// </summary>
		/// <param name="message">The detail message.</param>
		public XPFileNotFoundException(System.String message) : base(message)
		{
		}

		/// <summary>
		/// Constructs a XPFileNotFoundException with the specified exception as cause.
		/// </summary>
		/// <param name="fnfe">cause exception</param>
		public XPFileNotFoundException(System.Exception fnfe) : base(fnfe)
		{
		}

		/// <summary>
		/// Constructs a XPFileNotFoundException with the specified detail message and cause.
		/// </summary>
		/// <param name="message">The detail message.</param>
		/// <param name="fnfe">cause exception</param>
		public XPFileNotFoundException(System.String message, System.Exception fnfe) : base(message, fnfe)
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
		protected XPFileNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
