using System;

namespace com.dalrilia.openfoundation.util
{
   /// <summary>Thrown when a unrecoverable parse error has
   /// occurred.</summary>
	public class XPParseException : XPException
	{
      /// <summary>Construct a new XPParseException exception with the 
		/// specified detail message and cause.</summary>
      /// <param name="message">The detailed message.</param>
      /// <param name="e">the cause.</param>
      public XPParseException (String message, Exception e) : base(message, e)
		{
		}
	
      /// <summary>Construct a new XPParseException exception with the 
		/// specified cause.</summary>
      /// <param name="e">the cause.</param>
      public XPParseException(Exception e) : base(e)
		{
		}
	
      /// <summary>Construct a new XPParseException exception with the 
		/// specified detail message.</summary>
      /// <param name="message">The detailed message.</param>
      public XPParseException (String message) : base(message)
		{
		}

      /// <summary>Construct a new XPParseException exception with no 
		/// message and no cause.</summary>
      public XPParseException():base()
		{
		}
   }
}
