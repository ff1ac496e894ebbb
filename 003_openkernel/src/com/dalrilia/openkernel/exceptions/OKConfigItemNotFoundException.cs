namespace com.dalrilia.openkernel.exceptions
{
    using com.dalrilia.openfoundation.util;

    /// <summary>
    /// Adds no members; only a message constructor is provided.
    /// </summary>
    public class OKConfigItemNotFoundException : XPException
    {
        public OKConfigItemNotFoundException(string message) : base(message)
        {
        }
    }
}
