namespace com.dalrilia.openfoundation.io
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// Thrown when trying to access a directory that does not exist.
	/// </summary>
	[Serializable]
	public class XPDirectoryNotFoundException : XPIOException
	{
		/// <summary>
		/// Constructs a DirectoryNotFoundException without a detail message.
		/// </summary>
		public XPDirectoryNotFoundException() : base()
		{
		}

		/// <summary>
		/// Constructs a DirectoryNotFoundException with the specified detail message.
		/// </summary>
		/// <param name="message">The detail message.</param>
		public XPDirectoryNotFoundException(string message) : base(message)
		{
		}

		/// <summary>
		/// Constructs a XPDirectoryNotFoundException with the specified exception as cause.
		/// </summary>
		/// <param name="dnfe">cause exception</param>
		public XPDirectoryNotFoundException(Exception dnfe) : base(dnfe)
		{
		}

		/// <summary>
		/// Constructs a XPDirectoryNotFoundException with the specified detail message and cause.
		/// </summary>
		/// <param name="message">The detail message.</param>
		/// <param name="dnfe">cause exception</param>
		public XPDirectoryNotFoundException(string message, Exception dnfe) : base(message, dnfe)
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
		protected XPDirectoryNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
