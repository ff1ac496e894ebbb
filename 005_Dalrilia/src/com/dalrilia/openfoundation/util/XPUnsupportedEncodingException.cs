using System;
using System.Security;

namespace com.dalrilia.openfoundation.util
{
    /// <summary>
    /// <para>The XPUnsupportedEncodingException is a class that 
    /// corresponds closely to java.io.UnsupportedEncodingException in J2SE.</para>
    /// 
    /// <para>Use this class to interact with applications 
    /// written in both J2SE and .NET.  XPUnsupportedEncodingException indicates
    /// that the requested string encoding is not supported.</para>
    /// </summary>
    [Serializable()]
    public class XPUnsupportedEncodingException : XPException
    {
        /// <summary>
        /// Create a new instance of XPUnsupportedEncodingException
        /// </summary>
        public XPUnsupportedEncodingException() : base() { }

        /// <summary>
        /// Create a new instance of XPUnsupportedEncodingException with a detail message
        /// </summary>
        /// <param name="message">String - detail message</param>
        public XPUnsupportedEncodingException(String message) : base(message) { }

        /// <summary>
        /// Create a new instance of XPUnsupportedEncodingException with a cause exception
        /// </summary>
        /// <param name="nse">Exception - the cause of this exception</param>
        public XPUnsupportedEncodingException(Exception nse) : base(nse) { }

        /// <summary>
        /// Create a new instance of XPUnsupportedEncodingException with a detail message and a cause exception
        /// </summary>
        /// <param name="message">String - a detailed message</param>
        /// <param name="nse">Exception - the cause of this exception</param>
        public XPUnsupportedEncodingException(String message, Exception nse) : base(message, nse) { }

        /// <summary>
        /// Constructor used for serialization and deserialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
#if !FEATURE_CLR2 || FEATURE_CLR2_SERIALIZATION_ENABLED
        protected XPUnsupportedEncodingException(System.Runtime.Serialization.SerializationInfo info,
                                             System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
#endif
    }

}
