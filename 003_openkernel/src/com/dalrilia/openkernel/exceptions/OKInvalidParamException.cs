namespace com.dalrilia.openkernel.exceptions
{
    using com.dalrilia.openfoundation.util;

    /// <summary>
    /// Has only a message constructor; there is no form that wraps a cause.
    /// </summary>
    public class OKInvalidParamException : XPException
    {
        public OKInvalidParamException(string message) : base(message)
        {
        }
    }
}
