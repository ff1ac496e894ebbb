namespace com.dalrilia.openkernel.exceptions
{
    using com.dalrilia.openfoundation.util;
    using System;

    /// <summary>
    /// Can carry either a message or a wrapped exception, not both.
    /// </summary>
    public class OKException : XPException
    {
        public OKException(string message) : base(message)
        {
        }

        public OKException(Exception e) : base(e)
        {
        }
    }
}
