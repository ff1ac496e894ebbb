using System;
using System.Runtime.Serialization;

namespace com.dalrilia.openfoundation.util
{
   /// <summary>Thrown to indicate that the requested operation is not implemented.</summary>
   [Serializable]
	public class XPNotImplementedException : XPException
	{
      /// <summary>Constructs a new XPNotImplementedException exception with the
		/// specified detail message and cause.</summary>
      /// <param name="message">The detailed message.</param>
      /// <param name="e">the cause.</param>
		public XPNotImplementedException (String message, Exception e):base(message, e)
		{
		}

      /// <summary>Constructs a new XPNotImplementedException exception with the 
		/// specified cause.</summary>
	   /// <param name="e">the cause.</param>
		public XPNotImplementedException (Exception e): base(e)
		{
		}

      /// <summary>Constructs a new XPNotImplementedException exception with the 
		/// specified detailed message.</summary>
	   /// <param name="message">The detailed message.</param>
		public XPNotImplementedException (String message) : base (message)
		{
		}

      /// <summary>Constructs a new XPNotImplementedException exception with no 
		/// message and no cause.</summary>
		public XPNotImplementedException():base() 
		{
		}

      /// <summary>
      /// Deserialization calls this constructor to rebuild the exception from its serialized data.
      /// Without it the Serializable attribute is not enough to restore the exception across a
      /// boundary. All stored state is read back by XPException.
      /// </summary>
      protected XPNotImplementedException(SerializationInfo info, StreamingContext context)
         : base(info, context)
      {
      }
	}
}
