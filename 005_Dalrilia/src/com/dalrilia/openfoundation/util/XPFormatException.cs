namespace com.dalrilia.openfoundation.util
{
    using System;

    using System.Runtime.CompilerServices;

    /// <summary> When a problem occurs during formatting.  Usually a bad conversion from a string
    /// to a numeric type of some sort.
    /// 
    /// </summary>
    [Serializable()]
    public class XPFormatException : XPException
    {
        public XPFormatException()
            : base()
        {
        }

        public XPFormatException(System.String message)
            : base(message)
        {
        }

        public XPFormatException(System.Exception e)
            : base(e)
        {
        }

        public XPFormatException(System.String message, System.Exception e)
            : base(message, e)
        {
        }

        /// <summary>
        /// The runtime calls this when deserializing. All state belongs to the base type, so
        /// nothing more is read here.
        /// </summary>
        protected XPFormatException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            //
            // No custom fields for this exception, so default serialization of the base implementation is appropriate
            //
        }
    }
}
