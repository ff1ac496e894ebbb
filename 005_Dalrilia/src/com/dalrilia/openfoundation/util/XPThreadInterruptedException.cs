using System;
using System.Security;
using com.dalrilia.openfoundation.util;

namespace com.dalrilia.openfoundation.util
{
    /// <summary>
    /// <para>Signals that a thread has been interrupted.</para>
    /// 
    /// <para>Interruption of a thread via XPThread.Interrupt() is not considered an error.
    /// Therefore, XPThreadInterruptedException extends XPException, but not XPRTException.</para>
    /// 
    /// <para>This corresponds closely to the Java class java.lang.InterruptedException.</para>
    /// </summary>
    [Serializable()]
    public class XPThreadInterruptedException : XPException
    {
        /// <summary>
        /// Create a new instance of XPThreadInterruptedException
        /// </summary>
        public XPThreadInterruptedException() : base() { }

        /// <summary>
        /// Create a new instance of XPThreadInterruptedException with a detail message
        /// </summary>
        /// <param name="message">String - detail message</param>
        public XPThreadInterruptedException(String message) : base(message) { }

        /// <summary>
        /// Create a new instance of XPThreadInterruptedException with a cause exception
        /// </summary>
        /// <param name="nse">Exception - the cause of this exception</param>
        public XPThreadInterruptedException(Exception nse) : base(nse) { }

        /// <summary>
        /// Create a new instance of XPThreadInterruptedException with a detail message and a cause exception
        /// </summary>
        /// <param name="message">String - a detailed message</param>
        /// <param name="nse">Exception - the cause of this exception</param>
        public XPThreadInterruptedException(String message, Exception nse) : base(message,nse) { }

        /// <summary>
        /// Constructor used for serialization and deserialization.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
#if !FEATURE_CLR2 || FEATURE_CLR2_SERIALIZATION_ENABLED            
        protected XPThreadInterruptedException(System.Runtime.Serialization.SerializationInfo info,
                                            System.Runtime.Serialization.StreamingContext context) : base(info,context){}
#endif
    }

}
