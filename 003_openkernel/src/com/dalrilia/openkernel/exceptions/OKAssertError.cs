namespace com.dalrilia.openkernel.exceptions
{
    using com.dalrilia.openfoundation.util;

    /// <summary>
    /// Adds nothing to XPException; both constructors only forward to it.
    /// </summary>
    public class OKAssertError : XPException
    {
        public OKAssertError()
        {
        }

        public OKAssertError(string message) : base(message)
        {
        }
    }
}
