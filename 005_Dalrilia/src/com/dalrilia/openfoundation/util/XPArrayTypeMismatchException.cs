using System;
using System.Runtime.Serialization;

namespace com.dalrilia.openfoundation.util
{
	/// <summary>
	/// XPArrayTypeMismatchException.
	/// </summary>
	[System.SerializableAttribute]
	public class XPArrayTypeMismatchException : com.dalrilia.openfoundation.util.XPException
	{
		/// <summary>
		/// Constructs a XPArrayTypeMismatchException.
		/// </summary>
		public XPArrayTypeMismatchException():base()
		{
        }

		/// <summary>
		/// Constructs a XPArrayTypeMismatchException with message.
		/// </summary>
		/// <param name="message">Specifies the message.</param>
		public XPArrayTypeMismatchException(String message):base(message)
		{
        }

		/// <summary>
		/// Constructs a XPArrayTypeMismatchException.
		/// </summary>
		/// <param name="e">Specifies the Exception instance.</param>
		public XPArrayTypeMismatchException(System.Exception e):base(e)
		{
        }

		/// <summary>
		/// Constructs a XPArrayTypeMismatchException with an exception and a String message.
		/// </summary>
		/// <param name="message">Specifies the message.</param>
		/// <param name="e">Specifies the Exception instance.</param>
		public XPArrayTypeMismatchException(String message, System.Exception e):base(message, e)
		{
        }

		/// <summary>
		/// Constructs a XPArrayTypeMismatchException using the specified SerializationInfo and StreamingContext.
		/// </summary>        
		/// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
		protected XPArrayTypeMismatchException(SerializationInfo info, StreamingContext context):base(info, context)
		{
        }
	}
}
