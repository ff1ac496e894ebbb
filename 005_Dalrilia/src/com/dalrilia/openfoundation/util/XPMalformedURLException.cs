using System;
using System.Runtime.Serialization;

namespace com.dalrilia.openfoundation.util
{
   /// <summary>Thrown when a malformed URL has occurred.</summary>
   [Serializable]
	public class XPMalformedURLException : XPException
	{
      /// <summary>Constructs a new XPMalformedURLException exception with the
		/// specified detail message and cause.</summary>
	   /// <param name="msg">The detail message.</param>
      /// <param name="e">the cause.</param>
		public XPMalformedURLException (String msg, Exception e) : base(msg, e)
		{
		}
	
      /// <summary>Constructs a new XPMalformedURLException exception with the  
		/// specified cause.</summary>
	   /// <param name="e">the cause.</param>
		public XPMalformedURLException(Exception e) : base(e)
		{
		}
	
      /// <summary>Constructs a new XPMalformedURLException exception with the 
		/// specified detail message.</summary>
      /// <param name="msg">The detail message.</param>
		public XPMalformedURLException(String msg) : base(msg)
		{
		}

      /// <summary>
      /// Deserialization calls this constructor to rebuild the exception from its serialized data.
      /// Without it the Serializable attribute is not enough to restore the exception. All state is
      /// handled by XPException.
      /// </summary>
      protected XPMalformedURLException(SerializationInfo info, StreamingContext context)
         : base(info, context)
      {
      }
	}
}
