namespace com.dalrilia.openkernel.exceptions
{
    using com.dalrilia.openfoundation.util;
    using System;

    /// <summary>
    /// Unlike OKException, this keeps both a message and the causing exception.
    /// </summary>
    public class OKFactoryException : XPException
    {
        public OKFactoryException(string message) : base(message)
        {
        }

        public OKFactoryException(string message, Exception e) : base(message, e)
        {
        }
    }
}
