using System;

namespace com.dalrilia.openfoundation.util
{	/// <summary>
	/// Thrown to indicate that the requested operation is not supported.
	/// </summary>
	[Serializable()]
	public class XPUnsupportedOperationException : XPException
	{
        /// <summary>Default constructor for UnsupportedOperationException</summary>
		public XPUnsupportedOperationException() : base() {}

        /// <summary>Constructor with specified message for UnsupportedOperationException</summary>
		public XPUnsupportedOperationException(String message) : base(message) {}

        /// <summary>Constructor given an exception for UnsupportedOperationException</summary>
		public XPUnsupportedOperationException(Exception e) : base(e) {}

        /// <summary>Constructor with a message and an exception for UnsupportedOperationException</summary>
		public XPUnsupportedOperationException(String message, Exception e) : base(message,e) {}

        /// <summary>
        /// The constructor for serializing and deserializing this exception
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
#if !FEATURE_CLR2 || FEATURE_CLR2_SERIALIZATION_ENABLED
        protected XPUnsupportedOperationException(System.Runtime.Serialization.SerializationInfo info, 
                                                  System.Runtime.Serialization.StreamingContext context) : base(info,context){}
#endif
    }
}
