using System;
using System.Runtime.Serialization;

namespace com.dalrilia.openfoundation.util
{
	/// <summary>
	/// XPArithmeticException.
	/// </summary>
	[System.SerializableAttribute]
	public class XPArithmeticException : com.dalrilia.openfoundation.util.XPException
	{
		/// <summary>
		/// Constructs a XPArithmeticException.
		/// </summary>
		public XPArithmeticException():base()
		{
        }

		/// <summary>
		/// Constructs a XPArithmeticException with message.
		/// </summary>
		/// <param name="message">Specifies the message.</param>
		public XPArithmeticException(String message):base(message)
		{
        }

		/// <summary>
		/// Constructs a XPArithmeticException.
		/// </summary>
		/// <param name="e">Specifies the Exception instance.</param>
		public XPArithmeticException(System.Exception e):base(e)
		{
        }

		/// <summary>
		/// Constructs a XPArithmeticException with an exception and a String message.
		/// </summary>
		/// <param name="message">Specifies the message.</param>
		/// <param name="e">Specifies the Exception instance.</param>
		public XPArithmeticException(String message, System.Exception e):base(message, e)
		{
        }

		/// <summary>
		/// Constructs a XPArithmeticException using the specified SerializationInfo and StreamingContext.
		/// </summary>        
		/// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
		/// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
		protected XPArithmeticException(SerializationInfo info, StreamingContext context):base(info, context)
		{
        }
	}
}
