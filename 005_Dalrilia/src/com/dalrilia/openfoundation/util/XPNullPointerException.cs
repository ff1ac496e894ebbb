using System;
using System.Runtime.Serialization;

namespace com.dalrilia.openfoundation.util
{
   /// <summary>Raised when an exception occurs because a reference is null.</summary>
   [Serializable]
	public class XPNullPointerException : XPException
	{
      /// <summary>Construct a new XPNullPointerException exception with the 
		/// specified detail message and cause.</summary>
      /// <param name="message">The detailed message.</param>
      /// <param name="e">the cause.</param>
		public XPNullPointerException (String message, Exception e):base(message, e)
		{
		}

      /// <summary>Construct a new XPNullPointerException exception with the 
		/// specified cause.</summary>
      /// <param name="e">the cause.</param>
		public XPNullPointerException (Exception e): base(e)
		{
		}

      /// <summary>Construct a new XPNullPointerException exception with the 
		/// specified detail message.</summary>
      /// <param name="message">The detailed message.</param>
		public XPNullPointerException (String message) : base (message)
		{
		}

      /// <summary>Construct a new XPNullPointerException exception with no 
		/// message and no cause.</summary>
		public XPNullPointerException():base()
		{
		}

      /// <summary>
      /// Deserialization calls this constructor to rebuild the exception from its serialized data.
      /// Without it the Serializable attribute is not enough to restore the exception across a
      /// boundary. All stored state is read back by XPException.
      /// </summary>
      protected XPNullPointerException(SerializationInfo info, StreamingContext context)
         : base(info, context)
      {
      }
	}
}
